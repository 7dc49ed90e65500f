/*
 * A modal login dialog that collects a site, user name and password, and tries to open a session
 * through API.CreateSession when OK is pressed. Recently used sites and saved logins come from API
 * when the dialog is built. Text-change handlers chain together: picking a site refills the user
 * list, picking a user fills in any saved password, and each change re-evaluates whether OK is
 * enabled. A collapsible trial area changes the form height between two precomputed values, and
 * those values depend on whether the warning label is shown. Callers read Session, SiteName,
 * LoggedInCredentials and SaveLogin after the dialog returns OK.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Buzzsaw.BzLocation.Component;
using PROJECTPOINTCLIENTLib;

namespace Autodesk.Buzzsaw.BzLocation
{
    class Login : System.Windows.Forms.Form
    {
        /// <summary>
        /// Placed in the trial link's LinkData by the constructor and opened by _trialLink_Clicked.
        /// </summary>
        const string REGISTER_LINK = "https://signup.example/registration/register_step1.aspx";

        private string _siteName = "";

        /// <summary>
        /// Indexes into imageListTrialImages; the arrow points down while the trial area is
        /// collapsed and up while it is expanded.
        /// </summary>
        private const int TRIAL_IMAGE_DOWN_ARROW = 0;
        private const int TRIAL_IMAGE_DOWN_ARROW_DEPRESSED = 1;
        private const int TRIAL_IMAGE_UP_ARROW = 2;
        private const int TRIAL_IMAGE_UP_ARROW_DEPRESSED = 3;

        private System.Windows.Forms.ImageList imageListTrialImages;
        private System.Windows.Forms.LinkLabel linkBuzzsawTrial;
        private System.Windows.Forms.Label labelTrialText;
        private System.Windows.Forms.Label labelFreeTrial;
        private System.Windows.Forms.PictureBox pictureTrialButton;
        private System.Windows.Forms.ComboBox comboUser;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ComboBox comboSite;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.CheckBox checkBoxSave;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Form heights chosen once by _ShowWarning and applied by _updateTrialArea.
        /// </summary>
        private int _collapsedHeight;
        private int _expandedHeight;
        // site bindings
        private Autodesk.Buzzsaw.BzLocation.Component.ISite[] _MRUSites;
        // database bindings
        private LoginList _savedLogins;
        
        /// <summary>
        /// Defaults to false, so the dialog opens with the trial area collapsed.
        /// </summary>
        private bool _bTrialExpanded;

        /// <summary>
        /// May be null; when set, it supplies a site, user, password and save flag to preselect.
        /// </summary>
        private ILocation _initialShortcut;

        /// <summary>
        /// Stays null until buttonOK_Click succeeds.
        /// </summary>
        private PROJECTPOINTCLIENTLib.IPPSession _loginSession;

        // login properties
        private Autodesk.Buzzsaw.BzLocation.Component.ILogin _login;
        /// <summary>
        /// Like _siteName and _login, this is set only on a successful OK, so a cancelled dialog
        /// reports "", null and false.
        /// </summary>
        private bool _bSaveLogin;
        
        private int WARNING_HEIGHT
        { get { return ScaleHeight(this.labelWarning.Size.Height); } }

        private int TRIAL_EXPANDED_HEIGHT_WITH_WARNING
        { get { return ScaleHeight(this.Size.Height); } }

        /// <summary>
        /// Bottom edge of labelFreeTrial plus a 32-unit margin, each part scaled separately; for
        /// example, with a factor of 1.0, Y 200 and height 16, this gives 248.
        /// </summary>
        private int TRIAL_COLLAPSED_HEIGHT_WITH_WARNING
        { get { return ScaleHeight(labelFreeTrial.Location.Y) + ScaleHeight(labelFreeTrial.Size.Height) + ScaleHeight(32); } }

        /// <summary>
        /// Subtracts the warning label's height; a 24-unit label turns an expanded height of 300
        /// into 276.
        /// </summary>
        private int TRIAL_EXPANDED_HEIGHT_NO_WARNING
        { get { return TRIAL_EXPANDED_HEIGHT_WITH_WARNING - WARNING_HEIGHT; } }

        private int TRIAL_COLLAPSED_HEIGHT_NO_WARNING
        { get { return TRIAL_COLLAPSED_HEIGHT_WITH_WARNING - WARNING_HEIGHT; } }

        /// <summary>
        /// Adds 0.5 before truncating, which rounds to the nearest pixel: at a factor of 1.25, a
        /// height of 13 gives 16.25 + 0.5 = 16.75, which becomes 16.
        /// </summary>
        private int ScaleHeight(int height)
        { return (int)((AutoScaleFactor.Height * height) + .5); }

        public PROJECTPOINTCLIENTLib.IPPSession Session
        {
            get { return _loginSession; }
        }

        public string SiteName
        {
            get { return _siteName; }
        }

        public Autodesk.Buzzsaw.BzLocation.Component.ILogin LoggedInCredentials
        {
            get { return _login; }
        }

        public bool SaveLogin
        {
            get { return _bSaveLogin; }
        }

        public Login(ILocation initialShortcut, Autodesk.Buzzsaw.BzLocation.Component.ILocationMgr locMgr)
        {
            InitializeComponent();
            _initialShortcut = initialShortcut;

            // buzzsaw texts
            this.linkBuzzsawTrial.Links[0].LinkData = REGISTER_LINK;

            // The warning label is shown only for a Sheetset location manager. _ShowWarning must
            // run once: its no-warning branch moves controls relative to their current positions,
            // so a second call would shift them again.
            _ShowWarning(locMgr.LocationManagerType == LocationMgrType.Sheetset);

            // Stays disabled until _EnableOkButton finds both a site and a user name.
            this.buttonOK.Enabled = false;

            // Events
            comboUser.TextChanged += new EventHandler(this._ComboUserName_Changed);
            textPassword.TextChanged += new EventHandler(this._TextPassword_Changed);
            comboSite.TextChanged += new EventHandler(this._ComboSite_Changed);
            pictureTrialButton.MouseDown += new MouseEventHandler(this._trialImage_MouseDown);
            pictureTrialButton.MouseUp += new MouseEventHandler(this._trialImage_MouseUp);
            linkBuzzsawTrial.LinkClicked += new LinkLabelLinkClickedEventHandler(this._trialLink_Clicked);
            Activated += new EventHandler(_LoginActivated);

			_MRUSites = API.GetMRUSites();
			// Must be loaded before any site is selected, because _ComboSite_Changed reads
			// _savedLogins as soon as SelectedIndex changes.
			_savedLogins = API.GetSavedLogins();

			// bind all the options
			comboSite.BeginUpdate();
			// Items are added in array order, so combo index i and _MRUSites[i] refer to the same
			// site; the matching loop below relies on this.
			foreach (ISite mruSite in this._MRUSites)
				comboSite.Items.Add(mruSite.DisplayUrl);
			comboSite.EndUpdate();

            // Select the first item if we have one
            if (comboSite.Items.Count > 0)
                comboSite.SelectedIndex = 0;

			if (initialShortcut != null)
			{
				int i;
				// iterate through the current site list looking for a match to our location site
				for (i = 0; i < this._MRUSites.Length; i++)
				{
					// Compare returns 0 for a match; if the loop runs out, i equals the array
					// length, which means the site was not found.
					if (this._MRUSites[i].Compare(initialShortcut.LocationData.Site) == 0)
					{
						comboSite.SelectedIndex = i;
						break;
					}
				}

				// if we didn't find a match, we need to insert
				if (i == this._MRUSites.Length)
				{
					// build a collection with the items
					ArrayList sites = new ArrayList(this._MRUSites);
					// Insert the old site name
					ISite site = new BzSite(initialShortcut.LocationData.DisplayUrl, initialShortcut.LocationData.ActualUrl);
					// Appended last so that its combo index equals the new array's last index.
					sites.Add(site);

					this._MRUSites = (ISite[])sites.ToArray(typeof(ISite));

					// add it to the engine and select the last item in the list, which will be the newly added item
					comboSite.Items.Add(site.DisplayUrl);
					// Selecting the site fires the cascade that clears the user and password. The
					// presets below must therefore come after it, and the user must be set before
					// the password, because changing the user clears the password.
					comboSite.SelectedIndex = (this._MRUSites.Length - 1);

					// preset the user and pass because it won't already be saved, and the MRU list won't communicate that info.
					comboUser.Text = initialShortcut.LocationData.Username;
					textPassword.Text = initialShortcut.LocationData.Password;
				}
				// preset the save flag to indicate its current state
				checkBoxSave.Checked = initialShortcut.LocationData.SaveLoginInfo;
			}

		}

        /// <summary>
        /// Runs on every activation and re-applies the arrow image and height for the current
        /// expanded state.
        /// </summary>
        private void _LoginActivated(object sender, EventArgs e)
        { _updateTrialArea(); }

        private void _ShowWarning(bool bShow)
        {
            labelWarning.Visible = bShow;
            if (bShow)
            {
                _collapsedHeight = TRIAL_COLLAPSED_HEIGHT_WITH_WARNING;
                _expandedHeight = TRIAL_EXPANDED_HEIGHT_WITH_WARNING;
            }
            else
            {
                _collapsedHeight = TRIAL_COLLAPSED_HEIGHT_NO_WARNING;
                _expandedHeight = TRIAL_EXPANDED_HEIGHT_NO_WARNING;
                // The warning label's space is removed by shrinking the group box and moving every
                // control below it up by the same amount.
                groupBox1.Height -= WARNING_HEIGHT;
                buttonOK.Top -= WARNING_HEIGHT;
                buttonCancel.Top -= WARNING_HEIGHT;
                buttonHelp.Top -= WARNING_HEIGHT;
                pictureTrialButton.Top -= WARNING_HEIGHT;
                labelFreeTrial.Top -= WARNING_HEIGHT;
                labelTrialText.Top -= WARNING_HEIGHT;
                linkBuzzsawTrial.Top -= WARNING_HEIGHT;
            }
            // Applies the new height at once, because the heights just chosen replace the ones
            // computed before.
            if (_bTrialExpanded)
                Height = _expandedHeight;
            else
                Height = _collapsedHeight;
        }

        private void _ComboUserName_Changed(object sender, EventArgs e)
        {
            // Cleared first, so a user with no saved login gets an empty password.
            textPassword.Text = "";

            // Both URL parts come from the typed text, so saved logins are looked up by the text
            // shown in the combo.
            ISite currentSite = new BzSite(comboSite.Text, comboSite.Text);
            ILogin[] Logins = _savedLogins.GetLoginsForSite(currentSite);

            if (Logins != null)
            {
                foreach (ILogin login in Logins)
                {
                    // The comparison ignores case, and if several logins match, the last one
                    // supplies the password.
                    if (string.Compare(login.UserName, comboUser.Text, true) == 0)
                    {
                        textPassword.Text = login.Password;
                    }
                }
            }
            _EnableOkButton();
        }

        private void _TextPassword_Changed(object sender, EventArgs e)
        {
            _EnableOkButton();
        }

        private void _ComboSite_Changed(object sender, EventArgs e)
        {
            // Refilling the users must happen before the OK check, because it changes comboUser's
            // text.
            _UpdateUserAndPasswordForSite();
            _EnableOkButton();
        }

        private void _UpdateUserAndPasswordForSite()
        {
            ISite currentSite   = new BzSite(comboSite.Text, comboSite.Text);
            ILogin[] Logins     = _savedLogins.GetLoginsForSite(currentSite);

            comboUser.Text      = "";
            textPassword.Text   = "";

            comboUser.Items.Clear();

            // The shortcut's user name is listed first, only when its site matches and the name is
            // not empty.
            if (_initialShortcut != null)
            {
                if (_initialShortcut.LocationData.Site.Compare(currentSite) == 0)
                {
                    if (_initialShortcut.LocationData.Username.Length > 0)
                    {   
                        comboUser.Items.Add(_initialShortcut.LocationData.Username);
                    }
                }
            }

            if (Logins != null)
            {
                // Suspend the drawing of the combobox until all of the items are added
                comboUser.BeginUpdate();

                foreach (ILogin Login in Logins)
                {
                    // Skips names already listed, ignoring case, so a saved login for the
                    // shortcut's user is not shown twice.
                    if (_comboContainsText(comboUser, Login.UserName) == false)
                    {   
                        comboUser.Items.Add(Login.UserName);
                    }
                }

                // Resume the drawing of the combobox now that we are finished
                comboUser.EndUpdate();
            }

            // Selecting the first user fires _ComboUserName_Changed, which fills in that user's
            // saved password.
            if (comboUser.Items.Count > 0)
                comboUser.SelectedIndex = 0;
        }

        private bool _comboContainsText(ComboBox combo, string text)
        {
            foreach (string item in combo.Items)
                if (string.Compare(item, text, true) == 0)
                    return true;

            return false;
        }

        private void _EnableOkButton()
        {
            // The password is not checked, so an empty password still allows an attempt.
            buttonOK.Enabled = comboSite.Text.Length > 0 && comboUser.Text.Length > 0;
        }

        #region Windows Form Designer generated code
        //  Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            // Disposes the container that owns components created with it, such as
            // imageListTrialImages.
            if( disposing )
            {
                if ( components != null ) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        /// <summary>
        /// Builds every control and reads nearly all of its properties from the form's resources,
        /// so sizes and positions come from there; the height calculations above use those values.
        /// buttonOK is the accept button, and buttonCancel closes the dialog with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager __resources = new System.Resources.ResourceManager(typeof(Login));
            this.label1 = new System.Windows.Forms.Label();
            this.comboSite = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.comboUser = new System.Windows.Forms.ComboBox();
            this.pictureTrialButton = new System.Windows.Forms.PictureBox();
            this.imageListTrialImages = new System.Windows.Forms.ImageList(this.components);
            this.labelFreeTrial = new System.Windows.Forms.Label();
            this.labelTrialText = new System.Windows.Forms.Label();
            this.linkBuzzsawTrial = new System.Windows.Forms.LinkLabel();
            this.labelWarning = new System.Windows.Forms.Label();
            this.checkBoxSave = new System.Windows.Forms.CheckBox();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = ((string)(__resources.GetObject("label1.AccessibleDescription")));
            this.label1.AccessibleName = ((string)(__resources.GetObject("label1.AccessibleName")));
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(__resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(__resources.GetObject("label1.Enabled")));
            this.label1.Font = ((System.Drawing.Font)(__resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(__resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(__resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(__resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(__resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(__resources.GetObject("label1.TabIndex")));
            this.label1.Text = __resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(__resources.GetObject("label1.Visible")));
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // comboSite
            // 
            this.comboSite.AccessibleDescription = ((string)(__resources.GetObject("comboSite.AccessibleDescription")));
            this.comboSite.AccessibleName = ((string)(__resources.GetObject("comboSite.AccessibleName")));
            this.comboSite.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("comboSite.Anchor")));
            this.comboSite.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("comboSite.BackgroundImage")));
            this.comboSite.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("comboSite.Dock")));
            this.comboSite.Enabled = ((bool)(__resources.GetObject("comboSite.Enabled")));
            this.comboSite.Font = ((System.Drawing.Font)(__resources.GetObject("comboSite.Font")));
            this.comboSite.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("comboSite.ImeMode")));
            this.comboSite.IntegralHeight = ((bool)(__resources.GetObject("comboSite.IntegralHeight")));
            this.comboSite.ItemHeight = ((int)(__resources.GetObject("comboSite.ItemHeight")));
            this.comboSite.Location = ((System.Drawing.Point)(__resources.GetObject("comboSite.Location")));
            this.comboSite.MaxDropDownItems = ((int)(__resources.GetObject("comboSite.MaxDropDownItems")));
            this.comboSite.MaxLength = ((int)(__resources.GetObject("comboSite.MaxLength")));
            this.comboSite.Name = "comboSite";
            this.comboSite.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("comboSite.RightToLeft")));
            this.comboSite.Size = ((System.Drawing.Size)(__resources.GetObject("comboSite.Size")));
            this.comboSite.TabIndex = ((int)(__resources.GetObject("comboSite.TabIndex")));
            this.comboSite.Text = __resources.GetString("comboSite.Text");
            this.comboSite.Visible = ((bool)(__resources.GetObject("comboSite.Visible")));
            this.comboSite.SelectedIndexChanged += new System.EventHandler(this.comboSite_SelectedIndexChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = ((string)(__resources.GetObject("buttonOK.AccessibleDescription")));
            this.buttonOK.AccessibleName = ((string)(__resources.GetObject("buttonOK.AccessibleName")));
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("buttonOK.Anchor")));
            this.buttonOK.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("buttonOK.BackgroundImage")));
            this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("buttonOK.Dock")));
            this.buttonOK.Enabled = ((bool)(__resources.GetObject("buttonOK.Enabled")));
            this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(__resources.GetObject("buttonOK.FlatStyle")));
            this.buttonOK.Font = ((System.Drawing.Font)(__resources.GetObject("buttonOK.Font")));
            this.buttonOK.Image = ((System.Drawing.Image)(__resources.GetObject("buttonOK.Image")));
            this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonOK.ImageAlign")));
            this.buttonOK.ImageIndex = ((int)(__resources.GetObject("buttonOK.ImageIndex")));
            this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("buttonOK.ImeMode")));
            this.buttonOK.Location = ((System.Drawing.Point)(__resources.GetObject("buttonOK.Location")));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("buttonOK.RightToLeft")));
            this.buttonOK.Size = ((System.Drawing.Size)(__resources.GetObject("buttonOK.Size")));
            this.buttonOK.TabIndex = ((int)(__resources.GetObject("buttonOK.TabIndex")));
            this.buttonOK.Text = __resources.GetString("buttonOK.Text");
            this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonOK.TextAlign")));
            this.buttonOK.Visible = ((bool)(__resources.GetObject("buttonOK.Visible")));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = ((string)(__resources.GetObject("buttonCancel.AccessibleDescription")));
            this.buttonCancel.AccessibleName = ((string)(__resources.GetObject("buttonCancel.AccessibleName")));
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("buttonCancel.Anchor")));
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("buttonCancel.Dock")));
            this.buttonCancel.Enabled = ((bool)(__resources.GetObject("buttonCancel.Enabled")));
            this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(__resources.GetObject("buttonCancel.FlatStyle")));
            this.buttonCancel.Font = ((System.Drawing.Font)(__resources.GetObject("buttonCancel.Font")));
            this.buttonCancel.Image = ((System.Drawing.Image)(__resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonCancel.ImageAlign")));
            this.buttonCancel.ImageIndex = ((int)(__resources.GetObject("buttonCancel.ImageIndex")));
            this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("buttonCancel.ImeMode")));
            this.buttonCancel.Location = ((System.Drawing.Point)(__resources.GetObject("buttonCancel.Location")));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("buttonCancel.RightToLeft")));
            this.buttonCancel.Size = ((System.Drawing.Size)(__resources.GetObject("buttonCancel.Size")));
            this.buttonCancel.TabIndex = ((int)(__resources.GetObject("buttonCancel.TabIndex")));
            this.buttonCancel.Text = __resources.GetString("buttonCancel.Text");
            this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonCancel.TextAlign")));
            this.buttonCancel.Visible = ((bool)(__resources.GetObject("buttonCancel.Visible")));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = ((string)(__resources.GetObject("buttonHelp.AccessibleDescription")));
            this.buttonHelp.AccessibleName = ((string)(__resources.GetObject("buttonHelp.AccessibleName")));
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("buttonHelp.Anchor")));
            this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("buttonHelp.BackgroundImage")));
            this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("buttonHelp.Dock")));
            this.buttonHelp.Enabled = ((bool)(__resources.GetObject("buttonHelp.Enabled")));
            this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(__resources.GetObject("buttonHelp.FlatStyle")));
            this.buttonHelp.Font = ((System.Drawing.Font)(__resources.GetObject("buttonHelp.Font")));
            this.buttonHelp.Image = ((System.Drawing.Image)(__resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonHelp.ImageAlign")));
            this.buttonHelp.ImageIndex = ((int)(__resources.GetObject("buttonHelp.ImageIndex")));
            this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("buttonHelp.ImeMode")));
            this.buttonHelp.Location = ((System.Drawing.Point)(__resources.GetObject("buttonHelp.Location")));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("buttonHelp.RightToLeft")));
            this.buttonHelp.Size = ((System.Drawing.Size)(__resources.GetObject("buttonHelp.Size")));
            this.buttonHelp.TabIndex = ((int)(__resources.GetObject("buttonHelp.TabIndex")));
            this.buttonHelp.Text = __resources.GetString("buttonHelp.Text");
            this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("buttonHelp.TextAlign")));
            this.buttonHelp.Visible = ((bool)(__resources.GetObject("buttonHelp.Visible")));
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // comboUser
            // 
            this.comboUser.AccessibleDescription = ((string)(__resources.GetObject("comboUser.AccessibleDescription")));
            this.comboUser.AccessibleName = ((string)(__resources.GetObject("comboUser.AccessibleName")));
            this.comboUser.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("comboUser.Anchor")));
            this.comboUser.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("comboUser.BackgroundImage")));
            this.comboUser.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("comboUser.Dock")));
            this.comboUser.Enabled = ((bool)(__resources.GetObject("comboUser.Enabled")));
            this.comboUser.Font = ((System.Drawing.Font)(__resources.GetObject("comboUser.Font")));
            this.comboUser.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("comboUser.ImeMode")));
            this.comboUser.IntegralHeight = ((bool)(__resources.GetObject("comboUser.IntegralHeight")));
            this.comboUser.ItemHeight = ((int)(__resources.GetObject("comboUser.ItemHeight")));
            this.comboUser.Location = ((System.Drawing.Point)(__resources.GetObject("comboUser.Location")));
            this.comboUser.MaxDropDownItems = ((int)(__resources.GetObject("comboUser.MaxDropDownItems")));
            this.comboUser.MaxLength = ((int)(__resources.GetObject("comboUser.MaxLength")));
            this.comboUser.Name = "comboUser";
            this.comboUser.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("comboUser.RightToLeft")));
            this.comboUser.Size = ((System.Drawing.Size)(__resources.GetObject("comboUser.Size")));
            this.comboUser.TabIndex = ((int)(__resources.GetObject("comboUser.TabIndex")));
            this.comboUser.Text = __resources.GetString("comboUser.Text");
            this.comboUser.Visible = ((bool)(__resources.GetObject("comboUser.Visible")));
            this.comboUser.SelectedIndexChanged += new System.EventHandler(this.comboUser_SelectedIndexChanged);
            // 
            // pictureTrialButton
            // 
            this.pictureTrialButton.AccessibleDescription = ((string)(__resources.GetObject("pictureTrialButton.AccessibleDescription")));
            this.pictureTrialButton.AccessibleName = ((string)(__resources.GetObject("pictureTrialButton.AccessibleName")));
            this.pictureTrialButton.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("pictureTrialButton.Anchor")));
            this.pictureTrialButton.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("pictureTrialButton.BackgroundImage")));
            this.pictureTrialButton.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("pictureTrialButton.Dock")));
            this.pictureTrialButton.Enabled = ((bool)(__resources.GetObject("pictureTrialButton.Enabled")));
            this.pictureTrialButton.Font = ((System.Drawing.Font)(__resources.GetObject("pictureTrialButton.Font")));
            this.pictureTrialButton.Image = ((System.Drawing.Image)(__resources.GetObject("pictureTrialButton.Image")));
            this.pictureTrialButton.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("pictureTrialButton.ImeMode")));
            this.pictureTrialButton.Location = ((System.Drawing.Point)(__resources.GetObject("pictureTrialButton.Location")));
            this.pictureTrialButton.Name = "pictureTrialButton";
            this.pictureTrialButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("pictureTrialButton.RightToLeft")));
            this.pictureTrialButton.Size = ((System.Drawing.Size)(__resources.GetObject("pictureTrialButton.Size")));
            this.pictureTrialButton.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(__resources.GetObject("pictureTrialButton.SizeMode")));
            this.pictureTrialButton.TabIndex = ((int)(__resources.GetObject("pictureTrialButton.TabIndex")));
            this.pictureTrialButton.TabStop = false;
            this.pictureTrialButton.Text = __resources.GetString("pictureTrialButton.Text");
            this.pictureTrialButton.Visible = ((bool)(__resources.GetObject("pictureTrialButton.Visible")));
            this.pictureTrialButton.Click += new System.EventHandler(this.pictureTrialButton_Click);
            // 
            // imageListTrialImages
            // 
            this.imageListTrialImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListTrialImages.ImageSize = ((System.Drawing.Size)(__resources.GetObject("imageListTrialImages.ImageSize")));
            this.imageListTrialImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(__resources.GetObject("imageListTrialImages.ImageStream")));
            this.imageListTrialImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelFreeTrial
            // 
            this.labelFreeTrial.AccessibleDescription = ((string)(__resources.GetObject("labelFreeTrial.AccessibleDescription")));
            this.labelFreeTrial.AccessibleName = ((string)(__resources.GetObject("labelFreeTrial.AccessibleName")));
            this.labelFreeTrial.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("labelFreeTrial.Anchor")));
            this.labelFreeTrial.AutoSize = ((bool)(__resources.GetObject("labelFreeTrial.AutoSize")));
            this.labelFreeTrial.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("labelFreeTrial.Dock")));
            this.labelFreeTrial.Enabled = ((bool)(__resources.GetObject("labelFreeTrial.Enabled")));
            this.labelFreeTrial.Font = ((System.Drawing.Font)(__resources.GetObject("labelFreeTrial.Font")));
            this.labelFreeTrial.Image = ((System.Drawing.Image)(__resources.GetObject("labelFreeTrial.Image")));
            this.labelFreeTrial.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelFreeTrial.ImageAlign")));
            this.labelFreeTrial.ImageIndex = ((int)(__resources.GetObject("labelFreeTrial.ImageIndex")));
            this.labelFreeTrial.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("labelFreeTrial.ImeMode")));
            this.labelFreeTrial.Location = ((System.Drawing.Point)(__resources.GetObject("labelFreeTrial.Location")));
            this.labelFreeTrial.Name = "labelFreeTrial";
            this.labelFreeTrial.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("labelFreeTrial.RightToLeft")));
            this.labelFreeTrial.Size = ((System.Drawing.Size)(__resources.GetObject("labelFreeTrial.Size")));
            this.labelFreeTrial.TabIndex = ((int)(__resources.GetObject("labelFreeTrial.TabIndex")));
            this.labelFreeTrial.Text = __resources.GetString("labelFreeTrial.Text");
            this.labelFreeTrial.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelFreeTrial.TextAlign")));
            this.labelFreeTrial.Visible = ((bool)(__resources.GetObject("labelFreeTrial.Visible")));
            this.labelFreeTrial.Click += new System.EventHandler(this.labelFreeTrial_Click);
            // 
            // labelTrialText
            // 
            this.labelTrialText.AccessibleDescription = ((string)(__resources.GetObject("labelTrialText.AccessibleDescription")));
            this.labelTrialText.AccessibleName = ((string)(__resources.GetObject("labelTrialText.AccessibleName")));
            this.labelTrialText.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("labelTrialText.Anchor")));
            this.labelTrialText.AutoSize = ((bool)(__resources.GetObject("labelTrialText.AutoSize")));
            this.labelTrialText.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("labelTrialText.Dock")));
            this.labelTrialText.Enabled = ((bool)(__resources.GetObject("labelTrialText.Enabled")));
            this.labelTrialText.Font = ((System.Drawing.Font)(__resources.GetObject("labelTrialText.Font")));
            this.labelTrialText.Image = ((System.Drawing.Image)(__resources.GetObject("labelTrialText.Image")));
            this.labelTrialText.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelTrialText.ImageAlign")));
            this.labelTrialText.ImageIndex = ((int)(__resources.GetObject("labelTrialText.ImageIndex")));
            this.labelTrialText.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("labelTrialText.ImeMode")));
            this.labelTrialText.Location = ((System.Drawing.Point)(__resources.GetObject("labelTrialText.Location")));
            this.labelTrialText.Name = "labelTrialText";
            this.labelTrialText.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("labelTrialText.RightToLeft")));
            this.labelTrialText.Size = ((System.Drawing.Size)(__resources.GetObject("labelTrialText.Size")));
            this.labelTrialText.TabIndex = ((int)(__resources.GetObject("labelTrialText.TabIndex")));
            this.labelTrialText.Text = __resources.GetString("labelTrialText.Text");
            this.labelTrialText.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelTrialText.TextAlign")));
            this.labelTrialText.Visible = ((bool)(__resources.GetObject("labelTrialText.Visible")));
            this.labelTrialText.Click += new System.EventHandler(this.labelTrialText_Click);
            // 
            // linkBuzzsawTrial
            // 
            this.linkBuzzsawTrial.AccessibleDescription = ((string)(__resources.GetObject("linkBuzzsawTrial.AccessibleDescription")));
            this.linkBuzzsawTrial.AccessibleName = ((string)(__resources.GetObject("linkBuzzsawTrial.AccessibleName")));
            this.linkBuzzsawTrial.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("linkBuzzsawTrial.Anchor")));
            this.linkBuzzsawTrial.AutoSize = ((bool)(__resources.GetObject("linkBuzzsawTrial.AutoSize")));
            this.linkBuzzsawTrial.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("linkBuzzsawTrial.Dock")));
            this.linkBuzzsawTrial.Enabled = ((bool)(__resources.GetObject("linkBuzzsawTrial.Enabled")));
            this.linkBuzzsawTrial.Font = ((System.Drawing.Font)(__resources.GetObject("linkBuzzsawTrial.Font")));
            this.linkBuzzsawTrial.Image = ((System.Drawing.Image)(__resources.GetObject("linkBuzzsawTrial.Image")));
            this.linkBuzzsawTrial.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("linkBuzzsawTrial.ImageAlign")));
            this.linkBuzzsawTrial.ImageIndex = ((int)(__resources.GetObject("linkBuzzsawTrial.ImageIndex")));
            this.linkBuzzsawTrial.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("linkBuzzsawTrial.ImeMode")));
            this.linkBuzzsawTrial.LinkArea = ((System.Windows.Forms.LinkArea)(__resources.GetObject("linkBuzzsawTrial.LinkArea")));
            this.linkBuzzsawTrial.Location = ((System.Drawing.Point)(__resources.GetObject("linkBuzzsawTrial.Location")));
            this.linkBuzzsawTrial.Name = "linkBuzzsawTrial";
            this.linkBuzzsawTrial.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("linkBuzzsawTrial.RightToLeft")));
            this.linkBuzzsawTrial.Size = ((System.Drawing.Size)(__resources.GetObject("linkBuzzsawTrial.Size")));
            this.linkBuzzsawTrial.TabIndex = ((int)(__resources.GetObject("linkBuzzsawTrial.TabIndex")));
            this.linkBuzzsawTrial.TabStop = true;
            this.linkBuzzsawTrial.Text = __resources.GetString("linkBuzzsawTrial.Text");
            this.linkBuzzsawTrial.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("linkBuzzsawTrial.TextAlign")));
            this.linkBuzzsawTrial.Visible = ((bool)(__resources.GetObject("linkBuzzsawTrial.Visible")));
            this.linkBuzzsawTrial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBuzzsawTrial_LinkClicked);
            // 
            // labelWarning
            // 
            this.labelWarning.AccessibleDescription = ((string)(__resources.GetObject("labelWarning.AccessibleDescription")));
            this.labelWarning.AccessibleName = ((string)(__resources.GetObject("labelWarning.AccessibleName")));
            this.labelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("labelWarning.Anchor")));
            this.labelWarning.AutoSize = ((bool)(__resources.GetObject("labelWarning.AutoSize")));
            this.labelWarning.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("labelWarning.Dock")));
            this.labelWarning.Enabled = ((bool)(__resources.GetObject("labelWarning.Enabled")));
            this.labelWarning.Font = ((System.Drawing.Font)(__resources.GetObject("labelWarning.Font")));
            this.labelWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Image = ((System.Drawing.Image)(__resources.GetObject("labelWarning.Image")));
            this.labelWarning.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelWarning.ImageAlign")));
            this.labelWarning.ImageIndex = ((int)(__resources.GetObject("labelWarning.ImageIndex")));
            this.labelWarning.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("labelWarning.ImeMode")));
            this.labelWarning.Location = ((System.Drawing.Point)(__resources.GetObject("labelWarning.Location")));
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("labelWarning.RightToLeft")));
            this.labelWarning.Size = ((System.Drawing.Size)(__resources.GetObject("labelWarning.Size")));
            this.labelWarning.TabIndex = ((int)(__resources.GetObject("labelWarning.TabIndex")));
            this.labelWarning.Text = __resources.GetString("labelWarning.Text");
            this.labelWarning.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("labelWarning.TextAlign")));
            this.labelWarning.Visible = ((bool)(__resources.GetObject("labelWarning.Visible")));
            this.labelWarning.Click += new System.EventHandler(this.labelWarning_Click);
            // 
            // checkBoxSave
            // 
            this.checkBoxSave.AccessibleDescription = ((string)(__resources.GetObject("checkBoxSave.AccessibleDescription")));
            this.checkBoxSave.AccessibleName = ((string)(__resources.GetObject("checkBoxSave.AccessibleName")));
            this.checkBoxSave.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("checkBoxSave.Anchor")));
            this.checkBoxSave.Appearance = ((System.Windows.Forms.Appearance)(__resources.GetObject("checkBoxSave.Appearance")));
            this.checkBoxSave.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("checkBoxSave.BackgroundImage")));
            this.checkBoxSave.CheckAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("checkBoxSave.CheckAlign")));
            this.checkBoxSave.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("checkBoxSave.Dock")));
            this.checkBoxSave.Enabled = ((bool)(__resources.GetObject("checkBoxSave.Enabled")));
            this.checkBoxSave.FlatStyle = ((System.Windows.Forms.FlatStyle)(__resources.GetObject("checkBoxSave.FlatStyle")));
            this.checkBoxSave.Font = ((System.Drawing.Font)(__resources.GetObject("checkBoxSave.Font")));
            this.checkBoxSave.Image = ((System.Drawing.Image)(__resources.GetObject("checkBoxSave.Image")));
            this.checkBoxSave.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("checkBoxSave.ImageAlign")));
            this.checkBoxSave.ImageIndex = ((int)(__resources.GetObject("checkBoxSave.ImageIndex")));
            this.checkBoxSave.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("checkBoxSave.ImeMode")));
            this.checkBoxSave.Location = ((System.Drawing.Point)(__resources.GetObject("checkBoxSave.Location")));
            this.checkBoxSave.Name = "checkBoxSave";
            this.checkBoxSave.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("checkBoxSave.RightToLeft")));
            this.checkBoxSave.Size = ((System.Drawing.Size)(__resources.GetObject("checkBoxSave.Size")));
            this.checkBoxSave.TabIndex = ((int)(__resources.GetObject("checkBoxSave.TabIndex")));
            this.checkBoxSave.Text = __resources.GetString("checkBoxSave.Text");
            this.checkBoxSave.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("checkBoxSave.TextAlign")));
            this.checkBoxSave.Visible = ((bool)(__resources.GetObject("checkBoxSave.Visible")));
            this.checkBoxSave.CheckedChanged += new System.EventHandler(this.checkBoxSave_CheckedChanged);
            // 
            // textPassword
            // 
            this.textPassword.AccessibleDescription = ((string)(__resources.GetObject("textPassword.AccessibleDescription")));
            this.textPassword.AccessibleName = ((string)(__resources.GetObject("textPassword.AccessibleName")));
            this.textPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("textPassword.Anchor")));
            this.textPassword.AutoSize = ((bool)(__resources.GetObject("textPassword.AutoSize")));
            this.textPassword.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("textPassword.BackgroundImage")));
            this.textPassword.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("textPassword.Dock")));
            this.textPassword.Enabled = ((bool)(__resources.GetObject("textPassword.Enabled")));
            this.textPassword.Font = ((System.Drawing.Font)(__resources.GetObject("textPassword.Font")));
            this.textPassword.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("textPassword.ImeMode")));
            this.textPassword.Location = ((System.Drawing.Point)(__resources.GetObject("textPassword.Location")));
            this.textPassword.MaxLength = ((int)(__resources.GetObject("textPassword.MaxLength")));
            this.textPassword.Multiline = ((bool)(__resources.GetObject("textPassword.Multiline")));
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = ((char)(__resources.GetObject("textPassword.PasswordChar")));
            this.textPassword.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("textPassword.RightToLeft")));
            this.textPassword.ScrollBars = ((System.Windows.Forms.ScrollBars)(__resources.GetObject("textPassword.ScrollBars")));
            this.textPassword.Size = ((System.Drawing.Size)(__resources.GetObject("textPassword.Size")));
            this.textPassword.TabIndex = ((int)(__resources.GetObject("textPassword.TabIndex")));
            this.textPassword.Text = __resources.GetString("textPassword.Text");
            this.textPassword.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(__resources.GetObject("textPassword.TextAlign")));
            this.textPassword.Visible = ((bool)(__resources.GetObject("textPassword.Visible")));
            this.textPassword.WordWrap = ((bool)(__resources.GetObject("textPassword.WordWrap")));
            this.textPassword.TextChanged += new System.EventHandler(this.textPassword_TextChanged);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = ((string)(__resources.GetObject("label3.AccessibleDescription")));
            this.label3.AccessibleName = ((string)(__resources.GetObject("label3.AccessibleName")));
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("label3.Anchor")));
            this.label3.AutoSize = ((bool)(__resources.GetObject("label3.AutoSize")));
            this.label3.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("label3.Dock")));
            this.label3.Enabled = ((bool)(__resources.GetObject("label3.Enabled")));
            this.label3.Font = ((System.Drawing.Font)(__resources.GetObject("label3.Font")));
            this.label3.Image = ((System.Drawing.Image)(__resources.GetObject("label3.Image")));
            this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label3.ImageAlign")));
            this.label3.ImageIndex = ((int)(__resources.GetObject("label3.ImageIndex")));
            this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("label3.ImeMode")));
            this.label3.Location = ((System.Drawing.Point)(__resources.GetObject("label3.Location")));
            this.label3.Name = "label3";
            this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("label3.RightToLeft")));
            this.label3.Size = ((System.Drawing.Size)(__resources.GetObject("label3.Size")));
            this.label3.TabIndex = ((int)(__resources.GetObject("label3.TabIndex")));
            this.label3.Text = __resources.GetString("label3.Text");
            this.label3.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label3.TextAlign")));
            this.label3.Visible = ((bool)(__resources.GetObject("label3.Visible")));
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = ((string)(__resources.GetObject("label2.AccessibleDescription")));
            this.label2.AccessibleName = ((string)(__resources.GetObject("label2.AccessibleName")));
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("label2.Anchor")));
            this.label2.AutoSize = ((bool)(__resources.GetObject("label2.AutoSize")));
            this.label2.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("label2.Dock")));
            this.label2.Enabled = ((bool)(__resources.GetObject("label2.Enabled")));
            this.label2.Font = ((System.Drawing.Font)(__resources.GetObject("label2.Font")));
            this.label2.Image = ((System.Drawing.Image)(__resources.GetObject("label2.Image")));
            this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label2.ImageAlign")));
            this.label2.ImageIndex = ((int)(__resources.GetObject("label2.ImageIndex")));
            this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("label2.ImeMode")));
            this.label2.Location = ((System.Drawing.Point)(__resources.GetObject("label2.Location")));
            this.label2.Name = "label2";
            this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("label2.RightToLeft")));
            this.label2.Size = ((System.Drawing.Size)(__resources.GetObject("label2.Size")));
            this.label2.TabIndex = ((int)(__resources.GetObject("label2.TabIndex")));
            this.label2.Text = __resources.GetString("label2.Text");
            this.label2.TextAlign = ((System.Drawing.ContentAlignment)(__resources.GetObject("label2.TextAlign")));
            this.label2.Visible = ((bool)(__resources.GetObject("label2.Visible")));
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = ((string)(__resources.GetObject("groupBox1.AccessibleDescription")));
            this.groupBox1.AccessibleName = ((string)(__resources.GetObject("groupBox1.AccessibleName")));
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label2,
            this.comboUser,
            this.label3,
            this.textPassword,
            this.checkBoxSave,
            this.labelWarning});
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(__resources.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(__resources.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(__resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(__resources.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(__resources.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = __resources.GetString("groupBox1.Text");
            this.groupBox1.Visible = ((bool)(__resources.GetObject("groupBox1.Visible")));
            // 
            // Login
            // 
            this.AcceptButton = this.buttonOK;
            this.AccessibleDescription = ((string)(__resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(__resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(__resources.GetObject("$this.Anchor")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(__resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(__resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(__resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(__resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(__resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = ((System.Drawing.Size)(__resources.GetObject("$this.ClientSize")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.linkBuzzsawTrial,
            this.labelTrialText,
            this.labelFreeTrial,
            this.pictureTrialButton,
            this.buttonHelp,
            this.buttonCancel,
            this.buttonOK,
            this.groupBox1,
            this.comboSite,
            this.label1});
            this.Dock = ((System.Windows.Forms.DockStyle)(__resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(__resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(__resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(__resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(__resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(__resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(__resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(__resources.GetObject("$this.MinimumSize")));
            this.Name = "Login";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(__resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(__resources.GetObject("$this.StartPosition")));
            this.Text = __resources.GetString("$this.Text");
            this.Visible = ((bool)(__resources.GetObject("$this.Visible")));
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        // when we close, save all the data in the form
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Only BzLocException is caught; any other exception leaves this handler.
            try
            {
                ISite Site       = new BzSite(comboSite.Text, comboSite.Text);
                // On success, _login receives the credentials through the out parameter.
                _loginSession    = API.CreateSession(Site, comboUser.Text, textPassword.Text, checkBoxSave.Checked, out _login);
            }
            catch (BzLocException Ex)
            {
                API.DisplayError(this, Ex.TextResourceName, Ex.CaptionResourceName);
                // Returns without setting DialogResult, so the dialog stays open with the entered
                // values, and _loginSession, _siteName and _bSaveLogin are left as they were.
                return;
            }

            _siteName    = comboSite.Text;
            _bSaveLogin  = checkBoxSave.Checked;

            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void _trialImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Shows the pressed version of whichever arrow is visible now; only the left button
            // reacts.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (_bTrialExpanded)
                    pictureTrialButton.Image = imageListTrialImages.Images[TRIAL_IMAGE_UP_ARROW_DEPRESSED];
                else
                    pictureTrialButton.Image = imageListTrialImages.Images[TRIAL_IMAGE_DOWN_ARROW_DEPRESSED];
            }
        }

        private void _trialImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The state flips on release, not on press, matching the pressed image shown on
                // mouse down.
                _bTrialExpanded = !_bTrialExpanded;
                _updateTrialArea();
            }
        }

        private void _updateTrialArea()
        {
            if (_bTrialExpanded)
            {
                pictureTrialButton.Image = imageListTrialImages.Images[TRIAL_IMAGE_UP_ARROW];
                Height = _expandedHeight;
                // The "free trial" label shows only while the area is collapsed.
                this.labelFreeTrial.Hide();
            }
            else
            {
                pictureTrialButton.Image = imageListTrialImages.Images[TRIAL_IMAGE_DOWN_ARROW];
                Height = _collapsedHeight;
                this.labelFreeTrial.Show();
            }
        }

        private void _trialLink_Clicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The value is LinkData set in the constructor; if it is not a string, nothing is
            // opened.
            string url = e.Link.LinkData as string;

            if (url != null)
                System.Diagnostics.Process.Start(url);
        }

        private void comboUser_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        
        }

        private void pictureTrialButton_Click(object sender, System.EventArgs e)
        {
        
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
        
        }

        private void labelFreeTrial_Click(object sender, System.EventArgs e)
        {
        
        }

        private void comboSite_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        
        }

        private void label2_Click(object sender, System.EventArgs e)
        {
        
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the help topic by its key string.
            API.ShowHelp("LogInToBuzzsawSiteDialog");
        }

        private void groupBox1_Enter(object sender, System.EventArgs e)
        {
        
        }

        private void labelTrialText_Click(object sender, System.EventArgs e)
        {
        
        }

        private void textPassword_TextChanged(object sender, System.EventArgs e)
        {
        
        }

        private void label3_Click(object sender, System.EventArgs e)
        {
        
        }

        private void label1_Click(object sender, System.EventArgs e)
        {
        
        }

        private void linkBuzzsawTrial_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
        
        }

        private void labelWarning_Click(object sender, System.EventArgs e)
        {
        
        }

        private void checkBoxSave_CheckedChanged(object sender, System.EventArgs e)
        {
        
        }

    }
}
