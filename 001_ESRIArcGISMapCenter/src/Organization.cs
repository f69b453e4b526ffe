/*
 * Holds an organization's settings as read from the portal's REST response and offers a thumbnail
 * image that is loaded lazily for data binding. The thumbnail address is built from the shared
 * online search settings: the base URL, this account's Id, the thumbnail file name and an optional
 * token. For schemes other than IWA the image is given that address directly. Under IWA the bytes
 * are downloaded asynchronously through a configured WebClient, and when they arrive the cached
 * image is set and a TheThumbnail change is raised so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using System.IO;
using System.Net;
using System.Windows.Media;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Container class to hold the information about the organization, as returned by the portal's rest API.
    /// </summary>
    public class Organization : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public string PortalName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool CanSearchPublic { get; set; }
        public bool CanSharePublic { get; set; }
        public string FeaturedItemsGroupQuery { get; set; }
        public string ThumbnailPath { get; set; }
        public string BasemapGalleryGroupQuery { get; set; }
        public string SymbolSetsGroupQuery { get; set; }
        public string LayerTemplatesGroupQuery { get; set; }
        public string ColorSetsGroupQuery { get; set; }
        public PortalMode PortalMode { get; set; }
        public string CustomBaseUrl { get; set; }
        public Error Error { get; set; }
        public bool IsSecure { get; set; }

        public string UrlKey { get; set; }
        public OnlineFindUserResponse User { get; set; }
        public bool IsOrganizationalUser 
        { 
            get 
            {
                // Returns false whenever no user is signed in to the shared search, whatever Name
                // holds; otherwise a non-empty organization Name marks the user as organizational.
                if(MapCenterEnvironment.OnlineSearch.User==null) return false;
                return !string.IsNullOrEmpty(Name);
            } 
        }

        /// <summary>
        /// Cache for TheThumbnail; once set, later reads skip building the address and downloading.
        /// </summary>
        private ImageSource _thumbnail;
        public string Thumbnail { get; set; }
        public ImageSource TheThumbnail
        {
            get
            {
                // Builds the image only when nothing is cached and a thumbnail file name is known;
                // otherwise returns the cache, which may be null.
                if (_thumbnail == null && !string.IsNullOrEmpty(this.Thumbnail))
                {
                    // For example, Id abc and Thumbnail logo.png give AGOLUrl followed by
                    // /sharing/accounts/abc/resources/logo.png.
                    string imageUrl = MapCenterEnvironment.OnlineSearch.AGOLUrl + "/sharing/accounts/" + this.Id + "/resources/" + this.Thumbnail;
                    if (!string.IsNullOrEmpty(MapCenterEnvironment.OnlineSearch.Token))
                    {
                        imageUrl += "?token=" + MapCenterEnvironment.OnlineSearch.Token;
                    }
                    if (MapCenterEnvironment.OnlineSearch.AuthenticationScheme != PortalAuthenticationScheme.IWA)
                    {
                        _thumbnail = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageUrl));
                        return _thumbnail;
                    }
                    else
                    {
                        //we can't hand the baseUrl+token to the image control, as the iis doesn't understand the IWA authentication.
                        //Thus we need to do a post to retrieve the image.
                        WebClient web = MapCenterEnvironment.OnlineSearch.GetWebClient(MapCenterEnvironment.OnlineSearch.Certificate, MapCenterEnvironment.OnlineSearch.Credentials);
                        web.Headers.Add("user-agent", "ArcGIS Desktop");
                        web.Encoding = System.Text.Encoding.UTF8;
                        web.DownloadDataCompleted += (s, e) =>
                        {
                            // A failed download caches nothing, so a later read starts a new
                            // download.
                            if (e.Error == null)
                            {
                                _thumbnail = Utilities.createBitmap(new MemoryStream(e.Result));
                                this.NotifyPropertyChanged("TheThumbnail");
                            }
                        };
                        // Returns at once, so this read returns null until the completion handler
                        // fills the cache.
                        web.DownloadDataAsync(new Uri(imageUrl));
                    }
                }
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                // Raising the change lets bindings read the newly assigned image.
                this.NotifyPropertyChanged("TheThumbnail");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            // Checks for subscribers first, because invoking an event with no handlers throws.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

    }
}
