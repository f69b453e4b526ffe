/*
 * Event data for a finished string download; the text is stored privately and exposed only through
 * a guarded property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.MapCenter
{
    public class DownloadStringCompletedEventArgs2 : AsyncCompletedEventArgs
    {
        private string m_Result;

        internal DownloadStringCompletedEventArgs2(string result, Exception exception, bool cancelled, object userToken)
            : base(exception, cancelled, userToken)
        {
            m_Result = result;
        }

        public string Result
        {
            get
            {
                // Throws if the operation failed or was cancelled, so check Error and Cancelled
                // before reading Result.
                RaiseExceptionIfNecessary();
                return m_Result;
            }
        }
    }
}
