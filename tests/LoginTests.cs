/*
 * Tests that drive the Login dialog through the component, using a DialogScript that supplies one
 * step, in order, for each dialog or message box. The tests check how OK is enabled, the error
 * shown for a wrong password, the location returned and the session's logins; that a saved login
 * refills the next Login form; how the Login form's trial area and sheet-set warning change its
 * height; and that Zip round-trips data. xUnit creates a fresh instance for each test, so the
 * constructor's TestEnv.Reset runs before every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;
using Xunit;

namespace Autodesk.Buzzsaw.BzLocation.Tests
{
    public class LoginTests
    {
        private readonly IBzLocationComponent _component = new BzLocationComponent();
        private readonly ILocationMgr _mgr = new RegLocationMgr();

        public LoginTests()
        {
            TestEnv.Reset();
        }

        /// <summary>
        /// A step that fills the Login dialog and clicks OK.
        /// </summary>
        public static Action<Form> LogIn(string site, string user, string password, bool bSave)
        {
            // The fields are set in order, so the site and user are already filled when the
            // password is typed and OK is clicked.
            return form =>
            {
                TestEnv.Get<ComboBox>(form, "comboSite").Text = site;
                TestEnv.Get<ComboBox>(form, "comboUser").Text = user;
                TestEnv.Get<TextBox>(form, "textPassword").Text = password;
                TestEnv.Get<CheckBox>(form, "checkBoxSave").Checked = bSave;
                TestEnv.Click(form, "buttonOK");
            };
        }

        [Fact]
        public void ALoginReturnsTheSiteRootAndJoinsTheSessionsLogins()
        {
            // Holds OK's Enabled state after the site alone is set, then site and user, then the
            // user alone.
            bool[] okEnabled = new bool[3];
            ILocation location;
            using (DialogScript script = new DialogScript())
            {
                // The steps run in order. The first probes OK and submits a wrong password, the
                // second answers the error message with OK, and the third logs in with the right
                // password.
                script.Add(
                    form =>
                    {
                        Button ok = TestEnv.Get<Button>(form, "buttonOK");
                        TestEnv.Get<ComboBox>(form, "comboSite").Text = "https://localhost/demo";
                        okEnabled[0] = ok.Enabled;
                        TestEnv.Get<ComboBox>(form, "comboUser").Text = "demo";
                        okEnabled[1] = ok.Enabled;
                        TestEnv.Get<ComboBox>(form, "comboSite").Text = "";
                        okEnabled[2] = ok.Enabled;
                        LogIn("https://localhost/demo", "demo", "wrong", false)(form);
                    },
                    script.Answer(DialogResult.OK),
                    LogIn("https://localhost/demo", "demo", "demo-pass", false));
                location = _component.LaunchLoginDlg(IntPtr.Zero, null, _mgr);
                script.Done();
                // Exactly one message was shown, and its text is the LoginErrorText resource.
                Assert.Equal(new[] { API.GetResourceString("LoginErrorText") }, script.Messages);
            }
            // OK is enabled only while both the site and the user are filled in.
            Assert.Equal(new[] { false, true, false }, okEnabled);

            ILocationData data = location.LocationData;
            // A login to the site itself yields folder "/" with the folder type, and it carries
            // the password that was typed.
            Assert.Equal(new object[] { "https://localhost/demo", "/", PPResourceType.PPRESOURCETYPE_FOLDER, "demo", "demo-pass" },
                new object[] { data.ActualUrl, data.Folder, data.PPObjectType, data.Username, data.Password });
            // The URL match ignores the case of the scheme, so the upper-case form still finds the
            // login.
            ILogin login = _component.GetLoginsForSessionByUrl("HTTPS://localhost/demo").First();
            Assert.Equal("demo", login.UserName);
            // The login found by URL is the same object as the first entry in the session's list.
            Assert.Same(login, _component.GetAllLoginsForSession()[0]);
            // A site that was never logged in to has no logins.
            Assert.Empty(_component.GetLoginsForSessionByUrl("https://localhost/other"));
        }

        [Fact]
        public void ASavedLoginComesBackInTheNextLoginDialog()
        {
            // A login to a production name takes the remapped path, which saves the login itself.
            TestEnv.MakeSite("webdav.buzzsaw.com", "proj", "ann", "secret");
            ILocation location;
            // A single step is enough, since the right password goes in on the first try.
            using (DialogScript script = new DialogScript(LogIn("https://projectpoint.buzzsaw.com/proj", "ann", "secret", true)))
            {
                location = _component.LaunchLoginDlg(IntPtr.Zero, null, _mgr);
                script.Done();
            }
            // The returned actual URL carries the remapped host, not the one that was typed.
            Assert.Equal("https://webdav.buzzsaw.com/proj", location.LocationData.ActualUrl);
            Assert.True(location.LocationData.SaveLoginInfo);

            // Built without being shown; the constructor alone fills the fields from the saved
            // login.
            using (Login next = new Login(null, _mgr))
            {
                ComboBox site = TestEnv.Get<ComboBox>(next, "comboSite");
                ComboBox user = TestEnv.Get<ComboBox>(next, "comboUser");
                TextBox password = TestEnv.Get<TextBox>(next, "textPassword");
                // The site list keeps the URL as typed, not the actual URL.
                Assert.Equal(new object[] { "https://projectpoint.buzzsaw.com/proj" }, site.Items.Cast<object>().ToArray());
                Assert.Equal(new[] { "https://projectpoint.buzzsaw.com/proj", "ann", "secret" }, new[] { site.Text, user.Text, password.Text });

                // Switching to another user clears the password, since the saved one belongs to
                // the saved user.
                user.Text = "someone";
                Assert.Equal("", password.Text);
            }
        }

        [Fact]
        public void TheTrialAreaFoldsAndTheSheetSetWarningTakesRoomOfItsOwn()
        {
            // A manager of Sheetset type is all it takes for the warning label to show.
            using (Login plain = new Login(null, _mgr))
            using (Login sheetSet = new Login(null, new SheetSetMgr()))
            {
                // Both forms are shown and their messages are pumped, because Visible reports
                // false for controls on a form that was never shown.
                plain.Show();
                sheetSet.Show();
                Application.DoEvents();
                Assert.False(TestEnv.Get<Label>(plain, "labelWarning").Visible);
                Assert.True(TestEnv.Get<Label>(sheetSet, "labelWarning").Visible);
                int warningHeight = TestEnv.Get<Label>(sheetSet, "labelWarning").Height;

                // Every height of the sheet-set form exceeds the plain form's by exactly the
                // warning's height. Expanding makes the form taller, and collapsing again restores
                // the first height.
                int[] heights = _FoldTrialArea(plain);
                Assert.Equal(heights.Select(h => h + warningHeight), _FoldTrialArea(sheetSet));
                Assert.True(heights[1] > heights[0]);
                Assert.Equal(heights[0], heights[2]);
            }
        }

        /// <summary>
        /// Heights when collapsed, expanded and collapsed again; the trial text shows only expanded.
        /// </summary>
        private static int[] _FoldTrialArea(Login form)
        {
            Label trialText = TestEnv.Get<Label>(form, "labelTrialText");
            LinkLabel link = TestEnv.Get<LinkLabel>(form, "linkBuzzsawTrial");
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            int[] heights = new int[3];
            // The first pass reads the initial collapsed state without a click; each later pass
            // clicks the trial image once, which toggles the area.
            for (int i = 0; i < 3; i++)
            {
                if (i > 0)
                    TestEnv.Call(form, "_trialImage_MouseUp", form, click);
                heights[i] = form.ClientSize.Height;
                bool bExpanded = i == 1;
                // The link and the trial text fall inside the client area only while the area is
                // expanded.
                Assert.Equal(bExpanded, link.Bottom <= heights[i]);
                Assert.Equal(bExpanded, trialText.Top < heights[i]);
                Assert.Equal(!bExpanded, TestEnv.Get<Label>(form, "labelFreeTrial").Visible);
            }
            return heights;
        }

        [Fact]
        public void ZipGivesBackWhatItCompressed()
        {
            // Random bytes from seed 1 don't compress. The 100000 zeroed bytes are what make the
            // compressed stream shorter than the input.
            byte[] data = new byte[200000];
            new Random(1).NextBytes(data);
            Array.Clear(data, 50000, 100000);
            MemoryStream compressed = new MemoryStream();
            Zip.Compress(new MemoryStream(data), compressed);
            compressed.Position = 0;
            MemoryStream output = new MemoryStream();
            Zip.Decompress(compressed, output);
            Assert.True(compressed.Length < data.Length);
            Assert.Equal(data, output.ToArray());

            // Bytes after the stream's end are ignored, and what isn't a stream throws; each once
            // spun for ever, so each has a time limit.
            byte[] trailing = compressed.ToArray().Concat(new byte[] { 1, 2, 3 }).ToArray();
            output = new MemoryStream();
            // Wait returns false once the 10000 ms run out, so a decompression that hangs fails
            // the assert instead of stalling the test.
            Assert.True(Task.Run(() => Zip.Decompress(new MemoryStream(trailing), output)).Wait(10000));
            Assert.Equal(data, output.ToArray());
            // Flipping every bit of the first byte turns the input into something that is not a
            // stream.
            trailing[0] ^= 0xFF;
            Task corrupt = Task.Run(() => Zip.Decompress(new MemoryStream(trailing), new MemoryStream()));
            // Wait rethrows Decompress's exception wrapped in an AggregateException. A timeout
            // would return false instead, and Throws would then fail.
            Assert.Throws<AggregateException>(() => corrupt.Wait(10000));
        }

        /// <summary>
        /// Reports only its type; any other call on it throws and fails the test.
        /// </summary>
        private class SheetSetMgr : ILocationMgr
        {
            public LocationMgrType LocationManagerType
            {
                get { return LocationMgrType.Sheetset; }
            }

            public ILocation[] GetLocations() { throw new NotSupportedException(); }
            public ILocation ReadLocationByName(string locationName) { throw new NotSupportedException(); }
            public ILocation CreateLocation(string displayUrl, string actualUrl, string location, string name,
                PPResourceType ppObjectType, string userName, string password, bool bSaveLogin) { throw new NotSupportedException(); }
            public string GetSavedLocationName() { throw new NotSupportedException(); }
        }
    }
}
