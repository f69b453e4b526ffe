// Stand-in for the GIS host's runtime binding (namespace ESRI.ArcGIS): binding picks
// the runtime and always succeeds; it does not license anything.
namespace ESRI.ArcGIS
{
  public enum ProductCode
  {
    Engine,
    Desktop,
  }

  public static class RuntimeManager
  {
    public static ProductCode? ActiveRuntime { get; private set; }

    public static bool Bind(ProductCode productCode)
    {
      ActiveRuntime = productCode;
      return true;
    }
  }
}
