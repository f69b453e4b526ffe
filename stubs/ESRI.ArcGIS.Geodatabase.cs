// Stand-in for the GIS host's geodatabase library (namespace ESRI.ArcGIS.Geodatabase):
// only the types and members the editor calls. A geodatabase is a folder named *.gdb.
using System;
using System.Collections.Generic;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
  public enum esriDatasetType
  {
    esriDTAny = 1,
    esriDTContainer = 2,
    esriDTGeo = 3,
    esriDTFeatureDataset = 4,
    esriDTFeatureClass = 5,
    esriDTGeometricNetwork = 6,
    esriDTTable = 10,
    esriDTSchematicDataset = 26,
  }

  public enum esriFeatureType
  {
    esriFTSimple = 1,
    esriFTAnnotation = 11,
    esriFTCoverageAnnotation = 9,
    esriFTDimension = 13,
    esriFTRasterCatalogItem = 14,
  }

  public enum esriFieldType
  {
    esriFieldTypeSmallInteger = 0,
    esriFieldTypeInteger = 1,
    esriFieldTypeSingle = 2,
    esriFieldTypeDouble = 3,
    esriFieldTypeString = 4,
    esriFieldTypeDate = 5,
    esriFieldTypeOID = 6,
    esriFieldTypeGeometry = 7,
    esriFieldTypeBlob = 8,
    esriFieldTypeRaster = 9,
    esriFieldTypeGUID = 10,
    esriFieldTypeGlobalID = 11,
    esriFieldTypeXML = 12,
  }

  public enum esriWorkspaceType
  {
    esriFileSystemWorkspace = 0,
    esriLocalDatabaseWorkspace = 1,
    esriRemoteDatabaseWorkspace = 2,
  }

  public enum esriWorkspacePropertyGroupType
  {
    esriWorkspacePropertyGroup = 0,
  }

  public enum esriWorkspaceProperty
  {
    esriWorkspacePropHighPrecision = 8,
  }

  public interface IWorkspace
  {
    esriWorkspaceType Type { get; }
    IPropertySet ConnectionProperties { get; }
    string PathName { get; }
    IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType);
    IEnumDataset get_Datasets(esriDatasetType DatasetType);
  }

  public interface ISQLSyntax
  {
    void ParseTableName(string FullName, out string DbName, out string OwnerName, out string TableName);
  }

  public interface IVersionedWorkspace { }

  public interface IWorkspaceProperty
  {
    object PropertyValue { get; }
  }

  public interface IWorkspaceProperties
  {
    IWorkspaceProperty get_Property(esriWorkspacePropertyGroupType PropertyGroup, int PropertyType);
  }

  public interface IWorkspaceName
  {
    IPropertySet ConnectionProperties { get; }
    string PathName { get; }
  }

  public interface IDataset
  {
    string Name { get; }
    IName FullName { get; }
    esriDatasetType Type { get; }
  }

  public interface IDatasetName
  {
    string Name { get; }
    esriDatasetType Type { get; }
  }

  public interface IObjectClassName
  {
    int ObjectClassID { get; }
  }

  public interface IFeatureClassName
  {
    esriFeatureType FeatureType { get; }
    esriGeometryType ShapeType { get; }
  }

  public interface IFeatureDatasetName
  {
    IEnumDatasetName FeatureClassNames { get; }
  }

  public interface IEnumDataset { void Reset(); IDataset Next(); }
  public interface IEnumDatasetName { void Reset(); IDatasetName Next(); }

  public interface IClass
  {
    IFields Fields { get; }
  }

  public interface IObjectClass : IClass
  {
    string AliasName { get; }
    int ObjectClassID { get; }
  }

  public interface ITable : IClass
  {
    int RowCount(IQueryFilter QueryFilter);
  }

  public interface IQueryFilter { }

  public interface IFeatureClass : IObjectClass
  {
    esriGeometryType ShapeType { get; }
    esriFeatureType FeatureType { get; }
    string ShapeFieldName { get; }
    int FindField(string Name);
  }

  public interface IFeatureClassContainer
  {
    int ClassCount { get; }
    IFeatureClass get_Class(int Index);
  }

  public interface IFeatureDataset
  {
    IEnumDataset Subsets { get; }
  }

  public interface IFields
  {
    int FieldCount { get; }
    IField get_Field(int Index);
  }

  public interface IField
  {
    string Name { get; }
    esriFieldType Type { get; }
    bool IsNullable { get; }
    IGeometryDef GeometryDef { get; }
  }

  public interface IFieldEdit : IField
  {
    string Name_2 { set; }
    esriFieldType Type_2 { set; }
    bool IsNullable_2 { set; }
    IGeometryDef GeometryDef_2 { set; }
  }

  public class FieldClass : IFieldEdit
  {
    public string Name { get; private set; }
    public esriFieldType Type { get; private set; }
    public bool IsNullable { get; private set; }
    public IGeometryDef GeometryDef { get; private set; }
    public string Name_2 { set { Name = value; } }
    public esriFieldType Type_2 { set { Type = value; } }
    public bool IsNullable_2 { set { IsNullable = value; } }
    public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }
  }

  public interface IGeometryDef
  {
    esriGeometryType GeometryType { get; }
    bool HasZ { get; }
    bool HasM { get; }
    ISpatialReference SpatialReference { get; }
  }

  public interface IGeometryDefEdit
  {
    esriGeometryType GeometryType { set; }
    bool HasZ { set; }
    bool HasM { set; }
    ISpatialReference SpatialReference { set; }
  }

  public class GeometryDefClass : IGeometryDef, IGeometryDefEdit
  {
    public esriGeometryType GeometryType { get; private set; }
    public bool HasZ { get; private set; }
    public bool HasM { get; private set; }
    public ISpatialReference SpatialReference { get; private set; }
    esriGeometryType IGeometryDefEdit.GeometryType { set { GeometryType = value; } }
    bool IGeometryDefEdit.HasZ { set { HasZ = value; } }
    bool IGeometryDefEdit.HasM { set { HasM = value; } }
    ISpatialReference IGeometryDefEdit.SpatialReference { set { SpatialReference = value; } }
  }

  public interface IFieldChecker
  {
    IWorkspace ValidateWorkspace { get; set; }
    int ValidateTableName(string TableName, out string FixedName);
  }

  // Table names: letters, digits and '_' only; a name may not start with a digit.
  public class FieldChecker : IFieldChecker
  {
    public IWorkspace ValidateWorkspace { get; set; }

    public int ValidateTableName(string TableName, out string FixedName)
    {
      StringBuilder sb = new StringBuilder();
      foreach (char c in TableName ?? string.Empty)
        sb.Append((char.IsLetterOrDigit(c) || c == '_') ? c : '_');
      if (sb.Length > 0 && char.IsDigit(sb[0]))
        sb.Insert(0, 'T');
      FixedName = sb.ToString();
      return (FixedName == TableName) ? 0 : 1;
    }
  }

  public class FieldCheckerClass : FieldChecker { }
}

namespace ESRI.ArcGIS.Geodatabase
{
  using System.IO;

  public class EnumDatasetNameClass : IEnumDatasetName
  {
    private readonly List<IDatasetName> _items;
    private int _next;
    public EnumDatasetNameClass(IEnumerable<IDatasetName> items) { _items = new List<IDatasetName>(items); }
    public void Reset() { _next = 0; }
    public IDatasetName Next() { return (_next < _items.Count) ? _items[_next++] : null; }
  }

  public class EnumDatasetClass : IEnumDataset
  {
    private readonly List<IDataset> _items;
    private int _next;
    public EnumDatasetClass(IEnumerable<IDataset> items) { _items = new List<IDataset>(items); }
    public void Reset() { _next = 0; }
    public IDataset Next() { return (_next < _items.Count) ? _items[_next++] : null; }
  }

  // A file geodatabase: a folder whose name ends in .gdb. Its connection property DATABASE
  // is the folder. The tables and feature classes it lists are the resolvers' answers.
  public class FileGdbWorkspace : IWorkspace, IDataset, ISQLSyntax, IWorkspaceProperties
  {
    // Other parts of the stand-in add what a folder holds: (workspace, type) -> names / datasets.
    public static readonly List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>>> DatasetNameSources = new List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>>>();
    public static readonly List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDataset>>> DatasetSources = new List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDataset>>>();

    public FileGdbWorkspace(string path) { PathName = Path.GetFullPath(path); }

    public string PathName { get; private set; }
    public esriWorkspaceType Type { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }
    public string Name { get { return Path.GetFileName(PathName); } }
    public IName FullName { get { return new FileGdbWorkspaceName(PathName); } }
    esriDatasetType IDataset.Type { get { return esriDatasetType.esriDTContainer; } }

    public IPropertySet ConnectionProperties
    {
      get
      {
        IPropertySet properties = new PropertySetClass();
        properties.SetProperty("DATABASE", PathName);
        return properties;
      }
    }

    public IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType)
    {
      List<IDatasetName> names = new List<IDatasetName>();
      foreach (Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>> source in DatasetNameSources)
        names.AddRange(source(this, DatasetType));
      return new EnumDatasetNameClass(names);
    }

    public IEnumDataset get_Datasets(esriDatasetType DatasetType)
    {
      List<IDataset> datasets = new List<IDataset>();
      foreach (Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDataset>> source in DatasetSources)
        datasets.AddRange(source(this, DatasetType));
      return new EnumDatasetClass(datasets);
    }

    // "db.owner.table", "owner.table" or "table"
    public void ParseTableName(string FullName, out string DbName, out string OwnerName, out string TableName)
    {
      string[] parts = (FullName ?? string.Empty).Split('.');
      TableName = parts[parts.Length - 1];
      OwnerName = (parts.Length > 1) ? parts[parts.Length - 2] : string.Empty;
      DbName = (parts.Length > 2) ? parts[parts.Length - 3] : string.Empty;
    }

    public IWorkspaceProperty get_Property(esriWorkspacePropertyGroupType PropertyGroup, int PropertyType)
    {
      object value = (PropertyType == (int)esriWorkspaceProperty.esriWorkspacePropHighPrecision) ? (object)true : null;
      return new WorkspaceProperty(value);
    }

    private class WorkspaceProperty : IWorkspaceProperty
    {
      public WorkspaceProperty(object value) { PropertyValue = value; }
      public object PropertyValue { get; private set; }
    }
  }

  public class FileGdbWorkspaceName : IWorkspaceName, IName
  {
    public FileGdbWorkspaceName(string path) { PathName = Path.GetFullPath(path); }
    public string PathName { get; private set; }
    public object Open() { return new FileGdbWorkspace(PathName); }

    public IPropertySet ConnectionProperties
    {
      get
      {
        IPropertySet properties = new PropertySetClass();
        properties.SetProperty("DATABASE", PathName);
        return properties;
      }
    }
  }
}
