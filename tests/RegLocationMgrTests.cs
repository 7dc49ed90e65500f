/*
 * These tests check the registry-backed shortcut store through its ILocationMgr interface.
 * Shortcuts are created and saved, then checked three ways: by listing names, by reading entries
 * back by name, and by opening the raw keys under API.SHORTCUT_REG_LOCATION. The tests cover
 * listing order, how the password is stored, rename, delete, replacing an entry of the same name,
 * keys that can't be read, and a one-time copy of entries from an older sites key into new
 * shortcut names.
 */
using System;
using System.Linq;
using System.Text;
using Autodesk.Buzzsaw.BzLocation.Component;
using Microsoft.Win32;
using PROJECTPOINTCLIENTLib;
using Xunit;

namespace Autodesk.Buzzsaw.BzLocation.Tests
{
    public class RegLocationMgrTests
    {
        private readonly ILocationMgr _mgr = new RegLocationMgr();

        public RegLocationMgrTests()
        {
            // xUnit builds a new instance for each test, so this reset runs before every test and
            // no test sees keys another one left.
            TestEnv.Reset();
        }

        private string[] _Names()
        {
            // The names come back in the order GetLocations returns them, and the assertions
            // compare against fixed arrays, so that order is part of what is tested.
            return _mgr.GetLocations().Select(l => l.LocationData.Name).ToArray();
        }

        private static RegistryKey _Key(string name)
        {
            // OpenSubKey returns null for a key that doesn't exist; the rename check depends on
            // that to show the old key is gone.
            return Registry.CurrentUser.OpenSubKey(API.SHORTCUT_REG_LOCATION + name);
        }

        [Fact]
        public void ShortcutsAreSavedListedReadRenamedAndDeletedInTheRegistry()
        {
            // "beta" is saved before "Alpha", yet the listing shows "Alpha" first, so the store
            // does not list entries in insertion order.
            _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/Tower/", "beta",
                PPResourceType.PPRESOURCETYPE_PROJECT, "demo", "demo-pass", true).Save();
            _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/", "Alpha",
                PPResourceType.PPRESOURCETYPE_SITE, "demo", "demo-pass", false).Save();
            Assert.Equal(new[] { "Alpha", "beta" }, _Names());

            ILocationData beta = _mgr.ReadLocationByName("beta").LocationData;
            Assert.Equal(new object[] { "https://localhost/demo", "demo", "/Tower/", PPResourceType.PPRESOURCETYPE_PROJECT, "demo", "demo-pass", true },
                new object[] { beta.ActualUrl, beta.SiteName, beta.Folder, beta.PPObjectType, beta.Username, beta.Password, beta.SaveLoginInfo });
            // The password is kept only with the save flag, and never in plain text.
            using (RegistryKey key = _Key("beta"))
                Assert.NotEqual(Encoding.Unicode.GetBytes("demo-pass"), (byte[])key.GetValue("Password"));
            // "Alpha" was saved with the save flag false, so no Password value is written at all,
            // and reading it back gives an empty string rather than null.
            using (RegistryKey key = _Key("Alpha"))
                Assert.Null(key.GetValue("Password"));
            Assert.Equal("", _mgr.ReadLocationByName("Alpha").LocationData.Password);

            // Each operation works on a freshly read location. After the rename, the stored
            // password still reads back as plain text under the new name, and the old key no
            // longer exists.
            _mgr.ReadLocationByName("beta").Rename("gamma");
            Assert.Equal(new[] { "Alpha", "gamma" }, _Names());
            Assert.Equal("demo-pass", _mgr.ReadLocationByName("gamma").LocationData.Password);
            Assert.Null(_Key("beta"));

            // Delete removes only this entry and leaves "Alpha" in place.
            _mgr.ReadLocationByName("gamma").Delete();
            Assert.Equal(new[] { "Alpha" }, _Names());
        }

        [Fact]
        public void SavingReplacesAShortcutOfTheSameName()
        {
            ILocation first = _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/", "one",
                PPResourceType.PPRESOURCETYPE_SITE, "demo", "demo-pass", true);
            first.Save();
            // This second location uses the same name "one" but a different URL, folder and type,
            // an empty password and a false save flag.
            ILocation second = _mgr.CreateLocation("https://localhost/other", "https://localhost/other", "/Tower/", "one",
                PPResourceType.PPRESOURCETYPE_PROJECT, "demo", "", false);
            // AlreadyExists is true before saving. Save then overwrites the existing entry rather
            // than adding a second one, and with the save flag now false the old Password value is
            // removed too.
            Assert.True(second.AlreadyExists());
            second.Save();

            ILocationData read = _mgr.ReadLocationByName("one").LocationData;
            Assert.Equal("https://localhost/other", read.ActualUrl);
            using (RegistryKey key = _Key("one"))
                Assert.Null(key.GetValue("Password"));
        }

        [Fact]
        public void AKeyThatCantBeReadIsLeftOutAndAMissingNameGivesANameOnly()
        {
            _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/", "good",
                PPResourceType.PPRESOURCETYPE_SITE, "demo", "", false).Save();
            // This key is written by hand with a Type value that isn't a number. Listing skips it
            // silently, while reading it by name throws.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(API.SHORTCUT_REG_LOCATION + "broken"))
                key.SetValue("Type", "not a number");

            Assert.Equal(new[] { "good" }, _Names());
            Assert.ThrowsAny<Exception>(() => _mgr.ReadLocationByName("broken"));

            // Reading a name that has no key neither throws nor returns null. It gives a location
            // carrying that name, an empty URL and AlreadyExists false.
            ILocation missing = _mgr.ReadLocationByName("missing");
            Assert.Equal("missing", missing.LocationData.Name);
            Assert.Equal("", missing.LocationData.ActualUrl);
            Assert.False(missing.AlreadyExists());
        }

        [Fact]
        public void OldEntriesAreCopiedOnceUnderNamesNotYetTaken()
        {
            // The name "demo" is taken before the old entries appear, so the copies must get
            // suffixed names.
            _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/", "demo",
                PPResourceType.PPRESOURCETYPE_SITE, "demo", "", false).Save();
            // The first old entry has no name but has a login and a folder. The second has the
            // name "demo" and only a URL. Both end up under "demo" with the suffixes _1 and _2,
            // and the copy is made during the listing call that follows.
            _OldEntry("one", null, "https://localhost/demo", "demo", "demo-pass", "/Tower");
            _OldEntry("two", "demo", "https://localhost/demo", null, null, null);

            Assert.Equal(new[] { "demo", "demo_1", "demo_2" }, _Names());
            // The first had a login, so its type was looked up on the site.
            ILocationData copied = _mgr.ReadLocationByName("demo_1").LocationData;
            Assert.Equal(new object[] { "/Tower", PPResourceType.PPRESOURCETYPE_PROJECT, "demo", "demo-pass", true },
                new object[] { copied.Folder, copied.PPObjectType, copied.Username, copied.Password, copied.SaveLoginInfo });
            copied = _mgr.ReadLocationByName("demo_2").LocationData;
            // The entry without a login gets the FOLDER type, the folder "/" and an empty user.
            Assert.Equal(new object[] { "/", PPResourceType.PPRESOURCETYPE_FOLDER, "", false },
                new object[] { copied.Folder, copied.PPObjectType, copied.Username, copied.SaveLoginInfo });

            _mgr.ReadLocationByName("demo_1").Delete();
            _OldEntry("three", "late", "https://localhost/demo", null, null, null);
            // The deleted copy does not return and the "three" entry added later is not copied, so
            // the copy runs once rather than on every listing.
            Assert.Equal(new[] { "demo", "demo_2" }, _Names());
        }

        /// <summary>
        /// Writes an old-style entry under API.ACPROJECT_USER_SITES_KEY, storing every value as
        /// UTF-16 bytes. A null argument leaves that value out, which is how entries without a name
        /// or login are made.
        /// </summary>
        private static void _OldEntry(string key, string name, string url, string user, string password, string folder)
        {
            using (RegistryKey site = Registry.CurrentUser.CreateSubKey(API.ACPROJECT_USER_SITES_KEY + key))
            {
                site.SetValue(API.ACPROJECT_URL_VALUE, Encoding.Unicode.GetBytes(url));
                if (name != null)
                    site.SetValue(API.ACPROJECT_NAME_VALUE, Encoding.Unicode.GetBytes(name));
                if (user != null)
                    site.SetValue(API.ACPROJECT_USER_VALUE, Encoding.Unicode.GetBytes(user));
                if (password != null)
                    site.SetValue(API.ACPROJECT_PASSWORD_VALUE, Encoding.Unicode.GetBytes(password));
                if (folder != null)
                    site.SetValue(API.ACPROJECT_DEFAULT_FOLDER_VALUE, Encoding.Unicode.GetBytes(folder));
            }
        }
    }
}
