using System.Collections.Generic;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// A group's members: its owner, its administrators and its other users, by user name.
    /// </summary>
    public class OnlineGroupMembersResponse
    {
        public string Owner { get; set; }
        public List<string> Admins { get; set; }
        public List<string> Users { get; set; }
    }
}
