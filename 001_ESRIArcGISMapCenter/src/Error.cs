namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The error the portal reports in a reply (JSON error), e.g. 403 for a secure portal asked
    /// over http, 400 for a duplicate group title.
    /// </summary>
    public class Error
    {
        public int Code { get; set; }
    }
}
