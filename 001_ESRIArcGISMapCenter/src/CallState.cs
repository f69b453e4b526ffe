/*
 * Bundles a callback and caller data as untyped objects, so whoever reads them must cast back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    internal class CallState
    {
        public object Callback { get; set; }
        public object Data { get; set; }
    }
}
