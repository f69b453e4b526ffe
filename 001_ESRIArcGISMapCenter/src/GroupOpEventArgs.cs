/*
 * Reports a group operation's outcome to event handlers as a result object plus any exception
 * raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class GroupOpEventArgs : EventArgs
    {
        public GroupOpResult result { get; set; }
        public Exception Error { get; set; }
    }

}
