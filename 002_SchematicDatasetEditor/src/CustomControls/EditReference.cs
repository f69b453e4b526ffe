/*
 * Lets the user name and create a new External Reference (a component ProgID), or view an existing
 * one together with the Project View attribute nodes whose function uses it. InvokeEdit must be
 * called first: it sets the dataset, the item and the new-or-created mode, fills in a default name
 * and the usage list, and sets the buttons and read-only state to match. Creating through OK or
 * Enter appends the ProgID to the tab-separated application setting and raises OnCreate. Delete
 * removes the ProgID from that setting and from the Project View. Leaving a new, changed control
 * asks whether to create or discard it, and OnCancel reports a discard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;

namespace SchematicDatasetEditor.CustomControls
{
    /// <summary>
    /// Creates, shows and deletes an External Reference: the ProgID of a component that implements attribute functions.
    /// New External References are kept in Settings.ExternalReferences (tab-separated).
    /// </summary>
    public partial class EditReference : UserControl
    {
        #region OnCreate Event Args

        /// <summary>
        /// Carries the trimmed ProgID that ok_Button_Click has just saved to the setting.
        /// </summary>
        public class OnCreateEventArgs : EventArgs
        {
            private string _userProgId;

            public OnCreateEventArgs(string userProgId)
            {
                _userProgId = userProgId;
            }

            public string UserProgId { get { return _userProgId; } }
        }

        #endregion

        #region OnShowSelectedItem Event Args

        /// <summary>
        /// Carries the Project View tree node of the attribute chosen in the usage list, passed to
        /// OnShowSelectedItem handlers.
        /// </summary>
        public class OnShowSelectedItemEventArgs : EventArgs
        {
            private TreeNode _selectedNode;

            public OnShowSelectedItemEventArgs(TreeNode selectedNode)
            {
                _selectedNode = selectedNode;
            }

            public TreeNode SelectedNode { get { return _selectedNode; } }
        }

        #endregion

        #region Class Data Members

        /// <summary>
        /// Setting name put into the error message when the setting can't be saved.
        /// </summary>
        private const string c_settingName = "ExternalReferences";

        private ISchematicDataset _schematicDataset;
        private ProjectViewItem _referencePvItem;
        /// <summary>
        /// Holds the trimmed text of the box while the reference is new, and the item text once it
        /// is created. It starts empty so the Length check in EnableOK never meets null.
        /// </summary>
        private string _userProgId = string.Empty;
        /// <summary>
        /// Reference names already in the dataset, read once per InvokeEdit. They are used to pick
        /// an unused default name and to refuse a duplicate on OK.
        /// </summary>
        private IList<string> _existingNames;
        private ResourceUtilities _resUtils;
        private SchematicUtilities _schematicUtils;
        /// <summary>
        /// True when an existing reference is shown or after a successful create. It makes the text
        /// box read-only, hides OK and Cancel, and turns off Enter/Escape handling and the Leave
        /// prompt.
        /// </summary>
        private bool _isCreated;
        /// <summary>
        /// Set while InvokeEdit fills the controls, so the TextChanged handler doesn't treat that
        /// as a user edit.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// Set by FireOnCancelEvent so a later Leave doesn't prompt again; InvokeEdit clears it.
        /// </summary>
        private bool _canceled;
        private bool _dockRightOrLeft;

        #endregion

        #region Constructors

        public EditReference()
        {
            InitializeComponent();
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditReference)));
            _resUtils.LoadResourceStrings(this, standardToolTip);
            if (_dockRightOrLeft) _resUtils.DockRightOrLeft(this);
            // Leaving the control while a new reference is pending triggers the create-or-discard
            // prompt.
            Leave += new EventHandler(EditReference_Leave);
        }

        #endregion

        #region Public Properties

        [Category("Layout")]
        [Description("Set this property True to set the Dock property on the control to the Right or Left depending on the current " +
          "culture.  If it is a right-to-left culture, the control is Docked to the Right; if not, the control is Docked to the Left.  " +
          "Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")]
        public bool DockRightOrLeft
        {
            get { return _dockRightOrLeft; }
            set
            {
                _dockRightOrLeft = value;
                if (_dockRightOrLeft)
                {
                    // Designer code in InitializeComponent can set this before the constructor
                    // creates _resUtils, so the helper is created here on demand.
                    if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditReference)));
                    _resUtils.DockRightOrLeft(this);
                }
            }
        }

        // the attributes using the reference can still be shown when the dataset is read-only
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Set by typing in the name box and reset by InvokeEdit. It decides whether Leave asks a
        /// question or cancels silently.
        /// </summary>
        public bool HasChanged { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the External Reference of an ExternalReference ProjectViewItem, or a new External Reference when pvItem is null
        /// </summary>
        public void InvokeEdit(ISchematicDataset schematicDataset, ProjectViewItem pvItem)
        {
            try
            {
                // Stays set until the finally block, so filling the text box below doesn't run the
                // TextChanged logic.
                _ignoreEvents = true;
                SuspendLayout();
                if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditReference)));
                if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();
                if (schematicDataset == null) throw new ArgumentNullException("schematicDataset");
                if (pvItem != null && pvItem.ItemType != ItemType.ExternalReference)
                    throw new ArgumentException("An ExternalReference ProjectViewItem is expected.");

                _schematicDataset = schematicDataset;
                _referencePvItem = pvItem;
                // A null pvItem means a new reference is being created.
                _isCreated = pvItem != null;
                _existingNames = _schematicUtils.GetExternalReferences(_schematicDataset);
                // If the default name is taken, UnusedName appends 1, 2 and so on until the name
                // is free.
                _userProgId = _isCreated ? pvItem.Text : UnusedName(Properties.Resources.NewDefaultName_ExternalReference);
                reference_ProgId_TextBox.Text = _userProgId;
                LoadUsingAttributes();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditReference.InvokeEdit()",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // Runs after an error too, so the controls match the mode: an existing reference
                // is read-only and shows its usage list, while a new one has OK and Cancel.
                reference_ProgId_TextBox.ReadOnly = _isCreated;
                ok_Button.Visible = !_isCreated;
                cancel_Button.Visible = !_isCreated;
                usedBy_GroupBox.Visible = _isCreated;
                EnableOK();
                EnableShowSelectedItem();
                ResumeLayout();
                _ignoreEvents = false;
                _canceled = false;
                HasChanged = false;
                // For a new reference the default name is selected, so typing replaces it.
                if (!_isCreated)
                {
                    reference_ProgId_TextBox.SelectAll();
                    reference_ProgId_TextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Deletes the shown External Reference from the settings and from the Project View; refused while attributes use it
        /// </summary>
        public void Delete()
        {
            // Only an existing, editable reference that still has its item can be deleted;
            // otherwise nothing happens.
            if (!_isCreated || IsReadOnly || _referencePvItem == null) return;

            try
            {
                // The count comes from the usage list filled by LoadUsingAttributes and is put
                // into the error message.
                if (usedBy_ListView.Items.Count > 0)
                    throw new InvalidOperationException(_resUtils.ReplaceMacros("error_ReferenceIsUsed", usedBy_ListView.Items.Count.ToString(CultureInfo.CurrentCulture)));

                // The setting is updated before the Project View item is removed. If either step
                // throws, the message is shown and the item stays.
                UpdateSetting(_userProgId, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, _resUtils.ReplaceMacros(Properties.Resources.error_DeletingObject_Message, _userProgId,
                    Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message),
                    Properties.Resources.error_DeletingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // After deletion the control holds no item and goes back to the not-created state.
            _referencePvItem.DeleteObject();
            _referencePvItem = null;
            _isCreated = false;
        }

        #endregion

        #region Member Helpers

        // lists the attribute nodes of the Project View whose function uses the reference
        private void LoadUsingAttributes()
        {
            usedBy_ListView.Items.Clear();
            // Nothing is listed for a new reference, or when the item's node isn't in a tree view.
            if (!_isCreated || _referencePvItem.TreeNode == null || _referencePvItem.TreeNode.TreeView == null) return;

            TreeView projectTreeView = _referencePvItem.TreeNode.TreeView;
            // Sharing the tree view's image list lets each list item use its node's image key.
            usedBy_ListView.SmallImageList = projectTreeView.ImageList;
            // The search starts at the tree's roots with an empty list of functions already found.
            AddUsingAttributes(projectTreeView.Nodes, new List<ISchematicAttributeFunction>());
        }

        /// <summary>
        /// Walks the whole tree depth-first and lists each node whose attribute function has the
        /// same ProgID, ignoring case. The shared list keeps one entry per function object, so a
        /// function reached through two nodes is listed once, under the first node found. Each list
        /// item shows the node text and its parent's text, and keeps the node in Tag for the Show
        /// button.
        /// </summary>
        private void AddUsingAttributes(TreeNodeCollection treeNodes, IList<ISchematicAttributeFunction> attributeFunctions)
        {
            foreach (TreeNode treeNode in treeNodes)
            {
                ProjectViewItem pvItem = treeNode.Tag as ProjectViewItem;
                ISchematicAttributeFunction attributeFunction = (pvItem != null) ? pvItem.SchematicObject as ISchematicAttributeFunction : null;
                if (attributeFunction != null && !attributeFunctions.Contains(attributeFunction) &&
                    _userProgId.Equals(attributeFunction.UserProgId, StringComparison.OrdinalIgnoreCase))
                {
                    attributeFunctions.Add(attributeFunction);
                    ListViewItem item = usedBy_ListView.Items.Add(treeNode.Text, treeNode.ImageKey);
                    item.SubItems.Add((treeNode.Parent != null) ? treeNode.Parent.Text : string.Empty);
                    item.Tag = treeNode;
                }
                // Children are searched even when the node itself didn't match.
                AddUsingAttributes(treeNode.Nodes, attributeFunctions);
            }
        }

        // writes the reference into (add) or out of (!add) Settings.ExternalReferences
        private void UpdateSetting(string userProgId, bool add)
        {
            // Rebuilds the setting: every non-empty entry other than userProgId (compared ignoring
            // case) is kept in order, and userProgId is appended when adding. For example, with
            // "A\tB\t\tC", removing "b" gives "A\tC" and adding "b" gives "A\tC\tb". Because the
            // old entry is dropped first, an added name never appears twice.
            List<string> references = new List<string>();
            string setting = Properties.Settings.Default.ExternalReferences;
            if (!string.IsNullOrEmpty(setting))
            {
                foreach (string reference in setting.Split('\t'))
                {
                    if (!string.IsNullOrEmpty(reference) && !reference.Equals(userProgId, StringComparison.OrdinalIgnoreCase))
                        references.Add(reference);
                }
            }
            if (add) references.Add(userProgId);

            Properties.Settings.Default.ExternalReferences = string.Join("\t", references.ToArray());
            // Saves at once, so the change lasts even if the control is then left. A failure here
            // reaches the caller's catch block.
            Properties.Settings.Default.Save();
        }

        private void EnableOK()
        {
            // A tab would split the name into two entries in the tab-separated setting, so names
            // containing one are refused, as are empty names.
            ok_Button.Enabled = _userProgId.Length > 0 && _userProgId.IndexOf('\t') < 0;
        }

        private void EnableShowSelectedItem()
        {
            usedBy_Show_Button.Enabled = usedBy_ListView.SelectedItems.Count > 0;
        }

        /// <summary>
        /// If "Ref" and "Ref1" both exist, the loop tries "Ref", then "Ref1", and returns "Ref2".
        /// </summary>
        private string UnusedName(string baseName)
        {
            string newName = baseName;
            int index = 0;
            while (_schematicUtils.IsNameInList(newName, _existingNames, StringComparison.OrdinalIgnoreCase)) newName = baseName + Convert.ToString(++index);
            return newName;
        }

        #endregion

        #region Contol Events

        private void reference_ProgId_TextBox_TextChanged(object sender, EventArgs e)
        {
            // An existing reference's name can't change, and filling the box in InvokeEdit isn't a
            // user edit.
            if (_ignoreEvents || _isCreated) return;

            // Surrounding spaces are trimmed before the name is checked or saved.
            _userProgId = reference_ProgId_TextBox.Text.Trim();
            EnableOK();
            HasChanged = true;
        }

        private void usedBy_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableShowSelectedItem();
        }

        private void usedBy_Show_Button_Click(object sender, EventArgs e)
        {
            if (usedBy_ListView.SelectedItems.Count == 0) return;

            // Only the first selected item is shown; its Tag holds the tree node stored by
            // AddUsingAttributes.
            TreeNode treeNode = usedBy_ListView.SelectedItems[0].Tag as TreeNode;
            if (treeNode != null) FireOnShowSelectedItemEvent(new OnShowSelectedItemEventArgs(treeNode));
        }

        private void ok_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated) return;

            // The duplicate check uses the names read by InvokeEdit.
            if (_schematicUtils.IsNameInList(_userProgId, _existingNames, StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(this, _resUtils.ReplaceMacros(Properties.Resources.error_ExternalReferenceExists, _userProgId),
                    Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Disabled during the save, and re-enabled through EnableOK if the save fails.
            ok_Button.Enabled = false;
            try
            {
                UpdateSetting(_userProgId, true);
                // Set only after the setting is saved, so the finally block can tell success from
                // failure.
                _isCreated = true;
            }
            catch (Exception ex)
            {
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_UnableToUpdateApplicationSetting, c_settingName,
                    Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // On success the control switches to the read-only view and raises OnCreate with
                // the new ProgID.
                if (_isCreated)
                {
                    reference_ProgId_TextBox.ReadOnly = true;
                    ok_Button.Visible = false;
                    cancel_Button.Visible = false;
                    FireOnCreateEvent(new OnCreateEventArgs(_userProgId));
                }
                else
                {
                    EnableOK();
                }
            }
        }

        /// <summary>
        /// While the reference is new, Enter creates it if OK is enabled and Escape cancels. Other
        /// keys, and every key once the reference is created, go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (!_isCreated)
            {
                if (keyData == Keys.Return)
                {
                    if (ok_Button.Enabled)
                    {
                        ok_Button.PerformClick();
                        return true;
                    }
                }
                else if (keyData == Keys.Escape)
                {
                    cancel_Button.PerformClick();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        #endregion

        #region Create Event

        public event EventHandler<OnCreateEventArgs> OnCreate;

        protected virtual void FireOnCreateEvent(OnCreateEventArgs e)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null call.
            EventHandler<OnCreateEventArgs> onCreateEvent = OnCreate;
            if (onCreateEvent != null) onCreateEvent(this, e);
        }

        #endregion

        #region Show Selected Item Event

        public event EventHandler<OnShowSelectedItemEventArgs> OnShowSelectedItem;

        protected virtual void FireOnShowSelectedItemEvent(OnShowSelectedItemEventArgs e)
        {
            EventHandler<OnShowSelectedItemEventArgs> onShowSelectedItemEvent = OnShowSelectedItem;
            if (onShowSelectedItemEvent != null) onShowSelectedItemEvent(this, e);
        }

        #endregion

        #region Cancel Event

        public event EventHandler OnCancel;

        protected virtual void FireOnCancelEvent()
        {
            // Marked before the handlers run, so a Leave raised while they run returns at once.
            _canceled = true;
            EventHandler onCancelEvent = OnCancel;
            if (onCancelEvent != null) onCancelEvent(this, new EventArgs());
        }

        private void cancel_Button_Click(object sender, System.EventArgs e)
        {
            FireOnCancelEvent();
        }

        /// <summary>
        /// Nothing happens if the reference is already created, canceled or disposed; an unchanged
        /// new reference is canceled silently. With a valid name, the user is asked whether to
        /// create it: Yes creates, No discards, and Cancel stays. With an invalid name, the user is
        /// asked whether to cancel: Yes discards and No stays.
        /// </summary>
        private void EditReference_Leave(object sender, EventArgs e)
        {
            if (_isCreated || _canceled || IsDisposed) return;

            if (!HasChanged)
            {
                FireOnCancelEvent();
                return;
            }

            string question;
            MessageBoxButtons buttons;
            if (ok_Button.Enabled)
            {
                question = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCreate,
                    Properties.Resources.item_ExternalReference_singular.ToLower(CultureInfo.CurrentUICulture), _userProgId);
                buttons = MessageBoxButtons.YesNoCancel;
            }
            else
            {
                question = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCancel,
                    Properties.Resources.item_ExternalReference_singular.ToLower(CultureInfo.CurrentUICulture));
                buttons = MessageBoxButtons.YesNo;
            }

            switch (MessageBox.Show(question, Properties.Resources.message_ItemIsNotCreated_Title, buttons, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    if (ok_Button.Enabled)
                    {
                        ok_Button.PerformClick();
                        return;
                    }
                    FireOnCancelEvent();
                    return;
                case DialogResult.No:
                    if (ok_Button.Enabled)
                    {
                        FireOnCancelEvent();
                        return;
                    }
                    break;
            }
            // When the user chooses to stay, focus is taken back so editing can go on.
            Focus();
        }

        #endregion

        /// <summary>
        /// Drops the references the control holds before the designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                _schematicDataset = null;
                _referencePvItem = null;
                _existingNames = null;
                _resUtils = null;
                _schematicUtils = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
