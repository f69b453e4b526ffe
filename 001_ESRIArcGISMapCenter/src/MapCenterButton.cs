/*
 * Defines the toolbar button that opens the portal search window. The constructor labels the
 * button with the signed-on portal's name and limits item and group searches to the organization.
 * OnUpdate keeps the button enabled only while the portal connection is up. OnClick builds the
 * list of item types, registers AddOrOpenItem in the shared MapCenterEnvironment, then shows the
 * window modally over the host; the window's add or open requests come back through that callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using System.Windows.Interop;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.MapCenter.Properties;
using ESRI.ArcGIS.MapCenter.Internal;

namespace ESRI.ArcGIS.MapCenter
{
    public class MapCenterButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        /// <summary>
        /// Created lazily on the first OnUpdate and reused for every later poll.
        /// </summary>
        private IAGOLConnectionStatus _status = null;

        public MapCenterButton()
        {
            Utilities.SetArcGISLocale();

            IArcGISPortal signonClass = new ArcGISSingleSignonClass();
            string portalName = signonClass.Name;

            // The comparison ignores case; for the public portal the default caption, tooltip and
            // message stay, otherwise each resource format receives the portal name.
            if (string.Compare(signonClass.Name, "ArcGIS Online", true) != 0)
            {
                base.Caption = string.Format(Resources.MapCenterButtonCaption, portalName);
                base.Tooltip = string.Format(Resources.MapCenterButtonTip, portalName);
                base.Message = string.Format(Resources.MapCenterButtonMsg, portalName);
            }

            // Set on every construction, limiting both item and group searches to the
            // organization.
            MapCenterEnvironment.OnlySearchOrg = true;
            MapCenterEnvironment.OnlyGroupSearchOrg = true;
        }

        protected override void OnUpdate()
        {
            if (null == _status)
            {
                _status = new AGOLConnectionStatusClass() as IAGOLConnectionStatus;
            }

            // The framework calls OnUpdate repeatedly, so the button greys out as soon as the
            // connection drops.
            Enabled = _status.Connected();
        }

        protected override void OnClick()
        {
            Utilities.ShowWaitCursor();

            List<string> searchTypes = new List<string>();
            searchTypes.Add("layer package");
            searchTypes.Add("Geoprocessing package");
            searchTypes.Add("map service");
            searchTypes.Add("Feature Service");
            searchTypes.Add("image service");
            searchTypes.Add("Tile package");
            searchTypes.Add("WMS");
            IApplication hook = AddInStartupObject.GetHook<IApplication>();
            IMxDocument mxDoc = hook.Document as IMxDocument;

            // With no map document the host is not ArcMap, so globe services and KML are offered
            // as well.
            if (mxDoc == null) // in a 3D app
            {
                searchTypes.Add("globe service");
                searchTypes.Add("kml");
            }
            // Registered before ShowDialog so the window's add or open requests reach
            // AddOrOpenItem.
            MapCenterEnvironment.AddOrOpenItemCallback = new EventHandler<AddOrOpenItemEventArgs>(AddOrOpenItem);
            MapCenterWindow mainWindow = new MapCenterWindow(searchTypes);
            WindowInteropHelper helper = new WindowInteropHelper(mainWindow);
            // Owning the WPF window by the host's handle keeps the dialog above the application
            // window.
            helper.Owner = new IntPtr(hook.hWnd);
            mainWindow.ShowInTaskbar = false;
            mainWindow.ShowMapsAndData = false;
            try
            {
                // Blocks until the window closes; any exception is only traced, so the host keeps
                // running.
                mainWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        protected void AddOrOpenItem(object sender1, AddOrOpenItemEventArgs args)
        {
            // Nothing is returned; the outcome travels back to whoever raised the request through
            // args.result.
            args.result = DesktopUtils.AddArcGISOnlineItemToDesktopApp(
                                args.item, args.type, args.itemType, args.guid, args.id, args.userToken);
            return;
        }
    }
}
