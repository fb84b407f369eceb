using System;
using System.Collections.Generic;
using System.IO;
using DallaZo;
using Lorvator.WizTeach.Licensing;
using Xunit;

namespace Tests.WizTeachLicensing
{
    public class BelteTiaTests
    {
        [Fact]
        public void CheckKeyWithoutLicenseFileAsksForAProductKey()
        {
            var partner = new PartnerCustomization { CompanyName = "TestPartner", ProductName = Guid.NewGuid().ToString("N"), SupportsPresentation = true };
            string companyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), partner.CompanyName);
            var events = new List<LicenseEventType>();
            using (var belteTia = new BelteTia())
            {
                belteTia.LicenseEvent += (sender, e) => events.Add(e.Type);
                try
                {
                    KeyInformation result = belteTia.CheckKey(partner, false);
                    Assert.False(File.Exists(belteTia.GetLicensesFilePath()));
                    Assert.False(result.IsSuccessful);
                    // (a sign-in elsewhere in the process may add LogIn: BelteTia listens to APOWSManager)
                    Assert.Contains(LicenseEventType.RequestProductKey, events);
                    Assert.DoesNotContain(LicenseEventType.LicenseCheckResult, events);
                    Assert.True(belteTia.USBDeviceChecking);
                    Assert.False(belteTia.USBDeviceConnected);
                }
                finally
                {
                    Directory.Delete(companyFolder, true);
                }
            }
        }

        [Fact]
        public void ProductKeyOfWrongLengthOrChecksumIsRefusedWithItsMessage()
        {
            using (var belteTia = new BelteTia())
            {
                Assert.Equal(LicenseEventType.RequestProductKey, belteTia.Command_ProductKey("1B00-0000-0000"));
                Assert.Equal((int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_LICENSE_KEY_WRONG_LENGTH, belteTia.KeyInformation.ExtendedErrorMessageID);
                Assert.Equal("Activation Failed: Not Full Product Key", belteTia.KeyInformation.ExtendedErrorMessage);

                Assert.Equal(LicenseEventType.RequestProductKey, belteTia.Command_ProductKey("1B00-0000-0000-0000"));
                Assert.Equal((int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_INVALID_PRODUCT_KEY, belteTia.KeyInformation.ExtendedErrorMessageID);
                Assert.Equal("Activation Failed: Product Key CheckSum Error", belteTia.KeyInformation.ExtendedErrorMessage);
            }
        }
    }
}
