/*
 * The asynchronous requests OnlineSearch sends. Downloads go through the WebClient's own
 * asynchronous calls, which raise their completion through the synchronization context of the
 * thread that started them; started from the window, the callbacks therefore run on its
 * dispatcher, where the handlers touch controls directly. A multipart post writes its body and
 * hands the response to the caller's AsyncCallback, which OnlineSearch passes to its dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ESRI.ArcGIS.MapCenter.WebExtensions
{
    internal static class WebClientExtensions
    {
        public static void DownloadStringAsync2(this WebClient webClient, Uri address, DownloadStringCompletedEventHandler2 callback)
        {
            DownloadStringAsync2(webClient, address, callback, null);
        }

        /// <summary>
        /// Downloads address as a string and calls back with the text, the error or the
        /// cancellation, and userToken as UserState.
        /// </summary>
        public static void DownloadStringAsync2(this WebClient webClient, Uri address, DownloadStringCompletedEventHandler2 callback, object userToken)
        {
            webClient.DownloadStringCompleted += (sender, e) =>
            {
                if (callback == null)
                {
                    return;
                }
                // e.Result throws when the download failed, so it is read only on success; the
                // new arguments throw in turn when a handler reads Result after a failure.
                string result = (e.Error == null && !e.Cancelled) ? e.Result : null;
                callback(sender, new DownloadStringCompletedEventArgs2(result, e.Error, e.Cancelled, e.UserState));
            };
            webClient.DownloadStringAsync(address, userToken);
        }

        /// <summary>
        /// Downloads address into fileName; the callback receives userToken as UserState.
        /// </summary>
        public static void DownloadFileAsync2(this WebClient webClient, Uri address, string fileName, object userToken, AsyncCompletedEventHandler callback)
        {
            if (callback != null)
            {
                webClient.DownloadFileCompleted += callback;
            }
            webClient.DownloadFileAsync(address, fileName, userToken);
        }

        /// <summary>
        /// Posts items as multipart/form-data, then waits for the response asynchronously; the
        /// callback calls EndGetResponse. The body is written on the calling thread, so a failed
        /// connection throws to the caller.
        /// </summary>
        public static void PostMultiPartAsync(this HttpWebRequest request, List<HttpContentItem> items, AsyncCallback callback, X509Certificate certificate, bool useDefaultCredentials)
        {
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            if (certificate != null)
            {
                request.ClientCertificates.Add(certificate);
            }
            if (useDefaultCredentials)
            {
                request.Credentials = CredentialCache.DefaultCredentials;
            }

            using (Stream body = request.GetRequestStream())
            {
                foreach (HttpContentItem item in items)
                {
                    Stream file = item.Value as Stream;
                    if (file != null)
                    {
                        Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + item.Name +
                            "\"; filename=\"" + item.Filename + "\"\r\nContent-Type: " +
                            (item.Type ?? "application/octet-stream") + "\r\n\r\n");
                        // Callers may hand over a stream they have just written or read, so it is
                        // sent from its start.
                        if (file.CanSeek)
                        {
                            file.Seek(0, SeekOrigin.Begin);
                        }
                        file.CopyTo(body);
                        Write(body, "\r\n");
                    }
                    else
                    {
                        Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + item.Name +
                            "\"\r\n\r\n" + FormatValue(item.Value) + "\r\n");
                    }
                }
                Write(body, "--" + boundary + "--\r\n");
            }
            request.BeginGetResponse(callback, null);
        }

        /// <summary>
        /// Text of a form value: booleans as "true"/"false" like the callers' string values,
        /// numbers in the invariant culture, null as empty.
        /// </summary>
        private static string FormatValue(object value)
        {
            if (value is bool)
            {
                return ((bool)value) ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
