/*
 * Wraps the portal's REST sharing API for searching, reading and changing content, groups,
 * comments, notifications and invitations. The constructor resolves the HTTP and HTTPS roots,
 * raises connection limits, sets the process-wide proxy and then reads the authentication scheme
 * and any cached token. The session fields (token, referer, user, certificate, scheme) are shared
 * by every request builder, and most of them append "&token=" after "f=json" when a token exists.
 * Reads create a WebClient through GetWebClient and hand the caller's callback to
 * DownloadStringAsync2. Writes go through PostUpdate, which posts multipart data and runs a
 * Finished* handler on the dispatcher; that handler deserializes the JSON and raises the caller's
 * typed callback. SignIn and SignOut change the session and then refresh the organization on the
 * shared MapCenterEnvironment instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Web;
using System.Windows.Threading;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using System.Drawing.Imaging;
using System.Threading;
using System.ComponentModel;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.esriSystem;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using ESRI.ArcGIS.MapCenter.Properties;
using ESRI.ArcGIS.MapCenter.WebExtensions;

namespace ESRI.ArcGIS.MapCenter
{
    public partial class OnlineSearch
    {
        /// <summary>
        /// Session token from single sign-on. Request builders append it as a query parameter when
        /// it is non-empty, and SignOut resets it to an empty string.
        /// </summary>
        private string m_token;
        /// <summary>
        /// Referer paired with the token at sign-in. GetWebClient sends it as a header and
        /// PostUpdate sets it on each POST request.
        /// </summary>
        private string m_referer;
        /// <summary>
        /// Username placed in user-scoped paths such as content/users/{user}. IsSignedIn tests only
        /// this field, and GetOrganization overwrites it when the organization reply carries a
        /// User.
        /// </summary>
        private string m_user;

        /// <summary>
        /// HTTP root with no trailing slash, filled by GetArcGISOnlineURL. AGOLUrl points here
        /// while IsHttps is false.
        /// </summary>
        private string m_baseUrl;
        /// <summary>
        /// HTTPS root with no trailing slash, filled by GetArcGISOnlineURL. AGOLUrl points here
        /// once IsHttps is set to true.
        /// </summary>
        private string m_secureUrl;

        /// <summary>
        /// PostUpdate completions arrive on a network callback thread. BeginInvoke on this
        /// dispatcher moves each Finished* handler, and so the caller's callback, onto the
        /// dispatcher's thread.
        /// </summary>
        private Dispatcher _dispatcher;

        #region Constructor

        /// <summary>
        /// Order matters here. GetArcGISOnlineURL must run first because it fills m_baseUrl and
        /// m_secureUrl, which FindServicePoint reads. Certificate must be assigned before
        /// InitialSignIn, because a non-null certificate makes InitialSignIn return right after
        /// reading the scheme, with no PKI prompt and no token lookup.
        /// </summary>
        public OnlineSearch(Dispatcher dispatcher, X509Certificate certificate)
        {
            _dispatcher = dispatcher;

            // AGOLUrl starts on the HTTP root because IsHttps is still false; only the IsHttps
            // setter moves it to the secure root.
            AGOLUrl = GetArcGISOnlineURL();

            // For Security
            Certificate = certificate;

            // For performance
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(new System.Uri(m_baseUrl));
            // Service points are per scheme and host, so each root is adjusted separately. The
            // limit is only raised to 100, never lowered, so a higher limit set elsewhere is kept.
            if (servicePoint.ConnectionLimit < 100)
            {
                servicePoint.ConnectionLimit = 100;
            }
            servicePoint = ServicePointManager.FindServicePoint(new System.Uri(m_secureUrl));
            if (servicePoint.ConnectionLimit < 100)
            {
                servicePoint.ConnectionLimit = 100;
            }

            // InitializeWebProxy returns null unless a proxy server is enabled and named.
            // WebRequest.DefaultWebProxy is static, so either branch changes the proxy for every
            // WebRequest in the process, not only for this class.
            WebProxy mProxy = OnlineSearch.InitializeWebProxy();
            if (mProxy == null)
            {
                // With no configured proxy, the system proxy settings are used, authenticated with
                // the current user's default credentials.
                WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }
            else
            {
                WebRequest.DefaultWebProxy = mProxy;
            }

            // Runs last, so the scheme, the certificate and any cached token are in place before
            // the first request is built.
            InitialSignIn();
        }

        /// <summary>
        /// Backing field for IsHttps. It is written only through the IsHttps setter, which keeps
        /// AGOLUrl in step with it.
        /// </summary>
        private bool _isHttps;

        /// <summary>
        /// Asks the single sign-on COM object for the sharing base URI and the secure home URI. For
        /// each one it strips one trailing slash, or uses a hard-coded default when the value is
        /// empty. It stores both in fields and returns the HTTP root, which becomes the first
        /// AGOLUrl.
        /// </summary>
        private String GetArcGISOnlineURL()
        {
            // Seeded with the default before GetURI because the URI is passed by ref. If the call
            // leaves it untouched, the default is what gets stored.
            string url = "http://www.arcgis.com";
            try
            {
                IArcGISSingleSignon onlineSignOn = new ArcGISSingleSignonClass();
                onlineSignOn.GetURI(esriArcGISUri.esriArcGISSharingBaseURL, ref url);
                if (!String.IsNullOrEmpty(url))
                {
                    // Remove trailing slash if any
                    if (url[url.Length - 1] == '/')
                    {
                        // Only one slash is removed. A root ending in "/" loses it, while one
                        // ending in "//" keeps a single "/" and paths joined to it get a double
                        // slash.
                        url = url.Substring(0, url.Length - 1);
                    }
                }
                else
                {
                    // Use a default value
                    url = "http://www.arcgis.com";
                }
                // Assigned before the secure lookup, so a failure in the second GetURI leaves this
                // value from sign-on in place.
                m_baseUrl = url;

                // Same seeding pattern as the base URL, using the HTTPS default.
                string secureUrl = "https://www.arcgisonline.com";
                onlineSignOn.GetURI(esriArcGISUri.esriArcGISSharingHomeSecureURL, ref secureUrl);
                if (!String.IsNullOrEmpty(secureUrl))
                {
                    // Remove trailing slash if any
                    if (secureUrl[secureUrl.Length - 1] == '/')
                    {
                        secureUrl = secureUrl.Substring(0, secureUrl.Length - 1);
                    }
                }
                else
                {
                    // Use a default value
                    secureUrl = "https://www.arcgisonline.com";
                }
                m_secureUrl = secureUrl;
            }
            catch (System.Exception)
            {
                // Only fields not yet assigned get a default. If the first GetURI throws, both
                // fields default. If the second throws, m_baseUrl keeps the value from sign-on and
                // only m_secureUrl defaults.
                if (String.IsNullOrEmpty(m_baseUrl))
                    m_baseUrl = "http://www.arcgis.com";
                if (String.IsNullOrEmpty(m_secureUrl))
                    m_secureUrl = "https://www.arcgisonline.com";
                // Returning m_baseUrl keeps the constructor's AGOLUrl equal to the stored HTTP
                // root on this path as well.
                url = m_baseUrl;
            }
            return url;
        }

        /// <summary>
        /// Root prepended to every request path. Only the constructor and the IsHttps setter write
        /// it.
        /// </summary>
        public string AGOLUrl { get; private set; }
        
        /// <summary>
        /// Setting this flips AGOLUrl between the two roots for all later requests. GetOrganization
        /// sets it to true after a 403 over HTTP, and SignOut sets it back to false.
        /// </summary>
        public bool IsHttps
        {
            get
            {
                return _isHttps;
            }
            set
            {
                _isHttps = value;
                // Recomputed on every set, including when the value does not change.
                AGOLUrl = _isHttps ? m_secureUrl : m_baseUrl;
            }
        }

        #endregion

        #region Session State

        /// <summary>
        /// Empty or null unless a built-in sign-in stored a token.
        /// </summary>
        public string Token { get { return m_token; }}

        public string FullUserName { get; set; }

        /// <summary>
        /// Same value as m_user, which is empty when signed out.
        /// </summary>
        public string OwnerName { get { return m_user; } }

        /// <summary>
        /// Cached by OnlineSearch_DownloadMyNameCompleted and by GetOrganization; both write it on
        /// the shared MapCenterEnvironment instance.
        /// </summary>
        public OnlineFindUserResponse User { get; set; }

        // 0 = AGOL
        public PortalAuthenticationScheme AuthenticationScheme { get; set; }

        /// <summary>
        /// Client certificate attached to WebClient requests and PostUpdate posts. A non-null value
        /// alone also makes SignedIn true.
        /// </summary>
        public X509Certificate Certificate { get; set; }

        /// <summary>
        /// Under integrated Windows authentication this supplies the process's default credentials.
        /// For any other scheme it returns null, so GetWebClient and ValidateCertificate add no
        /// credentials.
        /// </summary>
        public ICredentials Credentials 
        { 
            get 
            { 
                if ( AuthenticationScheme != PortalAuthenticationScheme.IWA )
                    return null;

                return CredentialCache.DefaultCredentials;
            }
        }

        /// <summary>
        /// Account description cached by GetOrganization; stays null until a fetch succeeds.
        /// </summary>
        public Organization Organization { get; set; }

        /// <summary>
        /// True only when a username is known. SignedIn is broader and also accepts a token, a
        /// certificate or IWA, so under PKI or IWA this can be false until GetOrganization returns
        /// a User.
        /// </summary>
        public bool IsSignedIn()
        {
            return (!String.IsNullOrEmpty(m_user));
        }

        #endregion
        /// <summary>
        /// Reads the authentication scheme from the sign-on object and casts the integer to the
        /// enum. If a certificate was supplied, it stops there. Under PKI it prompts for a
        /// certificate, shares it and installs the validation callback. Under IWA nothing more is
        /// needed. For built-in authentication it picks up an existing token with GetCurrentToken,
        /// unlike SignIn, which calls GetToken.
        /// </summary>
        private void InitialSignIn()
        {
            // The cast goes through the ComImport interface IAGOPortalEx declared at the end of
            // this class.
            IAGOPortalEx onlineSetting = new AGOSignOnClass() as IAGOPortalEx;
            int authenticationScheme = onlineSetting.AuthenticationScheme();
            AuthenticationScheme = (PortalAuthenticationScheme)authenticationScheme;

            // A caller-supplied certificate takes priority, and no token is fetched, whatever the
            // scheme.
            if (Certificate != null)
                return;

            if ( AuthenticationScheme == PortalAuthenticationScheme.PKI )
            {
                // For PKI - get a certificate to use with every request if we don't already
                // have a certificate specified
                Certificate = SelectClientAuthenticationCertificate(
                    Resources.SelectCertificate, Resources.CertificateMessage);

                // Published to the shared environment even when it is null, which happens when no
                // certificate was chosen.
                MapCenterSharedEnvironment.Instance.Certificate = Certificate;
                // ServerCertificateValidationCallback is a process-wide static, so this handler
                // replaces any earlier one and sees every TLS handshake in the process. It is
                // installed only when a certificate was chosen.
                if (Certificate != null)
                    ServicePointManager.ServerCertificateValidationCallback =
                        new RemoteCertificateValidationCallback(this.ValidateCertificate);
                return;
            }
            else if ( AuthenticationScheme == PortalAuthenticationScheme.IWA )
            {
                // For IWA - Credentials will get set each request
                return;
            }

            // Authentication mode must be built-in
            IArcGISSingleSignon onlineTokenGenerator = new ArcGISSingleSignonClass();

            // Start empty because all four values are passed by ref and overwritten by the sign-on
            // call.
            string token = "";
            string referer = "";
            string user = "";

            FullUserName = "";
            // Passed by ref with 20160 as its starting value; whatever the call writes back is not
            // used afterwards.
            System.Int32 ctx = 20160;

            try
            {
                onlineTokenGenerator.GetCurrentToken(ref token, ref referer, ref ctx, ref user);
                // An empty token means no cached session, so the fields keep their empty state and
                // SignIn is needed later.
                if (String.IsNullOrEmpty(token))
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // The failure is only traced, and construction still completes.
                Trace.WriteLine(ex.Message);
                return;
            }

            // The three fields are assigned together, and only after a non-empty token, so a
            // failed lookup never leaves a partial session.
            m_token = token;
            m_referer = referer;
            m_user = user;
        }

        /// <summary>
        /// Runs for every server certificate check in the process because the callback is static.
        /// Before deciding, it attaches this instance's client certificate to an HttpWebRequest
        /// that has none, and default credentials under IWA to a request that has none. It then
        /// accepts when there are no SSL policy errors. Otherwise it shows a modal Yes/No warning
        /// and accepts only on Yes.
        /// </summary>
        private bool ValidateCertificate(object sender, X509Certificate certificate, 
            X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            HttpWebRequest webrequest = sender as HttpWebRequest;

            if (webrequest != null)
            {
                if (Certificate != null)
                {
                    // The count check stops a duplicate certificate from being added when the
                    // callback runs again for the same request.
                    if (webrequest.ClientCertificates.Count == 0)
                        webrequest.ClientCertificates.Add(Certificate);
                }
            }

            // Credentials is non-null only under IWA, so this block does nothing for other
            // schemes.
            if (Credentials != null)
            {
                HttpWebRequest req = sender as HttpWebRequest;
                {
                    if (req != null)
                        if (req.Credentials == null)
                            req.Credentials = Credentials;
                }
            }

            // If no errors - ok
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            // If errors - ask the user if we should manage them as 'OK'
            MessageBoxResult result = MessageBox.Show(
                Resources.ValidateCertificateMessage,
                Resources.ValidateCertificateCaption,
                MessageBoxButton.YesNo, MessageBoxImage.Warning);

            // Any answer other than Yes, including closing the box, rejects the certificate.
            return (result == MessageBoxResult.Yes) ? true : false;
        }

        /// <summary>
        /// Opens the current user's personal store and keeps the valid certificates whose
        /// application policy matches client authentication; the true argument limits the search to
        /// valid ones. It then shows the system certificate picker. It returns null when the store
        /// cannot be opened or nothing is selected. InitialSignIn uses it for PKI, and it is public
        /// and static for other callers.
        /// </summary>
        public static X509Certificate SelectClientAuthenticationCertificate(string title, string message)
        {
            X509Certificate cert = null;

            // Get all the certificates that are suitable for client authentication
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            X509Certificate2Collection collection = null;
            try
            {
                // OpenExistingOnly will not create the store. A failure here is swallowed, so
                // collection stays null and the method returns null.
                store.Open(OpenFlags.OpenExistingOnly);
                collection = store.Certificates.Find(
                    X509FindType.FindByApplicationPolicy, "1.3.6.1.5.5.7.3.2", true);   // Client authentication
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs whether or not Open succeeded; the found certificates stay usable after the
                // store closes.
                store.Close();
            }

            if (collection == null)
                return null;

            // An empty but non-null collection still shows the dialog. The user can then only
            // cancel, which leads to the null return below.
            X509Certificate2Collection scollection = X509Certificate2UI.SelectFromCollection(
                collection, title, message, X509SelectionFlag.SingleSelection);
            if ((scollection == null) || (scollection.Count < 1))
                return null;

            // SingleSelection lets at most one certificate be picked, so the first element is the
            // choice.
            return scollection[0];
        }

        #region Methods

        /// <summary>
        /// Runs interactive sign-in only for the scheme that is the enum's zero value (the built-in
        /// one). For any other scheme it returns without invoking the callback. An empty token
        /// reports null, the same as success, so callers must check IsSignedIn. On success it
        /// stores the session and refreshes the organization on the shared instance before
        /// reporting.
        /// </summary>
        public void SignIn(Action<System.Exception> callback)
        {
            // default(PortalAuthenticationScheme) is the zero member. PKI and IWA sessions are set
            // up by InitialSignIn instead.
            if (AuthenticationScheme != default(PortalAuthenticationScheme))
                return;

            IArcGISSingleSignon onlineTokenGenerator = new ArcGISSingleSignonClass();

            string token = "";
            string referer = "";
            string user = "";

            FullUserName = "";
            System.Int32 ctx = 20160;

            try
            {
                // The scheme is passed as its integer value, which is zero on this path.
                onlineTokenGenerator.GetToken( (int)AuthenticationScheme,
                    ref token, ref referer, ref ctx, ref user);
                if (String.IsNullOrEmpty(token))
                {
                    if (callback != null)
                        callback(null);
                    return;
                }
            }
            catch(System.Exception ex)
            {
                // The sign-on exception goes to the caller, and the session fields are left
                // unchanged.
                if (callback != null)
                    callback(ex);
                return;
            }

            // The fields are assigned only after a non-empty token, so a cancelled sign-in leaves
            // an earlier session intact.
            m_token = token;
            m_referer = referer;
            m_user = user;

            // You must get the organization before you can search for content owned
            // by users in the organization.
            MapCenterEnvironment.OnlineSearch.GetOrganization( (System.Exception ex) =>
            {
                // The organization fetch's exception is discarded, so the callback gets null
                // whether or not that fetch succeeded.
                if (callback != null)
                    callback(null);
            });
        }

        /// <summary>
        /// Clears the local session before calling the COM SignOut, so even if that call throws,
        /// the fields are already empty and the callback receives the exception. On success it
        /// switches the shared instance back to HTTP and re-reads the organization without a token.
        /// </summary>
        public void SignOut(Action<System.Exception> callback)
        {
            // Reset to empty strings rather than null, so both IsSignedIn and the token checks in
            // the builders read as signed out.
            m_token = "";
            m_referer = "";
            m_user = "";
            FullUserName = "";

            IArcGISSingleSignon onlineTokenGenerator = new ArcGISSingleSignonClass();
            try
            {
                // Ends the sign-on component's session as well as this class's session.
                onlineTokenGenerator.SignOut();
            }
            catch (System.Exception e)
            {
                if (callback != null)
                    callback(e);
                return;
            }

            // If you sign out, switch back to HTTP.
            MapCenterEnvironment.OnlineSearch.IsHttps = false;

            // You must get the organization before you can search for content owned
            // by users in the organization.
            MapCenterEnvironment.OnlineSearch.GetOrganization( (System.Exception ex) =>
            {
                // As in SignIn, the refresh result is ignored and the caller is told null.
                if (callback != null)
                    callback(null);
            });
        }

        /// <summary>
        /// Returns a new compressing WebClient for each call; callers create one per request. The
        /// certificate and credentials may be null. It sets UTF-8 decoding and a fixed user-agent,
        /// and adds the sign-in referer only when one is known, so anonymous sessions send no
        /// referer header.
        /// </summary>
        public WebClient GetWebClient(X509Certificate cerificate, ICredentials credentials)
        {
            WebClient webClient = new Utilities.CompressResponseWebClient
            {
                Encoding = Encoding.UTF8,
                ClientCertificate = cerificate,
                Credentials = credentials
            };

            webClient.Headers.Add("user-agent", "ArcGIS Desktop");
            // Tokens are issued for a referer, so requests carrying a token also send the referer
            // it was issued with.
            if (!String.IsNullOrEmpty(m_referer))
            {
                webClient.Headers.Add("referer", m_referer);
            }
            // This isn't needed as the page codepage is UTF8, but to be safe:
            webClient.Encoding = Encoding.UTF8;
            // The caller starts exactly one async download on the returned client.
            return webClient;
        }

        #region Invitations and Notifications

        /// <summary>
        /// Find any pending notifications for the current user
        /// </summary>
        public void FindUserNotifications(DownloadStringCompletedEventHandler2 callback)
        {
            // When signed out, the callback runs synchronously with null event args, so handlers
            // must check for null before reading a result.
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            // For user "u1" and token "t" the path is
            // /sharing/community/users/u1/notifications?f=json&token=t under AGOLUrl. The token is
            // joined with "&" because "f=json" already opened the query.
            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + m_user + "/notifications?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            // Certificate and Credentials are read at call time, so changes after sign-in apply to
            // later requests.
            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Find any group invitations for the current user
        /// </summary>
        public void FindUserInvitations(DownloadStringCompletedEventHandler2 callback)
        {
            // Same guard as FindUserNotifications: signed-out callers get null args right away.
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            // Lists all pending invitations for m_user; FindUserInvitation fetches a single one.
            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + m_user + "/invitations?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Find a specific group invitation for the current user.
        /// </summary>
        public void FindUserInvitation(string groupId, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            // userToken is forwarded to DownloadStringAsync2 so the shared callback can tell which
            // group a reply belongs to.
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            // groupId becomes a path segment ahead of the query, as /invitations/{groupId}?f=json.
            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + m_user + "/invitations/" + groupId + "?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback, userToken);
        }

        /// <summary>
        /// Builds the accept or decline path for the invitation, then POSTs through PostUpdate.
        /// FinishedAnsweredMessage parses the reply on the dispatcher and raises the callback.
        /// Signed-out callers get null args synchronously.
        /// </summary>
        public void RespondToInvitation(string groupId, bool accept, EventHandler<AnsweredMessageEventArgs> callback)
        {
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + m_user + "/invitations/" + groupId;
            // accept true gives /invitations/{groupId}/accept and false gives /decline, each
            // followed by "?f=json".
            if (accept == true)
            {
                agolQueryUrl += "/accept?f=json";
            }
            else
            {
                agolQueryUrl += "/decline?f=json";
            }

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            // "f=json" is sent in the form body as well as in the URL.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };

            // The EventHandler is passed untyped and cast back inside FinishedAnsweredMessage.
            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedAnsweredMessage), callback);
        }

        /// <summary>
        /// Data holds the response text, or null when FinishFailedUpdate reported a failed request.
        /// When Data is null or not valid JSON, result stays null and the callback still runs, so a
        /// null result is how failure reaches the caller.
        /// </summary>
        private void FinishedAnsweredMessage(CallState callstate)
        {
            AnsweredMessageResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<AnsweredMessageResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // The as-cast yields null for a callback of any other type, and nothing is raised in
            // that case.
            var callback = callstate.Callback as EventHandler<AnsweredMessageEventArgs>;
            AnsweredMessageEventArgs args = new AnsweredMessageEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        #endregion

        #region Group Applications

        /// <summary>
        /// Signed-out callers get null args. userToken lets the callback match the reply to its
        /// group.
        /// </summary>
        public void FindGroupApplications(string groupId, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            // Unlike the user-scoped calls, this path is keyed by group only; the token decides
            // whose view of the applications is returned.
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/applications?f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback, userToken);
        }

        /// <summary>
        /// Same shape as RespondToInvitation, but under the group's applications for the named
        /// applicant; the reply goes to FinishedAnsweredMessage.
        /// </summary>
        public void RespondToApplication(string groupId, string username, bool accept, EventHandler<AnsweredMessageEventArgs> callback)
        {
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, null);
                return;
            }

            // For group "g" and applicant "a" this builds
            // /sharing/community/groups/g/applications/a, followed by /accept or /decline.
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/applications/" + username;
            if (accept == true)
            {
                agolQueryUrl += "/accept?f=json";
            }
            else
            {
                agolQueryUrl += "/decline?f=json";
            }

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedAnsweredMessage), callback);
        }

        #endregion

        /// <summary>
        /// No sign-in check. Without a token the request is anonymous, and the server decides what
        /// is visible.
        /// </summary>
        public void FindGroup( string groupId, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "?f=json";

            if ( !String.IsNullOrEmpty(m_token) ) 
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback, userToken);
        }

        /// <summary>
        /// No sign-in check and no userToken; the callback receives the raw JSON reply.
        /// </summary>
        public void FindGroupMembers(string groupId, DownloadStringCompletedEventHandler2 callback)
        {
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/users?f=json";

            if ( !String.IsNullOrEmpty(m_token) ) 
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// For the signed-in user only. When signed out, the callback gets an empty
        /// FindUserNameEventArgs rather than null, unlike the other signed-out paths in this class.
        /// </summary>
        public void FindUserName(EventHandler<FindUserNameEventArgs> callback)
        {
            if (!IsSignedIn())
            {
                if (callback != null)
                    callback(this, new FindUserNameEventArgs());
                return;
            }

            // Delegates with no userToken, so args.Data is null in the callback.
            FindUserName(m_user, callback, null);
        }

        /// <summary>
        /// Wraps the caller's callback and userToken in a CallState passed as the download's user
        /// state, so the shared completion handler can recover both.
        /// </summary>
        public void FindUserName(string user, EventHandler<FindUserNameEventArgs> callback, object userToken)
        {
            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + user + "?f=json";

            if ( !String.IsNullOrEmpty(m_token) ) 
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), 
                OnlineSearch_DownloadMyNameCompleted, new CallState{ Callback = callback, Data = userToken });
        }

        /// <summary>
        /// Deserializes the user record and stores it. FullUserName is set on this instance and
        /// User on the shared instance, whichever user was looked up. Any exception in this block,
        /// including one from a null deserializer result at the FullName access, goes into
        /// args.Error, and the callback is raised either way.
        /// </summary>
        void OnlineSearch_DownloadMyNameCompleted(object sender, DownloadStringCompletedEventArgs2 e)
        {
            // Runs before the try, so the user state must be the CallState built by FindUserName.
            var callback = ((CallState)e.UserState).Callback as EventHandler<FindUserNameEventArgs>;
            FindUserNameEventArgs args = new FindUserNameEventArgs();

            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                OnlineFindUserResponse userProps = ser.Deserialize<OnlineFindUserResponse>(e.Result);
                FullUserName = userProps.FullName;

                // cache the user information
                MapCenterEnvironment.OnlineSearch.User = userProps;

                args.result = userProps;
                var callstate = (CallState) e.UserState;
                // Returns the caller's userToken so the handler can match concurrent lookups.
                args.Data = callstate.Data;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                args.Error = ex;
            }

            if (callback != null) callback(this, args);
        }

        /// <summary>
        /// Calls REST services to search for items
        /// </summary>
        public void DoSearch(string query, DownloadStringCompletedEventHandler2 callback)
        {
            // The query is appended after "q=" with no escaping, so callers must pass text that is
            // already URL-encoded.
            String agolQueryUrl = AGOLUrl + "/sharing/search?f=json&q=" + query;

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Calls REST services to search for groups
        /// </summary>
        public void DoGroupSearch(string query, DownloadStringCompletedEventHandler2 callback)
        {
            // Same as DoSearch but against the groups endpoint; the query must already be encoded.
            String agolQueryUrl = AGOLUrl + "/sharing/community/groups?f=json&q=" + query;

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Calls REST services to search for users
        /// </summary>
        public void DoUserSearch(string query, DownloadStringCompletedEventHandler2 callback)
        {
            // Same as DoSearch but against the users endpoint; the query must already be encoded.
            String agolQueryUrl = AGOLUrl + "/sharing/community/users?f=json&q=" + query;

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Public entry point; it starts at attempt 1 so that at most one HTTPS retry follows.
        /// </summary>
        public void GetOrganization(Action<Exception> callback)
        {
            GetOrganization(1, callback);
        }

        /// <summary>
        /// Reads the account description. It reports through the callback as follows: a transport
        /// error passes e.Error; a parse exception passes that exception; a null organization
        /// passes null with nothing cached; a 403 over HTTP on attempt 1 switches to HTTPS and
        /// retries once. Otherwise it caches Organization and User on the shared instance and
        /// updates m_user.
        /// </summary>
        private void GetOrganization( int numTries, Action<Exception> callback)
        {
            // The culture is the thread's UI culture name; for example "fr-FR" gives
            // "&culture=fr-FR", and the invariant culture's empty name gives "culture=" with no
            // value.
            String agolQueryUrl = AGOLUrl + 
                "/sharing/accounts/self?clientAppType=desktop&culture=" + 
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name + "&f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), new DownloadStringCompletedEventHandler2((sender, e) =>
            {
                // A transport failure reaches the caller as an exception, and no cached value is
                // touched.
                if (e.Error != null)
                {
                    if (callback != null)
                        callback(e.Error);
                }
                else
                {
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    Organization organization = null;
                    try
                    {
                        organization = ser.Deserialize<Organization>(e.Result);
                    }
                    catch (Exception ex)
                    {
                        if (callback != null)
                            callback(ex);
                        return;
                    }
                    // Nothing is cached, so Organization and User keep their previous values.
                    if (organization == null)
                    {
                        if (callback != null)
                            callback(null);
                        return;
                    }

                    // If you login to a Named User account using HTTP, get an SSL error, and fail.
                    // For any subsequent requests switch to using HTTPS.
                    if ((organization.Error != null) && (organization.Error.Code == 403) && (!IsHttps))
                    {
                        // Stops a second switch. The first call passes 1, and the retry passes 2
                        // with IsHttps already true. A second 403 therefore skips this branch and
                        // caches the reply as received.
                        if (numTries >= 2)
                        {
                            if (callback != null)
                                callback(null);
                            return;
                        }

                        // Changes AGOLUrl for every later request of this instance, not only for
                        // the retry below.
                        IsHttps = true;
                        // The wrapper forwards the retry's outcome, error or null, to the original
                        // callback.
                        GetOrganization(2, (System.Exception Ex) =>
                            {
                                if (callback != null)
                                    callback(Ex);
                            });
                        return;
                    }

                    // Cache the organization for future use.
                    MapCenterEnvironment.OnlineSearch.Organization = organization;

                    // Cache the user for future use
                    MapCenterEnvironment.OnlineSearch.User = organization.User;
                    // A reply without a User leaves m_user as it was; after SignOut it is already
                    // empty.
                    if (organization.User != null)
                    {
                        // Lets IWA and PKI sessions, which have no token username, become
                        // IsSignedIn once the organization names the user.
                        m_user = organization.User.Username;
                    }

                    // Reached only after the caches are updated, so the callback can read
                    // Organization and User.
                    if (callback != null)
                        callback(null);
                }
            }));
        }

        /// <summary>
        /// Download a file
        /// </summary>
        public void DownloadFile(string url, string destination, AsyncCompletedEventHandler callback)
        {
            // url is a path under AGOLUrl. The token is joined with "?", so url must not already
            // contain a query string. No sign-in check is made.
            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            string fileUrl = AGOLUrl + url;
            if ( !String.IsNullOrEmpty(m_token) )
                fileUrl = fileUrl + "?token=" + m_token;
            // destination is given both as the target file and as the following argument of
            // DownloadFileAsync2.
            downloadWeb.DownloadFileAsync2(new System.Uri(fileUrl), destination, destination, callback);
        }

        /// <summary>
        /// Download an external file (file on another server, not AGOL)
        /// </summary>
        public void DownloadExternalFile(string url, string destination, AsyncCompletedEventHandler callback)
        {
            // url must be absolute. No token is added, but the client still carries the
            // certificate, credentials and referer from GetWebClient.
            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            string fileUrl = url;
            downloadWeb.DownloadFileAsync2(new System.Uri(fileUrl), destination, destination, callback);
        }

        /// <summary>
        /// Find all content owned by the current user.
        /// </summary>
        public void FindUserContent(DownloadStringCompletedEventHandler2 callback)
        {
            // Signed-out callers return without any callback, unlike the notification and
            // invitation methods.
            if (!IsSignedIn())
                return;

            // Lists the root folder of m_user's content; FindUserContentInFolder covers the
            // subfolders.
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user + "?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Find all content owned by the current user in a specific folder.
        /// </summary>
        public void FindUserContentInFolder(string folderId, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            // Same silent return when signed out; userToken identifies the folder in the callback.
            if (!IsSignedIn())
                return;

            // For user "u1" and folder "f9" the path is /sharing/content/users/u1/f9?f=json.
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user + "/" + folderId + "?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), callback, userToken);
        }

        /// <summary>
        /// Find details of a specific user item
        /// </summary>
        public void FindItemDetails(string userItemId, string folderId, DownloadStringCompletedEventHandler2 callback)
        {
            // Signed-out callers get no callback.
            if (!IsSignedIn())
                return;

            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            // With no folderId the item is addressed under the user root, as /users/u1/items/i1;
            // with folder "f9" it becomes /users/u1/f9/items/i1.
            if (!String.IsNullOrEmpty(folderId))
                agolQueryUrl += "/" + folderId;
            // The token parameter is written without an emptiness check, so an empty token yields
            // "&token=" with no value.
            agolQueryUrl += "/items/" + userItemId + 
                "?f=json&token=" + m_token;

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Find details of a specific item
        /// </summary>
        public void GetItemDetails(string itemId, DownloadStringCompletedEventHandler2 callback)
        {
            // Works without sign-in; the item endpoint is not user-scoped.
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + itemId + "?f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// Get the data for a specific item.
        /// If this is an application definition item, this would be the application definition.
        /// </summary>
        public void GetItemData(string itemId, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            // Fetches the item's data resource instead of its description; userToken is forwarded
            // to the callback.
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + itemId + "/data?f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new Uri(agolQueryUrl), callback, userToken);
        }

        /// <summary>
        /// Gate for every write operation. Unlike IsSignedIn, it is true with a token, a client
        /// certificate or IWA. For example, a PKI user with a certificate but before
        /// GetOrganization has SignedIn true and IsSignedIn false.
        /// </summary>
        public bool SignedIn
        {
            get { return (!String.IsNullOrEmpty(m_token) || (Certificate != null) || 
                (AuthenticationScheme == PortalAuthenticationScheme.IWA)); }
        }

        /// <summary>
        /// Unshares a specific user item's service
        /// </summary>
        public void UnshareItem(string userItemId, string folderId, string groups,
            EventHandler<UnshareItemEventArgs> callback)
        {
            // Signed-out callers get a synchronous callback whose Error carries an access-denied
            // message and no server request.
            if (!SignedIn)
            {
                UnshareItemEventArgs errorArgs = new UnshareItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            // The groups value is posted as a single form field, exactly as the caller formatted
            // it.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "groups", Value = groups}
            };

            // The folder segment is optional, as in FindItemDetails, and "/unshare" follows the
            // item id.
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(folderId))
                agolQueryUrl += "/" + folderId;
            agolQueryUrl += "/items/" + userItemId + "/unshare?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            // The reply is handled by FinishedUnshareItem on the dispatcher.
            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedUnshareItem), callback);
        }

        /// <summary>
        /// A null or unparsable body leaves Result null; the callback is still raised, so a null
        /// Result signals failure.
        /// </summary>
        private void FinishedUnshareItem(CallState callstate)
        {
            UnshareItemResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<UnshareItemResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<UnshareItemEventArgs>;
            UnshareItemEventArgs args = new UnshareItemEventArgs();
            args.Result = result;

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// Shares a specific user item's service
        /// </summary>
        public void ShareItem(string userItemId, string folderId, bool makePublic, bool shareWithOrganization, string groups, 
            EventHandler<ShareItemEventArgs> callback)
        {
            // Same access-denied shortcut as UnshareItem.
            if (!SignedIn)
            {
                ShareItemEventArgs errorArgs = new ShareItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            // The booleans are sent as the strings "true" and "false"; "everyone" makes the item
            // public and "account" shares it with the organization.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "everyone", Value = makePublic ? "true" : "false"},
                new HttpContentItem {Name = "account", Value = shareWithOrganization ? "true" : "false"},
                new HttpContentItem {Name = "groups", Value = groups}
            };

            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(folderId))
                agolQueryUrl += "/" + folderId;
            // For item "i1" in the root folder this gives
            // /sharing/content/users/{user}/items/i1/share?f=json.
            agolQueryUrl += "/items/" + userItemId + "/share?f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedShareItem), callback);
        }

        /// <summary>
        /// Mirrors FinishedUnshareItem with ShareItemResult and ShareItemEventArgs.
        /// </summary>
        private void FinishedShareItem(CallState callstate)
        {
            ShareItemResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<ShareItemResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<ShareItemEventArgs>;
            ShareItemEventArgs args = new ShareItemEventArgs();
            args.Result = result;

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// Synchronous fetch that blocks until the response starts. It returns a buffered stream,
        /// or null after two failed attempts.
        /// </summary>
        public Stream getCachedURLStream(string query, bool needToken)
        {
            return getCachedURLStreamInternal(query, needToken, 1);
        }

        /// <summary>
        /// Absolute queries, meaning those starting with "http" (which includes "https"), are used
        /// verbatim and never get a token. Relative queries are prefixed with AGOLUrl, and when
        /// needToken is set and a token exists, "?token=" is appended. For example,
        /// "/sharing/x.png" with token "t" becomes AGOLUrl + "/sharing/x.png?token=t".
        /// </summary>
        private Stream getCachedURLStreamInternal(string query, bool needToken, int attempt)
        {
            string agolQueryUrl = "";
            // Compares the first four characters, case-sensitively, against "http".
            if (String.Compare(query, 0, "http", 0, 4) == 0)
            {
                agolQueryUrl = query;
            }
            else
            {
                agolQueryUrl = AGOLUrl + query;
                if (needToken && !String.IsNullOrEmpty(m_token))
                {
                    agolQueryUrl = agolQueryUrl + "?token=" + m_token;
                }
            }

            try
            {
                WebClient downloadWeb = GetWebClient(Certificate, Credentials);

                // Added for problem case with machine that had proxy servers set up but needed to use credentials.
                if (attempt == 2)
                {
                    // Only the second attempt uses the configured proxy. If InitializeWebProxy
                    // returns null, the client's Proxy is null and the request goes out with no
                    // proxy.
                    downloadWeb.Proxy = InitializeWebProxy();
                }
                // CacheIfAvailable returns a locally cached copy when one exists and goes to the
                // server otherwise.
                downloadWeb.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable);
                Stream str = downloadWeb.OpenRead(new System.Uri(agolQueryUrl));
                // The 8192-byte buffer wraps the response stream; the caller owns the returned
                // stream and must dispose it to release the connection.
                System.IO.BufferedStream buffered = new System.IO.BufferedStream(str, 8192);
                return buffered;
            }
            catch
            {
                // try again
                if (attempt == 1)
                {
                    // Any exception triggers one retry with attempt 2; a failure on attempt 2
                    // returns null.
                    return getCachedURLStreamInternal(query, needToken, attempt = attempt + 1);
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the saved proxy settings and returns a proxy only when they are enabled and a
        /// server is named; otherwise null. A per-protocol list keeps only the "http=" entry; for
        /// example "http=p1:80;https=p2:443" becomes "p1:80", while a plain "p1:8080" is used as it
        /// stands.
        /// </summary>
        internal static WebProxy InitializeWebProxy()
        {
            WebProxy proxyRet = null;
            ProxyServerInfoClass ProxyServerInfo = new ProxyServerInfoClass();
            ProxyServerInfo.ReadProxyServerInfo();
            if (ProxyServerInfo.Enabled && !string.IsNullOrEmpty(ProxyServerInfo.ProxyServer))
            {
                string strProxyServer = ProxyServerInfo.ProxyServer;
                if (strProxyServer.Contains("http="))
                {
                    // Adding 5 skips past the five characters of "http=" to the start of the host.
                    strProxyServer = strProxyServer.Substring(strProxyServer.IndexOf("http=") + 5);
                    if (strProxyServer.Contains(";"))
                        strProxyServer = strProxyServer.Substring(0, strProxyServer.IndexOf(';'));
                }
                proxyRet = new WebProxy(strProxyServer);
                string strUserName = ProxyServerInfo.UserName;
                string strPassword = ProxyServerInfo.Password;
                // Both a username and a password are required; if either is missing, the proxy
                // uses the process's default credentials.
                if (!string.IsNullOrEmpty(strUserName) && !string.IsNullOrEmpty(strPassword))
                {
                    proxyRet.Credentials = new NetworkCredential(strUserName, strPassword);
                }
                else
                {
                    proxyRet.Credentials = CredentialCache.DefaultCredentials;
                }
            }
            return proxyRet;
        }

        #region Notifications / Invitations


        /// <summary>
        /// DELETE A NOTIFICATION INVITATION
        /// </summary>
        public void DeleteNotification(OnlineUserNotificationItem item,
            EventHandler<DeleteNotificationEventArgs> callback)
        {
            // Same access-denied shortcut as the other write calls.
            if (!SignedIn)
            {
                DeleteNotificationEventArgs errorArgs = new DeleteNotificationEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            // The notification is addressed by item.Id under m_user; item must be non-null.
            string agolQueryUrl = AGOLUrl + "/sharing/community/users/" + m_user + "/notifications/" + item.Id + "/delete?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedDeleteNotification), callback);
        }

        /// <summary>
        /// A null or unparsable reply leaves result null, which is how failure reaches the
        /// callback.
        /// </summary>
        private void FinishedDeleteNotification(CallState callstate)
        {
            DeleteNotificationResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<DeleteNotificationResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<DeleteNotificationEventArgs>;
            DeleteNotificationEventArgs args = new DeleteNotificationEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        #endregion
        #region Content

        /// <summary>
        /// DELETE AN ITEM
        /// </summary>
        public void DeleteItem(OnlineUserItem userItem,
            EventHandler<UpdateItemEventArgs> callback)
        {
            // userItem supplies both the folder and the item id; a signed-out caller gets the
            // access-denied args.
            if (!SignedIn)
            {
                UpdateItemEventArgs errorArgs = new UpdateItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(userItem.FolderId))
                agolQueryUrl += "/" + userItem.FolderId;
            // For item "i1" in folder "f9" this gives /users/{user}/f9/items/i1/delete?f=json.
            agolQueryUrl += "/items/" + userItem.Id + "/delete?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedDeleteItem), callback);
        }

        /// <summary>
        /// Same pattern as the other Finished handlers, using UpdateItemResult.
        /// </summary>
        private void FinishedDeleteItem(CallState callstate)
        {
            UpdateItemResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<UpdateItemResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<UpdateItemEventArgs>;
            UpdateItemEventArgs args = new UpdateItemEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// UPDATE THE TEXT METADATA FOR AN ITEM
        /// </summary>
        public void UpdateItem(OnlineUserItem userItem,
            EventHandler<UpdateItemEventArgs> callback)
        {
            // Posts the item's text metadata. The reply goes to FinishedUpdateItemImage, which
            // already handles UpdateItemResult for the image and package updates.
            UpdateItemEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new UpdateItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            // Each property is sent as its own form field, null values included; tags go as the
            // item's joined TagList.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "title", Value = userItem.Title},
                new HttpContentItem {Name = "tags", Value = userItem.TagList},
                new HttpContentItem {Name = "description", Value = userItem.Description},
                new HttpContentItem {Name = "snippet", Value = userItem.Snippet},
                new HttpContentItem {Name = "accessInformation", Value = userItem.AccessInformation},
                new HttpContentItem {Name = "licenseInfo", Value = userItem.LicenseInfo},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(userItem.FolderId))
                agolQueryUrl += "/" + userItem.FolderId;
            agolQueryUrl += "/items/" + userItem.Id + "/update?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedUpdateItemImage), callback);
        }

        /// <summary>
        /// UPDATE THE TEXT METADATA FOR A GROUP
        /// </summary>
        public void UpdateGroup(OnlineSearchGroupItem groupItem,
            EventHandler<GroupOpEventArgs> callback)
        {
            // Posts the group's editable text metadata and flags; FinishedUpdateGroup parses the
            // reply.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            // No "f" field goes in the body here; the format comes only from the URL's "f=json".
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "title", Value = groupItem.Title},
                new HttpContentItem {Name = "access", Value = groupItem.Access},
                new HttpContentItem {Name = "isPublic", Value = groupItem.IsPublic ? "true" : "false"},
                new HttpContentItem
                {
                    Name = "isInvitationOnly", 
                    Value = groupItem.IsInvitationOnly ? "true" : "false"
                },
                new HttpContentItem {Name = "description", Value = groupItem.Description},
                new HttpContentItem {Name = "snippet", Value = groupItem.Snippet},
                new HttpContentItem {Name = "tags", Value = groupItem.TagList},
                new HttpContentItem {Name = "phone", Value = groupItem.Phone}
            };

            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupItem.Id + "/update?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.FinishedUpdateGroup), callback);
        }

        /// <summary>
        /// UPDATE THE IMAGE METADATA FOR AN ITEM
        /// </summary>
        public void UpdateItemImage(OnlineUserItem userItem, string filename, Stream newThumbnail,
            EventHandler<UpdateItemEventArgs> callback)
        {
            // Uploads a new thumbnail as a file part of the same update endpoint that UpdateItem
            // uses.
            UpdateItemEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new UpdateItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem
                {
                    // A file part is sent with its PNG content type, the given filename and the
                    // caller's stream, which must stay open until the post has been written.
                    Name = "thumbnail", Type = "image/x-png", Filename = filename, Value = newThumbnail
                },
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(userItem.FolderId))
                agolQueryUrl += "/" + userItem.FolderId;
            agolQueryUrl += "/items/" + userItem.Id + "/update?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate( agolQueryUrl, items, new Action<CallState>(this.FinishedUpdateItemImage), callback );
        }

        /// <summary>
        /// UPDATE THE IMAGE METADATA FOR A GROUP
        /// </summary>
        public void UpdateGroupImage(OnlineSearchGroupItem groupItem, string filename, 
            Stream newThumbnail, EventHandler<GroupOpEventArgs> callback)
        {
            // Group counterpart of UpdateItemImage; the reply goes to FinishedUpdateGroup.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem
                {
                    Name = "thumbnail", 
                    Type = "image/x-png", 
                    Filename = filename, 
                    Value = newThumbnail
                },
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupItem.Id + "/update?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.FinishedUpdateGroup), callback);
        }

        /// <summary>
        /// UPDATE THE PACKAGE FOR AN ITEM
        /// </summary>
        public void UpdateItemPackage(OnlineUserItem userItem, string filename, Stream newPackage,
            EventHandler<UpdateItemEventArgs> callback)
        {
            // Re-posts the item's package as a zip file part together with its full metadata, to
            // addItem with overwrite set to true. The item keeps its name and type, and the reply
            // is parsed as UpdateItemResult.
            UpdateItemEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new UpdateItemEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem
                {
                    // The stream must stay readable until PostMultiPartAsync has written it.
                    Name = "file", 
                    Type = "application/x-zip-compressed", 
                    Filename = filename, 
                    Value = newPackage
                },
                new HttpContentItem {Name = "overwrite", Value = "true"},

                new HttpContentItem {Name = "name", Value = userItem.Name},
                new HttpContentItem {Name = "title", Value = userItem.Title},
                new HttpContentItem {Name = "tags", Value = userItem.TagList},
                new HttpContentItem {Name = "type", Value = userItem.Type},
                new HttpContentItem {Name = "typeKeywords", Value = userItem.TypeKeywordsList},
                new HttpContentItem {Name = "description", Value = userItem.Description},
                new HttpContentItem {Name = "snippet", Value = userItem.Snippet},
                new HttpContentItem {Name = "accessInformation", Value = userItem.AccessInformation},
                new HttpContentItem {Name = "licenseInfo", Value = userItem.LicenseInfo},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/users/" + m_user;
            if (!String.IsNullOrEmpty(userItem.FolderId))
                agolQueryUrl += "/" + userItem.FolderId;
            // The target is addItem at the user or folder level, not a path under the item id.
            agolQueryUrl += "/addItem?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate( agolQueryUrl, items, new Action<CallState>(this.FinishedUpdateItemImage), callback );
        }

        /// <summary>
        /// relationshipType and direction are inserted without escaping, so they must already be
        /// URL-safe.
        /// </summary>
        public void GetRelatedItems(string itemId, string relationshipType, string direction, 
            DownloadStringCompletedEventHandler2 callback)
        {
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + itemId + "/relatedItems?" +
                "relationshipType=" + relationshipType + "&direction=" + direction +
                "&f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// The single POST path for all write calls. It creates the request, posts the items as
        /// multipart data with the certificate and the IWA flag, reads the whole reply as a string
        /// and dispatches FinishUpdate with a CallState holding the caller's callback and that
        /// text. A 407 response gets one retry through the configured proxy, and other failures go
        /// to FinishFailedUpdate. When FinishUpdate is null, as from RateItem, the reply is read
        /// and discarded.
        /// </summary>
        private void PostUpdate(string url, List<HttpContentItem> items, Delegate FinishUpdate, object callback)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new System.Uri(url));
            // Sets the sign-in referer, which may be null or empty when no token session exists.
            request.Referer = m_referer;
            try
            {
                // Exceptions thrown while starting the post reach the outer catch; those raised on
                // completion reach the catch inside this callback.
                request.PostMultiPartAsync(items, new AsyncCallback((asyncResult) =>
                {
                    try
                    {
                        // EndGetResponse throws a WebException for HTTP error statuses, which
                        // sends 407 and other errors to the catch below.
                        HttpWebResponse finalResult = (HttpWebResponse)request.EndGetResponse(asyncResult);
                        string respdata;
                        // Disposing the response releases the connection once the body has been
                        // read.
                        using (finalResult)
                        {
                            Stream rstrCmd = finalResult.GetResponseStream();
                            StreamReader sr = new StreamReader(rstrCmd);
                            respdata = sr.ReadToEnd();
                        }

                        CallState callstate = new CallState();
                        callstate.Callback = callback;
                        callstate.Data = respdata;
                        // BeginInvoke queues the handler and returns at once, so the caller's
                        // callback runs later on the dispatcher's thread.
                        if (FinishUpdate != null)
                            _dispatcher.BeginInvoke(FinishUpdate, callstate);
                    }
                    catch (WebException webExc)
                    {
                        HttpWebResponse errResp = webExc.Response as HttpWebResponse;
                        // Only 407 (proxy authentication required) is retried. The retry's own
                        // failure goes straight to FinishFailedUpdate, so there is at most one
                        // extra attempt.
                        if (errResp != null && errResp.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            // Closing the failed response frees its connection before the second
                            // request starts.
                            errResp.Close();
                            HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(new System.Uri(url));
                            // The retry uses the explicitly configured proxy and credentials
                            // instead of the process default; a null result means no proxy.
                            request2.Proxy = InitializeWebProxy();
                            request2.PostMultiPartAsync(items, new AsyncCallback((asyncResult2) =>
                                {
                                    try
                                    {
                                        HttpWebResponse finalResult = (HttpWebResponse)request2.EndGetResponse(asyncResult2);
                                        string respdata;
                                        using (finalResult)
                                        {
                                            Stream rstrCmd = finalResult.GetResponseStream();
                                            StreamReader sr = new StreamReader(rstrCmd);
                                            respdata = sr.ReadToEnd();
                                        }

                                        CallState callstate = new CallState();
                                        callstate.Callback = callback;
                                        callstate.Data = respdata;
                                        if (FinishUpdate != null)
                                            _dispatcher.BeginInvoke(FinishUpdate, callstate);
                                    }
                                    catch (Exception retryExc)
                                    {
                                        // The as-cast gives null for non-web exceptions, and
                                        // FinishFailedUpdate accepts null.
                                        FinishFailedUpdate(retryExc as WebException, FinishUpdate, callback);
                                    }
                                }), Certificate, AuthenticationScheme == PortalAuthenticationScheme.IWA);
                        }
                        else
                        {
                            FinishFailedUpdate(webExc, FinishUpdate, callback);
                        }
                    }
                }), Certificate, AuthenticationScheme == PortalAuthenticationScheme.IWA);
            }
            catch (Exception startExc)
            {
                // A failure to start the post is reported the same way as a failed response.
                FinishFailedUpdate(startExc as WebException, FinishUpdate, callback);
            }
        }

        /// <summary>
        /// Closes the failed response if there is one, then still dispatches FinishUpdate with null
        /// Data. The caller's callback therefore always runs, and it sees failure as a null result
        /// rather than as an Error.
        /// </summary>
        private void FinishFailedUpdate(WebException webExc, Delegate FinishUpdate, object callback)
        {
            if (webExc != null && webExc.Response != null)
                webExc.Response.Close();

            CallState callstate = new CallState();
            callstate.Callback = callback;
            callstate.Data = null;
            if (FinishUpdate != null)
                _dispatcher.BeginInvoke(FinishUpdate, callstate);
        }

        /// <summary>
        /// Shared by UpdateItem, UpdateItemImage and UpdateItemPackage, since all three expect an
        /// UpdateItemResult.
        /// </summary>
        private void FinishedUpdateItemImage(CallState callstate)
        {
            UpdateItemResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<UpdateItemResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<UpdateItemEventArgs>;
            UpdateItemEventArgs args = new UpdateItemEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        #endregion
        #region Groups

        /// <summary>
        /// JOIN A GROUP
        /// </summary>
        public void JoinGroup(string groupId, EventHandler<GroupOpEventArgs> callback)
        {
            // Posts a join request for the group; OnlineSearch_GroupOpCompleted parses the reply.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/join?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.OnlineSearch_GroupOpCompleted), callback);
        }

        /// <summary>
        /// Shared by JoinGroup, LeaveGroup, DeleteGroup and InviteToGroup. A null or unparsable
        /// reply leaves args.result null.
        /// </summary>
        private void OnlineSearch_GroupOpCompleted(CallState callstate)
        {
            GroupOpResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<GroupOpResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);            
            }

            var callback = callstate.Callback as EventHandler<GroupOpEventArgs>;
            GroupOpEventArgs args = new GroupOpEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// LEAVE A GROUP
        /// </summary>
        public void LeaveGroup(string groupId, EventHandler<GroupOpEventArgs> callback)
        {
            // Same shape as JoinGroup, using the /leave endpoint.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/leave?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.OnlineSearch_GroupOpCompleted), callback);
        }

        /// <summary>
        /// DELETE A GROUP  (Owner must be current user)
        /// </summary>
        public void DeleteGroup(string groupId, EventHandler<GroupOpEventArgs> callback)
        {
            // Same shape as JoinGroup, using the /delete endpoint; the group is identified only by
            // its id.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/delete?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.OnlineSearch_GroupOpCompleted), callback);
        }

        /// <summary>
        /// INVITE USERS TO A GROUP  (Owner must be current user)
        /// </summary>
        /// <param name="users">Comma-separated list of users to invite</param>
        public void InviteToGroup(string groupId, string users, 
            EventHandler<GroupOpEventArgs> callback)
        {
            // Posts invitations for the listed users; the list goes as one form field.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            // users is sent unchanged as a single comma-separated value.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "users", Value = users},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/community/groups/" + groupId + "/invite?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.OnlineSearch_GroupOpCompleted), callback);
        }

        /// <summary>
        /// CREATE A NEW GROUP
        /// </summary>
        public void NewGroup(string title, string summary, string contact, string tags, 
            string filename, Stream newThumbnail, EventHandler<NewGroupEventArgs> callback)
        {
            // Creates a public group that is not invitation-only. The summary goes to "snippet"
            // and the contact to "phone", and the thumbnail is sent as a PNG file part.
            NewGroupEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new NewGroupEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "title", Value = title},
                new HttpContentItem {Name = "snippet", Value = summary},
                new HttpContentItem {Name = "tags", Value = tags},
                new HttpContentItem {Name = "phone", Value = contact},
                new HttpContentItem {Name = "isInvitationOnly", Value = false},
                new HttpContentItem {Name = "access", Value = "public"},
                new HttpContentItem
                {
                    Name = "thumbnail", 
                    Type = "image/x-png", 
                    Filename = filename, 
                    Value = newThumbnail
                }
            };

            // The path has no group id because the server assigns one; FinishedNewGroup returns it
            // in result.Group.
            string agolQueryUrl = AGOLUrl + "/sharing/community/createGroup?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, new Action<CallState>(this.FinishedNewGroup), callback);
        }

        /// <summary>
        /// Unpacks the created group and any server error. When the reply is missing or unparsable,
        /// both stay null and the callback still runs.
        /// </summary>
        private void FinishedNewGroup(CallState callstate)
        {
            NewGroupResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<NewGroupResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<NewGroupEventArgs>;
            NewGroupEventArgs args = new NewGroupEventArgs();
            if (result != null)
            {
                args.result = result.Group;
                args.OnlineError = result.Error;
            }

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// Used by UpdateGroup and UpdateGroupImage; it has the same shape as
        /// OnlineSearch_GroupOpCompleted.
        /// </summary>
        private void FinishedUpdateGroup(CallState callstate)
        {
            GroupOpResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<GroupOpResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<GroupOpEventArgs>;
            GroupOpEventArgs args = new GroupOpEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// REMOVE USERS FROM A GROUP  (Owner must be current user)
        /// </summary>
        /// <param name="users">Comma-separated list of users to remove</param>
        public void RemoveGroupMember(string groupId, string users,
            EventHandler<GroupOpEventArgs> callback)
        {
            // Posts the users to remove as one comma-separated field; the reply is parsed as a
            // RemoveUsersResult, not a GroupOpResult.
            GroupOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new GroupOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            var items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "users", Value = users},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + 
                "/sharing/community/groups/" + groupId + "/removeUsers?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.OnlineSearch_RemoveGroupMember_Completed), callback);
        }

        /// <summary>
        /// Turns the removal reply into a GroupOpResult, so args.result is never null here, unlike
        /// in the other handlers. Success requires a parsed reply, no Error, and an empty or
        /// missing NotRemoved list; for example, a NotRemoved list of ["u2"] gives false.
        /// </summary>
        private void OnlineSearch_RemoveGroupMember_Completed(CallState callstate)
        {
            RemoveUsersResult usersRemovedResult = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                usersRemovedResult = ser.Deserialize<RemoveUsersResult>((string) callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<GroupOpEventArgs>;
            GroupOpEventArgs args = new GroupOpEventArgs();
            args.result = new GroupOpResult();
            args.result.Success = usersRemovedResult != null && usersRemovedResult.Error == null
                && (usersRemovedResult.NotRemoved == null || usersRemovedResult.NotRemoved.Length == 0);

            if (callback != null)
                callback(this, args);
        }

        /// <summary>
        /// RATE AN ITEM
        /// </summary>
        public void RateItem(string itemId, float rating)
        {
            // Fire and forget. A signed-out caller gets nothing, and PostUpdate is given no
            // handler or callback, so the reply is read and dropped.
            if (!SignedIn)
                return;

            // The rating is passed as a float value; PostMultiPartAsync decides how it is written
            // into the form.
            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "rating", Value = rating},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + 
                "/sharing/content/items/" + itemId + "/addRating?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, null, null);
        }

        /// <summary>
        /// GET ITEM COMMENTS
        /// </summary>
        public void FindItemComments(string itemId, DownloadStringCompletedEventHandler2 callback)
        {
            // Reads comments without a sign-in check; the token is added when present.
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + 
                itemId + "/comments?f=json";

            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            WebClient downloadWeb = GetWebClient(Certificate, Credentials);
            downloadWeb.DownloadStringAsync2(new System.Uri(agolQueryUrl), callback);
        }

        /// <summary>
        /// ADD ITEM COMMENT
        /// </summary>
        public void AddComment(string itemId, string comment,
            EventHandler<CommentOpEventArgs> callback)
        {
            // Only the comment field goes in the body; the format comes from the URL's "f=json".
            CommentOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new CommentOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "comment", Value = comment}
            };
            string agolQueryUrl = AGOLUrl + 
                "/sharing/content/items/" + itemId + "/addComment?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.CommentOpCompleted), callback);
        }

        /// <summary>
        /// UPDATE ITEM COMMENT
        /// </summary>
        public void UpdateComment(string itemId, string commentId, string comment,
            EventHandler<CommentOpEventArgs> callback)
        {
            // Targets the comment under its item at /comments/{commentId}/update;
            // CommentOpCompleted parses the reply.
            CommentOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new CommentOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "comment", Value = comment},
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + itemId + "/comments/" +
                 commentId + "/update?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.CommentOpCompleted), callback);
        }

        /// <summary>
        /// DELETE ITEM COMMENT
        /// </summary>
        public void DeleteComment(string itemId, string commentId, 
            EventHandler<CommentOpEventArgs> callback)
        {
            // Same shape as UpdateComment, using the /delete endpoint and no comment text.
            CommentOpEventArgs errorArgs;

            if (!SignedIn)
            {
                errorArgs = new CommentOpEventArgs();
                errorArgs.Error = new System.Exception("Access denied.  Not logged in.");
                if (callback != null)
                    callback(this, errorArgs);
                return;
            }

            List<HttpContentItem> items = new List<HttpContentItem>
            {
                new HttpContentItem {Name = "f", Value = "json"}
            };
            string agolQueryUrl = AGOLUrl + "/sharing/content/items/" + itemId + "/comments/" + 
                commentId + "/delete?f=json";
            if (!String.IsNullOrEmpty(m_token))
            {
                agolQueryUrl = agolQueryUrl + "&token=" + m_token;
            }

            PostUpdate(agolQueryUrl, items, 
                new Action<CallState>(this.CommentOpCompleted), callback);
        }

        /// <summary>
        /// Shared by AddComment, UpdateComment and DeleteComment; a null or unparsable reply gives
        /// a null result.
        /// </summary>
        private void CommentOpCompleted(CallState callstate)
        {
            CommentOpResult result = null;
            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                result = ser.Deserialize<CommentOpResult>((string)callstate.Data);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            var callback = callstate.Callback as EventHandler<CommentOpEventArgs>;
            CommentOpEventArgs args = new CommentOpEventArgs();
            args.result = result;

            if (callback != null)
                callback(this, args);
        }
        #endregion

        #endregion
        #region IPortalEx Interface

        /// <summary>
        /// COM import of the sign-on object's interface, identified by this GUID. Declared as
        /// IUnknown-based, so AuthenticationScheme maps to the first slot after the IUnknown
        /// methods.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Guid("28B1801A-B516-48d7-B967-54402438462A")]
        internal interface IAGOPortalEx
        {
            /// <summary>
            /// Returns the scheme as an integer, which InitialSignIn casts to
            /// PortalAuthenticationScheme.
            /// </summary>
            int AuthenticationScheme();
        }
        #endregion
    }
}
