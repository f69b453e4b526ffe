/*
 * One portal item as the search, the related items and the item details return it; the JSON field
 * names match the property names. The details panel binds the item, so the values that change
 * after binding (size, thumbnail, comments header) notify.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace ESRI.ArcGIS.MapCenter
{
    public class OnlineSearchItem : INotifyPropertyChanged
    {
        private long _size;
        private ImageSource _thumbnail;

        public OnlineSearchItem()
        {
        }

        /// <summary>
        /// Wraps one of the user's own items, e.g. one just shared into a group.
        /// </summary>
        public OnlineSearchItem(OnlineUserItem userItem)
        {
            Id = userItem.Id;
            Title = userItem.Title;
            Type = userItem.Type;
            Item = userItem.Item;
            ItemType = userItem.ItemType;
            Guid = userItem.Guid;
            Owner = userItem.Owner;
            Snippet = userItem.Snippet;
            Description = userItem.Description;
            Access = userItem.Access;
            Tags = userItem.Tags;
            NumComments = userItem.NumComments;
            Thumbnail = userItem.Thumbnail;
            _size = userItem.Size;
            _thumbnail = userItem.TheThumbnail;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Item { get; set; }
        public string ItemType { get; set; }
        public string Guid { get; set; }
        public string Owner { get; set; }
        public string Snippet { get; set; }
        public string Description { get; set; }
        public string Access { get; set; }
        public List<string> Tags { get; set; }
        public long Modified { get; set; }
        public int NumComments { get; set; }
        public string Thumbnail { get; set; }

        public long Size
        {
            get { return _size; }
            set
            {
                _size = value;
                this.NotifyPropertyChanged("Size");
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
