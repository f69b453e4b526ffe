// Stand-in for the GIS host's system UI library (namespace ESRI.ArcGIS.SystemUI): operations,
// the portal sign-on and the connection status, as the map-center add-in uses them.
// Declarations with plain bodies: the add-in does not run here, and the stand-in has no portal,
// no sign-in and no connection.
namespace ESRI.ArcGIS.SystemUI
{
  public interface IOperation
  {
  }

  public interface IOperationStack
  {
    void Do(IOperation Operation);
  }

  public enum esriArcGISUri
  {
    esriArcGISUri_Root = 0,
    esriArcGISSharingBaseURL = 1,
    esriArcGISSharingHomeSecureURL = 2,
  }

  public interface IArcGISSingleSignon
  {
    void GetCurrentToken(ref string token, ref string referer, ref int expiration, ref string user);
    void GetToken(int hParentHWND, ref string token, ref string referer, ref int expiration, ref string user);
    void GetURI(esriArcGISUri uri, ref string url);
    void SignOut();
  }

  public interface IArcGISPortal
  {
    string Name { get; }
    string BannerImageUrl { get; }
  }

  // The host's single sign-on to its portal. The stand-in knows no portal: GetURI leaves the
  // caller's value, the tokens stay as the caller passed them (nobody is signed in), and the
  // portal has no name and no banner.
  public class ArcGISSingleSignonClass : IArcGISSingleSignon, IArcGISPortal
  {
    public void GetCurrentToken(ref string token, ref string referer, ref int expiration, ref string user) { }
    public void GetToken(int hParentHWND, ref string token, ref string referer, ref int expiration, ref string user) { }
    public void GetURI(esriArcGISUri uri, ref string url) { }
    public void SignOut() { }
    public string Name { get; private set; }
    public string BannerImageUrl { get; private set; }
  }

  // The host's portal sign-on settings object (the add-in asks it for the authentication scheme
  // through its own interface).
  public class AGOSignOnClass
  {
  }

  public interface IAGOLConnectionStatus
  {
    bool Connected();
  }

  // The stand-in has no portal connection.
  public class AGOLConnectionStatusClass : IAGOLConnectionStatus
  {
    public bool Connected() { return false; }
  }
}
