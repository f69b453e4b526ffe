namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// One part of a multipart form post. A Stream value is sent as a file part named Filename of
    /// MIME type Type; any other value is sent as text.
    /// </summary>
    public class HttpContentItem
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string Type { get; set; }
        public string Filename { get; set; }
    }
}
