/*
 * The replies of the item search, the group search and the related-items request. Start is
 * one-based; NextStart is where the next page starts. The pages bind and edit Results in place, so
 * they are observable collections.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ESRI.ArcGIS.MapCenter
{
    public class OnlineSearchResponse
    {
        public string Query { get; set; }
        public int Total { get; set; }
        public int Start { get; set; }
        public int Num { get; set; }
        public int NextStart { get; set; }
        public ObservableCollection<OnlineSearchItem> Results { get; set; }
    }

    public class OnlineSearchGroupsResponse
    {
        public string Query { get; set; }
        public int Total { get; set; }
        public int Start { get; set; }
        public int Num { get; set; }
        public int NextStart { get; set; }
        public ObservableCollection<OnlineSearchGroupItem> Results { get; set; }
    }

    public class RelatedItemsResult
    {
        public List<OnlineSearchItem> RelatedItems { get; set; }
    }
}
