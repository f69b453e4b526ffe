/*
 * Carries the outcome of an answered-message operation to event handlers: the returned result and
 * any exception raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class AnsweredMessageEventArgs : EventArgs
    {
        public AnsweredMessageResult result { get; set; }
        public Exception Error { get; set; }
    }

}
