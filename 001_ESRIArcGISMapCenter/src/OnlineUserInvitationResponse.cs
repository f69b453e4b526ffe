using System.Collections.Generic;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The list of the signed-in user's group invitations, one entry per group.
    /// </summary>
    public class OnlineUserInvitationsResponse
    {
        public List<OnlineUserInvitationItem> UserInvitations { get; set; }
    }

    public class OnlineUserInvitationItem
    {
        public string GroupId { get; set; }
    }

    /// <summary>
    /// One invitation in full: the inviting group and when it was received (milliseconds as text).
    /// </summary>
    public class OnlineUserInvitationResponse
    {
        public OnlineSearchGroupItem Group { get; set; }
        public string Received { get; set; }
    }
}
