/*
 * These tests drive the shortcut dialogs of BzLocationComponent end to end. DialogScript plays the
 * user on each form that opens, and TestEnv reaches each form's private controls by field name.
 * Each test saves shortcuts through RegLocationMgr, launches the manage or add dialog, and queues
 * one step per form or message box in the order they appear. It then checks the messages shown,
 * the values the steps captured and the shortcuts left in the registry. Browsing steps select tree
 * nodes one level at a time and wait for each level's children to load before going on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;
using Xunit;

namespace Autodesk.Buzzsaw.BzLocation.Tests
{
    public class ShortcutTests
    {
        /// <summary>
        /// The dialogs are given _mgr, so they read and write the same store that the assertions
        /// list.
        /// </summary>
        private readonly IBzLocationComponent _component = new BzLocationComponent();
        private readonly ILocationMgr _mgr = new RegLocationMgr();

        public ShortcutTests()
        {
            TestEnv.Reset();
        }

        private void _Save(string name, PPResourceType type)
        {
            // Every shortcut saved here has the same site, folder and saved login; only the name
            // and type vary, and those are what the list and icon checks look at.
            _mgr.CreateLocation("https://localhost/demo", "https://localhost/demo", "/Tower/", name,
                type, "demo", "demo-pass", true).Save();
        }

        private string[] _Names()
        {
            return _mgr.GetLocations().Select(l => l.LocationData.Name).ToArray();
        }

        private static string[] _Items(Form form)
        {
            // Each item becomes "Text:ImageIndex", so a single array check covers both the order
            // and the icon chosen for each type.
            return TestEnv.Get<ListBox>(form, "listBoxLocations").Items.Cast<ImageListBoxItem>()
                .Select(item => item.Text + ":" + item.ImageIndex).ToArray();
        }

        /// <summary>
        /// Selects each node down the path as a user does, which loads its children, and waits
        /// for the next one.
        /// </summary>
        private static void _Select(Form form, string path)
        {
            ProjectPointTree tree = TestEnv.Get<ProjectPointTree>(form, "treeSite");
            TreeNode node = tree.Nodes[0];
            // For "/Tower/Drawings" this selects the root, waits, finds Tower, selects it, waits,
            // finds Drawings, and finally selects Drawings after the loop.
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                TreeNode parent = node;
                tree.SelectedNode = parent;
                // This waits only for a node being passed through, so each such node must have at
                // least one child; otherwise WaitFor throws after ten seconds and the step fails.
                TestEnv.WaitFor(() => parent.Nodes.Count > 0);
                // Single throws if no child, or more than one, has this exact text, which fails
                // the step.
                node = parent.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            tree.SelectedNode = node;
        }

        private static Action<Form> _Name(string path, string name)
        {
            // The result is a step that can be queued or called on the same form. Each call
            // selects, types the name and clicks OK, and any message box that follows is handled
            // by a later Answer step.
            return form =>
            {
                _Select(form, path);
                TestEnv.Get<TextBox>(form, "textName").Text = name;
                TestEnv.Click(form, "buttonOK");
            };
        }

        [Fact]
        public void TheManageDialogRenamesDeletesAndReturnsTheSelectedShortcut()
        {
            _Save("Tower", PPResourceType.PPRESOURCETYPE_PROJECT);
            _Save("Topic", PPResourceType.PPRT_TOPIC);
            _Save("Zed", PPResourceType.PPRT_URL);
            string[] items = null;
            string savedFor = null;
            ILocation selected;
            using (DialogScript script = new DialogScript())
            {
                // The steps are one for the manage form, then OK for the refused-rename message,
                // then Yes for the delete confirmation, in the order those boxes appear.
                script.Add(
                    form =>
                    {
                        ListBox list = TestEnv.Get<ListBox>(form, "listBoxLocations");
                        // The selected index is appended as the last element; "0" shows that the
                        // shortcut passed in, "Topic", is preselected.
                        items = _Items(form).Concat(new[] { list.SelectedIndex.ToString() }).ToArray();
                        savedFor = TestEnv.Get<Label>(form, "labelSavedLocation").Text;
                        TextBox editor = TestEnv.Get<TextBox>(form, "_listBoxEditter");

                        // A taken name is refused; Escape keeps the old name; Enter renames.
                        list.ClearSelected();
                        // Index 1 is "Tower". "zed" is refused even though only "Zed" exists, so
                        // the taken-name check ignores case. '\x1B' is Escape and '\r' is Enter.
                        list.SelectedIndex = 1;
                        TestEnv.Click(form, "buttonRename");
                        editor.Text = "zed";
                        TestEnv.Call(form, "_Editter_KeyPress", editor, new KeyPressEventArgs('\r'));
                        TestEnv.Click(form, "buttonRename");
                        editor.Text = "Escaped";
                        TestEnv.Call(form, "_Editter_KeyPress", editor, new KeyPressEventArgs('\x1B'));
                        TestEnv.Click(form, "buttonRename");
                        editor.Text = "Tower 2";
                        TestEnv.Call(form, "_Editter_KeyPress", editor, new KeyPressEventArgs('\r'));

                        // This selects "Topic" and "Zed" together; one delete click removes both
                        // after a single confirmation, leaving "Tower 2" at index 0 for Close to
                        // return.
                        list.ClearSelected();
                        list.SetSelected(0, true);
                        list.SetSelected(2, true);
                        TestEnv.Click(form, "buttonDelete");
                        list.SelectedIndex = 0;
                        TestEnv.Click(form, "buttonClose");
                    },
                    script.Answer(DialogResult.OK),
                    script.Answer(DialogResult.Yes));
                // "Topic" is passed as the current shortcut so it starts selected; the return
                // value is the shortcut selected at Close.
                selected = _component.LaunchManageLocationsDlg(IntPtr.Zero, _mgr.ReadLocationByName("Topic"), _mgr);
                script.Done();
                Assert.Equal(new[] { API.GetResourceString("RenameShortcutAlreadyExistErrorText"), API.GetResourceString("ConfirmDeleteText") },
                    script.Messages);
            }
            // Icons by type: topic 0, URL 3, anything else the folder's 2.
            Assert.Equal(new[] { "Topic:0", "Tower:2", "Zed:3", "0" }, items);
            Assert.Equal(Environment.UserName, savedFor);
            Assert.Equal(new[] { "Tower 2" }, _Names());
            Assert.Equal("Tower 2", selected.LocationData.Name);
        }

        [Fact]
        public void AddLogsInBrowsesTheSiteAndSavesTheShortcut()
        {
            _Save("Taken", PPResourceType.PPRESOURCETYPE_PROJECT);
            string[] children = null;
            ILocation added;
            using (DialogScript script = new DialogScript())
            {
                // The queued steps are the login form, the add form, then the answers to the three
                // refused attempts in order.
                script.Add(
                    LoginTests.LogIn("https://localhost/demo", "demo", "demo-pass", false),
                    form =>
                    {
                        // An empty name is refused, selecting Drawings is refused with the
                        // invalid-type message, and "Taken" is refused because answering No to the
                        // same-name prompt keeps the dialog open.
                        _Name("/Tower", "")(form);
                        _Name("/Tower/Drawings", "Plans")(form);
                        _Name("/Tower", "Taken")(form);
                        TreeNode tower = TestEnv.Get<ProjectPointTree>(form, "treeSite").Nodes[0].Nodes[0];
                        children = tower.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                        _Name("/Tower", "My Tower")(form);
                    },
                    script.Answer(DialogResult.OK),
                    script.Answer(DialogResult.OK),
                    script.Answer(DialogResult.No));
                added = _component.LaunchAddLocationDlg(IntPtr.Zero, _mgr);
                script.Done();
                Assert.Equal(new[] { "NameNotSpecifiedText", "LocationInvalidTypeText", "ShortcutAlreadyExistsText" }.Select(API.GetResourceString),
                    script.Messages);
            }
            // Only folders are listed: the document in Drawings isn't.
            Assert.Equal(new[] { "Drawings", "Sheets" }, children);
            ILocationData data = added.LocationData;
            // The folder is stored with a trailing slash although "/Tower" was selected, and the
            // type comes from the site.
            Assert.Equal(new object[] { "My Tower", "https://localhost/demo", "/Tower/", PPResourceType.PPRESOURCETYPE_PROJECT, "demo" },
                new object[] { data.Name, data.DisplayUrl, data.Folder, data.PPObjectType, data.Username });
            // "Taken" is untouched because the replacement was declined.
            Assert.Equal(new[] { "My Tower", "Taken" }, _Names());
        }

        [Fact]
        public void FoldersThatFailToLoadLeaveTheRestLoading()
        {
            // Five folders are gone once the site is listed, so as many loads as run at once fail.
            string site = TestEnv.MakeSite("localhost", "big", "ann", "secret");
            // Project gets a child so that its own load can be awaited later.
            Directory.CreateDirectory(Path.Combine(site, "Project", "Drawings"));
            for (int i = 0; i < 5; i++)
                Directory.CreateDirectory(Path.Combine(site, "Gone" + i));
            using (DialogScript script = new DialogScript())
            {
                script.Add(
                    LoginTests.LogIn("https://localhost/big", "ann", "secret", false),
                    form =>
                    {
                        TreeNode root = TestEnv.Get<ProjectPointTree>(form, "treeSite").Nodes[0];
                        // Project plus the five Gone folders makes six root children.
                        TestEnv.WaitFor(() => root.Nodes.Count == 6);
                        // The folders are deleted after the root was listed, so each Gone node
                        // still shows but its load fails.
                        for (int i = 0; i < 5; i++)
                            Directory.Delete(Path.Combine(site, "Gone" + i));
                        // Each of these selects only the Gone node itself and starts its failing
                        // load. Passing through Project afterwards waits on its children, so this
                        // step times out unless Project still loads.
                        for (int i = 0; i < 5; i++)
                            _Select(form, "/Gone" + i);
                        _Select(form, "/Project/Drawings");
                        TestEnv.Click(form, "buttonCancel");
                    });
                // Cancel makes the dialog return null; Done then rethrows any step failure, such
                // as that timeout.
                Assert.Null(_component.LaunchAddLocationDlg(IntPtr.Zero, _mgr));
                script.Done();
            }
        }

        [Fact]
        public void ModifyReopensTheShortcutsSiteAndNameAndReplacesIt()
        {
            _Save("Tower", PPResourceType.PPRESOURCETYPE_PROJECT);
            string[] login = null;
            string name = null;
            using (DialogScript script = new DialogScript())
            {
                script.Add(
                    form =>
                    {
                        TestEnv.Get<ListBox>(form, "listBoxLocations").SelectedIndex = 0;
                        // Clicking Modify opens the login and add dialogs inside this step; the
                        // next two steps run on them before Close is clicked.
                        TestEnv.Click(form, "buttonModify");
                        TestEnv.Click(form, "buttonClose");
                    },
                    form =>
                    {
                        // Captures what the login form was filled with, which matches the saved
                        // site, user and password.
                        login = new[] { "comboSite", "comboUser" }.Select(c => TestEnv.Get<ComboBox>(form, c).Text)
                            .Concat(new[] { TestEnv.Get<TextBox>(form, "textPassword").Text }).ToArray();
                        TestEnv.Click(form, "buttonOK");
                    },
                    form =>
                    {
                        // The name box already holds the shortcut's name.
                        name = TestEnv.Get<TextBox>(form, "textName").Text;
                        // Keeping that name triggers the same-name prompt, and answering Yes
                        // replaces the old shortcut.
                        _Name("/Tower/Sheets", name)(form);
                    },
                    script.Answer(DialogResult.Yes));
                _component.LaunchManageLocationsDlg(IntPtr.Zero, null, _mgr);
                script.Done();
                Assert.Equal(new[] { API.GetResourceString("ShortcutAlreadyExistsText") }, script.Messages);
            }
            Assert.Equal(new[] { "https://localhost/demo", "demo", "demo-pass" }, login);
            Assert.Equal("Tower", name);
            ILocationData data = _mgr.ReadLocationByName("Tower").LocationData;
            // The folder becomes "/Tower/Sheets/" and the type DOCUMENTSET is taken from the site
            // for Sheets.
            Assert.Equal(new object[] { "/Tower/Sheets/", PPResourceType.PPRESOURCETYPE_DOCUMENTSET },
                new object[] { data.Folder, data.PPObjectType });
        }
    }
}
