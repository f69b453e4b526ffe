/*
 * Edits one schematic attribute of a diagram or element class. The attribute is either an existing
 * one or a new one that is only created when OK is pressed. InvokeEdit takes a ProjectViewItem,
 * resolves the attribute, its parent class and dataset, fills the name and type controls, and then
 * ShowHideControls shows only the panel for the chosen subtype. For an existing attribute, each
 * control change goes through a Write* method that pushes the value into the attribute at once and
 * raises OnChange at most once per InvokeEdit; for a new attribute those methods skip the
 * attribute and only refresh the OK button and change flag. ok_Button_Click then creates the
 * attribute and replays storage, evaluation and type-specific values. The shared _ignoreEvents
 * flag suppresses writes while the code itself fills controls, and the storage and evaluation
 * buttons are filtered by probing a throwaway attribute of the chosen class ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;

using SchematicDatasetEditor;
using SchematicDatasetEditor.Dialogs;

namespace SchematicDatasetEditor.CustomControls
{
    public class EditAttribute : UserControl
    {

    #region Class Members

        /// <summary>
        /// Resource helper for localized strings, tooltips and macro replacement in messages;
        /// InvokeEdit, DockRightOrLeft and NewAttribute recreate it if it is still null.
        /// </summary>
        private ResourceUtilities _resUtils = null;

        /// <summary>
        /// Created on the first InvokeEdit. Every list loader and predefined-name check goes
        /// through it, so InvokeEdit must run before any of them.
        /// </summary>
        private SchematicUtilities _schematicUtils = null;
        /// <summary>
        /// Dataset that owns the parent class; FireOnChangeEvent sets its HasChanged flag once the
        /// attribute exists.
        /// </summary>
        private ISchematicDataset _schematicDataset = null;

        /// <summary>
        /// Project view entry of the attribute being edited. It is null while a new attribute is
        /// still being defined, which is how several methods tell the two modes apart.
        /// </summary>
        private ProjectViewItem _attributePvItem = null;
        /// <summary>
        /// The attribute being edited, null until it exists. AlterType replaces it with a freshly
        /// fetched object after a class ID change.
        /// </summary>
        private ISchematicAttribute _attribute = null;

        /// <summary>
        /// Tree node of the parent class, kept so that OnCreateEventArgs can tell the host where
        /// the new attribute belongs. Only InvokeEdit with a class item sets it.
        /// </summary>
        private TreeNode _parentNode = null;
        /// <summary>
        /// Class that owns, or will own, the attribute. InvokeEdit requires it, and it is the
        /// source of field lists, predefined names and existing attribute names.
        /// </summary>
        private ISchematicObjectClass _parentObjectClass = null;

        /// <summary>
        /// Subtype currently chosen in the type combo. It decides which panel ShowHideControls
        /// shows, which Read* and Write* method runs, and what EnableOK checks.
        /// </summary>
        private ItemSubType _attributeSubType = default(ItemSubType);
        /// <summary>
        /// Class ID of the chosen subtype, copied from the type combo item's Tag. It is used to
        /// create the attribute, to alter its class, and to build the throwaway probe objects for
        /// storage and evaluation modes.
        /// </summary>
        private UID _attributeUID = null;

        /// <summary>
        /// Geometry type of the last checked geometry radio button; WriteGeometry pushes it to the
        /// attribute.
        /// </summary>
        private esriSchematicAttributeGeometryType _geometryType = default(esriSchematicAttributeGeometryType);
        /// <summary>
        /// Storage mode of the checked storage radio button. EnableEvaluationModes applies it to
        /// its probe before testing evaluation modes, and ok_Button_Click tests it before
        /// validating the table name.
        /// </summary>
        private esriSchematicAttributeStorageMode _storageMode = default(esriSchematicAttributeStorageMode);
        /// <summary>
        /// Evaluation mode of the checked evaluation radio button; WriteEvaluationMode pushes it.
        /// </summary>
        private esriSchematicAttributeEvaluationMode _evaluationMode = default(esriSchematicAttributeEvaluationMode);

        /// <summary>
        /// Name being edited; for a new attribute it starts as an unused default name.
        /// IsExistingName treats this name as free, so keeping the current name is never reported
        /// as a clash.
        /// </summary>
        private string _attributeName = String.Empty;
        
        /// <summary>
        /// True once the attribute exists. It turns the Write* methods from no-ops into live
        /// writes, hides OK and Cancel, makes EnableOK return early and disables the Enter and
        /// Escape shortcuts.
        /// </summary>
        private bool _isCreated = false;
        /// <summary>
        /// Set by NewAttribute after it creates an attribute, so that the next InvokeEdit selects
        /// and focuses the name for immediate renaming; cleared at the end of InvokeEdit.
        /// </summary>
        private bool _isNew = false;

        /// <summary>
        /// Re-entrancy guard. While it is true, the Write* methods leave the attribute alone,
        /// several change handlers return early and FireOnChangeEvent does nothing. It is set
        /// around programmatic filling of controls and around name corrections.
        /// </summary>
        private bool _ignoreEvents = false;

        /// <summary>
        /// Set when OnCancel fires, so that the Leave handler does not prompt again after a
        /// cancellation.
        /// </summary>
        private bool _canceled = false;

        /// <summary>
        /// Backing field for DockRightOrLeft. The constructor tests it while it still holds its
        /// false initializer, so docking is applied by the property setter.
        /// </summary>
        private bool _dockRightOrLeft = false;

        /// <summary>
        /// Names of the parent class's other attributes, with the edited one left out, rebuilt by
        /// LoadExistingNames. When it is null or empty, no name is reported as taken.
        /// </summary>
        private IList<string> _existingNames = null;

        /// <summary>
        /// True while the associated field combo is an editable DropDown for a new identifier.
        /// Enter then commits the text in the KeyPress handler, and ProcessCmdKey does not treat
        /// that Enter as OK.
        /// </summary>
        private bool _isEditingAssociatedFieldIdentifier = false;
        /// <summary>
        /// Text of the placeholder identifier before in-place editing, used on Enter to find and
        /// replace that item.
        /// </summary>
        private string _beforeEditText = null;

        /// <summary>
        /// True between BeforeLabelEdit and AfterLabelEdit on the selected-identifiers list, so
        /// Enter finishes the label edit instead of pressing OK.
        /// </summary>
        private bool _isEditingFieldIdentifier = false;

    #endregion

    #region Designer Members

        /// <summary>
        /// Owns the tooltips and the image list. Dispose also requires it to be non-null before
        /// saving settings and releasing references.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel userControl_TableLayoutPanel;
        private GroupBox attribute_GroupBox;
        private TableLayoutPanel attribute_TableLayoutPanel;
        internal Label attribute_Value_Label;
        internal Label attribute_AssociatedField_Label;
        internal Label attribute_Name2_Label;
        internal Label attribute_Name1_Label;
        private ImageComboBox attribute_Type_ImageComboBox;
        private TextBox attribute_Value_TextBox;
        private ComboBox attribute_Name_ComboBox;
        private ImageComboBox attribute_AssociatedField_ImageComboBox;
        private ImageComboBox attribute_GeometryField_ImageComboBox;
        private TextBox attribute_Name_TextBox;
        internal Label attribute_Type_Label;
        internal Label attribute_GeometryField_Label;
        internal Button ok_Button;
        internal Button cancel_Button;
        private GroupBox evaluation_GroupBox;
        private RadioButton evaluation_RadioButton_Draw;
        private RadioButton evaluation_RadioButton_OnTheFly;
        private RadioButton evaluation_RadioButton_Load;
        private RadioButton evaluation_RadioButton_Build;
        private GroupBox storage_GroupBox;
        private RadioButton storage_RadioButton_PropertySet;
        private RadioButton storage_RadioButton_Field;
        private RadioButton storage_RadioButton_NoStorage;
        private GroupBox format_GroupBox;
        private TableLayoutPanel format_TableLayoutPanel;
        private DataGridView format_DataGridView;
        private TextBox format_TextBox;
        private GroupBox identifiers_GroupBox;
        private TableLayoutPanel identifiers_TableLayoutPanel;
        private ListView identifiers_ListView_To;
        private Button identifiers_Button_Left;
        private Button identifiers_Button_Right;
        private ListView identifiers_ListView_From;
        private Button identifiers_Button_Up;
        private Button identifiers_Button_Down;
        private GroupBox query_GroupBox;
        private TableLayoutPanel query_TableLayoutPanel;
        private Button editQuery_Button;
        private GroupBox geometry_GroupBox;
        private RadioButton geometry_RadioButton_VerticesCoordinates;
        private RadioButton geometry_RadioButton_XCoordinate;
        private RadioButton geometry_RadioButton_YCoordinate;
        private GroupBox function_GroupBox;
        private TableLayoutPanel function_TableLayoutPanel;
        private TextBox function_FunctionName_TextBox;
        private GroupBox script_GroupBox;
        private SplitContainer script_SplitContainer;
        private TableLayoutPanel script_Identifiers_TableLayoutPanel;
        private Button script_Button_Add;
        private Button script_Button_Remove;
        private DataGridView script_DataGridView;
        /// <summary>
        /// Tooltip for the radio buttons and check boxes; the MouseHover handlers set its title to
        /// the hovered control's cleaned text.
        /// </summary>
        private ToolTip longPopDelay_ToolTip;
        private ToolTip standardToolTip;
        private TableLayoutPanel function_Identifiers_TableLayoutPanel;
        private Button function_Button_Add;
        private Button function_Button_Remove;
        private DataGridView function_DataGridView;
        private DataGridViewComboBoxColumn format_ComboBoxColumn;
        private DataGridViewComboBoxColumn function_ComboBoxColumn;
        private DataGridViewComboBoxColumn script_ComboBoxColumn;
        private Label function_ExternalReference_Label;
        private Label function_FunctionName_Label;
        private CheckBox attribute_Query_CheckBox;
        private CheckBox attribute_PredefinedName_CheckBox;
        private TableLayoutPanel geometry_TableLayoutPanel;
        private TableLayoutPanel storage_TableLayoutPanel;
        private TableLayoutPanel evaluation_TableLayoutPanel;
        private Label attribute_UnsupportedVersion_Label;
        private TextBox query_TextBox;
        private ImageComboBox function_ExternalReference_ImageComboBox;
        private TextBox script_TextBox;
        private Label storage_NotApplicable_Label;
        private Label identifiers_Label_To;
        private Label identifiers_Label_From;
        /// <summary>
        /// Shared small images for type, field and reference items. The constructor mirrors its
        /// keyed attribute images for right-to-left layouts.
        /// </summary>
        internal ImageList smallImageList;
        private Button identifiers_Button_Add;
        private Button attribute_AssociatedField_Button;

    #endregion

    #region Class Constructor

        /// <summary>
        /// Builds the designer controls, applies localized strings and tooltips, mirrors button and
        /// list images for right-to-left layouts, restores the script splitter position and wires
        /// the runtime event handlers. It loads no attribute; InvokeEdit does that.
        /// </summary>
        public EditAttribute()
        {
            // Required by the Windows Form Designer
            InitializeComponent();

            // ResourcesUtils class processing
            _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditAttribute)));
            _resUtils.LoadResourceStrings(this, standardToolTip, longPopDelay_ToolTip);

            // Show the item at the right-to-left of the splitter
            if (_dockRightOrLeft == true)
                _resUtils.DockRightOrLeft(this);

            // Make graphics mirror images has RTL is true (RightToLeft property set at the top-level (this) control)
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                // Rotate button images
                attribute_AssociatedField_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                function_Button_Add.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                function_Button_Remove.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                identifiers_Button_Right.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                identifiers_Button_Left.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                identifiers_Button_Up.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                identifiers_Button_Down.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                identifiers_Button_Add.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                editQuery_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                script_Button_Add.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                script_Button_Remove.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);

                // Need to remove/add the image key images
                IList<string> imageKeys = new string[] { "AttributeConstant", "AttributeDynamic", "AttributeField", "AttributeFormatted", "AttributeFunction", "AttributeGeometry", "AttributeProperty", "AttributeQuery", "AttributeScript", "AttributeStatic" };
                // Each of the ten attribute type images is flipped and stored back under the same
                // key, so items that refer to images by key show the mirrored bitmap.
                foreach (string imageKey in imageKeys)
                {
                    Image image = smallImageList.Images[imageKey];
                    image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    smallImageList.Images.RemoveByKey(imageKey);
                    smallImageList.Images.Add(imageKey, image);
                }
            }

            //
            // Load splitter distance settings
            //
            script_SplitContainer.SplitterDistance = Properties.Settings.Default.SplitterDistance_ScriptAttribute;

            // Set event handlers
            this.Leave += new System.EventHandler(EditAttribute_Leave);
            // The name combo's TextChanged is wired here, while the designer wires the name text
            // box's handler; both handlers apply the same correction and rename logic.
            attribute_Name_ComboBox.TextChanged += new System.EventHandler(attribute_Name_ComboBox_TextChanged);
            // The three storage buttons share one handler. It reacts only to the button that
            // becomes checked and casts that button's Tag to a storage mode.
            storage_RadioButton_NoStorage.CheckedChanged += new System.EventHandler(StorageRadioButton_CheckedChanged);
            storage_RadioButton_PropertySet.CheckedChanged += new System.EventHandler(StorageRadioButton_CheckedChanged);
            storage_RadioButton_Field.CheckedChanged += new System.EventHandler(StorageRadioButton_CheckedChanged);
            // Evaluation and geometry buttons use the same shared-handler pattern;
            // LoadRadioButtonTags sets their Tags during InvokeEdit.
            evaluation_RadioButton_OnTheFly.CheckedChanged += new System.EventHandler(EvaluationRadioButton_CheckedChanged);
            evaluation_RadioButton_Draw.CheckedChanged += new System.EventHandler(EvaluationRadioButton_CheckedChanged);
            evaluation_RadioButton_Build.CheckedChanged += new System.EventHandler(EvaluationRadioButton_CheckedChanged);
            evaluation_RadioButton_Load.CheckedChanged += new System.EventHandler(EvaluationRadioButton_CheckedChanged);
            geometry_RadioButton_VerticesCoordinates.CheckedChanged += new System.EventHandler(GeometryRadioButton_CheckedChanged);
            geometry_RadioButton_XCoordinate.CheckedChanged += new System.EventHandler(GeometryRadioButton_CheckedChanged);
            geometry_RadioButton_YCoordinate.CheckedChanged += new System.EventHandler(GeometryRadioButton_CheckedChanged);
            // Adding or removing a function parameter row rewrites the whole function definition
            // through WriteFunction.
            function_DataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(function_DataGridView_RowsAdded);
            function_DataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(function_DataGridView_RowsRemoved);
            // Script rows work the same way, but they rewrite only the parameter names.
            script_DataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(script_DataGridView_RowsAdded);
            script_DataGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(script_DataGridView_RowsRemoved);
            // KeyPress commits an identifier typed into the associated field combo, and Leave ends
            // that edit mode.
            attribute_AssociatedField_ImageComboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(attribute_AssociatedField_ImageComboBox_KeyPress);
            attribute_AssociatedField_ImageComboBox.Leave += new System.EventHandler(attribute_AssociatedField_ImageComboBox_Leave);
            // Double-clicking either identifier list acts like the matching move button, but only
            // when that button is enabled.
            identifiers_ListView_From.DoubleClick += new System.EventHandler(identifiers_ListView_From_DoubleClick);
            identifiers_ListView_From.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(identifiers_ListView_From_ItemSelectionChanged);
            identifiers_ListView_To.DoubleClick += new System.EventHandler(identifiers_ListView_To_DoubleClick);
            identifiers_ListView_To.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(identifiers_ListView_To_ItemSelectionChanged);
            // The label edit handlers allow renaming only for user-added identifiers and reject
            // duplicate names.
            identifiers_ListView_To.BeforeLabelEdit += new LabelEditEventHandler(identifiers_ListView_To_BeforeLabelEdit);
            identifiers_ListView_To.AfterLabelEdit += new LabelEditEventHandler(identifiers_ListView_To_AfterLabelEdit);
            // F2 on the selected-identifiers list starts a label edit of the selected item.
            identifiers_ListView_To.KeyUp += new System.Windows.Forms.KeyEventHandler(identifiers_ListView_To_KeyUp);

            // MouseMove event handlers, for enabling descriptive tooltips (via ToolTip component)
            // NOTE unlike the control's ToolTip component, which pops up when the user pauses 
            //  the mouse over the desired control even if the control does not have the focus, 
            //  this component requires the control has the focus (it is active in the GUI). For 
            //  focus, the attribute_Name_ComboBox needs a MouseMove event handler.
            attribute_Name_ComboBox.MouseMove += new MouseEventHandler(attribute_Name_ComboBox_MouseMove);
            // The hover handlers only set the long tooltip's title to the hovered control's text,
            // cleaned of special characters.
            evaluation_RadioButton_Build.MouseHover += new System.EventHandler(evaluation_RadioButton_Build_MouseHover);
            evaluation_RadioButton_Load.MouseHover += new System.EventHandler(evaluation_RadioButton_Load_MouseHover);
            evaluation_RadioButton_Draw.MouseHover += new System.EventHandler(evaluation_RadioButton_Draw_MouseHover);
            evaluation_RadioButton_OnTheFly.MouseHover += new System.EventHandler(evaluation_RadioButton_OnTheFly_MouseHover);
            storage_RadioButton_Field.MouseHover += new System.EventHandler(storage_RadioButton_Field_MouseHover);
            storage_RadioButton_PropertySet.MouseHover += new System.EventHandler(storage_RadioButton_PropertySet_MouseHover);
            storage_RadioButton_NoStorage.MouseHover += new System.EventHandler(storage_RadioButton_NoStorage_MouseHover);
            // The query check box uses MouseMove with its hover handler, as the name combo does.
            attribute_Query_CheckBox.MouseMove += new MouseEventHandler(attribute_Query_CheckBox_MouseHover);
            attribute_PredefinedName_CheckBox.MouseHover += new System.EventHandler(attribute_PredefinedName_CheckBox_MouseHover);

            // Setup CellValueChanged events for DataGridViews
            format_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(format_DataGridView_CellValueChanged);
            function_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(function_DataGridView_CellValueChanged);
            script_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(script_DataGridView_CellValueChanged);

        }

    #endregion

    #region Public API

        /// <summary>
        /// Optional host picture box that UpdateOptionalItems fills with the large image of the
        /// attribute type; ignored when null or hidden.
        /// </summary>
        public PictureBox ItemPictureBox { get; set; }
        /// <summary>
        /// Optional host label for the attribute name. WriteName renames it, and
        /// UpdateOptionalItems copies the tree node color to it.
        /// </summary>
        public Label ItemLabel { get; set; }
        /// <summary>
        /// Large images, looked up with the key from GetImageKey.
        /// </summary>
        public ImageList LargeImageList { get; set; }

        /// <summary>
        /// The setter applies docking only when the value is true; setting it to false leaves the
        /// current Dock unchanged.
        /// </summary>
        [Category("Layout")]
        [Description("Set this property True to set the Dock property on the control to the Right or Left depending on the current culture.  " +
            "If it is a right-to-left culture, the control is Docked to the Right; if not, the control is Docked to the Left.  " +
            "Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")]
        public bool DockRightOrLeft
        {
            get
            {
                return _dockRightOrLeft;
            }
            set
            {
                _dockRightOrLeft = value;
                if (_dockRightOrLeft)
                {
                    if (_resUtils == null)
                        _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditAttribute)));
                    _resUtils.DockRightOrLeft(this);
                }
            }
        }

        /// <summary>
        /// Read-only is the inverse of Enabled, so setting it disables every child control, OK and
        /// Cancel included.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return !(this.Enabled);
            }
            set
            {
                this.Enabled = !value;
            }
        }

        /// <summary>
        /// Loads the control for one item. A DiagramClass or ElementClass item starts a new, not
        /// yet created attribute under that class, and an Attribute item edits that attribute.
        /// Errors are shown in a message box, not thrown. The finally block restores events,
        /// refreshes the buttons and clears HasChanged, so the control stays usable even after a
        /// failed load.
        /// </summary>
        public void InvokeEdit(ProjectViewItem pvItem)
        {
            try
            {
                // Keeps writes and OnChange quiet while the loaders set control values; the
                // finally block releases it.
                _ignoreEvents = true;
                this.SuspendLayout();

                if (_resUtils == null)
                    _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditAttribute)));

                if (_schematicUtils == null)
                    _schematicUtils = new SchematicUtilities();

                // The throw happens inside the try, so a null item ends in a message box rather
                // than an exception for the caller.
                if (pvItem == null)
                    throw new ArgumentNullException("pvItem");

                switch (pvItem.ItemType)
                {
                    case ItemType.DiagramClass:
                    case ItemType.ElementClass:

                        // A class item means a new attribute; clearing _attributePvItem and
                        // _attribute is what later makes _isCreated false.
                        _parentObjectClass = pvItem.SchematicObject as ISchematicObjectClass;
                        _schematicDataset = _parentObjectClass.SchematicDataset;

                        // Only a class item records the parent node that OnCreate reports; an
                        // Attribute item leaves the previous value in place.
                        _parentNode = pvItem.TreeNode;

                        _attributePvItem = null;
                        _attribute = null;

                        break;

                    
                    case ItemType.Attribute:

                        // For an existing attribute, the parent class and dataset are derived from
                        // the attribute itself.
                        _attributePvItem = pvItem;
                        _attribute = pvItem.SchematicObject as ISchematicAttribute;
                        _parentObjectClass = _attribute.SchematicObjectClass;
                        _schematicDataset = _parentObjectClass.SchematicDataset;

                        break;

                    default:

                        throw new ArgumentException("A DiagramClass, ElementClass or Attribute ProjectViewItem argument is expected.");

                }


                // Do the properties and enable functions as appropriate
                _isCreated = (_attribute != null);

                // A new attribute may proceed without a dataset. An existing one needs the dataset
                // because FireOnChangeEvent marks it as changed.
                if (_isCreated && (_schematicDataset == null))
                    throw new ArgumentException("InvokeEdit() requires a SchematicDataset.");
                
                if (_parentObjectClass == null)
                    throw new ArgumentException("InvokeEdit() requires a parent SchematicObjectClass.");

                
                // Set the current attribute name 
                if (_isCreated)
                    _attributeName = _attribute.Name;
                else
                    _attributeName = UnusedName(Properties.Resources.NewDefaultName_Attribute);

                // Cache the RadioButton tags
                LoadRadioButtonTags();

                // Existing names must be known before the predefined names are listed, because
                // LoadPredefinedAttributeNames drops names already used on this class.
                LoadExistingNames();

                LoadPredefinedAttributeNames();

                // Loading the types selects a default item, whose SelectedIndexChanged sets
                // _attributeUID and _attributeSubType while events are still ignored.
                // ReadAttributeProperties and SetDefaultStorageEvaluationModes depend on those two
                // fields, so this call must come before them.
                LoadAttributeTypes();

                // Fills the panel of the current subtype from the attribute, or with defaults for
                // a new attribute.
                ReadAttributeProperties();

            }

            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditAttribute.InvokeEdit()", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            finally
            {
                // The finally steps run even after a failed load.
                UpdateOptionalItems();
                // OK and Cancel appear only for a new attribute; an existing one is edited live.
                ok_Button.Visible = !(_isCreated);
                cancel_Button.Visible = !(_isCreated);
                // The query editor needs a real attribute, so the editor button stays disabled
                // until the attribute is created.
                editQuery_Button.Enabled = _isCreated;
                query_TextBox.Enabled = _isCreated;
                _ignoreEvents = false;

                // Called with nulls after events are re-enabled, so the storage and evaluation
                // buttons are filtered again for the final predefined state and type.
                attribute_PredefinedName_CheckBox_CheckedChanged(null, null);
                EnableNonPersistedEditing();
                EnableOK();

                this.ResumeLayout();

                // Focus and select item for editing
                if ((!_isCreated) || (_isNew))
                {
                    // The combo is tried first because only one of the two name controls is
                    // visible; selecting the text lets typing replace the default name.
                    if (attribute_Name_ComboBox.CanFocus)
                    {
                        attribute_Name_ComboBox.SelectAll();
                        attribute_Name_ComboBox.Focus();
                    }
                    else
                    {
                        if (attribute_Name_TextBox.CanFocus)
                        {
                            attribute_Name_TextBox.SelectAll();
                            attribute_Name_TextBox.Focus();
                        }
                    }
                }
                _isNew = false;
                _canceled = false;

                // Reset so that the first real edit raises OnChange; FireOnChangeEvent fires at
                // most once until the next InvokeEdit.
                HasChanged = false;
            }
        }

        /// <summary>
        /// Re-applies the saved script splitter distance; Dispose is where the current distance is
        /// saved.
        /// </summary>
        public void ReadSettings()
        {
            script_SplitContainer.SplitterDistance = Properties.Settings.Default.SplitterDistance_ScriptAttribute;
        }

        /// <summary>
        /// Once the attribute exists, both name controls are locked: the text box becomes read-only
        /// and the name combo is disabled.
        /// </summary>
        public void EnableNonPersistedEditing()
        {
            attribute_Name_TextBox.ReadOnly = _isCreated;
            attribute_Name_ComboBox.Enabled = !(_isCreated);
        }

    #endregion

    #region Managed Reading/Writing

        /// <summary>
        /// Stores each radio button's enum value in its Tag. The shared CheckedChanged handlers
        /// cast Tag back to the enum, so this must run before any of those buttons is checked with
        /// events active.
        /// </summary>
        private void LoadRadioButtonTags()
        {
            storage_RadioButton_Field.Tag = esriSchematicAttributeStorageMode.esriAttributeStorageAsField;
            storage_RadioButton_PropertySet.Tag = esriSchematicAttributeStorageMode.esriAttributeStorageAsPropertySetProperty;
            storage_RadioButton_NoStorage.Tag = esriSchematicAttributeStorageMode.esriAttributeStorageNone;

            evaluation_RadioButton_Build.Tag = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild;
            evaluation_RadioButton_Load.Tag = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad;
            evaluation_RadioButton_Draw.Tag = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnDraw;
            evaluation_RadioButton_OnTheFly.Tag = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly;
            
            geometry_RadioButton_XCoordinate.Tag = esriSchematicAttributeGeometryType.esriSAGeometryX;
            geometry_RadioButton_YCoordinate.Tag = esriSchematicAttributeGeometryType.esriSAGeometryY;
            geometry_RadioButton_VerticesCoordinates.Tag = esriSchematicAttributeGeometryType.esriSAGeometryVertices;
        }

        /// <summary>
        /// Fills the name combo with the class's predefined attribute names that are not used yet.
        /// The combo and its label are shown when at least one name remains; otherwise the plain
        /// text box and its label are shown. Example: predefined names A and B, with B already
        /// used, leave a combo holding only A.
        /// </summary>
        private void LoadPredefinedAttributeNames()
        {
            // Clear all items
            attribute_Name_ComboBox.Items.Clear();

            // Predefined names (if any) to ComboBox object
            if (_parentObjectClass != null)
            {
                string[] predefinedAttributeNames = _parentObjectClass.PredefinedAttributeNames;
                if ((predefinedAttributeNames != null) && (predefinedAttributeNames.Length > 0))
                {
                    foreach (string predefinedAttributeName in predefinedAttributeNames)
                    {
                        // IsExistingName treats the current _attributeName as free, so the edited
                        // attribute's own predefined name stays in the list.
                        if (!IsExistingName(predefinedAttributeName))
                            attribute_Name_ComboBox.Items.Add(predefinedAttributeName);
                    }
                }
            }

            // Leave the combo box empty
            attribute_Name_ComboBox.Text = String.Empty;
            // Both name controls are blanked before the visible one receives _attributeName, so
            // the hidden one never keeps a stale name.
            attribute_Name_TextBox.Text = String.Empty;

            // If there are items in the comboBox then show it
            bool showComboBox = attribute_Name_ComboBox.Items.Count > 0;
            attribute_Name_ComboBox.Visible = showComboBox;
            attribute_Name1_Label.Visible = showComboBox;
            attribute_Name_TextBox.Visible = !(showComboBox);
            attribute_Name2_Label.Visible = !(showComboBox);

            if (showComboBox)
            {
                attribute_Name_ComboBox.Text = _attributeName;
            }
            else
            {
                attribute_Name_TextBox.Text = _attributeName;
            }
        }

        /// <summary>
        /// Builds the type list: seven types for any class, plus Geometry for element classes and
        /// AssociatedField for an element class that has an associated object class. An existing
        /// attribute whose type is not in that list, such as Dynamic or Static, gets its type added
        /// so it can still be shown. The list is then sorted, so items are found by description
        /// text rather than by insertion order.
        /// </summary>
        private void LoadAttributeTypes()
        {
            attribute_Type_ImageComboBox.Items.Clear();

            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeConstant));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeField));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeFormatted));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeFunction));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeProperty));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeQuery));
            attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeScript));
            // Only element classes get the Geometry type, and AssociatedField additionally
            // requires a positive associated object class ID.
            if (_parentObjectClass is ISchematicElementClass)
            {
                if (((ISchematicElementClass)_parentObjectClass).AssociatedObjectClassID > 0)
                    attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeAssociatedField));
                attribute_Type_ImageComboBox.Add(CreateImageComboItem(ItemSubType.AttributeGeometry));
            }

            int index = -1;
            if (_isCreated)
            {
                // This lookup, made before sorting, only decides whether the attribute's current
                // type must be added.
                index = attribute_Type_ImageComboBox.FindStringExact(ItemSubTypeToDescription(_attributePvItem.ItemSubType));
                if (index < 0)
                {
                    attribute_Type_ImageComboBox.Add(CreateImageComboItem(_attributePvItem.ItemSubType));
                }
            }
            ProjectViewSorter pvSorter = new ProjectViewSorter();
            pvSorter.Sort(attribute_Type_ImageComboBox);

            if (_isCreated)
            {
                // Looked up again because sorting changed the positions.
                index = attribute_Type_ImageComboBox.FindStringExact(ItemSubTypeToDescription(_attributePvItem.ItemSubType));
                if (index >= 0)
                    attribute_Type_ImageComboBox.SelectedIndex = index;
            }
            else
            {
                // A new attribute defaults to AssociatedField when it is offered, else to Field,
                // else to the first item.
                index = attribute_Type_ImageComboBox.FindStringExact(Properties.Resources.item_Attribute_AssociatedField);
                if (index < 0)
                {
                    index = attribute_Type_ImageComboBox.FindStringExact(Properties.Resources.item_Attribute_Field);
                }
                if (index >= 0)
                    attribute_Type_ImageComboBox.SelectedIndex = index;
                else
                    attribute_Type_ImageComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies the attribute's name, management settings and type-specific values into the
        /// controls with events suppressed. It restores the caller's _ignoreEvents value
        /// afterwards, so it can be nested inside InvokeEdit or AlterType. For a new attribute, the
        /// Read* methods fill defaults instead.
        /// </summary>
        private void ReadAttributeProperties()
        {
            // Saves the caller's flag instead of clearing it at the end, so an outer suppression
            // survives this call.
            bool ignoreEvents = _ignoreEvents;
            _ignoreEvents = true;

            if (_isCreated)
            {
                if (attribute_Name_ComboBox.Visible)
                    attribute_Name_ComboBox.Text = _attribute.Name;
                else
                    attribute_Name_TextBox.Text = _attribute.Name;
            }

            // Deal the with "Management" interface
            ReadAttributeManagement();

            // Read "optional" UI control citizens
            switch (_attributeSubType)
            {
                
                case ItemSubType.AttributeAssociatedField:

                    ReadAssociatedField();
                    break;


                case ItemSubType.AttributeConstant:

                    ReadConstant();
                    break;


                case ItemSubType.AttributeField:

                    ReadField();
                    // The two identifier lists were just rebuilt, so the move buttons must be
                    // re-evaluated against the new selections.
                    EnableIdentifierButtons();
                    break;


                case ItemSubType.AttributeFormatted:

                    ReadFormatted();
                    break;


                case ItemSubType.AttributeFunction:

                    ReadFunction();
                    break;


                case ItemSubType.AttributeGeometry:

                    ReadGeometry();
                    break;


                case ItemSubType.AttributeProperty:

                    ReadProperty();
                    break;


                case ItemSubType.AttributeQuery:

                    ReadQuery();
                    break;


                case ItemSubType.AttributeScript:

                    ReadScript();
                    break;

                
                // Unsupported for now
                case ItemSubType.AttributeDynamic:
                // No controls are filled for these two types; ShowHideControls shows only the
                // unsupported label for them.
                case ItemSubType.AttributeStatic:
                    break;


            }

            EnableOK();

            _ignoreEvents = ignoreEvents;
        }

        /// <summary>
        /// For an existing attribute, the predefined flag and both modes are mirrored onto the
        /// check box and radio buttons. A new attribute gets its predefined flag from its name, and
        /// the default modes of its class ID.
        /// </summary>
        private void ReadAttributeManagement()
        {
            if (_isCreated)
            {
                ISchematicAttributeManagement al = (ISchematicAttributeManagement)_attribute;
                // Changing this check box fires CheckedChanged, which filters the visible storage
                // and evaluation buttons again.
                attribute_PredefinedName_CheckBox.Checked = al.IsPredefined;

                switch (al.StorageMode)
                {
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsField:
                        storage_RadioButton_Field.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsPropertySetProperty:
                        storage_RadioButton_PropertySet.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageNone:
                        storage_RadioButton_NoStorage.Checked = true;
                        break;
                }

                switch (al.EvaluationMode)
                {
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild:
                        evaluation_RadioButton_Build.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnDraw:
                        evaluation_RadioButton_Draw.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad:
                        evaluation_RadioButton_Load.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly:
                        evaluation_RadioButton_OnTheFly.Checked = true;
                        break;
                }
            }
            else
            {
                // For a new attribute the predefined state is inferred from the name, because
                // there is no stored flag yet.
                attribute_PredefinedName_CheckBox.Checked = _schematicUtils.IsPredefinedAttributeName(_attributeName, _parentObjectClass);

                SetDefaultStorageEvaluationModes();
            }
        }

        /// <summary>
        /// Reloads the field list, then selects the attribute's associated field. A new attribute
        /// gets the first field; an existing attribute whose field cannot be found keeps no
        /// selection.
        /// </summary>
        private void ReadAssociatedField()
        {
            // Load the object classes fields if not already done
            LoadObjectClassFields(true);

            // Find the existing attribute associated field
            int index = -1;
            if ((_isCreated) && (_attribute is ISchematicAttributeAssociatedField))
            {
                ISchematicAttributeAssociatedField al = _attribute as ISchematicAttributeAssociatedField;
                if (al != null)
                    index = attribute_AssociatedField_ImageComboBox.FindStringExact(al.AssociatedFieldName);
            }

            // Select a field name from the list 
            if (attribute_AssociatedField_ImageComboBox.Items.Count == 0)
                return;

            if (index >= 0)
                attribute_AssociatedField_ImageComboBox.SelectedIndex = index;
            else if (!_isCreated)
                attribute_AssociatedField_ImageComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the associated field combo with the parent class's geodatabase fields, minus
        /// geometry and blob fields, when the combo is empty or reLoad is true. A stored associated
        /// field name missing from that list is added as a plain item, so an existing value can
        /// still be displayed and selected.
        /// </summary>
        private void LoadObjectClassFields(bool reLoad)
        {
            this.Cursor = Cursors.WaitCursor;

            if (reLoad)
                attribute_AssociatedField_ImageComboBox.Items.Clear();
            if (attribute_AssociatedField_ImageComboBox.Items.Count == 0)
            {
                // Populate the list with some fields
                foreach (IField field in GetObjectClassFields())
                {
                    attribute_AssociatedField_ImageComboBox.Add(CreateImageComboItem(field));
                }
            }

            // The stored name is appended even after a no-reload call, but only if the combo does
            // not already hold it.
            if (_isCreated && _attribute is ISchematicAttributeAssociatedField)
            {
                ISchematicAttributeAssociatedField al = (ISchematicAttributeAssociatedField)_attribute;
                if (!string.IsNullOrEmpty(al.AssociatedFieldName))
                {
                    if (attribute_AssociatedField_ImageComboBox.FindStringExact(al.AssociatedFieldName) < 0)
                    {
                        attribute_AssociatedField_ImageComboBox.Add(new ImageComboItem(al.AssociatedFieldName));
                    }
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns the non-geometry, non-blob fields of the geodatabase class behind the parent
        /// schematic class, or an empty list when there is no such class or it has no fields.
        /// Example: fields OBJECTID, SHAPE (geometry) and NAME give OBJECTID and NAME.
        /// </summary>
        private IList<IField> GetObjectClassFields()
        {
            IList<IField> fields = new List<IField>();

            IObjectClass gdbObjectClass = GetGdbObjectClass(_parentObjectClass);
            if (gdbObjectClass == null)
                return fields;

            IFields gdbFields = gdbObjectClass.Fields;
            if ((gdbFields == null) || (gdbFields.FieldCount == 0))
                return fields;

            for (int i = 0; i < gdbFields.FieldCount; i++)
            {
                IField field = gdbFields.get_Field(i);
                if (field == null)
                    continue;

                switch (field.Type)
                {
                    case esriFieldType.esriFieldTypeGeometry:
                    case esriFieldType.esriFieldTypeBlob:
                        break;
                    default:
                        fields.Add(field);
                        break;
                }
            }

            // Return result
            return fields;
        }

        /// <summary>
        /// Reaches the geodatabase class through IClassHelper. Returns null when the schematic
        /// class is null, does not implement IClassHelper, or its Class is not an IObjectClass.
        /// </summary>
        private IObjectClass GetGdbObjectClass(ISchematicObjectClass objectClass)
        {
            if (objectClass == null)
                return null;

            IClassHelper ch = objectClass as IClassHelper;
            if (ch != null)
                return ch.Class as IObjectClass;

            return null;
        }

        /// <summary>
        /// A new attribute gets the localized default text of the value box, selected so typing
        /// replaces it. An existing one shows its constant, or an empty string when the constant is
        /// null.
        /// </summary>
        private void ReadConstant()
        {
            string val = _resUtils.GetString(attribute_Value_TextBox.Name + ".Text");

            if (_isCreated)
            {
                ISchematicAttributeConstant al = _attribute as ISchematicAttributeConstant;
                if (al != null)
                    val = (al.ConstantValue != null) ? al.ConstantValue.ToString() : string.Empty;
            }

            attribute_Value_TextBox.Text = val;
            if (!_isCreated)
                attribute_Value_TextBox.SelectAll();
        }

        /// <summary>
        /// Rebuilds both identifier lists, then moves each stored field name of an existing
        /// attribute from the available list into the selected list, in stored order. A stored name
        /// that is not offered as available is still added as an untagged item, unless the
        /// available list is completely empty, in which case nothing is moved or added.
        /// </summary>
        private void ReadField()
        {
            LoadQueryFields_Field(true);
            if (identifiers_ListView_From.Items.Count == 0)
                return;

            if (_isCreated)
            {
                ISchematicAttributeField al = _attribute as ISchematicAttributeField;
                if ((al == null) || (al.FieldNames == null))
                    return;

                foreach (string fieldName in (string[])al.FieldNames)
                {
                    ListViewItem toListViewItem = _schematicUtils.FindItemWithText(identifiers_ListView_From, fieldName);
                    if (toListViewItem != null)
                        toListViewItem.Remove();
                    else
                    {
                        toListViewItem = new ListViewItem(fieldName);
                        toListViewItem.Tag = null;
                    }

                    if (toListViewItem != null)
                        identifiers_ListView_To.Items.Add(toListViewItem);
                }

            }

        }

        /// <summary>
        /// Fills the available-identifier list with predefined parameter names first, then with
        /// query fields (skipping geometry and blob), or with predefined table names when the class
        /// has no query fields. With reLoad both lists are cleared; without it, an already filled
        /// list is kept, which lets ShowHideControls avoid a rebuild on every type switch.
        /// </summary>
        private void LoadQueryFields_Field(bool reLoad)
        {
            if (reLoad)
            {
                identifiers_ListView_From.Items.Clear();
                identifiers_ListView_To.Items.Clear();
            }

            if (identifiers_ListView_From.Items.Count > 0)
                return;


            // Check populate only once
            this.Cursor = Cursors.WaitCursor;


            // Populate the list with some fields
            IList<string> knownParameterNames;
            // Predefined parameter names come from the existing attribute, or from the chosen
            // subtype for a new one.
            if (_isCreated)
                knownParameterNames = _schematicUtils.GetPredefinedParameterNames(_attribute);
            else
                knownParameterNames = _schematicUtils.GetPredefinedParameterNames(_attributeSubType);

            foreach (string knownParameterName in knownParameterNames)
            {
                    // These items have a null Tag; only the predefined-name checks in
                    // BeforeLabelEdit and the left button stop them from being renamed or dropped.
                    identifiers_ListView_From.Items.Add(knownParameterName, knownParameterName);
            }
            
            IFields queryFields = _schematicUtils.GetQueryFields(_parentObjectClass);
            if (queryFields != null)
            {
                for (int i = 0; i < queryFields.FieldCount; i++)
                {
                    IField field = queryFields.get_Field(i);
                    if (field == null)
                        continue;

                    switch (field.Type)
                    {
                        case esriFieldType.esriFieldTypeGeometry:
                        case esriFieldType.esriFieldTypeBlob:
                            break;
                        default:
                            // Field items carry their IField in Tag, which makes them non-editable
                            // and always returnable to this list.
                            identifiers_ListView_From.Items.Add(CreateListViewItem(field));
                            break;
                    }
                }
            }
            else
            {
                // Without query fields, the predefined table names are offered as the selectable
                // items.
                foreach (string tableName in PredefinedNames.GetPredefinedTableNames(_parentObjectClass))
                {
                    identifiers_ListView_From.Items.Add(CreateListViewItem(tableName));
                }
            }


            // Check populate only once
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the stored format string and parameter rows of an existing attribute. A new
        /// attribute gets the default text, an empty grid and a direct call to the text-change
        /// handler, so the grid gets one row per %s in that default text.
        /// </summary>
        private void ReadFormatted()
        {
            string val = _resUtils.GetString(format_TextBox.Name + ".Text");
            Object parameterNames = null;

            if (_isCreated)
            {
                ISchematicAttributeFormatted al = _attribute as ISchematicAttributeFormatted;
                if (al != null)
                {
                    val = al.Format;
                    parameterNames = al.ParameterNames;
                }
            }

            format_TextBox.Text = val;
            if (!_isCreated)
                format_TextBox.SelectAll();

            if (parameterNames != null)
                LoadQueryParameters(format_DataGridView, format_ComboBoxColumn, parameterNames);
            else
            {
                format_DataGridView.Rows.Clear();
                InitializeParameterSelection(format_ComboBoxColumn, true);
                format_TextBox_TextChanged(null, null);
            }

        }

        /// <summary>
        /// Reloads the external references, then shows the stored function name, parameters and
        /// reference of an existing attribute. A new attribute gets the default function name,
        /// selected, and the first reference; an existing attribute whose reference is not listed
        /// keeps no selection.
        /// </summary>
        private void ReadFunction()
        {
            string val = _resUtils.GetString(function_FunctionName_TextBox.Name + ".Text");
            string userProgId = string.Empty;
            object parameterNames = null;
            LoadExternalReferences(true);

            int index = -1;
            if (_isCreated && (_attribute is ISchematicAttributeFunction))
            {
                ISchematicAttributeFunction al = _attribute as ISchematicAttributeFunction;
                if (al != null)
                {
                    userProgId = al.UserProgId;
                    val = al.FunctionName;
                    parameterNames = al.ParameterNames;
                    index = function_ExternalReference_ImageComboBox.FindStringExact(userProgId);
                }
            }

            function_FunctionName_TextBox.Text = val;
            if (!_isCreated)
                function_FunctionName_TextBox.SelectAll();

            // Called even with null parameter names, so the grid is cleared and its choices are
            // reloaded in every case.
            LoadQueryParameters(function_DataGridView, function_ComboBoxColumn, parameterNames);

            // Select a field name from the list
            if (function_ExternalReference_ImageComboBox.Items.Count == 0)
                return;

            if (index >= 0)
                function_ExternalReference_ImageComboBox.SelectedIndex = index;
            else if (!_isCreated)
                function_ExternalReference_ImageComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists the dataset's external references with the ExternalReference image. The list is
        /// built once unless reLoad forces a refill.
        /// </summary>
        private void LoadExternalReferences(bool reLoad)
        {
            if (reLoad)
                function_ExternalReference_ImageComboBox.Items.Clear();
            if (function_ExternalReference_ImageComboBox.Items.Count > 0)
                return;
            

            // Check populate only once
            this.Cursor = Cursors.WaitCursor;

            // Populate the list with some fields
            foreach (string externalReferenceName in _schematicUtils.GetExternalReferences(_schematicDataset))
            {
                function_ExternalReference_ImageComboBox.Add(new ImageComboItem(externalReferenceName, "ExternalReference"));
            }

            // Check populate only once
            this.Cursor = Cursors.Default;

        }

        /// <summary>
        /// Checks the geometry radio button that matches an existing attribute's geometry type,
        /// refills the field combo, then selects the stored field. A new attribute gets the first
        /// field.
        /// </summary>
        private void ReadGeometry()
        {
            ISchematicAttributeGeometry al = null;

            if (_isCreated)
            {
                al = _attribute as ISchematicAttributeGeometry;
            }

            if (al != null)
            {
                switch (al.AttributeGeometryType)
                {
                    case esriSchematicAttributeGeometryType.esriSAGeometryX:
                        geometry_RadioButton_XCoordinate.Checked = true;
                        break;
                    case esriSchematicAttributeGeometryType.esriSAGeometryY:
                        geometry_RadioButton_YCoordinate.Checked = true;
                        break;
                    case esriSchematicAttributeGeometryType.esriSAGeometryVertices:
                        geometry_RadioButton_VerticesCoordinates.Checked = true;
                        break;
                }
            }


            // Query fields to identifier list items
            LoadQueryFields_Geometry(true);


            // Select a field name from the list 
            if (attribute_GeometryField_ImageComboBox.Items.Count == 0)
                return;

            // Find matching item
            int index = -1;
            if (al != null)
                index = attribute_GeometryField_ImageComboBox.FindStringExact(al.FieldName);

            // Select a field name from the list 
            if (index >= 0)
                attribute_GeometryField_ImageComboBox.SelectedIndex = index;
            else if (!_isCreated)
                attribute_GeometryField_ImageComboBox.SelectedIndex = 0;

        }

        /// <summary>
        /// Has no controls to fill. For an existing property-set attribute, it forces PropertyName
        /// to equal the attribute name and FieldName to the property-set field name, so reading
        /// this type also writes those two properties.
        /// </summary>
        private void ReadProperty()
        {
            // Force internal renaming
            // ... Property name is the same as the attribute name:
            // Indeed, in PropertySet the attribute name is stored in a nvarchar 260 column name 'PropertyName'
            if (_isCreated)
            {
                ISchematicAttributeProperty al = _attribute as ISchematicAttributeProperty;
                if (al != null)
                {
                    if (al.PropertyName != al.Name)
                        al.PropertyName = al.Name;
                    // Field name resolved from the property-set table name constant; every
                    // property attribute is pointed at this same field.
                    string FIELDNAME = Global.GetDescription(ECTableNames_Common.ELTF_PROPERTYSET);
                    if (al.FieldName != FIELDNAME)
                        al.FieldName = FIELDNAME;
                }
            }
        }

        /// <summary>
        /// Same sources as the identifier list, query fields or else predefined table names, but
        /// loaded into the geometry field combo; geometry and blob fields are excluded here too.
        /// </summary>
        private void LoadQueryFields_Geometry(bool reLoad)
        {
            if (reLoad)
                attribute_GeometryField_ImageComboBox.Items.Clear();
            if (attribute_GeometryField_ImageComboBox.Items.Count > 0)
                return;


            // Check populate only once
            this.Cursor = Cursors.WaitCursor;

            // When the Class has the classic two fields (ObjectID and Geometry), sometimes 
            // especially when it is a table without geometry field, it is fine to get the 
            // real field names, instead of the "standard" names...
            IFields queryFields = _schematicUtils.GetQueryFields(_parentObjectClass);
            if (queryFields != null)
            {
                // Populate the list with some geometry fields
                for (int i = 0; i < queryFields.FieldCount; i++)
                {
                    IField field = queryFields.get_Field(i);
                    if (field == null)
                        continue;

                    switch (field.Type)
                    {
                        case esriFieldType.esriFieldTypeGeometry:
                        case esriFieldType.esriFieldTypeBlob:
                            break;

                        default:
                            attribute_GeometryField_ImageComboBox.Add(CreateImageComboItem(field));
                            break;
                    }

                }
            }
            else
            {
                // Populate the list with some geometry fields
                foreach (string tableName in PredefinedNames.GetPredefinedTableNames(_parentObjectClass))
                {
                    attribute_GeometryField_ImageComboBox.Add(CreateImageComboItem(tableName));
                }
            }


            // Check populate only once
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// An existing attribute shows its query string and associated-data-source flag. A new one
        /// shows the default text and an unchecked box, since its query can only be edited after
        /// creation.
        /// </summary>
        private void ReadQuery()
        {
            string queryString = string.Empty;
            bool useAssociatedFeatureDataSource = false;

            if (_isCreated)
            {
                ISchematicAttributeQuery al = _attribute as ISchematicAttributeQuery;
                if (al != null)
                {
                    queryString = al.QueryString;
                    useAssociatedFeatureDataSource = al.UseAssociatedFeatureDataSource;
                }
            }
            else
            {
                queryString = _resUtils.GetString(query_TextBox.Name + ".Text");
            }

            // Set control text
            query_TextBox.Text = queryString;

            attribute_Query_CheckBox.Checked = useAssociatedFeatureDataSource;
        }

        /// <summary>
        /// Script text and parameter rows come from an existing attribute; a new one starts with an
        /// empty script and an empty grid.
        /// </summary>
        private void ReadScript()
        {
            string val = string.Empty;
            Object parameterNames = null;

            if (_isCreated)
            {
                ISchematicAttributeScript al = _attribute as ISchematicAttributeScript;
                if (al != null)
                {
                    val = al.Script;
                    parameterNames = al.ParameterNames;
                }
            }

            // Set control text
            script_TextBox.Text = val;

            // Load grid view control
            LoadQueryParameters(script_DataGridView, script_ComboBoxColumn, parameterNames);

        }

        /// <summary>
        /// Fills a grid's combo column with the parameter names a cell may take, taken from the
        /// attribute when it exists and from the class and subtype otherwise. Without reLoad, an
        /// already filled column is left as is; without a parent class, the column stays empty.
        /// </summary>
        private void InitializeParameterSelection(DataGridViewComboBoxColumn comboColumn, bool reLoad)
        {
            if (reLoad)
                comboColumn.Items.Clear();
            if (comboColumn.Items.Count > 0)
                return;


            if (_parentObjectClass == null)
                return;

            IList<string> parameterNames = null;
            if (_isCreated)
                parameterNames = _schematicUtils.GetQueryParameterNames(_attribute);
            else
                parameterNames = _schematicUtils.GetQueryParameterNames(_parentObjectClass, _attributeSubType);

            foreach (string parameterName in parameterNames)
            {
                comboColumn.Items.Add(parameterName);
            }
        }

        /// <summary>
        /// Rebuilds the grid from a string array, one row per stored name. A name missing from the
        /// column's choices is replaced by the first choice, and with no choices the cell stays
        /// empty. Example: stored {X, Q} with choices {A, X} gives rows X and A.
        /// </summary>
        private void LoadQueryParameters(DataGridView dgv, DataGridViewComboBoxColumn comboColumn, object parameterNames)
        {
            if ((dgv == null) || (comboColumn == null))
                return;

            dgv.Rows.Clear();
            InitializeParameterSelection(comboColumn, true);


            if (parameterNames == null)
                return;

            // The object must be a string array; any other type throws an InvalidCastException
            // here.
            foreach (string parameterName in (string[])parameterNames)
            {
                int rowIndex = dgv.Rows.Add();
                int colIndex = comboColumn.Items.IndexOf(parameterName);
                if ((colIndex < 0) && (comboColumn.Items.Count > 0))
                    colIndex = 0;

                if (colIndex >= 0)
                    dgv.Rows[rowIndex].Cells[comboColumn.Index].Value = comboColumn.Items[colIndex];
            }
        }

        /// <summary>
        /// Adds one row preset to the first available choice, or removes the last row. Removing
        /// from an empty grid returns before any change is raised.
        /// </summary>
        private void AddRemoveQueryParameter(DataGridView dgv, DataGridViewComboBoxColumn comboColumn, bool add)
        {
            if ((dgv == null) || (comboColumn == null))
                return;

            if (add)
            {
                int index = dgv.Rows.Add();
                // Makes the new row current, so it is ready for editing.
                dgv.CurrentCell = dgv.Rows[index].Cells[0];

                InitializeParameterSelection(comboColumn, false);
                if (comboColumn.Items.Count > 0)
                {
                    DataGridViewRow dgr = dgv.Rows[index];
                    if ((dgr.Cells[comboColumn.Index].Value == null) && (comboColumn.Items.Count > 0))
                        dgr.Cells[comboColumn.Index].Value = comboColumn.Items[0];
                }
            }
            else
            {
                if (dgv.Rows.Count == 0)
                    return;

                dgv.Rows.Remove(dgv.Rows[dgv.RowCount - 1]);
            }

            FireOnChangeEvent();

        }

        /// <summary>
        /// Collects the grid's non-null cell values in row order; empty cells are skipped, so three
        /// rows with an empty middle row give a two-element array.
        /// </summary>
        private string[] GetParameterNames(DataGridView dgv, DataGridViewComboBoxColumn comboColumn)
        {
            string[] parameterNames = new string[] { };

            foreach (DataGridViewRow dgr in dgv.Rows)
            {
                object val = dgr.Cells[comboColumn.Index].Value;

                if (val != null)
                {
                    Array.Resize(ref parameterNames, parameterNames.Length + 1);
                    parameterNames[parameterNames.Length - 1] = val.ToString();
                }
            }

            return parameterNames;
        }

    #endregion

    #region ProjectViewItem/ListViewItem/ImageComboBoxItem

        /// <summary>
        /// Field item whose image is chosen from the field and the parent class; the IField is kept
        /// as its tag.
        /// </summary>
        private ImageComboItem CreateImageComboItem(IField field)
        {
            return new ImageComboItem(field.Name, _schematicUtils.GetGeometryImageName(field, _parentObjectClass as ISchematicElementClass), field);
        }

        /// <summary>
        /// Plain name item with the table image; only the shape field name gets the element class's
        /// geometry image.
        /// </summary>
        private ImageComboItem CreateImageComboItem(string fieldName)
        {
            string imageName = "GeodatabaseTable";
            if (fieldName == Global.GetDescription(ECTableNames_Common.ELTF_SHAPE))
            {
                if (_parentObjectClass is ISchematicElementClass)
                {
                    ISchematicElementClass objectClass = _parentObjectClass as ISchematicElementClass;
                    imageName = _schematicUtils.GetGeometryImageName(objectClass);
                }
            }
            return new ImageComboItem(fieldName, imageName);
        }

        /// <summary>
        /// Builds a ProjectViewItem around a new ListViewItem for the attribute and keeps the
        /// attribute as the combo item's tag.
        /// </summary>
        private ImageComboItem CreateImageComboItem(ISchematicAttribute attribute)
        {
            ListViewItem listViewItem = new ListViewItem(attribute.Name);
            ProjectViewItem projectViewItem = new ProjectViewItem(listViewItem, attribute);
            return new ImageComboItem(attribute.Name, projectViewItem, attribute);
        }

        /// <summary>
        /// Type item for the type combo. Its text is the subtype's localized description and its
        /// Tag is a UID holding the matching class ID, which the type combo's SelectedIndexChanged
        /// copies into _attributeUID. A subtype not listed in the switch leaves the ID empty.
        /// </summary>
        private ImageComboItem CreateImageComboItem(ItemSubType itemSubType)
        {
            string id = string.Empty;

            switch (itemSubType)
            {
                case ItemSubType.AttributeAssociatedField:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeAssociatedField);
                    break;
                case ItemSubType.AttributeConstant:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeConstant);
                    break;
                case ItemSubType.AttributeDynamic:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeDynamic);
                    break;
                case ItemSubType.AttributeField:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeField);
                    break;
                case ItemSubType.AttributeFormatted:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeFormatted);
                    break;
                case ItemSubType.AttributeFunction:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeFunction);
                    break;
                case ItemSubType.AttributeGeometry:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeGeometry);
                    break;
                case ItemSubType.AttributeProperty:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeProperty);
                    break;
                case ItemSubType.AttributeQuery:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeQuery);
                    break;
                case ItemSubType.AttributeScript:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeScript);
                    break;
                case ItemSubType.AttributeStatic:
                    id = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeStatic);
                    break;
            }

            // This UID is what CreateSchematicAttribute and AlterSchematicAttributeCLSID receive
            // later.
            UID tagUID = new UIDClass();
            tagUID.Value = id;

            ProjectViewItem projectViewItem = CreateProjectViewItem(itemSubType);

            return new ImageComboItem(projectViewItem.Text, projectViewItem, tagUID);
        }

        /// <summary>
        /// A detached tree node is enough to carry the subtype; its text is the localized
        /// description.
        /// </summary>
        private ProjectViewItem CreateProjectViewItem(ItemSubType itemSubType)
        {
            return new ProjectViewItem(new TreeNode(ItemSubTypeToDescription(itemSubType)), ItemType.Attribute, itemSubType);
        }

        /// <summary>
        /// Maps a subtype to its localized display text, falling back to the enum name for any
        /// other subtype. LoadAttributeTypes searches the combo by this text, so it must match the
        /// text CreateImageComboItem used.
        /// </summary>
        private string ItemSubTypeToDescription(ItemSubType itemSubType)
        {
            string description = itemSubType.ToString();

            switch (itemSubType)
            {
                case ItemSubType.AttributeAssociatedField:
                    description = Properties.Resources.item_Attribute_AssociatedField;
                    break;
                case ItemSubType.AttributeConstant:
                    description = Properties.Resources.item_Attribute_Constant;
                    break;
                case ItemSubType.AttributeDynamic:
                    description = Properties.Resources.item_Attribute_Dynamic;
                    break;
                case ItemSubType.AttributeField:
                    description = Properties.Resources.item_Attribute_Field;
                    break;
                case ItemSubType.AttributeFormatted:
                    description = Properties.Resources.item_Attribute_Formatted;
                    break;
                case ItemSubType.AttributeFunction:
                    description = Properties.Resources.item_Attribute_Function;
                    break;
                case ItemSubType.AttributeGeometry:
                    description = Properties.Resources.item_Attribute_Geometry;
                    break;
                case ItemSubType.AttributeProperty:
                    description = Properties.Resources.item_Attribute_PropertySet;
                    break;
                case ItemSubType.AttributeQuery:
                    description = Properties.Resources.item_Attribute_Query;
                    break;
                case ItemSubType.AttributeScript:
                    description = Properties.Resources.item_Attribute_Script;
                    break;
                case ItemSubType.AttributeStatic:
                    description = Properties.Resources.item_Attribute_Static;
                    break;
            }

            return description;
        }

        /// <summary>
        /// The field name is used both as the item key and as its text; Tag holds the IField, which
        /// marks the item as a real field.
        /// </summary>
        private ListViewItem CreateListViewItem(IField field)
        {
            ListViewItem listViewItem = new ListViewItem(field.Name, field.Name);
            listViewItem.ImageKey = _schematicUtils.GetGeometryImageName(field, _parentObjectClass as ISchematicElementClass);
            listViewItem.Tag = field;
            return listViewItem;
        }

        /// <summary>
        /// Items made from names have no Tag, so BeforeLabelEdit lets them be renamed unless they
        /// are predefined parameter names.
        /// </summary>
        private ListViewItem CreateListViewItem(string fieldName)
        {
            ListViewItem listViewItem = new ListViewItem(fieldName, fieldName);

            string imageKey = "GeodatabaseTable";
            if (fieldName == Global.GetDescription(ECTableNames_Common.ELTF_SHAPE))
            {
                ISchematicElementClass objectClass = _parentObjectClass as ISchematicElementClass;
                imageKey = _schematicUtils.GetGeometryImageName(objectClass);
            }
            listViewItem.ImageKey = imageKey;

            return listViewItem;
        }

    #endregion

    #region Name/Value Handling

        /// <summary>
        /// Re-evaluates the predefined check box from the typed name. For an existing attribute it
        /// then renames the attribute and updates its tree node, list item and host label. The
        /// check box is then read back from the attribute, so the stored flag overrides the guess
        /// based on the name.
        /// </summary>
        private void WriteName()
        {
            attribute_PredefinedName_CheckBox.Checked = _schematicUtils.IsPredefinedAttributeName(_attributeName, _parentObjectClass);

            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated) && (_attribute.Name != _attributeName))
            {
                _attribute.Name = _attributeName;
                
                ISchematicAttributeManagement al = (ISchematicAttributeManagement)_attribute;
                attribute_PredefinedName_CheckBox.Checked = al.IsPredefined;

                if (_attributePvItem.TreeNode != null)
                    _attributePvItem.TreeNode.Text = _attribute.Name;
                if (_attributePvItem.ListViewItem != null)
                    _attributePvItem.ListViewItem.Text = _attribute.Name;
                if (ItemLabel != null)
                    ItemLabel.Text = _attribute.Name;
            }

            EnableOK();
            FireOnChangeEvent();
        }

        /// <summary>
        /// Pushes _storageMode to an existing attribute and reports a rejected mode in a message
        /// box. The evaluation buttons are filtered again afterwards, because the allowed
        /// evaluation modes are tested under the current storage mode.
        /// </summary>
        private void WriteStorageMode()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                try
                {
                    ISchematicAttributeManagement al = (ISchematicAttributeManagement)_attribute;
                    if (al.StorageMode != _storageMode)
                    {
                        esriSchematicAttributeEvaluationMode evaluationMode = al.EvaluationMode;
                        al.StorageMode = _storageMode;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "Error setting StorageMode", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            EnableEvaluationModes();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Pushes _evaluationMode to an existing attribute and reports a rejected mode in a message
        /// box.
        /// </summary>
        private void WriteEvaluationMode()
        {
            if ((!_ignoreEvents) && (_isCreated))
            {
                try
                {
                    ISchematicAttributeManagement al = (ISchematicAttributeManagement)_attribute;
                    if (al.EvaluationMode != _evaluationMode)
                    {
                        al.EvaluationMode = _evaluationMode;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "Error setting EvaluationMode", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Writes the combo's text rather than the selected item, so an identifier typed in
        /// DropDown mode is stored as typed.
        /// </summary>
        private void WriteAssociatedField()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated) && (_attribute is ISchematicAttributeAssociatedField))
            {
                ISchematicAttributeAssociatedField al = _attribute as ISchematicAttributeAssociatedField;
                if ((al != null) && (al.AssociatedFieldName != attribute_AssociatedField_ImageComboBox.Text))
                    al.AssociatedFieldName = attribute_AssociatedField_ImageComboBox.Text;
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// The text box value is stored as a string object, so a constant entered here is always
        /// text.
        /// </summary>
        private void WriteConstant()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeConstant al = _attribute as ISchematicAttributeConstant;
                if (al != null)
                {
                    object val = attribute_Value_TextBox.Text;
                    if (al.ConstantValue != val)
                        al.ConstantValue = val;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Builds the field name array from the selected list in its displayed order; that order is
        /// what the up and down buttons change.
        /// </summary>
        private void WriteField()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeField al = _attribute as ISchematicAttributeField;
                if (al != null)
                {
                    string[] fieldNames = new string[] { };

                    foreach (ListViewItem lvi in identifiers_ListView_To.Items)
                    {
                        Array.Resize(ref fieldNames, fieldNames.Length + 1);
                        fieldNames[fieldNames.Length - 1] = lvi.Text;
                    }

                    if (!fieldNames.Equals(al.FieldNames))
                        al.FieldNames = fieldNames;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Writes the format text and then the grid's parameter names, so both halves of the
        /// formatted attribute stay in step.
        /// </summary>
        private void WriteFormatted()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeFormatted al = _attribute as ISchematicAttributeFormatted;
                if (al != null)
                {
                    string format = format_TextBox.Text;
                    if (al.Format != format)
                        al.Format = format;

                    Object parameterNames = GetParameterNames(format_DataGridView, format_ComboBoxColumn);
                    if ((parameterNames != null) && (!parameterNames.Equals(al.ParameterNames)))
                        al.ParameterNames = parameterNames;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Unlike the other writers, this one raises OnChange only when a property of the attribute
        /// actually changed.
        /// </summary>
        private void WriteFunction()
        {
            // Check value alterability
            string userProgId = function_ExternalReference_ImageComboBox.Text;
            string functionName = function_FunctionName_TextBox.Text;
            Object parameterNames = GetParameterNames(function_DataGridView, function_ComboBoxColumn);
            bool hasChanged = false;

            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeFunction al = _attribute as ISchematicAttributeFunction;
                if (al != null)
                {
                    if (al.UserProgId != userProgId)
                    {
                        al.UserProgId = userProgId;
                        hasChanged = true;
                    }
                    if (al.FunctionName != functionName)
                    {
                        al.FunctionName = functionName;
                        hasChanged = true;
                    }
                    if ((parameterNames != null) && (!parameterNames.Equals(al.ParameterNames)))
                    {
                        al.ParameterNames = parameterNames;
                        hasChanged = true;
                    }
                }
            }

            EnableOK();

            if (hasChanged)
                FireOnChangeEvent();
        }

        /// <summary>
        /// Writes the chosen geometry type and the geometry field combo's text.
        /// </summary>
        private void WriteGeometry()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeGeometry al = _attribute as ISchematicAttributeGeometry;
                if (al != null)
                {
                    if (al.AttributeGeometryType != _geometryType)
                        al.AttributeGeometryType = _geometryType;
                    string fieldName = attribute_GeometryField_ImageComboBox.Text;
                    if (al.FieldName != fieldName)
                        al.FieldName = fieldName;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// The property name always follows the attribute name and the field is always the
        /// property-set field; no control feeds this writer.
        /// </summary>
        private void WritePropertySet()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeProperty al = _attribute as ISchematicAttributeProperty;
                if (al != null)
                {
                    string propertyName = al.Name;
                    if (al.PropertyName != propertyName)
                        al.PropertyName = propertyName;
                    string fieldName = Global.GetDescription(ECTableNames_Common.ELTF_PROPERTYSET);
                    if (al.FieldName != fieldName)
                        al.FieldName = fieldName;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Assigns the parent class's data source and the check box flag. The query string itself
        /// is only changed through the query editor dialog.
        /// </summary>
        private void WriteQuery()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeQuery al = _attribute as ISchematicAttributeQuery;
                if (al != null)
                {
                    // Use the parent object set a datasource
                    if (al.SchematicDataSource != _parentObjectClass.SchematicDataSource)
                        al.SchematicDataSource = _parentObjectClass.SchematicDataSource;
                    // Use same datasource as query object?
                    if (al.UseAssociatedFeatureDataSource != attribute_Query_CheckBox.Checked)
                        al.UseAssociatedFeatureDataSource = attribute_Query_CheckBox.Checked;
                }
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Writes only the script text; the parameter names have their own writer.
        /// </summary>
        private void WriteScript()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeScript al = _attribute as ISchematicAttributeScript;
                if ((al != null) && (al.Script != script_TextBox.Text))
                    al.Script = script_TextBox.Text;
            }

            EnableOK();

            FireOnChangeEvent();
        }

        /// <summary>
        /// Raises no OnChange itself. The cell-change handler raises it after this call, and row
        /// additions and removals get it from AddRemoveQueryParameter.
        /// </summary>
        private void WriteScriptParameterNames()
        {
            // Check value alterability
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeScript al = _attribute as ISchematicAttributeScript;
                if (al != null)
                {
                    Object parameterNames = GetParameterNames(script_DataGridView, script_ComboBoxColumn);
                    if ((parameterNames != null) && (!parameterNames.Equals(al.ParameterNames)))
                        al.ParameterNames = parameterNames;
                }
            }

            EnableOK();
        }

        /// <summary>
        /// Lists the class's attribute names, leaving out the edited attribute's own name so that
        /// keeping that name is not a clash.
        /// </summary>
        private void LoadExistingNames()
        {
            _existingNames = new List<string>();
            foreach (ISchematicAttribute attribute in _schematicUtils.GetSchematicAttributes(_parentObjectClass))
            {
                if ((!_isCreated) || (attribute.Name != _attribute.Name))
                    _existingNames.Add(attribute.Name);
            }
        }

        /// <summary>
        /// Produces a free name. It overwrites characters that differ from knownNonExistingName
        /// with underscores, up to as many as the two names differ in length; if nothing changed,
        /// it replaces the last character, and after that it appends underscores, repeating until
        /// no attribute has the name. Example: current 'Abc', typed 'Abcd' already taken: nothing
        /// differs in the first three characters, so the last becomes '_', giving 'Abc_'.
        /// </summary>
        private string ValidatedExistingName(string name, string knownNonExistingName)
        {
            // Check for existing name...
            if (!IsExistingName(name))
                return name;

            string validatedName = name;
            while (IsExistingName(validatedName))
            {
                string nextValidatedName = validatedName;

                int len = Math.Abs(validatedName.Length - knownNonExistingName.Length);
                int cpt = 0;
                for (int i = 0; i < validatedName.Length; i++)
                {
                    // Not for a Name composed or prefixed with spaces
                    if ((knownNonExistingName.Length > i) && (validatedName.Substring(i, 1) != knownNonExistingName.Substring(i, 1)))
                    {
                        nextValidatedName = nextValidatedName.Remove(i, 1).Insert(i, "_");
                        cpt += 1;
                    }
                    if (cpt == len)
                        break;
                }

                // No position differed, so the last character is forced to an underscore.
                if (validatedName == nextValidatedName)
                {
                    int i = nextValidatedName.Length - 1;
                    nextValidatedName = nextValidatedName.Remove(i, 1).Insert(i, "_");
                }

                // The name already ended with an underscore, so appending one more guarantees
                // progress.
                if (validatedName == nextValidatedName)
                    nextValidatedName += "_";

                validatedName = nextValidatedName;
            }

            return validatedName;
        }

        /// <summary>
        /// Case-insensitive check against _existingNames. An empty name, an empty current name, or
        /// a name equal to the current one ignoring case is never reported as existing.
        /// </summary>
        private bool IsExistingName(string name)
        {
            // Keep name if empty or identical to the current attribute name
            if ((string.IsNullOrEmpty(name)) || (string.IsNullOrEmpty(_attributeName)) || (_attributeName.Equals(name, StringComparison.OrdinalIgnoreCase)))
                return false;

            if ((_existingNames == null) || (_existingNames.Count == 0))
                return false;

            // Check for existing name
            foreach (string existingName in _existingNames)
            {
                if (name.Equals(existingName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Asks the geodatabase field checker for a valid table name; for a remote database
        /// workspace, only the bare table part of a qualified name is checked and returned. Without
        /// a workspace the checker runs unbound, and any exception returns the input name
        /// unchanged.
        /// </summary>
        private string ValidatedTableName(string name)
        {
            string tableName = name;
            string validatedName = name;
            try
            {
                IWorkspace workspace = null;
                if ((_schematicDataset != null) && (_schematicDataset.SchematicWorkspace != null) && (_schematicDataset.SchematicWorkspace.Workspace != null))
                    workspace = _schematicDataset.SchematicWorkspace.Workspace;

                IFieldChecker fc = new FieldChecker();

                if (workspace != null)
                {
                    fc.ValidateWorkspace = workspace;

                    if (workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                    {
                        string dbo, owner;
                        ((ISQLSyntax)workspace).ParseTableName(name, out dbo, out owner, out tableName);
                    }
                }

                fc.ValidateTableName(tableName, out validatedName);
            }
            catch
            {
            }

            return validatedName;
        }

        /// <summary>
        /// A name counts as invalid when the checker would change it in any way; a null name is
        /// also invalid.
        /// </summary>
        private bool IsInvalidTableName(string name)
        {
            string validatedName = ValidatedTableName(name);
            return ((name == null) || (validatedName != name));
        }

    #endregion

    #region Event Handlers

        /// <summary>
        /// For an existing attribute, a typed name that clashes with another attribute is replaced
        /// by ValidatedExistingName. The corrected text is written back with events off and the
        /// caret shifted by the length change, and that write renames nothing. Only text that
        /// needed no correction is stored in _attributeName and passed to WriteName.
        /// </summary>
        private void attribute_Name_ComboBox_TextChanged(object sender, EventArgs e)
        {
            // Check alterability
            if (_ignoreEvents)
                return;


            ComboBox comboBox = (ComboBox)sender;
            string name = comboBox.Text;
            if (_isCreated && IsExistingName(name))
                name = ValidatedExistingName(name, _attributeName);


            // Check value change
            if (name != comboBox.Text)
            {
                // Example: typed 'Abcd' with the caret at 4 becomes 'Abc_', so the offset is 0 and
                // the caret stays at 4; a longer correction moves the caret right, but never past
                // the end.
                int offset = (name.Length - comboBox.Text.Length);
                int position = comboBox.SelectionStart + offset;
                if (position > name.Length)
                    position = name.Length;

                _ignoreEvents = true;
                comboBox.Text = name;
                comboBox.SelectionStart = position;
                _ignoreEvents = false;
            }
            else
            {
                _attributeName = name;
                WriteName();
            }
        }

        /// <summary>
        /// Same correction logic as the combo handler, for the text box shown when no predefined
        /// names remain.
        /// </summary>
        private void attribute_Name_TextBox_TextChanged(object sender, EventArgs e)
        {
            // Check alterability
            if (_ignoreEvents)
                return;


            TextBox textBox = (TextBox)sender;
            string name = textBox.Text;
            if (_isCreated && IsExistingName(name))
                name = ValidatedExistingName(name, _attributeName);


            // Check value change
            if (name != textBox.Text)
            {
                int offset = (name.Length - textBox.Text.Length);
                int position = textBox.SelectionStart + offset;
                if (position > name.Length)
                    position = name.Length;

                _ignoreEvents = true;
                textBox.Text = name;
                textBox.SelectionStart = position;
                _ignoreEvents = false;
            }
            else
            {
                _attributeName = name;
                WriteName();
            }
        }

        private void attribute_GeometryField_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteGeometry();
        }

        private void attribute_Value_TextBox_TextChanged(object sender, EventArgs e)
        {
            WriteConstant();
        }

        /// <summary>
        /// Writes the flag directly instead of calling WriteQuery, so the data source is not
        /// reassigned by this toggle.
        /// </summary>
        private void attribute_Query_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if ((!_ignoreEvents) && (_isCreated))
            {
                ISchematicAttributeQuery al = _attribute as ISchematicAttributeQuery;
                if (al != null)
                    al.UseAssociatedFeatureDataSource = attribute_Query_CheckBox.Checked;
            }

            FireOnChangeEvent();
        }

        /// <summary>
        /// The four parameter buttons share AddRemoveQueryParameter; each one pairs a grid with its
        /// combo column.
        /// </summary>
        private void function_Button_Add_Click(object sender, EventArgs e)
        {
            AddRemoveQueryParameter(function_DataGridView, function_ComboBoxColumn, true);
        }

        private void function_Button_Remove_Click(object sender, EventArgs e)
        {
            AddRemoveQueryParameter(function_DataGridView, function_ComboBoxColumn, false);
        }

        private void script_Button_Add_Click(object sender, EventArgs e)
        {
            AddRemoveQueryParameter(script_DataGridView, script_ComboBoxColumn, true);
        }

        private void script_Button_Remove_Click(object sender, EventArgs e)
        {
            AddRemoveQueryParameter(script_DataGridView, script_ComboBoxColumn, false);
        }

        /// <summary>
        /// Records the new subtype and class ID, switches the visible panel, then lets AlterType
        /// change the class of an existing attribute. OnChange fires only when the UID values
        /// really differ from the previous ones and no change has been reported yet.
        /// </summary>
        private void attribute_Type_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboItem imageComboItem = ((ImageComboBox)sender).SelectedItem as ImageComboItem;
            if ((imageComboItem == null) || (imageComboItem.ProjectViewItem == null))
                return;
            UID previousTagUID = _attributeUID;
            _attributeUID = imageComboItem.Tag as UID;
            _attributeSubType = imageComboItem.ProjectViewItem.ItemSubType;


            // Show/Hide items
            ShowHideControls();
            // Need to set the attribute with the new type
            AlterType();


            if ((!_ignoreEvents) && (!HasChanged))
            {
                bool identical;
                if ((previousTagUID != null) && (_attributeUID != null))
                    identical = previousTagUID.Compare(_attributeUID);
                else
                    identical = ((previousTagUID == null) && (_attributeUID == null));
                if (!identical)
                    FireOnChangeEvent();
            }
        }

        /// <summary>
        /// Decides whether OK is enabled for a new attribute. The trimmed name must be non-empty
        /// and the type's required input must be present; types not listed here (Property, Query
        /// and the unsupported ones) need only a name. Existing attributes skip the check entirely.
        /// </summary>
        private void EnableOK()
        {
            if (_isCreated)
                return;

            // Check editing status
            bool validated = !(string.IsNullOrEmpty(_attributeName.Trim()));

            if (validated)
            {
                switch (_attributeSubType)
                {
                    case ItemSubType.AttributeAssociatedField:
                        validated = !(string.IsNullOrEmpty(attribute_AssociatedField_ImageComboBox.Text));
                        break;

                    case ItemSubType.AttributeConstant:
                        validated = !(string.IsNullOrEmpty(attribute_Value_TextBox.Text));
                        break;

                    case ItemSubType.AttributeField:
                        validated = identifiers_ListView_To.Items.Count > 0;
                        break;

                    case ItemSubType.AttributeFormatted:
                        validated = !(string.IsNullOrEmpty(format_TextBox.Text));
                        if (validated)
                        {
                            foreach (DataGridViewRow dgr in format_DataGridView.Rows)
                            {
                                object val = dgr.Cells[format_ComboBoxColumn.Index].Value;
                                // Every grid row needs a non-empty parameter, while an empty grid
                                // passes.
                                validated = ((val != null) && (val.ToString().Length > 0));
                                if (!validated)
                                    break;
                            }
                        }
                        break;

                    case ItemSubType.AttributeFunction:
                        // Requires a chosen external reference and a function name that is
                        // non-empty, contains no space or period and does not start with a digit 0
                        // to 9. Example: with a reference chosen, 'calc2' passes while '2calc' and
                        // 'my.calc' fail.
                        validated = !(string.IsNullOrEmpty(function_ExternalReference_ImageComboBox.Text)) && (!(string.IsNullOrEmpty(function_FunctionName_TextBox.Text))) && (!(function_FunctionName_TextBox.Text.Contains(" "))) && (!(function_FunctionName_TextBox.Text.Contains("."))) && (!(function_FunctionName_TextBox.Text.StartsWith("0"))) && (!(function_FunctionName_TextBox.Text.StartsWith("1"))) && (!(function_FunctionName_TextBox.Text.StartsWith("2"))) && (!(function_FunctionName_TextBox.Text.StartsWith("3"))) && (!(function_FunctionName_TextBox.Text.StartsWith("4"))) && (!(function_FunctionName_TextBox.Text.StartsWith("5"))) && (!(function_FunctionName_TextBox.Text.StartsWith("6"))) && (!(function_FunctionName_TextBox.Text.StartsWith("7"))) && (!(function_FunctionName_TextBox.Text.StartsWith("8"))) && (!(function_FunctionName_TextBox.Text.StartsWith("9")));
                        break;

                    case ItemSubType.AttributeGeometry:
                        validated = !(string.IsNullOrEmpty(attribute_GeometryField_ImageComboBox.Text));
                        break;

                    case ItemSubType.AttributeScript:
                        validated = !(string.IsNullOrEmpty(script_TextBox.Text));
                        if (validated)
                        {
                            foreach (DataGridViewRow dgr in script_DataGridView.Rows)
                            {
                                object val = dgr.Cells[script_ComboBoxColumn.Index].Value;
                                validated = ((val != null) && (val.ToString().Length > 0));
                                if (!validated)
                                    break;
                            }
                        }
                        break;
                }
            }

            ok_Button.Enabled = validated;
        }

        /// <summary>
        /// The predefined state changes which storage modes are allowed, and the storage mode
        /// changes which evaluation modes are allowed, so they are refreshed in that order.
        /// </summary>
        private void attribute_PredefinedName_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Compatible storage mode and ditto evaluation mode
            EnableStorageModes();
            EnableEvaluationModes();
        }

        /// <summary>
        /// Changes an existing attribute's class to _attributeUID through the parent class's design
        /// interface, then fetches the replacement attribute by name and points the project view
        /// item at it. Nothing happens while events are ignored, for a new attribute, or when the
        /// class ID is unchanged. The controls are read again in every case.
        /// </summary>
        public void AlterType()
        {
            // Check event processing
            if (_ignoreEvents)
                return;

            try
            {
                // A type alteration is only possible when the attribute is already created
                if ((_isCreated) && (_attributeUID != null) && (!_attribute.CLSID.Compare(_attributeUID)))
                {
                    ISchematicAttributeDesign sas = (ISchematicAttributeDesign)_parentObjectClass;
                    ISchematicAttributeContainer sac = (ISchematicAttributeContainer)_parentObjectClass;
                    sas.AlterSchematicAttributeCLSID(_attributeName, _attributeUID);
                    // The old object is not reused after the class change; the attribute is looked
                    // up again by name.
                    _attribute = sac.GetSchematicAttribute(_attributeName, false);
                    _attributePvItem.SchematicObject = _attribute;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Properties.Resources.error_UnableToChangeType, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                ReadAttributeProperties();
                UpdateOptionalItems();
            }
        }

        /// <summary>
        /// Updates the host picture box and label, when they are set and visible, with the large
        /// image of the attribute type and the color of its tree node.
        /// </summary>
        private void UpdateOptionalItems()
        {
            // Update item optional user interface graphical items
            if ((ItemPictureBox != null) && (LargeImageList != null) && (ItemPictureBox.Visible))
            {
                Image srcImage = LargeImageList.Images[GetImageKey()];
                if (srcImage != null)
                {
                    ItemPictureBox.Image = srcImage;
                    if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    {
                        srcImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                }
            }

            // Update item optional user interface text items
            if ((ItemLabel != null) && (ItemLabel.Visible) && (_attributePvItem != null))
            {
                ItemLabel.ForeColor = _attributePvItem.TreeNode.ForeColor;
            }
        }

        /// <summary>
        /// Prefers the attribute's tree node image key, then the key of a freshly built item for
        /// the subtype, and falls back to the 'Question' image.
        /// </summary>
        private string GetImageKey()
        {
            if ((_attributePvItem != null) && (_attributePvItem.TreeNode != null))
                return _attributePvItem.TreeNode.ImageKey;

            ProjectViewItem pvItem = CreateProjectViewItem(_attributeSubType);
            if ((pvItem != null) && (pvItem.TreeNode != null))
                return pvItem.TreeNode.ImageKey;

            return "Question";
        }
        
        /// <summary>
        /// Counts the %s directives in the format text, then adds or removes grid rows until there
        /// is exactly one parameter row per directive. Example: 'Pipe %s of %s' with one row gives
        /// two directives, so one row is added; rows are always removed from the end.
        /// </summary>
        private void format_TextBox_TextChanged(object sender, EventArgs e)
        {
            int formattingDirectiveCount = 0;
            int index = -1;

            do
            {
                index = format_TextBox.Text.IndexOf("%s", (index + 1));
                if (index < 0)
                    break;
                formattingDirectiveCount += 1;
            } while (true);


            int difference = (formattingDirectiveCount - format_DataGridView.RowCount);
            // The difference is recomputed from RowCount after each step, and a negative
            // difference implies there are rows left to remove.
            while (difference != 0)
            {
                AddRemoveQueryParameter(format_DataGridView, format_ComboBoxColumn, (difference > 0));
                difference = (formattingDirectiveCount - format_DataGridView.RowCount);
            }
            
            WriteFormatted();
        }

        private void format_DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            WriteFormatted();
        }

        private void function_ExternalReference_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WriteFunction();
        }

        private void function_FunctionName_TextBox_TextChanged(object sender, EventArgs e)
        {
            WriteFunction();
        }

        /// <summary>
        /// Row additions, row removals and cell edits all rewrite the full function definition.
        /// </summary>
        private void function_DataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            WriteFunction();
        }

        private void function_DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            WriteFunction();
        }

        private void function_DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            WriteFunction();
        }

        private void script_TextBox_TextChanged(object sender, EventArgs e)
        {
            WriteScript();
        }

        private void script_DataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            WriteScriptParameterNames();
        }

        private void script_DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            WriteScriptParameterNames();
        }

        /// <summary>
        /// Cell edits write the script parameters and raise OnChange; row additions and removals
        /// get their OnChange from AddRemoveQueryParameter.
        /// </summary>
        private void script_DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            WriteScriptParameterNames();
            FireOnChangeEvent();
        }

        private void GeometryRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            // Winforms call this event twice, one for selected item and one for the deselected item
            // We only need the selected item...
            if (!radioButton.Checked)
                return;

            // The Tag was set by LoadRadioButtonTags.
            _geometryType = (esriSchematicAttributeGeometryType)radioButton.Tag;
            WriteGeometry();
        }

        /// <summary>
        /// Adds a uniquely named placeholder identifier, selects and writes it, then switches the
        /// combo to an editable DropDown so the user can type the real name. Enter in KeyPress
        /// commits it, and leaving the combo ends edit mode.
        /// </summary>
        private void attribute_AssociatedField_Button_Click(object sender, EventArgs e)
        {
            ImageComboItem imageComboItem = AddNewIdentifier(attribute_AssociatedField_ImageComboBox);

            attribute_AssociatedField_ImageComboBox.SelectedIndex = imageComboItem.Index;
            WriteAssociatedField();

            _beforeEditText = imageComboItem.Text;
            _isEditingAssociatedFieldIdentifier = true;

            attribute_AssociatedField_ImageComboBox.DropDownStyle = ComboBoxStyle.DropDown;

            attribute_AssociatedField_Button.Enabled = false;
            if (attribute_AssociatedField_ImageComboBox.CanFocus)
                attribute_AssociatedField_ImageComboBox.Focus();
        }

        /// <summary>
        /// On Enter during identifier editing, the placeholder item is replaced by the typed text:
        /// the old item is removed, and a new item is added unless that name already exists, in
        /// which case the existing item is selected. Selecting the item writes it through
        /// SelectedIndexChanged, and the combo returns to DropDownList.
        /// </summary>
        private void attribute_AssociatedField_ImageComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((_isEditingAssociatedFieldIdentifier) && (e.KeyChar == '\r'))
            {
                ImageComboItem oldImageComboItem = null;
                int oldIndex = attribute_AssociatedField_ImageComboBox.FindStringExact(_beforeEditText);
                if (oldIndex >= 0)
                {
                    oldImageComboItem = (ImageComboItem)attribute_AssociatedField_ImageComboBox.Items[oldIndex];
                }

                string newText = attribute_AssociatedField_ImageComboBox.Text;
                // Replacement happens only when the placeholder is still found, the text is not
                // empty and the text actually changed.
                if ((oldImageComboItem != null) && (!string.IsNullOrEmpty(newText)) && (oldImageComboItem.Text != newText))
                {
                    attribute_AssociatedField_ImageComboBox.Items.Remove(oldImageComboItem);
                    oldImageComboItem = null;
                    oldIndex = attribute_AssociatedField_ImageComboBox.FindStringExact(newText);
                    if (oldIndex < 0)
                    {
                        oldImageComboItem = new ImageComboItem(newText);
                        attribute_AssociatedField_ImageComboBox.Add(oldImageComboItem);
                        oldIndex = oldImageComboItem.Index;
                    }
                }
                else if (oldImageComboItem != null)
                {
                    oldIndex = oldImageComboItem.Index;
                }


                // Manage settings
                if (oldIndex >= 0)
                    attribute_AssociatedField_ImageComboBox.SelectedIndex = oldIndex;
                else if (attribute_AssociatedField_ImageComboBox.Items.Count > 0)
                    attribute_AssociatedField_ImageComboBox.SelectedIndex = 0;


                attribute_AssociatedField_ImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

                attribute_AssociatedField_Button.Enabled = true;
                _isEditingAssociatedFieldIdentifier = false;
            }
        }

        /// <summary>
        /// Leaving the combo ends edit mode; typed text is only committed by Enter.
        /// </summary>
        private void attribute_AssociatedField_ImageComboBox_Leave(object sender, EventArgs e)
        {
            attribute_AssociatedField_ImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            attribute_AssociatedField_Button.Enabled = true;
            _isEditingAssociatedFieldIdentifier = false;
        }

        private void attribute_AssociatedField_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Check alterability
            if (_ignoreEvents)
                return;

            WriteAssociatedField();

            attribute_AssociatedField_ImageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            attribute_AssociatedField_Button.Enabled = true;
            _isEditingAssociatedFieldIdentifier = false;
        }

        /// <summary>
        /// Moves the selected available identifiers to the end of the selected list, then writes
        /// the new field list.
        /// </summary>
        private void identifiers_Button_Right_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in identifiers_ListView_From.SelectedItems)
            {
                identifiers_ListView_From.Items.Remove(lvi);
                identifiers_ListView_To.Items.Add(lvi);
            }

            WriteField();
        }

        /// <summary>
        /// Returns the selected identifiers to the available list. Untagged items that are not
        /// predefined parameter names are simply dropped, while items with a field Tag always go
        /// back.
        /// </summary>
        private void identifiers_Button_Left_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvi in identifiers_ListView_To.SelectedItems)
            {
                identifiers_ListView_To.Items.Remove(lvi);

                if (lvi.Tag == null)
                {
                    bool isPredefinedParameterName;
                    if (_isCreated)
                        isPredefinedParameterName = _schematicUtils.IsPredefinedParameterName(lvi.Text, _attribute);
                    else
                        isPredefinedParameterName = _schematicUtils.IsPredefinedParameterName(lvi.Text, _attributeSubType);

                    if (!(isPredefinedParameterName))
                        continue;
                }

                identifiers_ListView_From.Items.Add(lvi);
            }

            WriteField();
        }

        /// <summary>
        /// Moves each selected item one place up, scanning from the second item down the list. A
        /// block of adjacent selected items moves together, because each item is visited after the
        /// one above it has moved; the first item never moves.
        /// </summary>
        private void identifiers_Button_Up_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < identifiers_ListView_To.Items.Count; i++)
            {
                ListViewItem item = identifiers_ListView_To.Items[i];
                if (item.Selected)
                {
                    item.Remove();
                    identifiers_ListView_To.Items.Insert((i - 1), item);
                }
            }

            WriteField();
        }

        /// <summary>
        /// Mirror of the up button. It scans from the second-to-last item toward the top, so the
        /// last item never moves and adjacent selections shift together.
        /// </summary>
        private void identifiers_Button_Down_Click(object sender, EventArgs e)
        {
            for (int i = identifiers_ListView_To.Items.Count - 2; i >= 0; i--)
            {
                ListViewItem item = identifiers_ListView_To.Items[i];
                if (item.Selected)
                {
                    item.Remove();
                    identifiers_ListView_To.Items.Insert((i + 1), item);
                }
            }
            
            WriteField();
        }

        private void identifiers_ListView_From_DoubleClick(object sender, EventArgs e)
        {
            // Check simulated button availability on ListView DoubleClick event
            if (identifiers_Button_Right.Enabled)
                identifiers_Button_Right.PerformClick();
        }

        private void identifiers_ListView_To_DoubleClick(object sender, EventArgs e)
        {
            // Check simulated button availability on ListView DoubleClick event
            if (identifiers_Button_Left.Enabled)
                identifiers_Button_Left.PerformClick();
        }

        private void identifiers_ListView_From_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableIdentifierButtons();
        }

        private void identifiers_ListView_To_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            EnableIdentifierButtons();
        }

        /// <summary>
        /// Enables the move buttons from the current selections. Up is disabled when the first item
        /// is selected and Down when the last one is, even if other items are also selected. Add is
        /// always enabled again, which undoes BeforeLabelEdit's lockout.
        /// </summary>
        private void EnableIdentifierButtons()
        {
            identifiers_Button_Right.Enabled = (identifiers_ListView_From.SelectedItems.Count > 0);
            identifiers_Button_Left.Enabled = (identifiers_ListView_To.SelectedItems.Count > 0);
            identifiers_Button_Add.Enabled = true;

            if (identifiers_ListView_To.SelectedItems.Count == 0)
            {
                identifiers_Button_Up.Enabled = false;
                identifiers_Button_Down.Enabled = false;
                return;
            }

            bool top = identifiers_ListView_To.Items[0].Selected;
            bool bottom = identifiers_ListView_To.Items[identifiers_ListView_To.Items.Count - 1].Selected;
            
            identifiers_Button_Up.Enabled = !(top);
            identifiers_Button_Down.Enabled = !(bottom);
        }

        private void identifiers_ListView_To_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.F2)
            {
                ListViewItem item = _schematicUtils.GetSelectedItem(identifiers_ListView_To);
                if (item != null)
                {
                    item.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Clears the selection, appends a uniquely named identifier and starts its label edit at
        /// once; the field list is written when AfterLabelEdit accepts a name.
        /// </summary>
        private void identifiers_Button_Add_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in identifiers_ListView_To.Items)
            {
                item.Selected = false;
            }
            // Add new item to ListView
            AddNewIdentifier(identifiers_ListView_To).BeginEdit();
        }

        /// <summary>
        /// Only untagged items that are not predefined parameter names can be renamed. For those,
        /// all identifier buttons are disabled and _isEditingFieldIdentifier stops Enter from
        /// triggering OK during the edit.
        /// </summary>
        private void identifiers_ListView_To_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = ((ListView)sender).Items[e.Item];

            // Only user defined identifiers can be edited
            bool editable = (item.Tag == null);
            if (editable)
            {
                if (_isCreated)
                    editable = !(_schematicUtils.IsPredefinedParameterName(item.Text, _attribute));
                else
                    editable = !(_schematicUtils.IsPredefinedParameterName(item.Text, _attributeSubType));
            }

            if (!editable)
                e.CancelEdit = true;
            else
            {
                // No event processing allowed
                identifiers_Button_Right.Enabled = false;
                identifiers_Button_Left.Enabled = false;
                identifiers_Button_Up.Enabled = false;
                identifiers_Button_Down.Enabled = false;
                identifiers_Button_Add.Enabled = false;

                _isEditingFieldIdentifier = true;
            }
        }

        /// <summary>
        /// Accepts the new label unless another item already has it, ignoring case. An empty label,
        /// from a cancelled or cleared edit, keeps the current text, which is still checked for
        /// duplicates. The item stays selected and the buttons are re-evaluated either way.
        /// </summary>
        private void identifiers_ListView_To_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            ListViewItem item = ((ListView)sender).Items[e.Item];
            string parameterName = e.Label;
            if (string.IsNullOrEmpty(parameterName))
                parameterName = item.Text;

            // Check for existing name
            if (!(string.IsNullOrEmpty(parameterName)))
            {
                foreach (ListViewItem identifier in identifiers_ListView_To.Items)
                {
                    if ((!(identifier.Equals(item)) && (identifier.Text.Equals(parameterName, StringComparison.OrdinalIgnoreCase))))
                    {
                        e.CancelEdit = true;
                        break;
                    }
                }
            }
            else
                e.CancelEdit = true;


            if (!(e.CancelEdit))
            {
                item.Text = parameterName;
                WriteField();
            }

            item.Selected = true;
            EnableIdentifierButtons();
            _isEditingFieldIdentifier = false;
        }

        /// <summary>
        /// Returns a new untagged item named after the default identifier name, with 1, 2 and so on
        /// appended until the combo does not hold the name. Example: base and base1 exist, so base2
        /// is added.
        /// </summary>
        private ImageComboItem AddNewIdentifier(ImageComboBox imageComboBox)
        {
            string baseName = Properties.Resources.NewDefaultName_Identifier;

            string name = baseName;
            int nameIdCount = 0;
            while (imageComboBox.FindStringExact(name) >= 0)
                name = baseName + System.Convert.ToString(++nameIdCount);

            ImageComboItem iptItem = new ImageComboItem(name);
            iptItem.Tag = null;
            imageComboBox.Add(iptItem);

            return iptItem;
        }

        /// <summary>
        /// Same naming scheme, compared case-insensitively against the list's item texts.
        /// </summary>
        private ListViewItem AddNewIdentifier(ListView listView)
        {
            string baseName = Properties.Resources.NewDefaultName_Identifier;

            string name = baseName;
            int nameIdCount = 0;
            while (true)
            {
                bool exists = false;
                foreach (ListViewItem parameterNameItem in listView.Items)
                {
                    exists = parameterNameItem.Text.Equals(name, StringComparison.OrdinalIgnoreCase);
                    if (exists)
                        break;
                }

                if (!exists)
                    break;

                name = baseName + System.Convert.ToString(++nameIdCount);
            }

            ListViewItem listItem = new ListViewItem(name);
            listItem.Tag = null;
            listView.Items.Add(listItem);

            return listItem;
        }

        // Show/Hide controls depending on the attribute type
        private void ShowHideControls()
        {
            // Starts with every optional control hidden and moves the ones for _attributeSubType
            // to the shown list, loading their contents without a reload so that switching back
            // keeps earlier choices. Focus moves to the type's main control only for a new
            // attribute.
            IList<Control> shownControls = new List<Control>();
            IList<Control> hiddenControls = new List<Control>();
            Control focusedControl = null;

            // All optional controls are hidden by default
            hiddenControls.Add(attribute_GeometryField_ImageComboBox);
            hiddenControls.Add(attribute_GeometryField_Label);
            hiddenControls.Add(attribute_AssociatedField_ImageComboBox);
            hiddenControls.Add(attribute_AssociatedField_Label);
            hiddenControls.Add(attribute_AssociatedField_Button);
            hiddenControls.Add(attribute_Value_TextBox);
            hiddenControls.Add(attribute_Value_Label);
            hiddenControls.Add(attribute_Query_CheckBox);
            hiddenControls.Add(attribute_UnsupportedVersion_Label);
            hiddenControls.Add(identifiers_GroupBox);
            hiddenControls.Add(format_GroupBox);
            hiddenControls.Add(function_GroupBox);
            hiddenControls.Add(geometry_GroupBox);
            hiddenControls.Add(query_GroupBox);
            hiddenControls.Add(script_GroupBox);

            // Determine shown controls and the focusing control
            switch (_attributeSubType)
            {
                case ItemSubType.AttributeAssociatedField:
                    hiddenControls.Remove(attribute_AssociatedField_ImageComboBox);
                    shownControls.Add(attribute_AssociatedField_ImageComboBox);
                    hiddenControls.Remove(attribute_AssociatedField_Label);
                    shownControls.Add(attribute_AssociatedField_Label);
                    hiddenControls.Remove(attribute_AssociatedField_Button);
                    shownControls.Add(attribute_AssociatedField_Button);
                    focusedControl = attribute_AssociatedField_ImageComboBox;
                    LoadObjectClassFields(false);
                    break;

                case ItemSubType.AttributeConstant:
                    hiddenControls.Remove(attribute_Value_TextBox);
                    shownControls.Add(attribute_Value_TextBox);
                    hiddenControls.Remove(attribute_Value_Label);
                    shownControls.Add(attribute_Value_Label);
                    focusedControl = attribute_Value_TextBox;
                    break;

                case ItemSubType.AttributeField:
                    hiddenControls.Remove(identifiers_GroupBox);
                    shownControls.Add(identifiers_GroupBox);
                    focusedControl = identifiers_ListView_From;
                    LoadQueryFields_Field(false);
                    break;

                case ItemSubType.AttributeFormatted:
                    hiddenControls.Remove(format_GroupBox);
                    shownControls.Add(format_GroupBox);
                    focusedControl = format_TextBox;
                    InitializeParameterSelection(format_ComboBoxColumn, false);
                    break;

                case ItemSubType.AttributeFunction:
                    hiddenControls.Remove(function_GroupBox);
                    shownControls.Add(function_GroupBox);
                    focusedControl = function_ExternalReference_ImageComboBox;
                    LoadExternalReferences(false);
                    InitializeParameterSelection(function_ComboBoxColumn, false);
                    break;

                case ItemSubType.AttributeGeometry:
                    hiddenControls.Remove(attribute_GeometryField_ImageComboBox);
                    shownControls.Add(attribute_GeometryField_ImageComboBox);
                    hiddenControls.Remove(attribute_GeometryField_Label);
                    shownControls.Add(attribute_GeometryField_Label);
                    hiddenControls.Remove(geometry_GroupBox);
                    shownControls.Add(geometry_GroupBox);
                    focusedControl = attribute_GeometryField_ImageComboBox;
                    LoadQueryFields_Geometry(false);

                    // Point-like element types allow only X or Y coordinates, and link types allow
                    // only vertices, which is then checked.
                    if (_parentObjectClass is ISchematicElementClass)
                    {
                        switch (((ISchematicElementClass)_parentObjectClass).SchematicElementType)
                        {
                            case esriSchematicElementType.esriSchematicNodeType:
                            case esriSchematicElementType.esriSchematicNodeOnLinkType:
                            case esriSchematicElementType.esriSchematicLinkPointType:
                                geometry_RadioButton_XCoordinate.Enabled = true;
                                geometry_RadioButton_YCoordinate.Enabled = true;
                                geometry_RadioButton_VerticesCoordinates.Enabled = false;
                                if (geometry_RadioButton_VerticesCoordinates.Checked)
                                    geometry_RadioButton_XCoordinate.Checked = true;
                                break;

                            case esriSchematicElementType.esriSchematicLinkType:
                            case esriSchematicElementType.esriSchematicSubLinkType:
                                geometry_RadioButton_XCoordinate.Enabled = false;
                                geometry_RadioButton_YCoordinate.Enabled = false;
                                geometry_RadioButton_VerticesCoordinates.Enabled = true;
                                geometry_RadioButton_VerticesCoordinates.Checked = true;
                                if ((geometry_RadioButton_XCoordinate.Checked) || (geometry_RadioButton_YCoordinate.Checked))
                                    geometry_RadioButton_VerticesCoordinates.Checked = true;
                                break;
                        }
                    }
                    break;

                case ItemSubType.AttributeQuery:
                    // The data source check box is shown only when the parent is an element class.
                    if (_parentObjectClass is ISchematicElementClass)
                    {
                        hiddenControls.Remove(attribute_Query_CheckBox);
                        shownControls.Add(attribute_Query_CheckBox);
                    }
                    hiddenControls.Remove(query_GroupBox);
                    shownControls.Add(query_GroupBox);
                    focusedControl = editQuery_Button;
                    break;

                case ItemSubType.AttributeScript:
                    hiddenControls.Remove(script_GroupBox);
                    shownControls.Add(script_GroupBox);
                    focusedControl = script_TextBox;
                    InitializeParameterSelection(script_ComboBoxColumn, false);
                    break;

                // Unsupported for now
                case ItemSubType.AttributeDynamic:
                case ItemSubType.AttributeStatic:
                    hiddenControls.Remove(attribute_UnsupportedVersion_Label);
                    shownControls.Add(attribute_UnsupportedVersion_Label);
                    break;
            }

            foreach (Control control in hiddenControls)
            {
                control.Hide();
            }

            foreach (Control control in shownControls)
            {
                control.Show();
            }

            // Set focus control
            if ((!_isCreated) && (focusedControl != null) && (focusedControl.CanFocus))
                focusedControl.Focus();

        }

    #region Storage/Evaluation mode handling

        /// <summary>
        /// WriteStorageMode already raises OnChange, so the second call returns at once because
        /// HasChanged is set or events are ignored.
        /// </summary>
        private void StorageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Catch only the checked event
            RadioButton rb = (RadioButton)sender;
            if (!(rb.Checked))
                return;


            _storageMode = (esriSchematicAttributeStorageMode)rb.Tag;
            WriteStorageMode();


            FireOnChangeEvent();
        }

        private void storage_RadioButton_Field_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(storage_RadioButton_Field.Text);
        }

        private void storage_RadioButton_PropertySet_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(storage_RadioButton_PropertySet.Text);
        }

        private void storage_RadioButton_NoStorage_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(storage_RadioButton_NoStorage.Text);
        }

        private void EvaluationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Catch only the checked event
            RadioButton rb = (RadioButton)sender;
            if (!(rb.Checked))
                return;

            
            _evaluationMode = (esriSchematicAttributeEvaluationMode)rb.Tag;
            WriteEvaluationMode();


            FireOnChangeEvent();
        }

        private void attribute_Name_ComboBox_MouseMove(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(attribute_Name1_Label.Text, false, true);
        }

        private void attribute_Query_CheckBox_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(attribute_Query_CheckBox.Text);
        }

        private void attribute_PredefinedName_CheckBox_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(attribute_PredefinedName_CheckBox.Text);
        }

        private void evaluation_RadioButton_Build_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(evaluation_RadioButton_Build.Text);
        }

        private void evaluation_RadioButton_Load_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(evaluation_RadioButton_Load.Text);
        }

        private void evaluation_RadioButton_Draw_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(evaluation_RadioButton_Draw.Text);
        }

        private void evaluation_RadioButton_OnTheFly_MouseHover(object sender, EventArgs e)
        {
            longPopDelay_ToolTip.ToolTipTitle = _resUtils.RemoveSpecialCharacters(evaluation_RadioButton_OnTheFly.Text);
        }

        /// <summary>
        /// Creates a throwaway attribute of the chosen class ID and tries each storage mode on it;
        /// a mode whose assignment throws is hidden. A predefined name hides all modes, disables
        /// the group, shows the not-applicable label and forces Field storage. When the checked
        /// button was hidden, the class's default storage mode is checked instead. The probe is
        /// deleted at the end.
        /// </summary>
        private void EnableStorageModes()
        {
            // Instanciate a temporary UI Object
            ISchematicAttribute tempAttribute = Global.CreateObjectFromClassID(_attributeUID) as ISchematicAttribute;
            if (tempAttribute == null)
                return;
            ISchematicAttributeManagement attributeManagement = (ISchematicAttributeManagement)tempAttribute;


            // Set and Retrieve the default userInterfaceStorageMode
            esriSchematicAttributeStorageMode userInterfaceDefaultStorageMode = attributeManagement.StorageMode;


            // Test all enumSchematicStorageMode(s) { esriAttributeStorageAsField = 1, esriAttributeStorageNone = 0, esriAttributeStorageAsPropertySetProperty = 2 }
            esriSchematicAttributeStorageMode[] storageModes = (esriSchematicAttributeStorageMode[])System.Enum.GetValues(typeof(esriSchematicAttributeStorageMode));
            bool enabledRadioButtonSelected = true;
            foreach (esriSchematicAttributeStorageMode storageMode in storageModes)
            {
                RadioButton rb = null;

                // Use each storage mode
                switch (storageMode)
                {
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsField:
                        rb = storage_RadioButton_Field;
                        break;

                    case esriSchematicAttributeStorageMode.esriAttributeStorageNone:
                        rb = storage_RadioButton_NoStorage;
                        break;

                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsPropertySetProperty:
                        rb = storage_RadioButton_PropertySet;
                        break;
                }

                if (rb != null)
                {
                    // Test for storage mode admissibility
                    bool valid = true;
                    if (attribute_PredefinedName_CheckBox.Checked)
                        valid = false;
                    else
                    {
                        try
                        {
                            attributeManagement.StorageMode = storageMode;
                        }
                        catch
                        {
                            valid = false;
                        }
                    }
                    // Records whether the currently checked button passed the test.
                    if (rb.Checked)
                        enabledRadioButtonSelected = valid;

                    // Depending on the result of the test, hide or show radio button
                    rb.Visible = valid;
                }
            }


            // Show the storage mode box over the radio buttons
            storage_GroupBox.Enabled = !(attribute_PredefinedName_CheckBox.Checked);
            storage_NotApplicable_Label.Visible = attribute_PredefinedName_CheckBox.Checked;
            if (attribute_PredefinedName_CheckBox.Checked)
                storage_RadioButton_Field.Checked = true;

            // No visible/enabled radio button selected...
            else if ((!enabledRadioButtonSelected))
            {
                switch (userInterfaceDefaultStorageMode)
                {
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsField:
                        storage_RadioButton_Field.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageNone:
                        storage_RadioButton_NoStorage.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsPropertySetProperty:
                        storage_RadioButton_PropertySet.Checked = true;
                        break;
                }
            }

            // Destroy the temporary UI Object
            tempAttribute.Delete();
        
        }

        /// <summary>
        /// Probes the evaluation modes on a throwaway attribute set to the current storage mode.
        /// OnDraw is hidden for a predefined name or a non-element class and tested otherwise;
        /// OnTheFly is hidden for a predefined name and tested otherwise; the other modes stay
        /// visible unless assigning them throws. If the checked button is hidden, the probe's
        /// default evaluation mode is checked.
        /// </summary>
        private void EnableEvaluationModes()
        {
            // Instanciate a temporary UI Object
            ISchematicAttribute tempAttribute = Global.CreateObjectFromClassID(_attributeUID) as ISchematicAttribute;
            if (tempAttribute == null)
                return;
            ISchematicAttributeManagement attributeManagement = (ISchematicAttributeManagement)tempAttribute;


            // Prepare for admissibility test from current user settings
            attributeManagement.StorageMode = _storageMode;



            // Set and Retrieve the default userInterfaceStorageMode
            esriSchematicAttributeEvaluationMode userInterfaceDefaultEvaluationMode = attributeManagement.EvaluationMode;

            // Check admissibility with current evaluation mode setting
            bool validPredefinedName = attribute_PredefinedName_CheckBox.Checked;

            bool validForElement = (_parentObjectClass is ISchematicElementClass);

            // Test all enumSchematicEvaluationMode(s) { esriAttributeEvaluationOnBuild = 1, esriAttributeEvaluationOnDraw = 3, esriAttributeEvaluationOnLoad = 2, esriAttributeEvaluationOnTheFly = 0 }
            esriSchematicAttributeEvaluationMode[] evaluationModes = (esriSchematicAttributeEvaluationMode[])System.Enum.GetValues(typeof(esriSchematicAttributeEvaluationMode));
            bool enabledRadioButtonSelected = true;
            foreach (esriSchematicAttributeEvaluationMode evaluationMode in evaluationModes)
            {
                RadioButton rb = null;

                // Forced admissibility, without testing the mode
                bool forced = false;
                bool forcedValid = false;

                // Use each evaluation mode
                switch (evaluationMode)
                {
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild:
                        rb = evaluation_RadioButton_Build;
                        break;

                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad:
                        rb = evaluation_RadioButton_Load;
                        break;

                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnDraw:
                        rb = evaluation_RadioButton_Draw;
                        // Forced only in the hidden case; for an element class without a
                        // predefined name, OnDraw is tested like the other modes.
                        forced = ((validPredefinedName) || (!(validForElement)));
                        forcedValid = ((validForElement) && (!(validPredefinedName)));
                        break;

                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly:
                        rb = evaluation_RadioButton_OnTheFly;
                        forced = validPredefinedName;
                        forcedValid = false;
                        break;
                }

                if (rb != null)
                {
                    // Test for evaluation mode admissibility
                    bool valid = true;
                    if (forced)
                        valid = forcedValid;
                    else
                    {
                        try
                        {
                            attributeManagement.EvaluationMode = evaluationMode;
                        }
                        catch
                        {
                            valid = false;
                        }
                    }
                    if (rb.Checked)
                        enabledRadioButtonSelected = valid;

                    // Depending on the result of the test, hide or show radio button
                    rb.Visible = valid;
                }
            }

            // The checked button was hidden, so the class default is checked, which fires its
            // handler and writes that mode.
            if (!(enabledRadioButtonSelected))
            {
                switch (userInterfaceDefaultEvaluationMode)
                {
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild:
                        evaluation_RadioButton_Build.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnDraw:
                        evaluation_RadioButton_Draw.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad:
                        evaluation_RadioButton_Load.Checked = true;
                        break;
                    case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly:
                        evaluation_RadioButton_OnTheFly.Checked = true;
                        break;
                }
            }


            // Destroy the temporary UI Object
            tempAttribute.Delete();
        
        }

        /// <summary>
        /// For a new attribute, checks the storage and evaluation buttons that match a throwaway
        /// attribute's defaults. A predefined name forces Field storage on the probe first, so the
        /// evaluation default is read under that storage mode.
        /// </summary>
        private void SetDefaultStorageEvaluationModes()
        {
            // Instanciate a temporary UI Object
            ISchematicAttribute tempAttribute = Global.CreateObjectFromClassID(_attributeUID) as ISchematicAttribute;
            if (tempAttribute == null)
                return;
            ISchematicAttributeManagement attributeManagement = (ISchematicAttributeManagement)tempAttribute;


            // Set and Retrieve the default userInterfaceStorageMode
            if (attribute_PredefinedName_CheckBox.Checked)
            {
                attributeManagement.StorageMode = esriSchematicAttributeStorageMode.esriAttributeStorageAsField;
                storage_RadioButton_Field.Checked = true;
            }
            else
            {
                switch (attributeManagement.StorageMode)
                {
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsField:
                        storage_RadioButton_Field.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageNone:
                        storage_RadioButton_NoStorage.Checked = true;
                        break;
                    case esriSchematicAttributeStorageMode.esriAttributeStorageAsPropertySetProperty:
                        storage_RadioButton_PropertySet.Checked = true;
                        break;
                }
            }

            // Set and Retrieve the default userInterfaceEvaluationMode
            switch (attributeManagement.EvaluationMode)
            {
                case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild:
                    evaluation_RadioButton_Build.Checked = true;
                    break;
                case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnDraw:
                    evaluation_RadioButton_Draw.Checked = true;
                    break;
                case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad:
                    evaluation_RadioButton_Load.Checked = true;
                    break;
                case esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly:
                    evaluation_RadioButton_OnTheFly.Checked = true;
                    break;
            }

            // Destroy the temporary UI Object
            tempAttribute.Delete();
        
        }

    #endregion

    #region Other control event handlers

        /// <summary>
        /// Opens the query editor for an existing attribute only; after OK the text box is
        /// refreshed from the attribute's query string.
        /// </summary>
        private void editQuery_Button_Click(object sender, EventArgs e)
        {
            if ((!_isCreated) || (_schematicDataset == null) || (_attributePvItem == null))
                return;
            
            using (QueryEditorDialog queryEditorDialog = new QueryEditorDialog(_schematicDataset, _attributePvItem))
            {
                // A dialog that is already disposed after construction is not shown.
                if (queryEditorDialog.IsDisposed)
                    return;

                if (queryEditorDialog.ShowDialog(this) == DialogResult.OK)
                {
                    query_TextBox.Text = ((ISchematicAttributeQuery)_attribute).QueryString;
                    FireOnChangeEvent();
                }
            }
        }

        /// <summary>
        /// Creates the attribute from the pending settings. When it is stored as a field, has no
        /// predefined name and its name is not a valid table name, the user may accept the
        /// checker's name or abort. After creation, the Write* methods replay every control value
        /// into the new attribute, and any failure deletes it again. On success, OK and Cancel are
        /// hidden and OnCreate reports the attribute with its parent class, node and parent item
        /// type.
        /// </summary>
        private void ok_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated)
                return;

            // Validate the item name before creating the attribute
            // Replace invalid table attribute name
            if ((!(attribute_PredefinedName_CheckBox.Checked)) && (_storageMode == esriSchematicAttributeStorageMode.esriAttributeStorageAsField) && (IsInvalidTableName(_attributeName)))
            {
                string validatedTableAttributeName = ValidatedTableName(_attributeName);
                if (MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_InvalidTableName, new string[] { _attributeName, validatedTableAttributeName }), Properties.Resources.error_InvalidTableName_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _attributeName = validatedTableAttributeName;
                else
                    return;
            }


            //Control button
            ok_Button.Enabled = false;


            // Create a new Schematic attribute
            try
            {
                _attribute = _parentObjectClass.CreateSchematicAttribute(_attributeName, _attributeUID);

                // Set back _isCreated to True
                _isCreated = (_attribute != null);


                // Storage mode must be set before evaluation mode
                WriteStorageMode();
                WriteEvaluationMode();
                // The Write* methods now see _isCreated as true and really write to the new
                // attribute.
                switch (_attributeSubType)
                {

                    case ItemSubType.AttributeAssociatedField:
                        WriteAssociatedField();
                        break;

                    case ItemSubType.AttributeConstant:
                        WriteConstant();
                        break;

                    case ItemSubType.AttributeField:
                        WriteField();
                        break;

                    case ItemSubType.AttributeFormatted:
                        WriteFormatted();
                        break;

                    case ItemSubType.AttributeFunction:
                        WriteFunction();
                        break;

                    case ItemSubType.AttributeGeometry:
                        WriteGeometry();
                        break;

                    case ItemSubType.AttributeProperty:
                        WritePropertySet();
                        break;

                    case ItemSubType.AttributeQuery:
                        WriteQuery();
                        break;

                    case ItemSubType.AttributeScript:
                        WriteScript();
                        WriteScriptParameterNames();
                        break;

                }

            }

            catch (Exception ex)
            {
                string wrappedMessage = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message, new string[] { Properties.Resources.item_Attribute_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture), ((Properties.Settings.Default.VerboseErrorMessages) ? ex.ToString() : ex.Message) });
                MessageBox.Show(this, wrappedMessage, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // If creation succeeded but a later write failed, the partly configured attribute
                // is deleted, so no half-made attribute remains.
                if (_attribute != null)
                {
                    _attribute.Delete();
                    _attribute = null;
                }
            }

            finally
            {
                _isCreated = (_attribute != null);

                if (_isCreated)
                {
                    ok_Button.Visible = false;
                    cancel_Button.Visible = false;

                    ItemType parentItemType = ItemType.ElementClass;
                    // The parent type is ElementClass unless the parent is a diagram class.
                    if (_parentObjectClass is ISchematicDiagramClass)
                        parentItemType = ItemType.DiagramClass;
                    FireOnCreateEvent(new OnCreateEventArgs(_attribute, _parentObjectClass, _parentNode, parentItemType));
                }
                else
                {
                    EnableOK();
                }
            }
        }

        /// <summary>
        /// Creates an attribute at once under an unused default name: AssociatedField when the
        /// element class has an associated object class, Field otherwise. No control is touched
        /// except for error reporting. Returns null for a null class or on failure; setting _isNew
        /// makes the next InvokeEdit select the name for renaming.
        /// </summary>
        public ISchematicAttribute NewAttribute(ISchematicObjectClass parentObjectClass)
        {
            if (parentObjectClass == null)
                return null;


            ISchematicAttribute newAttribute = null;


            // Create a new Schematic attribute
            try
            {
                // Save parameters
                if (parentObjectClass == null)
                    throw new ArgumentNullException("parentObjectClass");
                _parentObjectClass = parentObjectClass;

                string clsid = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeField);

                if ((_parentObjectClass is ISchematicElementClass) && (((ISchematicElementClass)_parentObjectClass).AssociatedObjectClassID > 0))
                    clsid = Global.GetDescription(SchematicAttributeClassID.CLSID_SchematicAttributeAssociatedField);

                UID selectedTagUID = new UIDClass();
                selectedTagUID.Value = clsid;

                string name = UnusedName(Properties.Resources.NewDefaultName_Attribute);
                newAttribute = _parentObjectClass.CreateSchematicAttribute(name, selectedTagUID);
            }

            catch (Exception ex)
            {
                if (_resUtils == null)
                    _resUtils = new ResourceUtilities(new ComponentResourceManager(typeof(EditAttribute)));

                string wrappedMessage = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message, new string[] { Properties.Resources.item_Attribute_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture), ex.Message });
                MessageBox.Show(this, wrappedMessage, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                if (newAttribute != null)
                {
                    newAttribute.Delete();
                    newAttribute = null;
                }
            }

            finally
            {
                _isNew = (newAttribute != null);
            }

            // Return the new attribute
            return newAttribute;
        }

        /// <summary>
        /// Appends 1, 2 and so on to baseName until the class has no attribute with that name.
        /// Example: 'Attr' and 'Attr1' taken gives 'Attr2'. Without a parent class or attribute
        /// container, the base name is returned untested.
        /// </summary>
        private string UnusedName(string baseName)
        {
            if (_parentObjectClass == null)
                return baseName;

            ISchematicAttributeContainer sac = _parentObjectClass as ISchematicAttributeContainer;
            if (sac == null)
                return baseName;


            string name = baseName;
            int nameIdCount = 0;
            while (sac.GetSchematicAttribute(name, false) != null)
                name = baseName + System.Convert.ToString(++nameIdCount);

            return name;
        }
#endregion

    #endregion

    #region Managed Cancel and Useful keystrokes Handling

        // Catch "usefulkeystrokes" (Enter = AcceptButton, Escape = CancelButton)
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Only a new attribute uses Enter and Escape. Enter presses OK unless an identifier is
            // being edited, OK is disabled, or focus is in the script split container, where the
            // script box accepts Enter as a new line. Escape always presses Cancel, and returning
            // true consumes the key.
            if (!(_isCreated))
            {
                if (keyData == Keys.Return)
                {
                    if ((!(_isEditingFieldIdentifier)) && (!(_isEditingAssociatedFieldIdentifier)) && (ok_Button.Enabled) && (this.ActiveControl != (Control)script_SplitContainer))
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

        // Define a OnCreate event type!
        public event System.EventHandler<OnCreateEventArgs> OnCreate;

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void FireOnCreateEvent(OnCreateEventArgs e)
        {
            // Copies the delegate before invoking it, so a subscriber removed in between does not
            // lead to a call on null.
            EventHandler<OnCreateEventArgs> onCreateEvent = OnCreate;

            // Invokes the subscribers
            if (onCreateEvent != null)
                onCreateEvent(this, e);
        }

        // Define a OnCancel event type!
        public event System.EventHandler OnCancel;

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void FireOnCancelEvent()
        {
            // Marks the cancellation before notifying, so a Leave raised while the host reacts
            // does not prompt again.
            _canceled = true;
            EventHandler onCancelEvent = OnCancel;

            // Invokes the subscribers
            if (onCancelEvent != null)
                onCancelEvent(this, new EventArgs());
        }

        private void cancel_Button_Click(object sender, EventArgs e)
        {
            FireOnCancelEvent();
        }

        // Define a OnHasChanged event type!
        public event System.EventHandler OnChange;

        /// <summary>
        /// Set by the first OnChange after InvokeEdit; while it is true, later OnChange events are
        /// suppressed until InvokeEdit resets it.
        /// </summary>
        public bool HasChanged { get; set; }

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void FireOnChangeEvent()
        {
            // Prevent unrequired OnChange event
            if ((_ignoreEvents) || (this.HasChanged))
                return;

            // For an existing attribute, the dataset is also marked as changed.
            this.HasChanged = true;
            if (_isCreated)
                _schematicDataset.HasChanged = true;

            EventHandler onChangeEvent = OnChange;
            
            // Invokes the subscribers
            if (onChangeEvent != null)
                onChangeEvent(this, new EventArgs());
        }

        /// <summary>
        /// When focus leaves a new, uncreated attribute without changes, it is cancelled silently.
        /// With changes, the user is asked whether to create it when OK is enabled (Yes creates, No
        /// cancels, Cancel stays), or whether to discard it otherwise (Yes cancels, No stays).
        /// Staying pulls focus back to the control.
        /// </summary>
        private void EditAttribute_Leave(object sender, EventArgs e)
        {
            if ((_isCreated) || (_canceled) || (this.IsDisposed))
                return;


            if (!this.HasChanged)
                FireOnCancelEvent();
            else
            {
                string message;
                MessageBoxButtons messageBoxButtons;
                if (ok_Button.Enabled)
                {
                    message = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCreate, new string[] { Properties.Resources.item_Attribute_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture), _attributeName });
                    messageBoxButtons = MessageBoxButtons.YesNoCancel;
                }
                else
                {
                    message = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCancel, new string[] { Properties.Resources.item_Attribute_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture) });
                    messageBoxButtons = MessageBoxButtons.YesNo;
                }

                switch (MessageBox.Show(message, Properties.Resources.message_ItemIsNotCreated_Title, messageBoxButtons, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        // PerformClick runs ok_Button_Click, which may still ask about the table
                        // name or abort.
                        if (ok_Button.Enabled)
                            ok_Button.PerformClick();
                        else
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
                this.Focus();
            }

        }

    #endregion

    #region Save Splitter Positions

        /// <summary>
        /// Saves the script splitter distance to user settings and drops all references before
        /// disposing the components; this happens only when disposing managed resources with a
        /// component container present.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                Properties.Settings.Default.SplitterDistance_ScriptAttribute = script_SplitContainer.SplitterDistance;
                Properties.Settings.Default.Save();

                ItemPictureBox = null;
                ItemLabel = null;
                LargeImageList = null;

                _resUtils = null;

                _schematicUtils = null;
                _schematicDataset = null;
                _attributePvItem = null;
                _attribute = null;
                _parentNode = null;
                _parentObjectClass = null;
                _attributeUID = null;
                _existingNames = null;

                components.Dispose();
            }

            base.Dispose(disposing);
        }

    #endregion

    #region Component Designer generated code

        /// <summary>
        /// Designer-generated layout. The name text box, check boxes, buttons, text boxes and
        /// combos get their handlers here, while the radio buttons, grids, lists and name combo get
        /// theirs in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAttribute));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.userControl_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.evaluation_GroupBox = new System.Windows.Forms.GroupBox();
            this.evaluation_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.evaluation_RadioButton_OnTheFly = new System.Windows.Forms.RadioButton();
            this.evaluation_RadioButton_Draw = new System.Windows.Forms.RadioButton();
            this.evaluation_RadioButton_Build = new System.Windows.Forms.RadioButton();
            this.evaluation_RadioButton_Load = new System.Windows.Forms.RadioButton();
            this.storage_GroupBox = new System.Windows.Forms.GroupBox();
            this.storage_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.storage_RadioButton_NoStorage = new System.Windows.Forms.RadioButton();
            this.storage_RadioButton_PropertySet = new System.Windows.Forms.RadioButton();
            this.storage_RadioButton_Field = new System.Windows.Forms.RadioButton();
            this.storage_NotApplicable_Label = new System.Windows.Forms.Label();
            this.attribute_GroupBox = new System.Windows.Forms.GroupBox();
            this.attribute_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.attribute_UnsupportedVersion_Label = new System.Windows.Forms.Label();
            this.attribute_AssociatedField_Label = new System.Windows.Forms.Label();
            this.attribute_Name2_Label = new System.Windows.Forms.Label();
            this.attribute_Name1_Label = new System.Windows.Forms.Label();
            this.attribute_Name_ComboBox = new System.Windows.Forms.ComboBox();
            this.attribute_Name_TextBox = new System.Windows.Forms.TextBox();
            this.attribute_Type_Label = new System.Windows.Forms.Label();
            this.attribute_GeometryField_Label = new System.Windows.Forms.Label();
            this.attribute_PredefinedName_CheckBox = new System.Windows.Forms.CheckBox();
            this.attribute_AssociatedField_Button = new System.Windows.Forms.Button();
            this.attribute_Query_CheckBox = new System.Windows.Forms.CheckBox();
            this.attribute_Value_Label = new System.Windows.Forms.Label();
            this.attribute_Value_TextBox = new System.Windows.Forms.TextBox();
            this.format_GroupBox = new System.Windows.Forms.GroupBox();
            this.format_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.format_TextBox = new System.Windows.Forms.TextBox();
            this.format_DataGridView = new System.Windows.Forms.DataGridView();
            this.format_ComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.function_GroupBox = new System.Windows.Forms.GroupBox();
            this.function_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.function_FunctionName_TextBox = new System.Windows.Forms.TextBox();
            this.function_ExternalReference_Label = new System.Windows.Forms.Label();
            this.function_FunctionName_Label = new System.Windows.Forms.Label();
            this.function_Identifiers_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.function_Button_Add = new System.Windows.Forms.Button();
            this.function_Button_Remove = new System.Windows.Forms.Button();
            this.function_DataGridView = new System.Windows.Forms.DataGridView();
            this.function_ComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.geometry_GroupBox = new System.Windows.Forms.GroupBox();
            this.geometry_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.geometry_RadioButton_VerticesCoordinates = new System.Windows.Forms.RadioButton();
            this.geometry_RadioButton_XCoordinate = new System.Windows.Forms.RadioButton();
            this.geometry_RadioButton_YCoordinate = new System.Windows.Forms.RadioButton();
            this.identifiers_GroupBox = new System.Windows.Forms.GroupBox();
            this.identifiers_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.identifiers_ListView_From = new System.Windows.Forms.ListView();
            this.identifiers_ListView_To = new System.Windows.Forms.ListView();
            this.identifiers_Button_Left = new System.Windows.Forms.Button();
            this.identifiers_Button_Right = new System.Windows.Forms.Button();
            this.identifiers_Button_Down = new System.Windows.Forms.Button();
            this.identifiers_Button_Up = new System.Windows.Forms.Button();
            this.identifiers_Label_To = new System.Windows.Forms.Label();
            this.identifiers_Label_From = new System.Windows.Forms.Label();
            this.identifiers_Button_Add = new System.Windows.Forms.Button();
            this.query_GroupBox = new System.Windows.Forms.GroupBox();
            this.query_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.query_TextBox = new System.Windows.Forms.TextBox();
            this.editQuery_Button = new System.Windows.Forms.Button();
            this.script_GroupBox = new System.Windows.Forms.GroupBox();
            this.script_SplitContainer = new System.Windows.Forms.SplitContainer();
            this.script_TextBox = new System.Windows.Forms.TextBox();
            this.script_Identifiers_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.script_Button_Add = new System.Windows.Forms.Button();
            this.script_Button_Remove = new System.Windows.Forms.Button();
            this.script_DataGridView = new System.Windows.Forms.DataGridView();
            this.script_ComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.ok_Button = new System.Windows.Forms.Button();
            this.longPopDelay_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.attribute_Type_ImageComboBox = new ImageComboBox();
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.attribute_AssociatedField_ImageComboBox = new ImageComboBox();
            this.attribute_GeometryField_ImageComboBox = new ImageComboBox();
            this.function_ExternalReference_ImageComboBox = new ImageComboBox();
            this.userControl_TableLayoutPanel.SuspendLayout();
            this.evaluation_GroupBox.SuspendLayout();
            this.evaluation_TableLayoutPanel.SuspendLayout();
            this.storage_GroupBox.SuspendLayout();
            this.storage_TableLayoutPanel.SuspendLayout();
            this.attribute_GroupBox.SuspendLayout();
            this.attribute_TableLayoutPanel.SuspendLayout();
            this.format_GroupBox.SuspendLayout();
            this.format_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.format_DataGridView)).BeginInit();
            this.function_GroupBox.SuspendLayout();
            this.function_TableLayoutPanel.SuspendLayout();
            this.function_Identifiers_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.function_DataGridView)).BeginInit();
            this.geometry_GroupBox.SuspendLayout();
            this.geometry_TableLayoutPanel.SuspendLayout();
            this.identifiers_GroupBox.SuspendLayout();
            this.identifiers_TableLayoutPanel.SuspendLayout();
            this.query_GroupBox.SuspendLayout();
            this.query_TableLayoutPanel.SuspendLayout();
            this.script_GroupBox.SuspendLayout();
            this.script_SplitContainer.Panel1.SuspendLayout();
            this.script_SplitContainer.Panel2.SuspendLayout();
            this.script_SplitContainer.SuspendLayout();
            this.script_Identifiers_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.script_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // userControl_TableLayoutPanel
            // 
            resources.ApplyResources(this.userControl_TableLayoutPanel, "userControl_TableLayoutPanel");
            this.userControl_TableLayoutPanel.Controls.Add(this.evaluation_GroupBox, 2, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.storage_GroupBox, 1, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.attribute_GroupBox, 0, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.format_GroupBox, 0, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.function_GroupBox, 0, 2);
            this.userControl_TableLayoutPanel.Controls.Add(this.geometry_GroupBox, 0, 3);
            this.userControl_TableLayoutPanel.Controls.Add(this.identifiers_GroupBox, 0, 4);
            this.userControl_TableLayoutPanel.Controls.Add(this.query_GroupBox, 0, 5);
            this.userControl_TableLayoutPanel.Controls.Add(this.script_GroupBox, 0, 6);
            this.userControl_TableLayoutPanel.Controls.Add(this.cancel_Button, 3, 7);
            this.userControl_TableLayoutPanel.Controls.Add(this.ok_Button, 0, 7);
            this.userControl_TableLayoutPanel.Name = "userControl_TableLayoutPanel";
            // 
            // evaluation_GroupBox
            // 
            resources.ApplyResources(this.evaluation_GroupBox, "evaluation_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.evaluation_GroupBox, 2);
            this.evaluation_GroupBox.Controls.Add(this.evaluation_TableLayoutPanel);
            this.evaluation_GroupBox.MinimumSize = new System.Drawing.Size(138, 0);
            this.evaluation_GroupBox.Name = "evaluation_GroupBox";
            this.evaluation_GroupBox.TabStop = false;
            // 
            // evaluation_TableLayoutPanel
            // 
            resources.ApplyResources(this.evaluation_TableLayoutPanel, "evaluation_TableLayoutPanel");
            this.evaluation_TableLayoutPanel.Controls.Add(this.evaluation_RadioButton_OnTheFly, 0, 3);
            this.evaluation_TableLayoutPanel.Controls.Add(this.evaluation_RadioButton_Draw, 0, 2);
            this.evaluation_TableLayoutPanel.Controls.Add(this.evaluation_RadioButton_Build, 0, 0);
            this.evaluation_TableLayoutPanel.Controls.Add(this.evaluation_RadioButton_Load, 0, 1);
            this.evaluation_TableLayoutPanel.Name = "evaluation_TableLayoutPanel";
            // 
            // evaluation_RadioButton_OnTheFly
            // 
            resources.ApplyResources(this.evaluation_RadioButton_OnTheFly, "evaluation_RadioButton_OnTheFly");
            this.evaluation_RadioButton_OnTheFly.Name = "evaluation_RadioButton_OnTheFly";
            this.evaluation_RadioButton_OnTheFly.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.evaluation_RadioButton_OnTheFly, resources.GetString("evaluation_RadioButton_OnTheFly.ToolTip"));
            this.evaluation_RadioButton_OnTheFly.UseVisualStyleBackColor = true;
            // 
            // evaluation_RadioButton_Draw
            // 
            resources.ApplyResources(this.evaluation_RadioButton_Draw, "evaluation_RadioButton_Draw");
            this.evaluation_RadioButton_Draw.Name = "evaluation_RadioButton_Draw";
            this.evaluation_RadioButton_Draw.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.evaluation_RadioButton_Draw, resources.GetString("evaluation_RadioButton_Draw.ToolTip"));
            this.evaluation_RadioButton_Draw.UseVisualStyleBackColor = true;
            // 
            // evaluation_RadioButton_Build
            // 
            resources.ApplyResources(this.evaluation_RadioButton_Build, "evaluation_RadioButton_Build");
            this.evaluation_RadioButton_Build.Name = "evaluation_RadioButton_Build";
            this.evaluation_RadioButton_Build.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.evaluation_RadioButton_Build, resources.GetString("evaluation_RadioButton_Build.ToolTip"));
            this.evaluation_RadioButton_Build.UseVisualStyleBackColor = true;
            // 
            // evaluation_RadioButton_Load
            // 
            resources.ApplyResources(this.evaluation_RadioButton_Load, "evaluation_RadioButton_Load");
            this.evaluation_RadioButton_Load.Name = "evaluation_RadioButton_Load";
            this.evaluation_RadioButton_Load.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.evaluation_RadioButton_Load, resources.GetString("evaluation_RadioButton_Load.ToolTip"));
            this.evaluation_RadioButton_Load.UseVisualStyleBackColor = true;
            // 
            // storage_GroupBox
            // 
            resources.ApplyResources(this.storage_GroupBox, "storage_GroupBox");
            this.storage_GroupBox.Controls.Add(this.storage_TableLayoutPanel);
            this.storage_GroupBox.MinimumSize = new System.Drawing.Size(95, 0);
            this.storage_GroupBox.Name = "storage_GroupBox";
            this.storage_GroupBox.TabStop = false;
            // 
            // storage_TableLayoutPanel
            // 
            resources.ApplyResources(this.storage_TableLayoutPanel, "storage_TableLayoutPanel");
            this.storage_TableLayoutPanel.Controls.Add(this.storage_RadioButton_NoStorage, 0, 2);
            this.storage_TableLayoutPanel.Controls.Add(this.storage_RadioButton_PropertySet, 0, 1);
            this.storage_TableLayoutPanel.Controls.Add(this.storage_RadioButton_Field, 0, 0);
            this.storage_TableLayoutPanel.Controls.Add(this.storage_NotApplicable_Label, 0, 3);
            this.storage_TableLayoutPanel.Name = "storage_TableLayoutPanel";
            // 
            // storage_RadioButton_NoStorage
            // 
            resources.ApplyResources(this.storage_RadioButton_NoStorage, "storage_RadioButton_NoStorage");
            this.storage_RadioButton_NoStorage.Name = "storage_RadioButton_NoStorage";
            this.storage_RadioButton_NoStorage.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.storage_RadioButton_NoStorage, resources.GetString("storage_RadioButton_NoStorage.ToolTip"));
            this.storage_RadioButton_NoStorage.UseVisualStyleBackColor = true;
            // 
            // storage_RadioButton_PropertySet
            // 
            resources.ApplyResources(this.storage_RadioButton_PropertySet, "storage_RadioButton_PropertySet");
            this.storage_RadioButton_PropertySet.Name = "storage_RadioButton_PropertySet";
            this.storage_RadioButton_PropertySet.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.storage_RadioButton_PropertySet, resources.GetString("storage_RadioButton_PropertySet.ToolTip"));
            this.storage_RadioButton_PropertySet.UseVisualStyleBackColor = true;
            // 
            // storage_RadioButton_Field
            // 
            resources.ApplyResources(this.storage_RadioButton_Field, "storage_RadioButton_Field");
            this.storage_RadioButton_Field.Name = "storage_RadioButton_Field";
            this.storage_RadioButton_Field.TabStop = true;
            this.longPopDelay_ToolTip.SetToolTip(this.storage_RadioButton_Field, resources.GetString("storage_RadioButton_Field.ToolTip"));
            this.storage_RadioButton_Field.UseVisualStyleBackColor = true;
            // 
            // storage_NotApplicable_Label
            // 
            resources.ApplyResources(this.storage_NotApplicable_Label, "storage_NotApplicable_Label");
            this.storage_NotApplicable_Label.Name = "storage_NotApplicable_Label";
            // 
            // attribute_GroupBox
            // 
            resources.ApplyResources(this.attribute_GroupBox, "attribute_GroupBox");
            this.attribute_GroupBox.Controls.Add(this.attribute_TableLayoutPanel);
            this.attribute_GroupBox.Name = "attribute_GroupBox";
            this.attribute_GroupBox.TabStop = false;
            // 
            // attribute_TableLayoutPanel
            // 
            resources.ApplyResources(this.attribute_TableLayoutPanel, "attribute_TableLayoutPanel");
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_UnsupportedVersion_Label, 0, 8);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_AssociatedField_Label, 0, 4);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Name2_Label, 0, 1);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Name1_Label, 0, 0);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Type_ImageComboBox, 1, 2);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Name_ComboBox, 1, 0);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_AssociatedField_ImageComboBox, 1, 4);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_GeometryField_ImageComboBox, 1, 3);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Name_TextBox, 1, 1);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Type_Label, 0, 2);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_GeometryField_Label, 0, 3);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_PredefinedName_CheckBox, 1, 7);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_AssociatedField_Button, 2, 4);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Query_CheckBox, 1, 6);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Value_Label, 0, 5);
            this.attribute_TableLayoutPanel.Controls.Add(this.attribute_Value_TextBox, 1, 5);
            this.attribute_TableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.attribute_TableLayoutPanel.Name = "attribute_TableLayoutPanel";
            // 
            // attribute_UnsupportedVersion_Label
            // 
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_UnsupportedVersion_Label, 3);
            resources.ApplyResources(this.attribute_UnsupportedVersion_Label, "attribute_UnsupportedVersion_Label");
            this.attribute_UnsupportedVersion_Label.Name = "attribute_UnsupportedVersion_Label";
            // 
            // attribute_AssociatedField_Label
            // 
            resources.ApplyResources(this.attribute_AssociatedField_Label, "attribute_AssociatedField_Label");
            this.attribute_AssociatedField_Label.Name = "attribute_AssociatedField_Label";
            // 
            // attribute_Name2_Label
            // 
            resources.ApplyResources(this.attribute_Name2_Label, "attribute_Name2_Label");
            this.attribute_Name2_Label.Name = "attribute_Name2_Label";
            // 
            // attribute_Name1_Label
            // 
            resources.ApplyResources(this.attribute_Name1_Label, "attribute_Name1_Label");
            this.attribute_Name1_Label.Name = "attribute_Name1_Label";
            // 
            // attribute_Name_ComboBox
            // 
            resources.ApplyResources(this.attribute_Name_ComboBox, "attribute_Name_ComboBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_Name_ComboBox, 2);
            this.attribute_Name_ComboBox.MaximumSize = new System.Drawing.Size(500, 0);
            this.attribute_Name_ComboBox.Name = "attribute_Name_ComboBox";
            this.attribute_Name_ComboBox.Sorted = true;
            this.standardToolTip.SetToolTip(this.attribute_Name_ComboBox, resources.GetString("attribute_Name_ComboBox.ToolTip"));
            // 
            // attribute_Name_TextBox
            // 
            resources.ApplyResources(this.attribute_Name_TextBox, "attribute_Name_TextBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_Name_TextBox, 2);
            this.attribute_Name_TextBox.MaximumSize = new System.Drawing.Size(500, 21);
            this.attribute_Name_TextBox.Name = "attribute_Name_TextBox";
            this.attribute_Name_TextBox.TextChanged += new System.EventHandler(this.attribute_Name_TextBox_TextChanged);
            // 
            // attribute_Type_Label
            // 
            resources.ApplyResources(this.attribute_Type_Label, "attribute_Type_Label");
            this.attribute_Type_Label.Name = "attribute_Type_Label";
            // 
            // attribute_GeometryField_Label
            // 
            resources.ApplyResources(this.attribute_GeometryField_Label, "attribute_GeometryField_Label");
            this.attribute_GeometryField_Label.Name = "attribute_GeometryField_Label";
            // 
            // attribute_PredefinedName_CheckBox
            // 
            this.attribute_PredefinedName_CheckBox.AutoCheck = false;
            resources.ApplyResources(this.attribute_PredefinedName_CheckBox, "attribute_PredefinedName_CheckBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_PredefinedName_CheckBox, 2);
            this.attribute_PredefinedName_CheckBox.Name = "attribute_PredefinedName_CheckBox";
            this.longPopDelay_ToolTip.SetToolTip(this.attribute_PredefinedName_CheckBox, resources.GetString("attribute_PredefinedName_CheckBox.ToolTip"));
            this.attribute_PredefinedName_CheckBox.UseVisualStyleBackColor = true;
            this.attribute_PredefinedName_CheckBox.CheckedChanged += new System.EventHandler(this.attribute_PredefinedName_CheckBox_CheckedChanged);
            // 
            // attribute_AssociatedField_Button
            // 
            resources.ApplyResources(this.attribute_AssociatedField_Button, "attribute_AssociatedField_Button");
            this.attribute_AssociatedField_Button.Name = "attribute_AssociatedField_Button";
            this.standardToolTip.SetToolTip(this.attribute_AssociatedField_Button, resources.GetString("attribute_AssociatedField_Button.ToolTip"));
            this.attribute_AssociatedField_Button.UseVisualStyleBackColor = true;
            this.attribute_AssociatedField_Button.Click += new System.EventHandler(this.attribute_AssociatedField_Button_Click);
            // 
            // attribute_Query_CheckBox
            // 
            resources.ApplyResources(this.attribute_Query_CheckBox, "attribute_Query_CheckBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_Query_CheckBox, 2);
            this.attribute_Query_CheckBox.Name = "attribute_Query_CheckBox";
            this.longPopDelay_ToolTip.SetToolTip(this.attribute_Query_CheckBox, resources.GetString("attribute_Query_CheckBox.ToolTip"));
            this.attribute_Query_CheckBox.UseVisualStyleBackColor = true;
            this.attribute_Query_CheckBox.CheckedChanged += new System.EventHandler(this.attribute_Query_CheckBox_CheckedChanged);
            // 
            // attribute_Value_Label
            // 
            resources.ApplyResources(this.attribute_Value_Label, "attribute_Value_Label");
            this.attribute_Value_Label.Name = "attribute_Value_Label";
            // 
            // attribute_Value_TextBox
            // 
            resources.ApplyResources(this.attribute_Value_TextBox, "attribute_Value_TextBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_Value_TextBox, 2);
            this.attribute_Value_TextBox.MaximumSize = new System.Drawing.Size(500, 21);
            this.attribute_Value_TextBox.Name = "attribute_Value_TextBox";
            this.attribute_Value_TextBox.TextChanged += new System.EventHandler(this.attribute_Value_TextBox_TextChanged);
            // 
            // format_GroupBox
            // 
            resources.ApplyResources(this.format_GroupBox, "format_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.format_GroupBox, 4);
            this.format_GroupBox.Controls.Add(this.format_TableLayoutPanel);
            this.format_GroupBox.Name = "format_GroupBox";
            this.format_GroupBox.TabStop = false;
            // 
            // format_TableLayoutPanel
            // 
            resources.ApplyResources(this.format_TableLayoutPanel, "format_TableLayoutPanel");
            this.format_TableLayoutPanel.Controls.Add(this.format_TextBox, 0, 0);
            this.format_TableLayoutPanel.Controls.Add(this.format_DataGridView, 0, 1);
            this.format_TableLayoutPanel.Name = "format_TableLayoutPanel";
            // 
            // format_TextBox
            // 
            resources.ApplyResources(this.format_TextBox, "format_TextBox");
            this.format_TextBox.Name = "format_TextBox";
            this.format_TextBox.TextChanged += new System.EventHandler(this.format_TextBox_TextChanged);
            // 
            // format_DataGridView
            // 
            this.format_DataGridView.AllowUserToAddRows = false;
            this.format_DataGridView.AllowUserToDeleteRows = false;
            this.format_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.format_DataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.format_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.format_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.format_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.format_ComboBoxColumn });
            resources.ApplyResources(this.format_DataGridView, "format_DataGridView");
            this.format_DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.format_DataGridView.Name = "format_DataGridView";
            this.format_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.format_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // format_ComboBoxColumn
            // 
            this.format_ComboBoxColumn.AutoComplete = false;
            this.format_ComboBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.format_ComboBoxColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.format_ComboBoxColumn, "format_ComboBoxColumn");
            this.format_ComboBoxColumn.Name = "format_ComboBoxColumn";
            this.format_ComboBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.format_ComboBoxColumn.Sorted = true;
            // 
            // function_GroupBox
            // 
            resources.ApplyResources(this.function_GroupBox, "function_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.function_GroupBox, 4);
            this.function_GroupBox.Controls.Add(this.function_TableLayoutPanel);
            this.function_GroupBox.Name = "function_GroupBox";
            this.function_GroupBox.TabStop = false;
            // 
            // function_TableLayoutPanel
            // 
            resources.ApplyResources(this.function_TableLayoutPanel, "function_TableLayoutPanel");
            this.function_TableLayoutPanel.Controls.Add(this.function_FunctionName_TextBox, 1, 1);
            this.function_TableLayoutPanel.Controls.Add(this.function_ExternalReference_Label, 0, 0);
            this.function_TableLayoutPanel.Controls.Add(this.function_FunctionName_Label, 0, 1);
            this.function_TableLayoutPanel.Controls.Add(this.function_Identifiers_TableLayoutPanel, 0, 2);
            this.function_TableLayoutPanel.Controls.Add(this.function_ExternalReference_ImageComboBox, 1, 0);
            this.function_TableLayoutPanel.Name = "function_TableLayoutPanel";
            // 
            // function_FunctionName_TextBox
            // 
            resources.ApplyResources(this.function_FunctionName_TextBox, "function_FunctionName_TextBox");
            this.function_FunctionName_TextBox.Name = "function_FunctionName_TextBox";
            this.function_FunctionName_TextBox.TextChanged += new System.EventHandler(this.function_FunctionName_TextBox_TextChanged);
            // 
            // function_ExternalReference_Label
            // 
            resources.ApplyResources(this.function_ExternalReference_Label, "function_ExternalReference_Label");
            this.function_ExternalReference_Label.Name = "function_ExternalReference_Label";
            // 
            // function_FunctionName_Label
            // 
            resources.ApplyResources(this.function_FunctionName_Label, "function_FunctionName_Label");
            this.function_FunctionName_Label.Name = "function_FunctionName_Label";
            // 
            // function_Identifiers_TableLayoutPanel
            // 
            resources.ApplyResources(this.function_Identifiers_TableLayoutPanel, "function_Identifiers_TableLayoutPanel");
            this.function_TableLayoutPanel.SetColumnSpan(this.function_Identifiers_TableLayoutPanel, 2);
            this.function_Identifiers_TableLayoutPanel.Controls.Add(this.function_Button_Add, 1, 0);
            this.function_Identifiers_TableLayoutPanel.Controls.Add(this.function_Button_Remove, 1, 1);
            this.function_Identifiers_TableLayoutPanel.Controls.Add(this.function_DataGridView, 0, 0);
            this.function_Identifiers_TableLayoutPanel.Name = "function_Identifiers_TableLayoutPanel";
            // 
            // function_Button_Add
            // 
            resources.ApplyResources(this.function_Button_Add, "function_Button_Add");
            this.function_Button_Add.Name = "function_Button_Add";
            this.standardToolTip.SetToolTip(this.function_Button_Add, resources.GetString("function_Button_Add.ToolTip"));
            this.function_Button_Add.UseVisualStyleBackColor = true;
            this.function_Button_Add.Click += new System.EventHandler(this.function_Button_Add_Click);
            // 
            // function_Button_Remove
            // 
            resources.ApplyResources(this.function_Button_Remove, "function_Button_Remove");
            this.function_Button_Remove.Name = "function_Button_Remove";
            this.standardToolTip.SetToolTip(this.function_Button_Remove, resources.GetString("function_Button_Remove.ToolTip"));
            this.function_Button_Remove.UseVisualStyleBackColor = true;
            this.function_Button_Remove.Click += new System.EventHandler(this.function_Button_Remove_Click);
            // 
            // function_DataGridView
            // 
            this.function_DataGridView.AllowUserToAddRows = false;
            this.function_DataGridView.AllowUserToDeleteRows = false;
            this.function_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.function_DataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.function_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.function_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.function_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.function_ComboBoxColumn });
            resources.ApplyResources(this.function_DataGridView, "function_DataGridView");
            this.function_DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.function_DataGridView.Name = "function_DataGridView";
            this.function_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.function_Identifiers_TableLayoutPanel.SetRowSpan(this.function_DataGridView, 2);
            this.function_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // function_ComboBoxColumn
            // 
            this.function_ComboBoxColumn.AutoComplete = false;
            this.function_ComboBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.function_ComboBoxColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.function_ComboBoxColumn, "function_ComboBoxColumn");
            this.function_ComboBoxColumn.Name = "function_ComboBoxColumn";
            this.function_ComboBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.function_ComboBoxColumn.Sorted = true;
            // 
            // geometry_GroupBox
            // 
            resources.ApplyResources(this.geometry_GroupBox, "geometry_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.geometry_GroupBox, 4);
            this.geometry_GroupBox.Controls.Add(this.geometry_TableLayoutPanel);
            this.geometry_GroupBox.Name = "geometry_GroupBox";
            this.geometry_GroupBox.TabStop = false;
            // 
            // geometry_TableLayoutPanel
            // 
            resources.ApplyResources(this.geometry_TableLayoutPanel, "geometry_TableLayoutPanel");
            this.geometry_TableLayoutPanel.Controls.Add(this.geometry_RadioButton_VerticesCoordinates, 0, 2);
            this.geometry_TableLayoutPanel.Controls.Add(this.geometry_RadioButton_XCoordinate, 0, 0);
            this.geometry_TableLayoutPanel.Controls.Add(this.geometry_RadioButton_YCoordinate, 0, 1);
            this.geometry_TableLayoutPanel.Name = "geometry_TableLayoutPanel";
            // 
            // geometry_RadioButton_VerticesCoordinates
            // 
            resources.ApplyResources(this.geometry_RadioButton_VerticesCoordinates, "geometry_RadioButton_VerticesCoordinates");
            this.geometry_RadioButton_VerticesCoordinates.Name = "geometry_RadioButton_VerticesCoordinates";
            this.geometry_RadioButton_VerticesCoordinates.TabStop = true;
            this.geometry_RadioButton_VerticesCoordinates.UseVisualStyleBackColor = true;
            // 
            // geometry_RadioButton_XCoordinate
            // 
            resources.ApplyResources(this.geometry_RadioButton_XCoordinate, "geometry_RadioButton_XCoordinate");
            this.geometry_RadioButton_XCoordinate.Checked = true;
            this.geometry_RadioButton_XCoordinate.Name = "geometry_RadioButton_XCoordinate";
            this.geometry_RadioButton_XCoordinate.TabStop = true;
            this.geometry_RadioButton_XCoordinate.UseVisualStyleBackColor = true;
            // 
            // geometry_RadioButton_YCoordinate
            // 
            resources.ApplyResources(this.geometry_RadioButton_YCoordinate, "geometry_RadioButton_YCoordinate");
            this.geometry_RadioButton_YCoordinate.Name = "geometry_RadioButton_YCoordinate";
            this.geometry_RadioButton_YCoordinate.TabStop = true;
            this.geometry_RadioButton_YCoordinate.UseVisualStyleBackColor = true;
            // 
            // identifiers_GroupBox
            // 
            resources.ApplyResources(this.identifiers_GroupBox, "identifiers_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.identifiers_GroupBox, 4);
            this.identifiers_GroupBox.Controls.Add(this.identifiers_TableLayoutPanel);
            this.identifiers_GroupBox.MaximumSize = new System.Drawing.Size(850, 155);
            this.identifiers_GroupBox.Name = "identifiers_GroupBox";
            this.identifiers_GroupBox.TabStop = false;
            // 
            // identifiers_TableLayoutPanel
            // 
            resources.ApplyResources(this.identifiers_TableLayoutPanel, "identifiers_TableLayoutPanel");
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_ListView_From, 0, 1);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_ListView_To, 2, 1);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Button_Left, 1, 2);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Button_Right, 1, 1);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Button_Down, 3, 2);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Button_Up, 3, 1);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Label_To, 2, 0);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Label_From, 0, 0);
            this.identifiers_TableLayoutPanel.Controls.Add(this.identifiers_Button_Add, 3, 3);
            this.identifiers_TableLayoutPanel.Name = "identifiers_TableLayoutPanel";
            // 
            // identifiers_ListView_From
            // 
            resources.ApplyResources(this.identifiers_ListView_From, "identifiers_ListView_From");
            this.identifiers_ListView_From.HideSelection = false;
            this.identifiers_ListView_From.Name = "identifiers_ListView_From";
            this.identifiers_TableLayoutPanel.SetRowSpan(this.identifiers_ListView_From, 3);
            this.identifiers_ListView_From.SmallImageList = this.smallImageList;
            this.identifiers_ListView_From.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.identifiers_ListView_From.UseCompatibleStateImageBehavior = false;
            this.identifiers_ListView_From.View = System.Windows.Forms.View.List;
            // 
            // identifiers_ListView_To
            // 
            resources.ApplyResources(this.identifiers_ListView_To, "identifiers_ListView_To");
            this.identifiers_ListView_To.HideSelection = false;
            this.identifiers_ListView_To.LabelEdit = true;
            this.identifiers_ListView_To.Name = "identifiers_ListView_To";
            this.identifiers_TableLayoutPanel.SetRowSpan(this.identifiers_ListView_To, 3);
            this.identifiers_ListView_To.SmallImageList = this.smallImageList;
            this.identifiers_ListView_To.UseCompatibleStateImageBehavior = false;
            this.identifiers_ListView_To.View = System.Windows.Forms.View.List;
            // 
            // identifiers_Button_Left
            // 
            resources.ApplyResources(this.identifiers_Button_Left, "identifiers_Button_Left");
            this.identifiers_Button_Left.Name = "identifiers_Button_Left";
            this.identifiers_Button_Left.UseVisualStyleBackColor = true;
            this.identifiers_Button_Left.Click += new System.EventHandler(this.identifiers_Button_Left_Click);
            // 
            // identifiers_Button_Right
            // 
            resources.ApplyResources(this.identifiers_Button_Right, "identifiers_Button_Right");
            this.identifiers_Button_Right.Name = "identifiers_Button_Right";
            this.identifiers_Button_Right.UseVisualStyleBackColor = true;
            this.identifiers_Button_Right.Click += new System.EventHandler(this.identifiers_Button_Right_Click);
            // 
            // identifiers_Button_Down
            // 
            resources.ApplyResources(this.identifiers_Button_Down, "identifiers_Button_Down");
            this.identifiers_Button_Down.Name = "identifiers_Button_Down";
            this.identifiers_Button_Down.UseVisualStyleBackColor = true;
            this.identifiers_Button_Down.Click += new System.EventHandler(this.identifiers_Button_Down_Click);
            // 
            // identifiers_Button_Up
            // 
            resources.ApplyResources(this.identifiers_Button_Up, "identifiers_Button_Up");
            this.identifiers_Button_Up.Name = "identifiers_Button_Up";
            this.identifiers_Button_Up.UseVisualStyleBackColor = true;
            this.identifiers_Button_Up.Click += new System.EventHandler(this.identifiers_Button_Up_Click);
            // 
            // identifiers_Label_To
            // 
            resources.ApplyResources(this.identifiers_Label_To, "identifiers_Label_To");
            this.identifiers_Label_To.Name = "identifiers_Label_To";
            // 
            // identifiers_Label_From
            // 
            resources.ApplyResources(this.identifiers_Label_From, "identifiers_Label_From");
            this.identifiers_Label_From.Name = "identifiers_Label_From";
            // 
            // identifiers_Button_Add
            // 
            resources.ApplyResources(this.identifiers_Button_Add, "identifiers_Button_Add");
            this.identifiers_Button_Add.Name = "identifiers_Button_Add";
            this.standardToolTip.SetToolTip(this.identifiers_Button_Add, resources.GetString("identifiers_Button_Add.ToolTip"));
            this.identifiers_Button_Add.UseVisualStyleBackColor = true;
            this.identifiers_Button_Add.Click += new System.EventHandler(this.identifiers_Button_Add_Click);
            // 
            // query_GroupBox
            // 
            resources.ApplyResources(this.query_GroupBox, "query_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.query_GroupBox, 4);
            this.query_GroupBox.Controls.Add(this.query_TableLayoutPanel);
            this.query_GroupBox.Name = "query_GroupBox";
            this.query_GroupBox.TabStop = false;
            // 
            // query_TableLayoutPanel
            // 
            resources.ApplyResources(this.query_TableLayoutPanel, "query_TableLayoutPanel");
            this.query_TableLayoutPanel.Controls.Add(this.query_TextBox, 1, 0);
            this.query_TableLayoutPanel.Controls.Add(this.editQuery_Button, 0, 0);
            this.query_TableLayoutPanel.Name = "query_TableLayoutPanel";
            // 
            // query_TextBox
            // 
            resources.ApplyResources(this.query_TextBox, "query_TextBox");
            this.query_TextBox.Name = "query_TextBox";
            this.query_TextBox.ReadOnly = true;
            this.query_TextBox.TabStop = false;
            // 
            // editQuery_Button
            // 
            resources.ApplyResources(this.editQuery_Button, "editQuery_Button");
            this.editQuery_Button.Name = "editQuery_Button";
            this.standardToolTip.SetToolTip(this.editQuery_Button, resources.GetString("editQuery_Button.ToolTip"));
            this.editQuery_Button.UseVisualStyleBackColor = true;
            this.editQuery_Button.Click += new System.EventHandler(this.editQuery_Button_Click);
            // 
            // script_GroupBox
            // 
            resources.ApplyResources(this.script_GroupBox, "script_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.script_GroupBox, 4);
            this.script_GroupBox.Controls.Add(this.script_SplitContainer);
            this.script_GroupBox.MinimumSize = new System.Drawing.Size(0, 300);
            this.script_GroupBox.Name = "script_GroupBox";
            this.script_GroupBox.TabStop = false;
            // 
            // script_SplitContainer
            // 
            resources.ApplyResources(this.script_SplitContainer, "script_SplitContainer");
            this.script_SplitContainer.Name = "script_SplitContainer";
            this.script_SplitContainer.Panel1.Controls.Add(this.script_TextBox);
            this.script_SplitContainer.Panel2.Controls.Add(this.script_Identifiers_TableLayoutPanel);
            // 
            // script_TextBox
            // 
            this.script_TextBox.AcceptsReturn = true;
            this.script_TextBox.AcceptsTab = true;
            resources.ApplyResources(this.script_TextBox, "script_TextBox");
            this.script_TextBox.Name = "script_TextBox";
            this.script_TextBox.TextChanged += new System.EventHandler(this.script_TextBox_TextChanged);
            // 
            // script_Identifiers_TableLayoutPanel
            // 
            resources.ApplyResources(this.script_Identifiers_TableLayoutPanel, "script_Identifiers_TableLayoutPanel");
            this.script_Identifiers_TableLayoutPanel.Controls.Add(this.script_Button_Add, 1, 0);
            this.script_Identifiers_TableLayoutPanel.Controls.Add(this.script_Button_Remove, 1, 1);
            this.script_Identifiers_TableLayoutPanel.Controls.Add(this.script_DataGridView, 0, 0);
            this.script_Identifiers_TableLayoutPanel.Name = "script_Identifiers_TableLayoutPanel";
            // 
            // script_Button_Add
            // 
            resources.ApplyResources(this.script_Button_Add, "script_Button_Add");
            this.script_Button_Add.Name = "script_Button_Add";
            this.standardToolTip.SetToolTip(this.script_Button_Add, resources.GetString("script_Button_Add.ToolTip"));
            this.script_Button_Add.UseVisualStyleBackColor = true;
            this.script_Button_Add.Click += new System.EventHandler(this.script_Button_Add_Click);
            // 
            // script_Button_Remove
            // 
            resources.ApplyResources(this.script_Button_Remove, "script_Button_Remove");
            this.script_Button_Remove.Name = "script_Button_Remove";
            this.standardToolTip.SetToolTip(this.script_Button_Remove, resources.GetString("script_Button_Remove.ToolTip"));
            this.script_Button_Remove.UseVisualStyleBackColor = true;
            this.script_Button_Remove.Click += new System.EventHandler(this.script_Button_Remove_Click);
            // 
            // script_DataGridView
            // 
            this.script_DataGridView.AllowUserToAddRows = false;
            this.script_DataGridView.AllowUserToDeleteRows = false;
            this.script_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.script_DataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.script_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.script_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.script_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.script_ComboBoxColumn });
            resources.ApplyResources(this.script_DataGridView, "script_DataGridView");
            this.script_DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.script_DataGridView.Name = "script_DataGridView";
            this.script_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.script_Identifiers_TableLayoutPanel.SetRowSpan(this.script_DataGridView, 2);
            this.script_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // script_ComboBoxColumn
            // 
            this.script_ComboBoxColumn.AutoComplete = false;
            this.script_ComboBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.script_ComboBoxColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            resources.ApplyResources(this.script_ComboBoxColumn, "script_ComboBoxColumn");
            this.script_ComboBoxColumn.Name = "script_ComboBoxColumn";
            this.script_ComboBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.script_ComboBoxColumn.Sorted = true;
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.Click += new System.EventHandler(this.cancel_Button_Click);
            // 
            // ok_Button
            // 
            resources.ApplyResources(this.ok_Button, "ok_Button");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.ok_Button, 3);
            this.ok_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // longPopDelay_ToolTip
            // 
            this.longPopDelay_ToolTip.AutoPopDelay = 20000;
            this.longPopDelay_ToolTip.InitialDelay = 500;
            this.longPopDelay_ToolTip.ReshowDelay = 100;
            // 
            // attribute_Type_ImageComboBox
            // 
            resources.ApplyResources(this.attribute_Type_ImageComboBox, "attribute_Type_ImageComboBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_Type_ImageComboBox, 2);
            this.attribute_Type_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.attribute_Type_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attribute_Type_ImageComboBox.FormattingEnabled = true;
            this.attribute_Type_ImageComboBox.ImageList = this.smallImageList;
            this.attribute_Type_ImageComboBox.MaximumSize = new System.Drawing.Size(500, 0);
            this.attribute_Type_ImageComboBox.Name = "attribute_Type_ImageComboBox";
            this.attribute_Type_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.attribute_Type_ImageComboBox_SelectedIndexChanged);
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "AttributeConstant");
            this.smallImageList.Images.SetKeyName(1, "AttributeDynamic");
            this.smallImageList.Images.SetKeyName(2, "AttributeField");
            this.smallImageList.Images.SetKeyName(3, "AttributeFormatted");
            this.smallImageList.Images.SetKeyName(4, "AttributeFunction");
            this.smallImageList.Images.SetKeyName(5, "AttributeGeometry");
            this.smallImageList.Images.SetKeyName(6, "AttributeProperty");
            this.smallImageList.Images.SetKeyName(7, "AttributeQuery");
            this.smallImageList.Images.SetKeyName(8, "AttributeScript");
            this.smallImageList.Images.SetKeyName(9, "AttributeStatic");
            this.smallImageList.Images.SetKeyName(10, "ElementClassDrawing");
            this.smallImageList.Images.SetKeyName(11, "ElementClassLink");
            this.smallImageList.Images.SetKeyName(12, "ElementClassNode");
            this.smallImageList.Images.SetKeyName(13, "ElementClassNodeOnLink");
            this.smallImageList.Images.SetKeyName(14, "ElementClassSubLink");
            this.smallImageList.Images.SetKeyName(15, "GeodatabaseFeatureClassAnnotation");
            this.smallImageList.Images.SetKeyName(16, "GeodatabaseFeatureClassDimension");
            this.smallImageList.Images.SetKeyName(17, "GeodatabaseFeatureClassEmpty");
            this.smallImageList.Images.SetKeyName(18, "GeodatabaseFeatureClassLine");
            this.smallImageList.Images.SetKeyName(19, "GeodatabaseFeatureClassMultipatch");
            this.smallImageList.Images.SetKeyName(20, "GeodatabaseFeatureClassMultipoint");
            this.smallImageList.Images.SetKeyName(21, "GeodatabaseFeatureClassPoint");
            this.smallImageList.Images.SetKeyName(22, "GeodatabaseFeatureClassPolygon");
            this.smallImageList.Images.SetKeyName(23, "GeodatabaseRaster");
            this.smallImageList.Images.SetKeyName(24, "GeodatabaseTable");
            this.smallImageList.Images.SetKeyName(25, "ExternalReference");
            this.smallImageList.Images.SetKeyName(26, "QueryEvaluationMode_Build");
            this.smallImageList.Images.SetKeyName(27, "QueryEvaluationMode_Load");
            this.smallImageList.Images.SetKeyName(28, "Question");
            // 
            // attribute_AssociatedField_ImageComboBox
            // 
            resources.ApplyResources(this.attribute_AssociatedField_ImageComboBox, "attribute_AssociatedField_ImageComboBox");
            this.attribute_AssociatedField_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.attribute_AssociatedField_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attribute_AssociatedField_ImageComboBox.FormattingEnabled = true;
            this.attribute_AssociatedField_ImageComboBox.ImageList = this.smallImageList;
            this.attribute_AssociatedField_ImageComboBox.MaximumSize = new System.Drawing.Size(470, 0);
            this.attribute_AssociatedField_ImageComboBox.Name = "attribute_AssociatedField_ImageComboBox";
            this.attribute_AssociatedField_ImageComboBox.Sorted = true;
            this.attribute_AssociatedField_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.attribute_AssociatedField_ImageComboBox_SelectedIndexChanged);
            // 
            // attribute_GeometryField_ImageComboBox
            // 
            resources.ApplyResources(this.attribute_GeometryField_ImageComboBox, "attribute_GeometryField_ImageComboBox");
            this.attribute_TableLayoutPanel.SetColumnSpan(this.attribute_GeometryField_ImageComboBox, 2);
            this.attribute_GeometryField_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.attribute_GeometryField_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.attribute_GeometryField_ImageComboBox.FormattingEnabled = true;
            this.attribute_GeometryField_ImageComboBox.ImageList = this.smallImageList;
            this.attribute_GeometryField_ImageComboBox.MaximumSize = new System.Drawing.Size(500, 0);
            this.attribute_GeometryField_ImageComboBox.Name = "attribute_GeometryField_ImageComboBox";
            this.attribute_GeometryField_ImageComboBox.Sorted = true;
            this.attribute_GeometryField_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.attribute_GeometryField_ImageComboBox_SelectedIndexChanged);
            // 
            // function_ExternalReference_ImageComboBox
            // 
            resources.ApplyResources(this.function_ExternalReference_ImageComboBox, "function_ExternalReference_ImageComboBox");
            this.function_ExternalReference_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.function_ExternalReference_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.function_ExternalReference_ImageComboBox.FormattingEnabled = true;
            this.function_ExternalReference_ImageComboBox.ImageList = this.smallImageList;
            this.function_ExternalReference_ImageComboBox.Name = "function_ExternalReference_ImageComboBox";
            this.function_ExternalReference_ImageComboBox.Sorted = true;
            this.function_ExternalReference_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.function_ExternalReference_ImageComboBox_SelectedIndexChanged);
            // 
            // EditAttribute
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userControl_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "EditAttribute";
            this.userControl_TableLayoutPanel.ResumeLayout(false);
            this.userControl_TableLayoutPanel.PerformLayout();
            this.evaluation_GroupBox.ResumeLayout(false);
            this.evaluation_GroupBox.PerformLayout();
            this.evaluation_TableLayoutPanel.ResumeLayout(false);
            this.evaluation_TableLayoutPanel.PerformLayout();
            this.storage_GroupBox.ResumeLayout(false);
            this.storage_GroupBox.PerformLayout();
            this.storage_TableLayoutPanel.ResumeLayout(false);
            this.storage_TableLayoutPanel.PerformLayout();
            this.attribute_GroupBox.ResumeLayout(false);
            this.attribute_GroupBox.PerformLayout();
            this.attribute_TableLayoutPanel.ResumeLayout(false);
            this.attribute_TableLayoutPanel.PerformLayout();
            this.format_GroupBox.ResumeLayout(false);
            this.format_GroupBox.PerformLayout();
            this.format_TableLayoutPanel.ResumeLayout(false);
            this.format_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.format_DataGridView)).EndInit();
            this.function_GroupBox.ResumeLayout(false);
            this.function_GroupBox.PerformLayout();
            this.function_TableLayoutPanel.ResumeLayout(false);
            this.function_TableLayoutPanel.PerformLayout();
            this.function_Identifiers_TableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.function_DataGridView)).EndInit();
            this.geometry_GroupBox.ResumeLayout(false);
            this.geometry_GroupBox.PerformLayout();
            this.geometry_TableLayoutPanel.ResumeLayout(false);
            this.geometry_TableLayoutPanel.PerformLayout();
            this.identifiers_GroupBox.ResumeLayout(false);
            this.identifiers_GroupBox.PerformLayout();
            this.identifiers_TableLayoutPanel.ResumeLayout(false);
            this.identifiers_TableLayoutPanel.PerformLayout();
            this.query_GroupBox.ResumeLayout(false);
            this.query_GroupBox.PerformLayout();
            this.query_TableLayoutPanel.ResumeLayout(false);
            this.query_TableLayoutPanel.PerformLayout();
            this.script_GroupBox.ResumeLayout(false);
            this.script_SplitContainer.Panel1.ResumeLayout(false);
            this.script_SplitContainer.Panel1.PerformLayout();
            this.script_SplitContainer.Panel2.ResumeLayout(false);
            this.script_SplitContainer.Panel2.PerformLayout();
            this.script_SplitContainer.ResumeLayout(false);
            this.script_Identifiers_TableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.script_DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    #endregion

    #region Class OnCreateEventArgs

        /// <summary>
        /// Payload of OnCreate: the created attribute, its parent class and tree node, and whether
        /// the parent is a diagram class or an element class.
        /// </summary>
        public class OnCreateEventArgs : EventArgs
        {

        #region Class Data Members
            
            private ISchematicAttribute _newAttribute = null;
            private ISchematicObjectClass _parentObjectClass = null;
            private TreeNode _parentNode = null;
            /// <summary>
            /// Defaults to ElementClass; ok_Button_Click passes DiagramClass for diagram parents.
            /// </summary>
            private ItemType _parentItemType = ItemType.ElementClass;

        #endregion


        #region Class Constructor

            public OnCreateEventArgs(ISchematicAttribute newAttribute, ISchematicObjectClass parentObjectClass, TreeNode parentNode, ItemType parentItemType)
            {
                _newAttribute = newAttribute;
                _parentObjectClass = parentObjectClass;
                _parentNode = parentNode;
                _parentItemType = parentItemType;
            }

            ~OnCreateEventArgs()
            {
                _newAttribute = null;
                _parentObjectClass = null;
                _parentNode = null;
            }
        #endregion


        #region Public Properties

            public ISchematicAttribute NewAttribute
            {
                get
                {
                    return _newAttribute;
                }
            }
            public ISchematicObjectClass ParentObjectClass
            {
                get
                {
                    return _parentObjectClass;
                }
            }
            public TreeNode ParentNode
            {
                get
                {
                    return _parentNode;
                }
            }
            public ItemType ParentItemType
            {
                get
                {
                    return _parentItemType;
                }
            }

        #endregion

        }

    #endregion

    }
}
