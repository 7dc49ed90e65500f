using System;
using Microsoft.Win32;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;

namespace Autodesk.Buzzsaw.BzLocation
{
	/// <summary>
	/// A shortcut kept in the registry: one key under API.SHORTCUT_REG_LOCATION in HKCU, named by
	/// the shortcut. The password is kept, encrypted, only when the login is to be saved.
	/// </summary>
	class BzLocationReg : ILocation, IComparable
	{
		private const string NAME_VALUE = "Name";
		private const string DISPLAY_URL_VALUE = "DisplayUrl";
		private const string ACTUAL_URL_VALUE = "ActualUrl";
		private const string FOLDER_VALUE = "Folder";
		private const string TYPE_VALUE = "Type";
		private const string USER_VALUE = "Username";
		private const string PASSWORD_VALUE = "Password";
		private const string SAVE_LOGIN_VALUE = "SaveLogin";

		private ILocationData _locationData = new LocationData();

		/// <summary>
		/// Reads the shortcut of that name; with no such key only the name is set. A value that
		/// can't be read throws. The name is kept as a value too, as Mono's registry lowers the
		/// case of key names.
		/// </summary>
		public BzLocationReg(string name)
		{
			_locationData.Name = name;
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(API.SHORTCUT_REG_LOCATION + name))
			{
				if (key != null)
				{
					bool bSaveLogin = (int)key.GetValue(SAVE_LOGIN_VALUE) != 0;
					string password = "";
					if (bSaveLogin)
					{
						password = API.DecryptString((byte[])key.GetValue(PASSWORD_VALUE));
					}
					_locationData.Init((string)key.GetValue(DISPLAY_URL_VALUE),
						(string)key.GetValue(ACTUAL_URL_VALUE),
						(string)key.GetValue(FOLDER_VALUE),
						(string)key.GetValue(NAME_VALUE, name),
						(PPResourceType)(int)key.GetValue(TYPE_VALUE),
						(string)key.GetValue(USER_VALUE),
						password,
						bSaveLogin);
				}
			}
		}

		public BzLocationReg(string displayUrl, string actualUrl,
			string location, string name,
			PPResourceType ppObjectType, string userName,
			string password, bool bSaveLogin)
		{
			_locationData.Init(displayUrl, actualUrl, location, name, ppObjectType, userName, password, bSaveLogin);
		}

		/// <summary>
		/// Writes the key; an existing key of this name is replaced only when bOverwrite is set.
		/// </summary>
		public void ForceSave(bool bOverwrite)
		{
			if (!bOverwrite && ((ILocation)this).AlreadyExists())
			{
				return;
			}
			((ILocation)this).Delete();
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_KeyName))
			{
				key.SetValue(NAME_VALUE, _locationData.Name);
				key.SetValue(DISPLAY_URL_VALUE, _locationData.DisplayUrl);
				key.SetValue(ACTUAL_URL_VALUE, _locationData.ActualUrl);
				key.SetValue(FOLDER_VALUE, _locationData.Folder);
				key.SetValue(TYPE_VALUE, (int)_locationData.PPObjectType);
				key.SetValue(USER_VALUE, _locationData.Username);
				key.SetValue(SAVE_LOGIN_VALUE, _locationData.SaveLoginInfo ? 1 : 0);
				if (_locationData.SaveLoginInfo)
				{
					key.SetValue(PASSWORD_VALUE, API.EncryptString(_locationData.Password));
				}
			}
		}

		private string _KeyName
		{
			get { return API.SHORTCUT_REG_LOCATION + _locationData.Name; }
		}

		#region ILocation Members

		ILocationData ILocation.LocationData
		{
			get { return _locationData; }
		}

		void ILocation.Save()
		{
			ForceSave(true);
		}

		bool ILocation.AlreadyExists()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_KeyName))
			{
				return key != null;
			}
		}

		void ILocation.Delete()
		{
			Registry.CurrentUser.DeleteSubKeyTree(_KeyName, false);
		}

		void ILocation.Rename(string newName)
		{
			string oldKeyName = _KeyName;
			_locationData.Name = newName;
			ForceSave(true);
			// Registry key names ignore case, so a change of case alone is already in place.
			if (string.Compare(oldKeyName, _KeyName, true) != 0)
			{
				Registry.CurrentUser.DeleteSubKeyTree(oldKeyName, false);
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			return string.Compare(_locationData.Name, ((ILocation)obj).LocationData.Name, true);
		}

		#endregion
	}
}
