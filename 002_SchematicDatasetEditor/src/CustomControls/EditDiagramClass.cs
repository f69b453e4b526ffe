/*
 * Creates a new schematic diagram class or edits an existing one, inside a user control.
 * InvokeEdit reads a project item: a schematic dataset item puts the control in create mode, and a
 * diagram class item puts it in edit mode. It then fills the name box, the layout and default node
 * combos, the builder radio buttons and the query text. In edit mode each change is written
 * straight to the diagram class. In create mode the choices are held in proxy fields until the OK
 * button builds the class and raises OnCreate. While controls are loaded programmatically,
 * _ignoreEvents stops handlers from writing back. FireOnChangeEvent raises OnChange only once
 * until HasChanged is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Localization;
using SchematicDatasetEditor.Dialogs;

namespace SchematicDatasetEditor.CustomControls
{
    public partial class EditDiagramClass : UserControl
    {
        #region Expose Inner Controls

        /// <summary>
        /// Optional label supplied by the host; when an existing class is renamed, its Text is
        /// updated along with the tree node and the list item.
        /// </summary>
        public Label ItemLabel { get; set; }

        #endregion

        #region OnCreate Event Args

        /// <summary>
        /// Raised through OnCreate once the OK button has created the class; ParentNode is the tree
        /// node that InvokeEdit recorded as the class's parent.
        /// </summary>
        public class OnCreateEventArgs : EventArgs
        {
            private ISchematicDiagramClass _newDiagramClass;
            private TreeNode _parentNode;

            public OnCreateEventArgs(ISchematicDiagramClass newDiagramClass, TreeNode parentNode)
            {
                _newDiagramClass = newDiagramClass;
                _parentNode = parentNode;
            }

            ~OnCreateEventArgs()
            {
                _newDiagramClass = null;
                _parentNode = null;
            }

            public ISchematicDiagramClass NewDiagramClass { get { return _newDiagramClass; } }

            public TreeNode ParentNode { get { return _parentNode; } }
        }

        #endregion

        #region Class Data Members

        private ISchematicDataset _schematicDataset;
        /// <summary>
        /// Set only when editing an existing class. Its tree node and list item are renamed with
        /// the class, and editQuery_Button_Click needs it to be non-null.
        /// </summary>
        private ProjectViewItem _diagramClassPvItem;
        private ISchematicDiagramClass _diagramClass;
        /// <summary>
        /// Default node class from the selected combo item's Tag, or null for the None entry; in
        /// create mode it is copied onto the class when OK is clicked.
        /// </summary>
        private ISchematicElementClass _defaultNodeClass;
        /// <summary>
        /// Current accepted class name; it is never null, so EnableOK can call Trim on it.
        /// IsExistingName never treats a name equal to this one as a clash.
        /// </summary>
        private string _diagramClassName = string.Empty;
        /// <summary>
        /// Dataset node when invoked on a dataset item; the parent of the class node when invoked
        /// on a diagram class item.
        /// </summary>
        private TreeNode _parentNode;
        /// <summary>
        /// Algorithm taken from the selected layout item's Tag, or null for None. It is updated
        /// even while loading, because the selection handler assigns it before it checks
        /// _ignoreEvents.
        /// </summary>
        private ISchematicAlgorithm _schematicAlgorithmProxy;
        /// <summary>
        /// In edit mode this is the class's own builder. In create mode it is the standard builder
        /// found by LoadBuilders, or a fresh instance created from the chosen class ID.
        /// </summary>
        private ISchematicBuilder _schematicBuilderProxy;
        /// <summary>
        /// Class ID of the selected builder, taken from a radio button's Tag or from an Other combo
        /// item's Tag; while it is null the builder properties button stays hidden.
        /// </summary>
        private UID _schematicBuilderUID;
        private ResourceUtilities _resUtils;
        private SchematicUtilities _schematicUtils;
        /// <summary>
        /// True whenever a diagram class exists, either in edit mode or after a successful OK. It
        /// decides whether handlers write to _diagramClass or only update proxies.
        /// </summary>
        private bool _isCreated;
        /// <summary>
        /// Set by NewDiagramClass when it created a class, and cleared at the end of InvokeEdit.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// True while the code fills controls, so that SelectedIndexChanged and TextChanged
        /// handlers neither modify the class nor raise OnChange.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// Set by FireOnCancelEvent so that a later Leave does not ask again; InvokeEdit clears it.
        /// </summary>
        private bool _canceled;
        private bool _dockRightOrLeft;
        /// <summary>
        /// Names of the dataset's other diagram classes, with the edited class left out;
        /// IsExistingName matches against them case-insensitively.
        /// </summary>
        private IList<string> _existingNames;

        #endregion

        #region Constructors

        public EditDiagramClass()
        {
            InitializeComponent();
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDiagramClass)));
            _resUtils.LoadResourceStrings(this, standardToolTip, titleToolTip);
            if (_dockRightOrLeft) _resUtils.DockRightOrLeft(this);
            // In a right-to-left layout the button images are mirrored; RotateFlip changes the
            // Image objects themselves.
            if (RightToLeft == RightToLeft.Yes)
            {
                diagramClass_Layout_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                builder_Properties_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                editQuery_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            Leave += new EventHandler(EditDiagramClass_Leave);
            // The three built-in builder buttons share one handler. The Other button is wired in
            // the designer to its own handler, which routes into the Other combo logic.
            builder_RadioButton_Standard.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            builder_RadioButton_NetworkDataset.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            builder_RadioButton_XML.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
            // The hover handlers set titleToolTip's title from the radio button text, passed
            // through RemoveSpecialCharacters; LoadBuilders prefixes these texts with '&'.
            builder_RadioButton_Standard.MouseHover += new EventHandler(builder_RadioButton_Standard_MouseHover);
            builder_RadioButton_NetworkDataset.MouseHover += new EventHandler(builder_RadioButton_NetworkDataset_MouseHover);
            builder_RadioButton_XML.MouseHover += new EventHandler(builder_RadioButton_XML_MouseHover);
            builder_RadioButton_Other.MouseHover += new EventHandler(builder_RadioButton_Other_MouseHover);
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
                // Setting true docks the control at once, creating ResourceUtilities if needed;
                // setting false leaves the current Dock unchanged.
                _dockRightOrLeft = value;
                if (_dockRightOrLeft)
                {
                    if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDiagramClass)));
                    _resUtils.DockRightOrLeft(this);
                }
            }
        }

        /// <summary>
        /// Maps onto Enabled, so a read-only control also disables every child control.
        /// </summary>
        public bool IsReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        #endregion

        #region Public Methods

        public void InvokeEdit(ProjectViewItem pvItem)
        {
            try
            {
                // Raised before any control is filled and lowered in the finally block; handlers
                // that fire during loading therefore only update proxy fields.
                _ignoreEvents = true;
                SuspendLayout();
                if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDiagramClass)));
                if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();
                // This runs inside the try block, so the exception is not passed to the caller:
                // the catch shows it in a message box and the finally block still resets the UI.
                if (pvItem == null) throw new ArgumentNullException("pvItem");

                switch (pvItem.ItemType)
                {
                    // Dataset item means create mode: no class exists yet, and the dataset's own
                    // tree node becomes the parent for OnCreate.
                    case ItemType.SchematicDataset:
                        _diagramClassPvItem = null;
                        _diagramClass = null;
                        _schematicDataset = pvItem.SchematicObject as ISchematicDataset;
                        _parentNode = pvItem.TreeNode;
                        break;
                    // Diagram class item means edit mode. If SchematicObject is not a diagram
                    // class, the dataset stays null and the check below throws.
                    case ItemType.DiagramClass:
                        _diagramClassPvItem = pvItem;
                        _diagramClass = pvItem.SchematicObject as ISchematicDiagramClass;
                        if (_diagramClass != null) _schematicDataset = _diagramClass.SchematicDataset;
                        else _schematicDataset = null;
                        _parentNode = pvItem.TreeNode.Parent;
                        break;
                    default:
                        throw new ArgumentException("A SchematicDataset or DiagramClass ProjectViewItem is expected.");
                }

                if (_schematicDataset == null) throw new ArgumentException("InvokeEdit() requires a SchematicDataset.");

                _isCreated = _diagramClass != null;
                if (_isCreated)
                {
                    _diagramClassName = _diagramClass.Name;
                    query_TextBox.Text = _diagramClass.QueryString;
                }
                else
                {
                    // New classes start with an unused default name, the base name or the base
                    // followed by 1, 2 and so on; see UnusedName.
                    _diagramClassName = UnusedName(Properties.Resources.NewDefaultName_DiagramClass);
                    query_TextBox.Text = _resUtils.GetString(query_TextBox.Name + ".Text");
                }
                diagramClass_Name_TextBox.Text = _diagramClassName;

                // These loaders read _isCreated and _diagramClass, so they must run after both are
                // set; LoadBuilders also sets _schematicBuilderUID by checking a radio button.
                LoadExistingNames();
                LoadAlgorithms();
                LoadNodeElementClasses();
                LoadBuilders();

                diagramClass_AlwaysLoadDiagrams_CheckBox.Checked = _isCreated ? _diagramClass.AlwaysLoadDiagrams : false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditDiagramClass.InvokeEdit()",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // The finally block runs even after a failure. OK and Cancel appear only in create
                // mode, and the query can be edited only on an existing class.
                ok_Button.Visible = !_isCreated;
                cancel_Button.Visible = !_isCreated;
                editQuery_Button.Enabled = _isCreated;
                query_TextBox.Enabled = _isCreated;
                EnableNonPersistedEditing();
                EnableAlgorithmPropertyEdit();
                EnableBuilderPropertyEdit();
                EnableOK();
                ResumeLayout();
                _isNew = false;
                _ignoreEvents = false;
                _canceled = false;
                // HasChanged is cleared only after loading, so the user's first real edit raises
                // OnChange.
                HasChanged = false;
                if (_isCreated)
                {
                    // IsQueried with true may switch the class's query evaluation mode; if the
                    // mode differs afterwards, OnChange is raised, and it fires because
                    // _ignoreEvents and HasChanged are both false here.
                    esriSchematicExternalQueryEvaluationMode previousQueryEvalMode = _diagramClass.ExternalQueryEvaluationMode;
                    //This call ensures that any query checks are done prior to an OnChange event triggering a CheckOut.
                    _schematicUtils.IsQueried(_diagramClass, true);
                    if (previousQueryEvalMode != _diagramClass.ExternalQueryEvaluationMode) FireOnChangeEvent();
                }
                // In create mode the name is selected and focused so the user can type over the
                // default at once.
                if (!_isCreated || (_isNew && diagramClass_Name_TextBox.CanFocus))
                {
                    diagramClass_Name_TextBox.SelectAll();
                    diagramClass_Name_TextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Fills the default node combo with None plus only the node-type classes among the
        /// associated element classes; in create mode only None is listed.
        /// </summary>
        public void LoadNodeElementClasses()
        {
            diagramClass_DefaultNodeClass_ImageComboBox.Items.Clear();
            diagramClass_DefaultNodeClass_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));
            if (_isCreated && _diagramClass.AssociatedSchematicElementClasses != null)
            {
                foreach (ISchematicElementClass elementClass in _schematicUtils.GetSchematicElementClasses(_diagramClass.AssociatedSchematicElementClasses))
                {
                    if (elementClass.SchematicElementType == esriSchematicElementType.esriSchematicNodeType)
                    {
                        diagramClass_DefaultNodeClass_ImageComboBox.Add(CreateImageComboItem(elementClass));
                    }
                }
            }

            // The combo is sorted, so the current default is found by its exact text and None is
            // located by text, not assumed to be at index 0.
            int itemIndex = -1;
            if (_isCreated && _diagramClass.DefaultSchematicNodeClass != null)
            {
                itemIndex = diagramClass_DefaultNodeClass_ImageComboBox.FindStringExact(_diagramClass.DefaultSchematicNodeClass.Name);
            }
            if (itemIndex >= 0)
            {
                diagramClass_DefaultNodeClass_ImageComboBox.SelectedIndex = itemIndex;
            }
            else
            {
                diagramClass_DefaultNodeClass_ImageComboBox.SelectedIndex =
                    diagramClass_DefaultNodeClass_ImageComboBox.FindStringExact(Properties.Resources.item_None);
            }

            // The combo is enabled only when at least one node class is listed besides None.
            bool enable = diagramClass_DefaultNodeClass_ImageComboBox.Items.Count > 1;
            diagramClass_DefaultNodeClass_ImageComboBox.Enabled = enable;
        }

        #endregion

        #region Member Helpers

        /// <summary>
        /// Locks the fields that can no longer change once the class exists: the name box becomes
        /// read-only and the builder choice is restricted.
        /// </summary>
        public void EnableNonPersistedEditing()
        {
            if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();
            diagramClass_Name_TextBox.ReadOnly = _isCreated;
            EnableBuilderChange();
            EnableAlgorithmPropertyEdit();
        }

        /// <summary>
        /// In create mode every built-in builder is offered, and Other only when the combo has
        /// entries. In edit mode only the currently checked option stays enabled, so the builder is
        /// shown but cannot be switched.
        /// </summary>
        private void EnableBuilderChange()
        {
            if (!_isCreated)
            {
                builder_RadioButton_Standard.Enabled = true;
                builder_RadioButton_NetworkDataset.Enabled = true;
                builder_RadioButton_XML.Enabled = true;
                builder_RadioButton_Other.Enabled = (builder_Other_ImageComboBox.Items.Count > 0);
                builder_Other_ImageComboBox.Enabled = (builder_Other_ImageComboBox.Items.Count > 0);
            }
            else
            {
                builder_RadioButton_Standard.Enabled = (builder_RadioButton_Standard.Checked);
                builder_RadioButton_NetworkDataset.Enabled = (builder_RadioButton_NetworkDataset.Checked);
                builder_RadioButton_XML.Enabled = (builder_RadioButton_XML.Checked);
                builder_RadioButton_Other.Enabled = (builder_RadioButton_Other.Checked);
                builder_Other_ImageComboBox.Enabled = (builder_RadioButton_Other.Checked && builder_Other_ImageComboBox.SelectedIndex < 0);
            }
        }

        /// <summary>
        /// The button is shown when the chosen algorithm has editable properties, and enabled only
        /// for an existing class that IsNewClass does not report as new.
        /// </summary>
        private void EnableAlgorithmPropertyEdit()
        {
            bool visible = _schematicUtils.CanEditProperties(_schematicAlgorithmProxy);
            diagramClass_Layout_Button.Visible = visible;

            if (_diagramClass != null)
            {
                if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();
                diagramClass_Layout_Button.Enabled = !_schematicUtils.IsNewClass(_diagramClass);
            }
            else
            {
                diagramClass_Layout_Button.Enabled = false;
            }

            // When the button is hidden the layout combo spans both columns and fills the gap.
            int columnSpan = (visible == true ? 1 : 2);
            diagramClass_TableLayoutPanel.SetColumnSpan(diagramClass_Layout_ImageComboBox, columnSpan);
        }

        /// <summary>
        /// Fills the layout combo with None plus every registered algorithm, each kept in the
        /// item's Tag. The stored algorithm is matched by its exact Label; when there is no match,
        /// None is selected.
        /// </summary>
        private void LoadAlgorithms()
        {
            diagramClass_Layout_ImageComboBox.Items.Clear();
            diagramClass_Layout_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));
            foreach (ISchematicAlgorithm algorithm in _schematicUtils.AllRegisteredAlgorithms())
            {
                diagramClass_Layout_ImageComboBox.Add(new ImageComboItem(algorithm.Label, algorithm));
            }

            int itemIndex = -1;
            if (_isCreated && _diagramClass.SchematicAlgorithm != null)
            {
                itemIndex = diagramClass_Layout_ImageComboBox.FindStringExact(_diagramClass.SchematicAlgorithm.Label);
            }
            if (itemIndex >= 0)
            {
                diagramClass_Layout_ImageComboBox.SelectedIndex = itemIndex;
            }
            else
            {
                diagramClass_Layout_ImageComboBox.SelectedIndex =
                    diagramClass_Layout_ImageComboBox.FindStringExact(Properties.Resources.item_None);
            }
        }

        /// <summary>
        /// Clears every builder choice, then walks the registered builders. The standard, network
        /// dataset and XML builders get their radio button text ("&amp;" plus the name) and their
        /// class ID in Tag; any other builder goes into the Other combo.
        /// </summary>
        private void LoadBuilders()
        {
            builder_RadioButton_Standard.Checked = false;
            builder_RadioButton_NetworkDataset.Checked = false;
            builder_RadioButton_XML.Checked = false;
            builder_RadioButton_Other.Checked = false;
            builder_Other_ImageComboBox.Items.Clear();
            _schematicBuilderUID = null;

            RadioButton currentRadioButton = null;

            if (_isCreated)
            {
                _schematicBuilderProxy = _diagramClass.SchematicBuilder;
            }
            else
            {
                _schematicBuilderProxy = null;
            }

            foreach (ISchematicBuilder pBuilder in _schematicUtils.GetCategoryObjects(CategoryID.CATID_SchematicBuilders))
            {
                if (_schematicUtils.IsSchematicBuilderType(pBuilder, SchematicBuilderClassID.CLSID_SchematicStandardBuilder))
                {
                    // In create mode the standard builder becomes the proxy, and its radio button
                    // is always chosen.
                    if (!_isCreated) _schematicBuilderProxy = pBuilder;
                    builder_RadioButton_Standard.Text = "&" + _schematicUtils.GetBuilderName(pBuilder);
                    builder_RadioButton_Standard.Tag = _schematicUtils.GetBuilderClassID(pBuilder);
                    if (!_isCreated || ((currentRadioButton == null) && (_schematicUtils.IsSchematicBuilderType(_schematicBuilderProxy,
                        SchematicBuilderClassID.CLSID_SchematicStandardBuilder))))
                    {
                        currentRadioButton = builder_RadioButton_Standard;
                    }
                }
                else if (_schematicUtils.IsSchematicBuilderType(pBuilder, SchematicBuilderClassID.CLSID_SchematicNetworkDatasetBuilder))
                {
                    builder_RadioButton_NetworkDataset.Text = "&" + _schematicUtils.GetBuilderName(pBuilder);
                    builder_RadioButton_NetworkDataset.Tag = _schematicUtils.GetBuilderClassID(pBuilder);
                    // In edit mode the radio button that matches the class's builder type is
                    // chosen, and only the first match is kept.
                    if ((currentRadioButton == null) && (_schematicUtils.IsSchematicBuilderType(_schematicBuilderProxy, 
                        SchematicBuilderClassID.CLSID_SchematicNetworkDatasetBuilder)))
                    {
                        currentRadioButton = builder_RadioButton_NetworkDataset;
                    }
                }
                else if (_schematicUtils.IsSchematicBuilderType(pBuilder, SchematicBuilderClassID.CLSID_SchematicXmlBuilder))
                {
                    builder_RadioButton_XML.Text = "&" + _schematicUtils.GetBuilderName(pBuilder);
                    builder_RadioButton_XML.Tag = _schematicUtils.GetBuilderClassID(pBuilder);
                    if ((currentRadioButton == null) && (_schematicUtils.IsSchematicBuilderType(_schematicBuilderProxy, 
                        SchematicBuilderClassID.CLSID_SchematicXmlBuilder)))
                    {
                        currentRadioButton = builder_RadioButton_XML;
                    }
                }
                else builder_Other_ImageComboBox.Add(CreateImageComboItem(pBuilder));
            }

            if (builder_Other_ImageComboBox.Items.Count > 0)
            {
                // Create mode preselects the first sorted Other entry. Selecting it runs the combo
                // handler, which checks the Other button until the chosen radio button is checked
                // below. Edit mode looks the builder up by name and picks Other only when it is
                // found.
                int itemIndex = _isCreated ? -1 : 0;

                if ((_isCreated) && (currentRadioButton == null))
                {
                    string builderName = _schematicUtils.GetBuilderName(_schematicBuilderProxy);
                    itemIndex = builder_Other_ImageComboBox.FindStringExact(builderName);
                    if (itemIndex >= 0) currentRadioButton = builder_RadioButton_Other;
                }
                builder_Other_ImageComboBox.SelectedIndex = itemIndex;

            }

            // In edit mode, a builder that matches nothing falls back to the Other button, whose
            // combo then has no selection.
            if ((_isCreated) && (currentRadioButton == null)) currentRadioButton = builder_RadioButton_Other;

            // Checking the button fires CheckedChanged, which copies the button's Tag into
            // _schematicBuilderUID. SetNewBuilderProperties then returns early because
            // _ignoreEvents is still set.
            if (currentRadioButton != null) currentRadioButton.Checked = true;

            EnableBuilderChange();
        }

        /// <summary>
        /// The selection handler reads the class back from the item's Tag as an element class; the
        /// ProjectViewItem wrapper is built from the class.
        /// </summary>
        private ImageComboItem CreateImageComboItem(ISchematicObjectClass objectClass)
        {
            ProjectViewItem pvItem = new ProjectViewItem(new ListViewItem(objectClass.Name), objectClass);
            return new ImageComboItem(objectClass.Name, pvItem, objectClass);
        }

        /// <summary>
        /// Uses the "SchematicBuilder" key of smallImageList as the image. The class ID is what
        /// builder_Other_ImageComboBox_SelectedIndexChanged reads back as the UID.
        /// </summary>
        private ImageComboItem CreateImageComboItem(ISchematicBuilder pBuilder)
        {
            return new ImageComboItem(_schematicUtils.GetBuilderName(pBuilder), "SchematicBuilder", _schematicUtils.GetBuilderClassID(pBuilder));
        }

        /// <summary>
        /// The edited class is left out by an exact, case-sensitive name comparison, so keeping its
        /// own name never counts as a clash.
        /// </summary>
        private void LoadExistingNames()
        {
            IList<ISchematicDiagramClass> diagramClasses = _schematicUtils.GetSchematicDiagramClasses(_schematicDataset);

            _existingNames = new List<string>();
            foreach (ISchematicDiagramClass diagramClass in diagramClasses)
            {
                if (!_isCreated || diagramClass.Name != _diagramClass.Name) _existingNames.Add(diagramClass.Name);
            }
        }

        /// <summary>
        /// Returns a variant of name that clashes with no other class. Each pass replaces differing
        /// characters with '_' up to the length difference from knownNonExistingName, then the last
        /// character, then appends '_'. Example: with "Diagram2" taken and the current name
        /// "Diagram", typing "Diagram2" finds no difference in the first 7 characters, so the last
        /// character is replaced, giving "Diagram_".
        /// </summary>
        private string ValidatedExistingName(string name, string knownNonExistingName)
        {
            if (!IsExistingName(name)) return name;

            string newName = name;
            while (IsExistingName(newName))
            {
                string oldName = newName;
                int extra = Math.Abs(newName.Length - knownNonExistingName.Length);
                int changeCount = 0;

                for (int i = 0; i < newName.Length; i++)
                {
                    if ((i < knownNonExistingName.Length) && (newName.Substring(i, 1) != knownNonExistingName.Substring(i, 1)))
                    {
                        oldName = oldName.Remove(i, 1).Insert(i, "_");
                        changeCount++;
                    }
                    // When the lengths are equal, extra is 0, so the loop stops at the first
                    // position whose character matches.
                    if (changeCount == extra) break;
                }
                if (newName == oldName)
                {
                    int insert = oldName.Length - 1;
                    oldName = oldName.Remove(insert, 1).Insert(insert, "_");
                }
                // Reached when the last character was already '_', so appending guarantees
                // progress on every pass.
                if (newName == oldName) oldName += "_";

                newName = oldName;
            }

            return newName;
        }

        /// <summary>
        /// Empty input and the current accepted name never count as existing; otherwise the name is
        /// compared against every other class name, ignoring case.
        /// </summary>
        private bool IsExistingName(string name)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(_diagramClassName) ||
                _diagramClassName.Equals(name, StringComparison.OrdinalIgnoreCase)) return false;
            if (_existingNames == null || _existingNames.Count == 0) return false;
            foreach (string existing in _existingNames)
            {
                if (name.Equals(existing, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        private bool IsValidTableName(string name)
        {
            return name == ValidatedTableName(name);
        }

        /// <summary>
        /// Validates the name with a FieldChecker bound to the dataset's workspace. In a remote
        /// database workspace, only the table part of a qualified name is checked, so the result
        /// may drop the database and owner parts. If any exception is thrown, the input is returned
        /// as given.
        /// </summary>
        private string ValidatedTableName(string name)
        {
            string tableName = name;
            string validatedName = name;

            try
            {
                IWorkspace workspace = null;
                if (_schematicDataset != null && _schematicDataset.SchematicWorkspace != null &&
                    _schematicDataset.SchematicWorkspace.Workspace != null)
                {
                    workspace = _schematicDataset.SchematicWorkspace.Workspace;
                }
                IFieldChecker fieldChecker = new FieldCheckerClass();
                if (workspace != null)
                {
                    fieldChecker.ValidateWorkspace = workspace;
                    if (workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                    {
                        string dbName, owner;
                        ((ISQLSyntax)workspace).ParseTableName(name, out dbName, out owner, out tableName);
                    }
                }
                fieldChecker.ValidateTableName(tableName, out validatedName);
            }
            catch
            {
            }

            return validatedName;
        }

        /// <summary>
        /// A null name counts as invalid; otherwise the name is invalid when validation would
        /// change it.
        /// </summary>
        private bool IsInvalidTableName(string name)
        {
            string validatedName = ValidatedTableName(name);
            return name == null || validatedName != name;
        }

        #endregion

        #region Contol Events

        private void diagramClass_Name_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents) return;

            TextBox textBox = (TextBox)sender;
            string diagramClassName = textBox.Text;

            // Automatic correction applies only to existing classes. A class that IsNewClass
            // reports as new has its table name validated, and a clash with another class is then
            // renamed.
            if (_isCreated && _schematicUtils.IsNewClass(_diagramClass) && IsInvalidTableName(textBox.Text))
            {
                diagramClassName = ValidatedTableName(textBox.Text);
            }
            if (_isCreated && IsExistingName(diagramClassName))
            {
                diagramClassName = ValidatedExistingName(diagramClassName, _diagramClassName);
            }

            if (diagramClassName != textBox.Text)
            {
                // Keeps the caret near the same spot after correction. Example: "Diagram2" with
                // the caret at 8 becomes "Diagram_", so the adjustment is 0 and the caret stays at
                // 8, clamped to the new length.
                int adjust = diagramClassName.Length - textBox.Text.Length;
                int start = textBox.SelectionStart + adjust;
                if (start > diagramClassName.Length) start = diagramClassName.Length;

                // The reentrant TextChanged returns at once because _ignoreEvents is set, and this
                // call also returns, so the name is not stored here.
                _ignoreEvents = true;
                textBox.Text = diagramClassName;
                textBox.SelectionStart = start;
                _ignoreEvents = false;
                return;
            }
            else
            {
                _diagramClassName = diagramClassName;

                if (!_ignoreEvents && _isCreated && _diagramClass.Name != _diagramClassName)
                {
                    // Edit mode renames the class immediately and mirrors the name into every
                    // place that shows it; create mode keeps only _diagramClassName, which is used
                    // on OK.
                    _diagramClass.Name = _diagramClassName;
                    if (_diagramClassPvItem.TreeNode != null) _diagramClassPvItem.TreeNode.Text = _diagramClass.Name;
                    if (_diagramClassPvItem.ListViewItem != null) _diagramClassPvItem.ListViewItem.Text = _diagramClass.Name;
                    if (ItemLabel != null) ItemLabel.Text = _diagramClass.Name;
                }
            }
            EnableOK();
            FireOnChangeEvent();
        }

        private void EnableOK()
        {
            // OK stays disabled while the name is empty or whitespace.
            ok_Button.Enabled = !(string.IsNullOrEmpty(_diagramClassName.Trim()));
        }

        /// <summary>
        /// Hides the button when no builder is chosen; otherwise shows it only if the builder in
        /// use, the class's own or the proxy, has editable properties.
        /// </summary>
        private void EnableBuilderPropertyEdit()
        {
            if (_schematicBuilderUID == null)
            {
                builder_Properties_Button.Visible = false;
                return;
            }

            if (_isCreated)
            {
                builder_Properties_Button.Visible = _schematicUtils.CanEditProperties(_diagramClass.SchematicBuilder);
            }
            else
            {
                builder_Properties_Button.Visible = _schematicUtils.CanEditProperties(_schematicBuilderProxy);
            }
        }

        private void diagramClass_Algorithm_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboItem item = diagramClass_Layout_ImageComboBox.SelectedItem as ImageComboItem;
            ISchematicAlgorithm oldSchematicAlgorithm = _schematicAlgorithmProxy;

            if (item != null) _schematicAlgorithmProxy = item.Tag as ISchematicAlgorithm;
            else _schematicAlgorithmProxy = null;

            bool areEqual = true;
            // In edit mode the algorithm is written to the class only when it differs by Label, or
            // when exactly one of the two is null.
            if (!_ignoreEvents && _isCreated)
            {
                areEqual = _diagramClass.SchematicAlgorithm != null && _schematicAlgorithmProxy != null;
                if (areEqual) areEqual = _diagramClass.SchematicAlgorithm.Label == _schematicAlgorithmProxy.Label;
                else areEqual = _diagramClass.SchematicAlgorithm == null && _schematicAlgorithmProxy == null;
                if (!areEqual) _diagramClass.SchematicAlgorithm = _schematicAlgorithmProxy;
            }

            // OnChange is raised only when the selection differs from the previous proxy, using
            // the same Label-or-null comparison.
            if (!_ignoreEvents && !HasChanged)
            {
                areEqual = oldSchematicAlgorithm != null && _schematicAlgorithmProxy != null;
                if (areEqual) areEqual = oldSchematicAlgorithm.Label == _schematicAlgorithmProxy.Label;
                else areEqual = oldSchematicAlgorithm == null && _schematicAlgorithmProxy == null;
                if (!areEqual) FireOnChangeEvent();
            }

            EnableAlgorithmPropertyEdit();
        }

        private void diagramClass_DefaultNode_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboItem item = diagramClass_DefaultNodeClass_ImageComboBox.SelectedItem as ImageComboItem;
            ISchematicElementClass oldElementClass = _defaultNodeClass;

            if (item != null) _defaultNodeClass = item.Tag as ISchematicElementClass;
            else _defaultNodeClass = null;

            // The class and the selection are compared by reference, and the class is written only
            // in edit mode when they differ.
            if (!_ignoreEvents && _isCreated && _diagramClass.DefaultSchematicNodeClass != _defaultNodeClass)
            {
                try
                {
                    _diagramClass.DefaultSchematicNodeClass = _defaultNodeClass;
                }
                catch (Exception ex)
                {
                    string message = Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message;
                    MessageBox.Show(this, message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // When the class rejects the assignment, the combo goes back to the class's
                    // current default, or to None. Setting SelectedIndex re-enters this handler,
                    // so this call returns without raising OnChange.
                    _defaultNodeClass = _diagramClass.DefaultSchematicNodeClass;
                    string className = _defaultNodeClass == null ? null : _defaultNodeClass.Name;
                    int itemIndex = diagramClass_DefaultNodeClass_ImageComboBox.FindStringExact(className);
                    if (itemIndex < 0)
                    {
                        itemIndex = diagramClass_DefaultNodeClass_ImageComboBox.FindStringExact(Properties.Resources.item_None);
                    }
                    if (itemIndex >= 0)
                    {
                        diagramClass_DefaultNodeClass_ImageComboBox.SelectedIndex = itemIndex;
                        return;
                    }
                }
            }

            if (oldElementClass != _defaultNodeClass) FireOnChangeEvent();
        }
        
        private void diagramClass_AlwaysLoadDiagrams_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is written to the class only in edit mode. OnChange is raised in both
            // modes; FireOnChangeEvent itself ignores it while loading.
            if (!_ignoreEvents && _isCreated && _diagramClass.AlwaysLoadDiagrams != diagramClass_AlwaysLoadDiagrams_CheckBox.Checked)
            {
                _diagramClass.AlwaysLoadDiagrams = diagramClass_AlwaysLoadDiagrams_CheckBox.Checked;                
            }

            FireOnChangeEvent();
        }

        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked;
        /// only the checked one updates the builder class ID.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;

            // Ignore the prior radio button's CheckedChanged event
            if (!radioButton.Checked) return;

            _schematicBuilderUID = radioButton.Tag as UID;
            SetNewBuilderProperties();

            FireOnChangeEvent();
        }

        private void builder_RadioButton_Other_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;

            // Ignore the prior radio button's CheckedChanged event
            if (!radioButton.Checked) return;
        
            // Now trigger the Other_IndexChanged event to do processing
            builder_Other_ImageComboBox_SelectedIndexChanged(builder_Other_ImageComboBox, null);
        }

        /// <summary>
        /// Checking Other here fires builder_RadioButton_Other_CheckedChanged when it was
        /// unchecked, which calls this handler again. The body then runs twice, and the outer pass
        /// sees the UID already updated.
        /// </summary>
        private void builder_Other_ImageComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            builder_RadioButton_Other.Checked = true;

            UID oldBuilderUID = _schematicBuilderUID;
            ImageComboItem item = builder_Other_ImageComboBox.SelectedItem as ImageComboItem;

            if (item != null) _schematicBuilderUID = item.Tag as UID;
            else _schematicBuilderUID = null;

            SetNewBuilderProperties();

            // OnChange is raised only when the class ID actually changed; two null IDs count as
            // equal.
            if (!_ignoreEvents && !HasChanged)
            {
                bool areEqual = oldBuilderUID != null && _schematicBuilderUID != null;
                if (areEqual) areEqual = oldBuilderUID.Compare(_schematicBuilderUID);
                else areEqual = oldBuilderUID == null && _schematicBuilderUID == null;
                if (!areEqual) FireOnChangeEvent();
            }        
        }

        /// <summary>
        /// Creates a fresh builder from the selected class ID. In edit mode it is assigned to the
        /// class; in create mode it becomes the proxy applied on OK. It does nothing while loading.
        /// </summary>
        private void SetNewBuilderProperties()
        {
            if (_ignoreEvents) return;

            if (_schematicBuilderUID == null)
            {
                builder_Properties_Button.Visible = false;
                return;
            }

            ISchematicBuilderProps pBuilderProps = Global.CreateObjectFromClassID(_schematicBuilderUID) as ISchematicBuilderProps;

            if (_isCreated)
            {
                _diagramClass.SchematicBuilder = pBuilderProps as ISchematicBuilder;
            }
            else
            {
                _schematicBuilderProxy = pBuilderProps as ISchematicBuilder;
            }

            EnableBuilderPropertyEdit();
        }

        /// <summary>
        /// For an existing, non-new class, every algorithm except Composite is given the class's
        /// name while its property page is open, and the name is removed afterwards. In create mode
        /// the proxy is edited directly.
        /// </summary>
        private void diagramClass_Layout_Button_Click(object sender, EventArgs e)
        {
            bool changed = false;
            if (_isCreated)
            {
                if (!_schematicUtils.IsNewClass(_diagramClass))
                {
                    // everything but the Composite layout needs an associated class for property editing.
                    if (_diagramClass.SchematicAlgorithm.Label != "Composite")
                    {
                        IDataset dataset = _diagramClass as IDataset;
                        if (dataset != null) _diagramClass.SchematicAlgorithm.SchematicDiagramClassName = dataset.FullName as ISchematicDiagramClassName;
                    }

                    // The control's window handle is passed as the owner window of the property
                    // editor.
                    changed = _schematicUtils.EditProperties(_diagramClass.SchematicAlgorithm, (int)Handle);

                    if (_diagramClass.SchematicAlgorithm.Label != "Composite")
                    {
                        _diagramClass.SchematicAlgorithm.SchematicDiagramClassName = null;
                    }
                }
            }
            else
            {
                changed = _schematicUtils.EditProperties(_schematicAlgorithmProxy, (int)Handle);
            }

            if (changed) FireOnChangeEvent();
        }

        /// <summary>
        /// Edits the builder the class actually uses in edit mode, or the proxy in create mode, and
        /// raises OnChange only if the editor reports a change.
        /// </summary>
        private void editProperties_Button_Click(object sender, System.EventArgs e)
        {
            bool changed = false;
            if (_isCreated)
            {
                changed = _schematicUtils.EditProperties(_diagramClass.SchematicBuilder, (int)Handle);
            }
            else
            {
                changed = _schematicUtils.EditProperties(_schematicBuilderProxy, (int)Handle);
            }

            if (!changed) return;
            FireOnChangeEvent();
        }

        private void builder_RadioButton_Standard_MouseHover(object sender, EventArgs e)
        {
            titleToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(builder_RadioButton_Standard.Text);
        }

        private void builder_RadioButton_NetworkDataset_MouseHover(object sender, EventArgs e)
        {
            titleToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(builder_RadioButton_NetworkDataset.Text);
        }

        private void builder_RadioButton_XML_MouseHover(object sender, System.EventArgs e)
        {
            titleToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(builder_RadioButton_XML.Text);
        }

        private void builder_RadioButton_Other_MouseHover(object sender, System.EventArgs e)
        {
            titleToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(builder_RadioButton_Other.Text);
        }

        private void editQuery_Button_Click(object sender, EventArgs e)
        {
            // Queries can be edited only on an existing class opened from a diagram class item.
            if (!_isCreated || _schematicDataset == null || _diagramClassPvItem == null) return;

            using (QueryEditorDialog queryDialog = new QueryEditorDialog(_schematicDataset, _diagramClassPvItem))
            {
                if (queryDialog.IsDisposed) return;
                if (queryDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // After OK in the dialog, the read-only box shows the class's new query, and
                    // IsQueried rechecks the query mode before OnChange is raised.
                    query_TextBox.Text = _diagramClass.QueryString;
                    _schematicUtils.IsQueried(_diagramClass, true);
                    FireOnChangeEvent();
                }
            }
        }

        /// <summary>
        /// Used only in create mode. An invalid table name prompts the user with a suggested valid
        /// name: Yes adopts it and No aborts, leaving OK enabled.
        /// </summary>
        private void ok_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated) return;

            if (IsInvalidTableName(_diagramClassName))
            {
                string validName = ValidatedTableName(_diagramClassName);
                if (MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_InvalidTableName, _diagramClassName, validName),
                    Properties.Resources.error_InvalidTableName_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    _diagramClassName = validName;
                }
                else return;
            }

            // OK is disabled during creation so that Enter cannot start a second create.
            ok_Button.Enabled = false;
            try
            {
                // The class is created, then every choice held in the proxy fields is copied onto
                // it.
                _diagramClass = _schematicDataset.CreateSchematicDiagramClass(_diagramClassName);
                _diagramClass.DefaultSchematicNodeClass = _defaultNodeClass;
                _diagramClass.AlwaysLoadDiagrams = diagramClass_AlwaysLoadDiagrams_CheckBox.Checked;
                _diagramClass.SchematicAlgorithm = _schematicAlgorithmProxy;
                _diagramClass.SchematicBuilder = _schematicBuilderProxy;
                
                _diagramClass.ExternalQueryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicClassicNoHistorySupport;
            }
            catch (Exception ex)
            {
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message,
                    Properties.Resources.item_DiagramClass_singular.ToLower(CultureInfo.CurrentUICulture),
                    Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // If creation failed part-way, the partly built class is deleted, so _isCreated
                // below stays false.
                if (_diagramClass != null)
                {
                    _diagramClass.Delete(false);
                    _diagramClass = null;
                }
            }
            finally
            {
                // On success the buttons are hidden and OnCreate carries the new class and its
                // parent node; on failure OK is re-enabled from the name.
                _isCreated = _diagramClass != null;
                if (_isCreated)
                {
                    ok_Button.Visible = false;
                    cancel_Button.Visible = false;
                    FireOnCreateEvent(new OnCreateEventArgs(_diagramClass, _parentNode));
                }
                else
                {
                    EnableOK();
                }
            }
        }

        /// <summary>
        /// Only in create mode do Enter and Escape act on the control. Enter clicks OK when it is
        /// enabled, and Escape clicks Cancel; any other key goes to the base class.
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
            // The delegate is copied into a local variable before the null check and the call.
            EventHandler<OnCreateEventArgs> onCreateEvent = OnCreate;
            if (onCreateEvent != null) onCreateEvent(this, e);
        }

        #endregion

        #region Cancel Event

        public event EventHandler OnCancel;

        protected virtual void FireOnCancelEvent()
        {
            // Set before subscribers run so that a Leave triggered by their handling does not
            // prompt again.
            _canceled = true;
            EventHandler onCancelEvent = OnCancel;
            if (onCancelEvent != null) onCancelEvent(this, new EventArgs());
        }

        private void cancel_Button_Click(object sender, System.EventArgs e)
        {
            FireOnCancelEvent();
        }

        #endregion

        #region Change Event

        public event EventHandler OnChange;

        protected virtual void FireOnChangeEvent()
        {
            // Raised at most once per edit session: later changes are ignored until HasChanged is
            // cleared, as InvokeEdit does. In edit mode the dataset is also marked as changed.
            if ((_ignoreEvents) || (HasChanged)) return;

            HasChanged = true;
            if (_isCreated) _schematicDataset.HasChanged = true;

            EventHandler onChangeEvent = OnChange;
            if (onChangeEvent != null) onChangeEvent(this, new EventArgs());
        }

        /// <summary>
        /// Public setter, so the host can clear it to receive OnChange again.
        /// </summary>
        public bool HasChanged { get; set; }

        /// <summary>
        /// On leaving an uncreated class, an untouched form is cancelled silently and an edited one
        /// prompts. When OK is enabled, Yes creates, No cancels and Cancel returns focus. Otherwise
        /// Yes cancels and No returns focus.
        /// </summary>
        private void EditDiagramClass_Leave(object sender, EventArgs e)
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
                    Properties.Resources.item_DiagramClass_singular.ToLower(CultureInfo.CurrentUICulture), _diagramClassName);
                buttons = MessageBoxButtons.YesNoCancel;
            }
            else
            {
                question = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCancel,
                    Properties.Resources.item_DiagramClass_singular.ToLower(CultureInfo.CurrentUICulture));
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
            Focus();
        }
 
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates and returns a class at once, using an unused default name. It returns null when
        /// the dataset is null or creation fails, and deletes any partly created class; the error
        /// message shows only the exception's Message.
        /// </summary>
        public ISchematicDiagramClass NewDiagramClass(ISchematicDataset schematicDataset)
        {
            if (schematicDataset == null) return null;
            try
            {
                if (schematicDataset == null) throw new ArgumentNullException("schematicDataset");
                _schematicDataset = schematicDataset;
                string initialName = UnusedName(Properties.Resources.NewDefaultName_DiagramClass);
                _diagramClass = _schematicDataset.CreateSchematicDiagramClass(initialName);
            }
            catch (Exception ex)
            {
                if (_resUtils == null) _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditDiagramClass)));
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message,
                    Properties.Resources.item_DiagramClass_singular.ToLower(CultureInfo.CurrentUICulture),
                    ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                if (_diagramClass != null)
                {
                    _diagramClass.Delete(false);
                    _diagramClass = null;
                }
            }

            _isNew = _diagramClass != null;
            return _diagramClass;
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Appends increasing numbers until no class has the name. Example: with "Diagram" and
        /// "Diagram1" taken, it returns "Diagram2". Without a dataset or a class container, the
        /// base name is returned unchanged.
        /// </summary>
        private string UnusedName(string baseName)
        {
            if (_schematicDataset == null) return baseName;
            ISchematicDiagramClassContainer diagramClasses = _schematicDataset as ISchematicDiagramClassContainer;
            if (diagramClasses == null) return baseName;

            string newName = baseName;
            int index = 0;
            while (diagramClasses.GetSchematicDiagramClass(newName) != null) newName = baseName + Convert.ToString(++index);
            return newName;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent. The cleanup releases the held
            // references before disposing the designer components.
            if (disposing && (components != null))
            {
                ItemLabel = null;
                _schematicDataset = null;
                _diagramClassPvItem = null;
                _diagramClass = null;
                _defaultNodeClass = null;
                _parentNode = null;
                _schematicAlgorithmProxy = null;
                _schematicBuilderProxy = null;
                _schematicBuilderUID = null;
                _resUtils = null;
                _schematicUtils = null;
                _existingNames = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
