/*
 * Collects helper routines for a schematic dataset editor built on ArcObjects: reading geodatabase
 * and schematic metadata, mapping classes and fields to image keys, building lists of parameter
 * names, opening property pages, and searching WinForms lists and trees. GetDatasetNames keeps the
 * object class names of the last data source, keyed only by that source's name, and
 * GetObjectClassID, GetObjectClassName and GetDatasetNameStrings all read through it, so another
 * source with the same name gets the earlier list. Many lookups return null, an empty string, an
 * empty list or -2 instead of throwing, and several loaders show a warning MessageBox when they
 * fail. One ResourceUtilities instance is created on first need and then reused for messages and
 * server tokens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SchematicUI;
using ESRI.ArcGIS.esriSystem;

namespace SchematicDatasetEditor
{
    /// <summary>
    /// Holds no schematic state of its own apart from the one-entry dataset-name cache and the
    /// lazily created resource helper, so one instance can serve many calls as long as callers
    /// accept the cache being keyed by data source name.
    /// </summary>
    class SchematicUtilities
    {
        /// <summary>
        /// Name of the data source whose names sit in _datasetNames_cached; compared with
        /// ISchematicDataSource.Name to decide whether the cached list can be returned without
        /// opening the workspace again.
        /// </summary>
        private string _dataSourceName_cached = null;
        /// <summary>
        /// Cached result of GetDatasetNames: an empty list for a null source, the collected names
        /// on success, or null after a failed load. Because the name stays cached on failure, later
        /// calls for the same name return null without retrying.
        /// </summary>
        private IList<IDatasetName> _datasetNames_cached = null;
        /// <summary>
        /// Created on first use by whichever method needs message or token formatting, then shared
        /// by all later calls on this instance.
        /// </summary>
        private ResourceUtilities _resUtils = null;
        private const string _const_AlgoName = "AlgoName";
        private const string _const_Enabled = "Enabled";
        private const string _const_Overridable = "Overridable";

        /// <summary>
        /// Native export that shows the property editor for a schematic algorithm; the title goes
        /// over as a BSTR and the owner window as a raw handle. EditProperties(ISchematicAlgorithm,
        /// int) is the only caller.
        /// </summary>
        [DllImportAttribute("SchematicUILib.dll", EntryPoint="EditAlgorithmProperties")]
        private static extern bool EditAlgorithmProperties([MarshalAsAttribute(UnmanagedType.Interface)] ISchematicAlgorithm algorithm, [MarshalAsAttribute(UnmanagedType.BStr)] string title, IntPtr hWnd);

        /// <summary>
        /// Native export asking whether the algorithm has editable properties;
        /// CanEditProperties(ISchematicAlgorithm) calls it only after a null check.
        /// </summary>
        [DllImportAttribute("SchematicUILib.dll", EntryPoint="CanEditAlgorithmProperties")]
        private static extern bool CanEditAlgorithmProperties([MarshalAsAttribute(UnmanagedType.Interface)] ISchematicAlgorithm algorithm);


        #region Constructors

        // Destructor
        ~SchematicUtilities()
        {
            _datasetNames_cached = null;
            _resUtils = null;
        }

        #endregion Constructors


        #region properties

        /// <summary>
        /// Title used in dialogs: the AssemblyTitle attribute of the executing assembly when
        /// present and non-empty, otherwise the executable's file name without extension, so an
        /// assembly without a title still gets a readable caption.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute != null && !string.IsNullOrEmpty(titleAttribute.Title))
                        return titleAttribute.Title;
                }

                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        #endregion properties


        #region various ILayer util functions

        /// <summary>
        /// Returns the field set that the class's query string would produce, or null when the
        /// class or its data source is missing or the query cannot be built. The result feeds
        /// GetQueryFieldNames; on an exception the user sees a warning and null comes back instead
        /// of a throw.
        /// </summary>
        public IFields GetQueryFields(ISchematicObjectClass objectClass)
        {
            if (objectClass == null || objectClass.SchematicDataSource == null)
                return null;

            ISchematicRecordset schematicRecordset = null;
            IFields pFields = null;

            try
            {
                ISchematicDataSourceDesign schematicDataSourceDesign = (ISchematicDataSourceDesign)objectClass.SchematicDataSource;

                // A class without a query string has no recordset to build, so its own table
                // fields are used; a class that is not an ITable gives null, and
                // GetQueryFieldNames then falls back to predefined names.
                if (String.IsNullOrEmpty(objectClass.QueryString))
                {
                    // re-use the objectclass.fields instead
                    ITable table = objectClass as ITable;
                    if (table != null)
                        return table.Fields;
                    else
                        return null;
                }

                // Building the recordset from the query string is what exposes the query's output
                // fields without running it against real data.
                schematicRecordset = schematicDataSourceDesign.CreateSchematicRecordsetFromQuery(objectClass.QueryString);
                ISchematicRecordsetDesign schematicRecordsetDesign = (ISchematicRecordsetDesign)schematicRecordset;

                // apply the query parameters
                if (objectClass.SchematicQueryParameters != null && objectClass.SchematicQueryParameters.Count > 0)
                {
                    // The recordset is redefined with fresh parameter objects that copy only Name
                    // and Textual, each paired with a placeholder value: an empty string for
                    // textual parameters and 0 otherwise. For example, parameters A (textual) and
                    // B (numeric) give parameterValues {"", 0}.
                    EnumSchematicQueryParameterClass schematicQueryParameters = new EnumSchematicQueryParameterClass();
                    object[] parameterValues = new object[] { };
                    IEnumSchematicQueryParameter enumSchematicQueryParameter = objectClass.SchematicQueryParameters;
                    enumSchematicQueryParameter.Reset();
                    ISchematicQueryParameter schematicQueryParameter = enumSchematicQueryParameter.Next();
                    while (schematicQueryParameter != null)
                    {
                        ISchematicQueryParameter p = new SchematicQueryParameterClass();
                        p.Name = schematicQueryParameter.Name;
                        p.Textual = schematicQueryParameter.Textual;
                        schematicQueryParameters.Add(p);
                        object parameterValue = schematicQueryParameter.Textual ? string.Empty : (object)0;
                        // The array grows by one element per parameter so that its order matches
                        // the order in which parameters were added to schematicQueryParameters;
                        // SetParameterValues pairs values with parameters by position.
                        Array.Resize(ref parameterValues, parameterValues.Length + 1);
                        parameterValues[parameterValues.Length - 1] = parameterValue;
                        schematicQueryParameter = enumSchematicQueryParameter.Next();
                    }
                    // Alter must run before SetParameterValues so that the recordset already knows
                    // the parameter list that the placeholder values are matched against.
                    schematicRecordsetDesign.Alter(objectClass.QueryString, schematicQueryParameters);
                    schematicRecordsetDesign.SetParameterValues(ref parameterValues);
                }

                pFields = schematicRecordsetDesign.Fields;
            }
            catch (Exception ex)
            {
                if (_resUtils == null) _resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);
                MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_LoadingQueryFields_Message, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message), Properties.Resources.error_LoadingQueryFields_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                pFields = null;
            }

            return pFields;
        }


        /// <summary>
        /// Produces the names offered as query fields: every non-null field except Blob and Raster
        /// types, in field order. When GetQueryFields gives null (no class, no data source,
        /// failure, or a non-table class without a query) the list comes from PredefinedNames
        /// instead.
        /// </summary>
        public IList<string> GetQueryFieldNames(ISchematicObjectClass objectClass)
        {
            IList<string> fieldNames = new List<string>();

            IFields pFields = GetQueryFields(objectClass);

            if (pFields == null)
                return PredefinedNames.GetPredefinedTableNames(objectClass);

            for (int i = 0; i < pFields.FieldCount; i++)
            {
                IField pField = pFields.get_Field(i);
                if (pField != null && pField.Type != esriFieldType.esriFieldTypeBlob && pField.Type != esriFieldType.esriFieldTypeRaster)
                {
                    fieldNames.Add(pField.Name);
                }
            }

            return fieldNames;
        }
        #endregion various ILayer util functions


        #region general

        /// <summary>
        /// Lists the dataset names in the data source's workspace, reusing the cached list when the
        /// source's name equals the cached name. A null source resets the cache to an empty list; a
        /// source whose Object is not an IWorkspace raises an error that the catch turns into a
        /// warning and a null result.
        /// </summary>
        public IList<IDatasetName> GetDatasetNames(ISchematicDataSource dataSource)
        {
            if (dataSource != null && dataSource.Name == _dataSourceName_cached)
                return _datasetNames_cached;

            _dataSourceName_cached = dataSource != null ? dataSource.Name : null;
            _datasetNames_cached = new List<IDatasetName>();
            if (dataSource == null)
                return _datasetNames_cached;

            try
            {
                // The data source must be backed by an IWorkspace; the SystemException thrown here
                // is caught below, so the caller sees a MessageBox and null, not an exception.
                IWorkspace workspace = dataSource.Object as IWorkspace;
                if (workspace == null)
                {
                    if (_resUtils == null) _resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);
                    throw new SystemException(_resUtils.ReplaceMacros(Properties.Resources.error_UnableToLoadObjectClasses, dataSource.Name));
                }

                IEnumDatasetName enumFDName;
                IDatasetName dsName;

                // look for object classes in database's root directory
                enumFDName = workspace.get_DatasetNames(esriDatasetType.esriDTTable);
                enumFDName.Reset();
                dsName = enumFDName.Next();
                while (dsName != null)
                {
                    IObjectClassName objClassName = dsName as IObjectClassName;
                    if (objClassName != null && objClassName.ObjectClassID != -1)
                        _datasetNames_cached.Add(dsName);

                    dsName = enumFDName.Next();
                }

                // look for simple feature classes in database's root directory
                enumFDName = workspace.get_DatasetNames(esriDatasetType.esriDTFeatureClass);
                enumFDName.Reset();
                dsName = enumFDName.Next();
                while (dsName != null)
                {
                    _datasetNames_cached.Add(dsName);
                    dsName = enumFDName.Next();
                }

                // look for object classes in feature datasets
                enumFDName = workspace.get_DatasetNames(esriDatasetType.esriDTFeatureDataset);
                workspace.get_Datasets(esriDatasetType.esriDTFeatureDataset);
                enumFDName.Reset();
                // The enumerator's items are cast to IFeatureDatasetName; the loop ends at the
                // first item that is null or does not cast.
                IFeatureDatasetName fDName = enumFDName.Next() as IFeatureDatasetName;
                while (fDName != null)
                {
                    IEnumDatasetName enumDSNames = fDName.FeatureClassNames;
                    enumDSNames.Reset();
                    dsName = enumDSNames.Next();
                    while (dsName != null)
                    {
                        _datasetNames_cached.Add(dsName);
                        dsName = enumDSNames.Next();
                    }
                    fDName = enumFDName.Next() as IFeatureDatasetName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Properties.Resources.error_LoadingObjectClasses_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _datasetNames_cached = null;
            }

            return _datasetNames_cached;
        }


        /// <summary>
        /// Copies the Name of each non-null cached dataset name into a new string array, keeping
        /// cache order; an unavailable or empty cache gives a zero-length array, never null.
        /// </summary>
        public string[] GetDatasetNameStrings(ISchematicDataSource dataSource)
        {
            string[] datasetNames = new string[0];

            IList<IDatasetName> _dsNames = GetDatasetNames(dataSource);

            if (_dsNames == null || _dsNames.Count == 0)
                return datasetNames;

            foreach (IDatasetName dsName in _dsNames)
            {
                if (dsName != null)
                {
                    // The array grows one slot per name so that skipped null entries leave no
                    // empty slots behind.
                    Array.Resize(ref datasetNames, datasetNames.Length + 1);
                    datasetNames[datasetNames.Length - 1] = new string(dsName.Name.ToCharArray());
                }
            }

            return datasetNames;
        }


        /// <summary>
        /// Finds a dataset by name, ignoring case, and returns its ObjectClassID. The first match
        /// in cache order wins. -2 means no source, no name, no cached names, no match, or a match
        /// that is not an IObjectClassName; a matched feature class reports whatever ObjectClassID
        /// it has, since those entries are not filtered.
        /// </summary>
        public int GetObjectClassID(ISchematicDataSource dataSource, string objectClassName)
        {
            if (dataSource == null || string.IsNullOrEmpty(objectClassName))
                return -2;

            IList<IDatasetName> dsNames = GetDatasetNames(dataSource);

            if (dsNames == null || dsNames.Count == 0)
                return -2;

            foreach (IDatasetName dsName in dsNames)
            {
                if (objectClassName.Equals(dsName.Name, StringComparison.OrdinalIgnoreCase))
                {
                    IObjectClassName objClassName = dsName as IObjectClassName;
                    return objClassName != null ? objClassName.ObjectClassID : -2;
                }
            }

            return -2;
        }


        /// <summary>
        /// Reverse of GetObjectClassID: scans the cached names for the first object class name with
        /// the given ID. Negative IDs return null at once, so the -1 and -2 markers never match an
        /// entry.
        /// </summary>
        public IObjectClassName GetObjectClassName(ISchematicDataSource dataSource, int objectClassID)
        {
            if (dataSource == null || objectClassID < 0)
                return null;

            IList<IDatasetName> dsNames = GetDatasetNames(dataSource);

            if (dsNames == null || dsNames.Count == 0)
                return null;

            foreach (IDatasetName dsName in dsNames)
            {
                IObjectClassName objClassName = dsName as IObjectClassName;
                if (objClassName != null && objClassName.ObjectClassID == objectClassID)
                    return objClassName;
            }

            return null;
        }


        /// <summary>
        /// Resolves the object class associated with an element class through its associated data
        /// source and ID; an element class with no association yields a negative ID or null source
        /// and therefore null.
        /// </summary>
        public IObjectClassName GetAssociatedObjectClassName(ISchematicElementClass elementClass)
        {
            if (elementClass == null)
                return null;

            return GetObjectClassName(elementClass.AssociatedObjectClassDataSource, elementClass.AssociatedObjectClassID);
        }


        /// <summary>
        /// Same lookup as GetAssociatedObjectClassName but returns the dataset name, or an empty
        /// string when nothing is associated or the result is not an IDatasetName.
        /// </summary>
        public string GetAssociatedObjectClassNameString(ISchematicElementClass elementClass)
        {
            IObjectClassName objClass = GetAssociatedObjectClassName(elementClass);
            if (objClass == null)
                return string.Empty;
            IDatasetName dsName = objClass as IDatasetName;
            if (dsName != null)
                return dsName.Name;

            return string.Empty;
        }



        /// <summary>
        /// Shortcut that reports the query state without touching ExternalQueryEvaluationMode.
        /// </summary>
        public bool IsQueried(ISchematicObjectClass objectClass)
        {
            return IsQueried(objectClass, false);
        }
        /// <summary>
        /// A class counts as queried when its own QueryString is non-empty; an element class
        /// without one also counts when any of its associated diagram classes has a query string.
        /// With setEvaluationModeIfInconsistent the class's evaluation mode is aligned: NoQuery
        /// becomes Build for a queried class, and any other mode becomes NoQuery for a class
        /// without queries; a consistent mode is left as is.
        /// </summary>
        public bool IsQueried(ISchematicObjectClass objectClass, bool setEvaluationModeIfInconsistent)
        {
            if (objectClass == null)
                return false;

            bool isQueried = !string.IsNullOrEmpty(objectClass.QueryString);

            if (!isQueried && objectClass is ISchematicElementClass)
            {
                ISchematicElementClass elementClass = (ISchematicElementClass)objectClass;
                // Only the direct associated diagram classes are checked here, not their Parent
                // chains, and the loop stops at the first diagram class that has a query.
                IList<ISchematicDiagramClass> diagramClasses = GetSchematicDiagramClasses(elementClass.AssociatedSchematicDiagramClasses);
                foreach (ISchematicDiagramClass diagramClass in diagramClasses)
                {
                    isQueried = !string.IsNullOrEmpty(diagramClass.QueryString);
                    if (isQueried)
                        break;
                }
            }

            if (setEvaluationModeIfInconsistent)
            {
                if (isQueried && objectClass.ExternalQueryEvaluationMode == esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery)
                    objectClass.ExternalQueryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeBuild;
                else if (!isQueried && objectClass.ExternalQueryEvaluationMode != esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery)
                    objectClass.ExternalQueryEvaluationMode = esriSchematicExternalQueryEvaluationMode.esriSchematicExternalQueryEvaluationModeNoQuery;
            }

            return isQueried;
        }


        /// <summary>
        /// Opens the feature class from its name object before reading the shape field, so this
        /// overload touches the geodatabase; a name that is not an IName, or that does not open to
        /// an IFeatureClass, gives null.
        /// </summary>
        public IField GetShapeField(IFeatureClassName featureClassName)
        {
            IName pName = featureClassName as IName;
            if (pName == null)
                return null;

            IFeatureClass featureClass = pName.Open() as IFeatureClass;
            return GetShapeField(featureClass);
        }


        /// <summary>
        /// Looks up the field named by ShapeFieldName; null when the class is null or FindField
        /// reports a negative index.
        /// </summary>
        public IField GetShapeField(IFeatureClass featureClass)
        {
            if (featureClass != null)
            {
                string shapeFieldName = featureClass.ShapeFieldName;
                int ifield = featureClass.FindField(shapeFieldName);
                if (ifield >= 0)
                    return featureClass.Fields.get_Field(ifield);
            }

            return null;
        }


        /// <summary>
        /// Maps a feature type and geometry type to an image key. Annotation, dimension and raster
        /// catalog types take priority regardless of geometry; every other feature type is keyed by
        /// geometry, and a geometry type not listed falls to "GeodatabaseTable". For example, a
        /// simple feature class with esriGeometryLine gives "GeodatabaseFeatureClassLine".
        /// </summary>
        public string GetGeometryImageName(esriFeatureType featureType, esriGeometryType geometryType)
        {
            switch (featureType)
            {
                case esriFeatureType.esriFTAnnotation:
                case esriFeatureType.esriFTCoverageAnnotation:
                    return "GeodatabaseFeatureClassAnnotation";
                case esriFeatureType.esriFTDimension:
                    return "GeodatabaseFeatureClassDimension";
                case esriFeatureType.esriFTRasterCatalogItem:
                    return "GeodatabaseRaster";
                default:
                    switch (geometryType)
                    {
                        case esriGeometryType.esriGeometryNull:
                            return "GeodatabaseFeatureClassEmpty";
                        case esriGeometryType.esriGeometryPolyline:
                        case esriGeometryType.esriGeometryLine:
                            return "GeodatabaseFeatureClassLine";
                        case esriGeometryType.esriGeometryMultiPatch:
                            return "GeodatabaseFeatureClassMultipatch";
                        case esriGeometryType.esriGeometryMultipoint:
                            return "GeodatabaseFeatureClassMultipoint";
                        case esriGeometryType.esriGeometryPoint:
                            return "GeodatabaseFeatureClassPoint";
                        case esriGeometryType.esriGeometryPolygon:
                            return "GeodatabaseFeatureClassPolygon";
                        default:
                            return "GeodatabaseTable";
                    }
            }
        }


        public string GetGeometryImageName(IField field)
        {
            return GetGeometryImageName(field, null);
        }


        /// <summary>
        /// A field with a GeometryDef is treated as a simple feature of that geometry type. A field
        /// without one whose name matches the common shape column name is drawn with the element
        /// class's geometry image, since the element class carries the geometry; any other field
        /// gets the table image.
        /// </summary>
        public string GetGeometryImageName(IField field, ISchematicElementClass elementClass)
        {
            if (field != null && field.GeometryDef != null)
                return GetGeometryImageName(esriFeatureType.esriFTSimple, field.GeometryDef.GeometryType);

            if (field != null && elementClass != null && field.Name == ECTableNames_Common.ELTF_SHAPE.GetDescription())
                return GetGeometryImageName(elementClass);

            return "GeodatabaseTable";
        }


        public string GetGeometryImageName(IFeatureClassName featureClassName)
        {
            if (featureClassName != null)
                return GetGeometryImageName(featureClassName.FeatureType, featureClassName.ShapeType);

            return "GeodatabaseTable";
        }


        public string GetGeometryImageName(IFeatureClass featureClass)
        {
            if (featureClass != null)
                return GetGeometryImageName(featureClass.FeatureType, featureClass.ShapeType);

            return "GeodatabaseTable";
        }


        /// <summary>
        /// Only feature class names get a geometry image; a plain object class name, or null, gives
        /// the table image.
        /// </summary>
        public string GetGeometryImageName(IObjectClassName objectClassName)
        {
            if (objectClassName != null)
            {
                IFeatureClassName featureClassName = objectClassName as IFeatureClassName;
                if (featureClassName != null)
                    return GetGeometryImageName(featureClassName.FeatureType, featureClassName.ShapeType);
            }

            return "GeodatabaseTable";
        }


        /// <summary>
        /// Get the image name to represent an individual object class.
        /// </summary>
        /// <param name="pDataset">IDataset object.</param>
        public string GetGeometryImageName(IDataset pDataset)
        {
            // Datasets that are not feature classes, or null, give the table image; for a feature
            // class dataset the IFeatureClass overload decides, returning the table image if the
            // cast fails.
            if (pDataset != null && pDataset.Type == esriDatasetType.esriDTFeatureClass)
            {
                IFeatureClass featureClass = pDataset as IFeatureClass;
                return GetGeometryImageName(featureClass);
            }

            return "GeodatabaseTable";
        }


        public string GetGeometryImageName(IDatasetName datasetName)
        {
            if (datasetName != null && datasetName.Type == esriDatasetType.esriDTFeatureClass)
            {
                IFeatureClassName featureClassName = datasetName as IFeatureClassName;
                return GetGeometryImageName(featureClassName);
            }

            return "GeodatabaseTable";
        }


        /// <summary>
        /// Dispatches by schematic class kind: element classes by geometry, diagram classes to the
        /// template image, and anything else including null to "Question".
        /// </summary>
        public string GetGeometryImageName(ISchematicObjectClass objectClass)
        {
            if (objectClass == null)
                return "Question";

            if (objectClass is ISchematicElementClass)
                return GetGeometryImageName((ISchematicElementClass)objectClass);

            if (objectClass is ISchematicDiagramClass)
                return GetGeometryImageName((ISchematicDiagramClass)objectClass);

            return "Question";
        }


        public string GetGeometryImageName(ISchematicElementClass elementClass)
        {
            return GetGeometryImageName(elementClass, false);
        }


        /// <summary>
        /// With getObjectClassImage the image of the associated object class is preferred when one
        /// can be resolved; otherwise, and also when no association resolves, the element class's
        /// own GeometryType decides as a simple feature.
        /// </summary>
        public string GetGeometryImageName(ISchematicElementClass elementClass, bool getObjectClassImage)
        {
            if (elementClass == null)
                return "Question";

            if (getObjectClassImage)
            {
                IObjectClassName objClassName = GetAssociatedObjectClassName(elementClass);
                if (objClassName != null)
                    return GetGeometryImageName(objClassName);
            }

            return GetGeometryImageName(esriFeatureType.esriFTSimple, elementClass.GeometryType);
        }


        public string GetGeometryImageName(ISchematicDiagramClass diagramClass)
        {
            if (diagramClass == null)
                return "Question";

            return "SchematicDiagramTemplate";
        }


        /// <summary>
        /// Gives null for a null diagram class or a builder that does not expose
        /// ISchematicBuilderDescription; the name helpers below turn that null into an empty
        /// string.
        /// </summary>
        public ISchematicBuilderDescription GetBuilderDescription(ISchematicDiagramClass diagramClass)
        {
            if (diagramClass == null)
                return null;

            return diagramClass.SchematicBuilder as ISchematicBuilderDescription;
        }


        public ISchematicBuilderDescription GetBuilderDescription(ISchematicBuilder pSchematicBuilder)
        {
            return pSchematicBuilder as ISchematicBuilderDescription;
        }


        public string GetBuilderName(ISchematicDiagramClass diagramClass)
        {
            ISchematicBuilderDescription builderDescription = GetBuilderDescription(diagramClass);

            if (builderDescription == null)
                return string.Empty;

            return builderDescription.Name;
        }


        public string GetBuilderName(ISchematicBuilder pSchematicBuilder)
        {
            ISchematicBuilderDescription builderDescription = GetBuilderDescription(pSchematicBuilder);

            if (builderDescription == null)
                return string.Empty;

            return builderDescription.Name;
        }


        public bool IsSchematicBuilderType(ISchematicDiagramClass diagramClass, SchematicBuilderClassID compareClassID)
        {
            if (diagramClass == null)
                return false;

            return IsSchematicBuilderType(diagramClass.SchematicBuilder, compareClassID);
        }


        /// <summary>
        /// Compares the builder's class ID with the UID whose value comes from the
        /// SchematicBuilderClassID enum's description; a null builder gives false.
        /// </summary>
        public bool IsSchematicBuilderType(ISchematicBuilder pSchematicBuilder, SchematicBuilderClassID compareClassID)
        {
            UID builderClassID = GetBuilderClassID(pSchematicBuilder);
            if (builderClassID == null)
                return false;

            UID pCompareClassID = new UIDClass();
            pCompareClassID.Value = compareClassID.GetDescription();
            return builderClassID.Compare(pCompareClassID);
        }


        public UID GetBuilderClassID(ISchematicDiagramClass diagramClass)
        {
            if (diagramClass == null)
                return null;

            return GetBuilderClassID(diagramClass.SchematicBuilder);
        }


        /// <summary>
        /// Casts the builder directly, so a non-null builder that does not implement
        /// ISchematicBuilderDescription raises InvalidCastException here instead of returning null
        /// like GetBuilderDescription.
        /// </summary>
        public UID GetBuilderClassID(ISchematicBuilder pSchematicBuilder)
        {
            if (pSchematicBuilder == null)
                return null;

            return ((ISchematicBuilderDescription)pSchematicBuilder).ClassID;
        }


        /// <summary>
        /// Creates every component registered under the category whose UID value is the
        /// CategoryID's description, calling CreateNext until it returns null. On an exception the
        /// user is warned and an empty array is returned, so callers can always enumerate the
        /// result.
        /// </summary>
        public IList<object> GetCategoryObjects(CategoryID categoryID)
        {
            IList<object> categoryObjects = new List<object>();
            try
            {
                UID pUID = new UIDClass();
                pUID.Value = categoryID.GetDescription();
                ICategoryFactory catFactory = new CategoryFactoryClass();
                catFactory.CategoryID = pUID;
                object pObject = catFactory.CreateNext();
                while (pObject != null)
                {
                    categoryObjects.Add(pObject);
                    pObject = catFactory.CreateNext();
                }
            }
            catch (Exception ex)
            {
                if (_resUtils == null) _resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);
                MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_LoadingCategoryObjects_Message, categoryID.GetDescription(), Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message), Properties.Resources.error_LoadingCategoryObjects_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The empty array is fixed-size, so adding to this returned list would throw
                // NotSupportedException.
                categoryObjects = new object[] { };
            }
            return categoryObjects;
        }


        /// <summary>
        /// Algorithm properties go through the native SchematicUILib export, while builders and
        /// rules use the COM property sheet below; the int window handle is converted to IntPtr for
        /// the native call.
        /// </summary>
        public bool EditProperties(ISchematicAlgorithm pAlgorithm, int hWnd)
        {
            if (pAlgorithm == null)
                return false;

            return EditAlgorithmProperties(pAlgorithm, Properties.Resources.PropertyPageTitle_AlgorithmProperties, (IntPtr)hWnd);
        }


        public bool EditProperties(ISchematicBuilder pBuilder, int hWnd)
        {
            return EditProperties(pBuilder, CategoryID.CATID_SchematicBuilderPropertyPages, Properties.Resources.PropertyPageTitle_BuilderProperties, hWnd);
        }


        public bool EditProperties(ISchematicRule pRule, int hWnd)
        {
            return EditProperties(pRule, CategoryID.CATID_SchematicRulesPropertyPages, Properties.Resources.PropertyPageTitle_RuleProperties, hWnd);
        }


        /// <summary>
        /// Shows a property sheet built from the pages registered under the given category, with
        /// Apply and Help hidden, for a set holding just the one object. Returns the sheet's
        /// result, or false for a null object or after an exception has been reported in a
        /// MessageBox.
        /// </summary>
        private bool EditProperties(object editObject, CategoryID categoryID, string pageTitle, int hWnd)
        {
            if (editObject == null)
                return false;

            bool result = false;

            try
            {
                IComPropertySheet pPropSheet = new ComPropertySheetClass();
                UID pCategoryID = new UIDClass();
                pCategoryID.Value = categoryID.GetDescription();
                pPropSheet.AddCategoryID(pCategoryID);
                pPropSheet.Title = pageTitle;
                pPropSheet.HideApplyButton = true;
                pPropSheet.HideHelpButton = true;

                ISet editObjects = new SetClass();
                editObjects.Add(editObject);
                result = pPropSheet.EditProperties(editObjects, hWnd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Properties.Resources.error_EditingProperties_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return result;
        }


        public bool CanEditProperties(ISchematicAlgorithm pAlgorithm)
        {
            if (pAlgorithm == null)
                return false;

            return CanEditAlgorithmProperties(pAlgorithm);
        }


        public bool CanEditProperties(ISchematicBuilder pBuilder)
        {
            return CanEditProperties(pBuilder, CategoryID.CATID_SchematicBuilderPropertyPages);
        }


        public bool CanEditProperties(ISchematicRule pRule)
        {
            return CanEditProperties(pRule, CategoryID.CATID_SchematicRulesPropertyPages);
        }


        /// <summary>
        /// A builder rule is judged by the rule it wraps, checked against the rule property-page
        /// category; a null wrapper gives false.
        /// </summary>
        public bool CanEditProperties(ISchematicBuilderRule pBuilderRule)
        {
            if (pBuilderRule == null)
                return false;

            return CanEditProperties(pBuilderRule.SchematicRule, CategoryID.CATID_SchematicRulesPropertyPages);
        }


        /// <summary>
        /// Builds the same kind of property sheet as EditProperties but only asks CanEdit; there is
        /// no try/catch, so COM errors reach the caller.
        /// </summary>
        private bool CanEditProperties(object editObject, CategoryID categoryID)
        {
            if (editObject == null)
                return false;

            IComPropertySheet pPropSheet = new ComPropertySheetClass();
            UID pCategoryID = new UIDClass();
            pCategoryID.Value = categoryID.GetDescription();
            pPropSheet.AddCategoryID(pCategoryID);

            ISet editObjects = new SetClass();
            editObjects.Add(editObject);
            return pPropSheet.CanEdit(editObjects);
        }


        /// <summary>
        /// The dataset is cast directly to ISchematicDiagramClassContainer, so a non-null dataset
        /// without that interface throws InvalidCastException; a null dataset gives an empty list.
        /// </summary>
        public IList<ISchematicDiagramClass> GetSchematicDiagramClasses(ISchematicDataset schematicDataset)
        {
            if (schematicDataset == null)
                return new List<ISchematicDiagramClass>();

            ISchematicDiagramClassContainer diagramClassContainer = (ISchematicDiagramClassContainer)schematicDataset;
            return GetSchematicDiagramClasses(diagramClassContainer.SchematicDiagramClasses);
        }


        /// <summary>
        /// Resets the enumerator before reading, so an enumerator that was partly consumed
        /// elsewhere is still read from the start; the copy stops at the first null.
        /// </summary>
        public IList<ISchematicDiagramClass> GetSchematicDiagramClasses(IEnumSchematicDiagramClass enumSchematicDiagramClass)
        {
            IList<ISchematicDiagramClass> diagramClasses = new List<ISchematicDiagramClass>();

            if (enumSchematicDiagramClass == null)
                return diagramClasses;

            enumSchematicDiagramClass.Reset();
            ISchematicDiagramClass schematicDiagramClass = enumSchematicDiagramClass.Next();
            while (schematicDiagramClass != null)
            {
                diagramClasses.Add(schematicDiagramClass);
                schematicDiagramClass = enumSchematicDiagramClass.Next();
            }

            return diagramClasses;
        }


        /// <summary>
        /// The element class container cast has the same rule as the diagram class container cast:
        /// a dataset lacking the interface throws.
        /// </summary>
        public IList<ISchematicElementClass> GetSchematicElementClasses(ISchematicDataset schematicDataset)
        {
            if (schematicDataset == null)
                return new List<ISchematicElementClass>();

            ISchematicElementClassContainer elementClassContainer = (ISchematicElementClassContainer)schematicDataset;
            return GetSchematicElementClasses(elementClassContainer.SchematicElementClasses);
        }


        public IList<ISchematicElementClass> GetSchematicElementClasses(IEnumSchematicElementClass enumSchematicElementClass)
        {
            IList<ISchematicElementClass> elementClasses = new List<ISchematicElementClass>();

            if (enumSchematicElementClass == null)
                return elementClasses;

            enumSchematicElementClass.Reset();
            ISchematicElementClass schematicElementClass = enumSchematicElementClass.Next();
            while (schematicElementClass != null)
            {
                elementClasses.Add(schematicElementClass);
                schematicElementClass = enumSchematicElementClass.Next();
            }

            return elementClasses;
        }


        /// <summary>
        /// Same pattern for data sources: a direct container cast, then a full copy of the
        /// enumerator from the start.
        /// </summary>
        public IList<ISchematicDataSource> GetSchematicDataSources(ISchematicDataset schematicDataset)
        {
            if (schematicDataset == null)
                return new List<ISchematicDataSource>();

            ISchematicDataSourceContainer dataSourceContainer = (ISchematicDataSourceContainer)schematicDataset;
            return GetSchematicDataSources(dataSourceContainer.SchematicDataSources);
        }


        public IList<ISchematicDataSource> GetSchematicDataSources(IEnumSchematicDataSource enumDataSource)
        {
            IList<ISchematicDataSource> schematicDataSources = new List<ISchematicDataSource>();

            if (enumDataSource == null)
                return schematicDataSources;

            enumDataSource.Reset();
            ISchematicDataSource schematicDataSource = enumDataSource.Next();
            while (schematicDataSource != null)
            {
                schematicDataSources.Add(schematicDataSource);
                schematicDataSource = enumDataSource.Next();
            }

            return schematicDataSources;
        }


        /// <summary>
        /// A class that is not an ISchematicAttributeContainer, or that has no attribute
        /// enumerator, yields an empty list; only the class's own attributes are read, not those of
        /// Parent classes.
        /// </summary>
        public IList<ISchematicAttribute> GetSchematicAttributes(ISchematicObjectClass objectClass)
        {
            IList<ISchematicAttribute> schematicAttributes = new List<ISchematicAttribute>();

            ISchematicAttributeContainer attributeContainer = objectClass as ISchematicAttributeContainer;

            if (attributeContainer == null)
                return schematicAttributes;

            IEnumSchematicAttribute enumSchematicAttribute = attributeContainer.SchematicAttributes;

            if (enumSchematicAttribute != null)
            {
                enumSchematicAttribute.Reset();
                ISchematicAttribute schematicAttribute = enumSchematicAttribute.Next();
                while (schematicAttribute != null)
                {
                    schematicAttributes.Add(schematicAttribute);
                    schematicAttribute = enumSchematicAttribute.Next();
                }
            }

            return schematicAttributes;
        }


        public IList<ISchematicAttributeFunction> GetAttributeFunctions(ISchematicDataset schematicDataset)
        {
            return GetAttributeFunctions(schematicDataset, null);
        }


        /// <summary>
        /// Gathers function attributes from every diagram class, then from every element class,
        /// keeping each class's attribute order. A null or empty userProgId keeps all of them;
        /// otherwise only those whose UserProgId matches it, ignoring case.
        /// </summary>
        public IList<ISchematicAttributeFunction> GetAttributeFunctions(ISchematicDataset schematicDataset, string userProgId)
        {
            IList<ISchematicAttributeFunction> attributeFunctions = new List<ISchematicAttributeFunction>();

            if (schematicDataset == null)
                return attributeFunctions;

            foreach (ISchematicDiagramClass diagramClass in GetSchematicDiagramClasses(schematicDataset))
            {
                foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(diagramClass))
                {
                    if (schematicAttribute is ISchematicAttributeFunction)
                    {
                        ISchematicAttributeFunction attributeFunction = (ISchematicAttributeFunction)schematicAttribute;
                        if (string.IsNullOrEmpty(userProgId) || userProgId.Equals(attributeFunction.UserProgId, StringComparison.OrdinalIgnoreCase))
                            attributeFunctions.Add(attributeFunction);
                    }
                }
            }

            foreach (ISchematicElementClass elementClass in GetSchematicElementClasses(schematicDataset))
            {
                foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(elementClass))
                {
                    if (schematicAttribute is ISchematicAttributeFunction)
                    {
                        ISchematicAttributeFunction attributeFunction = (ISchematicAttributeFunction)schematicAttribute;
                        if (string.IsNullOrEmpty(userProgId) || userProgId.Equals(attributeFunction.UserProgId, StringComparison.OrdinalIgnoreCase))
                            attributeFunctions.Add(attributeFunction);
                    }
                }
            }

            return attributeFunctions;
        }


        /// <summary>
        /// Returns all registered algorithms ordered by Label, taken from the sorted list's values.
        /// </summary>
        public IList<ISchematicAlgorithm> AllRegisteredAlgorithms()
        {
            IList<ISchematicAlgorithm> schematicAlgorithms = new List<ISchematicAlgorithm>();
            SortedList sortedList = GetSortedAlgorithms();
            foreach (DictionaryEntry entry in sortedList)
            {
                ISchematicAlgorithm schematicAlgorithm = entry.Value as ISchematicAlgorithm;
                schematicAlgorithms.Add(schematicAlgorithm);
            }

            return schematicAlgorithms;
        }


        /// <summary>
        /// SortedList.Add throws ArgumentException when two algorithms report the same Label and
        /// ArgumentNullException for a null Label; nothing here catches either.
        /// </summary>
        private SortedList GetSortedAlgorithms()
        {
            SortedList sortedList = new SortedList();

            foreach (ISchematicAlgorithm schematicAlgorithm in GetCategoryObjects(CategoryID.CATID_SchematicAlgorithms))
            {
                sortedList.Add(schematicAlgorithm.Label, schematicAlgorithm);
            }

            return sortedList;
        }


        /// <summary>
        /// Copies the diagram class's algorithm enumerator from the start; a null diagram class or
        /// enumerator gives an empty list.
        /// </summary>
        public IList<ISchematicAlgorithm> GetAlgorithms(ISchematicDiagramClass diagramClass)
        {
            IList<ISchematicAlgorithm> schematicAlgorithms = new List<ISchematicAlgorithm>();

            if (diagramClass == null)
                return schematicAlgorithms;

            IEnumSchematicAlgorithm enumSchematicAlgorithm = diagramClass.SchematicAlgorithms;
            if (enumSchematicAlgorithm != null)
            {
                enumSchematicAlgorithm.Reset();
                ISchematicAlgorithm schematicAlgorithm = enumSchematicAlgorithm.Next();
                while (schematicAlgorithm != null)
                {
                    schematicAlgorithms.Add(schematicAlgorithm);
                    schematicAlgorithm = enumSchematicAlgorithm.Next();
                }
            }

            return schematicAlgorithms;
        }

        #endregion general        


        #region query parameter functions

        /// <summary>
        /// Builds the names usable as parameters in a class's query. Diagram classes and null get
        /// only the predefined list, which is empty for them. Element classes start with the three
        /// SCH_ diagram names, add the class's query parameters, then the attributes of each
        /// associated diagram class and of every Parent above it, dropping names already present
        /// regardless of case.
        /// </summary>
        public IList<string> GetQueryParameterNames(ISchematicObjectClass objectClass)
        {
            IList<string> parameterNames = GetPredefinedParameterNames(objectClass);

            if (objectClass == null || objectClass is ISchematicDiagramClass)
                return parameterNames;

            IEnumSchematicQueryParameter enumSchematicQueryParameter = objectClass.SchematicQueryParameters;
            if (enumSchematicQueryParameter != null)
            {
                enumSchematicQueryParameter.Reset();
                ISchematicQueryParameter schematicQueryParameter = enumSchematicQueryParameter.Next();
                while (schematicQueryParameter != null)
                {
                    if (OkToAddParameter(schematicQueryParameter.Name, parameterNames, null))
                        parameterNames.Add(schematicQueryParameter.Name);
                    schematicQueryParameter = enumSchematicQueryParameter.Next();
                }
            }

            if (objectClass is ISchematicElementClass)
            {
                ISchematicElementClass elementClass = objectClass as ISchematicElementClass;
                foreach (ISchematicDiagramClass diagramClass in GetSchematicDiagramClasses(elementClass.AssociatedSchematicDiagramClasses))
                {
                    ISchematicDiagramClass tempDiagramClass = diagramClass;
                    // Climbing Parent lets attributes inherited from ancestor diagram classes
                    // serve as parameters too; the walk ends when Parent is null.
                    while (tempDiagramClass != null)
                    {
                        foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(tempDiagramClass))
                        {
                            if (OkToAddParameter(schematicAttribute.Name, parameterNames, null))
                                parameterNames.Add(schematicAttribute.Name);
                        }
                        tempDiagramClass = tempDiagramClass.Parent;
                    }
                }

            }

            return parameterNames;
        }


        /// <summary>
        /// Lists the names an attribute may refer to: predefined names chosen by the attribute's
        /// kind, the attributes of its owning class and every Parent of that class, and, for query
        /// attributes only, the owning class's query parameters. The attribute's own name is always
        /// excluded, and duplicates are dropped ignoring case.
        /// </summary>
        public IList<string> GetQueryParameterNames(ISchematicAttribute attribute)
        {
            IList<string> parameterNames = GetPredefinedParameterNames(attribute);

            if (attribute == null || attribute.SchematicObjectClass == null)
                return parameterNames;

            if (attribute.SchematicObjectClass is ISchematicDiagramClass)
            {
                ISchematicDiagramClass diagramClass = attribute.SchematicObjectClass as ISchematicDiagramClass;
                while (diagramClass != null)
                {
                    foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(diagramClass))
                    {
                        if (OkToAddParameter(schematicAttribute.Name, parameterNames, attribute.Name))
                            parameterNames.Add(schematicAttribute.Name);
                    }
                    diagramClass = diagramClass.Parent;
                }
            }

            if (attribute.SchematicObjectClass is ISchematicElementClass)
            {
                ISchematicElementClass elementClass = attribute.SchematicObjectClass as ISchematicElementClass;
                while (elementClass != null)
                {
                    foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(elementClass))
                    {
                        if (OkToAddParameter(schematicAttribute.Name, parameterNames, attribute.Name))
                            parameterNames.Add(schematicAttribute.Name);
                    }
                    elementClass = elementClass.Parent;
                }
            }

            if (attribute is ISchematicAttributeQuery)
            {
                IEnumSchematicQueryParameter enumSchematicQueryParameter = attribute.SchematicObjectClass.SchematicQueryParameters;
                if (enumSchematicQueryParameter != null)
                {
                    enumSchematicQueryParameter.Reset();
                    ISchematicQueryParameter schematicQueryParameter = enumSchematicQueryParameter.Next();
                    while (schematicQueryParameter != null)
                    {
                        if (OkToAddParameter(schematicQueryParameter.Name, parameterNames, attribute.Name))
                            parameterNames.Add(schematicQueryParameter.Name);
                        schematicQueryParameter = enumSchematicQueryParameter.Next();
                    }
                }
            }

            return parameterNames;
        }


        /// <summary>
        /// Variant for an item not yet created: the item subtype picks the predefined names and
        /// decides whether query parameters are added. With no attribute name to exclude, every
        /// attribute found along the Parent chain is kept unless its name is already listed.
        /// </summary>
        public IList<string> GetQueryParameterNames(ISchematicObjectClass parentObjectClass, ItemSubType itemSubType)
        {
            IList<string> parameterNames = GetPredefinedParameterNames(itemSubType);

            if (parentObjectClass == null)
                return parameterNames;

            if (parentObjectClass is ISchematicDiagramClass)
            {
                ISchematicDiagramClass diagramClass = parentObjectClass as ISchematicDiagramClass;
                while (diagramClass != null)
                {
                    foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(diagramClass))
                    {
                        if (OkToAddParameter(schematicAttribute.Name, parameterNames, null))
                            parameterNames.Add(schematicAttribute.Name);
                    }
                    diagramClass = diagramClass.Parent;
                }
            }

            if (parentObjectClass is ISchematicElementClass)
            {
                ISchematicElementClass elementClass = parentObjectClass as ISchematicElementClass;
                while (elementClass != null)
                {
                    foreach (ISchematicAttribute schematicAttribute in GetSchematicAttributes(elementClass))
                    {
                        if (OkToAddParameter(schematicAttribute.Name, parameterNames, null))
                            parameterNames.Add(schematicAttribute.Name);
                    }
                    elementClass = elementClass.Parent;
                }
            }

            if (itemSubType == ItemSubType.AttributeQuery)
            {
                IEnumSchematicQueryParameter enumSchematicQueryParameter = parentObjectClass.SchematicQueryParameters;
                if (enumSchematicQueryParameter != null)
                {
                    enumSchematicQueryParameter.Reset();
                    ISchematicQueryParameter schematicQueryParameter = enumSchematicQueryParameter.Next();
                    while (schematicQueryParameter != null)
                    {
                        if (OkToAddParameter(schematicQueryParameter.Name, parameterNames, null))
                            parameterNames.Add(schematicQueryParameter.Name);
                        schematicQueryParameter = enumSchematicQueryParameter.Next();
                    }
                }
            }

            return parameterNames;
        }


        /// <summary>
        /// Accepts a name only when it is non-empty, not yet in the list ignoring case, and not
        /// equal to excludeName ignoring case. For example, with the list {"SCH_DiagramID"},
        /// "sch_diagramid" is rejected, and with excludeName "Length", "LENGTH" is rejected even
        /// when the list is empty.
        /// </summary>
        private bool OkToAddParameter(string name, IList<string> parameterNames, string excludeName)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            if (string.IsNullOrEmpty(excludeName))
                return !IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase);
            else
                return !IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase) && !name.Equals(excludeName, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Element classes get the three diagram-level names; diagram classes and other object
        /// classes get none.
        /// </summary>
        public IList<string> GetPredefinedParameterNames(ISchematicObjectClass objectClass)
        {
            IList<string> parameterNames = new List<string>();

            if (objectClass == null)
                return parameterNames;

            if (objectClass is ISchematicElementClass)
            {
                parameterNames.Add("SCH_DiagramID");
                parameterNames.Add("SCH_DiagramName");
                parameterNames.Add("SCH_DiagramTemplateName");
            }

            return parameterNames;
        }


        /// <summary>
        /// An attribute whose CLSID string equals the attribute function class ID gets the function
        /// list, which adds SCH_Object; every other attribute kind gets the formatted list of five
        /// names. The comparison is exact and case-sensitive.
        /// </summary>
        public IList<string> GetPredefinedParameterNames(ISchematicAttribute attribute)
        {
            if (attribute == null || attribute.CLSID == null)
                return new List<string>();

            if (((IUID)attribute.CLSID).Value.ToString() == SchematicAttributeClassID.CLSID_SchematicAttributeFunction.GetDescription())
                return GetPredefinedParameterNames(ItemSubType.AttributeFunction);
            else
                return GetPredefinedParameterNames(ItemSubType.AttributeFormatted);
        }


        /// <summary>
        /// Five names are common to all subtypes; only AttributeFunction adds a sixth, SCH_Object.
        /// </summary>
        public IList<string> GetPredefinedParameterNames(ItemSubType itemSubType)
        {
            IList<string> parameterNames = new List<string>();

            parameterNames.Add("SCH_DiagramID");
            parameterNames.Add("SCH_DiagramName");
            parameterNames.Add("SCH_DiagramTemplateName");
            parameterNames.Add("SCH_ObjectName");
            parameterNames.Add("SCH_TypeName");

            if (itemSubType == ItemSubType.AttributeFunction)
                parameterNames.Add("SCH_Object");

            return parameterNames;
        }

        #endregion query parameter functions


        #region external reference functions

        /// <summary>
        /// Collects distinct references: first each non-empty UserProgId of the dataset's attribute
        /// functions, then the entries of the tab-separated ExternalReferences setting. Duplicates
        /// are dropped ignoring case, and empty entries from adjacent or trailing tabs are skipped.
        /// For example, the setting "A\t\ta" with no functions gives {"A"}.
        /// </summary>
        public IList<string> GetExternalReferences(ISchematicDataset schematicDataset)
        {
            IList<string> externalReferences = new List<string>();
            if (schematicDataset == null)
                return externalReferences;

            foreach (ISchematicAttributeFunction attributeFunction in GetAttributeFunctions(schematicDataset))
            {
                if (!string.IsNullOrEmpty(attributeFunction.UserProgId) && !IsNameInList(attributeFunction.UserProgId, externalReferences, StringComparison.OrdinalIgnoreCase))
                    externalReferences.Add(attributeFunction.UserProgId);
            }

            // add references in the settings
            string externalReferencesSetting = Properties.Settings.Default.ExternalReferences;
            if (!string.IsNullOrEmpty(externalReferencesSetting))
            {
                foreach (string reference in externalReferencesSetting.Split('\t'))
                {
                    if (!string.IsNullOrEmpty(reference) && !IsNameInList(reference, externalReferences, StringComparison.OrdinalIgnoreCase))
                        externalReferences.Add(reference);
                }
            }

            return externalReferences;
        }

        #endregion external reference functions


        /// <summary>
        /// Counts only the class's own attributes, as GetSchematicAttributes does, and 0 for null.
        /// </summary>
        public int GetAttributeCount(ISchematicObjectClass objectClass)
        {
            if (objectClass == null)
                return 0;

            return GetSchematicAttributes(objectClass).Count;
        }


        #region server properties token

        /// <summary>
        /// Builds a server token only when both SERVER and INSTANCE are non-empty in the
        /// workspace's connection properties; DATABASE is optional and picks the template used. Any
        /// exception while reading ConnectionProperties is swallowed and gives an empty string.
        /// </summary>
        public string GetServerPropertiesToken(ISchematicConnection schematicConnection)
        {
            if (schematicConnection == null)
                return string.Empty;

            IWorkspaceName workspaceName = GetWorkspaceName(schematicConnection);
            if (workspaceName == null)
                return string.Empty;

            IPropertySet connectionProperties = null;
            try
            {
                connectionProperties = workspaceName.ConnectionProperties;
            }
            catch
            {
            }

            if (connectionProperties == null)
                return string.Empty;

            string servername = GetProperty(connectionProperties, "SERVER");
            string instancename = GetProperty(connectionProperties, "INSTANCE");
            string databasename = GetProperty(connectionProperties, "DATABASE");
            if (!string.IsNullOrEmpty(servername) && !string.IsNullOrEmpty(instancename))
                return FormatServerPropertiesToken(servername, instancename, databasename);

            return string.Empty;
        }


        /// <summary>
        /// A geodatabase connection's own WorkspaceName is preferred; otherwise the connection's
        /// object is used as a workspace and its FullName is taken when it is an IWorkspaceName.
        /// Anything else gives null.
        /// </summary>
        public IWorkspaceName GetWorkspaceName(ISchematicConnection schematicConnection)
        {
            if (schematicConnection == null)
                return null;

            ISchematicGDBConnection gdbConnection = schematicConnection as ISchematicGDBConnection;
            if (gdbConnection != null && gdbConnection.WorkspaceName != null)
                return gdbConnection.WorkspaceName;

            IWorkspace workspace = schematicConnection.Object as IWorkspace;
            if (workspace != null)
            {
                IDataset dataset = workspace as IDataset;
                if (dataset != null)
                    return dataset.FullName as IWorkspaceName;
            }

            return null;
        }


        /// <summary>
        /// Turns any failure into an empty string, including a missing property and a null value
        /// whose ToString throws NullReferenceException.
        /// </summary>
        public string GetProperty(IPropertySet propertySet, string property)
        {
            if (propertySet == null || string.IsNullOrEmpty(property))
                return string.Empty;

            try
            {
                return propertySet.GetProperty(property).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }


        public string GetProperty(ISchematicDataSource dataSource, string property)
        {
            if (dataSource != null)
                return GetProperty(dataSource.SchematicConnection, property);

            return string.Empty;
        }


        /// <summary>
        /// Unlike GetServerPropertiesToken, reading ConnectionProperties here is not wrapped in a
        /// try, so an exception from that property reaches the caller.
        /// </summary>
        public string GetProperty(ISchematicConnection schematicConnection, string property)
        {
            if (string.IsNullOrEmpty(property))
                return string.Empty;

            IWorkspaceName workspaceName = GetWorkspaceName(schematicConnection);
            if (workspaceName == null)
                return string.Empty;

            return GetProperty(workspaceName.ConnectionProperties, property);
        }


        public string FormatServerPropertiesToken(string serverName, string instanceName)
        {
            return FormatServerPropertiesToken(serverName, instanceName, null);
        }


        /// <summary>
        /// Null parts become empty and all parts are trimmed before formatting; a database name
        /// that is blank after trimming selects the two-value template. For example, ("srv ", "
        /// inst", "  ") formats ServerPropertiesToken_NoDatabase with "srv" and "inst".
        /// </summary>
        public string FormatServerPropertiesToken(string serverName, string instanceName, string databaseName)
        {
            if (_resUtils == null) _resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);

            string serverPropertiesToken = string.Empty;

            if (serverName == null)
                serverName = string.Empty;
            if (instanceName == null)
                instanceName = string.Empty;
            if (databaseName == null)
                databaseName = string.Empty;

            serverName = serverName.Trim();
            instanceName = instanceName.Trim();
            databaseName = databaseName.Trim();

            if (string.IsNullOrEmpty(databaseName))
            {
                serverPropertiesToken = _resUtils.ReplaceMacros(Properties.Resources.ServerPropertiesToken_NoDatabase, serverName, instanceName);
            }
            else
            {
                serverPropertiesToken = _resUtils.ReplaceMacros(Properties.Resources.ServerPropertiesToken, serverName, instanceName, databaseName);
            }

            return serverPropertiesToken;
        }


        /// <summary>
        /// Splits a token built by FormatServerPropertiesToken back into its parts. The separator
        /// is the first character of the three-value template formatted with empty values and
        /// trimmed. Two parts give server and instance with an empty database; three give all
        /// three; any other count returns false with all outputs empty. A null token throws
        /// NullReferenceException.
        /// </summary>
        public bool ParseServerPropertiesToken(string serverPropertiesToken, out string serverName, out string instanceName, out string databaseName)
        {
            if (_resUtils == null) _resUtils = new ResourceUtilities(Properties.Resources.ResourceManager);

            // get the split character from the resource string
            string splitToken = _resUtils.ReplaceMacros(Properties.Resources.ServerPropertiesToken, string.Empty, string.Empty, string.Empty);
            splitToken = splitToken.Trim();
            // Only one separator character is kept; if the trimmed template were empty, the empty
            // separator array would make Split break on white space instead.
            if (splitToken.Length > 1)
                splitToken = splitToken.Substring(0, 1);

            string[] tokens = serverPropertiesToken.Split(splitToken.ToCharArray());

            // GetUpperBound is the last index, so 1 means two parts and 2 means three; for
            // example, a token with one separator splits into two parts and takes the first case.
            switch (tokens.GetUpperBound(0))
            {
                case 1:
                    serverName = tokens[0].Trim();
                    instanceName = tokens[1].Trim();
                    databaseName = string.Empty;
                    return true;
                case 2:
                    serverName = tokens[0].Trim();
                    instanceName = tokens[1].Trim();
                    databaseName = tokens[2].Trim();
                    return true;
                default:
                    serverName = string.Empty;
                    instanceName = string.Empty;
                    databaseName = string.Empty;
                    return false;
            }
        }

        #endregion server properties token


        #region listview and treeview functions

        /// <summary>
        /// Returns the first entry of SelectedItems, so with several items selected the others are
        /// ignored; null when nothing is selected.
        /// </summary>
        public ListViewItem GetSelectedItem(ListView listView)
        {
            if (listView == null || listView.SelectedItems == null || listView.SelectedItems.Count == 0)
                return null;

            return listView.SelectedItems[0];
        }


        /// <summary>
        /// Linear scan with the given comparison; a null or empty name is never found, even in a
        /// list that contains an empty string.
        /// </summary>
        public bool IsNameInList(string name, IList<string> nameList, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(name) || nameList == null)
                return false;

            foreach (string nameInList in nameList)
            {
                if (name.Equals(nameInList, comparisonType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks against the class's PredefinedAttributeNames, a list separate from the SCH_
        /// parameter names used by the IsPredefinedParameterName overloads.
        /// </summary>
        public bool IsPredefinedAttributeName(string name, ISchematicObjectClass objectClass)
        {
            if (string.IsNullOrEmpty(name) || objectClass == null)
                return false;

            IList<string> parameterNames = objectClass.PredefinedAttributeNames;
            return IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase);
        }


        public bool IsPredefinedParameterName(string name, ISchematicAttribute attribute)
        {
            if (string.IsNullOrEmpty(name) || attribute == null)
                return false;

            IList<string> parameterNames = GetPredefinedParameterNames(attribute);
            return IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase);
        }


        public bool IsPredefinedParameterName(string name, ISchematicObjectClass objectClass)
        {
            if (string.IsNullOrEmpty(name) || objectClass == null)
                return false;

            IList<string> parameterNames = GetPredefinedParameterNames(objectClass);
            return IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase);
        }


        public bool IsPredefinedParameterName(string name, ItemSubType itemSubType)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            IList<string> parameterNames = GetPredefinedParameterNames(itemSubType);
            return IsNameInList(name, parameterNames, StringComparison.OrdinalIgnoreCase);
        }
        #endregion listview and treeview functions


        #region persistence helpers

        /// <summary>
        /// Treats a class as new when it does not expose IClass; the overloads for diagram and
        /// element classes apply the same test.
        /// </summary>
        public bool IsNewClass(ISchematicObjectClass objectClass)
        {
            return objectClass as IClass == null;
        }


        public bool IsNewClass(ISchematicDiagramClass diagramClass)
        {
            return diagramClass as IClass == null;
        }


        public bool IsNewClass(ISchematicElementClass elementClass)
        {
            return elementClass as IClass == null;
        }

        #endregion persistence helpers


        #region tree view helpers

        public TreeNode FindTreeNode(TreeNodeCollection treeNodes, string searchName)
        {
            return FindTreeNode(treeNodes, searchName, false);
        }


        /// <summary>
        /// Compares node Text ignoring case. With searchAllChildren the search is depth-first, each
        /// node is tested before its children, and a node's whole subtree is searched before its
        /// next sibling; the first match in that order wins.
        /// </summary>
        public TreeNode FindTreeNode(TreeNodeCollection treeNodes, string searchName, bool searchAllChildren)
        {
            if (treeNodes == null || string.IsNullOrEmpty(searchName))
                return null;

            foreach (TreeNode treeNode in treeNodes)
            {
                if (treeNode.Text.Equals(searchName, StringComparison.OrdinalIgnoreCase))
                    return treeNode;

                if (searchAllChildren && treeNode.Nodes.Count > 0)
                {
                    TreeNode childTreeNode = FindTreeNode(treeNode.Nodes, searchName, searchAllChildren);
                    if (childTreeNode != null)
                        return childTreeNode;
                }
            }

            return null;
        }

        #endregion tree view helpers


        #region listview helpers

        /// <summary>
        /// Matches on the group's Name, not its Header text, ignoring case; the first matching
        /// group in collection order is returned.
        /// </summary>
        public ListViewGroup FindListViewGroup(ListView listView, string searchName)
        {
            if (listView == null || listView.Groups == null || string.IsNullOrEmpty(searchName))
                return null;

            foreach (ListViewGroup group in listView.Groups)
            {
                if (group.Name.Equals(searchName, StringComparison.OrdinalIgnoreCase))
                    return group;
            }

            return null;
        }
        #endregion listview helpers

        /// <summary>
        /// Uses StringComparison.CurrentCulture, so this overload is case-sensitive, unlike the
        /// tree and group searches.
        /// </summary>
        public ListViewItem FindItemWithText(ListView listView, string searchText)
        {
            return FindItemWithText(listView, searchText, StringComparison.CurrentCulture);
        }


        /// <summary>
        /// Returns the first item whose Text equals searchText under the given comparison, scanning
        /// Items in order; only the item text is compared, not subitems.
        /// </summary>
        public ListViewItem FindItemWithText(ListView listView, string searchText, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(searchText) || listView == null || listView.Items.Count == 0)
                return null;

            foreach (ListViewItem item in listView.Items)
            {
                if (searchText.Equals(item.Text, comparisonType))
                    return item;
            }

            return null;
        }

    }
}
