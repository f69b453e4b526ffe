// Stand-in for the GIS host's system library (namespace ESRI.ArcGIS.esriSystem):
// only the types and members the code calls. There is no COM: creation by class id
// and by category goes through ClassRegistry. The licence service always refuses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ESRI.ArcGIS.esriSystem
{
  #region licensing

  public enum esriLicenseProductCode
  {
    esriLicenseProductCodeEngineGeoDB = 20,
    esriLicenseProductCodeStandard = 50,
    esriLicenseProductCodeAdvanced = 60,
  }

  public enum esriLicenseExtensionCode
  {
    esriLicenseExtensionCodeSchematics = 9,
  }

  public enum esriLicenseStatus
  {
    esriLicenseAvailable = 10,
    esriLicenseNotLicensed = 20,
    esriLicenseUnavailable = 30,
    esriLicenseNotInitialized = 60,
    esriLicenseCheckedOut = 70,
  }

  public interface IAoInitialize
  {
    esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode ProductCode);
    esriLicenseStatus Initialize(esriLicenseProductCode ProductCode);
    esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode ProductCode, esriLicenseExtensionCode ExtensionCode);
    esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode ExtensionCode);
    esriLicenseStatus CheckInExtension(esriLicenseExtensionCode ExtensionCode);
    void Shutdown();
  }

  // The licence service: there is no licence here, so every request is refused.
  public class AoInitializeClass : IAoInitialize
  {
    public esriLicenseStatus IsProductCodeAvailable(esriLicenseProductCode ProductCode) { return esriLicenseStatus.esriLicenseNotLicensed; }
    public esriLicenseStatus Initialize(esriLicenseProductCode ProductCode) { return esriLicenseStatus.esriLicenseNotLicensed; }
    public esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode ProductCode, esriLicenseExtensionCode ExtensionCode) { return esriLicenseStatus.esriLicenseUnavailable; }
    public esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode ExtensionCode) { return esriLicenseStatus.esriLicenseUnavailable; }
    public esriLicenseStatus CheckInExtension(esriLicenseExtensionCode ExtensionCode) { return esriLicenseStatus.esriLicenseNotInitialized; }
    public void Shutdown() { }
  }

  #endregion

  public enum esriArcGISVersion
  {
    esriArcGISVersionCurrent = 255,
  }

  #region UID

  public interface IUID
  {
    object Value { get; set; }
    bool Compare(IUID otherID);
  }

  // A class id or category id written "{GUID}".
  public class UID : IUID
  {
    private string _value;

    public object Value
    {
      get { return _value; }
      // Any text is wrapped in braces and upper-cased here without a lookup, so a ProgID stays a
      // ProgID in braces; the host's UID also accepts a ProgID and turns it into the class's GUID.
      set { _value = (value == null) ? null : "{" + ClassRegistry.Normalize(value.ToString()) + "}"; }
    }

    public bool Compare(IUID otherID)
    {
      return (otherID != null) && (_value != null) && string.Equals(_value, otherID.Value as string, StringComparison.OrdinalIgnoreCase);
    }
  }

  public class UIDClass : UID { }

  #endregion

  #region class registry and categories

  // Creation by class id and by category: GUID (no braces, upper case) -> factory.
  public static class ClassRegistry
  {
    private static readonly Dictionary<string, Func<object>> _factories = new Dictionary<string, Func<object>>();
    private static readonly Dictionary<string, List<string>> _categories = new Dictionary<string, List<string>>();
    private static readonly Dictionary<Type, string> _classIDs = new Dictionary<Type, string>();

    public static string Normalize(string guid)
    {
      return (guid ?? string.Empty).Trim().Trim('{', '}').ToUpperInvariant();
    }

    public static void Register(string classID, Func<object> factory, params string[] categoryIDs)
    {
      EnsureDefaults();
      lock (_factories)
      {
        _factories[Normalize(classID)] = factory;
        foreach (string categoryID in categoryIDs)
        {
          List<string> members;
          if (!_categories.TryGetValue(Normalize(categoryID), out members))
            _categories[Normalize(categoryID)] = members = new List<string>();
          if (!members.Contains(Normalize(classID)))
            members.Add(Normalize(classID));
        }
      }
    }

    // The object for a class id; null when the id is not registered.
    public static object Create(string classID)
    {
      EnsureDefaults();
      Func<object> factory;
      lock (_factories)
      {
        if (!_factories.TryGetValue(Normalize(classID), out factory))
          return null;
      }
      object created = factory();
      if (created != null)
        lock (_factories) _classIDs[created.GetType()] = Normalize(classID);
      return created;
    }

    // The class id an object was created under; null for objects not made here.
    public static string ClassIDOf(object value)
    {
      string classID;
      lock (_factories) return (value != null && _classIDs.TryGetValue(value.GetType(), out classID)) ? classID : null;
    }

    public static IList<string> GetCategoryMembers(string categoryID)
    {
      EnsureDefaults();
      List<string> members;
      lock (_factories)
      {
        if (!_categories.TryGetValue(Normalize(categoryID), out members))
          return new string[0];
        return members.ToArray();
      }
    }

    private static bool _defaultsRegistered;

    private static void EnsureDefaults()
    {
      lock (_factories)
      {
        if (_defaultsRegistered) return;
        _defaultsRegistered = true;
      }
      ESRI.ArcGIS.Catalog.GxCatalogClass.RegisterClasses();
      ESRI.ArcGIS.Schematic.SchematicClasses.RegisterClasses();
    }
  }

  public interface ICategoryFactory
  {
    UID CategoryID { set; }
    object CreateNext();
  }

  // Creates, one by one, an object of each class registered under the category.
  public class CategoryFactoryClass : ICategoryFactory
  {
    private IList<string> _members = new string[0];
    private int _next;

    public UID CategoryID
    {
      set
      {
        _members = (value == null) ? new string[0] : ClassRegistry.GetCategoryMembers(value.Value as string);
        _next = 0;
      }
    }

    public object CreateNext()
    {
      while (_next < _members.Count)
      {
        object created = ClassRegistry.Create(_members[_next++]);
        if (created != null) return created;
      }
      return null;
    }
  }

  #endregion

  #region property sets, names, sets

  public interface IPropertySet
  {
    int Count { get; }
    object GetProperty(string Name);
    void SetProperty(string Name, object Value);
  }

  public class PropertySetClass : IPropertySet
  {
    private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public int Count { get { return _properties.Count; } }

    public object GetProperty(string Name)
    {
      object value;
      if (!_properties.TryGetValue(Name, out value))
        throw new ArgumentException("Property not found: " + Name);
      return value;
    }

    public void SetProperty(string Name, object Value) { _properties[Name] = Value; }
    internal IDictionary<string, object> Properties { get { return _properties; } }
  }

  public interface IName
  {
    object Open();
  }

  public interface ISet
  {
    int Count { get; }
    void Add(object unk);
    void Reset();
    object Next();
  }

  public class SetClass : ISet
  {
    private readonly List<object> _items = new List<object>();
    private int _next;
    public int Count { get { return _items.Count; } }
    public void Add(object unk) { _items.Add(unk); }
    public void Reset() { _next = 0; }
    public object Next() { return (_next < _items.Count) ? _items[_next++] : null; }
  }

  public interface IClassHelper
  {
    ESRI.ArcGIS.Geodatabase.IClass Class { get; }
  }

  #endregion

  #region progress and cancel

  public interface IProgressor
  {
    string Message { get; set; }
    void Show();
    void Hide();
  }

  public interface IProgressDialog : IProgressor
  {
    void HideDialog();
  }

  public interface ITrackCancel
  {
    IProgressor Progressor { get; set; }
    bool Continue();
    void Cancel();
  }

  public class CancelTrackerClass : ITrackCancel
  {
    private bool _cancelled;
    public IProgressor Progressor { get; set; }
    public bool Continue() { return !_cancelled; }
    public void Cancel() { _cancelled = true; }
  }

  public interface IProgressDialogFactory
  {
    IProgressDialog Create(ITrackCancel TrackCancel, int hWnd);
  }

  #endregion

  #region locale

  public interface IArcGISLocale
  {
    void SetThreadLocale();
    void SetLocale();
    int Locale { get; }
    int UILocale { get; }
  }

  // The host's locale is the current thread's culture.
  public class ArcGISLocaleClass : IArcGISLocale
  {
    /// <summary>
    /// Both setters do nothing in this stub, so the thread keeps the culture it has; the host's
    /// SetThreadLocale sets the thread's locale from the ArcGIS locale.
    /// </summary>
    public void SetThreadLocale() { }
    public void SetLocale() { }
    public int Locale { get { return Thread.CurrentThread.CurrentCulture.LCID; } }
    public int UILocale { get { return Thread.CurrentThread.CurrentUICulture.LCID; } }
  }

  #endregion
}

// Used by the map-center add-in: JSON objects and the proxy settings. Declarations with plain
// bodies.
namespace ESRI.ArcGIS.esriSystem
{
  public interface IJSONObject
  {
    void ParseString(string json);
  }

  public class JSONObjectClass : IJSONObject
  {
    public void ParseString(string json) { }
  }

  public interface IJSONArray
  {
  }

  // The host's proxy server settings. The stand-in has none configured, so reading leaves the
  // proxy disabled.
  public class ProxyServerInfoClass
  {
    public void ReadProxyServerInfo() { }
    public bool Enabled { get; set; }
    public string ProxyServer { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
  }
}
