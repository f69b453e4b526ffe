using System.Collections.Generic;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The signed-in user's notifications. Received is the time in milliseconds as text; the
    /// notifications dialog sorts on its first ten digits.
    /// </summary>
    public class OnlineUserNotificationResponse
    {
        public List<OnlineUserNotificationItem> Notifications { get; set; }
    }

    public class OnlineUserNotificationItem
    {
        public string Id { get; set; }
        public string Received { get; set; }
    }
}
