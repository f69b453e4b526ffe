// Stand-in for the GIS host's display library (namespace ESRI.ArcGIS.Display): the types the
// map-center add-in names in its JSON converter declaration. Declarations only.
namespace ESRI.ArcGIS.Display
{
  public interface IColor
  {
  }

  public interface ISymbol
  {
  }

  public interface IColorRamp
  {
  }
}
