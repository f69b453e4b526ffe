// Stand-in for the GIS host's schematic object library (namespace ESRI.ArcGIS.Schematic):
// only the types and members the editor calls.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Schematic
{
  #region enums

  // Two spellings are used by the editor; each pair has the same value.
  public enum esriSchematicElementType
  {
    esriSchematicNodeType = 0,
    esriSchematicLinkType = 1,
    esriSchematicDrawingType = 2,
    esriSchematicNodeOnLinkType = 3,
    esriSchematicSubLinkType = 4,
    esriSchematicLinkPointType = 5,
    esriSchematicElementTypeNode = 0,
    esriSchematicElementTypeLink = 1,
    esriSchematicElementTypeDrawing = 2,
    esriSchematicElementTypeNodeOnLink = 3,
    esriSchematicElementTypeSubLink = 4,
  }

  public enum esriSchematicExternalQueryEvaluationMode
  {
    esriSchematicExternalQueryEvaluationModeNoQuery = 0,
    esriSchematicExternalQueryEvaluationModeBuild = 1,
    esriSchematicExternalQueryEvaluationModeLoad = 2,
    esriSchematicClassicNoHistorySupport = 3,
    esriSchematicExternalQueryEvaluationModeNone = 0,
    esriSchematicExternalQueryEvaluationModeRequery = 1,
  }

  public enum esriSchematicAttributeEvaluationMode
  {
    esriAttributeEvaluationOnTheFly = 0,
    esriAttributeEvaluationOnBuild = 1,
    esriAttributeEvaluationOnLoad = 2,
    esriAttributeEvaluationOnDraw = 3,
  }

  public enum esriSchematicAttributeStorageMode
  {
    esriAttributeStorageNone = 0,
    esriAttributeStorageAsField = 1,
    esriAttributeStorageAsPropertySetProperty = 2,
  }

  public enum esriSchematicAttributeGeometryType
  {
    esriSAGeometryX = 0,
    esriSAGeometryY = 1,
    esriSAGeometryVertices = 2,
  }

  public enum esriSchematicConnectionState
  {
    esriSchematicConnectionStateUnknown = 0,
    esriSchematicConnectionStateOpen = 1,
    esriSchematicConnectionStateClosed = 2,
    esriSchematicConnectionStateInvalid = 3,
  }

  #endregion

  #region enumerators

  public interface IEnumSchematicDiagramClass { int Count { get; } void Reset(); ISchematicDiagramClass Next(); }
  public interface IEnumSchematicElementClass { int Count { get; } void Reset(); ISchematicElementClass Next(); }
  public interface IEnumSchematicObjectClass { int Count { get; } void Reset(); ISchematicObjectClass Next(); }
  public interface IEnumSchematicAttribute { int Count { get; } void Reset(); ISchematicAttribute Next(); }
  public interface IEnumSchematicDataSource { int Count { get; } void Reset(); ISchematicDataSource Next(); }
  public interface IEnumSchematicDiagram { int Count { get; } void Reset(); ISchematicDiagram Next(); }
  public interface IEnumSchematicBuilderRule { int Count { get; } void Reset(); ISchematicBuilderRule Next(); }
  public interface IEnumSchematicQueryParameter { int Count { get; } void Reset(); ISchematicQueryParameter Next(); void Add(ISchematicQueryParameter item); }
  public interface IEnumSchematicAlgorithm { int Count { get; } void Reset(); ISchematicAlgorithm Next(); void Add(ISchematicAlgorithm item); }

  #endregion

  #region dataset

  public delegate void ISchematicDatasetEvents_OnChangeDatasetEventHandler(ISchematicDataset SchematicDataset);

  // The dataset's change event: raised on each change made through the stand-in.
  public interface ISchematicDatasetEvents_Event
  {
    event ISchematicDatasetEvents_OnChangeDatasetEventHandler OnChangeDataset;
  }

  public interface ISchematicWorkspace
  {
    IWorkspace Workspace { get; }
  }

  public interface ISchematicDataset
  {
    string Name { get; }
    ISchematicDiagramClass CreateSchematicDiagramClass(string Name);
    ISchematicElementClass CreateSchematicElementClass(string Name, esriSchematicElementType Type);
    ISchematicDataSource DefaultSchematicDataSource { get; }
    bool HasChanged { get; set; }
    void Save(esriArcGISVersion Version, bool DeleteTables);
    ISchematicWorkspace SchematicWorkspace { get; }
  }

  public interface ISchematicDatasetLock
  {
    string CurrentLock { get; set; }
  }

  public interface ISchematicDatabaseRelease
  {
    int MajorVersion { get; }
    int MinorVersion { get; }
    bool CurrentRelease { get; }
  }

  public interface ISchematicDatasetDesign
  {
    IEnumSchematicDataSource FindUnusedDataSources(ITrackCancel TrackCancel);
  }

  public interface ISchematicDatasetImport
  {
    void ImportObjectClass(IObjectClass ObjectClass, ISchematicDiagramClass DiagramClass, bool CreateAttributes, esriSchematicElementType Type);
  }

  public interface ISchematicDiagramClassContainer
  {
    IEnumSchematicDiagramClass SchematicDiagramClasses { get; }
    ISchematicDiagramClass GetSchematicDiagramClass(string Name);
  }

  public interface ISchematicElementClassContainer
  {
    IEnumSchematicElementClass SchematicElementClasses { get; }
    ISchematicElementClass GetSchematicElementClass(string Name);
  }

  public interface ISchematicDataSourceContainer
  {
    IEnumSchematicDataSource SchematicDataSources { get; }
    ISchematicDataSource GetSchematicDataSource(string Name);
  }

  #endregion

  #region object classes

  public interface ISchematicObjectClass
  {
    string Name { get; set; }
    ISchematicDataset SchematicDataset { get; }
    ISchematicAttribute CreateSchematicAttribute(string Name, UID CLSID);
    esriSchematicExternalQueryEvaluationMode ExternalQueryEvaluationMode { get; set; }
    string QueryString { get; set; }
    ISchematicDataSource SchematicDataSource { get; set; }
    IEnumSchematicQueryParameter SchematicQueryParameters { get; set; }
    object IdentifierFieldNames { get; set; }
    string[] PredefinedAttributeNames { get; }
    void Delete(bool WithChildren);
  }

  public interface ISchematicObjectClassContainer
  {
    IEnumSchematicObjectClass SchematicObjectClasses { get; }
  }

  public interface ISchematicDiagramClass : ISchematicObjectClass
  {
    new string Name { get; set; }
    ISchematicDiagramClass Parent { get; set; }
    bool AlwaysLoadDiagrams { get; set; }
    void AssociateSchematicElementClass(ISchematicElementClass ElementClass);
    void DissociateSchematicElementClass(ISchematicElementClass ElementClass);
    IEnumSchematicElementClass AssociatedSchematicElementClasses { get; }
    ISchematicElementClass DefaultSchematicNodeClass { get; set; }
    ISchematicAlgorithm SchematicAlgorithm { get; set; }
    IEnumSchematicAlgorithm SchematicAlgorithms { get; set; }
    ISchematicBuilder SchematicBuilder { get; set; }
    ISchematicLayer SchematicLayerTemplate { get; set; }
  }

  public interface ISchematicElementClass : ISchematicObjectClass
  {
    new string Name { get; set; }
    ISchematicElementClass Parent { get; set; }
    esriSchematicElementType SchematicElementType { get; }
    esriGeometryType GeometryType { get; }
    IField ShapeField { get; set; }
    ISchematicDataSource AssociatedObjectClassDataSource { get; }
    int AssociatedObjectClassID { get; }
    void AlterAssociatedObjectClass(ISchematicDataSource DataSource, int ObjectClassID);
    IEnumSchematicDiagramClass AssociatedSchematicDiagramClasses { get; }
  }

  public interface ISchematicDiagramClassName { }

  #endregion

  #region attributes

  public interface ISchematicAttribute
  {
    string Name { get; set; }
    UID CLSID { get; }
    void Delete();
    ISchematicObjectClass SchematicObjectClass { get; }
  }

  public interface ISchematicAttributeContainer
  {
    IEnumSchematicAttribute SchematicAttributes { get; }
    ISchematicAttribute GetSchematicAttribute(string Name, bool Recursive);
  }

  public interface ISchematicAttributeDesign
  {
    void AlterSchematicAttributeCLSID(string Name, UID CLSID);
  }

  public interface ISchematicAttributeManagement
  {
    esriSchematicAttributeStorageMode StorageMode { get; set; }
    esriSchematicAttributeEvaluationMode EvaluationMode { get; set; }
    bool IsPredefined { get; }
  }

  public interface ISchematicAttributeAssociatedField
  {
    string AssociatedFieldName { get; set; }
    ISchematicObjectClass SchematicObjectClass { get; }
  }

  public interface ISchematicAttributeConstant { object ConstantValue { get; set; } }
  public interface ISchematicAttributeField { object FieldNames { get; set; } }
  public interface ISchematicAttributeFormatted { string Format { get; set; } object ParameterNames { get; set; } }
  public interface ISchematicAttributeFunction { string UserProgId { get; set; } string FunctionName { get; set; } object ParameterNames { get; set; } }
  public interface ISchematicAttributeGeometry { esriSchematicAttributeGeometryType AttributeGeometryType { get; set; } string FieldName { get; set; } }
  public interface ISchematicAttributeProperty { string Name { get; } string PropertyName { get; set; } string FieldName { get; set; } }
  public interface ISchematicAttributeScript { string Script { get; set; } object ParameterNames { get; set; } }
  public interface ISchematicAttributeDynamic { }
  public interface ISchematicAttributeStatic { }

  public interface ISchematicAttributeQuery : ISchematicAttribute
  {
    string QueryString { get; set; }
    ISchematicDataSource SchematicDataSource { get; set; }
    IEnumSchematicQueryParameter SchematicQueryParameters { get; set; }
    string FieldName { get; set; }
    bool UseAssociatedFeatureDataSource { get; set; }
  }

  #endregion

  #region data sources, recordsets, query parameters

  public interface ISchematicDataSource
  {
    string Name { get; }
    int ID { get; }
    object Object { get; }
    ISchematicConnection SchematicConnection { get; }
    void Delete();
  }

  public interface ISchematicConnection
  {
    esriSchematicConnectionState State { get; }
    void Open();
    string Description { get; }
    object Object { get; }
  }

  public interface ISchematicGDBConnection
  {
    IWorkspaceName WorkspaceName { get; }
  }

  public interface ISchematicDataSourceDesign
  {
    ISchematicRecordset CreateSchematicRecordsetFromQuery(string Query);
    ISchematicRecordset CreateSchematicRecordsetFromTable(string TableName);
    IEnumSchematicDiagram FindRelatedDiagrams();
    bool IsUnused();
    object get_TableNames(bool SystemTables);
  }

  public interface ISchematicDataSourceManager
  {
    void ReplaceDataSource(string OldName, string NewName, ITrackCancel TrackCancel);
  }

  public interface ISchematicRecordset
  {
    void MoveFirst();
    void MoveNext();
    bool IsEOF { get; }
    object get_RecordValue(string Name);
  }

  public interface ISchematicRecordsetDesign
  {
    IFields Fields { get; }
    string QueryString { get; }
    IEnumSchematicQueryParameter SchematicQueryParameters { get; }
    void Alter(string Query, IEnumSchematicQueryParameter Parameters);
    void SetParameterValues(ref object[] Values);
  }

  public interface ISchematicQueryParameter
  {
    string Name { get; set; }
    bool Textual { get; set; }
  }

  public class SchematicQueryParameterClass : ISchematicQueryParameter
  {
    public string Name { get; set; }
    public bool Textual { get; set; }
  }

  public class EnumSchematicQueryParameterClass : IEnumSchematicQueryParameter
  {
    private readonly List<ISchematicQueryParameter> _items = new List<ISchematicQueryParameter>();
    private int _next;
    public int Count { get { return _items.Count; } }
    public void Reset() { _next = 0; }
    public ISchematicQueryParameter Next() { return (_next < _items.Count) ? _items[_next++] : null; }
    public void Add(ISchematicQueryParameter item) { _items.Add(item); }
  }

  #endregion

  #region builders, rules, algorithms, layers, diagrams

  public interface ISchematicBuilder { }

  public interface ISchematicBuilderDescription
  {
    string Name { get; }
    UID ClassID { get; }
  }

  public interface ISchematicBuilderProps { }

  public interface ISchematicBuilderRule
  {
    ISchematicRule SchematicRule { get; set; }
    bool IsActive { get; set; }
    int OrderNumber { get; }
    void Delete();
  }

  public interface ISchematicBuilderRuleContainer
  {
    IEnumSchematicBuilderRule OrderedSchematicBuilderRules { get; }
  }

  public interface ISchematicBuilderRuleContainerEdit
  {
    ISchematicBuilderRule AddSchematicBuilderRule();
    ISchematicBuilderRule InsertSchematicBuilderRule(int Index);
    void MoveSchematicBuilderRule(ISchematicBuilderRule Rule, int Index);
  }

  public interface ISchematicRule
  {
    string Name { get; }
    string Description { get; }
    UID ClassID { get; }
  }

  public interface ISchematicRuleDesign
  {
    ISchematicDiagramClass SchematicDiagramClass { set; }
    void Detach();
  }

  public interface ISchematicRuleFilter
  {
    bool CanApply(ISchematicBuilder Builder);
  }

  public interface ISchematicAlgorithm
  {
    string Label { get; }
    bool Available { get; set; }
    bool Overridable { get; set; }
    ISchematicDiagramClassName SchematicDiagramClassName { set; }
  }

  public class EnumSchematicAlgorithmClass : IEnumSchematicAlgorithm
  {
    private readonly List<ISchematicAlgorithm> _items = new List<ISchematicAlgorithm>();
    private int _next;
    public int Count { get { return _items.Count; } }
    public void Reset() { _next = 0; }
    public ISchematicAlgorithm Next() { return (_next < _items.Count) ? _items[_next++] : null; }
    public void Add(ISchematicAlgorithm item) { _items.Add(item); }
  }

  public interface ISchematicLayer { }

  public interface ISchematicDiagramClassLayer
  {
    ISchematicLayer CloneAsTemplate { get; }
  }

  public interface ISchematicDiagram
  {
    string Name { get; }
    ISchematicDiagramClass SchematicDiagramClass { get; }
    DateTime CreationDate { get; }
    DateTime LastUpdateDate { get; }
    DateTime LastModificationDate { get; }
    string Creator { get; }
    string UpdatedBy { get; }
    string ModifiedBy { get; }
  }

  #endregion

  #region implementation

  // Registers the classes created by class id: attribute kinds and builders.
  public static class SchematicClasses
  {
    internal static void RegisterClasses()
    {
    }
  }

  // A schematic dataset: the file "<Name>.schematic.xml" in a *.gdb folder.
  public class SchematicDatasetClass
  {
    public const string FileExtension = ".schematic.xml";

    public static string NameFromPath(string path)
    {
      string fileName = System.IO.Path.GetFileName(path);
      return fileName.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase) ? fileName.Substring(0, fileName.Length - FileExtension.Length) : fileName;
    }

    public static string FullNameFromPath(string path)
    {
      return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), NameFromPath(path));
    }

    // The dataset file a path names (with or without the extension); null when there is none.
    public static string FindFile(string path)
    {
      return null;
    }

    public static SchematicDatasetClass Open(string path)
    {
      throw new NotImplementedException();
    }
  }

  #endregion
}
