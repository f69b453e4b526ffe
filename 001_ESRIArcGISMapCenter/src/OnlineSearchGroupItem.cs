/*
 * One portal group as the group search, the user's groups and the group details return it; the
 * JSON field names match the property names. CanManage is not in the JSON: it starts true and the
 * window turns it off for the user's groups when it only adds data.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace ESRI.ArcGIS.MapCenter
{
    public class OnlineSearchGroupItem : INotifyPropertyChanged
    {
        private ImageSource _thumbnail;

        public OnlineSearchGroupItem()
        {
            CanManage = true;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Owner { get; set; }
        public string Snippet { get; set; }
        public string Description { get; set; }
        public List<string> Tags { get; set; }
        public string Phone { get; set; }
        public string Access { get; set; }
        public bool IsPublic { get; set; }
        public bool IsInvitationOnly { get; set; }
        public string FeaturedItemsId { get; set; }
        public string Thumbnail { get; set; }
        public OnlineUserMembership UserMembership { get; set; }
        public bool CanManage { get; set; }

        public string TagList
        {
            get { return (Tags == null) ? "" : string.Join(",", Tags); }
        }

        /// <summary>
        /// The access in words. The share dialog compares it with "Public group", so these texts
        /// are not localized.
        /// </summary>
        public string DisplayAccess
        {
            get
            {
                if (Access == "public")
                {
                    return "Public group";
                }
                if (Access == "account")
                {
                    return "Organization group";
                }
                return "Private group";
            }
        }

        public ImageSource TheThumbnail
        {
            get
            {
                // Loaded once from the portal when the JSON named a thumbnail; an upload sets it.
                if (_thumbnail == null && !string.IsNullOrEmpty(Thumbnail))
                {
                    _thumbnail = Utilities.LoadThumbnail("/sharing/community/groups/" + Id + "/info/" + Thumbnail, image => TheThumbnail = image);
                }
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                this.NotifyPropertyChanged("TheThumbnail");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }

    /// <summary>
    /// The signed-in user's membership of a group (JSON userMembership): memberType is "owner",
    /// "member" or "none"; applications counts the pending requests to join.
    /// </summary>
    public class OnlineUserMembership
    {
        public string MemberType { get; set; }
        public int Applications { get; set; }
    }
}
