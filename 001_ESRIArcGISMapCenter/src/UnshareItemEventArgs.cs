using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The result return from the UnshareItemCallback.
    /// </summary>
    public class UnshareItemEventArgs : EventArgs
    {
        /// <summary>
        /// The data returned from the operation.
        /// </summary>
        public UnshareItemResult Result { get; set; }
        /// <summary>
        /// Exception that occurred whilst doing the operation.
        /// Null if none.
        /// </summary>
        public Exception Error { get; set; }
    }

}
