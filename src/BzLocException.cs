using System;

namespace Autodesk.Buzzsaw.BzLocation
{
	/// <summary>
	/// A failure to show the user: its caption and text are names of API string resources.
	/// </summary>
	class BzLocException : Exception
	{
		private string _captionResourceName;
		private string _textResourceName;

		public BzLocException(string captionResourceName, string textResourceName, Exception inner)
			: base(textResourceName, inner)
		{
			_captionResourceName = captionResourceName;
			_textResourceName = textResourceName;
		}

		public string CaptionResourceName
		{
			get { return _captionResourceName; }
		}

		public string TextResourceName
		{
			get { return _textResourceName; }
		}
	}
}
