/*
 * Carries the outcome of a delete-notification operation to event handlers: the result and any
 * exception raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class DeleteNotificationEventArgs : EventArgs
    {
        public DeleteNotificationResult result { get; set; }
        public Exception Error { get; set; }
    }
}
