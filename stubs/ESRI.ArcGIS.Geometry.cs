// Stand-in for the GIS host's geometry library (namespace ESRI.ArcGIS.Geometry):
// only the types and members the editor calls. Spatial references are plain objects
// that hold the values set on them.
using System;

namespace ESRI.ArcGIS.Geometry
{
  public enum esriGeometryType
  {
    esriGeometryNull = 0,
    esriGeometryPoint = 1,
    esriGeometryMultipoint = 2,
    esriGeometryPolyline = 3,
    esriGeometryPolygon = 4,
    esriGeometryLine = 13,
    esriGeometryMultiPatch = 9,
  }

  public enum esriGeometryDimension
  {
  }

  public enum esriSRToleranceEnum
  {
    esriSRToleranceOK = 0,
    esriSRToleranceIsNaN = 1,
    esriSRToleranceIsTooSmall = 2,
  }

  public interface IEnvelope
  {
    double XMin { get; }
    double YMin { get; }
    double XMax { get; }
    double YMax { get; }
    void PutCoords(double XMin, double YMin, double XMax, double YMax);
  }

  public class Envelope : IEnvelope
  {
    public double XMin { get; private set; }
    public double YMin { get; private set; }
    public double XMax { get; private set; }
    public double YMax { get; private set; }

    public void PutCoords(double xMin, double yMin, double xMax, double yMax)
    {
      XMin = xMin; YMin = yMin; XMax = xMax; YMax = yMax;
    }
  }

  public interface ISpatialReference
  {
    string Name { get; }
    void GetDomain(out double XMin, out double XMax, out double YMin, out double YMax);
    void SetDomain(double XMin, double XMax, double YMin, double YMax);
  }

  public interface ISpatialReferenceResolution
  {
    double get_XYResolution(bool Standard);
    void SetDefaultXYResolution();
    double MResolution { get; set; }
    void SetDefaultMResolution();
  }

  public interface ISpatialReferenceTolerance
  {
    esriSRToleranceEnum XYToleranceValid { get; }
    esriSRToleranceEnum MToleranceValid { get; }
    void SetDefaultXYTolerance();
    void SetMinimumXYTolerance();
    void SetMinimumZTolerance();
    void SetMinimumMTolerance();
  }

  public interface IControlPrecision2
  {
    bool IsHighPrecision { get; set; }
  }

  public interface ISpatialReferenceFactory3
  {
    ISpatialReference ConstructLowPrecisionSpatialReference(bool HighTolerance, ISpatialReference SpatialReference, IEnvelope Extent);
    ISpatialReference ConstructHighPrecisionSpatialReference(ISpatialReference SpatialReference, int XYClusterTolerance, int ZClusterTolerance, int MClusterTolerance);
  }

  // A spatial reference without a coordinate system: it keeps the domain, resolutions,
  // tolerances and precision set on it. Unset resolutions are NaN.
  public class UnknownCoordinateSystemClass : ISpatialReference, ISpatialReferenceResolution, ISpatialReferenceTolerance, IControlPrecision2
  {
    private double _xMin = -450359962737.0496, _xMax = 450359962737.0496, _yMin = -450359962737.0496, _yMax = 450359962737.0496;
    private double _xyResolution = double.NaN;
    private double _xyTolerance = double.NaN, _mTolerance = double.NaN;

    public UnknownCoordinateSystemClass() { MResolution = double.NaN; IsHighPrecision = true; }

    public string Name { get { return "Unknown"; } }
    public bool IsHighPrecision { get; set; }

    public void GetDomain(out double XMin, out double XMax, out double YMin, out double YMax)
    {
      XMin = _xMin; XMax = _xMax; YMin = _yMin; YMax = _yMax;
    }

    public void SetDomain(double XMin, double XMax, double YMin, double YMax)
    {
      _xMin = XMin; _xMax = XMax; _yMin = YMin; _yMax = YMax;
    }

    public double get_XYResolution(bool Standard) { return _xyResolution; }
    public void SetDefaultXYResolution() { _xyResolution = IsHighPrecision ? 0.0001 : 0.001; }
    public double MResolution { get; set; }
    public void SetDefaultMResolution() { MResolution = 0.0001; }

    public esriSRToleranceEnum XYToleranceValid { get { return Valid(_xyTolerance); } }
    public esriSRToleranceEnum MToleranceValid { get { return Valid(_mTolerance); } }
    public void SetDefaultXYTolerance() { _xyTolerance = 0.001; }
    public void SetMinimumXYTolerance() { _xyTolerance = double.IsNaN(_xyResolution) ? 0.0002 : 2 * _xyResolution; }
    public void SetMinimumZTolerance() { } // no Z values are kept
    public void SetMinimumMTolerance() { _mTolerance = double.IsNaN(MResolution) ? 0.0002 : 2 * MResolution; }

    private static esriSRToleranceEnum Valid(double tolerance)
    {
      if (double.IsNaN(tolerance)) return esriSRToleranceEnum.esriSRToleranceIsNaN;
      return (tolerance <= 0) ? esriSRToleranceEnum.esriSRToleranceIsTooSmall : esriSRToleranceEnum.esriSRToleranceOK;
    }

    internal UnknownCoordinateSystemClass CopyWith(bool highPrecision)
    {
      UnknownCoordinateSystemClass copy = (UnknownCoordinateSystemClass)MemberwiseClone();
      copy.IsHighPrecision = highPrecision;
      return copy;
    }
  }

  public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory3
  {
    public ISpatialReference ConstructLowPrecisionSpatialReference(bool HighTolerance, ISpatialReference SpatialReference, IEnvelope Extent)
    {
      UnknownCoordinateSystemClass copy = Copy(SpatialReference, false);
      if (Extent != null) copy.SetDomain(Extent.XMin, Extent.XMax, Extent.YMin, Extent.YMax);
      if (HighTolerance) copy.SetDefaultXYTolerance(); else copy.SetMinimumXYTolerance();
      return copy;
    }

    public ISpatialReference ConstructHighPrecisionSpatialReference(ISpatialReference SpatialReference, int XYClusterTolerance, int ZClusterTolerance, int MClusterTolerance)
    {
      // This stub ignores all three cluster tolerance arguments. The copy keeps the source's
      // tolerances and only turns high precision on, whereas the real factory uses these arguments
      // to set the new reference's tolerances.
      return Copy(SpatialReference, true);
    }

    private static UnknownCoordinateSystemClass Copy(ISpatialReference spatialReference, bool highPrecision)
    {
      UnknownCoordinateSystemClass source = spatialReference as UnknownCoordinateSystemClass;
      // Only this stub's unknown coordinate system can be copied, and any other spatial reference
      // throws here. The real factory also accepts geographic and projected coordinate systems.
      if (source == null) throw new ArgumentException("Unsupported spatial reference.");
      return source.CopyWith(highPrecision);
    }
  }
}
