using System;
using System.Windows.Forms;
using Lorvator.Activation;
using Lorvator.Activation.Forms;

namespace ActivationDialogs
{
    /// <summary>
    /// Opens 024's activation dialogs as a client program does (no client program is here):
    /// ActivationDialogs.exe ActivationForm opens the product-key dialog, which activates the key
    /// online at ConnectSettings.ActivationApiUrl; ActivationDialogs.exe ActivationWizard &lt;product key&gt;
    /// opens the manual activation wizard for that key's serial number on this machine.
    /// Prints the outcome when the dialog is closed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "ActivationForm")
            {
                using (var form = new ActivationForm())
                {
                    form.ShowDialog();
                    Console.WriteLine("ActivationResult " + form.ActivationResult + (form.Result == null ? "" : ", server status " + form.Result.Status));
                }
                return 0;
            }
            if (args.Length == 2 && args[0] == "ActivationWizard")
            {
                using (var wizard = new ActivationWizard(ActivationManager.SerialNumber.GenerateSerialNumber(args[1])))
                {
                    wizard.ShowDialog();
                    Console.WriteLine("ActivationSuccessful " + wizard.ActivationSuccessful);
                }
                return 0;
            }
            Console.WriteLine("usage: ActivationDialogs ActivationForm | ActivationWizard <product key>");
            return 2;
        }
    }
}
