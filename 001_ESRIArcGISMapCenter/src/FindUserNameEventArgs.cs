/*
 * Delivers a find-user response to handlers with any exception, and carries a caller-supplied Data
 * object back alongside it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class FindUserNameEventArgs : EventArgs
    {
        public OnlineFindUserResponse result { get; set; }
        public Exception Error { get; set; }
        public object Data { get; set; }
    }
}
