/*
 * Fills a grid with one row per object class taken from the picked catalog items. Geometric
 * networks are expanded into their member classes, feature datasets into their feature classes,
 * and a class already listed is skipped. Each row keeps its object class in Tag and shows a
 * geometry icon, name and alias; it proposes Link for line or polyline shapes and Node otherwise.
 * Rows whose name matches an element class already in the schematic dataset start unchecked and
 * grey. On Accept, each checked row first dissociates a same-named associated element class from
 * the template, then imports its object class with the chosen type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;


namespace SchematicDatasetEditor.Dialogs
{
    /// <summary>
    /// Provides the functionality to import Schematic Feature Classes.
    /// </summary>
    public partial class ImportSchematicFeatureClassDialog : Form
    {
        /// <summary>
        /// Diagram template whose schematic dataset is read and imported into; it is set only after
        /// the constructor's null checks pass.
        /// </summary>
        private ISchematicDiagramClass _diagramClass = null;
        private ESRI.ArcGIS.Localization.ResourceUtilities _resUtils;
        private SchematicUtilities _schematicUtils = null;
        /// <summary>
        /// Cache of every element class in the dataset, filled on the first ElementClassExists call
        /// and never refreshed while the dialog is open, so imports done in Accept do not change
        /// later Select Unimported results.
        /// </summary>
        private IList<ISchematicElementClass> _existingElementClasses = null;
        /// <summary>
        /// Cache of the element classes associated with the template, filled on the first
        /// FindFirstAssociatedElementClass call and then reused for every later row and click.
        /// </summary>
        private IList<ISchematicElementClass> _associatedElementClasses = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImportSchematicFeatureClassDialog(ISchematicDiagramClass diagramClass, IEnumGxObject pEnumGxObject)
        {
            InitializeComponent();

            // Reads localized strings from the same resources the designer used, then mirrors the
            // layout for right-to-left cultures.
            _resUtils = new ESRI.ArcGIS.Localization.ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(ImportSchematicFeatureClassDialog)));
            _resUtils.SetRightToLeftProperties(this);

            FormClosing += ImportSchematicFeatureClassDialog_FormClosing;
            // Restores the size saved by the FormClosing handler; the handler is hooked before any
            // failure below can call Close, so even an aborted dialog stores its size.
            Size = Properties.Settings.Default.ImportFeatureClassesWindowSize;

            try
            {
                // Defaults to Cancel so a dialog closed by an error, or in any way other than a
                // successful Accept, reports no import.
                DialogResult = DialogResult.Cancel;

                import_Label.Text = _resUtils.GetString(import_Label.Name + ".Text");

                if (diagramClass == null)
                    throw new ArgumentNullException("diagramClass");
                if (pEnumGxObject == null)
                    throw new ArgumentNullException("pEnumGxObject");

                _diagramClass = diagramClass;
                _schematicUtils = new SchematicUtilities();

                // The combo items must exist before rows are loaded, because AddObjectClass picks
                // each row's default type by looking up its description among them.
                InitializeTypeSelection();
                LoadFeatureClasses(pEnumGxObject);
            }
            catch(Exception ex)
            {
                // Any failure while loading lands here, such as a catalog item that is not a
                // dataset or a dataset that is not an object class; the message is shown and the
                // dialog closes itself.
                string message = null;
                if (Properties.Settings.Default.VerboseErrorMessages)
                    message = ex.ToString();
                else
                    message = ex.Message;
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            }
        }

        private void InitializeTypeSelection()
        {
            typeColumn.Items.Clear();

            // Builds the type list from every value of the enum; typeColumn is Sorted, so the
            // items appear in description order rather than enum order.
            System.Array values = System.Enum.GetValues(typeof(esriSchematicElementType));
            foreach (esriSchematicElementType type in values)
            {
                // Drawing is never offered as a choice, although DescriptionToSchematicElementType
                // can still map its description back.
                if (type == esriSchematicElementType.esriSchematicDrawingType)
                    continue;

                typeColumn.Items.Add(
                    SchematicElementTypeToDescription(type));
            }                        
        }

        private void ImportSchematicFeatureClassDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.ImportFeatureClassesWindowSize = this.Size;
            Properties.Settings.Default.Save();
        }            

        private void LoadFeatureClasses(IEnumGxObject pEnumGxObject)
        {
            import_DataGridView.Rows.Clear();

            if (pEnumGxObject == null)
                return;

            // Rewinds the enumerator so every picked item is visited even if the caller already
            // iterated it.
            pEnumGxObject.Reset();

            IGxObject gxObject = null;
            gxObject = pEnumGxObject.Next();
            while (gxObject != null)
            {
                // A direct cast, so a catalog object that is not a dataset throws here and ends
                // loading through the constructor's catch.
                IGxDataset gxDataset = (IGxDataset)gxObject;
                esriDatasetType datasetType = gxDataset.Type;
                if (datasetType == esriDatasetType.esriDTGeometricNetwork)
                {
                    IFeatureClassContainer pFeatureClassContainer = gxDataset.Dataset as IFeatureClassContainer;
                    if(pFeatureClassContainer != null)
                    {
                        for (int i = 0; i < pFeatureClassContainer.ClassCount; i++ )
                        {
                            IDataset pDataset = pFeatureClassContainer.get_Class(i) as IDataset;
                            AddObjectClass(pDataset);
                        }                        
                    }
                }
                else if (datasetType == esriDatasetType.esriDTFeatureDataset)
                {
                    // A feature dataset contributes only its feature class subsets; every other
                    // subset type is skipped.
                    IEnumDataset enumDataset = ((IFeatureDataset)gxDataset.Dataset).Subsets;
                    enumDataset.Reset();
                    IDataset subDataset = enumDataset.Next();
                    while (subDataset != null)
                    {
                        if (subDataset.Type == esriDatasetType.esriDTFeatureClass)
                        {
                            AddObjectClass(subDataset);
                        }
                        subDataset = enumDataset.Next();
                    }
                }
                else
                {
                    // Any other dataset, such as a standalone table or feature class, is offered
                    // as itself.
                    AddObjectClass(gxDataset.Dataset);                    
                }
                
                gxObject = pEnumGxObject.Next();
            }

            // Button state is set once, after loading, from the final row count.
            EnableButtons();
        }

        private void AddObjectClass(IDataset pDataset)
        {
            if (pDataset == null)
                return;

            // Every dataset passed in must be an object class, since the cast throws otherwise.
            IObjectClass pObjectClass = (IObjectClass)pDataset;
            // Prevents duplicate rows when the same class is reached twice, for example when it is
            // picked directly and also through its feature dataset.
            if (IsAlreadyThere(pObjectClass))
                return;

            int rowIndex = import_DataGridView.Rows.Add();
            DataGridViewRow row = import_DataGridView.Rows[rowIndex];
            // Accept and Select Unimported read the object class back from Tag with as casts.
            row.Tag = pObjectClass;                
            row.Cells[nameColumn.Index].Value = pDataset.Name;
            row.Cells[aliasNameColumn.Index].Value = pObjectClass.AliasName;

            // set image
            string imageName = _schematicUtils.GetGeometryImageName(pDataset);
            // The image is looked up by key in smallImageList, so the returned name must match one
            // of the designer keys; an unknown key yields null and the cell shows no image.
            row.Cells[imageColumn.Index].Value = smallImageList.Images[imageName];

            // check if feature class is for nodes or links
            bool isLinkFeatureClass = false;
            // Tables and non-line feature classes fall through as nodes; for example, a polyline
            // feature class gets Link and a point feature class gets Node.
            if (pDataset is IFeatureClass)
            {
                IFeatureClass pFeatureClass = (IFeatureClass)pDataset;
                isLinkFeatureClass = (
                    (pFeatureClass.ShapeType == esriGeometryType.esriGeometryLine) ||
                    (pFeatureClass.ShapeType == esriGeometryType.esriGeometryPolyline));
            }
            
            // determine type index
            int typeIndex = -1;
            if (isLinkFeatureClass)
            {
                typeIndex = typeColumn.Items.IndexOf(
                    SchematicElementTypeToDescription(esriSchematicElementType.esriSchematicLinkType));
            }
            else
            {
                typeIndex = typeColumn.Items.IndexOf(
                    SchematicElementTypeToDescription(esriSchematicElementType.esriSchematicNodeType));
            }            
            // If the description is not found, the cell stays empty, and on Accept
            // DescriptionToSchematicElementType turns that null into Node.
            if (typeIndex >= 0)
                row.Cells[typeColumn.Index].Value = typeColumn.Items[typeIndex];

            // determine whether checkbox will be checked
            bool exists = ElementClassExists(pDataset);
            // Checked means import: a class whose name already exists as an element class starts
            // unchecked and is drawn in grey, but the user can still check it.
            row.Cells[importColumn.Index].Value = !exists;
            if (exists)
                row.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
        }

        /// <summary>
        /// Scans every row and compares the class with each row's Tag using Equals; an empty grid
        /// or a null class gives false.
        /// </summary>
        private bool IsAlreadyThere(IObjectClass pObjectClass)
        {
            if (pObjectClass == null)
                return false;

            foreach (DataGridViewRow row in import_DataGridView.Rows)
            {
                if (pObjectClass.Equals(row.Tag as IObjectClass))
                    return true;
            }
            return false;
        }

        private bool ElementClassExists(IDataset pDataset)
        {
            if (pDataset == null)
                return false;
            
            if(_existingElementClasses == null)
            {                
                // get list of schematic element classes already in dataset
                _existingElementClasses = _schematicUtils.GetSchematicElementClasses(
                    _diagramClass.SchematicDataset);
            }

            // see if element class with same name exists
            string name = pDataset.Name;            
            foreach (ISchematicElementClass elementClass in _existingElementClasses)
            {                
                // Matching is by name only and ignores case, so a class named pipes counts as
                // existing when the dataset holds Pipes; the list covers the whole schematic
                // dataset, not just this template.
                if(name.Equals(elementClass.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private string SchematicElementTypeToDescription(esriSchematicElementType type)
        {
            // Starts from the enum's own name so a type without a localized entry still gets a
            // non-empty description.
            string description = type.ToString();
            switch (type)
            {
                case ESRI.ArcGIS.Schematic.esriSchematicElementType.esriSchematicDrawingType:
                    description = Properties.Resources.item_ElementClass_Drawing;
                    break;
                case ESRI.ArcGIS.Schematic.esriSchematicElementType.esriSchematicLinkType:
                    description = Properties.Resources.item_ElementClass_Link;
                    break;
                case ESRI.ArcGIS.Schematic.esriSchematicElementType.esriSchematicNodeType:
                    description = Properties.Resources.item_ElementClass_Node;
                    break;
                case ESRI.ArcGIS.Schematic.esriSchematicElementType.esriSchematicNodeOnLinkType:
                    description = Properties.Resources.item_ElementClass_NodeOnLink;
                    break;
                case ESRI.ArcGIS.Schematic.esriSchematicElementType.esriSchematicSubLinkType:
                    description = Properties.Resources.item_ElementClass_SubLink;
                    break;
            }
            return description;
        }

        /// <summary>
        /// Inverse of SchematicElementTypeToDescription, matching the cell value against the same
        /// resource strings; a null or unknown value falls back to Node.
        /// </summary>
        private esriSchematicElementType DescriptionToSchematicElementType(object typeName)
        {
            if (typeName == null)
                return esriSchematicElementType.esriSchematicNodeType;

            if (typeName.Equals(Properties.Resources.item_ElementClass_Drawing))
                return esriSchematicElementType.esriSchematicDrawingType;
            else if (typeName.Equals(Properties.Resources.item_ElementClass_Link))
                return esriSchematicElementType.esriSchematicLinkType;
            else if (typeName.Equals(Properties.Resources.item_ElementClass_Node))
                return esriSchematicElementType.esriSchematicNodeType;
            else if (typeName.Equals(Properties.Resources.item_ElementClass_NodeOnLink))
                return esriSchematicElementType.esriSchematicNodeOnLinkType;
            else if (typeName.Equals(Properties.Resources.item_ElementClass_SubLink))
                return esriSchematicElementType.esriSchematicSubLinkType;
            else
                return esriSchematicElementType.esriSchematicNodeType;
        }

        /// <summary>
        /// Only Select All and Clear All depend on the row count; Select Unimported is left as it
        /// is.
        /// </summary>
        private void EnableButtons()
        {
            int rowCount = import_DataGridView.Rows.Count;
            button_SelectAll.Enabled = (rowCount > 0);
            button_ClearAll.Enabled = (rowCount > 0);
        }

        private void button_Accept_Click(object sender, EventArgs e)
        {
            // Disabled while importing so a second click cannot start another pass.
            button_Accept.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // import marked feature classes that are not already there
                ISchematicDatasetImport pDatasetImport = _diagramClass.SchematicDataset as ISchematicDatasetImport;                         
                foreach (DataGridViewRow row in import_DataGridView.Rows)
                {
                    // check if checkbox is selected 
                    bool doImport = false;
                    // A checkbox cell that was never set holds null and counts as unchecked.
                    if (row.Cells[importColumn.Index].Value != null)
                        doImport = (bool)row.Cells[importColumn.Index].Value;
                    if (doImport)
                    {
                        IObjectClass pObjectClass = row.Tag as IObjectClass;
                        if (pObjectClass != null)
                        {                            
                            // import ObjectClass
                            //
                            // first disassociate schematic element class with same name
                            // (note that this may not be the same one that was found via its name,
                            // so it may associate with more than one object class)
                            string name = row.Cells[nameColumn.Index].Value as string;
                            ISchematicElementClass pElementClass = FindFirstAssociatedElementClass(name);                            
                            if (pElementClass != null)
                            {                                
                                _diagramClass.DissociateSchematicElementClass(pElementClass);
                            }
                            
                            // get or create new schematic element class                            
                            esriSchematicElementType type = DescriptionToSchematicElementType(row.Cells[typeColumn.Index].Value);
                            // The element type comes from the row's combo cell; imports run one
                            // per checked row, in grid order.
                            pDatasetImport.ImportObjectClass(pObjectClass, _diagramClass, true, type);                            
                        }
                    }
                }
                // Reached only when every checked row has been imported.
                DialogResult = DialogResult.OK;
            }
            catch(Exception ex)
            {                
                // On the first failure the remaining rows are not processed, rows already imported
                // stay imported, and the result becomes Cancel.
                DialogResult = DialogResult.Cancel;
                string message = null;
                if (Properties.Settings.Default.VerboseErrorMessages)
                    message = ex.ToString();
                else
                    message = ex.Message;
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Restores the cursor whether or not the import succeeded.
                this.Cursor = Cursors.Default;
                EnableButtons();
            }
        }

        /// <summary>
        /// Looks first for an associated element class named exactly like the row, ignoring case,
        /// then for the base name followed by a suffix from 1 to 10. For Valve the candidates are
        /// Valve, then Valve1 through Valve10. For Pipe12, GetBaseName gives Pipe1, so the
        /// candidates are Pipe12, then Pipe11 through Pipe110.
        /// </summary>
        private ISchematicElementClass FindFirstAssociatedElementClass(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            if (_associatedElementClasses == null)
            {                
                // get list of associated schematic element classes already in dataset
                _associatedElementClasses = _schematicUtils.GetSchematicElementClasses(
                    _diagramClass.AssociatedSchematicElementClasses);
            }

            // see if element class with same name exists
            foreach (ISchematicElementClass elementClass in _associatedElementClasses)
            {
                if (name.Equals(elementClass.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return elementClass;
                }
            }

            string baseName = GetBaseName(name);
            int index = 0;
            // Suffixes are tried in order from 1 to 10, and the whole list is scanned for each
            // suffix before moving to the next.
            while (index < 10)
            {
                name = baseName + Convert.ToString(++index);
                foreach (ISchematicElementClass elementClass in _associatedElementClasses)
                {
                    if (name.Equals(elementClass.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return elementClass;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Cuts the name just before its last digit, wherever that digit is, dropping the digit and
        /// anything after it; Pipe12 gives Pipe1, A2b gives A, and Pipes has no digit and comes
        /// back unchanged.
        /// </summary>
        public string GetBaseName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;

            string baseName = string.Empty;
            char[] chars = name.ToCharArray();
            for (int i = name.Length - 1; i >= 0; i--)
            {
                if (char.IsDigit(chars[i]))
                {
                    baseName = name.Substring(0, i);
                    break;
                }
            }
            // An empty cut, as when the only digit is the first character (7 or 7x), returns the
            // original name instead.
            if (baseName.Length > 0)
                return baseName;
            return name;
        }

        private void button_SelectAll_Click(object sender, EventArgs e)
        {

            // Checks every row, including grey ones whose name already exists.
            foreach (DataGridViewRow row in import_DataGridView.Rows)
                row.Cells[importColumn.Index].Value = true;
        }

        private void button_ClearAll_Click(object sender, EventArgs e)
        {

            foreach (DataGridViewRow row in import_DataGridView.Rows)
                row.Cells[importColumn.Index].Value = false;
        }

        private void button_SelectUnimported_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in import_DataGridView.Rows)
            {
                // Recomputes each row from the name check; a Tag that is not an IDataset makes
                // ElementClassExists return false, so that row is checked.
                row.Cells[importColumn.Index].Value = (ElementClassExists(row.Tag as IDataset) == false);
            }
        }

    }  
}
