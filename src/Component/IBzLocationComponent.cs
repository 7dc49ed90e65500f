/*
 * Declares the COM-visible contracts, each fixed by a GUID, for saved server locations and the
 * dialogs that manage them. An ILocationMgr lists, finds by name and creates ILocation objects.
 * Each ILocation exposes its ILocationData (display and actual URLs, folder, credentials, resource
 * type and owning ISite) and can be saved, renamed or deleted. IBzLocationComponent opens the
 * manage, add and login dialogs against a manager, returns the location chosen, and lists the
 * session's logins, each an ISite with credentials added.
 */
using System;
using System.Runtime.InteropServices;
using PROJECTPOINTCLIENTLib;

namespace Autodesk.Buzzsaw.BzLocation.Component
{
	/// <summary>
	/// Tells which store backs a manager, as reported by ILocationMgr.LocationManagerType.
	/// </summary>
	public enum  LocationMgrType
	{
		Registry,
		Sheetset
	}

	[Guid("37E32037-3A81-484c-879C-34CA4B96C7DB")]
	public interface ILocationData
	{
		void Init(string displayUrl,
				 string actualUrl,
				 string location,
				 string name,
				 PPResourceType ppObjectType,
				 string userName,
				 string password,
				 bool bSaveLoginInfo);

		string Name {get;set;}
		string SiteName {get;}

		string DisplayServerName {get;}
		string ActualServerName {get;}
		string DisplayUrl {get;}
		string ActualUrl {get;}
		string Folder {get;}
		string Username {get;}
		string Password {get;}
		PPResourceType PPObjectType {get;}
		bool SaveLoginInfo {get;}

		ISite Site {get;}
	}

	[Guid("BAF69185-1BBF-4d97-92FE-279661719B22")]
	public interface ISite
	{
		string SiteName {get;}
		string ActualServerName {get;}
		string ActualUrl {get;}
		string DisplayServerName {get;}
		string DisplayUrl {get;}
		int Compare(ISite s2);
		int Port { get; }
	}

	// a location object is the connection between a site url string, and the pp local port number
	[Guid("A17694D2-B00A-433b-A4DF-CA85FF12B0A1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILocation
	{
		ILocationData LocationData	
		{
			get;
		}

		void Save();
		bool AlreadyExists();
		void Delete();
		void Rename(string newName);
	}


	[Guid("FB40387A-44D9-4838-BEC3-2B4EBB175F27")]
	public interface ILogin : ISite
	{
		string UserName {get;}
		string Password {get;}
	}


	/// <summary>
	/// Marked IUnknown-only, as ILocation is, so COM callers bind through the vtable rather than
	/// IDispatch.
	/// </summary>
	[Guid("BA1730B0-1583-45fd-A5E4-309525E8FF28")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ILocationMgr
	{
		LocationMgrType LocationManagerType {get;}
		ILocation[] GetLocations();
		ILocation ReadLocationByName(string locationName);
		ILocation CreateLocation(string displayUrl,
							string actualUrl,
							string location,
							string name,
							PPResourceType ppObjectType,
							string userName,
							string password,
							bool bSaveLogin);
		string GetSavedLocationName();
	}


	[Guid("96AF61EC-D3D6-4892-967F-3F3C79C7F7D2")]
	public interface IBzLocationComponent
	{
		ILocation LaunchManageLocationsDlg(IntPtr parentWindow,
						ILocation initialLocation,
						ILocationMgr locMgr);

		ILocation LaunchAddLocationDlg(IntPtr parentWindow,
						ILocationMgr locMgr);

		ILocation LaunchLoginDlg(IntPtr parentWindow,
					ILocation initialLocation,
					ILocationMgr locMgr);

		ILogin[] GetLoginsForSessionByUrl(string siteUrl);
		ILogin[] GetAllLoginsForSession();
	}
}
