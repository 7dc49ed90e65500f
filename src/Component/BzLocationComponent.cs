using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Buzzsaw.BzLocation.Component
{
    //
    // LocationComponent serves as the entry point for an external application to get BzLocation info from the BzLocation utility indirectly. 
    // If a user of BzLocation application wishes to use BzLocation functionality in his application (PowerPro Utility or PowerPro application), he would
    // create a component based on this class, and call the functions below.
    //
    // Each function below should return a BzLocation derived from one of three sources:
    // - Bzlocations stored in the Windows registry
    // - Bzlocations for the current Vault session
    // - Newly created Bzlocations that may or may not have had their login information validated
    //
    [Guid("72C80F58-EF93-4dbe-9A38-F22966BDCE99")] // Unique GUID for the BzLocationComponent.
    public class BzLocationComponent : IBzLocationComponent
    {
        public BzLocationComponent()
        {
            
        }
        
        // Launch the Manage Locations dialog.
        // If successful, user may have chosen a location. If so, this location is returned.
        // Otherwise, null is returned
        // This returned BzLocation, if not null, will have its login validated
        ILocation IBzLocationComponent.LaunchManageLocationsDlg(IntPtr parentWindowHandle, ILocation initialLocation, ILocationMgr locMgr)
        {
            // Control.FromHandle returns null for a handle not owned by a Windows Forms control;
            // that null is passed on as the dialog owner.
            Control parentControl = Control.FromHandle(parentWindowHandle);

            ManageLocationShortcuts manageDlg = new ManageLocationShortcuts( locMgr, initialLocation);

            // The dialog result is ignored; SelectedLocation decides what is returned.
            API.ShowDialog(parentControl, manageDlg);
            return manageDlg.SelectedLocation;
        }

        // Launch the Add Location dialog.
        // If successful, user entered valid login information. If so, this location is returned.
        // Otherwise, null is returned
        // This returned BzLocation, if not null, will have its login validated
        ILocation IBzLocationComponent.LaunchAddLocationDlg(IntPtr parentWindowHandle, ILocationMgr locMgr)
        {
            Control parentControl = Control.FromHandle(parentWindowHandle);
            return BzLocationComponent.ShowNewShortcutDialog(parentControl, locMgr, null);
        }

        ILocation IBzLocationComponent.LaunchLoginDlg(IntPtr parentWindowHandle, ILocation initialLocation, ILocationMgr locMgr)
        {
            Control parentControl = Control.FromHandle(parentWindowHandle);
            Login login = new Login( initialLocation, locMgr );
            API.ShowDialog(parentControl, login);
            ILogin loginCreds = login.LoggedInCredentials;

            ILocation validatedLocation = null;
            // A null result means the user cancelled or the login failed, and null is returned.
            if (loginCreds != null)
            {
                // A login alone points at the site root, so the location uses the folder "/" with
                // no name.
                validatedLocation = locMgr.CreateLocation(
                        loginCreds.DisplayUrl, loginCreds.ActualUrl, "/", "",
                        PROJECTPOINTCLIENTLib.PPResourceType.PPRESOURCE_TYPE_FOLDER,
                        loginCreds.UserName, loginCreds.Password, login.SaveLogin );
            }
            return validatedLocation;
        }

        ILogin[] IBzLocationComponent.GetLoginsForSessionByUrl(string siteUrl)
        {
            return API.GetAllLoginsFromSession(siteUrl);
        }

        ILogin[] IBzLocationComponent.GetAllLoginsForSession()
        {
            return API.GetAllLoginsFromSession();
        }

        internal static ILocation ShowNewShortcutDialog(Control parentWindow, ILocationMgr locMgr, ILocation locationToModify)
        {
            Login loginDlg = new Login( locationToModify, locMgr);
            DialogResult dlgResult = API.ShowDialog(parentWindow, loginDlg);
            // The shortcut dialog is shown only when the login was accepted and opened a session;
            // cancelling either dialog returns null.
            if (dlgResult == DialogResult.OK && loginDlg.Session != null )
            {
                string name = "";
                // When editing, the existing name is pre-filled; a new shortcut starts with an
                // empty name.
                if (locationToModify != null)
                {
                    name = locationToModify.LocationData.Name;
                }
                NewLocationShortcut newLocDlg = new NewLocationShortcut(
                    locMgr, 
                    loginDlg.Session,
                    loginDlg.SiteName,
                    loginDlg.LoggedInCredentials,
                    name, 
                    loginDlg.SaveLogin );
                DialogResult newLocDlgResult = API.ShowDialog(parentWindow, newLocDlg);
                if (newLocDlgResult == DialogResult.OK)
                {
                    return newLocDlg.NewLocation;
                }
            }
            return null;
        }
    }

    [Guid("420A77BB-5D57-4497-9098-DB5FCD81D264")]
    public class LocationData : ILocationData
    {
        private ISite _site;

        private String _folder;
        private String _name;
        private bool _bSaveLogin;
        private PROJECTPOINTCLIENTLib.PPResourceType _ppObjectType;
        private ILogin _login;


        public LocationData()
        {
            // Empty URLs keep _site non-null, so the site properties can be read before Init.
            _site = new BzSite("", "");
        }

        void ILocationData.Init(string displayUrl, string actualUrl,
            string location, string name,
            PROJECTPOINTCLIENTLib.PPResourceType ppObjectType, string userName,
            string password, bool bSaveLogin)
        {
            _site = new BzSite( displayUrl, actualUrl );
            _folder = location;
            _name = name;
            _ppObjectType = ppObjectType;
            _bSaveLogin = bSaveLogin;
            // An empty user name leaves _login null, and Username and Password then return empty
            // strings. A null userName throws here.
            if (userName.Length > 0)
            {
                _login = new BzLogin( displayUrl, actualUrl, userName, password );
            }
        }

        #region ILocationData Members

        String ILocationData.Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        string ILocationData.SiteName
        {
            get { return _site.SiteName; }
        }

        Autodesk.Buzzsaw.BzLocation.Component.ISite ILocationData.Site
        {
            get { return _site; }
        }

        string ILocationData.ActualServerName
        {
            get { return _site.ActualServerName; }
        }

        string ILocationData.DisplayServerName
        {
            get { return _site.DisplayServerName; }
        }

        string ILocationData.DisplayUrl
        {
            get { return _site.DisplayUrl; }
        }

        string ILocationData.ActualUrl
        {
            get { return _site.ActualUrl; }
        }

        String ILocationData.Folder
        {
            get
            {
                return _folder;
            }
        }

        String ILocationData.Username
        {
            get
            {
                if (_login != null)
                {
                    return _login.UserName;
                }
                return "";
            }
        }

        String ILocationData.Password
        {
            get
            {
                if (_login != null)
                {
                    return _login.Password;
                }
                return "";
            }
        }

        PROJECTPOINTCLIENTLib.PPResourceType ILocationData.PPObjectType
        {
            get { return _ppObjectType; }
        }

        bool ILocationData.SaveLoginInfo
        {
            get { return _bSaveLogin; }
        }

        #endregion
    }

    // Mgr for BzLocations stored in the Windows registry
    [Guid("0022B6C2-75E7-4522-9F31-4F01BB5243FF")]
    public class RegLocationMgr : ILocationMgr
    {
        public RegLocationMgr()
        {
        }

        // Get an array of all the BzLocations stored in the Windows registry.
        ILocation[] ILocationMgr.GetLocations()
        {
            // Migration runs before enumerating, so old entries appear in the very first list
            // returned.
            _CopyACProjectLocations();

            // Enumerate all the registry keys
            System.Collections.ArrayList locList = new System.Collections.ArrayList();
            using ( Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(API.SHORTCUT_REG_LOCATION))
            {
                if (rootKey != null)
                {
                    // Each child key represents a BzLocation
                    string[] subKeyNames = rootKey.GetSubKeyNames();
                    foreach (string locName in subKeyNames)
                    {
                        // A subkey that cannot be read as a location is left out instead of
                        // failing the whole list.
                        try
                        {
                            BzLocationReg newLoc = new BzLocationReg(locName);
                            locList.Add(newLoc);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            // Sort relies on BzLocationReg being comparable; an element that is not throws here.
            locList.Sort();
            return (ILocation[])locList.ToArray(typeof(ILocation));
        }

        // Get the type of BzLocation Mgr.
        LocationMgrType ILocationMgr.LocationManagerType
        {
            get { return LocationMgrType.Registry; }
        }

        // Get a BzLocation that has a particular name
        ILocation ILocationMgr.ReadLocationByName(string locationName)
        {
            // A new object is built whether or not the name exists in the registry.
            return new BzLocationReg(locationName);
        }

        // Create a BzLocation of the appropriate type.
        ILocation ILocationMgr.CreateLocation(string displayUrl, string actualUrl,
            string location, string name, PROJECTPOINTCLIENTLib.PPResourceType ppObjectType, 
            string userName, string password, bool bSaveLogin)
        {
            return new BzLocationReg( displayUrl, actualUrl,
                location, name, ppObjectType, 
                userName, password, bSaveLogin );
        }

        // Get the ID of this BzLocation manager.
        // This ID will be used to group BzLocations by PowerPro Users.
        string ILocationMgr.GetSavedLocationName()
        {
            // The current Windows account name, so saved locations are grouped per user.
            System.Security.Principal.WindowsIdentity user = System.Security.Principal.WindowsIdentity.GetCurrent();
            return user.Name;
        }

        private void _CopyACProjectLocations()
        {
            // Make sure both the ACProject\Sites and BzLocation\Sites keys exists
            API.BuildRegistryTree(Microsoft.Win32.Registry.CurrentUser, API.ACPROJECT_VALUES_COPIED_KEY);

            using ( Microsoft.Win32.RegistryKey bzAcProjectValues = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( API.ACPROJECT_VALUES_COPIED_KEY, true ) )
            {
                if ( bzAcProjectValues != null )
                {
                    // Determine if ACProject entries have already been copied
                    object valuesCopied = bzAcProjectValues.GetValue( API.ACPROJECT_VALUES_COPIED_VALUE );
                    // Only a missing value means the migration has not run; any stored value,
                    // whatever it holds, skips the copy on every later call.
                    if ( valuesCopied == null )
                    {
                        // Set a value indicating we are attempting to copy the ACProject locations.
                        bzAcProjectValues.SetValue(API.ACPROJECT_VALUES_COPIED_VALUE, true );

                        using (Microsoft.Win32.RegistryKey acProjectRegSites = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( API.ACPROJECT_USER_SITES_KEY ) )
                        {
                            if (acProjectRegSites != null)
                            {
                                string[] siteNames = acProjectRegSites.GetSubKeyNames();
                                foreach ( String siteName in siteNames )
                                {
                                    using ( Microsoft.Win32.RegistryKey acProjectRegSiteLocation = acProjectRegSites.OpenSubKey( siteName ) )
                                    {
                                        _CopyACProjectLocation( acProjectRegSiteLocation );
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void _CopyACProjectLocation( Microsoft.Win32.RegistryKey srcKey )
        {
            byte[] bytePassword = srcKey.GetValue( API.ACPROJECT_PASSWORD_VALUE ) as byte[];
            byte[] byteUserName = srcKey.GetValue( API.ACPROJECT_USER_VALUE ) as byte[];
            byte[] byteUrl = srcKey.GetValue( API.ACPROJECT_URL_VALUE ) as byte[];
            byte[] byteName = srcKey.GetValue( API.ACPROJECT_NAME_VALUE ) as byte[];
            byte[] byteFolder = srcKey.GetValue( API.ACPROJECT_DEFAULT_FOLDER_VALUE ) as byte[];

            // An old entry without a URL cannot form a location and is skipped.
            if ( byteUrl != null )
            {
                // The old values are stored as UTF-16 bytes, so each is decoded with the Unicode
                // encoding.
                string url = System.Text.Encoding.Unicode.GetString(byteUrl);

                string name;
                if ( byteName != null )
                {
                    name = System.Text.Encoding.Unicode.GetString(byteName);
                }
                else
                {
                    // With no stored name, one is derived from the URL so every migrated entry
                    // still gets a registry name.
                    name = API.GetSiteNameFromUrl( url );
                }

                string password = "";
                string userName = "";
                string location = "/";

                // A missing or empty value keeps the default: empty credentials and the root
                // folder "/".
                if ( bytePassword != null && bytePassword.Length > 0 )
                {
                    password = System.Text.Encoding.Unicode.GetString(bytePassword);
                }

                if ( byteUserName != null && byteUserName.Length > 0 )
                {
                    userName = System.Text.Encoding.Unicode.GetString(byteUserName);
                }

                if ( byteFolder != null && byteFolder.Length > 0 )
                {
                    location = System.Text.Encoding.Unicode.GetString(byteFolder);
                }
                PROJECTPOINTCLIENTLib.PPResourceType ppResourceType = PROJECTPOINTCLIENTLib.PPResourceType.PPRESOURCE_TYPE_FOLDER;
                // The resource type is looked up on the server only when a user name is stored;
                // otherwise, or if the lookup returns null, the entry stays a folder.
                if (userName.Length > 0)
                {
                    // The URL is passed as both display and actual URL because old entries store
                    // only one.
                    PROJECTPOINTCLIENTLib.IPPResource res = API.GetResource( url, userName, password, location );
                    if (res != null)
                    {
                        ppResourceType = res.Type;
                    }
                }
                // The password is marked as saved only when the old entry held a non-empty one.
                bool bSavePassword = password.Length > 0 ? true : false;
                BzLocationReg regLoc = new BzLocationReg(
                    url, url, location, name, ppResourceType,
                    userName, password, bSavePassword);

                string origName = name;
                int index = 1;
                // Ensure a unique name. If a name already exists,
                // append "_1", "_2", etc. to it.
                while ((regLoc as ILocation).AlreadyExists())
                {
                    name = origName + "_" + index.ToString();
                    regLoc = new BzLocationReg(
                        url, url, location, name, ppResourceType,
                        userName, password, bSavePassword);
                    index++;
                }
                // Save is forced so the migrated entry is written even though the user never
                // confirmed it in a dialog.
                regLoc.ForceSave(true);
            }
        }
    }
} // namespace Autodesk.Buzzsaw.BzLocation.Component
