using System.Collections.Generic;
using System.ComponentModel;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The comments on an item.
    /// </summary>
    public class ItemCommentsResponse
    {
        public List<ItemComment> Comments { get; set; }
    }

    /// <summary>
    /// One comment. Created is the time in milliseconds as text. The list shows Comment, which
    /// changes after an update, so it notifies.
    /// </summary>
    public class ItemComment : INotifyPropertyChanged
    {
        private string _comment;

        public string Id { get; set; }
        public string Created { get; set; }

        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Comment"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
