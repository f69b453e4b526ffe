// Stand-in for the GIS host's mapping library (namespace ESRI.ArcGIS.Carto):
// only the types and members the code calls.
using System;

namespace ESRI.ArcGIS.Carto
{
  public interface ILayer
  {
    string Name { get; set; }
  }

  // The layer of a layer file "data=<feature class path>" (see GxLayer): a feature layer, not schematic.
  public class FeatureLayerClass : ILayer
  {
    public string Name { get; set; }
    public string FeatureClassPath { get; set; }
  }
}

// Used by the map-center add-in: the map, the active view and the JSON converter it creates.
// Declarations with plain bodies.
namespace ESRI.ArcGIS.Carto
{
  public interface IMap
  {
  }

  public interface IActiveView
  {
    IMap FocusMap { get; }
  }

  public interface IFeatureRenderer
  {
  }

  public interface IMapDocument
  {
  }

  // The host's converter between JSON and map objects; the add-in reaches it through its own
  // interface declaration.
  public class JSONConverterCartoClass
  {
  }
}
