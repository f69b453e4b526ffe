/*
 * The add-in's identity as Config.esriaddinx declares it. The update check compares Version with
 * the version the portal offers, so it must stay equal to the manifest's version.
 */
namespace ESRI.ArcGIS.MapCenter
{
    internal static class ThisAddIn
    {
        internal static string Version
        {
            get { return "1.0"; }
        }
    }
}
