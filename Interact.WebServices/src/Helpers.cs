using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Interact.WebServices.APOWS;
using Lorvator.Utility;

namespace Interact.WebServices
{
    /// <summary>
    /// Sign-in and sign-out of the online account, and the web proxy the online calls use.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Signs in through APOWS. Returns null when the service cannot be reached; on success
        /// APOWSManager holds the account and raises OnlineAuthentication.
        /// </summary>
        public static AuthenticateInfo AuthenticateUser(string username, string password, Guid? districtID)
        {
            try
            {
                AuthenticateInfo info = APOWSManager.MainWS.ws_AuthenticateUser(username, password, districtID);
                if (info != null && info.Authenticated)
                    APOWSManager.OnOnlineAuthentication(username, password, districtID, info);
                return info;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return null;
            }
        }

        public static void DisconnectOnlineUser()
        {
            APOWSManager.OnOnlineDisconnect();
        }

        /// <summary>
        /// The system's proxy for the online service, or a direct connection when it has none.
        /// </summary>
        public static WebProxy SetupWebProxy()
        {
            Uri service = new Uri(ConnectSettings.FromDefaultFile().ApoWSURL);
            Uri proxy = WebRequest.GetSystemWebProxy().GetProxy(service);
            WebProxy webProxy = (proxy == null || proxy == service) ? new WebProxy() : new WebProxy(proxy);
            webProxy.UseDefaultCredentials = true;
            return webProxy;
        }

        /// <summary>
        /// Signs in with the saved auto-login credentials, or asks for them when that fails.
        /// </summary>
        public static void ShowAuthenticationDialog(IWin32Window owner, Point? location = null, string registrationURL = null)
        {
            if (GlobalDataManager.AutoLogin && !string.IsNullOrEmpty(GlobalDataManager.OnlineUsername))
            {
                AuthenticateInfo info = AuthenticateUser(GlobalDataManager.OnlineUsername, GlobalDataManager.OnlinePassword,
                    GlobalDataManager.HasDistrictInfo ? GlobalDataManager.DistrictOnlineID : (Guid?)null);
                if (info != null && info.Authenticated)
                    return;
            }
            ShowAuthenticationDialogWithoutAutlogin(owner, location, registrationURL);
        }

        /// <summary>
        /// Asks for user name and password until the sign-in succeeds or the user cancels.
        /// </summary>
        public static void ShowAuthenticationDialogWithoutAutlogin(IWin32Window owner, Point? location, string registrationURL)
        {
            using (Form form = new Form())
            {
                form.Text = "Lorvator Online";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = form.MinimizeBox = false;
                form.ClientSize = new Size(300, 150);
                form.StartPosition = location.HasValue ? FormStartPosition.Manual : FormStartPosition.CenterScreen;
                if (location.HasValue)
                    form.Location = location.Value;
                TextBox username = new TextBox { Location = new Point(100, 12), Width = 185, Text = GlobalDataManager.OnlineUsername };
                TextBox password = new TextBox { Location = new Point(100, 40), Width = 185, UseSystemPasswordChar = true };
                CheckBox remember = new CheckBox { Location = new Point(100, 68), AutoSize = true, Text = "Log in automatically", Checked = GlobalDataManager.AutoLogin };
                LinkLabel register = new LinkLabel { Location = new Point(12, 118), AutoSize = true, Text = "Register" };
                Button ok = new Button { Location = new Point(130, 113), Text = "Log In" };
                Button cancel = new Button { Location = new Point(210, 113), Text = "Cancel", DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] {
                    new Label { Location = new Point(12, 15), AutoSize = true, Text = "Username:" }, username,
                    new Label { Location = new Point(12, 43), AutoSize = true, Text = "Password:" }, password,
                    remember, register, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                register.LinkClicked += (s, e) => Process.Start(registrationURL ?? ConnectSettings.FromDefaultFile().RegistrationURL);
                ok.Click += (s, e) =>
                {
                    if (username.Text.Length == 0 || password.Text.Length == 0)
                    {
                        MessageBox.Show(form, "Username and password are required", "Missing Required Fields", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    AuthenticateInfo info = AuthenticateUser(username.Text, password.Text,
                        GlobalDataManager.HasDistrictInfo ? GlobalDataManager.DistrictOnlineID : (Guid?)null);
                    if (info == null)
                        MessageBox.Show(form, "Lorvator Online could not be reached", "Authentication Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else if (!info.Authenticated)
                        MessageBox.Show(form, "Your username or password are invalid", "Authentication Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else
                    {
                        GlobalDataManager.SetAutoLogin(remember.Checked, username.Text, password.Text);
                        GlobalDataManager.Username = username.Text;
                        GlobalDataManager.Password = password.Text;
                        form.DialogResult = DialogResult.OK;
                    }
                };
                form.ShowDialog(owner);
            }
        }
    }
}
