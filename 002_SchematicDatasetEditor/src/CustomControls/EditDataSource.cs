/*
 * Edits the connection properties of an existing schematic data source, or creates a new data
 * source inside a schematic dataset. InvokeEdit picks the mode from the item passed in and fills
 * the name box and the five property boxes, with _ignoreEvents keeping the handlers quiet while it
 * does. Later text edits refresh the description and the OK button. OK either creates the data
 * source through the dataset's container and raises OnCreate, or writes the boxes back to the
 * existing connection and raises OnParentChanged when the item now belongs under another node.
 * Leaving the control while a new item is still unsaved asks whether to create it or discard it,
 * and OnCancel reports a discard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;

namespace SchematicDatasetEditor.CustomControls
{
    public partial class EditDataSource : UserControl
    {
        #region Expose Inner Controls

        /// <summary>
        /// Optional controls owned by the host; UpdateOptionalItems refreshes them after an apply
        /// and skips any that are null or hidden.
        /// </summary>
        public PictureBox ItemPictureBox { get; set; }
        public ImageList LargeImageList { get; set; }
        public Label ItemLabel { get; set; }

        #endregion

        #region OnCreate Event Args

        /// <summary>
        /// Carries the data source that OK has just created, raised once per successful creation.
        /// </summary>
        public class OnCreateEventArgs : EventArgs
        {
            private ISchematicDataSource _newDataSource;

            public OnCreateEventArgs(ISchematicDataSource newDataSource)
            {
                _newDataSource = newDataSource;
            }

            public ISchematicDataSource NewDataSource { get { return _newDataSource; } }
        }

        #endregion

        #region OnParentChanged Event Args

        /// <summary>
        /// Raised after applying connection properties when the data source's tree node or list
        /// group no longer matches the parent it should sit under.
        /// </summary>
        public class OnParentChangedEventArgs : EventArgs
        {
            private ProjectViewItem _parentProjectViewItem;
            private ProjectViewItem _dataSourceProjectViewItem;
            private string _newParentName;

            public OnParentChangedEventArgs(ProjectViewItem parentProjectViewItem, ProjectViewItem dataSourceProjectViewItem, string newParentName)
            {
                _parentProjectViewItem = parentProjectViewItem;
                _dataSourceProjectViewItem = dataSourceProjectViewItem;
                _newParentName = newParentName;
            }

            public ProjectViewItem ParentProjectViewItem { get { return _parentProjectViewItem; } }

            public ProjectViewItem DataSourceProjectViewItem { get { return _dataSourceProjectViewItem; } }

            // the name of the Server node (server properties token) or of the Data Sources folder
            public string NewParentName { get { return _newParentName; } }
        }

        #endregion

        #region Class Data Members

        // the connection properties shown on the page, in the order of PropertyTextBoxes
        private static readonly string[] _propertyNames = { "DATABASE", "SERVER", "INSTANCE", "USER", "VERSION" };

        /// <summary>
        /// In create mode this is the dataset the new data source goes into and whose names are
        /// checked for clashes; in edit mode it is found from the tree's root node.
        /// </summary>
        private ISchematicDataset _schematicDataset;
        /// <summary>
        /// Null in create mode; set only when editing an existing data source, and
        /// ApplyConnectionProperties relies on it.
        /// </summary>
        private ProjectViewItem _dataSourcePvItem;
        private ISchematicDataSource _dataSource;
        /// <summary>
        /// Starts empty so EnableOK's length check has a value before InvokeEdit runs.
        /// </summary>
        private string _dataSourceName = string.Empty;
        private ResourceUtilities _resUtils;
        private SchematicUtilities _schematicUtils;
        /// <summary>
        /// True once _dataSource exists: switches the control from create mode to edit mode and
        /// makes the name read-only.
        /// </summary>
        private bool _isCreated;
        private bool _isPending; // connection properties of an existing data source edited, but not applied yet
        /// <summary>
        /// Set while the code itself fills text boxes, so the TextChanged handlers don't treat that
        /// as user edits.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// Set by FireOnCancelEvent so a later Leave doesn't prompt again; InvokeEdit clears it.
        /// </summary>
        private bool _canceled;
        private bool _dockRightOrLeft;

        #endregion

        #region Constructors

        public EditDataSource()
        {
            InitializeComponent();
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDataSource)));
            _resUtils.LoadResourceStrings(this, standardToolTip);
            if (_dockRightOrLeft) _resUtils.DockRightOrLeft(this);
            Leave += new EventHandler(EditDataSource_Leave);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter creates _resUtils itself when it doesn't exist yet, so it works even if
        /// called before the constructor has assigned it.
        /// </summary>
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
                    if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDataSource)));
                    _resUtils.DockRightOrLeft(this);
                }
            }
        }

        /// <summary>
        /// Maps onto Enabled, so read-only disables every child control, OK and Cancel included.
        /// </summary>
        public bool IsReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>
        /// Set by user edits in create mode and by a successful apply; cleared by InvokeEdit. Leave
        /// reads it to decide whether to prompt.
        /// </summary>
        public bool HasChanged { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Edits the DataSource of a DataSource ProjectViewItem, or a new DataSource of a SchematicDataset ProjectViewItem
        /// </summary>
        public void InvokeEdit(ProjectViewItem pvItem)
        {
            // Errors, including a null item, are shown in a message box rather than thrown, so
            // callers never see them; the finally block still leaves the control in a consistent
            // state.
            try
            {
                _ignoreEvents = true;
                SuspendLayout();
                if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDataSource)));
                if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();
                if (pvItem == null) throw new ArgumentNullException("pvItem");

                // A SchematicDataset item starts create mode; a DataSource item starts edit mode
                // and takes its dataset from the tree's root node.
                switch (pvItem.ItemType)
                {
                    case ItemType.SchematicDataset:
                        _dataSourcePvItem = null;
                        _dataSource = null;
                        _schematicDataset = pvItem.SchematicObject as ISchematicDataset;
                        break;
                    case ItemType.DataSource:
                        _dataSourcePvItem = pvItem;
                        _dataSource = pvItem.SchematicObject as ISchematicDataSource;
                        _schematicDataset = GetSchematicDataset(pvItem.TreeNode);
                        break;
                    default:
                        throw new ArgumentException("A SchematicDataset or DataSource ProjectViewItem is expected.");
                }

                // A DataSource item whose object isn't an ISchematicDataSource ends up in create
                // mode, which then needs the root dataset to exist.
                _isCreated = _dataSource != null;
                if (!_isCreated && _schematicDataset == null) throw new ArgumentException("InvokeEdit() requires a SchematicDataset.");

                // A new data source gets the default name with a numeric suffix if needed, such as
                // "...2" when the bare name and "...1" are both taken.
                _dataSourceName = _isCreated ? _dataSource.Name : UnusedName(Properties.Resources.NewDefaultName_DataSource);
                dataSource_Name_TextBox.Text = _dataSourceName;
                ReadConnectionProperties();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditDataSource.InvokeEdit()",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // HasChanged is cleared after loading so the values just filled in don't count as
                // edits; the name box gets focus only when a new name is expected.
                dataSource_Name_TextBox.ReadOnly = _isCreated;
                EnableOK();
                ResumeLayout();
                _ignoreEvents = false;
                _canceled = false;
                HasChanged = false;
                if (!_isCreated)
                {
                    dataSource_Name_TextBox.SelectAll();
                    dataSource_Name_TextBox.Focus();
                }
            }
        }

        #endregion

        #region Member Helpers

        /// <summary>
        /// The order must match _propertyNames, since index i pairs each box with its property
        /// name. A new array is built on each call.
        /// </summary>
        private TextBox[] PropertyTextBoxes
        {
            get { return new TextBox[] { connection_Database_TextBox, connection_Server_TextBox, connection_Instance_TextBox, connection_User_TextBox, connection_Version_TextBox }; }
        }

        /// <summary>
        /// Saves and restores the caller's _ignoreEvents, so this works both from InvokeEdit
        /// (already suppressed) and from Cancel (not suppressed). In create mode the boxes are
        /// blanked. It clears _isPending because the boxes now match the stored values.
        /// </summary>
        private void ReadConnectionProperties()
        {
            bool ignoreEvents = _ignoreEvents;
            _ignoreEvents = true;
            TextBox[] textBoxes = PropertyTextBoxes;
            for (int i = 0; i < _propertyNames.Length; i++)
                textBoxes[i].Text = _isCreated ? _schematicUtils.GetProperty(_dataSource, _propertyNames[i]) : string.Empty;
            _ignoreEvents = ignoreEvents;
            _isPending = false;
            // The description is set directly because the suppressed TextChanged handlers didn't
            // update it.
            connection_Description_TextBox.Text = DescribeConnection();
        }

        // an empty value removes the property
        private void WriteConnectionProperties(IPropertySet propertySet)
        {
            // All five properties are written on every call, trimmed, so the property set mirrors
            // the boxes exactly.
            TextBox[] textBoxes = PropertyTextBoxes;
            for (int i = 0; i < _propertyNames.Length; i++)
                propertySet.SetProperty(_propertyNames[i], textBoxes[i].Text.Trim());
        }

        /// <summary>
        /// Server plus instance takes precedence: the formatted server token followed by the
        /// version in parentheses, or by the not-versioned text when the version is blank. A server
        /// without an instance falls through to the database branch. For example, "C:\data\net.mdb"
        /// gives the MDB description followed by "(C:\data\net.mdb)", a ".udl" path gives the
        /// custom data source text, any other path gives the generic database text, and an empty
        /// path gives an empty string.
        /// </summary>
        private string DescribeConnection()
        {
            string database = connection_Database_TextBox.Text.Trim();
            string server = connection_Server_TextBox.Text.Trim();
            string instance = connection_Instance_TextBox.Text.Trim();
            string version = connection_Version_TextBox.Text.Trim();

            if (server.Length > 0 && instance.Length > 0)
                return _resUtils.ReplaceMacros("$(0) ($(1))", _schematicUtils.FormatServerPropertiesToken(server, instance, database),
                    version.Length > 0 ? version : Properties.Resources.Connection_NotVersioned);

            if (database.Length == 0) return string.Empty;

            string kind = Properties.Resources.item_Database;
            if (database.EndsWith(".mdb", StringComparison.OrdinalIgnoreCase)) kind = Properties.Resources.GxFilterFileType_MDB_Description;
            else if (database.EndsWith(".udl", StringComparison.OrdinalIgnoreCase)) kind = Properties.Resources.ConnectionName_CustomDataSource;
            return _resUtils.ReplaceMacros("$(0) ($(1))", kind, database);
        }

        /// <summary>
        /// OK and Cancel show in create mode, or in edit mode only while edits are pending. OK is
        /// enabled when at least one property box is non-blank, the name is non-empty and, in
        /// create mode, no other data source in the dataset has that name.
        /// </summary>
        private void EnableOK()
        {
            bool hasConnection = false;
            foreach (TextBox textBox in PropertyTextBoxes)
                if (textBox.Text.Trim().Length > 0) hasConnection = true;

            ok_Button.Visible = !_isCreated || _isPending;
            cancel_Button.Visible = ok_Button.Visible;
            ok_Button.Enabled = hasConnection && _dataSourceName.Length > 0 && !IsExistingName(_dataSourceName);
        }

        /// <summary>
        /// Always false in edit mode, where the name is the data source's own and cannot be
        /// changed.
        /// </summary>
        private bool IsExistingName(string name)
        {
            if (_isCreated) return false;
            ISchematicDataSourceContainer dataSources = _schematicDataset as ISchematicDataSourceContainer;
            return dataSources != null && dataSources.GetSchematicDataSource(name) != null;
        }

        // the name of the node the data source belongs under: its Server node or the Data Sources folder
        private string GetParentName()
        {
            // Needs a non-null _dataSource, which only edit mode provides; an empty server token
            // places the item under the Data Sources folder.
            string serverPropertiesToken = _schematicUtils.GetServerPropertiesToken(_dataSource.SchematicConnection);
            return serverPropertiesToken.Length > 0 ? serverPropertiesToken : Properties.Resources.item_DataSource_plural;
        }

        /// <summary>
        /// Reads the connection's property set, overwrites it from the boxes and assigns it back.
        /// On failure it shows the error and returns before touching the tree; the finally block
        /// refreshes the buttons either way.
        /// </summary>
        private void ApplyConnectionProperties()
        {
            try
            {
                ISchematicConnectionEdit connectionEdit = (ISchematicConnectionEdit)_dataSource.SchematicConnection;
                IPropertySet propertySet = connectionEdit.ConnectionProperties;
                WriteConnectionProperties(propertySet);
                // Assigning the set back is what hands the changed values to the connection.
                connectionEdit.ConnectionProperties = propertySet;

                _isPending = false;
                HasChanged = true;
                // The dataset is marked changed too, so the edit counts as unsaved at the dataset
                // level.
                if (_schematicDataset != null) _schematicDataset.HasChanged = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, _dataSourceName,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            finally
            {
                EnableOK();
            }

            // Reached only after a successful apply, because the catch block returns first.
            _dataSourcePvItem.Update();
            UpdateOptionalItems();

            TreeNode parentNode = (_dataSourcePvItem.TreeNode != null) ? _dataSourcePvItem.TreeNode.Parent : null;
            ProjectViewItem parentPvItem = (parentNode != null) ? parentNode.Tag as ProjectViewItem : null;
            ListViewGroup group = (_dataSourcePvItem.ListViewItem != null) ? _dataSourcePvItem.ListViewItem.Group : null;
            string newParentName = GetParentName();
            // For example, an item under the Data Sources folder that now has a non-empty server
            // token gets a different parent name and raises the event. A mismatched list group
            // also raises it even when the tree parent matches. No event is raised when the parent
            // node carries no ProjectViewItem.
            if (parentPvItem != null && (parentNode.Name != newParentName || (group != null && group.Name != newParentName)))
                FireOnParentChangedEvent(new OnParentChangedEventArgs(parentPvItem, _dataSourcePvItem, newParentName));
        }

        /// <summary>
        /// Applies to edit mode only. Picks the large image by the tree node's image key and copies
        /// the node's colour to the label.
        /// </summary>
        private void UpdateOptionalItems()
        {
            if (_dataSourcePvItem == null || _dataSourcePvItem.TreeNode == null) return;

            if (ItemPictureBox != null && LargeImageList != null && ItemPictureBox.Visible)
            {
                Image image = LargeImageList.Images[_dataSourcePvItem.TreeNode.ImageKey];
                if (image != null)
                {
                    ItemPictureBox.Image = image;
                    // In a right-to-left layout the image is mirrored horizontally after it is
                    // assigned.
                    if (RightToLeft == RightToLeft.Yes) image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
            }
            if (ItemLabel != null && ItemLabel.Visible)
                ItemLabel.ForeColor = _dataSourcePvItem.TreeNode.ForeColor;
        }

        // a file geodatabase is a folder: a file chosen in it stands for the folder
        private static string GetDatabasePath(string fileName)
        {
            // For example, "C:\data\net.gdb\a00000001.gdbtable" gives "C:\data\net.gdb", while
            // "C:\data\net.mdb" is returned unchanged. A root path has no folder, so the file name
            // is returned.
            string folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder) && folder.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase)) return folder;
            return fileName;
        }

        #endregion

        #region Contol Events

        /// <summary>
        /// Name edits count only in create mode; the trimmed name drives both OK and the clash
        /// check.
        /// </summary>
        private void dataSource_Name_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents || _isCreated) return;

            _dataSourceName = dataSource_Name_TextBox.Text.Trim();
            EnableOK();
            HasChanged = true;
        }

        /// <summary>
        /// In edit mode a change only marks the edits as pending, which shows OK and Cancel. In
        /// create mode it counts as an unsaved change.
        /// </summary>
        private void connection_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents) return;

            connection_Description_TextBox.Text = DescribeConnection();
            if (_isCreated) _isPending = true;
            else HasChanged = true;
            EnableOK();
        }

        /// <summary>
        /// The filter index is 1-based and follows the filter order: MDB, UDL, then all files,
        /// chosen from the current database extension.
        /// </summary>
        private void connection_Browse_Button_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = string.Join("|", new string[] {
                    Properties.Resources.FileDialog_Filter_MDB, Properties.Resources.FileDialog_Filter_UDL, Properties.Resources.FileDialog_Filter_ALL });
                string database = connection_Database_TextBox.Text.Trim();
                if (database.EndsWith(".mdb", StringComparison.OrdinalIgnoreCase)) fileDialog.FilterIndex = 1;
                else if (database.EndsWith(".udl", StringComparison.OrdinalIgnoreCase)) fileDialog.FilterIndex = 2;
                else fileDialog.FilterIndex = 3;

                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                    connection_Database_TextBox.Text = GetDatabasePath(fileDialog.FileName);
            }
        }

        /// <summary>
        /// In edit mode OK applies the boxes. In create mode it disables itself first, so a Return
        /// press in ProcessCmdKey cannot click it again while creation runs.
        /// </summary>
        private void ok_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated)
            {
                ApplyConnectionProperties();
                return;
            }

            ok_Button.Enabled = false;
            try
            {
                IPropertySet propertySet = new PropertySetClass();
                WriteConnectionProperties(propertySet);
                _dataSource = ((ISchematicDataSourceContainer)_schematicDataset).CreateSchematicDataSource(_dataSourceName, propertySet);
            }
            catch (Exception ex)
            {
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingObject_Message, _dataSourceName,
                    Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _dataSource = null;
            }
            finally
            {
                // Success switches to edit mode, hides the buttons and raises OnCreate. On failure
                // OK is re-enabled through EnableOK so the user can retry.
                _isCreated = _dataSource != null;
                if (_isCreated)
                {
                    dataSource_Name_TextBox.ReadOnly = true;
                    ok_Button.Visible = false;
                    cancel_Button.Visible = false;
                    FireOnCreateEvent(new OnCreateEventArgs(_dataSource));
                }
                else
                {
                    EnableOK();
                }
            }
        }

        /// <summary>
        /// Keys are handled only while OK is visible. Return clicks OK only if it is enabled;
        /// Escape always clicks Cancel, whose visibility follows OK's. Other keys get the default
        /// handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (ok_Button.Visible)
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

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null check and
        /// the call cannot cause a null dereference.
        /// </summary>
        protected virtual void FireOnCreateEvent(OnCreateEventArgs e)
        {
            EventHandler<OnCreateEventArgs> onCreateEvent = OnCreate;
            if (onCreateEvent != null) onCreateEvent(this, e);
        }

        #endregion

        #region Parent Changed Event

        // hides Control.OnParentChanged(EventArgs)
        public new event EventHandler<OnParentChangedEventArgs> OnParentChanged;

        protected virtual void FireOnParentChangedEvent(OnParentChangedEventArgs e)
        {
            EventHandler<OnParentChangedEventArgs> onParentChangedEvent = OnParentChanged;
            if (onParentChangedEvent != null) onParentChangedEvent(this, e);
        }

        #endregion

        #region Cancel Event

        public event EventHandler OnCancel;

        /// <summary>
        /// _canceled is set before the handlers run, so a Leave caused by the host's reaction
        /// doesn't prompt again.
        /// </summary>
        protected virtual void FireOnCancelEvent()
        {
            _canceled = true;
            EventHandler onCancelEvent = OnCancel;
            if (onCancelEvent != null) onCancelEvent(this, new EventArgs());
        }

        /// <summary>
        /// In create mode Cancel discards the new item. In edit mode it reloads the stored values,
        /// which clears the pending flag and hides the buttons again.
        /// </summary>
        private void cancel_Button_Click(object sender, System.EventArgs e)
        {
            if (!_isCreated)
            {
                FireOnCancelEvent();
                return;
            }

            // drop the edited connection properties of an existing data source
            ReadConnectionProperties();
            EnableOK();
        }

        /// <summary>
        /// Does nothing for created items, after a cancel, or once disposed. An unchanged new item
        /// is discarded without asking.
        /// </summary>
        private void EditDataSource_Leave(object sender, EventArgs e)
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
                    Properties.Resources.item_DataSource_singular.ToLower(CultureInfo.CurrentUICulture), _dataSourceName);
                buttons = MessageBoxButtons.YesNoCancel;
            }
            else
            {
                question = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCancel,
                    Properties.Resources.item_DataSource_singular.ToLower(CultureInfo.CurrentUICulture));
                buttons = MessageBoxButtons.YesNo;
            }

            // With OK enabled: Yes creates, No discards and Cancel stays. With OK disabled: Yes
            // discards and No stays.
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
            // Reached when the user chose to stay, so focus returns to the control.
            Focus();
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Suffixes start at 1 because of the pre-increment: "X", then "X1", "X2" and so on until
        /// the container has no data source with that name. Without a container the base name is
        /// returned as is.
        /// </summary>
        private string UnusedName(string baseName)
        {
            ISchematicDataSourceContainer dataSources = _schematicDataset as ISchematicDataSourceContainer;
            if (dataSources == null) return baseName;

            string newName = baseName;
            int index = 0;
            while (dataSources.GetSchematicDataSource(newName) != null) newName = baseName + Convert.ToString(++index);
            return newName;
        }

        // the SchematicDataset of the project view's root node
        private static ISchematicDataset GetSchematicDataset(TreeNode node)
        {
            // Walks up to the root; returns null unless the root's tag is a ProjectViewItem
            // holding an ISchematicDataset.
            if (node == null) return null;
            while (node.Parent != null) node = node.Parent;
            ProjectViewItem pvItem = node.Tag as ProjectViewItem;
            return (pvItem != null) ? pvItem.SchematicObject as ISchematicDataset : null;
        }

        #endregion

        /// <summary>
        /// References to the schematic objects and the host's controls are dropped along with the
        /// designer components, and only when components exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                ItemPictureBox = null;
                ItemLabel = null;
                LargeImageList = null;
                _schematicDataset = null;
                _dataSourcePvItem = null;
                _dataSource = null;
                _resUtils = null;
                _schematicUtils = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
