// Stand-in for GIS host namespaces that the code imports but uses no type from
// (ESRI.ArcGIS.Display, ESRI.ArcGIS.SystemUI, ESRI.ArcGIS.SchematicUI). A namespace exists
// for a referencing project only when a type is in it, so each holds an internal marker.
namespace ESRI.ArcGIS.Display { internal static class NamespaceMarker { } }
namespace ESRI.ArcGIS.SystemUI { internal static class NamespaceMarker { } }
namespace ESRI.ArcGIS.SchematicUI { internal static class NamespaceMarker { } }
