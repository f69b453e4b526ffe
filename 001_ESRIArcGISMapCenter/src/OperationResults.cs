/*
 * The replies of the portal's update requests, as the completion handlers in OnlineSearch read
 * them: most report success, sharing reports the item id, creating a group returns the group or
 * an error, removing group members lists those not removed or an error.
 */
namespace ESRI.ArcGIS.MapCenter
{
    public class AnsweredMessageResult
    {
        public bool Success { get; set; }
    }

    public class CommentOpResult
    {
        public bool Success { get; set; }
    }

    public class DeleteNotificationResult
    {
        public bool Success { get; set; }
    }

    public class GroupOpResult
    {
        public bool Success { get; set; }
    }

    public class RemoveUsersResult
    {
        public string[] NotRemoved { get; set; }
        public Error Error { get; set; }
    }

    public class UpdateItemResult
    {
        public bool Success { get; set; }
    }

    public class ShareItemResult
    {
        public string ItemId { get; set; }
    }

    public class UnshareItemResult
    {
        public string ItemId { get; set; }
    }

    public class NewGroupResult
    {
        public OnlineSearchGroupItem Group { get; set; }
        public Error Error { get; set; }
    }
}
