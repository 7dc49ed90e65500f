using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Buzzsaw.BzLocation.Component;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Security.Cryptography;
using Autodesk.Buzzsaw;
using ISite = Autodesk.Buzzsaw.BzLocation.Component.ISite;

namespace Autodesk.Buzzsaw.BzLocation {
	/// <summary>
	/// The API class for BzLocationComponent
	/// </summary>
	class API {
		public static readonly string ROOT_REG_LOCATION = @"Software\Autodesk\ProjectPoint\BzLocation\";
		public static readonly string SHORTCUT_REG_LOCATION = ROOT_REG_LOCATION + @"Shortcuts\";
		public static readonly string ACPROJECT_VALUES_COPIED_KEY = SHORTCUT_REG_LOCATION;
		public static readonly string ACPROJECT_VALUES_COPIED_VALUE = "AcProjectCopied";
		public static readonly string ACPROJECT_USER_SITES_KEY = @"Software\Autodesk\ACPROJECT\UserSites\";
		public static readonly string ACPROJECT_USER_VALUE = "Username";
		public static readonly string ACPROJECT_URL_VALUE = "URL";
		public static readonly string ACPROJECT_PASSWORD_VALUE = "Password";
		public static readonly string ACPROJECT_NAME_VALUE = "Name";
		public static readonly string ACPROJECT_DEFAULT_FOLDER_VALUE = "DefaultFolder";

		//
		// Routines that depend on the ProjectPoint data structures (like network sites)
		//
		public static PROJECTPOINTCLIENTLib.IPPSession CreateSession( Autodesk.Buzzsaw.BzLocation.Component.ISite site, string user, string password, bool bSaveLoginInfo, out Autodesk.Buzzsaw.BzLocation.Component.ILogin newLogin ) {
			string scheme = "https";
			try {
				Uri uri = new Uri( site.ActualUrl );
				scheme = uri.Scheme;
			} catch ( UriFormatException ) {
			}

			PROJECTPOINTCLIENTLib.IPPSession session = null;
			newLogin = null;
			// An empty user name skips every attempt and throws the login error below. A null user
			// name throws NullReferenceException.
			if ( user.Length > 0 ) {
				// In the 5.3 heavy stack, sites are always HTTP
				// First, try this mode in order to see if we're dealing with a 5.3 heavy stack site.  If we get an
				// exception or an invalid result, continue to try other modes
				try {
					if ( String.Compare( scheme, "http", true ) == 0 ) {
						string serverName = API.GetServerNameFromUrl( site.ActualUrl );
						string siteName = API.GetSiteNameFromUrl( site.ActualUrl );
						// First turn the HTTP heavy site URL into a normal (HTTPS) URL.
						System.String actualUrl = String.Format( "https://{0}/{1}", serverName, siteName );
						try {
							session = new PROJECTPOINTCLIENTLib.PPSessionClass();
							session.LogIn( user, password, site.ActualUrl );
							newLogin = new BzLogin( site.DisplayUrl, actualUrl, user, password );
						} catch ( Exception ) {
							// We failed the first auth attempt so try the second below
							session = null;
						}
					}
					// Reached for any non-http scheme, or when the http attempt above failed. A
					// failure here goes to the catch below.
					if ( session == null ) {
						session = new PROJECTPOINTCLIENTLib.PPSessionClass();
						session.LogIn( user, password, site.ActualUrl );
						newLogin = new BzLogin( site.DisplayUrl, site.ActualUrl, user, password );
					}
				} catch ( Exception ex ) {
					// Only a missing COM registration or a missing module is rethrown. Any other
					// failure falls through to the WebDAV remap.
					session = null;
					// Check the error result sometimes turned up by ProjectPoint because it's not installed
					if ( ex.ToString().IndexOf( @"COM object" ) >= 0 && ex.ToString().IndexOf( @"not registered" ) >= 0 ) {
						// COM object that has CLSID
						throw new BzLocException( "COMErrorDuringLoginCaption", "COMErrorDuringLoginText", ex );
					} else if ( ex.Message.IndexOf( @"The specified module could not be found" ) >= 0 ) {
						throw new BzLocException( "COMErrorDuringLoginCaption", "COMErrorDuringLoginText", ex );
					}
				}

				if ( session == null ) {
					// If we're here then the 5.3 heavy URL didn't work, try it as a WebDAV URL
					string webDAVSiteUrl = API._RemapThickUrlToWebDAV( site.ActualUrl, "https" );
					// The remap returns empty for servers other than the two production names, so
					// other sites get no WebDAV attempt and end in LoginErrorCaption.
					if ( webDAVSiteUrl.Length > 0 ) {
						// Try an https login
						session = _TryRemappedWebDAVLogin( site, user, password, webDAVSiteUrl, bSaveLoginInfo, out newLogin );

						// Try an http attempt if the user entered an http URL
						if ( session == null && string.Compare( scheme, "https", true ) != 0 ) {
							webDAVSiteUrl = API._RemapThickUrlToWebDAV( site.ActualUrl, "http" );
							session = _TryRemappedWebDAVLogin( site, user, password, webDAVSiteUrl, bSaveLoginInfo, out newLogin );
						}
					}
				}
			}

			// Also reached when every attempt failed; any failure to log in ends here.
			if ( session == null ) {
				throw new BzLocException( "LoginErrorCaption", "LoginErrorText", null );
			}
			// Remember that we are logged in during this session; the same login made again moves
			// to the front instead of being listed twice
			if ( newLogin != null ) {
				// Walks backwards so RemoveAt does not skip the entry that slides into index i.
				// The URL matches ignoring case, but user name and password must match exactly.
				for ( int i = _allLogins.Count - 1; i >= 0; i-- ) {
					Autodesk.Buzzsaw.BzLocation.Component.ILogin login = ( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) _allLogins[ i ];
					if ( String.Compare( login.ActualUrl, newLogin.ActualUrl, true ) == 0 && login.UserName == newLogin.UserName && login.Password == newLogin.Password ) {
						_allLogins.RemoveAt( i );
					}
				}
				// Index 0 is the most recent login. The list is static and lasts for the whole
				// process.
				_allLogins.Insert( 0, newLogin );
			}
			return session;
		}

		/// <summary>
		/// Return the logins that we know exist within the target site
		/// </summary>
		/// <param name="url">URL of the site that we want to find logins for</param>
		/// <returns>An array of ILogin interfaces</returns>
		public static Autodesk.Buzzsaw.BzLocation.Component.ILogin[] GetAllLoginsFromSession( string url ) {
			// The match is case-insensitive but otherwise exact, so a trailing slash makes a
			// difference.
			string strUrl = url.ToLower();
			ArrayList allLogins = new ArrayList();
			foreach ( object o in _allLogins ) {
				Autodesk.Buzzsaw.BzLocation.Component.ILogin login = ( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) o;
				if ( login.ActualUrl.ToLower() == strUrl ) {
					allLogins.Add( login );
				}
			}
			Autodesk.Buzzsaw.BzLocation.Component.ILogin[] logins = ( Autodesk.Buzzsaw.BzLocation.Component.ILogin[] ) allLogins.ToArray( typeof( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) );
			return logins;
		}

		public static Autodesk.Buzzsaw.BzLocation.Component.ILogin[] GetAllLoginsFromSession() {
			Autodesk.Buzzsaw.BzLocation.Component.ILogin[] logins = ( Autodesk.Buzzsaw.BzLocation.Component.ILogin[] ) _allLogins.ToArray( typeof( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) );
			return logins;
		}

		/// <summary>
		/// Return the most recently logged in thick heavey stack sites.  ProjectPoint stores a maximum of 10.
		/// </summary>
		/// <returns>An array of ISites</returns>
		public static ISite[] GetMRUSites() {
			return _GetThickClientMRUSites();
		}

		/// <summary>
		/// Return the saved logins from user.dat, in order of most recently used, although only the first one per site is interesting
		/// </summary>
		/// <returns>An array of BzLogins</returns>
		public static LoginList GetSavedLogins() {
			return new LoginList( _GetThickClientLogins() );
		}


		//
		// Routines for manipulating strings or data
		//
		public static string GetSiteNameFromUrl( string sUrl ) {
			bool bFoundServerName = false;
			string strServer = API.GetServerNameFromUrl( sUrl );
			string[] sTokens = sUrl.Split( '/' );
			if ( sTokens.Length == 1 ) {
				// InvalidInput
				return sTokens[ 0 ];
			}
			foreach ( string sToken in sTokens ) {
				if ( sToken.ToLower() == "client" || sToken == "/" || sToken.Length == 0 || sToken.StartsWith( "http" ) ) {
					continue;
				}
				if ( bFoundServerName ) {
					return sToken;
				}
				if ( sToken == strServer ) {
					bFoundServerName = true;
					continue;
				}
			}
			return "";
		}

		public static string GetServerNameFromUrl( string sUrl ) {
			try {
				Uri uri = new Uri( sUrl );
				// Authority includes a non-default port, e.g. "host:8443", which matches the split
				// token in GetSiteNameFromUrl.
				return uri.Authority;
			} catch ( UriFormatException ) {
				// Old version of ProjectPoint used to support no protocol and just a url with a linefeed embedded in it.  Seen this on some sites
				return "projectpoint.buzzsaw.com";
			}
		}


		//
		// Routines to create PP data elements
		//

		public enum CreateShortcutResult {
			Ok,
			LocationNotFound,
			ShortcutAlreadyExists,
			GenericError,
			LocationInvalidType,
			NameNotSpecified
		};

		public static CreateShortcutResult CreateBuzzsawShortcut( PROJECTPOINTCLIENTLib.IPPSession session, string displaySite, Autodesk.Buzzsaw.BzLocation.Component.ILogin login, string location, string shortcutName, bool bSaveLogin, ILocationMgr locMgr, bool bOverwrite, out Autodesk.Buzzsaw.BzLocation.Component.ILocation newLocation ) {
			newLocation = null;
			try {
				// Create our ILocation object
				if ( shortcutName.Length == 0 ) {
					return CreateShortcutResult.NameNotSpecified;
				}

				PROJECTPOINTCLIENTLib.IPPResource loc = _GetResource( session, location );
				if ( loc == null ) {
					return CreateShortcutResult.LocationNotFound;
				}
				
				string user = login.UserName;
				string pass = login.Password;
				// The location object is built before the type check, so an existing shortcut can
				// report ShortcutAlreadyExists even for a location of an unsupported type. Nothing
				// is persisted until Save.
				Autodesk.Buzzsaw.BzLocation.Component.ILocation shortcutLocation = locMgr.CreateLocation( displaySite, login.ActualUrl, location, shortcutName, loc.Type, user, pass, bSaveLogin );
				if ( !bOverwrite && shortcutLocation.AlreadyExists() ) {
					return CreateShortcutResult.ShortcutAlreadyExists;
				}

				// Only these four resource types can hold a shortcut.
				switch ( loc.Type ) {
					case ( PROJECTPOINTCLIENTLib.PPResourceType.ppResTypeGlobal ):
					case ( PROJECTPOINTCLIENTLib.PPResourceType.ppResTypeProject ):
					case ( PROJECTPOINTCLIENTLib.PPResourceType.ppResTypeDrawingSets ):
					case ( PROJECTPOINTCLIENTLib.PPResourceType.ppResTypeDrawingSet ):
						break;
					default:	// ppResTypeGroup,ppResTypeFolder,ppResTypeDocument:
						return CreateShortcutResult.LocationInvalidType;
				}
				// Save it
				shortcutLocation.Save();

				newLocation = shortcutLocation;
			} catch ( Exception ) {
				return CreateShortcutResult.GenericError;
			}
			return CreateShortcutResult.Ok;
		}

		//
		// Routines to display internationalized dialogs
		//
		private class Strings {
			static System.Resources.ResourceManager _rm;
			public static string GetString( string name ) {
				if ( _rm == null )
					_rm = new System.Resources.ResourceManager( typeof( API.Strings ) );
				return _rm.GetString( name );
			}
		}

		public static void DisplayError( System.Windows.Forms.IWin32Window parent, string textResourceName, string captionResourceName ) {
			string text = API.GetResourceString( textResourceName );
			string caption = API.GetResourceString( captionResourceName );
			// When both resources are missing, nothing is shown.
			if ( text.Length + caption.Length > 0 ) {
				System.Windows.Forms.MessageBox.Show( parent, text, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
			}
		}

		public static System.Windows.Forms.DialogResult DisplayConfirmationDlg( System.Windows.Forms.IWin32Window parent, string textResourceName, string captionResourceName ) {
			string text = API.GetResourceString( textResourceName );
			string caption = API.GetResourceString( captionResourceName );
			return System.Windows.Forms.MessageBox.Show( parent, text, caption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question );
		}

		public static string GetResourceString( string key ) {
			try {
				return API.Strings.GetString( key );
			} catch ( System.Resources.MissingManifestResourceException ) {
				return "";
			}
		}

		//
		// Registry routines
		//
		public static Microsoft.Win32.RegistryKey BuildRegistryTree( Microsoft.Win32.RegistryKey root, string path ) {
			// Empty segments from leading, trailing or doubled backslashes are skipped. A path
			// with no segments returns root itself.
			Microsoft.Win32.RegistryKey child = root;
			string[] tree = path.Split( '\\' );
			foreach ( string s in tree ) {
				if ( s.Length > 0 ) {
					child = child.CreateSubKey( s );
				}
			}
			return child;
		}

		public static ILocation[] GetShortcutsForSite( ISite site, ILocationMgr locMgr ) {
			// Counts first so the result array is sized exactly, then fills it in the same order.
			ILocation[] sc = locMgr.GetLocations();
			int nMatches = 0;
			foreach ( ILocation shortcut in sc ) {
				if ( site.Compare( shortcut.LocationData.Site ) == 0 ) {
					nMatches++;
				}
			}
			ILocation[] newsc = new ILocation[ nMatches ];
			int index = 0;
			foreach ( ILocation shortcut in sc ) {
				if ( site.Compare( shortcut.LocationData.Site ) == 0 ) {
					newsc[ index ] = shortcut;
					index++;
				}
			}
			return newsc;
		}

		//
		// Encryption routines
		//
		public static byte[] EncryptString( string data ) {
			int buflen = 0;
			byte[] buffer = null;
			MemoryStream outstream = new MemoryStream();
			SymmetricAlgorithm alg = SymmetricAlgorithm.Create();
			// The key and IV are both BlockSize/8 bytes (16 for a 128-bit block). DecryptString
			// must derive them the same way and use the same default algorithm, or decryption
			// fails.
			CryptoStream stream = new CryptoStream( outstream, alg.CreateEncryptor( _GetEncryptionKey( alg.BlockSize / 8 ), _GetEncryptionVector( alg.BlockSize / 8 ) ), CryptoStreamMode.Write );

			try {
				// Text is stored as UTF-16, so DecryptString must decode with Encoding.Unicode as
				// well.
				byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes( data );
				stream.Write( plainTextBytes, 0, plainTextBytes.Length );

				// Fixed plain text, just flush final block and get out
				stream.FlushFinalBlock();

				// All the necessary encryption has been done, now copy
				// it to a standard byte array in preparation for the
				// XML encoding

				buflen = (int)outstream.Length;
				buffer = new byte[ buflen ];
				// GetBuffer returns the whole internal buffer, which can be longer than the data,
				// so only Length bytes are copied.
				System.Array.Copy( outstream.GetBuffer(), buffer, buflen );
			} catch ( Exception e ) {
				throw e;
			} finally {
				stream.Close();
				outstream.Close();
			}
			return buffer;
		}
		public static string DecryptString( byte[] data ) {
			MemoryStream inputMemory = new MemoryStream( data );
			SymmetricAlgorithm alg = SymmetricAlgorithm.Create();
			StringBuilder sb = new StringBuilder();
			using ( CryptoStream stream = new CryptoStream( inputMemory, alg.CreateDecryptor( _GetEncryptionKey( alg.BlockSize / 8 ), _GetEncryptionVector( alg.BlockSize / 8 ) ), CryptoStreamMode.Read ) ) {
				for ( ;; ) {
					byte[] b = new byte[ 256 ];
					int nBytes = stream.Read( b, 0, b.Length );
					if ( nBytes > 0 ) {
						sb.Append( System.Text.Encoding.Unicode.GetString( b, 0, nBytes ) );
					} else {
						break;
					}
				}
			}
			return sb.ToString();
		}

		//
		// Routines that depend on the ProjectPoint data structures (like network sites)
		//
		public static PROJECTPOINTCLIENTLib.IPPResource GetResource( string webDAVSiteUrl, string user, string password, string location ) {
			// A failed login and a missing resource both return null.
			try {
				PROJECTPOINTCLIENTLib.IPPSession session = new PROJECTPOINTCLIENTLib.PPSessionClass();
				session.LogIn( user, password, webDAVSiteUrl );
				return API._GetResource( session, location );
			} catch {
			}
			return null;
		}

		//
		// Routines that abstract away details between thick Notepad like applications vs. AutoCAD extensions
		//
		public static System.Windows.Forms.DialogResult ShowDialog( System.Windows.Forms.Form dlg ) {
			// A non-null current host services object means the code is running inside AutoCAD.
			if ( Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current != null ) {
				// This is called from inside the BzLocation dll and not from an AutoCAD command, so we 
				// need to use ShowModalDialog instead of just returning from it, otherwise the dialog
				// will go away immediately (since we were initiated in a Document->Idle event)
				return Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog( dlg );
			} else {
				return dlg.ShowDialog();
			}
		}
		public static System.Windows.Forms.DialogResult ShowDialog( System.Windows.Forms.Control parentWindow, System.Windows.Forms.Form dlg ) {
			if ( Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current != null ) {
				// This is called from inside the BzLocation dll and not from an AutoCAD command, so we 
				// need to use ShowModalDialog instead of just returning from it, otherwise the dialog
				// will go away immediately (since we were initiated in a Document->Idle event)
				return Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog( parentWindow, dlg );
			} else {
				return dlg.ShowDialog( parentWindow );
			}
		}
		/// <summary>
		/// Outside AutoCAD this does nothing.
		/// </summary>
		public static void ShowHelp( string helpTopic ) {
			if ( Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current != null ) {
				Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp( null, helpTopic );
			}
		}

		//
		// Sundry helper methods
		//

		const int MAX_USERDAT_LOGINS = 100;


		// Utility function to sort sites for GetSitesFromULS, which orders them alphabetically by server, then by site name
		public static int CompareSites( ISite s1, ISite s2 ) {
			// First, compare server as a means of skipping over an identical server when comparing site names
			int nComp = _CompareServers( s1, s2 );
			if ( nComp != 0 ) {
				return nComp;
			}
			nComp = String.Compare( s1.SiteName, s2.SiteName, true );
			return nComp;
		}

		/// <summary>
		/// Compare the server names but normalize production site names to webfolders.buzzsaw.com, as HTTP folders and WebDAV folders have different names for the production sites
		/// </summary>
		/// <param name="n1">First server name</param>
		/// <param name="n2">Second server name</param>
		/// <returns></returns>
		public static int CompareServerNames( string n1, string n2 ) {
			// All production server names collapse to one name so they compare equal. The other
			// names compare ignoring case.
			if ( API._IsProdServerName( n1 ) ) {
				n1 = "webfolders.buzzsaw.com";
			}
			if ( API._IsProdServerName( n2 ) ) {
				n2 = "webfolders.buzzsaw.com";
			}
			int nComp = String.Compare( n1, n2, true );
			if ( nComp == 0 )
				return 0;
			return nComp;
		}

		/// <summary>
		/// Uri supplies the scheme's default port when none is given (443 for https). An
		/// unparseable URL gives 80.
		/// </summary>
		public static int GetPort( string url ) {
			try {
				Uri uri = new Uri( url );
				return uri.Port;
			} catch ( UriFormatException ) {
				return 80;
			}
		}


		//
		// Routines that depend on the ProjectPoint data structures (like network sites) and thick notepad vs. intra-AutoCAD
		//

		private static PROJECTPOINTCLIENTLib.IPPResource _GetResource( PROJECTPOINTCLIENTLib.IPPSession session, string location ) {
			try {
				// An empty location throws here and returns null. A relative path gets a leading
				// backslash, e.g. "proj/f" becomes "\proj/f".
				if ( ( location[ 0 ] != '\\' ) && ( location[ 0 ] != '/' ) )
					location = "\\" + location;
				return session.GetResource( location );
			} catch {
			}
			return null;
		}

		//
		// MRU Urls
		//
		private static readonly string NOPP_MRU_LOCATION_KEY = API.ROOT_REG_LOCATION + @"Session";
		private static readonly string PP_MRU_LOCATION_KEY = @"Software\Autodesk\ProjectPoint-{0}\Session";

		// Convert a thick client site (i.e. https://projectpoint.buzzsaw.com/projectSite) to a WebDAV site (i.e. http://webdav.buzzsaw.com/projectSite)
		private static string _RemapThickUrlToWebDAV( string site, string scheme ) {
			string serverName = API.GetServerNameFromUrl( site ).ToLower();
			string siteName = API.GetSiteNameFromUrl( site );
			if ( siteName.Length > 0 ) {
				if ( serverName == "projectpoint.buzzsaw.com" ) {
					// Build-to site at Buzzsaw production
					return string.Format( "{0}://webdav.buzzsaw.com/{1}", scheme, siteName );
				} else if ( serverName == "folders.buzzsaw.com" ) {
					// MegaMall site at Buzzsaw production
					return string.Format( "{0}://webfolders.buzzsaw.com/{1}", scheme, siteName );
				}
			}
			return "";
		}

		/// <summary>
		/// Keeps the first occurrence of each site and preserves order. The cost is quadratic in
		/// the number of sites.
		/// </summary>
		private static ISite[] _RemoveDuplicateSites( ISite[] origSites ) {
			ArrayList sites = new ArrayList( origSites.Length );
			for ( int i = 0; i < origSites.Length; i++ ) {
				bool bAdd = true;
				for ( int j = 0; j < i; j++ ) {
					if ( origSites[ i ].Compare( origSites[ j ] ) == 0 ) {
						// matches an existing entry, don't bother copying
						bAdd = false;
						break;
					}
				}
				if ( bAdd ) {
					sites.Add( origSites[ i ] );
				}
			}
			ISite[] siteArray = ( ISite[] ) sites.ToArray( typeof( ISite ) );
			return siteArray;
		}

		// Return the thick client MRU urls by looking at the registry and turning the strings there back into BzSites
		private static ISite[] _GetThickClientMRUSites() {
			ISite[] sites = _GetThickClientMRUUrls();
			sites = _RemoveDuplicateSites( sites );
			return sites;
		}

		private static ISite[]  _GetThickClientMRUUrls() {
			// Keys are the numeric suffix of the value name ("URL" is 0, "URL3" is 3), so sites
			// come out in that order. Two names with the same number (e.g. "URL1" and "URL01")
			// make Add throw. A non-numeric suffix makes int.Parse throw.
			SortedList sites = new SortedList( 11 );
			using ( Microsoft.Win32.RegistryKey mruLocationKey = _GetMRURegistryKey( false ) ) {
				if ( mruLocationKey != null ) {
					string[] valueNames = mruLocationKey.GetValueNames();
					foreach ( string name in valueNames ) {
						if ( name.Length >= 3 ) {
							if ( name.Substring( 0, 3 ) == "URL" ) {
								int wRate = 0;
								if ( name.Length > 3 ) {
									wRate = int.Parse( name.Substring( 3 ) );
								}
								object o = mruLocationKey.GetValue( name );
								if ( o is string ) {
									string url = ( string ) o;
									sites.Add( wRate, new BzSite( url, url ) );
								}
							}
						}
					}
				}
			}
			ISite[] results = new ISite[ sites.Count ];
			sites.Values.CopyTo( results, 0 );
			return results;
		}


		private static bool _StringExistsInList( SortedList list, string value ) {
			foreach ( string s in list.Values ) {
				if ( s == value ) {
					return true;
				}
			}
			return false;
		}

		// Called after successfully authenicating, takes a login (which may include a WebDAV login) and adds the server name
		// and site name to the MRU sites registry chain
		private static void _AddThickClientMRULocation( ISite newUrl ) {
			ISite[] mruLocations = _GetThickClientMRUUrls();
			mruLocations = _RemoveDuplicateSites( mruLocations );
			ArrayList sites = new ArrayList( mruLocations );
			// The new site is inserted before de-duplication, so it wins over an older equal entry
			// and moves to the front.
			sites.Insert( 0, newUrl );
			mruLocations = ( ISite[] ) sites.ToArray( typeof( ISite ) );
			// First get all the strings and reorder them so that the last one entered comes first.
			// We can't just us RENAME here and be sure that we're not overwriting anything.
			mruLocations = _RemoveDuplicateSites( mruLocations );
			int nSites = mruLocations.Length;
			int maxThickMRUSites = 10;	// presumed to remain the same for all versions
			if ( nSites > maxThickMRUSites ) {
				nSites = maxThickMRUSites;
			}
			using ( Microsoft.Win32.RegistryKey mruLocationKey = _GetMRURegistryKey( true ) ) {
				string s = "URL";
				// The unnumbered "URL" value gets the actual URL of the new site, while the
				// numbered values get display URLs with URL1 the newest. Numbered values above
				// nSites from earlier writes are not removed.
				mruLocationKey.SetValue( s, newUrl.ActualUrl );
				for ( int i = 0; i < nSites; i++ ) {
					s = "URL" + ( i + 1 ).ToString();
					mruLocationKey.SetValue( s, mruLocations[ i ].DisplayUrl );
				}
			}
		}

		private static Microsoft.Win32.RegistryKey _GetMRURegistryKey( bool bWritable ) {
			int nVer = _LastestProjectPointRegistryVersion;
			if ( nVer > 0 ) {
				string szSessionRegKey = string.Format( PP_MRU_LOCATION_KEY, nVer );
				// nVer > 0 also excludes the -1 returned when no versioned key exists.
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( szSessionRegKey, bWritable );
				if ( key != null )
					return key;
			}

			Microsoft.Win32.RegistryKey mruKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( NOPP_MRU_LOCATION_KEY, bWritable );
			if ( mruKey != null )
				return mruKey;
			// CreateSubKey returns a writable key even when bWritable is false.
			return Microsoft.Win32.Registry.CurrentUser.CreateSubKey( NOPP_MRU_LOCATION_KEY );
		}

		//
		// Saved Logins
		//
		static ArrayList _allLogins = new ArrayList();

		private static void _SaveLoginInfo( string displaySiteUrl, string actualSiteUrl, string userName, string password ) {
			// Save a login to the site
			Autodesk.Buzzsaw.BzLocation.Component.ILogin[] sl = _GetThickClientLogins();
			int dupIndex = -1;
			string serverName = API.GetServerNameFromUrl( displaySiteUrl );
			string siteName = API.GetSiteNameFromUrl( displaySiteUrl );
			for ( int i = 0; i < sl.Length; i++ ) {
				// Duplicates are matched by server, site and user name, compared case-sensitively.
				// The server is taken from the display URL but compared to ActualServerName.
				if ( sl[ i ].ActualServerName == serverName && sl[ i ].SiteName == siteName && sl[ i ].UserName == userName ) {
					dupIndex = i;
					break;
				}
			}
			ArrayList keepers = new ArrayList( sl );
			Autodesk.Buzzsaw.BzLocation.Component.ILogin toSave = new BzLogin( displaySiteUrl, actualSiteUrl, userName, password );
			if ( dupIndex >= 0 ) {
				// With the same password the existing object is kept. Otherwise it is replaced by
				// the new login. Either way it moves to the front.
				if ( String.Compare( sl[ dupIndex ].Password, password ) == 0 ) {
					// Already saved the same credentials for this site, so use the same login object so we don't have to prompt the user
					// to save it in the future
					toSave = sl[ dupIndex ];
				}
				keepers.RemoveAt( dupIndex );
			}
			keepers.Insert( 0, toSave );
			sl = ( Autodesk.Buzzsaw.BzLocation.Component.ILogin[] ) keepers.ToArray( typeof( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) );

			string location = _UserDatLocation;
			_BuildFileTree( location );
			// File.Create truncates, so the whole list is rewritten each time.
			using ( Stream outputStream = File.Create( location ) ) {
				_WriteUserDatFile( outputStream, sl );
			}
		}

		/// <summary>
		/// Write the with only the first MAX_USERDAT_LOGINS logins from the array
		/// </summary>
		/// <param name="outputStream">The Stream to write into</param>
		/// <param name="logins">The array of ILogins to write</param>
		private static void _WriteUserDatFile( Stream outputStream, Autodesk.Buzzsaw.BzLocation.Component.ILogin[] logins ) {
			// Write the resulting data into a memory stream and then zip it up and write it the output stream
			using ( MemoryStream uncompressedMemory = new MemoryStream() ) {
				// At most 100 entries are written. Because the newest are at the front, the oldest
				// are dropped. Every entry must be a BzLogin or the cast throws.
				int nLoginsToSave = logins.Length;
				if ( nLoginsToSave > MAX_USERDAT_LOGINS ) {
					nLoginsToSave = MAX_USERDAT_LOGINS;
				}
				for ( int i = 0; i < nLoginsToSave; i++ ) {
					( ( BzLogin ) logins[ i ] ).Write( uncompressedMemory );
				}
				// Rewind so the compressor reads from the start; otherwise nothing is compressed.
				uncompressedMemory.Position = 0;

				// Compress the resulting in-memory user.dat file
				_CompressFile( uncompressedMemory, outputStream );
			}
		}

		private static Autodesk.Buzzsaw.BzLocation.Component.ILogin[] _GetThickClientLogins() {
			ArrayList ldb = new ArrayList();
			string fileName = _UserDatLocation;
			using ( MemoryStream uncompressedMemory = new MemoryStream() ) {
				bool bValidFile = true;
				try {
					// A missing or undecompressable file yields no logins rather than an error.
					// Parse errors below are not caught.
					_DecompressFile( fileName, uncompressedMemory );
				} catch {
					bValidFile = false;
				}
				if ( bValidFile ) {
					uncompressedMemory.Position = 0;
					ldb = _ParseUserDatFile( uncompressedMemory );
				}
			}
			Autodesk.Buzzsaw.BzLocation.Component.ILogin[] logins =
				( Autodesk.Buzzsaw.BzLocation.Component.ILogin[] ) ldb.ToArray( typeof( Autodesk.Buzzsaw.BzLocation.Component.ILogin ) );
			return logins;
		}

		// Assumes the stream has already been uncompressed
		private static ArrayList _ParseUserDatFile( Stream inputStream ) {
			ArrayList logins = new ArrayList();
			// Entries are stored back to back. Each ParseUserDatEntry call must advance the
			// stream, or this loop does not end.
			while ( inputStream.Position < inputStream.Length ) {
				BzLogin login = new BzLogin();
				login.ParseUserDatEntry( inputStream );
				logins.Add( login );
			}
			return logins;
		}

		private static void _CompressFile( Stream sourceStream, Stream outputStream ) {
			Zip.Compress( sourceStream, outputStream );
		}

		private static void _DecompressFile( string fileName, Stream outputStream ) {
			using ( Stream inputStream = File.OpenRead( fileName ) ) {
				Zip.Decompress( inputStream, outputStream );
			}
		}

		/// <summary>
		/// Scans HKCU\Software\Autodesk for subkeys named "ProjectPoint-&lt;n&gt;" and returns the
		/// largest n, e.g. 5 and 6 give 6. Returns -1 when none exist. A non-numeric suffix throws
		/// FormatException.
		/// </summary>
		private static int _LastestProjectPointRegistryVersion {
			get {
				// See what projectpoint version is installed, as user.dat is in different
				// places depending upon the version.  Look for the most recent version
				using ( Microsoft.Win32.RegistryKey software = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( @"Software\Autodesk" ) ) {
					if ( software != null ) {
						string[] subKeys = software.GetSubKeyNames();
						int nMaxVer = -1;
						foreach ( string s in subKeys ) {
							string[] keyInfo = s.Split( '-' );
							if ( keyInfo.Length == 2 ) {
								if ( keyInfo[ 0 ] == "ProjectPoint" ) {
									int ver = int.Parse( keyInfo[ 1 ] );
									if ( ver > nMaxVer ) {
										nMaxVer = ver;
									}
								}
							}
						}
						return nMaxVer;
					}
				}
				return -1;
			}
		}
		private static readonly string PP_USERDAT_ROOT_LOCATION_KEY = @"Software\Autodesk\ProjectPoint-{0}\Settings\Initial";
		private static readonly string PP_USERDAT_ROOT_LOCATION_VALUE = "RootLocation";
		private static readonly string NOPP_USERDAT_ROOT_LOCATION_KEY = API.ROOT_REG_LOCATION;
		private static readonly string NOPP_USERDAT_ROOT_LOCATION_VALUE = "DefaultUserDatLocation";

		private static string _UserDatLocation {
			get {
				// Special per-thick client considerations for where to save user.dat.
				// Look for the ProjectPoint RootLocation in HCU\Software\Autodesk\ProjectPoint-<version>\Settings\Initial\RootLocation
				// for ProjectPoint hosted applications, and just use a private HKCU hive for others
				int nVer = _LastestProjectPointRegistryVersion;
				if ( nVer > 0 ) {
					string szKey = string.Format( PP_USERDAT_ROOT_LOCATION_KEY, nVer );
					using ( Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( szKey ) ) {
						if ( key != null ) {
							object o = key.GetValue( PP_USERDAT_ROOT_LOCATION_VALUE );
							if ( o is string ) {
								string s = ( string ) o + "user.dat";
								return s;
							}
						}
					}
				}
				using ( Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( NOPP_USERDAT_ROOT_LOCATION_KEY ) ) {
					// Do some sanity checks in case we're somehow aliased onto an existing registry location (though unlikely)
					try {
						if ( key != null ) {
							string s = key.GetValue( NOPP_USERDAT_ROOT_LOCATION_VALUE ) as string;
							if ( s != null ) {
								s = s + "user.dat";
								return s;
							}
						}
					} finally {
						if ( key != null ) {
							key.Close();
						}
					}
				}
				using ( Microsoft.Win32.RegistryKey key = API.BuildRegistryTree( Microsoft.Win32.Registry.CurrentUser, NOPP_USERDAT_ROOT_LOCATION_KEY ) ) {
					// SHGetFolderPath returns the folder without a trailing backslash, so one is
					// added here.
					string szSpecialChildPath = _GetAppDataDirectory() + @"\ProjectPoint\";
					key.SetValue( NOPP_USERDAT_ROOT_LOCATION_VALUE, szSpecialChildPath );
					string s = szSpecialChildPath + "user.dat";
					return s;
				}
			}
		}

		private static string _GetAppDataDirectory() {
			StringBuilder s = new StringBuilder(256);
			API.Win32.SHGetFolderPath(IntPtr.Zero, Win32.CSIDL_APPDATA, IntPtr.Zero, Win32.SHGFP_TYPE_CURRENT, s);
			return s.ToString();
		}


		//
		// MSM Specific
		//
		static byte[] _GetEncryptionKey( int length ) {
			// The fixed seed makes this produce the same bytes on every call, so EncryptString and
			// DecryptString derive the same key. Changing this seed or the vector seed leaves data
			// encrypted earlier undecryptable.
			Random rGen = new Random( 82993 );
			byte[] key = new byte[ length ];
			rGen.NextBytes( key );
			return key;
		}
		static byte[] _GetEncryptionVector( int length ) {
			Random rGen = new Random( 249861 );
			byte[] vec = new byte[ length ];
			rGen.NextBytes( vec );
			return vec;
		}

		// Assumes all but the last entry is a directory that needs to
		// be created
		private static void _BuildFileTree( string path ) {
			string[] directories = path.Split( '\\' );
			if ( directories.Length > 1 ) {
				string dirTree = directories[ 0 ];
				for ( int i = 1; i < directories.Length - 1; i++ ) {
					dirTree = dirTree + "\\" + directories[ i ];
					Directory.CreateDirectory( dirTree );
				}
			}
		}
		private static int _CompareServers( ISite s1, ISite s2 ) {
			string strServer1 = ( ( ISite ) s1 ).ActualServerName;
			string strServer2 = ( ( ISite ) s2 ).ActualServerName;
			return API.CompareServerNames( strServer1, strServer2 );
		}

		private class Win32 {
			public const uint SHGFP_TYPE_CURRENT = 0;
			public const uint SHGFP_TYPE_DEFAULT = 1;
			public const int CSIDL_APPDATA = 26;

			[DllImport( "shell32.Dll", EntryPoint = "SHGetFolderPath" )]
			public static extern IntPtr SHGetFolderPath( IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, StringBuilder pszPath );
		}


		private static bool _IsProdServerName( string serverName ) {
			// The last name is compared case-sensitively; the others ignore case.
			return ( 0 == String.Compare( serverName, @"projectpoint.buzzsaw.com", true ) || 0 == String.Compare( serverName, @"folders.buzzsaw.com", true ) || 0 == String.Compare( serverName, @"webfolders.buzzsaw.com", true ) || 0 == String.Compare( serverName, @"webdav.buzzsaw.com" ) );
		}

		private static PROJECTPOINTCLIENTLib.IPPSession _TryRemappedWebDAVLogin( ISite site, string user, string password, string webDAVSite, bool bSaveLoginInfo, out Autodesk.Buzzsaw.BzLocation.Component.ILogin newLogin ) {
			PROJECTPOINTCLIENTLib.IPPSession session = null;
			newLogin = null;
			try {
				session = new PROJECTPOINTCLIENTLib.PPSessionClass();
				session.LogIn( user, password, webDAVSite );
				// The site's URL is kept for display and the remapped WebDAV URL as the actual
				// one.
				newLogin = new BzLogin( site.ActualUrl, webDAVSite, user, password );
			} catch ( Exception ) {
				session = null;
			}
			if ( session == null ) {
				return null;
			}

			// Add to MRU Site list
			try {
				_AddThickClientMRULocation( site );
				if ( bSaveLoginInfo ) {
					_SaveLoginInfo( site.ActualUrl, newLogin.ActualUrl, user, password );
				}
			} catch {
			}
			return session;
		}
	}
}
