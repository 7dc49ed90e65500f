/*
 * Shows one location dialog, chosen by the first argument, with a registry-backed location
 * manager. It prints the fields of the location the dialog returns, then every login of the
 * session, then the logins that match that location's actual URL. An unknown or missing argument
 * prints usage and exits with 2; any run that shows a dialog exits with 0, even when no location
 * came back.
 */
using System;
using Autodesk.Buzzsaw.BzLocation.Component;

namespace Example
{
    /// <summary>
    /// Does a calling program's part: opens one dialog of the component and prints what came back.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment on the thread that shows them.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            IBzLocationComponent component = new BzLocationComponent();
            // Passed to each dialog as the manager it reads and writes locations through.
            ILocationMgr locMgr = new RegLocationMgr();
            ILocation location;
            // With no argument the switch sees an empty string and falls to the usage branch.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "manage":
                    // IntPtr.Zero gives the dialog no owner window.
                    location = component.LaunchManageLocationsDlg(IntPtr.Zero, null, locMgr);
                    break;
                case "add":
                    location = component.LaunchAddLocationDlg(IntPtr.Zero, locMgr);
                    break;
                case "login":
                    location = component.LaunchLoginDlg(IntPtr.Zero, null, locMgr);
                    break;
                default:
                    Console.Error.WriteLine("usage: Example.exe manage|add|login");
                    return 2;
            }

            // A null result is only reported here, so that the session's logins below are still
            // listed.
            if (location == null)
            {
                Console.WriteLine("No location came back.");
            }
            else
            {
                ILocationData data = location.LocationData;
                Console.WriteLine("Location:    {0}", data.Name);
                Console.WriteLine("Display URL: {0}", data.DisplayUrl);
                Console.WriteLine("Actual URL:  {0}", data.ActualUrl);
                Console.WriteLine("Folder:      {0}", data.Folder);
                Console.WriteLine("Type:        {0}", data.PPObjectType);
                Console.WriteLine("User:        {0}", data.Username);
                Console.WriteLine("Save login:  {0}", data.SaveLoginInfo);
            }

            // This list is printed whether or not a location came back.
            Console.WriteLine("Logins of this session:");
            foreach (ILogin login in component.GetAllLoginsForSession())
            {
                Console.WriteLine("  {0} as {1}", login.ActualUrl, login.UserName);
            }
            if (location != null)
            {
                // The lookup uses the actual URL, not the display URL printed above.
                string siteUrl = location.LocationData.ActualUrl;
                Console.WriteLine("Logins for {0}:", siteUrl);
                foreach (ILogin login in component.GetLoginsForSessionByUrl(siteUrl))
                {
                    Console.WriteLine("  {0}", login.UserName);
                }
            }
            return 0;
        }
    }
}
