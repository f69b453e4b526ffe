using System.Collections.Generic;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The pending requests to join a group.
    /// </summary>
    public class OnlineGroupApplicationsResponse
    {
        public List<OnlineGroupApplication> Applications { get; set; }
    }

    /// <summary>
    /// One request to join a group. Username and Received come from the portal; the notifications
    /// dialog fills in the applicant's full name, the group and the organization id.
    /// </summary>
    public class OnlineGroupApplication
    {
        public string Username { get; set; }
        public string Received { get; set; }
        public string FullUsername { get; set; }
        public OnlineSearchGroupItem Group { get; set; }
        public string Organization { get; set; }
    }
}
