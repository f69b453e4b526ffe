namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Receives a finished string download. Request methods pass null for e when they do not send
    /// the request because nobody is signed in.
    /// </summary>
    public delegate void DownloadStringCompletedEventHandler2(object sender, DownloadStringCompletedEventArgs2 e);
}
