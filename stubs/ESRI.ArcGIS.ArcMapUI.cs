// Stand-in for the GIS host's map application library (namespace ESRI.ArcGIS.ArcMapUI): the
// documents and the add-layers operation the map-center add-in uses. Declarations with plain
// bodies: the add-in does not run here.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ArcMapUI
{
  // The map application's document; the add-in only tests for it.
  public interface IMxDocument
  {
  }

  public interface IBasicDocument2
  {
    IActiveView ActiveView { get; }
    IOperationStack OperationStack { get; }
  }

  public interface IAddLayersOperation
  {
    void AddLayer(ILayer Layer);
    void SetDestinationInfo(int atIndex, IMap Map, object Group);
    bool ArrangeLayers { get; set; }
  }

  // An undoable operation that adds layers to a map.
  public class AddLayersOperationClass : IAddLayersOperation, IOperation
  {
    public void AddLayer(ILayer Layer) { }
    public void SetDestinationInfo(int atIndex, IMap Map, object Group) { }

    public bool ArrangeLayers { get; set; }
  }
}
