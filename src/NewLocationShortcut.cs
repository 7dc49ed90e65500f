/*
 * Second step of adding a shortcut: a folder tree rooted at the login's site loads under the form,
 * and its progress fills a bar. On OK, the selected node's path is cut down to the part after the
 * site name and handed with the typed name to API.CreateBuzzsawShortcut. A name that is already
 * taken asks for confirmation, and Yes repeats the call with overwrite set. Any other failure
 * shows an error named after the result, and the dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;

namespace Autodesk.Buzzsaw.BzLocation
{
    /// <summary>
    /// Second step of adding a shortcut, after Login: browse the site's folders, name the
    /// shortcut and save it. On OK it exposes the saved shortcut.
    /// </summary>
    class NewLocationShortcut : System.Windows.Forms.Form
    {
        private ILocationMgr _locMgr;
        private IPPSession _session;
        private string _siteName;
        private ILogin _login;
        /// <summary>
        /// Passed on to CreateBuzzsawShortcut, which decides from it whether the login is kept with
        /// the shortcut.
        /// </summary>
        private bool _bSaveLogin;
        /// <summary>
        /// Written through the out parameter by every CreateBuzzsawShortcut call, so it holds the
        /// value from the last attempt.
        /// </summary>
        private ILocation _newLocation;

        private Autodesk.Buzzsaw.BzLocation.ProjectPointTree treeSite;
        private System.Windows.Forms.ImageList imageListNodeTypes;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.ProgressBar progressLoading;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// name only seeds the text box; the user may change it before OK.
        /// </summary>
        public NewLocationShortcut(ILocationMgr locMgr, IPPSession session, string siteName, ILogin login, string name, bool bSaveLogin)
        {
            InitializeComponent();
            _locMgr = locMgr;
            _session = session;
            _siteName = siteName;
            _login = login;
            _bSaveLogin = bSaveLogin;
            textName.Text = name;

            // Blank images for the site, project, folder, document set and document, in the
            // order of ProjectPointTree's image indexes.
            for (int i = 0; i < 5; i++)
                imageListNodeTypes.Images.Add(new Bitmap(16, 16));

            // The site is the root, by its name; only folders are listed.
            treeSite.Init(login.SiteName, login.SiteName, PPResourceType.PPRESOURCETYPE_SITE, login, false,
                new ProjectPointTree.NodeLoadStatusDelegate(this._NodeLoadStatus));
            // The root is selected in Load, not here, because the tree has no handle yet while the
            // constructor runs.
            Load += new EventHandler(this._NewLocationShortcut_Load);
        }

        public ILocation NewLocation
        {
            get { return _newLocation; }
        }

        private void _NewLocationShortcut_Load(object sender, EventArgs e)
        {
            // Selecting the root loads its children, which needs the tree's handle.
            treeSite.SelectedNode = treeSite.Nodes[0];
        }

        /// <summary>
        /// percentDone is a fraction, so 0.5 shows 50; it must stay between 0 and 1, because the
        /// bar keeps its default 0 to 100 range.
        /// </summary>
        private void _NodeLoadStatus(float percentDone)
        {
            progressLoading.Value = (int)(percentDone * 100);
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The shortcut's folder is the node's path inside the site, without the site name.
            string location = treeSite.SelectedResourcePath;
            // For example, the path MySite/Plans with site name MySite becomes /Plans. When the
            // site name is not found, the whole path is kept.
            int ind = location.IndexOf(_login.SiteName);
            if (ind >= 0)
                location = location.Substring(ind + _login.SiteName.Length);
            // The first attempt never overwrites; overwriting needs the user's confirmation.
            _CreateShortcut(location, false);
        }

        private void _CreateShortcut(string location, bool bOverwrite)
        {
            API.CreateShortcutResult result = API.CreateBuzzsawShortcut(_session, _siteName, _login, location,
                textName.Text, _bSaveLogin, _locMgr, bOverwrite, out _newLocation);
            if (result == API.CreateShortcutResult.Ok)
            {
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
            }
            else if (result == API.CreateShortcutResult.ShortcutAlreadyExists)
            {
                // Answering No leaves the dialog open with nothing saved.
                if (API.DisplayConfirmationDlg(this, "ShortcutAlreadyExistsText", "ShortcutAlreadyExistsCaption") == DialogResult.Yes)
                    _CreateShortcut(location, true);
            }
            else
            {
                // Every other result has a message of its own name; the dialog stays open.
                API.DisplayError(this, result.ToString() + "Text", result.ToString() + "Caption");
            }
        }

        #region Windows Form Designer generated code
        //  Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            // disposing is true only for an explicit Dispose, when the container's components may
            // still be touched.
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Control texts come from the form's resources. Because AcceptButton and CancelButton are
        /// set, Enter runs buttonOK_Click and Escape closes the form with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NewLocationShortcut));
            this.labelFolder = new System.Windows.Forms.Label();
            this.treeSite = new Autodesk.Buzzsaw.BzLocation.ProjectPointTree();
            this.imageListNodeTypes = new System.Windows.Forms.ImageList(this.components);
            this.progressLoading = new System.Windows.Forms.ProgressBar();
            this.labelName = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // labelFolder
            //
            this.labelFolder.Location = new System.Drawing.Point(8, 8);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(344, 16);
            this.labelFolder.TabIndex = 0;
            this.labelFolder.Text = resources.GetString("labelFolder.Text");
            //
            // treeSite
            //
            this.treeSite.HideSelection = false;
            this.treeSite.ImageList = this.imageListNodeTypes;
            this.treeSite.Location = new System.Drawing.Point(8, 28);
            this.treeSite.Name = "treeSite";
            this.treeSite.Size = new System.Drawing.Size(344, 260);
            this.treeSite.TabIndex = 1;
            //
            // progressLoading
            //
            this.progressLoading.Location = new System.Drawing.Point(8, 294);
            this.progressLoading.Name = "progressLoading";
            this.progressLoading.Size = new System.Drawing.Size(344, 12);
            this.progressLoading.TabIndex = 2;
            //
            // labelName
            //
            this.labelName.Location = new System.Drawing.Point(8, 314);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(344, 16);
            this.labelName.TabIndex = 3;
            this.labelName.Text = resources.GetString("labelName.Text");
            //
            // textName
            //
            this.textName.Location = new System.Drawing.Point(8, 332);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(344, 20);
            this.textName.TabIndex = 4;
            //
            // buttonOK
            //
            this.buttonOK.Location = new System.Drawing.Point(196, 364);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = resources.GetString("buttonOK.Text");
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(277, 364);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
            //
            // NewLocationShortcut
            //
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(360, 395);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonCancel,
            this.buttonOK,
            this.textName,
            this.labelName,
            this.progressLoading,
            this.treeSite,
            this.labelFolder});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewLocationShortcut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
