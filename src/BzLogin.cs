using System.IO;
using System.Text;
using Autodesk.Buzzsaw.BzLocation.Component;

namespace Autodesk.Buzzsaw.BzLocation
{
	/// <summary>
	/// A site with the user name and password that log in to it. In user.dat each login is one
	/// entry: the display URL, the actual URL, the user name and the encrypted password.
	/// </summary>
	class BzLogin : BzSite, ILogin
	{
		private string _userName;
		private string _password;

		/// <summary>
		/// An empty login, to be filled by ParseUserDatEntry.
		/// </summary>
		public BzLogin()
			: this("", "", "", "")
		{
		}

		public BzLogin(string displayUrl, string actualUrl, string userName, string password)
			: base(displayUrl, actualUrl)
		{
			_userName = userName;
			_password = password;
		}

		#region ILogin Members

		public string UserName
		{
			get { return _userName; }
		}

		public string Password
		{
			get { return _password; }
		}

		#endregion

		public void Write(Stream stream)
		{
			// The writer is not closed, as that would close the stream.
			BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
			writer.Write(_displayUrl);
			writer.Write(_actualUrl);
			writer.Write(_userName);
			byte[] password = API.EncryptString(_password);
			writer.Write(password.Length);
			writer.Write(password);
			writer.Flush();
		}

		/// <summary>
		/// Reads one entry and leaves the stream at the next.
		/// </summary>
		public void ParseUserDatEntry(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
			_displayUrl = reader.ReadString();
			_actualUrl = reader.ReadString();
			_userName = reader.ReadString();
			_password = API.DecryptString(reader.ReadBytes(reader.ReadInt32()));
		}
	}
}
