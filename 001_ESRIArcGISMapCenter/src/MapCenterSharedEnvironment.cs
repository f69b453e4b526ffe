/*
 * Holds a single lazily created instance that carries the client certificate used for portal
 * requests and keeps it in step with a native helper library. Reading the certificate pulls it
 * from the native side the first time one is needed. Assigning a different certificate pushes its
 * handle to the native side before it is stored locally. Callers reach the object only through the
 * static instance property, so every caller shares the same certificate.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Settings, etc for MapCenter that could be shared
    /// </summary>
    public class MapCenterSharedEnvironment
    {
        /// <summary>
        /// PKI certificate
        /// </summary>
        private X509Certificate _certificate;
        /// <summary>
        /// Gets or sets the certificate.
        /// </summary>
        /// <value>
        /// The certificate.
        /// </value>
        public X509Certificate Certificate
        {
            get
            {
                // The native lookup runs only while no certificate is held. If it returns a zero
                // handle the field stays null, the getter returns null, and the next read asks the
                // native side again.
                if (_certificate == null)
                {
                    IntPtr hCert = IntPtr.Zero;
                    //Try to get the certificate from ArcGIS explorer, if it is running
                    GetCertificate(out hCert);
                    //Use the certificate from AE
                    if (hCert != IntPtr.Zero)
                        _certificate = new X509Certificate(hCert);
                }
                return _certificate;
            }
            set
            {
                // X509Certificate does not overload the inequality operator, so this compares
                // references: assigning the instance already held skips the native call, while a
                // different object carrying the same certificate is still pushed.
                if (_certificate != value)
                    SetCertificate(value != null ? value.Handle : IntPtr.Zero);
                _certificate = value;
            }
        }

        /// <summary>
        /// Get the certificate from another dll - used for sharing ArcGIS Explorer's saved user certificate.
        /// </summary>
        /// <param name="hCert">The h cert.</param>
        [DllImport("SystemUIUtil.dll")]
        private static extern void GetCertificate(out IntPtr hCert);

        /// <summary>
        /// Set the certificate used for MapCenter.  This can use a shared version form MapExplorer or a reference
        /// implementation from the application.
        /// </summary>
        /// <param name="hCert">The h cert.</param>
        [DllImport("SystemUIUtil.dll")]
        private static extern void SetCertificate(IntPtr hCert);

        /// <summary>
        /// Static instance used in a singleton pattern.
        /// </summary>
        private static MapCenterSharedEnvironment _instance;
        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        /// <value>
        /// The shared instance.
        /// </value>
        public static MapCenterSharedEnvironment Instance
        {
            get
            {
                // The instance is created on the first read, and every later read returns that
                // same object.
                if (_instance == null)
                {
                    _instance = new MapCenterSharedEnvironment();
                }
                return _instance;
            }
        }
    }
}
