using System;
using System.Globalization;
using Lorvator.Activation.Services;
using Lorvator.WizTeach.Licensing;
using Microsoft.Win32;
using Xunit;

namespace Tests.WizTeachLicensing
{
    public class BackDateTests
    {
        [Fact]
        public void ClockSetBackPastTheLastRecordedDateIsCaught()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Lorvator\WizTeach"))
            {
                object saved = key.GetValue("Lessons");
                string lastRecorded = DateTime.Now.AddYears(1).ToString("d MMM yyyy h:mm:ss tt", DateTimeFormatInfo.InvariantInfo);
                key.SetValue("Lessons", new Blueguard().EncryptString(lastRecorded, "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4="));
                try
                {
                    KeyInformation result = new BackDate().IsBackDateChanged(new KeyInformation());
                    Assert.True(result.IsBackDateChanged);
                    Assert.Equal(28, result.ErrorMessageID);
                    Assert.Equal("BackDate Change Detected!", result.ErrorMessage);
                }
                finally
                {
                    if (saved == null) key.DeleteValue("Lessons", false); else key.SetValue("Lessons", saved);
                }
            }
        }
    }
}
