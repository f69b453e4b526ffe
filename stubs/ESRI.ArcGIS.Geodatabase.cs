// Stand-in for the GIS host's geodatabase library (namespace ESRI.ArcGIS.Geodatabase):
// only the types and members the editor calls. A geodatabase is a folder named *.gdb; its
// tables and feature classes are plain <Name>.csv files in it (see FileGdbTable).
using System;
using System.Collections.Generic;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
  public enum esriDatasetType
  {
    esriDTContainer = 2,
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
    esriFieldTypeDouble = 3,
    esriFieldTypeString = 4,
    esriFieldTypeDate = 5,
    esriFieldTypeOID = 6,
    esriFieldTypeGeometry = 7,
    esriFieldTypeBlob = 8,
    esriFieldTypeRaster = 9,
  }

  public enum esriWorkspaceType
  {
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
  // is the folder. It lists its table files (FileGdbTable) and what the sources below add.
  public class FileGdbWorkspace : IWorkspace, IDataset, ISQLSyntax, IWorkspaceProperties
  {
    // Other parts of the stand-in add what a folder holds: (workspace, type) -> names / datasets.
    public static readonly List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>>> DatasetNameSources = new List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>>> { FileGdbFeatureDataset.ListOfType };
    public static readonly List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDataset>>> DatasetSources = new List<Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDataset>>> { FileGdbFeatureDataset.ListOfType };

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
      List<IDatasetName> names = new List<IDatasetName>(FileGdbTable.List(PathName).FindAll(t => t.Type == DatasetType));
      foreach (Func<FileGdbWorkspace, esriDatasetType, IEnumerable<IDatasetName>> source in DatasetNameSources)
        names.AddRange(source(this, DatasetType));
      return new EnumDatasetNameClass(names);
    }

    public IEnumDataset get_Datasets(esriDatasetType DatasetType)
    {
      List<IDataset> datasets = new List<IDataset>(FileGdbTable.List(PathName).FindAll(t => t.Type == DatasetType));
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
    // the properties of the connection it was named by, if any
    internal IPropertySet Properties;

    public IPropertySet ConnectionProperties
    {
      get
      {
        if (Properties != null) return Properties;
        IPropertySet properties = new PropertySetClass();
        properties.SetProperty("DATABASE", PathName);
        return properties;
      }
    }
  }

  // A file geodatabase opened by a connection that names a VERSION: it is versioned, and its connection
  // properties are the connection's (SERVER, INSTANCE, USER, VERSION besides DATABASE).
  public class VersionedFileGdbWorkspace : FileGdbWorkspace, IWorkspace, IVersionedWorkspace
  {
    private readonly IPropertySet _properties;
    public VersionedFileGdbWorkspace(string path, IPropertySet properties) : base(path) { _properties = properties; }
    IPropertySet IWorkspace.ConnectionProperties { get { return _properties; } }
  }
}

namespace ESRI.ArcGIS.Geodatabase
{
  using System.Data;
  using System.Globalization;
  using System.IO;
  using System.Linq;

  // Table files. A table of a .gdb folder is a file <Name>.csv in it. Its first line names the
  // fields, separated by commas, each as "name" or "name:type" with type string (the default),
  // int, double or date (yyyy-MM-dd). A feature class is a table that names one field with its
  // geometry type instead: point, multipoint, polyline or polygon (e.g. "SHAPE:polyline"); that
  // field's values are kept as text. Each further line is a row; an empty value is null, and a
  // value holding a comma or a quote is written in double quotes ("" for a quote). The object
  // class ID of a table is its 1-based position among the folder's .csv files sorted by name.
  public class FileGdbTable : IDataset, IDatasetName, IName, ITable, IObjectClass, IObjectClassName
  {
    private static readonly Dictionary<string, esriFieldType> FieldTypes = new Dictionary<string, esriFieldType>(StringComparer.OrdinalIgnoreCase)
    {
      { "string", esriFieldType.esriFieldTypeString }, { "int", esriFieldType.esriFieldTypeInteger },
      { "double", esriFieldType.esriFieldTypeDouble }, { "date", esriFieldType.esriFieldTypeDate },
    };
    private static readonly Dictionary<string, esriGeometryType> GeometryTypes = new Dictionary<string, esriGeometryType>(StringComparer.OrdinalIgnoreCase)
    {
      { "point", esriGeometryType.esriGeometryPoint }, { "multipoint", esriGeometryType.esriGeometryMultipoint },
      { "polyline", esriGeometryType.esriGeometryPolyline }, { "polygon", esriGeometryType.esriGeometryPolygon },
    };

    protected readonly List<IField> FieldList = new List<IField>();

    protected FileGdbTable(string path, int objectClassID, string[] header)
    {
      FilePath = path;
      ObjectClassID = objectClassID;
      foreach (string column in header)
      {
        string[] parts = column.Split(':');
        IFieldEdit field = new FieldClass();
        field.Name_2 = parts[0].Trim();
        field.IsNullable_2 = true;
        string typeName = (parts.Length > 1) ? parts[1].Trim() : "string";
        esriFieldType fieldType;
        esriGeometryType geometryType;
        if (FieldTypes.TryGetValue(typeName, out fieldType)) field.Type_2 = fieldType;
        else if (GeometryTypes.TryGetValue(typeName, out geometryType))
        {
          IGeometryDefEdit geometryDef = new GeometryDefClass();
          geometryDef.GeometryType = geometryType;
          field.Type_2 = esriFieldType.esriFieldTypeGeometry;
          field.GeometryDef_2 = (IGeometryDef)geometryDef;
        }
        else throw new FormatException(path + ": unknown field type " + typeName + ".");
        FieldList.Add(field);
      }
    }

    // the tables of a folder, in name order; a table that names a geometry type is a feature class
    // (firstID: the object class ID of the first, for the feature classes of a feature dataset)
    public static List<FileGdbTable> List(string folder, int firstID = 1)
    {
      List<FileGdbTable> tables = new List<FileGdbTable>();
      if (!Directory.Exists(folder)) return tables;
      foreach (string path in Directory.GetFiles(folder, "*.csv").OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
      {
        string[] header = SplitLine(File.ReadLines(path).FirstOrDefault() ?? string.Empty);
        bool isFeatureClass = header.Any(c => c.Contains(':') && GeometryTypes.ContainsKey(c.Substring(c.IndexOf(':') + 1).Trim()));
        tables.Add(isFeatureClass ? new FileGdbFeatureClass(path, tables.Count + firstID, header) : new FileGdbTable(path, tables.Count + firstID, header));
      }
      return tables;
    }

    // the table of that name in the folder (ignoring case), or null
    public static FileGdbTable Find(string folder, string name)
    {
      return List(folder).FirstOrDefault(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    public string FilePath { get; private set; }
    public string Name { get { return Path.GetFileNameWithoutExtension(FilePath); } }
    public virtual esriDatasetType Type { get { return esriDatasetType.esriDTTable; } }
    public IName FullName { get { return this; } }
    public object Open() { return Find(Path.GetDirectoryName(FilePath), Name); }
    public IFields Fields { get { return new ESRI.ArcGIS.Schematic.FieldsClass(FieldList); } }
    public string AliasName { get { return Name; } }
    public int ObjectClassID { get; private set; }
    public int RowCount(IQueryFilter QueryFilter) { return Read().Rows.Count; }

    // two objects of the same table file are the same table
    public override bool Equals(object obj) { FileGdbTable other = obj as FileGdbTable; return other != null && string.Equals(other.FilePath, FilePath, StringComparison.OrdinalIgnoreCase); }
    public override int GetHashCode() { return FilePath.ToLowerInvariant().GetHashCode(); }

    // the rows, in a DataTable whose columns have the fields' names and types
    public DataTable Read()
    {
      DataTable table = new DataTable(Name) { Locale = CultureInfo.InvariantCulture };
      foreach (IField field in FieldList)
      {
        Type type = typeof(string);
        if (field.Type == esriFieldType.esriFieldTypeInteger) type = typeof(int);
        else if (field.Type == esriFieldType.esriFieldTypeDouble) type = typeof(double);
        else if (field.Type == esriFieldType.esriFieldTypeDate) type = typeof(DateTime);
        table.Columns.Add(field.Name, type);
      }
      int lineNumber = 1;
      foreach (string line in File.ReadLines(FilePath).Skip(1))
      {
        ++lineNumber;
        if (line.Trim().Length == 0) continue;
        string[] values = SplitLine(line);
        if (values.Length > FieldList.Count) throw new FormatException(FilePath + ", line " + lineNumber + ": more values than fields.");
        DataRow row = table.NewRow();
        for (int i = 0; i < values.Length; i++)
        {
          if (values[i].Length == 0) continue;
          Type type = table.Columns[i].DataType;
          row[i] = (type == typeof(string)) ? values[i] : Convert.ChangeType(values[i], type, CultureInfo.InvariantCulture);
        }
        table.Rows.Add(row);
      }
      return table;
    }

    // one line of comma-separated values; "..." quotes a value, "" in it is a quote
    private static string[] SplitLine(string line)
    {
      List<string> values = new List<string>();
      StringBuilder value = new StringBuilder();
      bool quoted = false;
      for (int i = 0; i < line.Length; i++)
      {
        char c = line[i];
        if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { value.Append('"'); i++; }
        else if (c == '"') quoted = !quoted;
        else if (c == ',' && !quoted) { values.Add(value.ToString()); value.Clear(); }
        else value.Append(c);
      }
      values.Add(value.ToString());
      return values.ToArray();
    }
  }

  public class FileGdbFeatureClass : FileGdbTable, IFeatureClass, IFeatureClassName
  {
    internal FileGdbFeatureClass(string path, int objectClassID, string[] header) : base(path, objectClassID, header) { }

    private IField ShapeField { get { return FieldList.First(f => f.Type == esriFieldType.esriFieldTypeGeometry); } }
    public override esriDatasetType Type { get { return esriDatasetType.esriDTFeatureClass; } }
    public esriGeometryType ShapeType { get { return ShapeField.GeometryDef.GeometryType; } }
    public esriFeatureType FeatureType { get { return esriFeatureType.esriFTSimple; } }
    public string ShapeFieldName { get { return ShapeField.Name; } }
    public int FindField(string Name) { return FieldList.FindIndex(f => f.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)); }
  }
}

namespace ESRI.ArcGIS.Geodatabase
{
  using System.IO;
  using System.Linq;

  // Feature datasets and geometric networks. A feature dataset is a subfolder of a .gdb folder;
  // its feature classes are table files in it (FileGdbTable), numbered after the tables of the
  // .gdb folder and of the feature datasets before it in name order. A geometric network is a
  // file <Name>.gn beside its feature classes (in a feature dataset or the .gdb folder) naming
  // one of them a line.
  public class FileGdbFeatureDataset : IDataset, IDatasetName, IName, IFeatureDataset, IFeatureDatasetName
  {
    public FileGdbFeatureDataset(string folder) { FolderPath = Path.GetFullPath(folder); }

    public string FolderPath { get; private set; }
    public string Name { get { return Path.GetFileName(FolderPath); } }
    public esriDatasetType Type { get { return esriDatasetType.esriDTFeatureDataset; } }
    public IName FullName { get { return this; } }
    public object Open() { return new FileGdbFeatureDataset(FolderPath); }
    public IEnumDataset Subsets { get { return new EnumDatasetClass(ClassesIn(FolderPath)); } }
    public IEnumDatasetName FeatureClassNames { get { return new EnumDatasetNameClass(ClassesIn(FolderPath)); } }

    // the feature datasets of a workspace, when they are asked for
    internal static IEnumerable<FileGdbFeatureDataset> ListOfType(FileGdbWorkspace workspace, esriDatasetType type)
    {
      if (type != esriDatasetType.esriDTFeatureDataset || !Directory.Exists(workspace.PathName)) return new FileGdbFeatureDataset[0];
      return Directory.GetDirectories(workspace.PathName).OrderBy(p => p, StringComparer.OrdinalIgnoreCase).Select(p => new FileGdbFeatureDataset(p));
    }

    // the tables of a .gdb folder and the feature classes of its feature datasets
    public static List<FileGdbTable> AllTables(string geodatabase)
    {
      List<FileGdbTable> tables = FileGdbTable.List(geodatabase);
      foreach (FileGdbFeatureDataset featureDataset in ListOfType(new FileGdbWorkspace(geodatabase), esriDatasetType.esriDTFeatureDataset))
        tables.AddRange(FileGdbTable.List(featureDataset.FolderPath, tables.Count + 1).Where(t => t.Type == esriDatasetType.esriDTFeatureClass));
      return tables;
    }

    // the tables of a .gdb folder or feature classes of a feature dataset
    internal static List<FileGdbTable> ClassesIn(string folder)
    {
      string geodatabase = folder.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase) ? folder : Path.GetDirectoryName(folder);
      return AllTables(geodatabase).FindAll(t => string.Equals(Path.GetDirectoryName(t.FilePath), folder, StringComparison.OrdinalIgnoreCase));
    }

    // What a path in a .gdb folder names: a table file (also without .csv), a feature dataset
    // folder, a geometric network file, or a table file of a feature dataset; else null.
    public static IDataset Find(string path)
    {
      if (string.IsNullOrEmpty(path)) return null;
      string full = Path.GetFullPath(path).TrimEnd('/', '\\');
      string folder = Path.GetDirectoryName(full) ?? string.Empty;
      bool inGeodatabase = folder.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase);
      if (!inGeodatabase && !(Path.GetDirectoryName(folder) ?? string.Empty).EndsWith(".gdb", StringComparison.OrdinalIgnoreCase)) return null;
      if (Directory.Exists(full)) return inGeodatabase ? new FileGdbFeatureDataset(full) : null;
      if (full.EndsWith(".gn", StringComparison.OrdinalIgnoreCase)) return File.Exists(full) ? new FileGdbGeometricNetwork(full) : null;
      string file = full.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) ? full : full + ".csv";
      return ClassesIn(folder).FirstOrDefault(t => string.Equals(t.FilePath, file, StringComparison.OrdinalIgnoreCase));
    }
  }

  public class FileGdbGeometricNetwork : IDataset, IName, IFeatureClassContainer
  {
    private readonly List<IFeatureClass> _classes = new List<IFeatureClass>();

    public FileGdbGeometricNetwork(string path)
    {
      FilePath = Path.GetFullPath(path);
      List<FileGdbTable> tables = FileGdbFeatureDataset.ClassesIn(Path.GetDirectoryName(FilePath));
      foreach (string line in File.ReadAllLines(FilePath).Select(l => l.Trim()).Where(l => l.Length > 0))
      {
        IFeatureClass featureClass = tables.FirstOrDefault(t => t.Name.Equals(line, StringComparison.OrdinalIgnoreCase)) as IFeatureClass;
        if (featureClass == null) throw new FileNotFoundException(FilePath + ": no feature class " + line + " beside it.");
        _classes.Add(featureClass);
      }
    }

    public string FilePath { get; private set; }
    public string Name { get { return Path.GetFileNameWithoutExtension(FilePath); } }
    public esriDatasetType Type { get { return esriDatasetType.esriDTGeometricNetwork; } }
    public IName FullName { get { return this; } }
    public object Open() { return new FileGdbGeometricNetwork(FilePath); }
    public int ClassCount { get { return _classes.Count; } }
    public IFeatureClass get_Class(int Index) { return _classes[Index]; }
  }
}
