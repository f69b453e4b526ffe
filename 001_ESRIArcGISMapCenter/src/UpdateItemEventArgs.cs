using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// The result returned from the UpdateItem callback.
    /// </summary>
    public class UpdateItemEventArgs : EventArgs
    {
        /// <summary>
        /// The result data.
        /// </summary>
        public UpdateItemResult result { get; set; }
        /// <summary>
        /// Exception that occurred whilst doing the operation.
        /// Null if none.
        /// </summary>
        public Exception Error { get; set; }
    }

}
