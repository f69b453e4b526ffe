using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace SchematicDatasetEditor
{
    /// <summary>
    /// Initializes the application with the first available product licence and checks out the extensions it needs,
    /// through the host's licence service.
    /// </summary>
    internal class LicenseInitializer
    {
        private IAoInitialize _aoInitialize;
        private readonly List<esriLicenseExtensionCode> _checkedOutExtensions = new List<esriLicenseExtensionCode>();

        /// <summary>
        /// Initializes the first product of the list that is available and checks out every extension.
        /// Returns false when no product can be initialized or an extension cannot be checked out.
        /// </summary>
        public bool InitializeApplication(esriLicenseProductCode[] productCodes, esriLicenseExtensionCode[] extensionCodes)
        {
            if (_aoInitialize == null) _aoInitialize = new AoInitializeClass();

            foreach (esriLicenseProductCode productCode in productCodes)
            {
                if (_aoInitialize.IsProductCodeAvailable(productCode) != esriLicenseStatus.esriLicenseAvailable)
                    continue;
                if (_aoInitialize.Initialize(productCode) != esriLicenseStatus.esriLicenseCheckedOut)
                    continue;

                foreach (esriLicenseExtensionCode extensionCode in extensionCodes)
                {
                    if (_aoInitialize.IsExtensionCodeAvailable(productCode, extensionCode) != esriLicenseStatus.esriLicenseAvailable ||
                        _aoInitialize.CheckOutExtension(extensionCode) != esriLicenseStatus.esriLicenseCheckedOut)
                    {
                        ShutdownApplication();
                        return false;
                    }
                    _checkedOutExtensions.Add(extensionCode);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the name of a product, taken from its licence code.
        /// </summary>
        public string GetProductName(esriLicenseProductCode productCode)
        {
            return productCode.ToString().Replace("esriLicenseProductCode", string.Empty);
        }

        /// <summary>
        /// Returns the name of an extension, taken from its licence code.
        /// </summary>
        public string GetExtensionProductName(esriLicenseExtensionCode extensionCode)
        {
            return extensionCode.ToString().Replace("esriLicenseExtensionCode", string.Empty);
        }

        /// <summary>
        /// Checks the extensions back in and shuts the licence down.
        /// </summary>
        public void ShutdownApplication()
        {
            if (_aoInitialize == null) return;
            foreach (esriLicenseExtensionCode extensionCode in _checkedOutExtensions)
                _aoInitialize.CheckInExtension(extensionCode);
            _checkedOutExtensions.Clear();
            _aoInitialize.Shutdown();
            _aoInitialize = null;
        }
    }
}
