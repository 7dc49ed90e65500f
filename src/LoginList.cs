/*
 * Groups logins by site in a sorted list whose comparer matches keys via API.CompareSites, so a
 * lookup by any equal site returns all its logins.
 */
using System.Collections;
using Autodesk.Buzzsaw.BzLocation.Component;

namespace Autodesk.Buzzsaw.BzLocation
{
	/// <summary>
	/// provide a special sorted list to group a list of Logins by their ISite
	/// </summary>
	class LoginList
	{
		private SortedList _loginList;

		public LoginList(ILogin[] logins)
		{
			_loginList = new SortedList(new SiteComparer());

			foreach (ILogin login in logins)
			{
				// The first login seen for a site becomes that site's key.
				if (!_loginList.ContainsKey(login))
				{
					_loginList.Add(login, new ArrayList());
				}
				ArrayList l = (ArrayList)_loginList[login];
				l.Add(login);
			}
		}

		public ILogin[] GetLoginsForSite(ISite site)
		{
			if (_loginList.ContainsKey(site))
			{
				ArrayList l = (ArrayList)_loginList[site];
				return (ILogin[])l.ToArray(typeof(ILogin));
			}
			else
			{
				// Null, not an empty array, when no site matches.
				return null;
			}
		}

		private class SiteComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				// Logins used as keys must cast to ISite.
				return API.CompareSites((ISite)x, (ISite)y);
			}

			#endregion
		}
	}
}
