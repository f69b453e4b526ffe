/*
 * Adds an online item to the running desktop application by one of two asynchronous routes. URL
 * items that are not KML, and text items of type WMS, have their data and their details fetched
 * one after the other; the two JSON strings are converted into a layer that is added to the focus
 * map as an undoable operation. Every other item has its package info file downloaded to a
 * temporary file, which is then opened through the shell. Failures in either route end quietly
 * without adding anything.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.MapCenter.Internal;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.MapCenter
{
  internal partial class DesktopUtils
  {
    public DesktopUtils()
    {
    }

    #region Internal methods

    /// <summary>
    /// Returns true once a request is started, before any download has finished, so the result says
    /// nothing about whether the item was added.
    /// </summary>
    public static bool AddArcGISOnlineItemToDesktopApp(string item, string type, string itemType, string guid, string id, object userToken)
    {
      Utilities.ShowWaitCursor();

      // The match ignores case: itemType "URL" with type "Map Service" takes the layer route,
      // while "url" with "KML" downloads the file instead. itemType and type must not be null.
      if ((itemType.ToLower().Equals("url") && !type.ToLower().Equals("kml")) || (itemType.ToLower().Equals("text") && type.ToLower().Equals("wms")))
      {
        MapCenterEnvironment.OnlineSearch.GetItemData(id,
          new DownloadStringCompletedEventHandler2((s, e) =>
          {
            // Details are requested only inside the data callback, so both results are available
            // together in the inner callback.
            MapCenterEnvironment.OnlineSearch.GetItemDetails(id,
              new DownloadStringCompletedEventHandler2((s1, e1) =>
              {
                string itemData;
                string itemDetails;
                try
                {
                  // Reading Result throws if that download failed or was cancelled, and the item
                  // is then dropped.
                  itemData = e.Result;
                  itemDetails = e1.Result;
                }
                catch (Exception)
                {
                  return;
                }
                FoundItemDescription(itemData, itemDetails);
              }));

          }), null);
      }
      else
      {
        string url = "/sharing/content/items/" + id + "/item.pkinfo";

        // GetRandomFileName already carries an extension, which ChangeExtension below replaces.
        string filename = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();

        // The extension follows the host process, for example ArcMap.exe gives "ARCMAP" and so
        // ".pkinfoam". Process.Start later opens the file by its extension.
        string appName = System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpper();
        if (appName == "ARCMAP")
        {
          filename = System.IO.Path.ChangeExtension(filename, "pkinfoam");
        }
        else if (appName == "ARCGLOBE")
        {
          filename = System.IO.Path.ChangeExtension(filename, "pkinfoag");
        }
        else if (appName == "ARCSCENE")
        {
          filename = System.IO.Path.ChangeExtension(filename, "pkinfoas");
        }
        else
        {
          filename = System.IO.Path.ChangeExtension(filename, "pkinfo");
        }

        MapCenterEnvironment.OnlineSearch.DownloadFile(url, filename, new AsyncCompletedEventHandler(DownloadFileCompleted));
      }
      return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Opens the downloaded file with its associated program, or does nothing if the download
    /// failed, was cancelled or gave no usable file name in UserState.
    /// </summary>
    private static void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
      //If all goes well e.UserState contains the name of the file that was downloaded
      string filename = e.UserState as string;
      if (e.Error != null || e.Cancelled || string.IsNullOrEmpty(filename))
        return;
      Process.Start(filename);
    }

    /// <summary>
    /// Builds a layer from the item details and item data JSON, using the "Desktop" web map type.
    /// Any parse or conversion error returns before the map is touched.
    /// </summary>
    private static void FoundItemDescription(string itemData, string itemDescription)
    {
      ILayer layer = null;
      try
      {
        IPropertySet options = new PropertySetClass();
        options.SetProperty("WebMapType", "Desktop");

        IJSONObject jsonItem = new JSONObjectClass();
        jsonItem.ParseString(itemDescription);

        IJSONObject jsonItemData = new JSONObjectClass();
        jsonItemData.ParseString(itemData);

        IJSONConverterCarto jsonConvert = new JSONConverterCartoClass() as IJSONConverterCarto;
        layer = jsonConvert.ConvertPItemToLayer(jsonItem, jsonItemData, options);

      }
      catch (Exception)
      {
        return;
      }

      IApplication app = AddInStartupObject.GetHook<IApplication>();
      IBasicDocument2 basicDocument = app.Document as IBasicDocument2;

      IActiveView activeView = basicDocument.ActiveView;
      IMap map = activeView.FocusMap;

      IAddLayersOperation layersOperation = new AddLayersOperationClass() as IAddLayersOperation;
      layersOperation.AddLayer(layer);
      layersOperation.SetDestinationInfo(-1, map, null);
      layersOperation.ArrangeLayers = true;
      // Running the operation through the document's operation stack makes the added layer
      // undoable.
      basicDocument.OperationStack.Do(layersOperation as IOperation);
    }



    #endregion

    #region ComImport Interface

    /// <summary>
    /// A COM interface bound by this GUID. Its methods are called by position, so their order and
    /// signatures must stay as declared.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("E6DE4887-524D-4643-A39C-8D09ADC0268A")]
    internal interface IJSONConverterCarto
    {
      IJSONArray QueryJSONColor(ESRI.ArcGIS.Display.IColor pColor);
      IJSONObject QueryJSONSymbol(ESRI.ArcGIS.Display.ISymbol pSymbol);
      ESRI.ArcGIS.Display.IColor ToColor(IJSONArray pJSONColor);
      ESRI.ArcGIS.Display.ISymbol ToSymbol(IJSONObject pJSONSymbol);
      IFeatureRenderer ToFeatureRenderer(IJSONObject pJSONFeatureRenderer);
      ESRI.ArcGIS.Carto.ILayer ToLayer(IJSONObject JSONLayer, IPropertySet options);
      ESRI.ArcGIS.Display.IColorRamp ToColorRamp(IJSONObject JSONColorRamp, long colorCount);
      ESRI.ArcGIS.Carto.IMapDocument ConvertWebMapToMapDocument(IJSONObject JSONWebMap, IPropertySet options);
      ESRI.ArcGIS.Carto.IMap ConvertWebMapToMap(IJSONObject JSONWebMap, IPropertySet options);
      ESRI.ArcGIS.Carto.ILayer ConvertPItemToLayer(IJSONObject JSONItem, IJSONObject JSONItemData, IPropertySet options);

    }

    #endregion
  }

}
