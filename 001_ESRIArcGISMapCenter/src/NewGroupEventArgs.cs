/*
 * Hands a new-group operation's outcome to handlers: the group item produced, any exception, and a
 * separate Error-typed OnlineError value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class NewGroupEventArgs : EventArgs
    {
        public OnlineSearchGroupItem result { get; set; }
        public Exception Error { get; set; }
        public Error OnlineError { get; set; }
    }
}
