using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The data returned from the ShareItemCallback.
    /// </summary>
    public class ShareItemEventArgs : EventArgs
    {
        /// <summary>
        /// The data returned from the operation.
        /// </summary>
        public ShareItemResult Result { get; set; }
        /// <summary>
        /// Exception that occurred whilst doing the operation.
        /// Null if none.
        /// </summary>
        public Exception Error { get; set; }
    }

}
