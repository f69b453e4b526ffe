using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// A portal user as the user lookup returns it, and as the organization's user field. Groups is
    /// the collection the group pages show, so it has their collection type.
    /// </summary>
    public class OnlineFindUserResponse
    {
        public string Username { get; set; }
        public string FullName { get; set; }
        public string Role { get; set; }
        public ObservableCollection<OnlineSearchGroupItem> Groups { get; set; }
    }

    /// <summary>
    /// The users a user search found.
    /// </summary>
    public class OnlineUserSearchResponse
    {
        public List<OnlineFindUserResponse> Results { get; set; }
    }
}
