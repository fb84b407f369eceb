using System;
using System.IO;
using System.Reflection;
using BravaTor.Legacy;
using Xunit;

namespace Tests.BravaTorLegacy
{
    public class LegacyLicenseManagerTests
    {
        static LegacyLicenseManagerTests()
        {
            // A licence folder of the tests' own (not the user's); the process environment stays as it is.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            typeof(Lorvator.IO.IO).GetField("m_licenseManagerFolder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, folder);
        }

        /// <summary>
        /// A licence manager over plain products.xml and licenses.dat in an emptied licence folder.
        /// </summary>
        private static LicenseManager NewManager(string licensesXml)
        {
            string folder = Lorvator.IO.IO.LicenseManagerFolder;
            Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "products.xml"),
                "<LorvatorProducts Version=\"1\"><Content ProductCode=\"55\" Name=\"Old content\" /></LorvatorProducts>");
            File.WriteAllText(Path.Combine(folder, "licenses.dat"), licensesXml);
            return new LicenseManager();
        }

        [Fact]
        public void FreeCodesAreLicensedAndAnUnknownKeyIsNot()
        {
            var manager = NewManager("<Licenses />");
            Assert.True(manager.HasValidLicense("0"));
            Assert.True(manager.HasValidLicense("999"));
            Assert.True(manager.HasValidLicense("0120"));
            Assert.False(manager.HasValidLicense("55"));
            Assert.False(manager.ValidateKey("ABCD-EFGH-IJKL-MNOP"));
        }

        [Fact]
        public void KeyPastItsTimeStampIsExpired()
        {
            var manager = NewManager("<Licenses><License TimeStamp=\"1/31/2001\">55-OLD</License></Licenses>");
            Assert.True(manager.HasLicense("55"));
            Assert.True(manager.Expired("55"));
            Assert.False(manager.HasValidLicense("55"));
        }
    }
}
