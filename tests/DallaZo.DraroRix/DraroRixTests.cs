using System;
using System.Collections.Generic;
using System.IO;
using DallaZo;
using Lorvator.WizTeach.Licensing;
using Xunit;

namespace Tests.DallaZoLicensing
{
    public class DraroRixTests
    {
        [Fact]
        public void CheckKeyWithoutLicenceAsksForAProductKeyAndAMalformedKeyIsRefused()
        {
            string companyName = "TestPartner";
            string companyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyName);
            var events = new List<string>();
            using (var draroRix = new DraroRix())
            {
                try
                {
                    KeyInformation result = draroRix.CheckKey(0, companyName, Guid.NewGuid().ToString("N"), false, "TEST");
                    draroRix.EventToFlash = (name, data) => events.Add(name + ":" + data);
                    Assert.False(result.IsSuccessful);
                    Assert.Contains("licenseEvent:productKey", events);

                    events.Clear();
                    draroRix.CheckProductKey("1B00-0000-0000");
                    Assert.Equal(new[] { "licenseEvent:productKey" }, events);
                    Assert.Equal("Activation Failed: Not Full Product Key", draroRix.KeyInfo.ExtendedErrorMessage);
                }
                finally
                {
                    Directory.Delete(companyFolder, true);
                }
            }
        }
    }
}
