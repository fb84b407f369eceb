using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BravaTor.Interfaces;
using Lorvator.Activation;
using Lorvator.Activation.Forms;
using Lorvator.Activation.Services;
using Xunit;

namespace Tests.Activation
{
    public class ActivationTests
    {
        private const string CheckSum = "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=";

        [Fact]
        public void LicenseFetcherSkipsLicensesOfAnotherMachine()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "licenses.txt");
            var blueguard = new Blueguard();
            string licenseLine = blueguard.EncryptString("2700 0000 0000 0000 0000 0000 0000 0000;0000 0000 0000 0000 0000 0000 0000 0000;<map/>", CheckSum);
            try
            {
                File.WriteAllLines(file, new[] { blueguard.EncryptString("0123456789AB", CheckSum), licenseLine });
                Assert.Empty(new LicenseFetcher(folder).GetLicenses());

                // With this machine's id the line is read (and its serial, which decodes to nothing, refused).
                File.WriteAllLines(file, new[] { blueguard.EncryptString(new HddSerialNumberUniqueKeyGenerator().GetUniqueKey(), CheckSum), licenseLine });
                Assert.Throws<InvalidDataException>(() => new LicenseFetcher(folder).GetLicenses());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ActivationFormOpensAndRefusesAnEmptyKeyBeforeSending()
        {
            using (var form = new ActivationForm())
            {
                form.Show();
                var ok = (Button)form.Controls.Find("radButtonOk", true)[0];
                var error = (Label)form.Controls.Find("radLabelErrorMessage", true)[0];
                Assert.False(ok.Enabled);

                typeof(ActivationForm).GetMethod("radButtonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { ok, EventArgs.Empty });
                Assert.True(error.Visible);
                Assert.Equal("The product key is not valid.", error.Text);
                Assert.Null(form.Result);
                Assert.Equal(ActivationResult.Cancelled, form.ActivationResult);
            }
        }

        [Fact]
        public void ActivationWizardSaysAMalformedActivationCodeIsNotValidAndStaysOpen()
        {
            using (var wizard = new ActivationWizard(ActivationManager.SerialNumber.GenerateSerialNumber("1B00 0000 0000 0000")))
            {
                wizard.Show();
                Click(wizard, "radButtonActivateViaPhone_Click");
                for (int i = 1; i <= 8; i++)
                    wizard.Controls.Find("radTextBoxActivateViaPhoneActCode" + i, true)[0].Text = "0000";

                // Its cipher byte (00) is none of the activation codes' ciphers.
                Click(wizard, "radButtonNext_Click");
                Assert.True(wizard.Controls.Find("radLabelActivateViaPhoneErrorMessage", true)[0].Visible);
                Assert.False(wizard.ActivationSuccessful);
                Assert.True(wizard.Visible);
            }
        }

        private static void Click(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }
}
