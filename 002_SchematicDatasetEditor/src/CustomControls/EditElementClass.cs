/*
 * Edits one schematic element class of a schematic dataset in place, or gathers the settings for a
 * new one and creates it when OK is pressed. InvokeEdit loads the target from a project view item
 * into shared fields, fills the combo boxes and resets the change state. From then on the
 * TextChanged and SelectedIndexChanged handlers store each choice in those fields, and once the
 * class exists they also write it straight into the element class. _ignoreEvents keeps the
 * handlers from writing back or reporting changes while the control fills itself. _isCreated
 * switches between create mode (OK/Cancel buttons, Enter/Escape keys, a prompt on Leave) and live
 * editing. Callers learn about the first change since the last load through OnChange, and about
 * creation or cancellation through OnCreate and OnCancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SystemUI;
using SchematicDatasetEditor.Dialogs;

namespace SchematicDatasetEditor.CustomControls
{
    /// <summary>
    /// Call InvokeEdit before use: until then the dataset, the utilities and the combo contents the
    /// handlers depend on are not set up.
    /// </summary>
    public class EditElementClass : UserControl
    {
        /// <summary>
        /// Dataset that the class belongs to or will be created in. InvokeEdit refuses to finish
        /// without it, and it supplies element class names, data sources and the workspace for the
        /// shape field.
        /// </summary>
        private ISchematicDataset _schematicDataset;
        /// <summary>
        /// Project view item of the class being edited. It is set only when InvokeEdit edits an
        /// existing class and is null in create mode. Renames, type changes and the label colour go
        /// through it.
        /// </summary>
        private ProjectViewItem _elementClassPvItem;
        /// <summary>
        /// Object the new or edited class hangs under: either an element class chosen as parent or,
        /// when the parent combo shows none, the diagram class association.
        /// </summary>
        private ISchematicObjectClass _parentObjectClass;
        /// <summary>
        /// Element class selected in the parent combo; null when the none entry is chosen.
        /// </summary>
        private ISchematicElementClass _parentElementClass;
        /// <summary>
        /// Class being edited. It is null until one is created, and _isCreated is recomputed from
        /// it after InvokeEdit and after OK.
        /// </summary>
        private ISchematicElementClass _elementClass;
        /// <summary>
        /// Diagram class taken from a DiagramClass item. After creation, a new class without an
        /// element parent is associated with it.
        /// </summary>
        private ISchematicDiagramClass _diagramClassAssociation;
        /// <summary>
        /// Data source chosen in the associated object class group. LoadObjectClasses lists the
        /// dataset names of this source.
        /// </summary>
        private ISchematicDataSource _associatedObjectClassDataSource;
        /// <summary>
        /// Dataset name chosen in the object class combo. AssociateObjectClass takes its object
        /// class ID from it.
        /// </summary>
        private IDatasetName _selectedDatasetName;
        /// <summary>
        /// Working name of the class. IsExistingName never reports this name as a clash, and
        /// EnableOK needs it to contain non-blank characters.
        /// </summary>
        private string _elementClassName = string.Empty;
        /// <summary>
        /// Currently selected element type. It defaults to node and is reset by LoadElementTypes
        /// and by the type combo handler.
        /// </summary>
        private esriSchematicElementType _elementType = esriSchematicElementType.esriSchematicNodeType;
        private esriGeometryType _geometryType = esriGeometryType.esriGeometryPoint;
        /// <summary>
        /// Selected query evaluation mode. New classes start at NoQuery, and OK copies it onto the
        /// created class.
        /// </summary>
        private esriSchematicExternalQueryEvaluationMode _queryEvaluationMode;
        private ESRI.ArcGIS.Localization.ResourceUtilities _resUtils;
        private SchematicUtilities _schematicUtils;

        /// <summary>
        /// The optional picture box, label and large image list are owned by the host.
        /// UpdateOptionalItems touches them only when they are set and visible.
        /// </summary>
        public PictureBox ItemPictureBox { get; set; }
        public Label ItemLabel { get; set; }
        public ImageList LargeImageList { get; set; }

        /// <summary>
        /// True once an element class exists. It switches the control from create mode to editing
        /// that class live.
        /// </summary>
        private bool _isCreated;
        /// <summary>
        /// Set by NewElementClass when it creates a class, so that the next InvokeEdit focuses the
        /// name box. InvokeEdit then clears it.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Raised while the control changes its own controls, so that the handlers that check it
        /// neither write into the element class nor fire OnChange.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// Set when OnCancel fires, so Leave does not prompt again. InvokeEdit clears it.
        /// </summary>
        private bool _canceled;
        private bool _dockRightOrLeft;

        /// <summary>
        /// EditElementClass
        /// </summary>
        public EditElementClass()
        {
            // InitializeComponent has to run first, because loading the resource strings and
            // mirroring the button image both use controls it creates.
            InitializeComponent();
            _resUtils = new ESRI.ArcGIS.Localization.ResourceUtilities(new ComponentResourceManager(typeof(EditElementClass)));
            _resUtils.LoadResourceStrings(this, standardToolTip);
            if (_dockRightOrLeft)
                _resUtils.DockRightOrLeft(this);

            // In right-to-left layouts the edit-query button image is mirrored horizontally.
            if (RightToLeft == RightToLeft.Yes)
                editQuery_Button.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);

            // Leave asks what to do with a class that has been edited but not yet created.
            Leave += EditElementClass_Leave;
        }

        /// <summary>
        /// DockRightOrLeft
        /// </summary>
        [Category("Layout"), Description("Set this property True to set the Dock property on the control to the Right or Left depending on the current culture.  If it is a right-to-left culture, the control is Docked to the Right; if not, the control is Docked to the Left.  Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")]
        public bool DockRightOrLeft
        {
            get { return _dockRightOrLeft; }
            set
            {
                _dockRightOrLeft = value;

                // Setting the property to false only stores the flag and leaves the current Dock
                // as it is. _resUtils is created here on demand if it is still null.
                if (_dockRightOrLeft)
                {
                    if (_resUtils == null)
                        _resUtils = new ESRI.ArcGIS.Localization.ResourceUtilities(new ComponentResourceManager(typeof(EditElementClass)));

                    _resUtils.DockRightOrLeft(this);
                }
            }
        }
        /// <summary>
        /// IsReadOnly
        /// </summary>
        public bool IsReadOnly
        {
            // Read-only is expressed through Enabled, so setting it disables the whole control
            // together with all child controls.
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        /// <summary>
        /// InvokeEdit
        /// </summary>
        public void InvokeEdit(ProjectViewItem ElementClassPvItem)
        {
            // Edits the class held by the item, without creating one.
            InvokeEdit(ElementClassPvItem, false);
        }

        /// <summary>
        /// InvokeEdit
        /// </summary>
        public void InvokeEdit(ProjectViewItem pvItem, bool create)
        {
            // An ElementClass item with create=false is edited in place. Create=true starts create
            // mode, using a dataset item, a diagram class item or an element class item (which
            // becomes the new class's parent). Any exception, including the argument checks, is
            // caught and shown in a message box, and the finally block still lays out the control
            // and resets the flags.
            try
            {
                // Suppresses handler side effects while the combos are filled below. The finally
                // block clears it again.
                _ignoreEvents = true;
                SuspendLayout();

                if (_resUtils == null)
                    _resUtils = new ESRI.ArcGIS.Localization.ResourceUtilities(new ComponentResourceManager(typeof(EditElementClass)));

                if (_schematicUtils == null)
                    _schematicUtils = new SchematicUtilities();

                if (pvItem == null)
                    throw new ArgumentNullException("pvItem");

                switch (pvItem.ItemType)
                {
                    // A dataset item is accepted only for creation, and all parent and association
                    // state is cleared.
                    case ItemType.SchematicDataset:
                        if (create)
                        {
                            _elementClass = null;
                            _parentElementClass = null;
                            _parentObjectClass = null;
                            _schematicDataset = pvItem.SchematicObject as ISchematicDataset;
                            _diagramClassAssociation = null;
                            _elementClassPvItem = null;
                            _queryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery;
                        }
                        else
                            throw new ArgumentException("Can't pass a SchematicDataset ProjectViewItem to InvokeEdit() unless 'create' = true.");
                        break;
                    // For a diagram class item the same object is used both as the parent object
                    // class and as the diagram class the new class will be associated with.
                    case ItemType.DiagramClass:
                        if (create)
                        {
                            _elementClass = null;
                            _parentElementClass = null;
                            _parentObjectClass = pvItem.SchematicObject as ISchematicObjectClass;
                            _schematicDataset = _parentObjectClass.SchematicDataset;
                            _diagramClassAssociation = pvItem.SchematicObject as ISchematicDiagramClass;
                            _elementClassPvItem = null;
                            _queryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery;
                        }
                        else
                            throw new ArgumentException("Can't pass a DiagramClass ProjectViewItem to InvokeEdit() unless 'create' = true.");
                        break;
                    // In create mode the chosen element class becomes the parent of the new class,
                    // and _elementClass is cleared so that _isCreated comes out false. Otherwise
                    // the class is edited with its own evaluation mode.
                    case ItemType.ElementClass:
                        _elementClass = pvItem.SchematicObject as ISchematicElementClass;
                        _schematicDataset = _elementClass != null ? _elementClass.SchematicDataset : null;
                        _diagramClassAssociation = null;
                        if (create)
                        {
                            _elementClass = null;
                            _parentObjectClass = pvItem.SchematicObject as ISchematicObjectClass;
                            _queryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery;
                            _elementClassPvItem = null;
                        }
                        else
                        {
                            _parentObjectClass = _elementClass.Parent;
                            if (_elementClass != null)
                            {
                                _queryEvaluationMode = _elementClass.ExternalQueryEvaluationMode;
                                _elementClassPvItem = pvItem;
                            }
                        }
                        break;
                    default:
                        throw new ArgumentException("A SchematicDataset, DiagramClass or ElementClass ProjectViewItem is expected.");
                }

                // Every path needs a dataset. A null here is reported through the catch below like
                // any other argument error.
                if (_schematicDataset == null)
                    throw new ArgumentException("InvokeEdit() requires a SchematicDataset.");

                _isCreated = (_elementClass != null);
                if (_isCreated)
                {
                    elementClass_Name_TextBox.Text = _elementClass.Name;
                    query_TextBox.Text = _elementClass.QueryString;
                }

                // Selects the entry for the _queryEvaluationMode chosen in the switch above.
                LoadQueryEvaluationModes();

                if (_isCreated)
                {
                    _elementClassName = _elementClass.Name;
                    _associatedObjectClassDataSource = _elementClass.AssociatedObjectClassDataSource;
                }
                else
                {
                    // New classes get a default name that does not collide with existing ones (see
                    // UnusedName), and the query box shows its resource text.
                    _elementClassName = UnusedName(Properties.Resources.NewDefaultName_ElementClass);
                    query_TextBox.Text = _resUtils.GetString(query_TextBox.Name + ".Text");
                    _associatedObjectClassDataSource = null;
                }
                elementClass_Name_TextBox.Text = _elementClassName;

                // Order matters. Existing names need _isCreated and _elementClass. Selecting the
                // element type fires the type handler, which fills the parent combo for that type.
                // Selecting a data source fires its handler, which loads the object classes.
                LoadExistingNames();
                LoadElementTypes();
                LoadGeometryTypes();
                LoadDataSources();
            }
            catch (Exception ex)
            {
                // The VerboseErrorMessages setting decides between the full exception text with
                // stack trace and the message alone.
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditElementClass.InvokeEdit()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs even after a failure. OK and Cancel appear only in create mode, and the
                // parent can be chosen only before the class exists.
                UpdateOptionalItems();
                ok_Button.Visible = !_isCreated;
                cancel_Button.Visible = !_isCreated;
                elementClass_Parent_ImageComboBox.Enabled = !_isCreated;
                EnableNonPersistedEditing();
                EnableOK();
                ResumeLayout();
                // The name box gets focus in create mode, or for a class that NewElementClass has
                // just made.
                if (!_isCreated || (_isNew && elementClass_Name_TextBox.CanFocus))
                {
                    elementClass_Name_TextBox.SelectAll();
                    elementClass_Name_TextBox.Focus();
                }
                _isNew = false;
                _ignoreEvents = false;
                _canceled = false;
                // With HasChanged cleared, the next edit raises OnChange again.
                HasChanged = false;
            }
        }

        /// <summary>
        /// EnableNonPersistedEditing
        /// </summary>
        public void EnableNonPersistedEditing()
        {
            // The name can be typed only while the class does not exist yet.
            elementClass_Name_TextBox.ReadOnly = _isCreated;
            EnableTypeSelectors();
        }

        private void EnableTypeSelectors()
        {
            // A class counts as persisted when it exists and the utilities do not report it as
            // new. Only non-persisted classes may change geometry.
            bool isPersisted = _isCreated && !_schematicUtils.IsNewClass(_elementClass);

            if (_isCreated)
            {
                // The type of an existing class cannot be picked here. For create mode, geometry
                // is selectable only for nodes, because the type handler sets the geometry of the
                // other types.
                elementClass_Type_ImageComboBox.Enabled = false;
                elementClass_Geometry_ImageComboBox.Enabled = ((_elementType == esriSchematicElementType.esriSchematicNodeType) && !isPersisted);
            }
            else
            {
                elementClass_Type_ImageComboBox.Enabled = true;
                elementClass_Geometry_ImageComboBox.Enabled = (_elementType == esriSchematicElementType.esriSchematicNodeType);
            }
        }

        /// <summary>
        /// Lists every element type except drawing. The class's own type is added back if it is
        /// missing (for example an existing drawing class). The list is then sorted, and the
        /// current type is selected.
        /// </summary>
        private void LoadElementTypes()
        {
            elementClass_Type_ImageComboBox.Items.Clear();
            foreach (esriSchematicElementType schematicElementType in Enum.GetValues(typeof(esriSchematicElementType)))
            {
                if (schematicElementType != esriSchematicElementType.esriSchematicDrawingType)
                    elementClass_Type_ImageComboBox.Add(CreateImageComboItem(schematicElementType));
            }

            int index = -1;
            if (_isCreated)
            {
                index = elementClass_Type_ImageComboBox.FindStringExact(SchematicElementTypeToDescription(_elementClass.SchematicElementType));
                if (index < 0)
                    elementClass_Type_ImageComboBox.Add(CreateImageComboItem(_elementClass.SchematicElementType));
            }

            var v = new ProjectViewSorter();
            v.Sort(elementClass_Type_ImageComboBox);

            if (_isCreated)
                _elementType = _elementClass.SchematicElementType;
            else
            {
                // A new class with no parent, or under a diagram class, starts as a node. Under an
                // element class it inherits the parent's type.
                if ((_parentObjectClass == null) || (_parentObjectClass is ISchematicDiagramClass))
                    _elementType = esriSchematicElementType.esriSchematicNodeType;
                else
                    _elementType = ((ISchematicElementClass)_parentObjectClass).SchematicElementType;
            }

            // Selecting the type fires the type combo handler, which reloads the parent list for
            // that type.
            index = elementClass_Type_ImageComboBox.FindStringExact(SchematicElementTypeToDescription(_elementType));
            if (index >= 0)
                elementClass_Type_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Lists every evaluation mode and selects _queryEvaluationMode. The selection fires the
        /// evaluation mode handler.
        /// </summary>
        private void LoadQueryEvaluationModes()
        {
            query_EvalMode_ImageComboBox.Items.Clear();
            foreach (esriSchematicExternalQueryEvaluationMode evalMode in Enum.GetValues(typeof(esriSchematicExternalQueryEvaluationMode)))
                query_EvalMode_ImageComboBox.Add(CreateImageComboItem(evalMode));

            int index = query_EvalMode_ImageComboBox.FindStringExact(QueryEvaluationModeToDescription(_queryEvaluationMode));
            if (index >= 0)
                query_EvalMode_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Only point, polygon and polyline are offered. A class with any other geometry finds no
        /// matching entry (index -1), so the selection is left unchanged.
        /// </summary>
        private void LoadGeometryTypes()
        {
            elementClass_Geometry_ImageComboBox.Items.Clear();
            elementClass_Geometry_ImageComboBox.Add(CreateImageComboItem(esriGeometryType.esriGeometryPoint));
            elementClass_Geometry_ImageComboBox.Add(CreateImageComboItem(esriGeometryType.esriGeometryPolygon));
            elementClass_Geometry_ImageComboBox.Add(CreateImageComboItem(esriGeometryType.esriGeometryPolyline));

            int index = -1;
            if (_isCreated)
                _geometryType = _elementClass.GeometryType;
            else
            {
                // New classes default to point, or inherit the parent element class's geometry.
                if ((_parentObjectClass == null) || (_parentObjectClass is ISchematicDiagramClass))
                    _geometryType = esriGeometryType.esriGeometryPoint;
                else
                    _geometryType = ((ISchematicElementClass)_parentObjectClass).GeometryType;
            }

            index = elementClass_Geometry_ImageComboBox.FindStringExact(GeometryTypeToDescription(_geometryType));
            if (index >= 0)
                elementClass_Geometry_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Offers none plus each element class of the same type as _elementType. The current parent
        /// is selected by name, and none is selected otherwise.
        /// </summary>
        private void LoadParentElementClasses()
        {
            elementClass_Parent_ImageComboBox.Items.Clear();
            elementClass_Parent_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));

            foreach (ISchematicElementClass schematicElementClass in _schematicUtils.GetSchematicElementClasses(_schematicDataset))
            {
                if (schematicElementClass.SchematicElementType == _elementType)
                    elementClass_Parent_ImageComboBox.Add(CreateImageComboItem((ISchematicObjectClass)schematicElementClass));
            }

            int index = -1;
            if ((_parentObjectClass != null) && (_parentObjectClass is ISchematicElementClass))
                index = elementClass_Parent_ImageComboBox.FindStringExact(_parentObjectClass.Name);

            if (index >= 0)
                elementClass_Parent_ImageComboBox.SelectedIndex = index;
            else
                elementClass_Parent_ImageComboBox.SelectedIndex = elementClass_Parent_ImageComboBox.FindStringExact(Properties.Resources.item_None);
        }

        /// <summary>
        /// Offers none plus each data source of the dataset. It selects the class's associated
        /// source by name, or none when there is no source or no match.
        /// </summary>
        private void LoadDataSources()
        {
            associatedObjectClass_DataSource_ImageComboBox.Items.Clear();
            associatedObjectClass_DataSource_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));
            foreach (ISchematicDataSource dataSource in _schematicUtils.GetSchematicDataSources(_schematicDataset))
                associatedObjectClass_DataSource_ImageComboBox.Add(new ImageComboItem(dataSource.Name, "DataSource", dataSource));

            int index = -1;
            if (_associatedObjectClassDataSource != null)
                index = associatedObjectClass_DataSource_ImageComboBox.FindStringExact(_associatedObjectClassDataSource.Name);
            if (index < 0)
                index = associatedObjectClass_DataSource_ImageComboBox.FindStringExact(Properties.Resources.item_None);
            if (index >= 0)
                associatedObjectClass_DataSource_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Lists the dataset names of the chosen data source, with a wait cursor around the lookup.
        /// The list is never left empty: a none entry stands in when nothing was found.
        /// </summary>
        private void LoadObjectClasses()
        {
            associatedObjectClass_ObjectClass_ImageComboBox.Items.Clear();

            if (_associatedObjectClassDataSource != null)
            {
                Cursor = Cursors.WaitCursor;
                IList<IDatasetName> datasetNames = _schematicUtils.GetDatasetNames(_associatedObjectClassDataSource);
                Cursor = Cursors.Default;

                if (datasetNames != null)
                {
                    foreach (var datasetName in datasetNames)
                        associatedObjectClass_ObjectClass_ImageComboBox.Add(CreateImageComboItem(datasetName));
                }
            }

            if (associatedObjectClass_ObjectClass_ImageComboBox.Items.Count == 0)
                associatedObjectClass_ObjectClass_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));

            // Picks the selection. No source gives none. Create mode, or a source that differs
            // from the class's stored one, gives the first entry of the sorted list. An unknown
            // stored ID gives none, adding it if needed. Otherwise the associated class is looked
            // up by name, and no match leaves the selection unchanged.
            int index = -1;
            if (_associatedObjectClassDataSource == null)
                index = associatedObjectClass_ObjectClass_ImageComboBox.FindStringExact(Properties.Resources.item_None);
            else if (!_isCreated || (_elementClass.AssociatedObjectClassDataSource != _associatedObjectClassDataSource))
                index = 0;
            else if (_elementClass.AssociatedObjectClassID == c_snUnknownID)
            {
                index = associatedObjectClass_ObjectClass_ImageComboBox.FindStringExact(Properties.Resources.item_None);
                if (index < 0)
                {
                    associatedObjectClass_ObjectClass_ImageComboBox.Add(new ImageComboItem(Properties.Resources.item_None));
                    index = associatedObjectClass_ObjectClass_ImageComboBox.FindStringExact(Properties.Resources.item_None);
                }
            }
            else
            {
                string AssociatedObjectClassNameString = _schematicUtils.GetAssociatedObjectClassNameString(_elementClass);
                if (!string.IsNullOrEmpty(AssociatedObjectClassNameString))
                    index = associatedObjectClass_ObjectClass_ImageComboBox.FindStringExact(AssociatedObjectClassNameString);
            }
            if (index >= 0)
                associatedObjectClass_ObjectClass_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Parent combo entry. Its Tag is the class itself, which the parent handler reads back as
        /// ISchematicElementClass.
        /// </summary>
        private ImageComboItem CreateImageComboItem(ISchematicObjectClass objectClass)
        {
            ProjectViewItem pvItem = new ProjectViewItem(new ListViewItem(objectClass.Name), objectClass);
            return new ImageComboItem(objectClass.Name, pvItem, objectClass);
        }

        /// <summary>
        /// Element type entry. Its Tag is the enum value, which the type handler casts back.
        /// </summary>
        private ImageComboItem CreateImageComboItem(esriSchematicElementType type)
        {
            ProjectViewItem pvItem = CreateProjectViewItem(type);
            return new ImageComboItem(pvItem.Text, pvItem, type);
        }

        /// <summary>
        /// Maps the element type to the project item subtype that selects its image. Types not
        /// listed keep NoSubType.
        /// </summary>
        private ProjectViewItem CreateProjectViewItem(esriSchematicElementType type)
        {
            ItemSubType itemSubType = ItemSubType.NoSubType;

            switch (type)
            {
                case esriSchematicElementType.esriSchematicDrawingType:
                    itemSubType = ItemSubType.ElementClassDrawing;
                    break;
                case esriSchematicElementType.esriSchematicLinkType:
                    itemSubType = ItemSubType.ElementClassLink;
                    break;
                case esriSchematicElementType.esriSchematicNodeType:
                    itemSubType = ItemSubType.ElementClassNode;
                    break;
                case esriSchematicElementType.esriSchematicNodeOnLinkType:
                    itemSubType = ItemSubType.ElementClassNodeOnLink;
                    break;
                case esriSchematicElementType.esriSchematicSubLinkType:
                    itemSubType = ItemSubType.ElementClassSubLink;
                    break;
            }
            return new ProjectViewItem(new TreeNode(SchematicElementTypeToDescription(type)), ItemType.ElementClass, itemSubType);
        }

        /// <summary>
        /// Geometry entry tagged with its geometry type. The image comes from the simple feature
        /// image name for that geometry.
        /// </summary>
        private ImageComboItem CreateImageComboItem(esriGeometryType geometryType)
        {
            return new ImageComboItem(GeometryTypeToDescription(geometryType), _schematicUtils.GetGeometryImageName(esriFeatureType.esriFTSimple, geometryType), geometryType);
        }

        /// <summary>
        /// Evaluation mode entry tagged with the enum value. Modes outside the three cases get a
        /// null image key.
        /// </summary>
        private ImageComboItem CreateImageComboItem(esriSchematicExternalQueryEvaluationMode queryEvalMode)
        {
            string imageKey = null;
            switch (queryEvalMode)
            {
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery:
                    imageKey = "QueryEvaluationMode_NoQuery";
                    break;
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeBuild:
                    imageKey = "QueryEvaluationMode_Build";
                    break;
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeLoad:
                    imageKey = "QueryEvaluationMode_Load";
                    break;
            }

            return new ImageComboItem(QueryEvaluationModeToDescription(queryEvalMode), imageKey, queryEvalMode);
        }

        /// <summary>
        /// Object class entry. Its Tag is the dataset name that the object class handler reads, and
        /// its image is derived from that name.
        /// </summary>
        private ImageComboItem CreateImageComboItem(IDatasetName datasetName)
        {
            string imageKey = _schematicUtils.GetGeometryImageName(datasetName);
            return new ImageComboItem(datasetName.Name, imageKey, datasetName);
        }

        /// <summary>
        /// These descriptions are both what is displayed and the key FindStringExact searches for,
        /// so each value must map to distinct text to be selected correctly.
        /// </summary>
        private string GeometryTypeToDescription(esriGeometryType geometryType)
        {
            switch (geometryType)
            {
                case esriGeometryType.esriGeometryPolyline:
                    return Properties.Resources.GeometryType_Polyline;
                case esriGeometryType.esriGeometryPoint:
                    return Properties.Resources.GeometryType_Point;
                case esriGeometryType.esriGeometryPolygon:
                    return Properties.Resources.GeometryType_Polygon;
                default:
                    return Properties.Resources.GeometryType_UnsupportedType;
            }
        }

        private string QueryEvaluationModeToDescription(esriSchematicExternalQueryEvaluationMode queryEvalMode)
        {
            switch (queryEvalMode)
            {
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery:
                    return Properties.Resources.QueryEvaluationMode_NoQuery;
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeBuild:
                    return Properties.Resources.QueryEvaluationMode_BuildEvaluation;
                case esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeLoad:
                    return Properties.Resources.QueryEvaluationMode_LoadEvaluation;
                default:
                    return queryEvalMode.ToString();
            }
        }

        private string SchematicElementTypeToDescription(esriSchematicElementType type)
        {
            switch (type)
            {
                case esriSchematicElementType.esriSchematicDrawingType:
                    return Properties.Resources.item_ElementClass_Drawing;
                case esriSchematicElementType.esriSchematicLinkType:
                    return Properties.Resources.item_ElementClass_Link;
                case esriSchematicElementType.esriSchematicNodeType:
                    return Properties.Resources.item_ElementClass_Node;
                case esriSchematicElementType.esriSchematicNodeOnLinkType:
                    return Properties.Resources.item_ElementClass_NodeOnLink;
                case esriSchematicElementType.esriSchematicSubLinkType:
                    return Properties.Resources.item_ElementClass_SubLink;
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Snapshot of the other element class names in the dataset. When editing, the class's own
        /// name is left out so that keeping it is not a clash.
        /// </summary>
        private void LoadExistingNames()
        {
            IList<ISchematicElementClass> elementClasses = _schematicUtils.GetSchematicElementClasses(_schematicDataset);
            _existingNames = new List<string>();
            foreach (ISchematicElementClass elementClass in elementClasses)
            {
                if (!_isCreated || (elementClass.Name != _elementClass.Name))
                    _existingNames.Add(elementClass.Name);
            }
        }

        // requires that IsExistingName(name) be true and IsExistingName(knownNonExistingName) be false.
        private string ValidatedExistingName(string name, string knownNonExistingName)
        {
            // Returns the name unchanged when it is not taken. Otherwise it substitutes characters
            // until the name is free. Example with working name "Pump" and taken text "Pumps": the
            // length difference is 1, no position below 4 differs, so the last character is
            // replaced, giving "Pump_". If that is also taken, replacing its last character
            // changes nothing, so an underscore is appended: "Pump__".
            if (!IsExistingName(name))
                return name;

            string validatedName = name;
            string altValidatedName;
            do
            {
                altValidatedName = validatedName;
                // The scan stops as soon as the number of substitutions equals the length
                // difference. With equal lengths and a matching first character, that happens
                // right after position 0.
                int changes = System.Math.Abs(validatedName.Length - knownNonExistingName.Length);
                int change = 0;
                for (int i = 0; i < validatedName.Length; i++)
                {
                    if ((knownNonExistingName.Length > i) && (validatedName.Substring(i, 1) != knownNonExistingName.Substring(i, 1)))
                    {
                        altValidatedName = altValidatedName.Remove(i, 1).Insert(i, "_");
                        change++;
                    }
                    if (change == changes)
                        break;
                }
                // When the scan changed nothing, the last character becomes an underscore. If it
                // already was one, the next check appends an underscore instead.
                if (validatedName == altValidatedName)
                {
                    int length = altValidatedName.Length - 1;
                    altValidatedName = altValidatedName.Remove(length, 1).Insert(length, "_");
                }
                if (validatedName == altValidatedName)
                    altValidatedName += "_";
                validatedName = altValidatedName;
            } while (IsExistingName(validatedName));

            return validatedName;
        }

        // true if there is another element with the specified name.
        private bool IsExistingName(string name)
        {
            // Empty names, an empty working name, and the working name itself (in any letter case)
            // never count as taken. The comparison ignores case, so "pump" clashes with "Pump".
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(_elementClassName) || _elementClassName.Equals(name, StringComparison.OrdinalIgnoreCase))
                return false;

            if ((_existingNames == null) || (_existingNames.Count == 0))
                return false;

            foreach (string aName in _existingNames)
            {
                if (name.Equals(aName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Asks the geodatabase FieldChecker for a legal table name. In remote database workspaces
        /// the qualifiers are stripped first, so a qualified name comes back as its bare table
        /// name. Exceptions are swallowed, leaving the name as passed in.
        /// </summary>
        private string ValidatedTableName(string name)
        {
            string tableName = name;
            string validatedTableName = name;

            try
            {
                IWorkspace workspace = null;
                if ((_schematicDataset != null) && (_schematicDataset.SchematicWorkspace != null) && (_schematicDataset.SchematicWorkspace.Workspace != null))
                    workspace = _schematicDataset.SchematicWorkspace.Workspace;

                FieldChecker fieldChecker = new FieldCheckerClass();

                if (workspace != null)
                {
                    fieldChecker.ValidateWorkspace = workspace;

                    if (workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                    {
                        string qualifier1, qualifier2;
                        (workspace as ISQLSyntax).ParseTableName(name, out qualifier1, out qualifier2, out tableName);
                    }
                }

                fieldChecker.ValidateTableName(tableName, out validatedTableName);
            }
            catch { }

            return validatedTableName;
        }

        private bool IsInvalidTableName(string name)
        {
            string validatedName = ValidatedTableName(name);
            // True for null, or whenever validation altered the name, including the stripping of
            // qualifiers.
            return ((name == null) || (validatedName != name));
        }

        /// <summary>
        /// For an existing class that is still new, an illegal table name is first replaced by its
        /// validated form, and then a duplicate is replaced using ValidatedExistingName.
        /// </summary>
        private void elementClass_Name_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;
            TextBox textBox = sender as TextBox;
            string name = textBox.Text;

            if (_isCreated && _schematicUtils.IsNewClass(_elementClass) && IsInvalidTableName(textBox.Text))
                name = ValidatedTableName(textBox.Text);

            if (_isCreated && IsExistingName(name))
                name = ValidatedExistingName(name, _elementClassName);

            if (name != textBox.Text)
            {
                // Keeps the caret at the same place relative to the end. For example, with the
                // caret at 5 in "Pumps" replaced by "Pump_", the delta is 0 and the caret stays at
                // 5, clamped to the new length.
                int delta = name.Length - textBox.Text.Length;
                int textPosition = textBox.SelectionStart + delta;
                if (textPosition > name.Length) textPosition = name.Length;
                // The corrected text is written back with events suppressed, so this handler does
                // not run for it, and it returns before storing the name.
                _ignoreEvents = true;
                textBox.Text = name;
                textBox.SelectionStart = textPosition;
                _ignoreEvents = false;
                return;
            }

            _elementClassName = name;
            // For an existing class the rename takes effect at once, and the tree node, list item
            // and optional label follow it.
            if (!_ignoreEvents && _isCreated && (_elementClass.Name != _elementClassName))
            {
                _elementClass.Name = _elementClassName;
                if (_elementClassPvItem.TreeNode != null)
                    _elementClassPvItem.TreeNode.Text = _elementClass.Name;
                if (_elementClassPvItem.ListViewItem != null)
                    _elementClassPvItem.ListViewItem.Text = _elementClass.Name;
                if (ItemLabel != null)
                    ItemLabel.Text = _elementClass.Name;
            }

            EnableOK();
            FireOnChangeEvent();
        }

        private void EnableOK()
        {
            // OK is enabled only when the working name contains non-whitespace characters.
            ok_Button.Enabled = (!string.IsNullOrEmpty(_elementClassName.Trim()));
        }

        /// <summary>
        /// This handler has no _ignoreEvents guard, so it also runs during loading and always
        /// reloads the parent list for the selected type. During InvokeEdit, LoadElementTypes has
        /// already stored the type, so the handler stops before AlterType.
        /// </summary>
        private void elementClass_Type_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            if (item == null)
                return;

            esriSchematicElementType elementType = _elementType;
            _elementType = (esriSchematicElementType)item.Tag;

            LoadParentElementClasses();

            if (elementType == _elementType)
                return;

            // AlterType does nothing for a class that is not created yet, or while events are
            // suppressed.
            AlterType();

            if (_isCreated)
                return;

            // In create mode the geometry follows the type: links and sublinks become polylines,
            // nodes and nodes-on-link become points. Selecting that geometry fires the geometry
            // handler.
            switch (_elementType)
            {
                case esriSchematicElementType.esriSchematicLinkType:
                case esriSchematicElementType.esriSchematicSubLinkType:
                    _geometryType = esriGeometryType.esriGeometryPolyline;
                    break;
                case esriSchematicElementType.esriSchematicNodeOnLinkType:
                    _geometryType = esriGeometryType.esriGeometryPoint;
                    break;
                case esriSchematicElementType.esriSchematicNodeType:
                    _geometryType = esriGeometryType.esriGeometryPoint;
                    break;
            }
            int index = elementClass_Geometry_ImageComboBox.FindStringExact(GeometryTypeToDescription(_geometryType));
            if (index >= 0)
                elementClass_Geometry_ImageComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Ignored while loading. For an existing class that is still new, a change of geometry
        /// rebuilds its SHAPE field. The project item and the optional picture are refreshed, and
        /// OnChange fires only when the value really changed.
        /// </summary>
        private void elementClass_Geometry_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            if (item == null)
                return;

            esriGeometryType geometryType = _geometryType;
            _geometryType = (esriGeometryType)item.Tag;

            if (!_ignoreEvents && _isCreated && (_elementClass.GeometryType != _geometryType))
            {
                if (_schematicUtils.IsNewClass(_elementClass))
                {
                    // With false passed, a failed rebuild shows a message and assigns a null shape
                    // field instead of throwing.
                    _elementClass.ShapeField = BuildShapeField(_geometryType, false);

                    if (_geometryType != _elementClass.GeometryType)
                    {
                        int index = elementClass_Geometry_ImageComboBox.FindStringExact(GeometryTypeToDescription(_geometryType));
                        if (index >= 0)
                        {
                            _ignoreEvents = true;
                            elementClass_Geometry_ImageComboBox.SelectedIndex = index;
                            _ignoreEvents = false;
                        }
                    }
                }
                if (_elementClassPvItem != null)
                    _elementClassPvItem.Update();
            }

            UpdateOptionalItems();

            if (geometryType != _geometryType)
                FireOnChangeEvent();
        }

        /// <summary>
        /// This handler has no _ignoreEvents guard, so it also runs when LoadQueryEvaluationModes
        /// selects an entry. The query box and edit button are usable only for an existing class
        /// whose mode is not NoQuery.
        /// </summary>
        private void elementClass_QueryEvaluation_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            if (item == null)
                return;

            esriSchematicExternalQueryEvaluationMode oldEvalMode = _queryEvaluationMode;
            _queryEvaluationMode = (esriSchematicExternalQueryEvaluationMode)item.Tag;

            bool enabled = _isCreated && (_queryEvaluationMode != esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery);
            editQuery_Button.Enabled = enabled;
            query_TextBox.Enabled = enabled;

            if (!_ignoreEvents && _isCreated && _elementClass.ExternalQueryEvaluationMode != _queryEvaluationMode)
                _elementClass.ExternalQueryEvaluationMode = _queryEvaluationMode;

            // Choosing NoQuery for an editable class that still has a query string asks what to
            // do. Yes lets the utilities pick the mode from the query. No clears the query,
            // identifier fields and parameters. Cancel returns without reselecting and without
            // OnChange.
            if (_isCreated && !IsReadOnly && !string.IsNullOrEmpty(_elementClass.QueryString) && (_queryEvaluationMode == esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery))
            {
                using (MessageBoxEx messageBoxEx = new MessageBoxEx(_resUtils.ReplaceMacros(Properties.Resources.error_InconsistentQueryEvaluationMode_Message, _elementClass.Name, QueryEvaluationModeToDescription(esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery)), Properties.Resources.error_InconsistentQueryEvaluationMode_Title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                {
                    messageBoxEx.Yes = Properties.Resources.MessageBoxButton_DefaultEvaluationMode;
                    messageBoxEx.No = Properties.Resources.MessageBoxButton_DeleteQuery;
                    switch (messageBoxEx.ShowDialog(this))
                    {
                        case DialogResult.Yes:
                            _schematicUtils.IsQueried(_elementClass, true);
                            _queryEvaluationMode = _elementClass.ExternalQueryEvaluationMode;
                            break;
                        case DialogResult.No:
                            _elementClass.QueryString = string.Empty;
                            _elementClass.IdentifierFieldNames = new string[0];
                            _elementClass.SchematicQueryParameters = null;
                            _elementClass.ExternalQueryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery;
                            _queryEvaluationMode = _elementClass.ExternalQueryEvaluationMode;
                            query_TextBox.Text = _elementClass.QueryString;
                            break;
                        default:
                            return;
                    }
                    // Shows the mode that was settled on. Changing the selection runs this handler
                    // again with that mode.
                    int index = query_EvalMode_ImageComboBox.FindStringExact(QueryEvaluationModeToDescription(_queryEvaluationMode));
                    if (index >= 0)
                        query_EvalMode_ImageComboBox.SelectedIndex = index;
                }
            }

            if (oldEvalMode != _queryEvaluationMode)
                FireOnChangeEvent();
        }

        /// <summary>
        /// A null selection keeps the previous parent element class. The parent object becomes that
        /// element class, or falls back to the diagram class association when there is none.
        /// </summary>
        private void elementClass_Parent_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            ISchematicElementClass oldParentElementClass = _parentElementClass;

            if (item != null)
                _parentElementClass = item.Tag as ISchematicElementClass;

            if (_parentElementClass != null)
                _parentObjectClass = _parentElementClass;
            else
                _parentObjectClass = _diagramClassAssociation;

            // Written to an existing class only outside loading. In create mode the parent is
            // applied by OK.
            if (!_ignoreEvents && _isCreated && (_elementClass.Parent != _parentElementClass))
                _elementClass.Parent = _parentElementClass;

            if (oldParentElementClass != _parentElementClass)
                FireOnChangeEvent();
        }

        /// <summary>
        /// The object class list is reloaded on every selection. Its own selection then fires the
        /// object class handler, which performs the association.
        /// </summary>
        private void associatedObjectClass_DataSource_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            ISchematicDataSource oldAssociatedObjectClassDataSource = _associatedObjectClassDataSource;

            if (item != null)
                _associatedObjectClassDataSource = item.Tag as ISchematicDataSource;
            else
                _associatedObjectClassDataSource = null;

            LoadObjectClasses();

            if (oldAssociatedObjectClassDataSource != _associatedObjectClassDataSource)
                FireOnChangeEvent();
        }

        /// <summary>
        /// Stores the chosen dataset name and lets AssociateObjectClass apply it to an existing
        /// class.
        /// </summary>
        private void associatedObjectClass_ObjectClass_ImageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ImageComboBox;
            ImageComboItem item = comboBox.SelectedItem as ImageComboItem;

            IDatasetName oldSelectedDatasetName = _selectedDatasetName;

            if (item != null)
                _selectedDatasetName = item.Tag as IDatasetName;
            else
                _selectedDatasetName = null;

            AssociateObjectClass();

            if (oldSelectedDatasetName != _selectedDatasetName)
                FireOnChangeEvent();
        }

        /// <summary>
        /// The element type of an existing class cannot be set directly. The method captures the
        /// parent and associated diagram classes, deletes the class, creates a replacement from the
        /// control's current name, type and geometry, reassociates the diagram classes and points
        /// the project item at the new object.
        /// </summary>
        public void AlterType()
        {
            if (_ignoreEvents)
                return;
            try
            {
                if (_isCreated && (_elementClass.SchematicElementType != _elementType))
                {
                    ISchematicElementClass parentElementClass = _elementClass.Parent;
                    IList<ISchematicDiagramClass> diagramClasses = _schematicUtils.GetSchematicDiagramClasses(_elementClass.AssociatedSchematicDiagramClasses);

                    // We will remove, rebuild, and reassociate.
                    _elementClass.Delete(false);
                    // When the old class had a parent, NewElementClass takes the type and geometry
                    // from that parent instead of the selection.
                    _elementClass = NewElementClass(_schematicDataset, parentElementClass, true);
                    if (_elementClass == null)
                        throw new InvalidOperationException(Properties.Resources.error_UnableToChangeType);

                    foreach (ISchematicDiagramClass diagramClass in diagramClasses)
                        diagramClass.AssociateSchematicElementClass(_elementClass);

                    _elementClassPvItem.SchematicObject = _elementClass;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Properties.Resources.error_UnableToChangeType, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs even after a failure. It refreshes which selectors are enabled and reports
                // the change.
                EnableTypeSelectors();
                FireOnChangeEvent();
            }
        }

        /// <summary>
        /// Shows the large image for the current geometry, mirrored in right-to-left layouts, and
        /// gives the label the same colour as the edited item's tree node.
        /// </summary>
        private void UpdateOptionalItems()
        {
            if (ItemPictureBox != null && LargeImageList != null && ItemPictureBox.Visible)
            {
                Image image = LargeImageList.Images[GetImageKey()];
                if (image != null)
                {
                    ItemPictureBox.Image = image;
                    if (RightToLeft == RightToLeft.Yes)
                        image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
            }
            if (ItemLabel != null && ItemLabel.Visible && _elementClassPvItem != null)
                ItemLabel.ForeColor = _elementClassPvItem.TreeNode.ForeColor;
        }

        private string GetImageKey()
        {
            return _schematicUtils.GetGeometryImageName(esriFeatureType.esriFTSimple, _geometryType);
        }

        /// <summary>
        /// Applies only to an existing class outside loading. The ID falls back to c_snUnknownID
        /// when no dataset name is selected or the selection is not an object class name, such as
        /// the none entry.
        /// </summary>
        private void AssociateObjectClass()
        {
            if (_ignoreEvents || !_isCreated)
                return;

            try
            {
                int objectClassID = c_snUnknownID;
                IObjectClassName objectClassName = _selectedDatasetName as IObjectClassName;
                if (objectClassName != null)
                    objectClassID = objectClassName.ObjectClassID;

                // Skips the call when both the source and the ID already match the class.
                if ((_elementClass.AssociatedObjectClassDataSource == _associatedObjectClassDataSource) && (_elementClass.AssociatedObjectClassID == objectClassID))
                    return;

                _elementClass.AlterAssociatedObjectClass(_associatedObjectClassDataSource, objectClassID);
            }
            catch (Exception ex)
            {
                // The error names the selected dataset, or the none text when nothing is selected.
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_AssociatingObjectClass, _selectedDatasetName != null ? _selectedDatasetName.Name : Properties.Resources.item_None, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_AssociatingObjectClass_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns a nullable geometry field named SHAPE with the given geometry type, no Z values,
        /// and M values only for polylines. Its spatial reference is matched to the workspace's
        /// precision. It returns null when there is no dataset or on failure, and with throwOnError
        /// it throws a SystemException wrapping the cause instead of showing a message.
        /// </summary>
        private IField BuildShapeField(esriGeometryType geometryType, bool throwOnError)
        {
            // SHAPE is defined as the geometry field name for the schematic element class.

            // This function must be called only after a schematic element
            // class has been created.

            if (_schematicDataset == null)
                return null;

            IField shapeField = null;

            try
            {
                // Create an unknown spatial ref. By setting it x,y domain
                // to full double range, the geodatabse machinery will
                // select the most appropriate coordinate system when
                // features are actually inserted into the feature class
                // based on the actual values of the geometry.
                ISpatialReference spatialReference = new UnknownCoordinateSystemClass() as ISpatialReference;
                if (spatialReference == null)
                    return null;

                // Set all the necessary spatial property defaults
                // appropriate to the spatial reference.
                ISpatialReferenceResolution spatialReferenceResolution = spatialReference as ISpatialReferenceResolution;
                // Defaults are filled in only where the resolution is unset (NaN) or the tolerance
                // is not valid.
                if ((spatialReferenceResolution != null) && double.IsNaN(spatialReferenceResolution.get_XYResolution(false)))
                    spatialReferenceResolution.SetDefaultXYResolution();

                ISpatialReferenceTolerance spatialReferenceTolerance = spatialReference as ISpatialReferenceTolerance;
                if ((spatialReferenceTolerance != null) && (spatialReferenceTolerance.XYToleranceValid != esriSRToleranceEnum.esriSRToleranceOK))
                    spatialReferenceTolerance.SetDefaultXYTolerance();

                // If the workspace does not support high precision, be sure
                // that the spatial reference is not set into high precision mode.
                IWorkspace workspace = _schematicDataset.SchematicWorkspace.Workspace;
                ISpatialReference spatialRef = ConstructSpatialReference(workspace, spatialReference);
                // ConstructSpatialReference returns null when the precision already matches the
                // workspace. In that case the unknown reference is used as is.
                if (spatialRef == null) spatialRef = spatialReference;

                // Create a shape field.
                shapeField = new FieldClass();
                IGeometryDefEdit geometryDefEdit = new GeometryDefClass() as IGeometryDefEdit;
                if ((shapeField == null) || (geometryDefEdit == null))
                    return null;

                geometryDefEdit.SpatialReference = spatialRef;
                geometryDefEdit.GeometryType = geometryType;
                geometryDefEdit.HasZ = false;

                // Polylines carry M values, so their M resolution and tolerance get defaults when
                // unset.
                if (geometryType == esriGeometryType.esriGeometryPolyline)
                {
                    geometryDefEdit.HasM = true;
                    if ((spatialReferenceResolution != null) && double.IsNaN(spatialReferenceResolution.MResolution))
                        spatialReferenceResolution.SetDefaultMResolution();
                    if ((spatialReferenceTolerance != null) && (spatialReferenceTolerance.MToleranceValid != esriSRToleranceEnum.esriSRToleranceOK))
                        spatialReferenceTolerance.SetMinimumMTolerance();
                }
                else geometryDefEdit.HasM = false;

                (shapeField as IFieldEdit).IsNullable_2 = true;
                (shapeField as IFieldEdit).Name_2 = "SHAPE"; // SHAPE is defined as the geometry field name for the schematic element class.
                (shapeField as IFieldEdit).Type_2 = esriFieldType.esriFieldTypeGeometry;
                (shapeField as IFieldEdit).GeometryDef_2 = geometryDefEdit as IGeometryDef;
            }
            catch (Exception ex)
            {
                // OK and NewElementClass pass true and handle the exception themselves. The
                // geometry handler passes false and gets this message instead.
                shapeField = null;
                if (throwOnError)
                    throw new SystemException(_resUtils.ReplaceMacros(Properties.Resources.error_BuildingShapeField, ex.Message), ex);

                string message = _resUtils.ReplaceMacros(Properties.Resources.error_BuildingShapeField, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_BuildingShapeField_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return shapeField;
        }

        /// <summary>
        /// Returns a spatial reference whose precision matches the workspace's high-precision
        /// property. It returns null when either argument is null or when the precisions already
        /// agree.
        /// </summary>
        private ISpatialReference ConstructSpatialReference(IWorkspace pWorkspace, ISpatialReference pSpatialref)
        {
            if (pWorkspace == null || pSpatialref == null) return null;

            ISpatialReference wsSpatialref = null;

            // Determine whether the workspace can accept high precision coordinate values.
            bool bWorkspaceHighPrec = (bool)(pWorkspace as IWorkspaceProperties).get_Property(esriWorkspacePropertyGroupType.esriWorkspacePropertyGroup, (int)esriWorkspaceProperty.esriWorkspacePropHighPrecision).PropertyValue;
            // Check whether the spatial reference has high precision on or off.
            bool bSpatialrefHighPrec = ((IControlPrecision2)pSpatialref).IsHighPrecision;

            // If spatial reference has high precision on but is not supported by the workspace,
            // then turn off high precision in the spatial reference and then
            // make resolution and tolerance changes.
            if (bSpatialrefHighPrec && !bWorkspaceHighPrec)
            {
                // Get the domain for the spatial reference. The domain is passed in when constructing the low precison spatial reference.
                double xmin, xmax, ymin, ymax;
                pSpatialref.GetDomain(out xmin, out xmax, out ymin, out ymax);

                // Construct the envelope extent of the spatial reference domain.
                IEnvelope pExtent = new ESRI.ArcGIS.Geometry.Envelope() as IEnvelope;
                pExtent.PutCoords(xmin, ymin, xmax, ymax);

                var spatialReferenceFactory3 = new SpatialReferenceEnvironmentClass() as ISpatialReferenceFactory3;
                // First, try the high precision high tolerance.
                try
                {
                    // An exception in the first attempt is swallowed, so a null result leads to
                    // the second attempt below.
                    wsSpatialref = spatialReferenceFactory3.ConstructLowPrecisionSpatialReference(true, pSpatialref, pExtent);
                }
                catch { }
                // Then, if high precison high tolerance fails, try high precision
                // low tolerance.
                if (wsSpatialref == null)
                    wsSpatialref = spatialReferenceFactory3.ConstructLowPrecisionSpatialReference(false, pSpatialref, pExtent);
            }

            // Else if spatial reference has high precision off but the workspace
            // supports high precision, then turn on high precision in the
            // spatial reference and then make resolution and tolerance changes.
            if (!bSpatialrefHighPrec && bWorkspaceHighPrec)
            {
                // Before the high-precision reference is built, the minimum XY, Z and M tolerances
                // are set on the reference that was passed in.
                ISpatialReferenceTolerance spatialReferenceTolerance = (ISpatialReferenceTolerance)pSpatialref;
                spatialReferenceTolerance.SetMinimumXYTolerance();
                spatialReferenceTolerance.SetMinimumZTolerance();
                spatialReferenceTolerance.SetMinimumMTolerance();
                var spatialReferenceFactory3 = new SpatialReferenceEnvironmentClass() as ISpatialReferenceFactory3;
                wsSpatialref = spatialReferenceFactory3.ConstructHighPrecisionSpatialReference(pSpatialref, -1, -1, -1);
                if (wsSpatialref == null)
                    wsSpatialref = spatialReferenceFactory3.ConstructHighPrecisionSpatialReference(pSpatialref, -1, -1, -1);
            }

            return wsSpatialref;
        }

        /// <summary>
        /// Opens the query editor only for an existing class with a project item. When it closes
        /// with OK, the query box is refreshed from the class and a change is reported.
        /// </summary>
        private void editQuery_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated && (_schematicDataset != null) && _elementClassPvItem != null)
            {
                using (QueryEditorDialog queryEditor = new QueryEditorDialog(_schematicDataset, _elementClassPvItem))
                {
                    // The dialog may already be disposed once its constructor returns, and then it
                    // is not shown.
                    if (queryEditor.IsDisposed)
                        return;
                    if (queryEditor.ShowDialog(this) == DialogResult.OK)
                    {
                        query_TextBox.Text = _elementClass.QueryString;
                        FireOnChangeEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Create mode only. The name is first checked as a table name, and the user can accept the
        /// validated form or abort, which creates nothing.
        /// </summary>
        private void ok_Button_Click(object sender, EventArgs e)
        {
            if (_isCreated)
                return;

            // Check the name. Schematic really only requires the name to be unique within the dataset with the same element class type. It's the database manager that won't allow an invalid table name.
            if (IsInvalidTableName(_elementClassName))
            {
                string validatedTableName = ValidatedTableName(_elementClassName);
                if (MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_InvalidTableName, _elementClassName, validatedTableName), Properties.Resources.error_InvalidTableName_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _elementClassName = validatedTableName;
                else
                    return;
            }

            // OK is disabled while creation runs. If creation fails, EnableOK in the finally block
            // re-enables it.
            ok_Button.Enabled = false;
            try
            {
                _elementClass = _schematicDataset.CreateSchematicElementClass(_elementClassName, _elementType);
                if (_elementClass != null)
                {
                    // _isCreated is set before AssociateObjectClass is called, because that method
                    // does nothing for a class that is not created.
                    _isCreated = true;
                    _elementClass.ShapeField = BuildShapeField(_geometryType, true);
                    _elementClass.ExternalQueryEvaluationMode = _queryEvaluationMode;
                }
                else
                    _isCreated = false;

                AssociateObjectClass();

                // An element class parent takes precedence. Otherwise the new class is associated
                // with the diagram class it was started from.
                if ((_parentObjectClass != null) && (_parentObjectClass is ISchematicElementClass) && (_elementClass != null))
                    _elementClass.Parent = _parentObjectClass as ISchematicElementClass;
                else if (_diagramClassAssociation != null)
                    _diagramClassAssociation.AssociateSchematicElementClass(_elementClass);
            }
            catch (Exception ex)
            {
                string message = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message, Properties.Resources.item_ElementClass_singular.ToLower(CultureInfo.CurrentUICulture), Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // A partly set-up class is deleted, so that a failure leaves nothing behind.
                if (_elementClass != null)
                {
                    _elementClass.Delete(false);
                    _elementClass = null;
                }
            }
            finally
            {
                // On success the buttons are hidden and OnCreate reports the new class with its
                // parent object, which may be an element class, a diagram class or null.
                _isCreated = (_elementClass != null);

                if (_isCreated)
                {
                    ok_Button.Visible = false;
                    cancel_Button.Visible = false;
                    FireOnCreateEvent(new OnCreateEventArgs(_elementClass, _parentObjectClass));
                }
                else
                    EnableOK();
            }
        }

        /// <summary>
        /// Creates a node class with point geometry and an unused default name. When objectClass is
        /// an element class, the new class is created under it with its type and geometry; when it
        /// is a diagram class, the new class is associated with it. The result is also stored in
        /// _elementClass and may be null after a reported failure.
        /// </summary>
        public ISchematicElementClass NewElementClass(ISchematicDataset schematicDataset, ISchematicObjectClass objectClass)
        {
            ISchematicElementClass parentElementClass = null;
            ISchematicDiagramClass diagramClass = null;
            if (objectClass != null)
            {
                if (objectClass is ISchematicDiagramClass)
                    diagramClass = objectClass as ISchematicDiagramClass;
                else if (objectClass is ISchematicElementClass)
                    parentElementClass = objectClass as ISchematicElementClass;
            }

            _elementClass = NewElementClass(schematicDataset, parentElementClass, false);
            if (diagramClass != null)
                diagramClass.AssociateSchematicElementClass(_elementClass);

            return _elementClass;
        }

        /// <summary>
        /// With useControlSettings the name, type and geometry come from the control's fields,
        /// which is how AlterType calls it. A parent element class always overrides the type and
        /// geometry.
        /// </summary>
        private ISchematicElementClass NewElementClass(ISchematicDataset schematicDataset, ISchematicElementClass parentElementClass, bool useControlSettings)
        {
            try
            {
                if (schematicDataset == null)
                    throw new ArgumentNullException("schematicDataset");

                _schematicDataset = schematicDataset;
                string newElementClassName = UnusedName(Properties.Resources.NewDefaultName_ElementClass);
                esriSchematicElementType elementType = esriSchematicElementType.esriSchematicNodeType;
                esriGeometryType geometryType = esriGeometryType.esriGeometryPoint;

                if (useControlSettings)
                {
                    newElementClassName = _elementClassName;
                    elementType = _elementType;
                    geometryType = _geometryType;
                }

                if (parentElementClass != null)
                {
                    elementType = parentElementClass.SchematicElementType;
                    geometryType = parentElementClass.GeometryType;
                }

                _elementClass = _schematicDataset.CreateSchematicElementClass(newElementClassName, elementType);
                if (_elementClass != null)
                {
                    _elementClass.ShapeField = BuildShapeField(geometryType, true);
                    _elementClass.Parent = parentElementClass;
                }
            }
            catch (Exception ex)
            {
                if (_resUtils == null)
                    _resUtils = new ESRI.ArcGIS.Localization.ResourceUtilities(new ComponentResourceManager(typeof(EditElementClass)));

                string message = _resUtils.ReplaceMacros(Properties.Resources.error_CreatingItem_Message, Properties.Resources.item_ElementClass_singular.ToLower(CultureInfo.CurrentUICulture), ex.Message);
                MessageBox.Show(this, message, Properties.Resources.error_CreatingObject_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Any failure is shown to the user, a partially created class is deleted, and null
                // is returned.
                if (_elementClass != null)
                {
                    _elementClass.Delete(false);
                    _elementClass = null;
                }
            }
            // Marks a class created here, so that the next InvokeEdit focuses the name box.
            _isNew = (_elementClass != null);
            return _elementClass;
        }


        /// <summary>
        /// Appends 1, 2, ... to the base name until the dataset has no element class with that
        /// name: for a taken "X" it tries "X1", then "X2". It returns the base name unchanged when
        /// there is no dataset or the dataset is not an element class container.
        /// </summary>
        private string UnusedName(string baseName)
        {
            if (_schematicDataset == null)
                return baseName;

            int i = 0;
            string uniqueName = baseName;

            ISchematicElementClassContainer schematicElementClassContainer = _schematicDataset as ISchematicElementClassContainer;
            if (schematicElementClassContainer == null)
                return baseName;

            while (schematicElementClassContainer.GetSchematicElementClass(uniqueName) != null)
            {
                uniqueName = baseName + Convert.ToString(++i);
            }

            return uniqueName;
        }

        /// <summary>
        /// Only in create mode: Enter clicks OK when it is enabled, and Escape clicks Cancel. Both
        /// keys are consumed. Enter with OK disabled goes through normal key handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (!_isCreated)
            {
                if (keyData == Keys.Enter)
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

        /// <summary>
        /// Event data for OnCreate: the newly created class and the object it was created under.
        /// </summary>
        public class OnCreateEventArgs : EventArgs
        {
            private ISchematicElementClass _newElementClass;
            private ISchematicObjectClass _parentObjectClass;

            public OnCreateEventArgs(ISchematicElementClass newElementClass, ISchematicObjectClass parentObjectClass)
            {
                _newElementClass = newElementClass;
                _parentObjectClass = parentObjectClass;
            }

            ~OnCreateEventArgs()
            {
                _newElementClass = null;
                _parentObjectClass = null;
            }

            public ISchematicElementClass NewElementClass { get { return _newElementClass; } }
            public ISchematicObjectClass ParentObjectClass { get { return _parentObjectClass; } }
        }
        /// <summary>
        /// Raised once, after OK has created a class.
        /// </summary>
        public event EventHandler<OnCreateEventArgs> OnCreate;
        protected virtual void FireOnCreateEvent(OnCreateEventArgs e)
        {
            EventHandler<OnCreateEventArgs> handler = OnCreate;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler OnCancel;
        /// <summary>
        /// _canceled is set before the handlers run, so a Leave raised while they move focus does
        /// not prompt.
        /// </summary>
        protected virtual void FireOnCancelEvent()
        {
            _canceled = true;
            EventHandler handler = OnCancel;
            if (handler != null)
                handler(this, new EventArgs());
        }
        private void cancel_Button_Click(object sender, EventArgs e)
        {
            FireOnCancelEvent();
        }

        public event EventHandler OnChange;
        /// <summary>
        /// Fires at most once until InvokeEdit clears HasChanged, and never while events are
        /// suppressed. Once a class exists, the dataset is also marked as changed.
        /// </summary>
        protected virtual void FireOnChangeEvent()
        {
            if (_ignoreEvents || HasChanged)
                return;
            HasChanged = true;
            if (_isCreated)
                _schematicDataset.HasChanged = true;
            EventHandler handler = OnChange;
            if (handler != null)
                handler(this, new EventArgs());
        }
        public bool HasChanged { get; set; }

        /// <summary>
        /// Applies only to an uncreated class that has not been cancelled. Without changes it
        /// cancels silently. Otherwise, with a valid name Yes creates the class, No cancels and
        /// Cancel stays. Without a valid name Yes cancels and No stays. Staying puts focus back on
        /// the control.
        /// </summary>
        private void EditElementClass_Leave(object sender, EventArgs e)
        {
            if (_isCreated || _canceled || IsDisposed)
                return;

            if (!HasChanged)
            {
                FireOnCancelEvent();
                return;
            }

            string message;
            MessageBoxButtons messageBoxButtons;
            if (ok_Button.Enabled)
            {
                message = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCreate, Properties.Resources.item_ElementClass_singular.ToLower(CultureInfo.CurrentUICulture), _elementClassName);
                messageBoxButtons = MessageBoxButtons.YesNoCancel;
            }
            else
            {
                message = _resUtils.ReplaceMacros(Properties.Resources.message_DoYouWantToCancel, Properties.Resources.item_ElementClass_singular.ToLower(CultureInfo.CurrentUICulture));
                messageBoxButtons = MessageBoxButtons.YesNo;
            }

            switch (MessageBox.Show(message, Properties.Resources.message_ItemIsNotCreated_Title, messageBoxButtons, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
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
                default:
                    break;
            }
            Focus();
        }

        /// <summary>
        /// When disposing, the references to host controls, schematic objects and helpers are
        /// dropped before the designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (this.components != null))
            {
                ItemPictureBox = null;
                ItemLabel = null;
                LargeImageList = null;
                _schematicDataset = null;
                _elementClassPvItem = null;
                _parentObjectClass = null;
                _parentElementClass = null;
                _elementClass = null;
                _diagramClassAssociation = null;
                _associatedObjectClassDataSource = null;
                _selectedDatasetName = null;
                _resUtils = null;
                _schematicUtils = null;
                _existingNames = null;
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds the small image list and the tooltip, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Builds the layout and wires the handlers. Every combo except the type combo is Sorted,
        /// which decides what index 0 means in LoadObjectClasses. The type combo is sorted by
        /// ProjectViewSorter instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditElementClass));
            this.associatedObjectClass_GroupBox = new System.Windows.Forms.GroupBox();
            this.associatedObject_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.associatedObjectClass_DataSource_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.associatedObjectClass_ObjectClass_Label = new System.Windows.Forms.Label();
            this.associatedObjectClass_ObjectClass_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.associatedObjectClass_DataSource_Label = new System.Windows.Forms.Label();
            this.elementClass_GroupBox = new System.Windows.Forms.GroupBox();
            this.elementClass_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.elementClass_Type_Label = new System.Windows.Forms.Label();
            this.elementClass_Geometry_Label = new System.Windows.Forms.Label();
            this.elementClass_Geometry_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.elementClass_Name_TextBox = new System.Windows.Forms.TextBox();
            this.elementClass_Type_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.elementClass_Name_Label = new System.Windows.Forms.Label();
            this.elementClass_Parent_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.elementClass_Parent_Label = new System.Windows.Forms.Label();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.ok_Button = new System.Windows.Forms.Button();
            this.userControl_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.query_GroupBox = new System.Windows.Forms.GroupBox();
            this.query_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.query_EvalMode_Label = new System.Windows.Forms.Label();
            this.editQuery_Button = new System.Windows.Forms.Button();
            this.query_TextBox = new System.Windows.Forms.TextBox();
            this.query_EvalMode_ImageComboBox = new SchematicDatasetEditor.CustomControls.ImageComboBox();
            this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.associatedObjectClass_GroupBox.SuspendLayout();
            this.associatedObject_TableLayoutPanel.SuspendLayout();
            this.elementClass_GroupBox.SuspendLayout();
            this.elementClass_TableLayoutPanel.SuspendLayout();
            this.userControl_TableLayoutPanel.SuspendLayout();
            this.query_GroupBox.SuspendLayout();
            this.query_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedObjectClass_GroupBox
            // 
            resources.ApplyResources(this.associatedObjectClass_GroupBox, "associatedObjectClass_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.associatedObjectClass_GroupBox, 2);
            this.associatedObjectClass_GroupBox.Controls.Add(this.associatedObject_TableLayoutPanel);
            this.associatedObjectClass_GroupBox.Name = "associatedObjectClass_GroupBox";
            this.associatedObjectClass_GroupBox.TabStop = false;
            // 
            // associatedObject_TableLayoutPanel
            // 
            resources.ApplyResources(this.associatedObject_TableLayoutPanel, "associatedObject_TableLayoutPanel");
            this.associatedObject_TableLayoutPanel.Controls.Add(this.associatedObjectClass_DataSource_ImageComboBox, 1, 0);
            this.associatedObject_TableLayoutPanel.Controls.Add(this.associatedObjectClass_ObjectClass_Label, 0, 1);
            this.associatedObject_TableLayoutPanel.Controls.Add(this.associatedObjectClass_ObjectClass_ImageComboBox, 1, 1);
            this.associatedObject_TableLayoutPanel.Controls.Add(this.associatedObjectClass_DataSource_Label, 0, 0);
            this.associatedObject_TableLayoutPanel.Name = "associatedObject_TableLayoutPanel";
            // 
            // associatedObjectClass_DataSource_ImageComboBox
            // 
            resources.ApplyResources(this.associatedObjectClass_DataSource_ImageComboBox, "associatedObjectClass_DataSource_ImageComboBox");
            this.associatedObjectClass_DataSource_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.associatedObjectClass_DataSource_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.associatedObjectClass_DataSource_ImageComboBox.FormattingEnabled = true;
            this.associatedObjectClass_DataSource_ImageComboBox.ImageList = this.smallImageList;
            this.associatedObjectClass_DataSource_ImageComboBox.Name = "associatedObjectClass_DataSource_ImageComboBox";
            this.associatedObjectClass_DataSource_ImageComboBox.Sorted = true;
            this.associatedObjectClass_DataSource_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.associatedObjectClass_DataSource_ImageComboBox_SelectedIndexChanged);
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "DataSource");
            this.smallImageList.Images.SetKeyName(1, "DataSource_Invalid");
            this.smallImageList.Images.SetKeyName(2, "DataSource_Open");
            this.smallImageList.Images.SetKeyName(3, "DataSource_Unknown");
            this.smallImageList.Images.SetKeyName(4, "DataSource_Unused_Invalid");
            this.smallImageList.Images.SetKeyName(5, "DataSource_Unused_Open");
            this.smallImageList.Images.SetKeyName(6, "DataSource_Unused_Unknown");
            this.smallImageList.Images.SetKeyName(7, "ElementClassDrawing");
            this.smallImageList.Images.SetKeyName(8, "ElementClassLink");
            this.smallImageList.Images.SetKeyName(9, "ElementClassNode");
            this.smallImageList.Images.SetKeyName(10, "ElementClassNodeOnLink");
            this.smallImageList.Images.SetKeyName(11, "ElementClassSubLink");
            this.smallImageList.Images.SetKeyName(12, "GeodatabaseFeatureClassAnnotation");
            this.smallImageList.Images.SetKeyName(13, "GeodatabaseFeatureClassDimension");
            this.smallImageList.Images.SetKeyName(14, "GeodatabaseFeatureClassEmpty");
            this.smallImageList.Images.SetKeyName(15, "GeodatabaseFeatureClassLine");
            this.smallImageList.Images.SetKeyName(16, "GeodatabaseFeatureClassMultipatch");
            this.smallImageList.Images.SetKeyName(17, "GeodatabaseFeatureClassMultipoint");
            this.smallImageList.Images.SetKeyName(18, "GeodatabaseFeatureClassPoint");
            this.smallImageList.Images.SetKeyName(19, "GeodatabaseFeatureClassPolygon");
            this.smallImageList.Images.SetKeyName(20, "GeodatabaseRaster");
            this.smallImageList.Images.SetKeyName(21, "GeodatabaseTable");
            this.smallImageList.Images.SetKeyName(22, "QueryEvaluationMode_Build");
            this.smallImageList.Images.SetKeyName(23, "QueryEvaluationMode_Load");
            this.smallImageList.Images.SetKeyName(24, "Question");
            // 
            // associatedObjectClass_ObjectClass_Label
            // 
            resources.ApplyResources(this.associatedObjectClass_ObjectClass_Label, "associatedObjectClass_ObjectClass_Label");
            this.associatedObjectClass_ObjectClass_Label.Name = "associatedObjectClass_ObjectClass_Label";
            // 
            // associatedObjectClass_ObjectClass_ImageComboBox
            // 
            resources.ApplyResources(this.associatedObjectClass_ObjectClass_ImageComboBox, "associatedObjectClass_ObjectClass_ImageComboBox");
            this.associatedObjectClass_ObjectClass_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.associatedObjectClass_ObjectClass_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.associatedObjectClass_ObjectClass_ImageComboBox.FormattingEnabled = true;
            this.associatedObjectClass_ObjectClass_ImageComboBox.ImageList = this.smallImageList;
            this.associatedObjectClass_ObjectClass_ImageComboBox.Name = "associatedObjectClass_ObjectClass_ImageComboBox";
            this.associatedObjectClass_ObjectClass_ImageComboBox.Sorted = true;
            this.associatedObjectClass_ObjectClass_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.associatedObjectClass_ObjectClass_ImageComboBox_SelectedIndexChanged);
            // 
            // associatedObjectClass_DataSource_Label
            // 
            resources.ApplyResources(this.associatedObjectClass_DataSource_Label, "associatedObjectClass_DataSource_Label");
            this.associatedObjectClass_DataSource_Label.Name = "associatedObjectClass_DataSource_Label";
            // 
            // elementClass_GroupBox
            // 
            resources.ApplyResources(this.elementClass_GroupBox, "elementClass_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.elementClass_GroupBox, 2);
            this.elementClass_GroupBox.Controls.Add(this.elementClass_TableLayoutPanel);
            this.elementClass_GroupBox.Name = "elementClass_GroupBox";
            this.elementClass_GroupBox.TabStop = false;
            // 
            // elementClass_TableLayoutPanel
            // 
            resources.ApplyResources(this.elementClass_TableLayoutPanel, "elementClass_TableLayoutPanel");
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Type_Label, 0, 1);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Geometry_Label, 0, 2);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Geometry_ImageComboBox, 1, 2);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Name_TextBox, 1, 0);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Type_ImageComboBox, 1, 1);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Name_Label, 0, 0);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Parent_ImageComboBox, 1, 3);
            this.elementClass_TableLayoutPanel.Controls.Add(this.elementClass_Parent_Label, 0, 3);
            this.elementClass_TableLayoutPanel.Name = "elementClass_TableLayoutPanel";
            // 
            // elementClass_Type_Label
            // 
            resources.ApplyResources(this.elementClass_Type_Label, "elementClass_Type_Label");
            this.elementClass_Type_Label.Name = "elementClass_Type_Label";
            // 
            // elementClass_Geometry_Label
            // 
            resources.ApplyResources(this.elementClass_Geometry_Label, "elementClass_Geometry_Label");
            this.elementClass_Geometry_Label.Name = "elementClass_Geometry_Label";
            // 
            // elementClass_Geometry_ImageComboBox
            // 
            resources.ApplyResources(this.elementClass_Geometry_ImageComboBox, "elementClass_Geometry_ImageComboBox");
            this.elementClass_Geometry_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.elementClass_Geometry_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.elementClass_Geometry_ImageComboBox.FormattingEnabled = true;
            this.elementClass_Geometry_ImageComboBox.ImageList = this.smallImageList;
            this.elementClass_Geometry_ImageComboBox.Name = "elementClass_Geometry_ImageComboBox";
            this.elementClass_Geometry_ImageComboBox.Sorted = true;
            this.standardToolTip.SetToolTip(this.elementClass_Geometry_ImageComboBox, resources.GetString("elementClass_Geometry_ImageComboBox.ToolTip"));
            this.elementClass_Geometry_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.elementClass_Geometry_ImageComboBox_SelectedIndexChanged);
            // 
            // elementClass_Name_TextBox
            // 
            resources.ApplyResources(this.elementClass_Name_TextBox, "elementClass_Name_TextBox");
            this.elementClass_Name_TextBox.Name = "elementClass_Name_TextBox";
            this.elementClass_Name_TextBox.TextChanged += new System.EventHandler(this.elementClass_Name_TextBox_TextChanged);
            // 
            // elementClass_Type_ImageComboBox
            // 
            resources.ApplyResources(this.elementClass_Type_ImageComboBox, "elementClass_Type_ImageComboBox");
            this.elementClass_Type_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.elementClass_Type_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.elementClass_Type_ImageComboBox.FormattingEnabled = true;
            this.elementClass_Type_ImageComboBox.ImageList = this.smallImageList;
            this.elementClass_Type_ImageComboBox.Name = "elementClass_Type_ImageComboBox";
            this.elementClass_Type_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.elementClass_Type_ImageComboBox_SelectedIndexChanged);
            // 
            // elementClass_Name_Label
            // 
            resources.ApplyResources(this.elementClass_Name_Label, "elementClass_Name_Label");
            this.elementClass_Name_Label.Name = "elementClass_Name_Label";
            // 
            // elementClass_Parent_ImageComboBox
            // 
            resources.ApplyResources(this.elementClass_Parent_ImageComboBox, "elementClass_Parent_ImageComboBox");
            this.elementClass_Parent_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.elementClass_Parent_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.elementClass_Parent_ImageComboBox.FormattingEnabled = true;
            this.elementClass_Parent_ImageComboBox.ImageList = this.smallImageList;
            this.elementClass_Parent_ImageComboBox.Name = "elementClass_Parent_ImageComboBox";
            this.elementClass_Parent_ImageComboBox.Sorted = true;
            this.elementClass_Parent_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.elementClass_Parent_ImageComboBox_SelectedIndexChanged);
            // 
            // elementClass_Parent_Label
            // 
            resources.ApplyResources(this.elementClass_Parent_Label, "elementClass_Parent_Label");
            this.elementClass_Parent_Label.Name = "elementClass_Parent_Label";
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
            this.ok_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // userControl_TableLayoutPanel
            // 
            resources.ApplyResources(this.userControl_TableLayoutPanel, "userControl_TableLayoutPanel");
            this.userControl_TableLayoutPanel.Controls.Add(this.query_GroupBox, 0, 2);
            this.userControl_TableLayoutPanel.Controls.Add(this.cancel_Button, 1, 3);
            this.userControl_TableLayoutPanel.Controls.Add(this.associatedObjectClass_GroupBox, 0, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.elementClass_GroupBox, 0, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.ok_Button, 0, 3);
            this.userControl_TableLayoutPanel.Name = "userControl_TableLayoutPanel";
            // 
            // query_GroupBox
            // 
            resources.ApplyResources(this.query_GroupBox, "query_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.query_GroupBox, 2);
            this.query_GroupBox.Controls.Add(this.query_TableLayoutPanel);
            this.query_GroupBox.Name = "query_GroupBox";
            this.query_GroupBox.TabStop = false;
            // 
            // query_TableLayoutPanel
            // 
            resources.ApplyResources(this.query_TableLayoutPanel, "query_TableLayoutPanel");
            this.query_TableLayoutPanel.Controls.Add(this.query_EvalMode_Label, 0, 0);
            this.query_TableLayoutPanel.Controls.Add(this.editQuery_Button, 0, 1);
            this.query_TableLayoutPanel.Controls.Add(this.query_TextBox, 1, 1);
            this.query_TableLayoutPanel.Controls.Add(this.query_EvalMode_ImageComboBox, 1, 0);
            this.query_TableLayoutPanel.Name = "query_TableLayoutPanel";
            // 
            // query_EvalMode_Label
            // 
            resources.ApplyResources(this.query_EvalMode_Label, "query_EvalMode_Label");
            this.query_EvalMode_Label.Name = "query_EvalMode_Label";
            // 
            // editQuery_Button
            // 
            resources.ApplyResources(this.editQuery_Button, "editQuery_Button");
            this.editQuery_Button.Name = "editQuery_Button";
            this.standardToolTip.SetToolTip(this.editQuery_Button, resources.GetString("editQuery_Button.ToolTip"));
            this.editQuery_Button.UseVisualStyleBackColor = true;
            this.editQuery_Button.Click += new System.EventHandler(this.editQuery_Button_Click);
            // 
            // query_TextBox
            // 
            resources.ApplyResources(this.query_TextBox, "query_TextBox");
            this.query_TextBox.Name = "query_TextBox";
            this.query_TextBox.ReadOnly = true;
            this.query_TextBox.TabStop = false;
            // 
            // query_EvalMode_ImageComboBox
            // 
            resources.ApplyResources(this.query_EvalMode_ImageComboBox, "query_EvalMode_ImageComboBox");
            this.query_EvalMode_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.query_EvalMode_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.query_EvalMode_ImageComboBox.FormattingEnabled = true;
            this.query_EvalMode_ImageComboBox.ImageList = this.smallImageList;
            this.query_EvalMode_ImageComboBox.Name = "query_EvalMode_ImageComboBox";
            this.query_EvalMode_ImageComboBox.Sorted = true;
            this.query_EvalMode_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.elementClass_QueryEvaluation_ImageComboBox_SelectedIndexChanged);
            // 
            // EditElementClass
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.userControl_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "EditElementClass";
            this.associatedObjectClass_GroupBox.ResumeLayout(false);
            this.associatedObjectClass_GroupBox.PerformLayout();
            this.associatedObject_TableLayoutPanel.ResumeLayout(false);
            this.associatedObject_TableLayoutPanel.PerformLayout();
            this.elementClass_GroupBox.ResumeLayout(false);
            this.elementClass_GroupBox.PerformLayout();
            this.elementClass_TableLayoutPanel.ResumeLayout(false);
            this.elementClass_TableLayoutPanel.PerformLayout();
            this.userControl_TableLayoutPanel.ResumeLayout(false);
            this.userControl_TableLayoutPanel.PerformLayout();
            this.query_GroupBox.ResumeLayout(false);
            this.query_GroupBox.PerformLayout();
            this.query_TableLayoutPanel.ResumeLayout(false);
            this.query_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Controls created by InitializeComponent. Those declared internal can be reached from
        /// elsewhere in the assembly.
        /// </summary>
        internal System.Windows.Forms.Label associatedObjectClass_DataSource_Label;
        internal System.Windows.Forms.Label associatedObjectClass_ObjectClass_Label;
        internal System.Windows.Forms.Label elementClass_Parent_Label;
        internal System.Windows.Forms.Label elementClass_Name_Label;
        internal System.Windows.Forms.Label elementClass_Type_Label;
        internal System.Windows.Forms.Button ok_Button;
        private System.Windows.Forms.GroupBox associatedObjectClass_GroupBox;
        private System.Windows.Forms.GroupBox elementClass_GroupBox;
        private ImageComboBox associatedObjectClass_DataSource_ImageComboBox;
        private ImageComboBox associatedObjectClass_ObjectClass_ImageComboBox;
        private SchematicDatasetEditor.CustomControls.ImageComboBox elementClass_Geometry_ImageComboBox;
        private ImageComboBox elementClass_Type_ImageComboBox;
        private ImageComboBox elementClass_Parent_ImageComboBox;
        private System.Windows.Forms.TextBox elementClass_Name_TextBox;
        private System.Windows.Forms.TableLayoutPanel userControl_TableLayoutPanel;
        private System.Windows.Forms.ToolTip standardToolTip;
        private System.Windows.Forms.TableLayoutPanel elementClass_TableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel associatedObject_TableLayoutPanel;
        internal System.Windows.Forms.Button cancel_Button;
        internal System.Windows.Forms.Label elementClass_Geometry_Label;
        private System.Windows.Forms.GroupBox query_GroupBox;
        private System.Windows.Forms.TableLayoutPanel query_TableLayoutPanel;
        private System.Windows.Forms.TextBox query_TextBox;
        private System.Windows.Forms.Button editQuery_Button;
        private ImageComboBox query_EvalMode_ImageComboBox;
        internal System.Windows.Forms.Label query_EvalMode_Label;
        internal System.Windows.Forms.ImageList smallImageList;
        
        /// <summary>
        /// Object class ID used when no object class is selected. It is compared with
        /// AssociatedObjectClassID and passed to AlterAssociatedObjectClass.
        /// </summary>
        private const int c_snUnknownID = -2;
        /// <summary>
        /// Filled by LoadExistingNames and read by IsExistingName.
        /// </summary>
        private IList<string> _existingNames;

    }
}
