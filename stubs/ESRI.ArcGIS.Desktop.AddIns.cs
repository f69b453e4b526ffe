// Stand-in for the GIS host's add-in framework (namespace ESRI.ArcGIS.Desktop.AddIns): the
// button base class and the base of an add-in's entry object, as the map-center add-in uses them.
// Declarations with plain bodies: the add-in does not run here.
namespace ESRI.ArcGIS.Desktop.AddIns
{
  // Base of a toolbar button the host creates from an add-in manifest. The host calls OnUpdate
  // to refresh its state and OnClick when it is pressed.
  public abstract class Button
  {
    public string Caption { get; set; }
    public string Tooltip { get; set; }
    public string Message { get; set; }
    public bool Enabled { get; set; }

    protected virtual void OnClick() { }
    protected virtual void OnUpdate() { }
  }

  // Base of an add-in's entry object: the host creates the object its manifest names and hands
  // it the host application (the hook).
  public abstract class AddInEntryPoint
  {
    protected object Hook { get; private set; }

    public void Initialize(object hook) { Hook = hook; }
  }
}
