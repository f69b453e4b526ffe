/*
 * Shared helpers for the pages and dialogs. They cover a visual-tree search for an enclosing
 * element of a given type, bitmap creation and thumbnail loading, and handing an online item to
 * the host application through MapCenterEnvironment.AddOrOpenItemCallback. Other helpers look
 * things up in rich text, read XML attributes, set up the locale and make a few user32 calls.
 * CompressResponseWebClient adds response decompression, a client certificate and credentials to
 * each request it creates. Two value converters turn strings into Visibility for bindings.
 */
namespace ESRI.ArcGIS.MapCenter
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Xml;

    internal class Utilities
    {
        /// <summary>
        /// Native user32 entry points used by ShowWaitCursor and HideMinimizeAndMaximizeButtons.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern nint LoadCursor(nint hcur, uint id);
        [DllImport("user32.dll")]
        private static extern bool SetCursor(nint hcur);
        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(nint hwnd, int index, int value);
        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(nint hwnd, int index);

        /// <summary>
        /// The search starts at the parent of item, not at item itself, and walks up the visual
        /// tree recursively. At the root GetParent returns null, and the next call returns null for
        /// that, so a missing ancestor yields null rather than an exception.
        /// </summary>
        public static T GetParentOfType<T>(DependencyObject item) where T : class
        {
            if (item == null)
            {
                return default(T);
            }
            DependencyObject obj2 = VisualTreeHelper.GetParent(item);
            if (typeof(T).IsInstanceOfType(obj2))
            {
                return (obj2 as T);
            }
            return GetParentOfType<T>(obj2);
        }

        /// <summary>
        /// Sets the native cursor to a stock system cursor loaded with a null module handle.
        /// </summary>
        public static void ShowWaitCursor()
        {
            SetCursor(LoadCursor(0x0, 32514));
        }

        public static bool AddArcGISOnlineItemToDesktopApp(OnlineUserItem item)
        {
            return AddArcGISOnlineItemToDesktopApp(item.Item, item.Type, item.ItemType, item.Guid, item.Id, item);
        }

        public static bool AddArcGISOnlineItemToDesktopApp(OnlineSearchItem item)
        {
            return AddArcGISOnlineItemToDesktopApp(item.Item, item.Type, item.ItemType, item.Guid, item.Id, item);
        }

        /// <summary>
        /// Fills the event arguments and calls the host callback synchronously. The return value is
        /// whatever the callback left in args.result.
        /// </summary>
        public static bool AddArcGISOnlineItemToDesktopApp(string item, string type, string itemType, string guid, string id, object userToken)
        {
            AddOrOpenItemEventArgs args = new AddOrOpenItemEventArgs();
            args.item = item;
            args.type = type;
            args.itemType = itemType;
            args.guid = guid;
            args.id = id;
            args.userToken = userToken;
            MapCenterEnvironment.AddOrOpenItemCallback(null, args);
            return args.result;
        }

        /// <summary>
        /// OnLoad caching reads the whole stream during EndInit, so the caller may close the stream
        /// afterwards. Freezing makes the bitmap usable from other threads. Any decoding error is
        /// traced, and null is returned.
        /// </summary>
        public static BitmapImage createBitmap(Stream stream)
        {
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = stream;
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.CreateOptions = BitmapCreateOptions.None;
                bitmap.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.CacheIfAvailable);
                bitmap.EndInit();
                if (!bitmap.IsDownloading)
                {
                    bitmap.Freeze();
                }
                return bitmap;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads a thumbnail from a path under the portal, as Organization.TheThumbnail does: the
        /// token goes in the query string; outside IWA the image loads on its own, under IWA it is
        /// downloaded and handed to the callback, and null is returned until then.
        /// </summary>
        public static ImageSource LoadThumbnail(string path, Action<ImageSource> downloaded)
        {
            string imageUrl = MapCenterEnvironment.OnlineSearch.AGOLUrl + path;
            if (!string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Token))
            {
                imageUrl += "?token=" + MapCenterEnvironment.OnlineSearch.Token;
            }
            // Outside IWA, WPF fetches the image from the URL itself.
            if (MapCenterEnvironment.OnlineSearch.AuthenticationScheme != PortalAuthenticationScheme.IWA)
            {
                return new BitmapImage(new Uri(imageUrl));
            }
            // Under IWA the download goes through the configured certificate and credentials. A
            // failed download never calls the callback, and a successful one may pass null if the
            // bytes do not decode.
            WebClient web = MapCenterEnvironment.OnlineSearch.GetWebClient(MapCenterEnvironment.OnlineSearch.Certificate, MapCenterEnvironment.OnlineSearch.Credentials);
            web.Headers.Add("user-agent", "ArcGIS Desktop");
            web.DownloadDataCompleted += (s, e) =>
            {
                if (e.Error == null)
                {
                    downloaded(createBitmap(new MemoryStream(e.Result)));
                }
            };
            web.DownloadDataAsync(new Uri(imageUrl));
            return null;
        }

        /// <summary>
        /// Looks for an embedded UI element of type T near the selection start. It searches the
        /// inline containers of the paragraph that holds the selection start or, when the start
        /// lies in an inline with a next sibling, that inline's siblings. Returns null if nothing
        /// matches.
        /// </summary>
        public static T FindType<T>(RichTextBox rtb) where T: class
        {
            if ((rtb.Selection.Start.Parent is Paragraph) && ((rtb.Selection.Start.Parent as Paragraph).Inlines != null))
            {
                foreach (Inline inline in (rtb.Selection.Start.Parent as Paragraph).Inlines)
                {
                    if (inline.GetType() == typeof(InlineUIContainer))
                    {
                        InlineUIContainer container = ((InlineUIContainer) inline);
                        if (typeof(T).IsInstanceOfType(container.Child))
                        {
                            return container.Child as T;
                        }
                    }
                }
            }
            else if ((rtb.Selection.Start.Parent is Inline) && ((rtb.Selection.Start.Parent as Inline).NextInline != null))
            {
                foreach (Inline sibling in (rtb.Selection.Start.Parent as Inline).SiblingInlines)
                {
                    InlineUIContainer container = sibling as InlineUIContainer;
                    if ((container != null) && typeof(T).IsInstanceOfType(container.Child))
                    {
                        return container.Child as T;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Walks up from the caret through enclosing inlines and returns the first Hyperlink, or
        /// null when the caret is not inside one.
        /// </summary>
        public static Hyperlink FindHyperlink(RichTextBox rtb)
        {
            Inline hyperlink;
            for (hyperlink = rtb.CaretPosition.Parent as Inline; (hyperlink != null) && !(hyperlink is Hyperlink); hyperlink = hyperlink.Parent as Inline)
            {
            }
            return (hyperlink as Hyperlink);
        }

        /// <summary>
        /// Lower-cases the type and compares it ordinally with each entry of
        /// MapCenterEnvironment.ValidTypes, so only lower-case entries can match. Null or empty
        /// input returns false.
        /// </summary>
        public static bool IsValidItem(string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                return false;
            }
            string ltype = type.ToLower();
            foreach (string t in MapCenterEnvironment.ValidTypes)
            {
                if (ltype.Equals(t))
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetAttributeValue(XmlNode xmlNode, string attrName, string defaultValue)
        {
            XmlNode attr = xmlNode.Attributes.GetNamedItem(attrName);
            if (attr != null)
            {
                return attr.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// A present attribute is parsed with bool.TryParse, which sets ret to false when the value
        /// does not parse. Such a value therefore gives false even when defaultValue is true; only
        /// a missing attribute keeps the default.
        /// </summary>
        public static bool GetAttributeValue(XmlNode xmlNode, string attrName, bool defaultValue)
        {
            bool ret = defaultValue;
            XmlNode attr = xmlNode.Attributes.GetNamedItem(attrName);
            if (attr != null)
            {
                bool.TryParse(attr.Value, out ret);
            }
            return ret;
        }

        /// <summary>
        /// Reads the window value at index -16, clears bits 0x20000 and 0x10000, and writes the
        /// result back. The window must already have a native handle.
        /// </summary>
        public static void HideMinimizeAndMaximizeButtons(Window window)
        {
            nint hwnd = new WindowInteropHelper(window).Handle;
            long value = GetWindowLong(hwnd, -16);
            SetWindowLong(hwnd, -16, (int) ((value & ~0x20000L) & ~0x10000L));
        }

        /// <summary>
        /// Applies the ArcGIS locale to the thread and replaces the culture only where the LCIDs
        /// differ. Any failure is shown in a message box.
        /// </summary>
        public static void SetArcGISLocale()
        {
            try
            {
                ESRI.ArcGIS.esriSystem.IArcGISLocale localeManager = new ESRI.ArcGIS.esriSystem.ArcGISLocaleClass();
                localeManager.SetThreadLocale();
                localeManager.SetLocale();
                if (Thread.CurrentThread.CurrentCulture.LCID != localeManager.Locale)
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(localeManager.Locale);
                }
                if (Thread.CurrentThread.CurrentUICulture.LCID != localeManager.UILocale)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(localeManager.UILocale);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, exception.Source, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Asks for gzip or deflate decoding of responses and attaches ClientCertificate and
        /// Credentials when they are set. The casts require addresses that produce an
        /// HttpWebRequest.
        /// </summary>
        internal class CompressResponseWebClient : WebClient
        {
            public CompressResponseWebClient()
            {
                base.CachePolicy = new RequestCachePolicy(RequestCacheLevel.Default);
            }

            public System.Security.Cryptography.X509Certificates.X509Certificate ClientCertificate { get; set; }

            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                ((HttpWebRequest) request).AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                if (this.ClientCertificate != null)
                {
                    ((HttpWebRequest) request).ClientCertificates.Add(this.ClientCertificate);
                }
                if (base.Credentials != null)
                {
                    ((HttpWebRequest) request).Credentials = base.Credentials;
                }
                return request;
            }
        }
    }

    /// <summary>
    /// Visible only for the exact string "esri". The comparison is case-sensitive, so "ESRI" or any
    /// other value, null included, collapses.
    /// </summary>
    public class ESRIOwner : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string val = value as string;
            if (val == null || val.Length != 4)
            {
                return Visibility.Collapsed;
            }
            return ((string.Compare(val, "esri", false) == 0) ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// One-way only: converting back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// After lower-casing, only web map, explorer web map and map package show, in any letter case.
    /// Null is treated as empty and collapses.
    /// </summary>
    public class VisibleIfOpen : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value as string;
            str = (str ?? string.Empty).ToLower();
            if (str.Equals("web map") || str.Equals("explorer web map") || str.Equals("map package"))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
