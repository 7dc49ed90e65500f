// Stand-in for the CAD host's API (Autodesk.AutoCAD.*), which can't be had here. No CAD host
// runs, so HostApplicationServices.Current is null and the library shows its dialogs itself.
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public class HostApplicationServices
	{
		public static HostApplicationServices Current
		{
			get { return null; }
		}
	}
}

namespace Autodesk.AutoCAD.ApplicationServices
{
	public static class Application
	{
		public static DialogResult ShowModalDialog(Form formToShow)
		{
			return formToShow.ShowDialog();
		}

		public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow)
		{
			return formToShow.ShowDialog(owner);
		}

		public static void InvokeHelp(string helpFile, string helpTopic)
		{
		}
	}
}
