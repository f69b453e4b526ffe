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

  public enum esriSchematicElementType
  {
    esriSchematicNodeType = 0,
    esriSchematicLinkType = 1,
    esriSchematicDrawingType = 2,
    esriSchematicNodeOnLinkType = 3,
    esriSchematicSubLinkType = 4,
    esriSchematicLinkPointType = 5,
  }

  public enum esriSchematicExternalQueryEvaluationMode
  {
    esriSchematicExternalQueryEvaluationModeNoQuery = 0,
    esriSchematicExternalQueryEvaluationModeBuild = 1,
    esriSchematicExternalQueryEvaluationModeLoad = 2,
    esriSchematicClassicNoHistorySupport = 3,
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
    ISchematicDataSource CreateSchematicDataSource(string Name, IPropertySet ConnectionProperties);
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

  // Reads and replaces a connection's properties: DATABASE names the geodatabase folder; SERVER, INSTANCE,
  // USER and VERSION are kept as given; an empty value removes a property.
  public interface ISchematicConnectionEdit
  {
    IPropertySet ConnectionProperties { get; set; }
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
}

// The dataset model behind the declarations above. A schematic dataset is the XML file
// "<Name>.schematic.xml" in a *.gdb folder; Save writes it, Open reads it.
namespace ESRI.ArcGIS.Schematic
{
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.Remoting;
  using System.Runtime.Remoting.Messaging;
  using System.Runtime.Remoting.Proxies;
  using System.Xml.Linq;

  #region enumerators

  public class SchematicEnum<T> where T : class
  {
    protected readonly List<T> Items;
    private int _next;
    public SchematicEnum(IEnumerable<T> items) { Items = (items != null) ? items.ToList() : new List<T>(); }
    public int Count { get { return Items.Count; } }
    public void Reset() { _next = 0; }
    public T Next() { return (_next < Items.Count) ? Items[_next++] : null; }
    public void Add(T item) { Items.Add(item); }
  }

  internal class EnumDiagramClasses : SchematicEnum<ISchematicDiagramClass>, IEnumSchematicDiagramClass { public EnumDiagramClasses(IEnumerable<ISchematicDiagramClass> i) : base(i) { } }
  internal class EnumElementClasses : SchematicEnum<ISchematicElementClass>, IEnumSchematicElementClass { public EnumElementClasses(IEnumerable<ISchematicElementClass> i) : base(i) { } }
  internal class EnumObjectClasses : SchematicEnum<ISchematicObjectClass>, IEnumSchematicObjectClass { public EnumObjectClasses(IEnumerable<ISchematicObjectClass> i) : base(i) { } }
  internal class EnumAttributes : SchematicEnum<ISchematicAttribute>, IEnumSchematicAttribute { public EnumAttributes(IEnumerable<ISchematicAttribute> i) : base(i) { } }
  internal class EnumDataSources : SchematicEnum<ISchematicDataSource>, IEnumSchematicDataSource { public EnumDataSources(IEnumerable<ISchematicDataSource> i) : base(i) { } }
  internal class EnumDiagrams : SchematicEnum<ISchematicDiagram>, IEnumSchematicDiagram { public EnumDiagrams(IEnumerable<ISchematicDiagram> i) : base(i) { } }
  internal class EnumBuilderRules : SchematicEnum<ISchematicBuilderRule>, IEnumSchematicBuilderRule { public EnumBuilderRules(IEnumerable<ISchematicBuilderRule> i) : base(i) { } }

  #endregion

  #region class registration

  // Registers the classes created by class id: the 11 attribute kinds, the builders,
  // the layout algorithms and the rule types.
  public static class SchematicClasses
  {
    public const string CATID_SchematicBuilders = "{E1C4348E-3FCD-4FB6-B80A-875D13259D8F}";
    public const string CATID_SchematicRules = "{A5005F0F-7FB8-40C1-84D9-22323E1225EE}";
    public const string CATID_SchematicAlgorithms = "{9443C4F2-4838-4FAB-999B-AE12ED2FE7D3}";

    internal const string AssociatedFieldKindID = "7DE3A19D-32D0-41CD-B896-37CA3AFBD88A";

    internal static readonly Dictionary<string, Func<SchematicAttribute>> AttributeKinds = new Dictionary<string, Func<SchematicAttribute>>
    {
      { AssociatedFieldKindID, () => new SchematicAttributeAssociatedField() },
      { "3AD9D8B8-0A1D-4F32-ABB5-54B848A46F85", () => new SchematicAttributeConstant() },
      { "13F10A91-6468-460D-B6DE-77A21A2AEB0E", () => new SchematicAttributeDynamic() },
      { "E1902BB0-6070-4EE2-995A-DB86FAC5EEB0", () => new SchematicAttributeField() },
      { "1DE95A2A-B750-446A-8D3A-3C67660E8B59", () => new SchematicAttributeFormatted() },
      { "F5379E0E-1081-4CB0-931A-FE9248463E35", () => new SchematicAttributeFunction() },
      { "815DA067-4730-4C63-89A3-87BC0E29801F", () => new SchematicAttributeGeometry() },
      { "E70BD51A-FCC4-4465-9ABC-BA17602F9E72", () => new SchematicAttributeProperty() },
      { "9EB161BE-31BB-43E6-93ED-12BC62E6369D", () => new SchematicAttributeQuery() },
      { "DF83E3AD-4448-483C-86C3-1E7E247B5D04", () => new SchematicAttributeScript() },
      { "B5BA82E4-3FF0-4BEA-B0D9-F8DF95A60ECA", () => new SchematicAttributeStatic() },
    };

    internal static void RegisterClasses()
    {
      foreach (KeyValuePair<string, Func<SchematicAttribute>> kind in AttributeKinds)
      {
        string classID = kind.Key;
        Func<SchematicAttribute> create = kind.Value;
        ClassRegistry.Register(classID, () => { SchematicAttribute a = create(); a.KindID = classID; return a; });
      }
      RegisterBuilder(NetworkDatasetBuilderID, "Network Dataset Builder");
      RegisterBuilder("8ED485A9-8E59-4F29-AE6C-8F4116B4534A", "Standard Builder");
      RegisterBuilder("AEFE83EF-A3A2-4294-8904-7BBFEB8835A2", "XML Builder");
      ClassRegistry.Register("625F9FC5-94EB-4262-A9C0-21569C79B1F9", () => new SchematicHierarchicalLayoutClass(), CATID_SchematicAlgorithms);
      ClassRegistry.Register("A9669CFF-1517-401B-BEE0-33A299BABAFD", () => new SchematicRadialLayoutClass(), CATID_SchematicAlgorithms);
      ClassRegistry.Register("041DB4B5-7C9E-416A-B5DE-CB4C22E76821", () => new SchematicGridLayoutClass(), CATID_SchematicAlgorithms);
      ClassRegistry.Register("D18C5CCC-3922-4BEF-9291-8A9DCE5F9870", () => new SchematicGeographicLayoutClass(), CATID_SchematicAlgorithms);
      RegisterRule("E180D3EF-CFDC-4249-AC94-07600E529C7B", () => new SchematicNodeRemovalRuleClass());
      RegisterRule("569BD152-20E5-4C0C-A628-FF98244A0859", () => new SchematicLinkMergeRuleClass());
      RegisterRule("35FCEC82-390A-4D86-B6C8-BD93F9A26480", () => new SchematicIsolatedNodeRemovalRuleClass());
      RegisterRule(NetworkExpansionRuleID, () => new SchematicNetworkExpansionRuleClass());
    }

    internal const string NetworkDatasetBuilderID = "1B9FA801-24FF-42D7-9F9E-44E9E4648EA9";
    internal const string NetworkExpansionRuleID = "7BA43EFD-16A8-4080-8DDE-3EC17FE1A29F";

    private static void RegisterRule(string classID, Func<SchematicRuleClass> create)
    {
      ClassRegistry.Register(classID, () => { SchematicRuleClass r = create(); r.RuleClassID = classID; return r; }, CATID_SchematicRules);
    }

    private static void RegisterBuilder(string classID, string name)
    {
      ClassRegistry.Register(classID, () => new SchematicBuilderClass(name, classID), CATID_SchematicBuilders);
    }

    internal static UID NewUID(string value)
    {
      UID uid = new UIDClass();
      uid.Value = value;
      return uid;
    }
  }

  public class SchematicBuilderClass : ISchematicBuilder, ISchematicBuilderDescription, ISchematicBuilderProps
  {
    private readonly string _classID;
    public SchematicBuilderClass(string name, string classID) { Name = name; _classID = classID; }
    [System.ComponentModel.Browsable(false)] public string Name { get; private set; }
    [System.ComponentModel.Browsable(false)] public UID ClassID { get { return SchematicClasses.NewUID(_classID); } }
    // its properties (the property sheet edits them; the dataset keeps them)
    public bool AddConnectedNodes { get; set; }
    public bool KeepLinkVertices { get; set; }
  }

  // A layer used as layer template: only its name is kept in the dataset.
  public class SchematicLayerClass : ISchematicLayer, ILayer
  {
    public string Name { get; set; }
  }

  // The layer of a layer file "schematic=<diagram class>" (see GxLayer); its template is a
  // layer of the same name.
  public class SchematicDiagramClassLayerClass : ISchematicDiagramClassLayer, ILayer
  {
    public string Name { get; set; }
    public ISchematicLayer CloneAsTemplate { get { return new SchematicLayerClass { Name = Name }; } }
  }

  #endregion

  #region persistence of host objects (builders, rules, algorithms)

  // Objects made through ClassRegistry are saved as their class id plus their public
  // read/write properties of simple types, and made again the same way.
  internal static class ObjectStore
  {
    public static XElement Write(string elementName, object value)
    {
      if (value == null) return null;
      UID uid = (value is ISchematicBuilderDescription) ? ((ISchematicBuilderDescription)value).ClassID
              : (value is ISchematicRule) ? ((ISchematicRule)value).ClassID : null;
      string classID = (uid != null) ? ClassRegistry.Normalize(uid.Value as string) : ClassRegistry.ClassIDOf(value);
      if (classID == null) return null;
      XElement e = new XElement(elementName, new XAttribute("classID", classID));
      foreach (PropertyInfo p in SimpleProperties(value.GetType()))
      {
        object v;
        try { v = p.GetValue(value, null); } catch { continue; }
        if (v != null) e.Add(new XElement("Property", new XAttribute("name", p.Name), Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
      }
      return e;
    }

    public static object Read(XElement e)
    {
      if (e == null) return null;
      object value = ClassRegistry.Create((string)e.Attribute("classID"));
      if (value == null) return null;
      foreach (XElement pe in e.Elements("Property"))
      {
        PropertyInfo p = SimpleProperties(value.GetType()).FirstOrDefault(x => x.Name == (string)pe.Attribute("name"));
        if (p == null) continue;
        try
        {
          Type t = p.PropertyType;
          object v = t.IsEnum ? Enum.Parse(t, pe.Value) : Convert.ChangeType(pe.Value, t, System.Globalization.CultureInfo.InvariantCulture);
          p.SetValue(value, v, null);
        }
        catch { }
      }
      return value;
    }

    private static IEnumerable<PropertyInfo> SimpleProperties(Type type)
    {
      return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                 .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                             p.GetGetMethod() != null && p.GetSetMethod() != null &&
                             (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(double)));
    }
  }

  #endregion

  #region class objects: new until saved

  // A diagram or element class is handed out through this proxy: like the host, a class
  // shows its table (IClass, ITable, IObjectClass) only once the dataset has been saved.
  internal class ClassProxy : RealProxy, IRemotingTypeInfo
  {
    private static readonly Type[] PersistedOnly = { typeof(IClass), typeof(ITable), typeof(IObjectClass) };
    public readonly SchematicObjectClass Target;

    // The proxied type is MarshalByRefObject so that every cast is asked of CanCastTo.
    public ClassProxy(SchematicObjectClass target) : base(typeof(MarshalByRefObject)) { Target = target; }

    public string TypeName { get { return Target.GetType().FullName; } set { } }

    public bool CanCastTo(Type fromType, object o)
    {
      if (!fromType.IsInstanceOfType(Target)) return false;
      return Target.IsPersisted || !PersistedOnly.Contains(fromType);
    }

    public override IMessage Invoke(IMessage msg)
    {
      return RemotingServices.ExecuteMessage(Target, (IMethodCallMessage)msg);
    }

    public static T Unwrap<T>(object o) where T : class
    {
      if (o != null && RemotingServices.IsTransparentProxy(o))
      {
        ClassProxy proxy = RemotingServices.GetRealProxy(o) as ClassProxy;
        if (proxy != null) return proxy.Target as T;
      }
      return o as T;
    }
  }

  public class FieldsClass : IFields
  {
    private readonly List<IField> _fields;
    public FieldsClass(IEnumerable<IField> fields) { _fields = fields.ToList(); }
    public int FieldCount { get { return _fields.Count; } }
    public IField get_Field(int Index) { return _fields[Index]; }
  }

  public class SchematicDiagramClassName : ISchematicDiagramClassName, IName
  {
    private readonly SchematicObjectClass _class;
    internal SchematicDiagramClassName(SchematicObjectClass objectClass) { _class = objectClass; }
    public string Name { get { return _class.Name; } }
    public object Open() { return _class.Outer; }
  }

  public abstract class SchematicObjectClass : MarshalByRefObject, ISchematicObjectClass, ISchematicObjectClassContainer,
    ISchematicAttributeContainer, ISchematicAttributeDesign, IDataset, ITable, IObjectClass, IClassHelper
  {
    internal readonly SchematicDatasetClass Owner;
    internal readonly List<SchematicAttribute> Attributes = new List<SchematicAttribute>();
    internal bool IsPersisted;
    internal bool IsDeleted;
    internal int ID;
    private string _name;
    private esriSchematicExternalQueryEvaluationMode _evaluationMode;
    private string _queryString;
    private SchematicDataSourceClass _dataSource;
    private List<QueryParameter> _queryParameters;
    private string[] _identifierFieldNames;
    private object _outer;

    internal SchematicObjectClass(SchematicDatasetClass owner, string name)
    {
      Owner = owner;
      _name = name;
      ID = owner.NewID();
    }

    // What callers get: the proxy of this class.
    internal object Outer
    {
      get
      {
        if (_outer == null) _outer = new ClassProxy(this).GetTransparentProxy();
        return _outer;
      }
    }

    public override bool Equals(object obj) { return ReferenceEquals(this, ClassProxy.Unwrap<SchematicObjectClass>(obj)); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override object InitializeLifetimeService() { return null; }

    protected void Changed() { Owner.RaiseChanged(); }

    protected abstract IEnumerable<SchematicObjectClass> SameKindClasses { get; }

    public string Name
    {
      get { return _name; }
      set
      {
        if (value == _name) return;
        if (string.IsNullOrEmpty(value)) throw new ArgumentException("A class needs a name.");
        if (SameKindClasses.Any(c => c != this && string.Equals(c.Name, value, StringComparison.OrdinalIgnoreCase)))
          throw new ArgumentException("A class named " + value + " already exists.");
        _name = value;
        Changed();
      }
    }

    public ISchematicDataset SchematicDataset { get { return Owner; } }

    public ISchematicAttribute CreateSchematicAttribute(string Name, UID CLSID)
    {
      if (string.IsNullOrEmpty(Name)) throw new ArgumentException("An attribute needs a name.");
      if (FindAttribute(Name) != null) throw new ArgumentException("An attribute named " + Name + " already exists.");
      SchematicAttribute attribute = SchematicAttribute.Create(CLSID);
      attribute.Attach(this, Name);
      Attributes.Add(attribute);
      Changed();
      return attribute;
    }

    public esriSchematicExternalQueryEvaluationMode ExternalQueryEvaluationMode
    {
      get { return _evaluationMode; }
      set { if (value != _evaluationMode) { _evaluationMode = value; Changed(); } }
    }

    public string QueryString
    {
      get { return _queryString; }
      set { if (value != _queryString) { _queryString = value; Changed(); } }
    }

    public ISchematicDataSource SchematicDataSource
    {
      get { return _dataSource; }
      set { _dataSource = Owner.OwnDataSource(value); Changed(); }
    }

    public IEnumSchematicQueryParameter SchematicQueryParameters
    {
      get { return QueryParameter.ToEnum(_queryParameters); }
      set { _queryParameters = QueryParameter.FromEnum(value); Changed(); }
    }

    public object IdentifierFieldNames
    {
      get { return (_identifierFieldNames != null) ? (string[])_identifierFieldNames.Clone() : null; }
      set { _identifierFieldNames = (value is string[]) ? (string[])((string[])value).Clone() : null; Changed(); }
    }

    public abstract string[] PredefinedAttributeNames { get; }

    public abstract void Delete(bool WithChildren);

    // children
    protected abstract IEnumerable<SchematicObjectClass> Children { get; }

    public IEnumSchematicObjectClass SchematicObjectClasses
    {
      get { return new EnumObjectClasses(Children.Select(c => (ISchematicObjectClass)c.Outer)); }
    }

    // attributes
    internal SchematicAttribute FindAttribute(string name)
    {
      return Attributes.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    protected abstract SchematicObjectClass ParentClass { get; }

    public IEnumSchematicAttribute SchematicAttributes { get { return new EnumAttributes(Attributes.Cast<ISchematicAttribute>()); } }

    // Recursive: also looks in the parent classes.
    public ISchematicAttribute GetSchematicAttribute(string Name, bool Recursive)
    {
      for (SchematicObjectClass c = this; c != null; c = Recursive ? c.ParentClass : null)
      {
        SchematicAttribute attribute = c.FindAttribute(Name);
        if (attribute != null) return attribute;
      }
      return null;
    }

    public void AlterSchematicAttributeCLSID(string Name, UID CLSID)
    {
      SchematicAttribute old = FindAttribute(Name);
      if (old == null) throw new ArgumentException("No attribute named " + Name + ".");
      SchematicAttribute altered = SchematicAttribute.Create(CLSID);
      altered.CopyManagementFrom(old);
      altered.Attach(this, old.Name);
      Attributes[Attributes.IndexOf(old)] = altered;
      old.Detach();
      Changed();
    }

    internal void RemoveAttribute(SchematicAttribute attribute)
    {
      if (Attributes.Remove(attribute)) Changed();
    }

    // IDataset
    string IDataset.Name { get { return _name; } }
    public IName FullName { get { return new SchematicDiagramClassName(this); } }
    public esriDatasetType Type { get { return esriDatasetType.esriDTTable; } }

    // IClass, ITable, IObjectClass: the class's table
    protected abstract IEnumerable<KeyValuePair<string, esriFieldType>> PredefinedFields { get; }
    protected virtual IField ExtraField { get { return null; } }

    public IFields Fields
    {
      get
      {
        List<IField> fields = new List<IField>();
        foreach (KeyValuePair<string, esriFieldType> f in PredefinedFields)
          fields.Add(NewField(f.Key, f.Value));
        if (ExtraField != null) fields.Add(ExtraField);
        foreach (SchematicAttribute a in Attributes)
        {
          if (a.StorageMode == esriSchematicAttributeStorageMode.esriAttributeStorageAsField &&
              !fields.Any(f => string.Equals(f.Name, a.Name, StringComparison.OrdinalIgnoreCase)))
            fields.Add(NewField(a.Name, esriFieldType.esriFieldTypeString));
        }
        return new FieldsClass(fields);
      }
    }

    private static IField NewField(string name, esriFieldType type)
    {
      IFieldEdit field = new FieldClass();
      field.Name_2 = name;
      field.Type_2 = type;
      field.IsNullable_2 = true;
      return field;
    }

    /// <summary>
    /// Each override in this stub ignores QueryFilter and counts everything it holds, unlike
    /// ITable.RowCount in ArcObjects, which counts only the rows the filter selects.
    /// </summary>
    public abstract int RowCount(IQueryFilter QueryFilter);
    public string AliasName { get { return _name; } }
    public int ObjectClassID { get { return ID; } }
    public virtual IClass Class { get { return IsPersisted ? (IClass)Outer : null; } }

    #region file

    internal virtual void Write(XElement e)
    {
      e.Add(new XAttribute("name", _name), new XAttribute("id", ID),
            new XAttribute("evaluationMode", (int)_evaluationMode));
      if (_queryString != null) e.Add(new XAttribute("query", _queryString));
      if (_dataSource != null) e.Add(new XAttribute("dataSource", _dataSource.Name));
      if (_identifierFieldNames != null) e.Add(new XElement("IdentifierFields", _identifierFieldNames.Select(n => new XElement("Item", n))));
      if (_queryParameters != null) e.Add(new XElement("QueryParameters", _queryParameters.Select(p => p.ToXml())));
      foreach (SchematicAttribute a in Attributes) e.Add(a.ToXml());
    }

    internal virtual void Read(XElement e)
    {
      ID = (int)e.Attribute("id");
      _evaluationMode = (esriSchematicExternalQueryEvaluationMode)(int)e.Attribute("evaluationMode");
      _queryString = (string)e.Attribute("query");
      _dataSource = Owner.FindDataSource((string)e.Attribute("dataSource"));
      XElement ids = e.Element("IdentifierFields");
      if (ids != null) _identifierFieldNames = ids.Elements("Item").Select(x => x.Value).ToArray();
      XElement qps = e.Element("QueryParameters");
      if (qps != null) _queryParameters = qps.Elements().Select(QueryParameter.FromXml).ToList();
      foreach (XElement ae in e.Elements("Attribute"))
      {
        SchematicAttribute a = SchematicAttribute.FromXml(ae, Owner);
        a.Attach(this, (string)ae.Attribute("name"));
        Attributes.Add(a);
      }
      IsPersisted = true;
    }

    #endregion

    internal virtual bool RefersTo(SchematicDataSourceClass dataSource)
    {
      return _dataSource == dataSource || Attributes.Any(a => a.RefersTo(dataSource));
    }
  }

  internal class QueryParameter
  {
    public string Name;
    public bool Textual;

    public XElement ToXml() { return new XElement("Parameter", new XAttribute("name", Name ?? string.Empty), new XAttribute("textual", Textual)); }
    public static QueryParameter FromXml(XElement e) { return new QueryParameter { Name = (string)e.Attribute("name"), Textual = (bool)e.Attribute("textual") }; }

    public static List<QueryParameter> FromEnum(IEnumSchematicQueryParameter parameters)
    {
      if (parameters == null) return null;
      List<QueryParameter> list = new List<QueryParameter>();
      parameters.Reset();
      for (ISchematicQueryParameter p = parameters.Next(); p != null; p = parameters.Next())
        list.Add(new QueryParameter { Name = p.Name, Textual = p.Textual });
      parameters.Reset();
      return list;
    }

    public static IEnumSchematicQueryParameter ToEnum(List<QueryParameter> list)
    {
      if (list == null) return null;
      EnumSchematicQueryParameterClass parameters = new EnumSchematicQueryParameterClass();
      foreach (QueryParameter p in list)
        parameters.Add(new SchematicQueryParameterClass { Name = p.Name, Textual = p.Textual });
      return parameters;
    }
  }

  #endregion

  #region diagram classes

  public class SchematicDiagramClass : SchematicObjectClass, ISchematicDiagramClass, ISchematicBuilderRuleContainer, ISchematicBuilderRuleContainerEdit
  {
    private static readonly KeyValuePair<string, esriFieldType>[] TableFields =
    {
      F("OBJECTID", esriFieldType.esriFieldTypeOID), F("ID", esriFieldType.esriFieldTypeInteger), F("NAME", esriFieldType.esriFieldTypeString),
      F("DIAGRAMCLASSID", esriFieldType.esriFieldTypeInteger), F("FOLDERID", esriFieldType.esriFieldTypeInteger),
      F("CREATIONDATE", esriFieldType.esriFieldTypeDate), F("CREATOR", esriFieldType.esriFieldTypeString),
      F("LASTMODIFICATION", esriFieldType.esriFieldTypeDate), F("MODIFIEDBY", esriFieldType.esriFieldTypeString),
      F("LASTUPDATE", esriFieldType.esriFieldTypeDate), F("UPDATEDBY", esriFieldType.esriFieldTypeString),
      F("LOCKSTATUS", esriFieldType.esriFieldTypeInteger), F("VERSION", esriFieldType.esriFieldTypeInteger),
    };

    internal static KeyValuePair<string, esriFieldType> F(string name, esriFieldType type) { return new KeyValuePair<string, esriFieldType>(name, type); }

    private SchematicDiagramClass _parent;
    private bool _alwaysLoadDiagrams;
    private SchematicElementClass _defaultNodeClass;
    private ISchematicAlgorithm _algorithm;
    private List<ISchematicAlgorithm> _algorithms;
    private ISchematicBuilder _builder;
    private ISchematicLayer _layerTemplate;
    internal readonly List<SchematicElementClass> Associations = new List<SchematicElementClass>();
    internal readonly List<SchematicBuilderRule> Rules = new List<SchematicBuilderRule>();

    internal SchematicDiagramClass(SchematicDatasetClass owner, string name) : base(owner, name) { }

    protected override IEnumerable<SchematicObjectClass> SameKindClasses { get { return Owner.DiagramClasses; } }
    protected override IEnumerable<SchematicObjectClass> Children { get { return Owner.DiagramClasses.Where(c => c._parent == this); } }
    protected override SchematicObjectClass ParentClass { get { return _parent; } }
    protected override IEnumerable<KeyValuePair<string, esriFieldType>> PredefinedFields { get { return TableFields; } }
    public override string[] PredefinedAttributeNames { get { return new string[0]; } }

    // the diagrams of this class
    public override int RowCount(IQueryFilter QueryFilter) { return Owner.Diagrams.Count(d => d.DiagramClass == this); }

    public ISchematicDiagramClass Parent
    {
      get { return (_parent != null) ? (ISchematicDiagramClass)_parent.Outer : null; }
      set
      {
        SchematicDiagramClass parent = ClassProxy.Unwrap<SchematicDiagramClass>(value);
        for (SchematicDiagramClass p = parent; p != null; p = p._parent)
          if (p == this) throw new ArgumentException("A class cannot be its own ancestor.");
        _parent = parent;
        Changed();
      }
    }

    public bool AlwaysLoadDiagrams
    {
      get { return _alwaysLoadDiagrams; }
      set { if (value != _alwaysLoadDiagrams) { _alwaysLoadDiagrams = value; Changed(); } }
    }

    public void AssociateSchematicElementClass(ISchematicElementClass ElementClass)
    {
      SchematicElementClass elementClass = Owner.Own(ElementClass);
      if (Associations.Contains(elementClass)) return;
      Associations.Add(elementClass);
      Changed();
    }

    public void DissociateSchematicElementClass(ISchematicElementClass ElementClass)
    {
      SchematicElementClass elementClass = Owner.Own(ElementClass);
      if (!Associations.Remove(elementClass)) return;
      if (_defaultNodeClass == elementClass) _defaultNodeClass = null;
      Changed();
    }

    public IEnumSchematicElementClass AssociatedSchematicElementClasses
    {
      get { return new EnumElementClasses(Associations.Select(c => (ISchematicElementClass)c.Outer)); }
    }

    public ISchematicElementClass DefaultSchematicNodeClass
    {
      get { return (_defaultNodeClass != null) ? (ISchematicElementClass)_defaultNodeClass.Outer : null; }
      set { _defaultNodeClass = (value != null) ? Owner.Own(value) : null; Changed(); }
    }

    public ISchematicAlgorithm SchematicAlgorithm
    {
      get { return _algorithm; }
      set { _algorithm = value; Changed(); }
    }

    // The layout algorithms offered with the class; until set, every registered algorithm.
    public IEnumSchematicAlgorithm SchematicAlgorithms
    {
      get
      {
        if (_algorithms == null)
        {
          _algorithms = new List<ISchematicAlgorithm>();
          ICategoryFactory factory = new CategoryFactoryClass();
          factory.CategoryID = SchematicClasses.NewUID(SchematicClasses.CATID_SchematicAlgorithms);
          for (object o = factory.CreateNext(); o != null; o = factory.CreateNext())
            if (o is ISchematicAlgorithm) _algorithms.Add((ISchematicAlgorithm)o);
        }
        EnumSchematicAlgorithmClass algorithms = new EnumSchematicAlgorithmClass();
        foreach (ISchematicAlgorithm a in _algorithms) algorithms.Add(a);
        return algorithms;
      }
      set
      {
        _algorithms = new List<ISchematicAlgorithm>();
        if (value != null)
        {
          value.Reset();
          for (ISchematicAlgorithm a = value.Next(); a != null; a = value.Next()) _algorithms.Add(a);
          value.Reset();
        }
        Changed();
      }
    }

    public ISchematicBuilder SchematicBuilder
    {
      get { return _builder; }
      set { _builder = value; Changed(); }
    }

    public ISchematicLayer SchematicLayerTemplate
    {
      get { return _layerTemplate; }
      set { _layerTemplate = value; Changed(); }
    }

    public override void Delete(bool WithChildren)
    {
      foreach (SchematicDiagramClass child in Children.Cast<SchematicDiagramClass>().ToList())
      {
        if (WithChildren) child.Delete(true);
        else child._parent = _parent;
      }
      Owner.Diagrams.RemoveAll(d => d.DiagramClass == this);
      Owner.DiagramClasses.Remove(this);
      IsDeleted = true;
      Changed();
    }

    // rules
    public IEnumSchematicBuilderRule OrderedSchematicBuilderRules { get { return new EnumBuilderRules(Rules.Cast<ISchematicBuilderRule>()); } }

    public ISchematicBuilderRule AddSchematicBuilderRule()
    {
      return InsertSchematicBuilderRule(Rules.Count + 1);
    }

    // Index is the order number (1 is the first rule).
    public ISchematicBuilderRule InsertSchematicBuilderRule(int Index)
    {
      SchematicBuilderRule rule = new SchematicBuilderRule(this);
      Rules.Insert(Math.Max(0, Math.Min(Index - 1, Rules.Count)), rule);
      Changed();
      return rule;
    }

    public void MoveSchematicBuilderRule(ISchematicBuilderRule Rule, int Index)
    {
      SchematicBuilderRule rule = Rule as SchematicBuilderRule;
      if (rule == null || !Rules.Remove(rule)) throw new ArgumentException("The rule is not a rule of this class.");
      Rules.Insert(Math.Max(0, Math.Min(Index - 1, Rules.Count)), rule);
      Changed();
    }

    internal void RuleChanged() { Changed(); }

    // an element class that is deleted
    internal void Forget(SchematicElementClass elementClass)
    {
      Associations.Remove(elementClass);
      if (_defaultNodeClass == elementClass) _defaultNodeClass = null;
    }

    #region file

    internal override void Write(XElement e)
    {
      base.Write(e);
      e.Add(new XAttribute("alwaysLoadDiagrams", _alwaysLoadDiagrams));
      if (_parent != null) e.Add(new XAttribute("parent", _parent.Name));
      if (_defaultNodeClass != null) e.Add(new XAttribute("defaultNodeClass", _defaultNodeClass.Name));
      ILayer layer = _layerTemplate as ILayer;
      if (layer != null) e.Add(new XAttribute("layerTemplate", layer.Name ?? string.Empty));
      foreach (SchematicElementClass c in Associations) e.Add(new XElement("Association", new XAttribute("elementClass", c.Name)));
      e.Add(ObjectStore.Write("Builder", _builder));
      e.Add(ObjectStore.Write("Algorithm", _algorithm));
      if (_algorithms != null) e.Add(new XElement("Algorithms", _algorithms.Select(a => ObjectStore.Write("Algorithm", a))));
      foreach (SchematicBuilderRule r in Rules) e.Add(r.ToXml());
    }

    internal override void Read(XElement e)
    {
      base.Read(e);
      _alwaysLoadDiagrams = (bool)e.Attribute("alwaysLoadDiagrams");
      if (e.Attribute("layerTemplate") != null) _layerTemplate = new SchematicLayerClass { Name = (string)e.Attribute("layerTemplate") };
      _builder = ObjectStore.Read(e.Element("Builder")) as ISchematicBuilder;
      _algorithm = ObjectStore.Read(e.Element("Algorithm")) as ISchematicAlgorithm;
      XElement algorithms = e.Element("Algorithms");
      if (algorithms != null) _algorithms = algorithms.Elements("Algorithm").Select(ObjectStore.Read).OfType<ISchematicAlgorithm>().ToList();
      foreach (XElement re in e.Elements("Rule")) Rules.Add(SchematicBuilderRule.FromXml(this, re));
    }

    // after all classes are read
    internal void ReadLinks(XElement e)
    {
      _parent = Owner.FindDiagramClass((string)e.Attribute("parent"));
      _defaultNodeClass = Owner.FindElementClass((string)e.Attribute("defaultNodeClass"));
      foreach (XElement a in e.Elements("Association"))
      {
        SchematicElementClass c = Owner.FindElementClass((string)a.Attribute("elementClass"));
        if (c != null) Associations.Add(c);
      }
    }

    #endregion
  }

  public class SchematicBuilderRule : ISchematicBuilderRule
  {
    private readonly SchematicDiagramClass _diagramClass;
    private ISchematicRule _rule;
    private bool _isActive;

    internal SchematicBuilderRule(SchematicDiagramClass diagramClass) { _diagramClass = diagramClass; }

    public ISchematicRule SchematicRule
    {
      get { return _rule; }
      set
      {
        ISchematicRuleDesign design = value as ISchematicRuleDesign;
        if (design != null) design.SchematicDiagramClass = (ISchematicDiagramClass)_diagramClass.Outer;
        _rule = value;
        _diagramClass.RuleChanged();
      }
    }

    public bool IsActive
    {
      get { return _isActive; }
      set { if (value != _isActive) { _isActive = value; _diagramClass.RuleChanged(); } }
    }

    public int OrderNumber { get { return _diagramClass.Rules.IndexOf(this) + 1; } }

    public void Delete()
    {
      if (!_diagramClass.Rules.Remove(this)) return;
      ISchematicRuleDesign design = _rule as ISchematicRuleDesign;
      if (design != null) design.Detach();
      _diagramClass.RuleChanged();
    }

    internal XElement ToXml()
    {
      return new XElement("Rule", new XAttribute("active", _isActive), ObjectStore.Write("SchematicRule", _rule));
    }

    internal static SchematicBuilderRule FromXml(SchematicDiagramClass diagramClass, XElement e)
    {
      SchematicBuilderRule rule = new SchematicBuilderRule(diagramClass);
      rule._isActive = (bool)e.Attribute("active");
      rule._rule = ObjectStore.Read(e.Element("SchematicRule")) as ISchematicRule;
      ISchematicRuleDesign design = rule._rule as ISchematicRuleDesign;
      if (design != null) design.SchematicDiagramClass = (ISchematicDiagramClass)diagramClass.Outer;
      return rule;
    }
  }

  #endregion

  #region element classes

  public class SchematicElementClass : SchematicObjectClass, ISchematicElementClass
  {
    private static readonly KeyValuePair<string, esriFieldType>[] CommonFields =
    {
      SchematicDiagramClass.F("OBJECTID", esriFieldType.esriFieldTypeOID), SchematicDiagramClass.F("DATASOURCEID", esriFieldType.esriFieldTypeInteger),
      SchematicDiagramClass.F("DIAGRAMCLASSID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("DIAGRAMOBJECTID", esriFieldType.esriFieldTypeInteger),
      SchematicDiagramClass.F("ID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("ISDISPLAYED", esriFieldType.esriFieldTypeSmallInteger),
      SchematicDiagramClass.F("ISINITIAL", esriFieldType.esriFieldTypeSmallInteger), SchematicDiagramClass.F("PROPERTYSET", esriFieldType.esriFieldTypeBlob),
      SchematicDiagramClass.F("RELATIONCLASSID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("RELATIONOBJECTID", esriFieldType.esriFieldTypeInteger),
      SchematicDiagramClass.F("SCHEMATICTID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("SUBTYPE", esriFieldType.esriFieldTypeInteger),
      SchematicDiagramClass.F("UCID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("UPDATESTATUS", esriFieldType.esriFieldTypeInteger),
      SchematicDiagramClass.F("UOID", esriFieldType.esriFieldTypeInteger), SchematicDiagramClass.F("USID", esriFieldType.esriFieldTypeInteger),
    };

    // the columns of the table that attributes may fill, by element type
    private static string[] TypeFieldNames(esriSchematicElementType type)
    {
      switch (type)
      {
        case esriSchematicElementType.esriSchematicNodeType: return new[] { "INITIALX", "INITIALY", "ROTATION" };
        case esriSchematicElementType.esriSchematicNodeOnLinkType: return new[] { "INITIALPOSITION", "REFERENCELINK", "ROTATION" };
        case esriSchematicElementType.esriSchematicLinkType: return new[] { "FLOWDIRECTION", "FROMPORT", "FROMTID", "TOTID", "TOPORT" };
        case esriSchematicElementType.esriSchematicSubLinkType: return new[] { "FLOWDIRECTION", "FROMPORT", "FROMTID", "TOTID", "TOPORT", "REFERENCELINK" };
        default: return new string[0];
      }
    }

    private readonly esriSchematicElementType _type;
    private SchematicElementClass _parent;
    private esriGeometryType _geometryType;
    private IField _shapeField;
    private SchematicDataSourceClass _associatedDataSource;
    private int _associatedObjectClassID;

    internal SchematicElementClass(SchematicDatasetClass owner, string name, esriSchematicElementType type) : base(owner, name)
    {
      _type = type;
      _geometryType = DefaultGeometryType(type);
    }

    private static esriGeometryType DefaultGeometryType(esriSchematicElementType type)
    {
      switch (type)
      {
        case esriSchematicElementType.esriSchematicLinkType:
        case esriSchematicElementType.esriSchematicSubLinkType:
          return esriGeometryType.esriGeometryPolyline;
        case esriSchematicElementType.esriSchematicDrawingType:
          return esriGeometryType.esriGeometryNull;
        default:
          return esriGeometryType.esriGeometryPoint;
      }
    }

    protected override IEnumerable<SchematicObjectClass> SameKindClasses { get { return Owner.ElementClasses; } }
    protected override IEnumerable<SchematicObjectClass> Children { get { return Owner.ElementClasses.Where(c => c._parent == this); } }
    protected override SchematicObjectClass ParentClass { get { return _parent; } }

    protected override IEnumerable<KeyValuePair<string, esriFieldType>> PredefinedFields
    {
      get
      {
        return CommonFields.Concat(TypeFieldNames(_type).Select(n => SchematicDiagramClass.F(n,
          (n.StartsWith("INITIAL") || n == "ROTATION") ? esriFieldType.esriFieldTypeDouble : esriFieldType.esriFieldTypeInteger)));
      }
    }

    protected override IField ExtraField
    {
      get
      {
        if (_geometryType == esriGeometryType.esriGeometryNull) return null;
        if (_shapeField != null) return _shapeField;
        IGeometryDefEdit geometryDef = new GeometryDefClass();
        geometryDef.GeometryType = _geometryType;
        IFieldEdit shape = new FieldClass();
        shape.Name_2 = "SHAPE";
        shape.Type_2 = esriFieldType.esriFieldTypeGeometry;
        shape.IsNullable_2 = true;
        shape.GeometryDef_2 = (IGeometryDef)geometryDef;
        return shape;
      }
    }

    public override string[] PredefinedAttributeNames
    {
      get { return new[] { "ISDISPLAYED", "ISINITIAL" }.Concat(TypeFieldNames(_type).Where(n => !n.EndsWith("TID") && n != "REFERENCELINK")).ToArray(); }
    }

    // the schematic features of this class in the dataset's diagrams
    public override int RowCount(IQueryFilter QueryFilter) { return Owner.Diagrams.Sum(d => d.Features.Count(f => f == this)); }

    public ISchematicElementClass Parent
    {
      get { return (_parent != null) ? (ISchematicElementClass)_parent.Outer : null; }
      set
      {
        SchematicElementClass parent = (value != null) ? Owner.Own(value) : null;
        if (parent != null && parent._type != _type) throw new ArgumentException("The parent class must be of the same element type.");
        for (SchematicElementClass p = parent; p != null; p = p._parent)
          if (p == this) throw new ArgumentException("A class cannot be its own ancestor.");
        _parent = parent;
        Changed();
      }
    }

    public esriSchematicElementType SchematicElementType { get { return _type; } }
    public esriGeometryType GeometryType { get { return _geometryType; } }

    public IField ShapeField
    {
      get { return ExtraField; }
      set
      {
        _shapeField = value;
        if (value != null && value.GeometryDef != null) _geometryType = value.GeometryDef.GeometryType;
        Changed();
      }
    }

    public ISchematicDataSource AssociatedObjectClassDataSource { get { return _associatedDataSource; } }
    public int AssociatedObjectClassID { get { return _associatedObjectClassID; } }

    // once associated, the associated object class: a table of its data source's geodatabase
    public override IClass Class
    {
      get
      {
        if (_associatedDataSource == null) return base.Class;
        return FileGdbFeatureDataset.AllTables(((IWorkspace)_associatedDataSource.Object).PathName).Find(t => t.ObjectClassID == _associatedObjectClassID);
      }
    }

    public void AlterAssociatedObjectClass(ISchematicDataSource DataSource, int ObjectClassID)
    {
      _associatedDataSource = Owner.OwnDataSource(DataSource);
      _associatedObjectClassID = ObjectClassID;
      Changed();
    }

    public IEnumSchematicDiagramClass AssociatedSchematicDiagramClasses
    {
      get { return new EnumDiagramClasses(Owner.DiagramClasses.Where(d => d.Associations.Contains(this)).Select(d => (ISchematicDiagramClass)d.Outer)); }
    }

    public override void Delete(bool WithChildren)
    {
      foreach (SchematicElementClass child in Children.Cast<SchematicElementClass>().ToList())
      {
        if (WithChildren) child.Delete(true);
        else child._parent = _parent;
      }
      foreach (SchematicDiagramClass d in Owner.DiagramClasses)
        d.Forget(this);
      foreach (SchematicDiagram d in Owner.Diagrams)
        d.Features.RemoveAll(f => f == this);
      Owner.ElementClasses.Remove(this);
      IsDeleted = true;
      Changed();
    }

    internal override bool RefersTo(SchematicDataSourceClass dataSource)
    {
      return _associatedDataSource == dataSource || base.RefersTo(dataSource);
    }

    #region file

    internal override void Write(XElement e)
    {
      base.Write(e);
      e.Add(new XAttribute("type", (int)_type), new XAttribute("geometryType", (int)_geometryType),
            new XAttribute("associatedObjectClassID", _associatedObjectClassID));
      if (_parent != null) e.Add(new XAttribute("parent", _parent.Name));
      if (_associatedDataSource != null) e.Add(new XAttribute("associatedDataSource", _associatedDataSource.Name));
    }

    internal override void Read(XElement e)
    {
      base.Read(e);
      _geometryType = (esriGeometryType)(int)e.Attribute("geometryType");
      _associatedObjectClassID = (int)e.Attribute("associatedObjectClassID");
      _associatedDataSource = Owner.FindDataSource((string)e.Attribute("associatedDataSource"));
    }

    internal void ReadLinks(XElement e)
    {
      _parent = Owner.FindElementClass((string)e.Attribute("parent"));
    }

    #endregion
  }

  #endregion
  #region attributes

  // An attribute of one of the 11 kinds (its CLSID). Made alone through ClassRegistry it
  // belongs to no class; CreateSchematicAttribute attaches it to one.
  public abstract class SchematicAttribute : ISchematicAttribute, ISchematicAttributeManagement
  {
    internal string KindID;
    private SchematicObjectClass _class;
    private string _name;
    private esriSchematicAttributeStorageMode _storageMode = esriSchematicAttributeStorageMode.esriAttributeStorageNone;
    private esriSchematicAttributeEvaluationMode _evaluationMode = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly;

    internal static SchematicAttribute Create(UID clsid)
    {
      string kind = ClassRegistry.Normalize((clsid != null) ? clsid.Value as string : null);
      System.Func<SchematicAttribute> create;
      if (!SchematicClasses.AttributeKinds.TryGetValue(kind, out create))
        throw new ArgumentException("Unknown attribute kind " + kind + ".");
      SchematicAttribute attribute = create();
      attribute.KindID = kind;
      return attribute;
    }

    internal void Attach(SchematicObjectClass objectClass, string name) { _class = objectClass; _name = name; }
    internal void Detach() { _class = null; }

    protected void Changed() { if (_class != null) _class.Owner.RaiseChanged(); }
    protected SchematicDatasetClass Owner { get { return (_class != null) ? _class.Owner : null; } }

    public string Name
    {
      get { return _name; }
      set
      {
        if (value == _name) return;
        if (string.IsNullOrEmpty(value)) throw new ArgumentException("An attribute needs a name.");
        if (_class != null)
        {
          SchematicAttribute other = _class.FindAttribute(value);
          if (other != null && other != this) throw new ArgumentException("An attribute named " + value + " already exists.");
        }
        _name = value;
        Changed();
      }
    }

    public UID CLSID { get { return SchematicClasses.NewUID(KindID); } }

    public void Delete()
    {
      if (_class == null) return;
      SchematicObjectClass objectClass = _class;
      _class = null;
      objectClass.RemoveAttribute(this);
    }

    public ISchematicObjectClass SchematicObjectClass { get { return (_class != null) ? (ISchematicObjectClass)_class.Outer : null; } }

    public esriSchematicAttributeStorageMode StorageMode
    {
      get { return _storageMode; }
      set
      {
        _storageMode = value;
        // a value that is not stored can only be evaluated when it is read
        if (value == esriSchematicAttributeStorageMode.esriAttributeStorageNone && IsStoredEvaluation(_evaluationMode))
          _evaluationMode = esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnTheFly;
        Changed();
      }
    }

    public esriSchematicAttributeEvaluationMode EvaluationMode
    {
      get { return _evaluationMode; }
      set
      {
        if (_storageMode == esriSchematicAttributeStorageMode.esriAttributeStorageNone && IsStoredEvaluation(value))
          throw new InvalidOperationException("An attribute evaluated on build or on load must be stored.");
        _evaluationMode = value;
        Changed();
      }
    }

    private static bool IsStoredEvaluation(esriSchematicAttributeEvaluationMode mode)
    {
      return mode == esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnBuild ||
             mode == esriSchematicAttributeEvaluationMode.esriAttributeEvaluationOnLoad;
    }

    // a predefined attribute fills one of the predefined columns of its class
    public bool IsPredefined
    {
      get { return _class != null && _class.PredefinedAttributeNames.Contains(_name, StringComparer.OrdinalIgnoreCase); }
    }

    internal void CopyManagementFrom(SchematicAttribute other)
    {
      _storageMode = other._storageMode;
      _evaluationMode = other._evaluationMode;
    }

    internal virtual bool RefersTo(SchematicDataSourceClass dataSource) { return false; }

    #region file

    internal XElement ToXml()
    {
      XElement e = new XElement("Attribute", new XAttribute("kind", KindID), new XAttribute("name", _name),
                                new XAttribute("storageMode", (int)_storageMode), new XAttribute("evaluationMode", (int)_evaluationMode));
      WriteProperties(e);
      return e;
    }

    internal static SchematicAttribute FromXml(XElement e, SchematicDatasetClass owner)
    {
      SchematicAttribute attribute = Create(SchematicClasses.NewUID((string)e.Attribute("kind")));
      attribute._storageMode = (esriSchematicAttributeStorageMode)(int)e.Attribute("storageMode");
      attribute._evaluationMode = (esriSchematicAttributeEvaluationMode)(int)e.Attribute("evaluationMode");
      attribute.ReadProperties(e, owner);
      return attribute;
    }

    protected virtual void WriteProperties(XElement e) { }
    protected virtual void ReadProperties(XElement e, SchematicDatasetClass owner) { }

    protected static void Put(XElement e, string name, string value)
    {
      if (value != null) e.Add(new XElement(name, value));
    }

    protected static void PutList(XElement e, string name, object value)
    {
      string[] items = value as string[];
      if (items != null) e.Add(new XElement(name, items.Select(i => new XElement("Item", i))));
    }

    protected static string Get(XElement e, string name) { return (string)e.Element(name); }

    protected static string[] GetList(XElement e, string name)
    {
      XElement list = e.Element(name);
      return (list != null) ? list.Elements("Item").Select(i => i.Value).ToArray() : null;
    }

    protected static object CopyList(object value)
    {
      string[] items = value as string[];
      return (items != null) ? items.Clone() : null;
    }

    #endregion
  }

  public class SchematicAttributeAssociatedField : SchematicAttribute, ISchematicAttributeAssociatedField
  {
    private string _associatedFieldName;
    public string AssociatedFieldName { get { return _associatedFieldName; } set { _associatedFieldName = value; Changed(); } }
    protected override void WriteProperties(XElement e) { Put(e, "AssociatedFieldName", _associatedFieldName); }
    protected override void ReadProperties(XElement e, SchematicDatasetClass owner) { _associatedFieldName = Get(e, "AssociatedFieldName"); }
  }

  public class SchematicAttributeConstant : SchematicAttribute, ISchematicAttributeConstant
  {
    private object _constantValue;
    public object ConstantValue { get { return _constantValue; } set { _constantValue = value; Changed(); } }

    protected override void WriteProperties(XElement e)
    {
      if (_constantValue != null)
        e.Add(new XElement("ConstantValue", new XAttribute("type", _constantValue.GetType().FullName),
                           Convert.ToString(_constantValue, System.Globalization.CultureInfo.InvariantCulture)));
    }

    protected override void ReadProperties(XElement e, SchematicDatasetClass owner)
    {
      XElement v = e.Element("ConstantValue");
      if (v == null) return;
      Type type = Type.GetType((string)v.Attribute("type")) ?? typeof(string);
      _constantValue = Convert.ChangeType(v.Value, type, System.Globalization.CultureInfo.InvariantCulture);
    }
  }

  public class SchematicAttributeDynamic : SchematicAttribute, ISchematicAttributeDynamic { }

  public class SchematicAttributeStatic : SchematicAttribute, ISchematicAttributeStatic { }

  public class SchematicAttributeField : SchematicAttribute, ISchematicAttributeField
  {
    private object _fieldNames;
    public object FieldNames { get { return CopyList(_fieldNames); } set { _fieldNames = CopyList(value); Changed(); } }
    protected override void WriteProperties(XElement e) { PutList(e, "FieldNames", _fieldNames); }
    protected override void ReadProperties(XElement e, SchematicDatasetClass owner) { _fieldNames = GetList(e, "FieldNames"); }
  }

  public class SchematicAttributeFormatted : SchematicAttribute, ISchematicAttributeFormatted
  {
    private string _format;
    private object _parameterNames;
    public string Format { get { return _format; } set { _format = value; Changed(); } }
    public object ParameterNames { get { return CopyList(_parameterNames); } set { _parameterNames = CopyList(value); Changed(); } }
    protected override void WriteProperties(XElement e) { Put(e, "Format", _format); PutList(e, "ParameterNames", _parameterNames); }
    protected override void ReadProperties(XElement e, SchematicDatasetClass owner) { _format = Get(e, "Format"); _parameterNames = GetList(e, "ParameterNames"); }
  }

  public class SchematicAttributeFunction : SchematicAttribute, ISchematicAttributeFunction
  {
    private string _userProgId, _functionName;
    private object _parameterNames;
    public string UserProgId { get { return _userProgId; } set { _userProgId = value; Changed(); } }
    public string FunctionName { get { return _functionName; } set { _functionName = value; Changed(); } }
    public object ParameterNames { get { return CopyList(_parameterNames); } set { _parameterNames = CopyList(value); Changed(); } }

    protected override void WriteProperties(XElement e)
    {
      Put(e, "UserProgId", _userProgId); Put(e, "FunctionName", _functionName); PutList(e, "ParameterNames", _parameterNames);
    }

    protected override void ReadProperties(XElement e, SchematicDatasetClass owner)
    {
      _userProgId = Get(e, "UserProgId"); _functionName = Get(e, "FunctionName"); _parameterNames = GetList(e, "ParameterNames");
    }
  }

  public class SchematicAttributeGeometry : SchematicAttribute, ISchematicAttributeGeometry
  {
    private esriSchematicAttributeGeometryType _geometryType;
    private string _fieldName;
    public esriSchematicAttributeGeometryType AttributeGeometryType { get { return _geometryType; } set { _geometryType = value; Changed(); } }
    public string FieldName { get { return _fieldName; } set { _fieldName = value; Changed(); } }
    protected override void WriteProperties(XElement e) { Put(e, "AttributeGeometryType", ((int)_geometryType).ToString()); Put(e, "FieldName", _fieldName); }

    protected override void ReadProperties(XElement e, SchematicDatasetClass owner)
    {
      _geometryType = (esriSchematicAttributeGeometryType)(int)e.Element("AttributeGeometryType");
      _fieldName = Get(e, "FieldName");
    }
  }

  public class SchematicAttributeProperty : SchematicAttribute, ISchematicAttributeProperty
  {
    private string _propertyName, _fieldName;
    public string PropertyName { get { return _propertyName; } set { _propertyName = value; Changed(); } }
    public string FieldName { get { return _fieldName; } set { _fieldName = value; Changed(); } }
    protected override void WriteProperties(XElement e) { Put(e, "PropertyName", _propertyName); Put(e, "FieldName", _fieldName); }
    protected override void ReadProperties(XElement e, SchematicDatasetClass owner) { _propertyName = Get(e, "PropertyName"); _fieldName = Get(e, "FieldName"); }
  }

  public class SchematicAttributeQuery : SchematicAttribute, ISchematicAttributeQuery
  {
    private string _queryString, _fieldName;
    private SchematicDataSourceClass _dataSource;
    private List<QueryParameter> _queryParameters;
    private bool _useAssociatedFeatureDataSource;

    public string QueryString { get { return _queryString; } set { _queryString = value; Changed(); } }
    public string FieldName { get { return _fieldName; } set { _fieldName = value; Changed(); } }
    public bool UseAssociatedFeatureDataSource { get { return _useAssociatedFeatureDataSource; } set { _useAssociatedFeatureDataSource = value; Changed(); } }

    public ISchematicDataSource SchematicDataSource
    {
      get { return _dataSource; }
      set { _dataSource = (Owner != null) ? Owner.OwnDataSource(value) : value as SchematicDataSourceClass; Changed(); }
    }

    public IEnumSchematicQueryParameter SchematicQueryParameters
    {
      get { return QueryParameter.ToEnum(_queryParameters); }
      set { _queryParameters = QueryParameter.FromEnum(value); Changed(); }
    }

    internal override bool RefersTo(SchematicDataSourceClass dataSource) { return _dataSource == dataSource; }

    protected override void WriteProperties(XElement e)
    {
      Put(e, "QueryString", _queryString);
      Put(e, "FieldName", _fieldName);
      Put(e, "UseAssociatedFeatureDataSource", _useAssociatedFeatureDataSource.ToString());
      if (_dataSource != null) Put(e, "DataSource", _dataSource.Name);
      if (_queryParameters != null) e.Add(new XElement("QueryParameters", _queryParameters.Select(p => p.ToXml())));
    }

    protected override void ReadProperties(XElement e, SchematicDatasetClass owner)
    {
      _queryString = Get(e, "QueryString");
      _fieldName = Get(e, "FieldName");
      _useAssociatedFeatureDataSource = (bool?)e.Element("UseAssociatedFeatureDataSource") ?? false;
      _dataSource = owner.FindDataSource(Get(e, "DataSource"));
      XElement qps = e.Element("QueryParameters");
      if (qps != null) _queryParameters = qps.Elements().Select(QueryParameter.FromXml).ToList();
    }
  }

  public class SchematicAttributeScript : SchematicAttribute, ISchematicAttributeScript
  {
    private string _script;
    private object _parameterNames;
    public string Script { get { return _script; } set { _script = value; Changed(); } }
    public object ParameterNames { get { return CopyList(_parameterNames); } set { _parameterNames = CopyList(value); Changed(); } }
    protected override void WriteProperties(XElement e) { Put(e, "Script", _script); PutList(e, "ParameterNames", _parameterNames); }
    protected override void ReadProperties(XElement e, SchematicDatasetClass owner) { _script = Get(e, "Script"); _parameterNames = GetList(e, "ParameterNames"); }
  }

  #endregion
  #region data sources and diagrams

  // A data source: a named geodatabase folder. The default one is the dataset's own folder.
  public class SchematicDataSourceClass : ISchematicDataSource, ISchematicDataSourceDesign
  {
    internal readonly SchematicDatasetClass Owner;
    private readonly SchematicGDBConnectionClass _connection;

    internal SchematicDataSourceClass(SchematicDatasetClass owner, int id, string name, string path)
    {
      Owner = owner;
      ID = id;
      Name = name;
      _connection = new SchematicGDBConnectionClass(path) { Changed = owner.RaiseChanged, Folder = System.IO.Path.GetDirectoryName(owner.FilePath) };
    }

    public string Name { get; private set; }
    public int ID { get; private set; }
    public string Path { get { return _connection.Path; } }
    public ISchematicConnection SchematicConnection { get { return _connection; } }
    internal SchematicGDBConnectionClass Connection { get { return _connection; } }

    // the workspace, opened when needed
    public object Object
    {
      get
      {
        if (_connection.State != esriSchematicConnectionState.esriSchematicConnectionStateOpen) _connection.Open();
        return _connection.Object;
      }
    }

    public void Delete()
    {
      if (this == Owner.DefaultDataSource) throw new InvalidOperationException("The default data source cannot be deleted.");
      if (!IsUnused()) throw new InvalidOperationException("The data source " + Name + " is in use.");
      Owner.DataSources.Remove(this);
      Owner.RaiseChanged();
    }

    // no class, attribute or diagram refers to it; the default data source is always in use
    public bool IsUnused()
    {
      if (this == Owner.DefaultDataSource) return false;
      return !Owner.ObjectClasses.Any(c => c.RefersTo(this)) && !Owner.Diagrams.Any(d => d.DataSource == this);
    }

    public IEnumSchematicDiagram FindRelatedDiagrams()
    {
      return new EnumDiagrams(Owner.Diagrams.Where(d => d.DataSource == this).Cast<ISchematicDiagram>());
    }

    // the tables of the geodatabase folder and the feature classes of its feature datasets
    public object get_TableNames(bool SystemTables)
    {
      return FileGdbFeatureDataset.AllTables(((IWorkspace)Object).PathName).Select(t => t.Name).ToArray();
    }

    public ISchematicRecordset CreateSchematicRecordsetFromQuery(string Query)
    {
      return new SchematicRecordsetClass(((IWorkspace)Object).PathName, Query);
    }

    public ISchematicRecordset CreateSchematicRecordsetFromTable(string TableName)
    {
      return new SchematicRecordsetClass(((IWorkspace)Object).PathName, "SELECT * FROM " + TableName);
    }
  }

  // Closed until opened; opened with a VERSION property, its workspace is a versioned one.
  public class SchematicGDBConnectionClass : ISchematicConnection, ISchematicGDBConnection, ISchematicConnectionEdit
  {
    private IWorkspace _workspace;
    // the connection properties besides DATABASE (the Path)
    internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    internal Action Changed;
    // the dataset file's folder, from which a relative Path is taken
    internal string Folder;

    internal SchematicGDBConnectionClass(string path)
    {
      Path = path;
      State = esriSchematicConnectionState.esriSchematicConnectionStateClosed;
    }

    // as read from the dataset file or given by the user, relative or absolute
    public string Path { get; private set; }
    internal string FullPath { get { return System.IO.Path.GetFullPath(System.IO.Path.Combine(Folder, Path)); } }
    public esriSchematicConnectionState State { get; private set; }
    public string Description { get { return Path; } }
    public object Object { get { return _workspace; } }
    public IWorkspaceName WorkspaceName { get { return new FileGdbWorkspaceName(FullPath) { Properties = ConnectionProperties }; } }

    public IPropertySet ConnectionProperties
    {
      get
      {
        IPropertySet properties = new PropertySetClass();
        properties.SetProperty("DATABASE", Path);
        foreach (KeyValuePair<string, string> property in Properties) properties.SetProperty(property.Key, property.Value);
        return properties;
      }
      set
      {
        Properties.Clear();
        foreach (KeyValuePair<string, object> property in ((PropertySetClass)value).Properties)
        {
          string text = (property.Value == null) ? string.Empty : property.Value.ToString().Trim();
          if (string.Equals(property.Key, "DATABASE", StringComparison.OrdinalIgnoreCase)) Path = text;
          else if (text.Length > 0) Properties[property.Key] = text;
        }
        _workspace = null;
        State = esriSchematicConnectionState.esriSchematicConnectionStateClosed;
        if (Changed != null) Changed();
      }
    }

    public void Open()
    {
      if (!Directory.Exists(FullPath))
      {
        State = esriSchematicConnectionState.esriSchematicConnectionStateInvalid;
        throw new DirectoryNotFoundException("The geodatabase " + FullPath + " does not exist.");
      }
      _workspace = Properties.ContainsKey("VERSION") ? new VersionedFileGdbWorkspace(FullPath, ConnectionProperties) : new FileGdbWorkspace(FullPath);
      State = esriSchematicConnectionState.esriSchematicConnectionStateOpen;
    }
  }

  public class SchematicDiagram : ISchematicDiagram, ISchematicDataSourceManager
  {
    private readonly SchematicDatasetClass _owner;
    internal SchematicDiagramClass DiagramClass;
    internal SchematicDataSourceClass DataSource;
    // its schematic features, each kept as the element class it belongs to
    internal readonly List<SchematicElementClass> Features = new List<SchematicElementClass>();

    internal SchematicDiagram(SchematicDatasetClass owner) { _owner = owner; }

    public string Name { get; internal set; }
    public ISchematicDiagramClass SchematicDiagramClass { get { return (DiagramClass != null) ? (ISchematicDiagramClass)DiagramClass.Outer : null; } }
    public DateTime CreationDate { get; internal set; }
    public DateTime LastUpdateDate { get; internal set; }
    public DateTime LastModificationDate { get; internal set; }
    public string Creator { get; internal set; }
    public string UpdatedBy { get; internal set; }
    public string ModifiedBy { get; internal set; }

    // The data source of the diagram, named OldName, becomes NewName.
    public void ReplaceDataSource(string OldName, string NewName, ITrackCancel TrackCancel)
    {
      // TrackCancel is ignored in this stub, unlike ArcObjects, where an ITrackCancel passed to a
      // long operation reports its progress and lets it be cancelled.
      if (DataSource == null || !string.Equals(DataSource.Name, OldName, StringComparison.OrdinalIgnoreCase)) return;
      SchematicDataSourceClass replacement = _owner.FindDataSource(NewName);
      if (replacement == null) throw new ArgumentException("No data source named " + NewName + ".");
      DataSource = replacement;
      _owner.RaiseChanged();
    }

    internal XElement ToXml()
    {
      XElement e = new XElement("Diagram", new XAttribute("name", Name), new XAttribute("class", DiagramClass.Name),
        new XAttribute("creationDate", CreationDate), new XAttribute("lastUpdateDate", LastUpdateDate),
        new XAttribute("lastModificationDate", LastModificationDate));
      if (DataSource != null) e.Add(new XAttribute("dataSource", DataSource.Name));
      if (Creator != null) e.Add(new XAttribute("creator", Creator));
      if (UpdatedBy != null) e.Add(new XAttribute("updatedBy", UpdatedBy));
      if (ModifiedBy != null) e.Add(new XAttribute("modifiedBy", ModifiedBy));
      e.Add(Features.Select(f => new XElement("Feature", new XAttribute("elementClass", f.Name))));
      return e;
    }

    internal static SchematicDiagram FromXml(SchematicDatasetClass owner, XElement e)
    {
      SchematicDiagram diagram = new SchematicDiagram(owner)
      {
        Name = (string)e.Attribute("name"),
        DiagramClass = owner.FindDiagramClass((string)e.Attribute("class")),
        DataSource = owner.FindDataSource((string)e.Attribute("dataSource")),
        CreationDate = (DateTime)e.Attribute("creationDate"),
        LastUpdateDate = (DateTime)e.Attribute("lastUpdateDate"),
        LastModificationDate = (DateTime)e.Attribute("lastModificationDate"),
        Creator = (string)e.Attribute("creator"),
        UpdatedBy = (string)e.Attribute("updatedBy"),
        ModifiedBy = (string)e.Attribute("modifiedBy"),
      };
      diagram.Features.AddRange(e.Elements("Feature").Select(f => owner.FindElementClass((string)f.Attribute("elementClass"))).Where(c => c != null));
      return diagram;
    }
  }

  #endregion

  #region dataset

  // A schematic dataset: the file "<Name>.schematic.xml" in a *.gdb folder. Open reads it,
  // Save writes it; the lock is written to the file at once when it is set.
  public class SchematicDatasetClass : ISchematicDataset, IDataset, ISchematicWorkspace, ISchematicDatasetEvents_Event,
    ISchematicDiagramClassContainer, ISchematicElementClassContainer, ISchematicDataSourceContainer,
    ISchematicDatasetLock, ISchematicDatabaseRelease, ISchematicDatasetDesign, ISchematicDatasetImport
  {
    /// <summary>
    /// This stub keeps a whole dataset as one XML file in the .gdb folder, whereas ArcGIS
    /// Schematics keeps a schematic dataset as tables inside the geodatabase itself.
    /// </summary>
    public const string FileExtension = ".schematic.xml";
    public const int CurrentMajorVersion = 7;
    public const int CurrentMinorVersion = 0;

    private readonly string _path;
    private int _nextID = 1;
    internal readonly List<SchematicDiagramClass> DiagramClasses = new List<SchematicDiagramClass>();
    internal readonly List<SchematicElementClass> ElementClasses = new List<SchematicElementClass>();
    internal readonly List<SchematicDataSourceClass> DataSources = new List<SchematicDataSourceClass>();
    internal readonly List<SchematicDiagram> Diagrams = new List<SchematicDiagram>();
    internal SchematicDataSourceClass DefaultDataSource;

    public event ISchematicDatasetEvents_OnChangeDatasetEventHandler OnChangeDataset;

    static SchematicDatasetClass() { ImportLayersDialogHost.Register(); }

    private SchematicDatasetClass(string path)
    {
      _path = path;
      MajorVersion = CurrentMajorVersion;
      MinorVersion = CurrentMinorVersion;
    }

    #region files

    public static string NameFromPath(string path)
    {
      string fileName = Path.GetFileName(path);
      return fileName.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase) ? fileName.Substring(0, fileName.Length - FileExtension.Length) : fileName;
    }

    public static string FullNameFromPath(string path)
    {
      return Path.Combine(Path.GetDirectoryName(path), NameFromPath(path));
    }

    // The dataset file a path names (with or without the extension); null when there is none.
    public static string FindFile(string path)
    {
      if (string.IsNullOrEmpty(path)) return null;
      string file = Path.GetFullPath(path.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase) ? path : path + FileExtension);
      string folder = Path.GetDirectoryName(file);
      if (folder == null || !folder.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase)) return null;
      return File.Exists(file) ? file : null;
    }

    public static SchematicDatasetClass Open(string path)
    {
      string file = FindFile(path);
      if (file == null) throw new FileNotFoundException("No schematic dataset at " + path + ".");
      SchematicDatasetClass dataset = new SchematicDatasetClass(file);
      dataset.Read(XDocument.Load(file).Root);
      return dataset;
    }

    // Creates the file of a new, empty dataset in a geodatabase folder (made when missing).
    public static SchematicDatasetClass Create(string geodatabasePath, string name)
    {
      if (!geodatabasePath.TrimEnd('/', '\\').EndsWith(".gdb", StringComparison.OrdinalIgnoreCase))
        throw new ArgumentException("A geodatabase is a folder whose name ends in .gdb.");
      if (string.IsNullOrEmpty(name)) throw new ArgumentException("A dataset needs a name.");
      Directory.CreateDirectory(geodatabasePath);
      string file = Path.Combine(Path.GetFullPath(geodatabasePath), name + FileExtension);
      if (File.Exists(file)) throw new IOException("The dataset " + file + " already exists.");
      SchematicDatasetClass dataset = new SchematicDatasetClass(file);
      string folder = Path.GetDirectoryName(file);
      dataset.DefaultDataSource = new SchematicDataSourceClass(dataset, dataset.NewID(), Path.GetFileName(folder), ".");
      dataset.DataSources.Add(dataset.DefaultDataSource);
      dataset.Write(null).Save(file);
      return dataset;
    }

    public string FilePath { get { return _path; } }

    #endregion

    internal int NewID() { return _nextID++; }

    internal void RaiseChanged()
    {
      HasChanged = true;
      ISchematicDatasetEvents_OnChangeDatasetEventHandler handler = OnChangeDataset;
      if (handler != null) handler(this);
    }

    internal IEnumerable<SchematicObjectClass> ObjectClasses { get { return DiagramClasses.Cast<SchematicObjectClass>().Concat(ElementClasses); } }

    internal SchematicDiagramClass FindDiagramClass(string name)
    {
      return (name == null) ? null : DiagramClasses.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    internal SchematicElementClass FindElementClass(string name)
    {
      return (name == null) ? null : ElementClasses.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    internal SchematicDataSourceClass FindDataSource(string name)
    {
      return (name == null) ? null : DataSources.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    internal SchematicElementClass Own(ISchematicElementClass elementClass)
    {
      SchematicElementClass own = ClassProxy.Unwrap<SchematicElementClass>(elementClass);
      if (own == null || own.Owner != this || own.IsDeleted) throw new ArgumentException("The element class is not a class of this dataset.");
      return own;
    }

    internal SchematicDataSourceClass OwnDataSource(ISchematicDataSource dataSource)
    {
      if (dataSource == null) return null;
      SchematicDataSourceClass own = dataSource as SchematicDataSourceClass;
      if (own == null || own.Owner != this || !DataSources.Contains(own)) throw new ArgumentException("The data source is not a data source of this dataset.");
      return own;
    }

    #region ISchematicDataset, IDataset

    public string Name { get { return NameFromPath(_path); } }
    public IName FullName { get { return new SchematicDatasetName(_path); } }
    public esriDatasetType Type { get { return esriDatasetType.esriDTSchematicDataset; } }
    public bool HasChanged { get; set; }
    public ISchematicDataSource DefaultSchematicDataSource { get { return DefaultDataSource; } }
    public ISchematicWorkspace SchematicWorkspace { get { return this; } }
    public IWorkspace Workspace { get { return new FileGdbWorkspace(Path.GetDirectoryName(_path)); } }

    public ISchematicDiagramClass CreateSchematicDiagramClass(string Name)
    {
      if (string.IsNullOrEmpty(Name)) throw new ArgumentException("A class needs a name.");
      if (FindDiagramClass(Name) != null) throw new ArgumentException("A diagram class named " + Name + " already exists.");
      SchematicDiagramClass diagramClass = new SchematicDiagramClass(this, Name);
      DiagramClasses.Add(diagramClass);
      RaiseChanged();
      return (ISchematicDiagramClass)diagramClass.Outer;
    }

    public ISchematicElementClass CreateSchematicElementClass(string Name, esriSchematicElementType Type)
    {
      if (string.IsNullOrEmpty(Name)) throw new ArgumentException("A class needs a name.");
      if (FindElementClass(Name) != null) throw new ArgumentException("An element class named " + Name + " already exists.");
      SchematicElementClass elementClass = new SchematicElementClass(this, Name, Type);
      ElementClasses.Add(elementClass);
      RaiseChanged();
      return (ISchematicElementClass)elementClass.Outer;
    }

    // Writes the file; the lock in the file is kept as it is there.
    public void Save(esriArcGISVersion Version, bool DeleteTables)
    {
      if (Version != esriArcGISVersion.esriArcGISVersionCurrent)
        throw new NotSupportedException("The stand-in saves datasets in the current release only.");
      MajorVersion = CurrentMajorVersion;
      MinorVersion = CurrentMinorVersion;
      Write(ReadLock()).Save(_path);
      foreach (SchematicObjectClass c in ObjectClasses) c.IsPersisted = true;
      HasChanged = false;
    }

    #endregion

    #region containers

    public IEnumSchematicDiagramClass SchematicDiagramClasses
    {
      get { return new EnumDiagramClasses(DiagramClasses.Select(c => (ISchematicDiagramClass)c.Outer)); }
    }

    public ISchematicDiagramClass GetSchematicDiagramClass(string Name)
    {
      SchematicDiagramClass c = FindDiagramClass(Name);
      return (c != null) ? (ISchematicDiagramClass)c.Outer : null;
    }

    public IEnumSchematicElementClass SchematicElementClasses
    {
      get { return new EnumElementClasses(ElementClasses.Select(c => (ISchematicElementClass)c.Outer)); }
    }

    public ISchematicElementClass GetSchematicElementClass(string Name)
    {
      SchematicElementClass c = FindElementClass(Name);
      return (c != null) ? (ISchematicElementClass)c.Outer : null;
    }

    public IEnumSchematicDataSource SchematicDataSources { get { return new EnumDataSources(DataSources.Cast<ISchematicDataSource>()); } }
    public ISchematicDataSource GetSchematicDataSource(string Name) { return FindDataSource(Name); }

    // Stand-in only (the editor's data-source page creates them): a data source over a geodatabase folder.
    public ISchematicDataSource CreateSchematicDataSource(string name, string geodatabasePath)
    {
      if (string.IsNullOrEmpty(name)) throw new ArgumentException("A data source needs a name.");
      if (FindDataSource(name) != null) throw new ArgumentException("A data source named " + name + " already exists.");
      SchematicDataSourceClass dataSource = new SchematicDataSourceClass(this, NewID(), name, geodatabasePath);
      DataSources.Add(dataSource);
      RaiseChanged();
      return dataSource;
    }

    // A data source over the geodatabase folder named by DATABASE, keeping the other connection properties.
    public ISchematicDataSource CreateSchematicDataSource(string Name, IPropertySet ConnectionProperties)
    {
      object database = ConnectionProperties.GetProperty("DATABASE");
      SchematicDataSourceClass dataSource = (SchematicDataSourceClass)CreateSchematicDataSource(Name, (database == null) ? string.Empty : database.ToString());
      dataSource.Connection.ConnectionProperties = ConnectionProperties;
      return dataSource;
    }

    // Stand-in only (diagrams are made by the host's builders): records a diagram of a class.
    public ISchematicDiagram CreateSchematicDiagram(string name, ISchematicDiagramClass diagramClass, ISchematicDataSource dataSource, string creator)
    {
      SchematicDiagramClass own = ClassProxy.Unwrap<SchematicDiagramClass>(diagramClass);
      if (own == null || own.Owner != this || own.IsDeleted) throw new ArgumentException("The diagram class is not a class of this dataset.");
      DateTime now = DateTime.UtcNow;
      SchematicDiagram diagram = new SchematicDiagram(this)
      {
        Name = name, DiagramClass = own, DataSource = OwnDataSource(dataSource),
        CreationDate = now, LastUpdateDate = now, LastModificationDate = now,
        Creator = creator, UpdatedBy = creator, ModifiedBy = creator,
      };
      Diagrams.Add(diagram);
      RaiseChanged();
      return diagram;
    }

    #endregion

    #region lock, release, design, import

    public string CurrentLock
    {
      get { return ReadLock(); }
      set
      {
        XDocument document = XDocument.Load(_path);
        document.Root.SetAttributeValue("lock", string.IsNullOrEmpty(value) ? null : value);
        document.Save(_path);
      }
    }

    private string ReadLock()
    {
      if (!File.Exists(_path)) return null;
      return (string)XDocument.Load(_path).Root.Attribute("lock");
    }

    public int MajorVersion { get; private set; }
    public int MinorVersion { get; private set; }
    public bool CurrentRelease { get { return MajorVersion == CurrentMajorVersion && MinorVersion == CurrentMinorVersion; } }

    public IEnumSchematicDataSource FindUnusedDataSources(ITrackCancel TrackCancel)
    {
      // TrackCancel is ignored in this stub, unlike ArcObjects, where an ITrackCancel passed to a
      // long operation reports its progress and lets it be cancelled.
      return new EnumDataSources(DataSources.Where(d => d.IsUnused()).Cast<ISchematicDataSource>());
    }

    // Gets or makes the element class named after the object class (a table of a .gdb folder),
    // associates it with the object class through the data source of that folder (made when
    // there is none) and with the diagram class; CreateAttributes adds an attribute for each
    // field of the object class (but its object ID, its shape and the names the element class
    // has already) that takes the field's value.
    public void ImportObjectClass(IObjectClass ObjectClass, ISchematicDiagramClass DiagramClass, bool CreateAttributes, esriSchematicElementType Type)
    {
      FileGdbTable table = ObjectClass as FileGdbTable;
      if (table == null) throw new ArgumentException("Only the tables of a geodatabase folder can be imported.");
      SchematicDiagramClass diagramClass = ClassProxy.Unwrap<SchematicDiagramClass>(DiagramClass);
      if (diagramClass == null || diagramClass.Owner != this || diagramClass.IsDeleted) throw new ArgumentException("The diagram class is not a class of this dataset.");

      string geodatabase = Path.GetDirectoryName(table.FilePath);
      if (!geodatabase.EndsWith(".gdb", StringComparison.OrdinalIgnoreCase)) geodatabase = Path.GetDirectoryName(geodatabase); // a feature dataset
      SchematicDataSourceClass dataSource = DataSources.FirstOrDefault(d => string.Equals(d.Connection.FullPath, geodatabase, StringComparison.OrdinalIgnoreCase));
      if (dataSource == null)
      {
        string name = Path.GetFileName(geodatabase);
        for (int n = 2; FindDataSource(name) != null; n++) name = Path.GetFileName(geodatabase) + n;
        dataSource = new SchematicDataSourceClass(this, NewID(), name, geodatabase);
        DataSources.Add(dataSource);
      }

      SchematicElementClass elementClass = FindElementClass(table.Name);
      if (elementClass == null)
      {
        elementClass = new SchematicElementClass(this, table.Name, Type);
        ElementClasses.Add(elementClass);
      }
      elementClass.AlterAssociatedObjectClass(dataSource, table.ObjectClassID);
      if (CreateAttributes)
      {
        IFields fields = table.Fields, own = elementClass.Fields;
        for (int i = 0; i < fields.FieldCount; i++)
        {
          IField field = fields.get_Field(i);
          bool taken = elementClass.FindAttribute(field.Name) != null;
          for (int j = 0; j < own.FieldCount && !taken; j++) taken = string.Equals(own.get_Field(j).Name, field.Name, StringComparison.OrdinalIgnoreCase);
          if (taken || field.Type == esriFieldType.esriFieldTypeOID || field.Type == esriFieldType.esriFieldTypeGeometry) continue;
          ISchematicAttributeAssociatedField attribute = (ISchematicAttributeAssociatedField)elementClass.CreateSchematicAttribute(field.Name, SchematicClasses.NewUID(SchematicClasses.AssociatedFieldKindID));
          attribute.AssociatedFieldName = field.Name;
        }
      }
      diagramClass.AssociateSchematicElementClass((ISchematicElementClass)elementClass.Outer);
      RaiseChanged();
    }

    #endregion

    #region file

    private XDocument Write(string currentLock)
    {
      XElement root = new XElement("SchematicDataset",
        new XAttribute("majorVersion", MajorVersion), new XAttribute("minorVersion", MinorVersion),
        new XAttribute("nextID", _nextID));
      if (!string.IsNullOrEmpty(currentLock)) root.Add(new XAttribute("lock", currentLock));
      foreach (SchematicDataSourceClass d in DataSources)
      {
        root.Add(new XElement("DataSource", new XAttribute("id", d.ID), new XAttribute("name", d.Name),
          new XAttribute("path", d.Path), new XAttribute("default", d == DefaultDataSource),
          d.Connection.Properties.Select(p => new XAttribute(p.Key.ToLowerInvariant(), p.Value))));
      }
      foreach (SchematicDiagramClass c in DiagramClasses) { XElement e = new XElement("DiagramClass"); c.Write(e); root.Add(e); }
      foreach (SchematicElementClass c in ElementClasses) { XElement e = new XElement("ElementClass"); c.Write(e); root.Add(e); }
      foreach (SchematicDiagram d in Diagrams) root.Add(d.ToXml());
      return new XDocument(root);
    }

    private void Read(XElement root)
    {
      MajorVersion = (int)root.Attribute("majorVersion");
      MinorVersion = (int)root.Attribute("minorVersion");
      _nextID = (int)root.Attribute("nextID");
      foreach (XElement e in root.Elements("DataSource"))
      {
        // a relative path is kept as it is and taken from the dataset file's folder when opened
        SchematicDataSourceClass d = new SchematicDataSourceClass(this, (int)e.Attribute("id"), (string)e.Attribute("name"), (string)e.Attribute("path"));
        DataSources.Add(d);
        foreach (string property in new[] { "SERVER", "INSTANCE", "USER", "VERSION" })
          if (e.Attribute(property.ToLowerInvariant()) != null) d.Connection.Properties[property] = (string)e.Attribute(property.ToLowerInvariant());
        if ((bool)e.Attribute("default")) DefaultDataSource = d;
      }
      List<KeyValuePair<SchematicDiagramClass, XElement>> diagramClasses = new List<KeyValuePair<SchematicDiagramClass, XElement>>();
      foreach (XElement e in root.Elements("DiagramClass"))
      {
        SchematicDiagramClass c = new SchematicDiagramClass(this, (string)e.Attribute("name"));
        c.Read(e);
        DiagramClasses.Add(c);
        diagramClasses.Add(new KeyValuePair<SchematicDiagramClass, XElement>(c, e));
      }
      List<KeyValuePair<SchematicElementClass, XElement>> elementClasses = new List<KeyValuePair<SchematicElementClass, XElement>>();
      foreach (XElement e in root.Elements("ElementClass"))
      {
        SchematicElementClass c = new SchematicElementClass(this, (string)e.Attribute("name"), (esriSchematicElementType)(int)e.Attribute("type"));
        c.Read(e);
        ElementClasses.Add(c);
        elementClasses.Add(new KeyValuePair<SchematicElementClass, XElement>(c, e));
      }
      foreach (KeyValuePair<SchematicDiagramClass, XElement> c in diagramClasses) c.Key.ReadLinks(c.Value);
      foreach (KeyValuePair<SchematicElementClass, XElement> c in elementClasses) c.Key.ReadLinks(c.Value);
      foreach (XElement e in root.Elements("Diagram")) Diagrams.Add(SchematicDiagram.FromXml(this, e));
      _nextID = (int)root.Attribute("nextID");
      HasChanged = false;
    }

    #endregion
  }

  public class SchematicDatasetName : IName
  {
    private readonly string _path;
    internal SchematicDatasetName(string path) { _path = path; }
    public object Open() { return SchematicDatasetClass.Open(_path); }
  }

  #endregion
}

// The layout algorithms and rule types registered under their categories. Each keeps its
// settings in public properties of simple types, which the dataset file keeps (ObjectStore).
namespace ESRI.ArcGIS.Schematic
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using ESRI.ArcGIS.Framework;

  // Stand-in only: what the native algorithm-properties dialog (stubs/native/SchematicUILib.c)
  // asks of the algorithm whose interface pointer it is given.
  [ComVisible(true), Guid("DE588A1C-ED5E-4D56-8794-19CF37A9EFE4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISchematicAlgorithmPropertyPage
  {
    [PreserveSig] int CanEditProperties();
    [PreserveSig] int EditProperties([MarshalAs(UnmanagedType.BStr)] string Title);
  }

  #region layout algorithms

  public abstract class SchematicAlgorithmClass : ISchematicAlgorithm, ISchematicAlgorithmPropertyPage
  {
    protected SchematicAlgorithmClass(string label) { Label = label; Available = true; }

    [Browsable(false)] public string Label { get; private set; }
    [Browsable(false)] public bool Available { get; set; }
    [Browsable(false)] public bool Overridable { get; set; }

    // the diagram class whose algorithm is edited, while its properties are edited
    [Browsable(false)] public ISchematicDiagramClassName SchematicDiagramClassName { get; set; }

    // the plain property sheet over the algorithm: 1 when it has something to edit / was edited
    public int CanEditProperties() { return new ComPropertySheetClass().CanEdit(Objects()) ? 1 : 0; }

    public int EditProperties(string Title)
    {
      IComPropertySheet sheet = new ComPropertySheetClass();
      sheet.Title = Title;
      return sheet.EditProperties(Objects(), 0) ? 1 : 0;
    }

    private ISet Objects()
    {
      ISet objects = new SetClass();
      objects.Add(this);
      return objects;
    }
  }

  public class SchematicHierarchicalLayoutClass : SchematicAlgorithmClass
  {
    public SchematicHierarchicalLayoutClass() : base("Hierarchical") { LayerSpacing = 2; NodeSpacing = 1; TopToBottom = true; }
    public double LayerSpacing { get; set; }
    public double NodeSpacing { get; set; }
    public bool TopToBottom { get; set; }
  }

  public class SchematicRadialLayoutClass : SchematicAlgorithmClass
  {
    public SchematicRadialLayoutClass() : base("Radial") { RadiusStep = 2; }
    public double RadiusStep { get; set; }
    public double StartAngle { get; set; }
  }

  public class SchematicGridLayoutClass : SchematicAlgorithmClass
  {
    public SchematicGridLayoutClass() : base("Grid") { Columns = 4; CellSize = 1; }
    public int Columns { get; set; }
    public double CellSize { get; set; }
  }

  // keeps the positions the elements have on the map: nothing to set
  public class SchematicGeographicLayoutClass : SchematicAlgorithmClass
  {
    public SchematicGeographicLayoutClass() : base("Geographic") { }
  }

  #endregion

  #region rule types

  public abstract class SchematicRuleClass : ISchematicRule, ISchematicRuleDesign
  {
    internal string RuleClassID;

    protected SchematicRuleClass(string name, string description) { Name = name; Description = description; }

    [Browsable(false)] public string Name { get; private set; }
    [Browsable(false)] public string Description { get; private set; }
    [Browsable(false)] public UID ClassID { get { return SchematicClasses.NewUID(RuleClassID); } }

    // the diagram class the rule belongs to or is edited for; Detach forgets it
    [Browsable(false)] public ISchematicDiagramClass SchematicDiagramClass { get; set; }
    public void Detach() { SchematicDiagramClass = null; }
  }

  public class SchematicNodeRemovalRuleClass : SchematicRuleClass
  {
    public SchematicNodeRemovalRuleClass() : base("Node Removal", "Removes the nodes of an element class from the diagrams it builds.") { ReconnectLinks = true; }
    public string ElementClassName { get; set; }
    public bool ReconnectLinks { get; set; }
  }

  public class SchematicLinkMergeRuleClass : SchematicRuleClass
  {
    public SchematicLinkMergeRuleClass() : base("Link Merge", "Merges two links that meet at a node no other link reaches.") { }
    public string LinkClassName { get; set; }
  }

  // nothing to set
  public class SchematicIsolatedNodeRemovalRuleClass : SchematicRuleClass
  {
    public SchematicIsolatedNodeRemovalRuleClass() : base("Isolated Node Removal", "Removes the nodes that no link reaches.") { }
  }

  // applies to diagram classes built from a network dataset only
  public class SchematicNetworkExpansionRuleClass : SchematicRuleClass, ISchematicRuleFilter
  {
    public SchematicNetworkExpansionRuleClass() : base("Network Expansion", "Adds the network elements next to the diagram's elements, up to a number of steps.") { Steps = 1; }
    public int Steps { get; set; }

    public bool CanApply(ISchematicBuilder Builder)
    {
      ISchematicBuilderDescription description = Builder as ISchematicBuilderDescription;
      return description != null && string.Equals(ClassRegistry.Normalize(description.ClassID.Value as string), SchematicClasses.NetworkDatasetBuilderID);
    }
  }

  #endregion
}

// The host's import-layers dialog, which ImportLayersDialog of the native stand-in
// (stubs/native/SchematicUILib.c) calls back: a plain browse for layer files; the feature class
// of each chosen feature layer is imported into the diagram class, as a link class for lines and
// a node class otherwise. Schematic layers are passed over.
namespace ESRI.ArcGIS.Schematic
{
  using System.IO;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using ESRI.ArcGIS.Catalog;
  using ESRI.ArcGIS.CatalogUI;

  internal static class ImportLayersDialogHost
  {
    private delegate bool ImportLayersDialog(IntPtr hWnd, [MarshalAs(UnmanagedType.Interface)] ISchematicDiagramClass diagramClass);
    private static readonly ImportLayersDialog Dialog = Show;

    [DllImport("SchematicUILib.dll")]
    private static extern void SetImportLayersDialog(ImportLayersDialog dialog);

    internal static void Register()
    {
      try { SetImportLayersDialog(Dialog); }
      catch (DllNotFoundException) { } // without the native stand-in nothing calls the dialog
    }

    // true when a layer was imported
    private static bool Show(IntPtr hWnd, ISchematicDiagramClass diagramClass)
    {
      bool imported = false;
      try
      {
        IGxDialog dialog = new GxDialogClass();
        dialog.Title = "Import layers";
        dialog.AllowMultiSelect = true;
        dialog.ObjectFilter = new GxFilterLayersClass();
        IEnumGxObject selection;
        if (!dialog.DoModalOpen(hWnd.ToInt32(), out selection)) return false;
        selection.Reset();
        for (IGxObject gxObject = selection.Next(); gxObject != null; gxObject = selection.Next())
        {
          FeatureLayerClass layer = ((IGxLayer)gxObject).Layer as FeatureLayerClass;
          if (layer == null) continue;
          IGxDataset data = GxCatalogClass.Resolve(layer.FeatureClassPath) as IGxDataset;
          IFeatureClass featureClass = (data != null) ? data.Dataset as IFeatureClass : null;
          if (featureClass == null) throw new FileNotFoundException("The layer " + layer.Name + " shows no feature class.");
          bool isLink = featureClass.ShapeType == esriGeometryType.esriGeometryLine || featureClass.ShapeType == esriGeometryType.esriGeometryPolyline;
          ((ISchematicDatasetImport)diagramClass.SchematicDataset).ImportObjectClass(featureClass, diagramClass, true,
            isLink ? esriSchematicElementType.esriSchematicLinkType : esriSchematicElementType.esriSchematicNodeType);
          imported = true;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Import layers", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      return imported;
    }
  }
}

namespace ESRI.ArcGIS.Schematic
{
  using System.Data;
  using System.Globalization;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;

  // A recordset over the rows of a table file (FileGdbTable) of a data source's folder. Its query
  // reads "SELECT <fields or *> FROM <table> [WHERE <condition>]", the condition written as for
  // DataTable.Select; each '?' in the condition is a parameter, replaced by its value (quoted
  // when the parameter is textual, else a number) before the rows are selected.
  public class SchematicRecordsetClass : ISchematicRecordset, ISchematicRecordsetDesign
  {
    private static readonly Regex SelectPattern = new Regex(@"^\s*SELECT\s+(?<fields>.+?)\s+FROM\s+(?<table>[^\s,]+)(\s+WHERE\s+(?<where>.+?))?\s*$",
      RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private readonly string _folder;
    private List<IField> _fields;
    private List<QueryParameter> _parameters;
    private DataTable _rows;
    private string _where;
    private DataRow[] _selected;
    private int _position;

    internal SchematicRecordsetClass(string folder, string query)
    {
      _folder = folder;
      Alter(query, null);
    }

    public string QueryString { get; private set; }
    public IFields Fields { get { return new FieldsClass(_fields); } }
    public IEnumSchematicQueryParameter SchematicQueryParameters { get { return QueryParameter.ToEnum(_parameters); } }

    // Parameters given must be as many as the '?' in the condition; without them each '?' is
    // a parameter without a name. A query without parameters selects its rows at once.
    public void Alter(string Query, IEnumSchematicQueryParameter Parameters)
    {
      Match match = SelectPattern.Match(Query ?? string.Empty);
      if (!match.Success) throw new ArgumentException("The query must read SELECT <fields> FROM <table> [WHERE <condition>]: " + Query);
      string tableName = match.Groups["table"].Value;
      FileGdbTable table = FileGdbFeatureDataset.AllTables(_folder).FirstOrDefault(t => t.Name.Equals(tableName, StringComparison.OrdinalIgnoreCase));
      if (table == null) throw new ArgumentException("There is no table " + tableName + " in " + _folder + ".");
      List<IField> tableFields = new List<IField>();
      IFields fields = table.Fields;
      for (int i = 0; i < fields.FieldCount; i++) tableFields.Add(fields.get_Field(i));
      List<IField> selectedFields = new List<IField>();
      foreach (string fieldName in match.Groups["fields"].Value.Split(',').Select(f => f.Trim()))
      {
        if (fieldName == "*") { selectedFields.AddRange(tableFields); continue; }
        IField field = tableFields.FirstOrDefault(f => f.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
        if (field == null) throw new ArgumentException("The table " + tableName + " has no field " + fieldName + ".");
        selectedFields.Add(field);
      }
      string where = match.Groups["where"].Value;
      int markers = where.Count(c => c == '?');
      List<QueryParameter> parameters = (Parameters != null) ? QueryParameter.FromEnum(Parameters)
        : Enumerable.Range(0, markers).Select(i => new QueryParameter { Name = string.Empty }).ToList();
      if (parameters.Count != markers) throw new ArgumentException("The query has " + markers + " parameters, not " + parameters.Count + ".");

      QueryString = Query;
      _fields = selectedFields;
      _parameters = parameters;
      _rows = table.Read();
      _where = where;
      _selected = (markers == 0) ? _rows.Select(where) : null;
      _position = 0;
    }

    public void SetParameterValues(ref object[] Values)
    {
      if (Values == null || Values.Length != _parameters.Count)
        throw new ArgumentException("The query has " + _parameters.Count + " parameters, not " + ((Values != null) ? Values.Length : 0) + " values.");
      StringBuilder where = new StringBuilder();
      int next = 0;
      foreach (char c in _where)
      {
        if (c != '?') { where.Append(c); continue; }
        string value = Convert.ToString(Values[next], CultureInfo.InvariantCulture) ?? string.Empty;
        double number;
        if (_parameters[next].Textual) where.Append("'").Append(value.Replace("'", "''")).Append("'");
        else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) where.Append(number.ToString("R", CultureInfo.InvariantCulture));
        else throw new FormatException("The value " + value + " of parameter " + (next + 1) + " is not a number.");
        next++;
      }
      _selected = _rows.Select(where.ToString());
      _position = 0;
    }

    public void MoveFirst() { _position = 0; }
    public void MoveNext() { _position++; }
    public bool IsEOF { get { return _position >= Selected.Length; } }
    public object get_RecordValue(string Name) { return Selected[_position][Name]; }

    private DataRow[] Selected
    {
      get
      {
        if (_selected == null) throw new InvalidOperationException("The query's parameters have no values.");
        return _selected;
      }
    }
  }
}
