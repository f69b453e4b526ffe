// Stand-in for the GIS host's catalog library (namespace ESRI.ArcGIS.Catalog): only the
// types and members the code calls. The catalog resolves file paths inside *.gdb folders
// to Gx objects; a schematic dataset is the file "<Name>.schematic.xml".
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Schematic;

namespace ESRI.ArcGIS.Catalog
{
  public interface IGxObject
  {
    string Name { get; }
    string FullName { get; }
    UID ClassID { get; }
  }

  public interface IGxDataset
  {
    IDataset Dataset { get; }
    esriDatasetType Type { get; }
  }

  public interface IGxLayer
  {
    ILayer Layer { get; }
  }

  public interface IEnumGxObject
  {
    void Reset();
    IGxObject Next();
  }

  public interface IGxCatalog
  {
    object GetObjectFromFullName(string Name, out int NumFound);
    void Close();
  }

  public interface IGxObjectFilter
  {
    string Name { get; }
    string Description { get; }
  }

  public interface IGxObjectFilterCollection
  {
    void AddFilter(IGxObjectFilter Filter, bool IsDefault);
  }

  public class EnumGxObject : IEnumGxObject
  {
    private readonly List<IGxObject> _items = new List<IGxObject>();
    private int _next;
    public void Add(IGxObject item) { _items.Add(item); }
    public void Reset() { _next = 0; }
    public IGxObject Next() { return (_next < _items.Count) ? _items[_next++] : null; }
  }

  // The Gx object of a schematic dataset file.
  public class GxSchematicDataset : IGxObject, IGxDataset
  {
    public const string SchematicDatasetClassID = "{8B96BD4D-B678-4736-84A5-FA64084B837D}";
    private readonly string _path;
    private IDataset _dataset;

    public GxSchematicDataset(string path) { _path = path; }

    public string Name { get { return SchematicDatasetClass.NameFromPath(_path); } }
    public string FullName { get { return SchematicDatasetClass.FullNameFromPath(_path); } }
    public UID ClassID { get { UID uid = new UIDClass(); uid.Value = SchematicDatasetClassID; return uid; } }
    public esriDatasetType Type { get { return esriDatasetType.esriDTSchematicDataset; } }

    public IDataset Dataset
    {
      get
      {
        if (_dataset == null) _dataset = SchematicDatasetClass.Open(_path);
        return _dataset;
      }
    }
  }

  // The Gx object of a table, feature class, feature dataset or geometric network of a .gdb
  // folder (see FileGdbTable, FileGdbFeatureDataset).
  public class GxDataset : IGxObject, IGxDataset
  {
    public GxDataset(IDataset dataset, string path) { Dataset = dataset; FullName = path; }

    public IDataset Dataset { get; private set; }
    public string Name { get { return Dataset.Name; } }
    public string FullName { get; private set; }
    /// <summary>
    /// This stub returns null for the class identifier, whereas the real catalog's Gx objects
    /// report a UID for their class.
    /// </summary>
    public UID ClassID { get { return null; } }
    public esriDatasetType Type { get { return Dataset.Type; } }
  }

  // The Gx object of a layer file "<Name>.lyr", a line of text: "schematic=<diagram class>"
  // for a schematic layer of a diagram class, "data=<feature class path>" for a feature layer.
  public class GxLayer : IGxObject, IGxLayer
  {
    private readonly string _path;

    public GxLayer(string path) { _path = Path.GetFullPath(path); }

    public string Name { get { return Path.GetFileNameWithoutExtension(_path); } }
    public string FullName { get { return _path; } }
    public UID ClassID { get { return null; } }

    /// <summary>
    /// The stub reads the layer file as one line of text, whereas the real GxLayer loads a binary
    /// .lyr file.
    /// </summary>
    public ILayer Layer
    {
      get
      {
        string line = File.ReadAllText(_path).Trim();
        if (line.StartsWith("schematic=", StringComparison.Ordinal))
          return new SchematicDiagramClassLayerClass { Name = Name };
        string data = line.StartsWith("data=", StringComparison.Ordinal) ? line.Substring("data=".Length) : null;
        return new FeatureLayerClass { Name = Name, FeatureClassPath = data };
      }
    }
  }

  // The catalog: a path names a Gx object; resolvers turn a path into one (null: not theirs).
  public class GxCatalogClass : IGxCatalog
  {
    public const string ClassIDValue = "BDBBB40C-D0B2-11D1-AED9-080009EC734B";

    public static readonly List<Func<string, IGxObject>> Resolvers = new List<Func<string, IGxObject>>
    {
      path =>
      {
        string file = SchematicDatasetClass.FindFile(path);
        return (file != null) ? new GxSchematicDataset(file) : null;
      },
      path => path.EndsWith(".lyr", StringComparison.OrdinalIgnoreCase) && File.Exists(path) ? new GxLayer(path) : null,
      path =>
      {
        IDataset dataset = FileGdbFeatureDataset.Find(path);
        return (dataset != null) ? new GxDataset(dataset, Path.GetFullPath(path)) : null;
      },
    };

    internal static void RegisterClasses()
    {
      ClassRegistry.Register(ClassIDValue, () => new GxCatalogClass());
    }

    public static IGxObject Resolve(string path)
    {
      if (string.IsNullOrEmpty(path)) return null;
      foreach (Func<string, IGxObject> resolver in Resolvers)
      {
        IGxObject gxObject = resolver(path);
        if (gxObject != null) return gxObject;
      }
      return null;
    }

    /// <summary>
    /// Here at most one object is found and returned directly, whereas the real catalog returns an
    /// IEnumGxObject when several objects match.
    /// </summary>
    public object GetObjectFromFullName(string Name, out int NumFound)
    {
      IGxObject gxObject = Resolve(Name);
      NumFound = (gxObject != null) ? 1 : 0;
      return gxObject;
    }

    /// <summary>
    /// Close has an empty body in this stub.
    /// </summary>
    public void Close() { }
  }

  // Filters for the browse dialog: a description and the file pattern they show.
  public abstract class GxObjectFilter : IGxObjectFilter
  {
    public abstract string Name { get; }
    public abstract string Description { get; }
    /// <summary>
    /// Pattern exists only in this stub; the real catalog filters test Gx objects rather than file
    /// patterns.
    /// </summary>
    public abstract string Pattern { get; }
  }

  public class GxFilterSchematicDatasetsClass : GxObjectFilter
  {
    public override string Name { get { return "Schematic datasets"; } }
    public override string Description { get { return "Schematic datasets"; } }
    public override string Pattern { get { return "*" + SchematicDatasetClass.FileExtension; } }
  }

  public class GxFilterLayersClass : GxObjectFilter
  {
    public override string Name { get { return "Layers"; } }
    public override string Description { get { return "Layer files"; } }
    public override string Pattern { get { return "*.lyr"; } }
  }

  public class GxFilterFeatureDatasetsAndFeatureClassesClass : GxObjectFilter
  {
    public override string Name { get { return "Feature datasets and feature classes"; } }
    public override string Description { get { return "Feature datasets and feature classes"; } }
    public override string Pattern { get { return "*.csv"; } }
  }

  public class GxFilterTablesClass : GxObjectFilter
  {
    public override string Name { get { return "Tables"; } }
    public override string Description { get { return "Tables"; } }
    public override string Pattern { get { return "*.csv"; } }
  }

  public class GxFilterGeometricNetworksClass : GxObjectFilter
  {
    public override string Name { get { return "Geometric networks"; } }
    public override string Description { get { return "Geometric networks"; } }
    public override string Pattern { get { return "*.gn"; } }
  }
}
