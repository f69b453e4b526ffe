/*
 * Starts the Windows Forms application by showing a splash screen, syncing ArcGIS localization
 * cultures, and then requesting a license from one of three product codes plus the Schematics
 * extension. If licensing fails, it closes the splash, shows a message naming the products, shuts
 * licensing down and exits with code 1. Otherwise it runs the main dialog, which receives the
 * splash screen. When the dialog returns, it closes any splash still showing, forces garbage
 * collection and shuts licensing down.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;
using SchematicDatasetEditor.Dialogs;
using SchematicDatasetEditor.Properties;

namespace SchematicDatasetEditor
{
    /// <summary>
    ///     Entry point into the SchematicDatasetEditor application.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Static so that Main can both initialize and shut down the same licensing object on
        /// either exit path.
        /// </summary>
        private static LicenseInitializer _licenseInitializer;

        /// <summary>
        /// Main entry point to the SchematicDatasetEditor.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Both calls must come before the first form is created, so they run ahead of the
            // splash screen.
            Application.SetCompatibleTextRenderingDefault(false);
            SplashScreen splashScreen = new SplashScreen();
            splashScreen.Show();
            _licenseInitializer = new LicenseInitializer();

            //Initialize ArcGIS Resource Localization.
            ResourceUtilities ru = new ResourceUtilities(Resources.ResourceManager);
            ru.SynchronizeArcGISCultures();
            
            if (!_licenseInitializer.InitializeApplication(new []
            {
                esriLicenseProductCode.esriLicenseProductCodeEngineGeoDB,
                esriLicenseProductCode.esriLicenseProductCodeStandard,
                esriLicenseProductCode.esriLicenseProductCodeAdvanced
            }, new esriLicenseExtensionCode[]{ esriLicenseExtensionCode.esriLicenseExtensionCodeSchematics }))
            {
                splashScreen.Close();
                string engineGeoDBProductName = _licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeEngineGeoDB);
                string standardProductName = _licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeStandard);
                string advancedProductName = _licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeAdvanced);
                string schematicProductName = _licenseInitializer.GetExtensionProductName(esriLicenseExtensionCode.esriLicenseExtensionCodeSchematics);
                SchematicUtilities schematicUtilities = new SchematicUtilities();

                // The macro array is positional, so its order must match the placeholders in the
                // failure message resource.
                MessageBox.Show(
                    ru.ReplaceMacros(Resources.error_LicenseFailure_Message, new[]
                    {
                        schematicUtilities.AssemblyTitle, schematicProductName, engineGeoDBProductName, standardProductName,
                        advancedProductName
                    }), Resources.error_LicenseFailure_Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    
                _licenseInitializer.ShutdownApplication();
                // Exiting here means Application.Run is never reached, so licensing is shut down
                // just before.
                Environment.Exit(1);
            }
            
            // Run blocks until the dialog closes.
            Application.Run(new SchematicDatasetEditorDialog(splashScreen));
            
            //Forced exit just in case application is forcibly ended.
            if (splashScreen.Visible)
            {
                splashScreen.Close();
            }
            
            //Just to be doubly sure.
            GC.Collect();
            // Collecting again after finalizers run frees objects they released before licensing
            // is shut down below.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            _licenseInitializer.ShutdownApplication();
        }
    }
}
