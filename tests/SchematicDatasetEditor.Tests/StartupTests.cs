/*
 * Checks that startup licensing is refused here and that the failure message is complete. It asks
 * the licence initializer for the Engine GeoDB, Standard and Advanced products with the Schematics
 * extension and expects false. It then fills the error resource with the assembly title and those
 * product names.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Localization;
using SchematicDatasetEditor.Properties;
using Xunit;

namespace SchematicDatasetEditor.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LicenceCheckRefusesAndTheMessageNamesTheProducts()
        {
            // The same products and extension that Program.Main asks for.
            LicenseInitializer licenseInitializer = new LicenseInitializer();
            bool initialized = licenseInitializer.InitializeApplication(new[]
            {
                esriLicenseProductCode.esriLicenseProductCodeEngineGeoDB,
                esriLicenseProductCode.esriLicenseProductCodeStandard,
                esriLicenseProductCode.esriLicenseProductCodeAdvanced
            }, new[] { esriLicenseExtensionCode.esriLicenseExtensionCodeSchematics });
            // The test expects a machine without these licences, so initialization must return
            // false.
            Assert.False(initialized);

            ResourceUtilities ru = new ResourceUtilities(Resources.ResourceManager);
            // The values fill the resource's macros in array order. No "$(" may remain afterwards,
            // and each product name must appear in the text.
            string message = ru.ReplaceMacros(Resources.error_LicenseFailure_Message, new[]
            {
                new SchematicUtilities().AssemblyTitle,
                licenseInitializer.GetExtensionProductName(esriLicenseExtensionCode.esriLicenseExtensionCodeSchematics),
                licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeEngineGeoDB),
                licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeStandard),
                licenseInitializer.GetProductName(esriLicenseProductCode.esriLicenseProductCodeAdvanced)
            });
            Assert.DoesNotContain("$(", message);
            foreach (string name in new[] { "Schematics", "EngineGeoDB", "Standard", "Advanced" })
                Assert.Contains(name, message);
            licenseInitializer.ShutdownApplication();
        }
    }
}
