// Stand-in for the GIS host's mapping library (namespace ESRI.ArcGIS.Carto):
// only the types and members the code calls.
using System;

namespace ESRI.ArcGIS.Carto
{
  public interface ILayer
  {
    string Name { get; set; }
  }
}
