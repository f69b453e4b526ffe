using System;
using System.Linq;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Event args for add or open portal items
    /// </summary>
    public class AddOrOpenItemEventArgs : EventArgs
    {
        /// <summary>
        /// The item url
        /// </summary>
        public string item { get; set; }
        /// <summary>
        /// Portal item type
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// Portal item type
        /// </summary>
        public string itemType { get; set; }
        /// <summary>
        /// Item guid for item
        /// </summary>
        public string guid { get; set; }
        /// <summary>
        /// Item id for item
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// User token to track workflow
        /// </summary>
        public object userToken { get; set; }

        /// <summary>
        /// Result from operation, true if result is ok, false if result is not ok
        /// </summary>
        public bool result { get; set; }
    }
}
