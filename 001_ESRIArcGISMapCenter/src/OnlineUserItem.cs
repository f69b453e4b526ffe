/*
 * One of the signed-in user's own items, as the user content lists return it; the JSON field names
 * match the property names. FolderId is not in the JSON: the caller sets it from the folder it
 * listed. TagList and TypeKeywordsList are the comma-separated forms the update posts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace ESRI.ArcGIS.MapCenter
{
    public class OnlineUserItem : INotifyPropertyChanged
    {
        private string _access;
        private ImageSource _thumbnail;
        private bool _itemInGroup;

        public OnlineUserItem()
        {
            // Own items can be edited unless the window turns it off.
            Editable = true;
        }

        public string Id { get; set; }
        public string FolderId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Item { get; set; }
        public string ItemType { get; set; }
        public string Guid { get; set; }
        public string Owner { get; set; }
        public List<string> Tags { get; set; }
        public List<string> TypeKeywords { get; set; }
        public string Description { get; set; }
        public string Snippet { get; set; }
        public string AccessInformation { get; set; }
        public string LicenseInfo { get; set; }
        public long Size { get; set; }
        public int NumComments { get; set; }
        public string Thumbnail { get; set; }
        public bool Editable { get; set; }

        public string TagList
        {
            get { return (Tags == null) ? "" : string.Join(",", Tags); }
        }

        public string TypeKeywordsList
        {
            get { return (TypeKeywords == null) ? "" : string.Join(",", TypeKeywords); }
        }

        public string Access
        {
            get { return _access; }
            set
            {
                _access = value;
                this.NotifyPropertyChanged("Access");
            }
        }

        public ImageSource TheThumbnail
        {
            get
            {
                // Loaded once from the portal when the JSON named a thumbnail; an upload sets it.
                if (_thumbnail == null && !string.IsNullOrEmpty(Thumbnail))
                {
                    _thumbnail = Utilities.LoadThumbnail("/sharing/content/items/" + Id + "/info/" + Thumbnail, image => TheThumbnail = image);
                }
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                this.NotifyPropertyChanged("TheThumbnail");
            }
        }

        /// <summary>
        /// The comments tab header, made from NumComments. Assigning any value only tells the
        /// binding to read it again after the count changed.
        /// </summary>
        public string CommentsHeader
        {
            get { return string.Format(Properties.Resources.CommentsHeader, NumComments); }
            set { this.NotifyPropertyChanged("CommentsHeader"); }
        }

        /// <summary>
        /// Whether the item is ticked in the share-items dialog.
        /// </summary>
        public bool ItemInGroup
        {
            get { return _itemInGroup; }
            set
            {
                _itemInGroup = value;
                this.NotifyPropertyChanged("ItemInGroup");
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
}
