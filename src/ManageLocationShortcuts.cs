/*
 * A Windows Forms dialog that lists the location shortcuts held by a location manager. It lets the
 * user add, modify, delete and rename them in place, and records which one was selected when the
 * Close button is clicked. The constructor stores the manager, builds the controls, shows either
 * the sheet-set or the user labels, fills the list and preselects the initial location by name. It
 * then wires the selection handler and creates a hidden TextBox inside the list box for inline
 * renaming. After each successful change, _RebuildShortcutList re-reads the whole array, so
 * _shortcuts and the list items stay index-aligned.
 */
namespace Autodesk.Buzzsaw.BzLocation
{
    using PROJECTPOINTCLIENTLib;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using component = Autodesk.Buzzsaw.BzLocation.Component;

    internal class ManageLocationShortcuts : Form
    {
        #region ShortcutList handling methods

        /// <summary>
        /// Passing null as the existing location asks the dialog for a new shortcut, and the list
        /// is rebuilt only when the dialog returns a non-null result.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            if (component.BzLocationComponent.ShowNewShortcutDialog(this, _locMgr, null) != null)
            {
                _RebuildShortcutList();
            }
        }

        /// <summary>
        /// Replaces _shortcuts with a fresh array from the manager and recreates the items in the
        /// same order, so list index i always refers to _shortcuts[i]. Delete, Modify, rename and
        /// Close all rely on that alignment.
        /// </summary>
        private void _RebuildShortcutList()
        {
            // Captured before Items.Clear, which resets the selection.
            int prevIndex = listBoxLocations.SelectedIndex;
            _shortcuts = _locMgr.GetLocations();
            listBoxLocations.BeginUpdate();
            listBoxLocations.Items.Clear();
            foreach (component.ILocation entry in _shortcuts)
            {
                int imageIndex;

                // Picks an index into PPObjectTypeImages by resource type: topic 0, view 1, folder
                // 2, URL 3, with any other type falling back to 2.
                switch (entry.LocationData.PPObjectType)
                {
                    case PPResourceType.PPRT_TOPIC:
                        imageIndex = 0;
                        break;

                    case PPResourceType.PPRT_VIEW:
                        imageIndex = 1;
                        break;

                    case PPResourceType.PPRT_FOLDER:
                        imageIndex = 2;
                        break;

                    case PPResourceType.PPRT_URL:
                        imageIndex = 3;
                        break;

                    default:
                        imageIndex = 2;
                        break;
                }
                ImageListBoxItem newItem = new ImageListBoxItem(entry.LocationData.Name, imageIndex);
                listBoxLocations.Items.Add(newItem);
            }
            listBoxLocations.EndUpdate();

            // Clamps the restored selection to the new last entry. With three shortcuts, the third
            // selected (index 2) and then deleted, Length is 2, so prevIndex becomes 1. With an
            // empty list it becomes -1, which leaves nothing selected.
            if (prevIndex >= _shortcuts.Length)
            {
                prevIndex = _shortcuts.Length - 1;
            }
            listBoxLocations.SelectedIndex = prevIndex;
            _EnableShortcutButtons();
        }

        private void _SelectedShortcut_Changed(object sender, System.EventArgs e)
        {
            _EnableShortcutButtons();
        }


        /// <summary>
        /// Rename edits the name inline instead of opening a dialog.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            _CreateEditter();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listBoxLocations.SelectedIndices.Count > 0)
            {
                if (API.DisplayConfirmationDlg(this,
                        "ConfirmDeleteText",
                        "ConfirmDeleteCaption") == DialogResult.Yes)
                {
                    // All selected shortcuts are deleted before the single rebuild, so the indices
                    // still match _shortcuts throughout the loop.
                    foreach (int index in listBoxLocations.SelectedIndices)
                    {
                        if ((index >= 0) && (index < _shortcuts.Length))
                        {
                            _shortcuts[index].Delete();
                        }
                    }
                    _RebuildShortcutList();
                }
            }
        }

        private void buttonModify_Click(object sender, EventArgs e)
        {
            if ((listBoxLocations.SelectedIndex >= 0) && (listBoxLocations.SelectedIndex < _shortcuts.Length))
            {
                component.ILocation loc = _shortcuts[listBoxLocations.SelectedIndex];
                // Passing the selected location makes the dialog edit it rather than create a new
                // one.
                if (component.BzLocationComponent.ShowNewShortcutDialog(this, _locMgr, loc) != null)
                {
                    _RebuildShortcutList();
                }
            }
        }

        /// <summary>
        /// Overlays the hidden TextBox on the selected item's rectangle, leaving its leftmost 16
        /// pixels uncovered. AcceptButton is cleared so Enter no longer triggers buttonClose, whose
        /// DialogResult of OK would close the dialog mid-edit.
        /// </summary>
        private void _CreateEditter()
        {
            if ((listBoxLocations.SelectedIndex >= 0) && (listBoxLocations.SelectedIndex < _shortcuts.Length))
            {
                Rectangle itemrect = listBoxLocations.GetItemRectangle(listBoxLocations.SelectedIndex);

                _listBoxEditter.Location = new System.Drawing.Point(itemrect.X + 16, itemrect.Y);
                _listBoxEditter.Size = new System.Drawing.Size(itemrect.Width - 16, itemrect.Height);
                _listBoxEditter.Text = _shortcuts[listBoxLocations.SelectedIndex].LocationData.Name;
                _listBoxEditter.Show();
                _listBoxEditter.SelectAll();
                _listBoxEditter.Focus();
                _bListBoxEditterActive = true;
                _formKeyPressHandler = new KeyPressEventHandler(_form_KeyPress);
                this.KeyPress += _formKeyPressHandler;
                this.AcceptButton = null;
            }
        }

        /// <summary>
        /// The active flag is cleared before the box is hidden, so a LostFocus raised by hiding it
        /// finds _SaveEdit inactive. That is what lets Escape cancel instead of saving.
        /// </summary>
        private void _CloseEditter()
        {
            _bListBoxEditterActive = false;
            if (_formKeyPressHandler != null)
            {
                this.KeyPress -= _formKeyPressHandler;
            }
            // Restores Enter as the shortcut for Close once editing ends.
            this.AcceptButton = this.buttonClose;
            _listBoxEditter.Hide();
        }

        /// <summary>
        /// Acts only while the editor is active, and closes it before validating. Empty text drops
        /// the edit. A name taken by another shortcut shows an error and keeps the old name.
        /// Whitespace-only text is ignored. Otherwise the shortcut is renamed and the list rebuilt.
        /// </summary>
        private void _SaveEdit()
        {
            if (_bListBoxEditterActive)
            {
                _CloseEditter();
                if (_listBoxEditter.Text.Length > 0)
                {
                    // This location is built from the typed name only, and is used just to ask
                    // AlreadyExists whether that name is taken by another shortcut; the shortcut's
                    // own name, in any case, is not.
                    component.ILocation loc
                        = _locMgr.CreateLocation("", "", "", _listBoxEditter.Text, PPResourceType.PPRT_FOLDER, "", "", false);
                    // The ignore-case comparison lets a shortcut named "Plans" be renamed to
                    // "PLANS" even though AlreadyExists reports that name as taken.
                    if (loc.AlreadyExists()
                        && string.Compare(_listBoxEditter.Text, _shortcuts[listBoxLocations.SelectedIndex].LocationData.Name, true) != 0)
                    {
                        API.DisplayError(this,
                            "RenameShortcutAlreadyExistErrorText",
                            "RenameShortcutAlreadyExistErrorCaption");
                        return;
                    }
                    
                    // For "   " the flag stays true and no rename happens. For " a " the loop
                    // stops at 'a', and the name is stored with its spaces kept.
                    bool onlyhaswhitespace = true;
                    for (int i = 0; i < _listBoxEditter.Text.Length; i++)
                    {
                        if (!Char.IsWhiteSpace(_listBoxEditter.Text, i))
                        {
                            onlyhaswhitespace = false;
                            break;
                        }
                    }
                    
                    if (!onlyhaswhitespace)
                    {
                        _shortcuts[listBoxLocations.SelectedIndex].Rename(_listBoxEditter.Text);
                        _RebuildShortcutList();
                    }
                }
            }
        }

        /// <summary>
        /// Form-level handler attached only while the editor is open. Carriage return saves, Escape
        /// cancels, and both are marked handled so the form does not process them further.
        /// </summary>
        private void _form_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x000D')
            {
                _SaveEdit();
                e.Handled = true;
            }
            if (e.KeyChar == '\x001B')
            {
                _CloseEditter();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The same keys are handled on the TextBox itself, without marking them handled.
        /// </summary>
        private void _Editter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\x000D')
            {
                _SaveEdit();
            }
            if (e.KeyChar == '\x001B')
            {
                _CloseEditter();
            }
        }

        /// <summary>
        /// Moving focus away from the editor commits the typed name.
        /// </summary>
        private void _Editter_LostFocus(object sender, EventArgs e)
        {
            _SaveEdit();
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // Stores the selected shortcut for SelectedLocation before the dialog closes through
            // buttonClose's DialogResult. With a multi-selection, SelectedIndex gives the lowest
            // selected index. With nothing selected, the previous value, initially null, is kept.
            if ((listBoxLocations.SelectedIndex >= 0) && (listBoxLocations.SelectedIndex < _shortcuts.Length))
            {
                _selectedLocation = _shortcuts[listBoxLocations.SelectedIndex];
            }
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            API.ShowHelp("BuzzsawLocationShortcutsDialog");
        }

        private void _EnableShortcutButtons()
        {
            // Rename and Modify need exactly one selected item. Delete accepts any non-empty
            // selection, since the list allows extended multi-selection.
            buttonRename.Enabled = (listBoxLocations.SelectedIndices.Count == 1);
            buttonModify.Enabled = (listBoxLocations.SelectedIndices.Count == 1);
            buttonDelete.Enabled = (listBoxLocations.SelectedIndices.Count > 0);
        }
        #endregion ShortcutList handling methods

        private void _DisplaySheetSetControls()
        {
            // This dialog assumes there are only two types of Location Managers.
            // This may change, in which case you need to make this conditional.
            bool bIsSheetSet = _locMgr.LocationManagerType == component.LocationMgrType.Sheetset;

            labelSavedWithSheet.Visible = bIsSheetSet;
            picture_SheetSet.Visible = bIsSheetSet;
            labelSavedWithUser.Visible = !bIsSheetSet;
            picture_User.Visible = !bIsSheetSet;

            // If reading the saved location name throws, the label is left blank instead of
            // failing the dialog.
            try
            {
                labelSavedLocation.Text = _locMgr.GetSavedLocationName();
            }
            catch
            {
                labelSavedLocation.Text = "";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ManageLocationShortcuts));
            this.picture_User = new System.Windows.Forms.PictureBox();
            this.labelSavedLocation = new System.Windows.Forms.Label();
            this.labelSavedWithUser = new System.Windows.Forms.Label();
            this.labelSavedWithSheet = new System.Windows.Forms.Label();
            this.picture_SheetSet = new System.Windows.Forms.PictureBox();
            this.listBoxLocations = new Autodesk.Buzzsaw.BzLocation.ImageListBox();
            this.PPObjectTypeImages = new System.Windows.Forms.ImageList(this.components);
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.buttonModify = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // picture_User
            // 
            this.picture_User.AccessibleDescription = ((string)(resources.GetObject("picture_User.AccessibleDescription")));
            this.picture_User.AccessibleName = ((string)(resources.GetObject("picture_User.AccessibleName")));
            this.picture_User.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("picture_User.Anchor")));
            this.picture_User.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picture_User.BackgroundImage")));
            this.picture_User.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("picture_User.Dock")));
            this.picture_User.Enabled = ((bool)(resources.GetObject("picture_User.Enabled")));
            this.picture_User.Font = ((System.Drawing.Font)(resources.GetObject("picture_User.Font")));
            this.picture_User.Image = ((System.Drawing.Image)(resources.GetObject("picture_User.Image")));
            this.picture_User.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("picture_User.ImeMode")));
            this.picture_User.Location = ((System.Drawing.Point)(resources.GetObject("picture_User.Location")));
            this.picture_User.Name = "picture_User";
            this.picture_User.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picture_User.RightToLeft")));
            this.picture_User.Size = ((System.Drawing.Size)(resources.GetObject("picture_User.Size")));
            this.picture_User.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picture_User.SizeMode")));
            this.picture_User.TabIndex = ((int)(resources.GetObject("picture_User.TabIndex")));
            this.picture_User.TabStop = false;
            this.picture_User.Text = resources.GetString("picture_User.Text");
            this.picture_User.Visible = ((bool)(resources.GetObject("picture_User.Visible")));
            // 
            // labelSavedLocation
            // 
            this.labelSavedLocation.AccessibleDescription = ((string)(resources.GetObject("labelSavedLocation.AccessibleDescription")));
            this.labelSavedLocation.AccessibleName = ((string)(resources.GetObject("labelSavedLocation.AccessibleName")));
            this.labelSavedLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSavedLocation.Anchor")));
            this.labelSavedLocation.AutoSize = ((bool)(resources.GetObject("labelSavedLocation.AutoSize")));
            this.labelSavedLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSavedLocation.Dock")));
            this.labelSavedLocation.Enabled = ((bool)(resources.GetObject("labelSavedLocation.Enabled")));
            this.labelSavedLocation.Font = ((System.Drawing.Font)(resources.GetObject("labelSavedLocation.Font")));
            this.labelSavedLocation.Image = ((System.Drawing.Image)(resources.GetObject("labelSavedLocation.Image")));
            this.labelSavedLocation.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedLocation.ImageAlign")));
            this.labelSavedLocation.ImageIndex = ((int)(resources.GetObject("labelSavedLocation.ImageIndex")));
            this.labelSavedLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSavedLocation.ImeMode")));
            this.labelSavedLocation.Location = ((System.Drawing.Point)(resources.GetObject("labelSavedLocation.Location")));
            this.labelSavedLocation.Name = "labelSavedLocation";
            this.labelSavedLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSavedLocation.RightToLeft")));
            this.labelSavedLocation.Size = ((System.Drawing.Size)(resources.GetObject("labelSavedLocation.Size")));
            this.labelSavedLocation.TabIndex = ((int)(resources.GetObject("labelSavedLocation.TabIndex")));
            this.labelSavedLocation.Text = resources.GetString("labelSavedLocation.Text");
            this.labelSavedLocation.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedLocation.TextAlign")));
            this.labelSavedLocation.Visible = ((bool)(resources.GetObject("labelSavedLocation.Visible")));
            // 
            // labelSavedWithUser
            // 
            this.labelSavedWithUser.AccessibleDescription = ((string)(resources.GetObject("labelSavedWithUser.AccessibleDescription")));
            this.labelSavedWithUser.AccessibleName = ((string)(resources.GetObject("labelSavedWithUser.AccessibleName")));
            this.labelSavedWithUser.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSavedWithUser.Anchor")));
            this.labelSavedWithUser.AutoSize = ((bool)(resources.GetObject("labelSavedWithUser.AutoSize")));
            this.labelSavedWithUser.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSavedWithUser.Dock")));
            this.labelSavedWithUser.Enabled = ((bool)(resources.GetObject("labelSavedWithUser.Enabled")));
            this.labelSavedWithUser.Font = ((System.Drawing.Font)(resources.GetObject("labelSavedWithUser.Font")));
            this.labelSavedWithUser.Image = ((System.Drawing.Image)(resources.GetObject("labelSavedWithUser.Image")));
            this.labelSavedWithUser.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedWithUser.ImageAlign")));
            this.labelSavedWithUser.ImageIndex = ((int)(resources.GetObject("labelSavedWithUser.ImageIndex")));
            this.labelSavedWithUser.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSavedWithUser.ImeMode")));
            this.labelSavedWithUser.Location = ((System.Drawing.Point)(resources.GetObject("labelSavedWithUser.Location")));
            this.labelSavedWithUser.Name = "labelSavedWithUser";
            this.labelSavedWithUser.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSavedWithUser.RightToLeft")));
            this.labelSavedWithUser.Size = ((System.Drawing.Size)(resources.GetObject("labelSavedWithUser.Size")));
            this.labelSavedWithUser.TabIndex = ((int)(resources.GetObject("labelSavedWithUser.TabIndex")));
            this.labelSavedWithUser.Text = resources.GetString("labelSavedWithUser.Text");
            this.labelSavedWithUser.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedWithUser.TextAlign")));
            this.labelSavedWithUser.Visible = ((bool)(resources.GetObject("labelSavedWithUser.Visible")));
            // 
            // labelSavedWithSheet
            // 
            this.labelSavedWithSheet.AccessibleDescription = ((string)(resources.GetObject("labelSavedWithSheet.AccessibleDescription")));
            this.labelSavedWithSheet.AccessibleName = ((string)(resources.GetObject("labelSavedWithSheet.AccessibleName")));
            this.labelSavedWithSheet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelSavedWithSheet.Anchor")));
            this.labelSavedWithSheet.AutoSize = ((bool)(resources.GetObject("labelSavedWithSheet.AutoSize")));
            this.labelSavedWithSheet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelSavedWithSheet.Dock")));
            this.labelSavedWithSheet.Enabled = ((bool)(resources.GetObject("labelSavedWithSheet.Enabled")));
            this.labelSavedWithSheet.Font = ((System.Drawing.Font)(resources.GetObject("labelSavedWithSheet.Font")));
            this.labelSavedWithSheet.Image = ((System.Drawing.Image)(resources.GetObject("labelSavedWithSheet.Image")));
            this.labelSavedWithSheet.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedWithSheet.ImageAlign")));
            this.labelSavedWithSheet.ImageIndex = ((int)(resources.GetObject("labelSavedWithSheet.ImageIndex")));
            this.labelSavedWithSheet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelSavedWithSheet.ImeMode")));
            this.labelSavedWithSheet.Location = ((System.Drawing.Point)(resources.GetObject("labelSavedWithSheet.Location")));
            this.labelSavedWithSheet.Name = "labelSavedWithSheet";
            this.labelSavedWithSheet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelSavedWithSheet.RightToLeft")));
            this.labelSavedWithSheet.Size = ((System.Drawing.Size)(resources.GetObject("labelSavedWithSheet.Size")));
            this.labelSavedWithSheet.TabIndex = ((int)(resources.GetObject("labelSavedWithSheet.TabIndex")));
            this.labelSavedWithSheet.Text = resources.GetString("labelSavedWithSheet.Text");
            this.labelSavedWithSheet.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelSavedWithSheet.TextAlign")));
            this.labelSavedWithSheet.Visible = ((bool)(resources.GetObject("labelSavedWithSheet.Visible")));
            // 
            // picture_SheetSet
            // 
            this.picture_SheetSet.AccessibleDescription = ((string)(resources.GetObject("picture_SheetSet.AccessibleDescription")));
            this.picture_SheetSet.AccessibleName = ((string)(resources.GetObject("picture_SheetSet.AccessibleName")));
            this.picture_SheetSet.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("picture_SheetSet.Anchor")));
            this.picture_SheetSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picture_SheetSet.BackgroundImage")));
            this.picture_SheetSet.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("picture_SheetSet.Dock")));
            this.picture_SheetSet.Enabled = ((bool)(resources.GetObject("picture_SheetSet.Enabled")));
            this.picture_SheetSet.Font = ((System.Drawing.Font)(resources.GetObject("picture_SheetSet.Font")));
            this.picture_SheetSet.Image = ((System.Drawing.Image)(resources.GetObject("picture_SheetSet.Image")));
            this.picture_SheetSet.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("picture_SheetSet.ImeMode")));
            this.picture_SheetSet.Location = ((System.Drawing.Point)(resources.GetObject("picture_SheetSet.Location")));
            this.picture_SheetSet.Name = "picture_SheetSet";
            this.picture_SheetSet.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picture_SheetSet.RightToLeft")));
            this.picture_SheetSet.Size = ((System.Drawing.Size)(resources.GetObject("picture_SheetSet.Size")));
            this.picture_SheetSet.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("picture_SheetSet.SizeMode")));
            this.picture_SheetSet.TabIndex = ((int)(resources.GetObject("picture_SheetSet.TabIndex")));
            this.picture_SheetSet.TabStop = false;
            this.picture_SheetSet.Text = resources.GetString("picture_SheetSet.Text");
            this.picture_SheetSet.Visible = ((bool)(resources.GetObject("picture_SheetSet.Visible")));
            // 
            // listBoxLocations
            // 
            this.listBoxLocations.AccessibleDescription = ((string)(resources.GetObject("listBoxLocations.AccessibleDescription")));
            this.listBoxLocations.AccessibleName = ((string)(resources.GetObject("listBoxLocations.AccessibleName")));
            this.listBoxLocations.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listBoxLocations.Anchor")));
            this.listBoxLocations.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listBoxLocations.BackgroundImage")));
            this.listBoxLocations.ColumnWidth = ((int)(resources.GetObject("listBoxLocations.ColumnWidth")));
            this.listBoxLocations.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listBoxLocations.Dock")));
            this.listBoxLocations.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxLocations.Enabled = ((bool)(resources.GetObject("listBoxLocations.Enabled")));
            this.listBoxLocations.Font = ((System.Drawing.Font)(resources.GetObject("listBoxLocations.Font")));
            this.listBoxLocations.HorizontalExtent = ((int)(resources.GetObject("listBoxLocations.HorizontalExtent")));
            this.listBoxLocations.HorizontalScrollbar = ((bool)(resources.GetObject("listBoxLocations.HorizontalScrollbar")));
            this.listBoxLocations.ImageList = this.PPObjectTypeImages;
            this.listBoxLocations.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listBoxLocations.ImeMode")));
            this.listBoxLocations.IntegralHeight = ((bool)(resources.GetObject("listBoxLocations.IntegralHeight")));
            this.listBoxLocations.ItemHeight = ((int)(resources.GetObject("listBoxLocations.ItemHeight")));
            this.listBoxLocations.Location = ((System.Drawing.Point)(resources.GetObject("listBoxLocations.Location")));
            this.listBoxLocations.Name = "listBoxLocations";
            this.listBoxLocations.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listBoxLocations.RightToLeft")));
            this.listBoxLocations.ScrollAlwaysVisible = ((bool)(resources.GetObject("listBoxLocations.ScrollAlwaysVisible")));
            this.listBoxLocations.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxLocations.Size = ((System.Drawing.Size)(resources.GetObject("listBoxLocations.Size")));
            this.listBoxLocations.TabIndex = ((int)(resources.GetObject("listBoxLocations.TabIndex")));
            this.listBoxLocations.Visible = ((bool)(resources.GetObject("listBoxLocations.Visible")));
            // 
            // PPObjectTypeImages
            // 
            this.PPObjectTypeImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.PPObjectTypeImages.ImageSize = ((System.Drawing.Size)(resources.GetObject("PPObjectTypeImages.ImageSize")));
            this.PPObjectTypeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("PPObjectTypeImages.ImageStream")));
            this.PPObjectTypeImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonNew
            // 
            this.buttonNew.AccessibleDescription = ((string)(resources.GetObject("buttonNew.AccessibleDescription")));
            this.buttonNew.AccessibleName = ((string)(resources.GetObject("buttonNew.AccessibleName")));
            this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonNew.Anchor")));
            this.buttonNew.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonNew.BackgroundImage")));
            this.buttonNew.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonNew.Dock")));
            this.buttonNew.Enabled = ((bool)(resources.GetObject("buttonNew.Enabled")));
            this.buttonNew.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonNew.FlatStyle")));
            this.buttonNew.Font = ((System.Drawing.Font)(resources.GetObject("buttonNew.Font")));
            this.buttonNew.Image = ((System.Drawing.Image)(resources.GetObject("buttonNew.Image")));
            this.buttonNew.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNew.ImageAlign")));
            this.buttonNew.ImageIndex = ((int)(resources.GetObject("buttonNew.ImageIndex")));
            this.buttonNew.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonNew.ImeMode")));
            this.buttonNew.Location = ((System.Drawing.Point)(resources.GetObject("buttonNew.Location")));
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonNew.RightToLeft")));
            this.buttonNew.Size = ((System.Drawing.Size)(resources.GetObject("buttonNew.Size")));
            this.buttonNew.TabIndex = ((int)(resources.GetObject("buttonNew.TabIndex")));
            this.buttonNew.Text = resources.GetString("buttonNew.Text");
            this.buttonNew.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNew.TextAlign")));
            this.buttonNew.Visible = ((bool)(resources.GetObject("buttonNew.Visible")));
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.AccessibleDescription = ((string)(resources.GetObject("buttonRename.AccessibleDescription")));
            this.buttonRename.AccessibleName = ((string)(resources.GetObject("buttonRename.AccessibleName")));
            this.buttonRename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonRename.Anchor")));
            this.buttonRename.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonRename.BackgroundImage")));
            this.buttonRename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonRename.Dock")));
            this.buttonRename.Enabled = ((bool)(resources.GetObject("buttonRename.Enabled")));
            this.buttonRename.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonRename.FlatStyle")));
            this.buttonRename.Font = ((System.Drawing.Font)(resources.GetObject("buttonRename.Font")));
            this.buttonRename.Image = ((System.Drawing.Image)(resources.GetObject("buttonRename.Image")));
            this.buttonRename.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRename.ImageAlign")));
            this.buttonRename.ImageIndex = ((int)(resources.GetObject("buttonRename.ImageIndex")));
            this.buttonRename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonRename.ImeMode")));
            this.buttonRename.Location = ((System.Drawing.Point)(resources.GetObject("buttonRename.Location")));
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonRename.RightToLeft")));
            this.buttonRename.Size = ((System.Drawing.Size)(resources.GetObject("buttonRename.Size")));
            this.buttonRename.TabIndex = ((int)(resources.GetObject("buttonRename.TabIndex")));
            this.buttonRename.Text = resources.GetString("buttonRename.Text");
            this.buttonRename.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonRename.TextAlign")));
            this.buttonRename.Visible = ((bool)(resources.GetObject("buttonRename.Visible")));
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonModify
            // 
            this.buttonModify.AccessibleDescription = ((string)(resources.GetObject("buttonModify.AccessibleDescription")));
            this.buttonModify.AccessibleName = ((string)(resources.GetObject("buttonModify.AccessibleName")));
            this.buttonModify.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonModify.Anchor")));
            this.buttonModify.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonModify.BackgroundImage")));
            this.buttonModify.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonModify.Dock")));
            this.buttonModify.Enabled = ((bool)(resources.GetObject("buttonModify.Enabled")));
            this.buttonModify.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonModify.FlatStyle")));
            this.buttonModify.Font = ((System.Drawing.Font)(resources.GetObject("buttonModify.Font")));
            this.buttonModify.Image = ((System.Drawing.Image)(resources.GetObject("buttonModify.Image")));
            this.buttonModify.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonModify.ImageAlign")));
            this.buttonModify.ImageIndex = ((int)(resources.GetObject("buttonModify.ImageIndex")));
            this.buttonModify.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonModify.ImeMode")));
            this.buttonModify.Location = ((System.Drawing.Point)(resources.GetObject("buttonModify.Location")));
            this.buttonModify.Name = "buttonModify";
            this.buttonModify.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonModify.RightToLeft")));
            this.buttonModify.Size = ((System.Drawing.Size)(resources.GetObject("buttonModify.Size")));
            this.buttonModify.TabIndex = ((int)(resources.GetObject("buttonModify.TabIndex")));
            this.buttonModify.Text = resources.GetString("buttonModify.Text");
            this.buttonModify.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonModify.TextAlign")));
            this.buttonModify.Visible = ((bool)(resources.GetObject("buttonModify.Visible")));
            this.buttonModify.Click += new System.EventHandler(this.buttonModify_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.AccessibleDescription = ((string)(resources.GetObject("buttonDelete.AccessibleDescription")));
            this.buttonDelete.AccessibleName = ((string)(resources.GetObject("buttonDelete.AccessibleName")));
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDelete.Anchor")));
            this.buttonDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDelete.BackgroundImage")));
            this.buttonDelete.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDelete.Dock")));
            this.buttonDelete.Enabled = ((bool)(resources.GetObject("buttonDelete.Enabled")));
            this.buttonDelete.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDelete.FlatStyle")));
            this.buttonDelete.Font = ((System.Drawing.Font)(resources.GetObject("buttonDelete.Font")));
            this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
            this.buttonDelete.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDelete.ImageAlign")));
            this.buttonDelete.ImageIndex = ((int)(resources.GetObject("buttonDelete.ImageIndex")));
            this.buttonDelete.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDelete.ImeMode")));
            this.buttonDelete.Location = ((System.Drawing.Point)(resources.GetObject("buttonDelete.Location")));
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDelete.RightToLeft")));
            this.buttonDelete.Size = ((System.Drawing.Size)(resources.GetObject("buttonDelete.Size")));
            this.buttonDelete.TabIndex = ((int)(resources.GetObject("buttonDelete.TabIndex")));
            this.buttonDelete.Text = resources.GetString("buttonDelete.Text");
            this.buttonDelete.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDelete.TextAlign")));
            this.buttonDelete.Visible = ((bool)(resources.GetObject("buttonDelete.Visible")));
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.AccessibleDescription = ((string)(resources.GetObject("buttonClose.AccessibleDescription")));
            this.buttonClose.AccessibleName = ((string)(resources.GetObject("buttonClose.AccessibleName")));
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonClose.Anchor")));
            this.buttonClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonClose.BackgroundImage")));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonClose.Dock")));
            this.buttonClose.Enabled = ((bool)(resources.GetObject("buttonClose.Enabled")));
            this.buttonClose.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonClose.FlatStyle")));
            this.buttonClose.Font = ((System.Drawing.Font)(resources.GetObject("buttonClose.Font")));
            this.buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
            this.buttonClose.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.ImageAlign")));
            this.buttonClose.ImageIndex = ((int)(resources.GetObject("buttonClose.ImageIndex")));
            this.buttonClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonClose.ImeMode")));
            this.buttonClose.Location = ((System.Drawing.Point)(resources.GetObject("buttonClose.Location")));
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonClose.RightToLeft")));
            this.buttonClose.Size = ((System.Drawing.Size)(resources.GetObject("buttonClose.Size")));
            this.buttonClose.TabIndex = ((int)(resources.GetObject("buttonClose.TabIndex")));
            this.buttonClose.Text = resources.GetString("buttonClose.Text");
            this.buttonClose.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonClose.TextAlign")));
            this.buttonClose.Visible = ((bool)(resources.GetObject("buttonClose.Visible")));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = ((string)(resources.GetObject("buttonHelp.AccessibleDescription")));
            this.buttonHelp.AccessibleName = ((string)(resources.GetObject("buttonHelp.AccessibleName")));
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHelp.Anchor")));
            this.buttonHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHelp.BackgroundImage")));
            this.buttonHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHelp.Dock")));
            this.buttonHelp.Enabled = ((bool)(resources.GetObject("buttonHelp.Enabled")));
            this.buttonHelp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHelp.FlatStyle")));
            this.buttonHelp.Font = ((System.Drawing.Font)(resources.GetObject("buttonHelp.Font")));
            this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.ImageAlign")));
            this.buttonHelp.ImageIndex = ((int)(resources.GetObject("buttonHelp.ImageIndex")));
            this.buttonHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHelp.ImeMode")));
            this.buttonHelp.Location = ((System.Drawing.Point)(resources.GetObject("buttonHelp.Location")));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHelp.RightToLeft")));
            this.buttonHelp.Size = ((System.Drawing.Size)(resources.GetObject("buttonHelp.Size")));
            this.buttonHelp.TabIndex = ((int)(resources.GetObject("buttonHelp.TabIndex")));
            this.buttonHelp.Text = resources.GetString("buttonHelp.Text");
            this.buttonHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHelp.TextAlign")));
            this.buttonHelp.Visible = ((bool)(resources.GetObject("buttonHelp.Visible")));
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
            this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
            this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
            this.label1.Text = resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
            // 
            // ManageLocationShortcuts
            // 
            this.AcceptButton = this.buttonClose;
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.buttonHelp,
                                                                          this.buttonClose,
                                                                          this.buttonDelete,
                                                                          this.buttonModify,
                                                                          this.buttonRename,
                                                                          this.buttonNew,
                                                                          this.listBoxLocations,
                                                                          this.picture_User,
                                                                          this.labelSavedLocation,
                                                                          this.labelSavedWithUser,
                                                                          this.labelSavedWithSheet,
                                                                          this.picture_SheetSet});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ManageLocationShortcuts";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picture_User;

        private System.Windows.Forms.Label labelSavedLocation;
        private System.Windows.Forms.Label labelSavedWithUser;
        private System.Windows.Forms.Label labelSavedWithSheet;
        private System.Windows.Forms.PictureBox picture_SheetSet;

        /// <summary>
        /// Set only by the Close button handler, and null until then.
        /// </summary>
        private component.ILocation _selectedLocation = null;

        /// <summary>
        /// Read by the caller after the dialog closes to learn which shortcut was chosen.
        /// </summary>
        public component.ILocation SelectedLocation
        {
            get
            {
                return _selectedLocation;
            }
        }

        private ImageListBox listBoxLocations;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonModify;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Source of all shortcuts. It is set before InitializeComponent returns control to the
        /// constructor's later steps, which read it.
        /// </summary>
        private component.ILocationMgr _locMgr = null;
        private System.Windows.Forms.ImageList PPObjectTypeImages;
        /// <summary>
        /// Index-aligned with listBoxLocations.Items, and replaced by a new array on every rebuild.
        /// </summary>
        private component.ILocation[] _shortcuts = null;
        /// <summary>
        /// Child of the list box, so its Location uses the same coordinates as GetItemRectangle.
        /// </summary>
        private TextBox _listBoxEditter;
        private KeyPressEventHandler _formKeyPressHandler;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// True from _CreateEditter until _CloseEditter, and guards _SaveEdit against running
        /// twice.
        /// </summary>
        private bool _bListBoxEditterActive;

        // public constructor
        public ManageLocationShortcuts(component.ILocationMgr locMgr, component.ILocation initialLocation)
        {
            // The manager must be stored before _DisplaySheetSetControls and _RebuildShortcutList,
            // which both read it, and InitializeComponent must run before them because they use
            // the controls it creates.
            _locMgr = locMgr;

            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();

            _DisplaySheetSetControls();

            _RebuildShortcutList();

            if (initialLocation != null)
            {
                // Matches by displayed name, and the first item with that text is selected.
                for (int i = 0; i < listBoxLocations.Items.Count; i++)
                {
                    ImageListBoxItem item = (ImageListBoxItem)listBoxLocations.Items[i];
                    if (item.Text == initialLocation.LocationData.Name)
                    {
                        listBoxLocations.SelectedIndex = i;
                        _EnableShortcutButtons();
                        break;
                    }
                }
            }
            // Attached only after the initial selection, which is why the loop above calls
            // _EnableShortcutButtons itself.
            listBoxLocations.SelectedIndexChanged += new System.EventHandler(this._SelectedShortcut_Changed);

            // Created hidden after the list is built. It appears only when a rename starts.
            _listBoxEditter = new TextBox();     
            _listBoxEditter.Hide();                 
            listBoxLocations.Controls.Add(_listBoxEditter);
            _listBoxEditter.BackColor = Color.White;
            _listBoxEditter.ForeColor = Color.Blue;
            _listBoxEditter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _listBoxEditter.KeyPress += new KeyPressEventHandler(this._Editter_KeyPress);
            _listBoxEditter.LostFocus += new EventHandler(this._Editter_LostFocus);
            
		}
    }
}
