using System.Collections.Generic;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The user's items at the root of their content or in one folder, and the folders at the root.
    /// </summary>
    public class OnlineUserContentResponse
    {
        public List<OnlineUserItem> Items { get; set; }
        public List<OnlineFolder> Folders { get; set; }
    }

    public class OnlineFolder
    {
        public string Id { get; set; }
    }
}
