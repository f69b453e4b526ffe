// Stand-in for a GIS host namespace that the code imports but uses no type from
// (ESRI.ArcGIS.SchematicUI). A namespace exists for a referencing project only when a type
// is in it, so it holds an internal marker.
namespace ESRI.ArcGIS.SchematicUI { internal static class NamespaceMarker { } }
