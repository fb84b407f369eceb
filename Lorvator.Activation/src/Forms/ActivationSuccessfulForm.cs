/*
 * Shows a localized confirmation dialog after activation and, on OK, restarts any running
 * "Oktopus" processes. The constructor checks once for "Oktopus" or "Oktopus.vshost" processes to
 * decide whether the restart label is shown. The OK handler checks again when clicked, asks each
 * found process to close its main window, and restarts it from its executable once it exits.
 * OnLoad saves the current application theme and switches to the "Activation" theme, loading the
 * embedded package first if that theme is not yet registered. The Disposed handler restores the
 * name saved in OnLoad.
 */
using Lorvator.Languages;
using static Lorvator.Languages.ReadCsv;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace Lorvator.Activation.Forms
{
    public partial class ActivationSuccessfulForm : RadForm, ILocalizable
    {
        /// <summary>
        /// Theme that was active before OnLoad switched to "Activation".
        /// </summary>
        string prvApplicationThemeName = string.Empty;
        private bool isOktopusRunning = false;

        public ActivationSuccessfulForm()
        {
            InitializeComponent();
            isOktopusRunning = IsOktopusRunning();
            this.radLabelRestart.Visible = isOktopusRunning;
            this.Disposed += new EventHandler(ActivationForm_Disposed);
            this.Localize();
        }
        
        /// <summary>
        /// Returns true when at least one process with this exact name exists.
        /// </summary>
        static public bool IsProcessRunning(string process)
        {
            Process[] p = Process.GetProcessesByName(process);
            if (p.Length > 0) return true;
            return false;
        }
        private bool IsOktopusRunning()
        {
            return IsProcessRunning("Oktopus") || IsProcessRunning("Oktopus.vshost");
        }

        void ActivationForm_Disposed(object sender, EventArgs e)
        {
            ThemeResolutionService.ApplicationThemeName = prvApplicationThemeName;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            prvApplicationThemeName = ThemeResolutionService.ApplicationThemeName;
            if (ThemeResolutionService.GetTheme("Activation") == null)
            {
                ThemeResolutionService.LoadPackageResource("Lorvator.Activation.Activation.tssp");
            }
            ThemeResolutionService.ApplicationThemeName = "Activation";
        }

        private void radButtonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            if (IsOktopusRunning())
            {
                // Only when no "Oktopus" process is found are the "Oktopus.vshost" processes used,
                // so only one of the two groups is ever restarted.
                Process[] p = Process.GetProcessesByName("Oktopus");
                if (p.Length == 0) p = Process.GetProcessesByName("Oktopus.vshost");
                if (p.Length > 0)
                {
                    foreach (Process m in p)
                    {
                        // Exited is raised only when EnableRaisingEvents is true, and the
                        // executable path is kept so that p_Exited can start it again.
                        m.EnableRaisingEvents = true;
                        m.StartInfo.FileName = m.MainModule.FileName;

                        // CloseMainWindow only asks the process to close, so the restart waits for
                        // the Exited event.
                        m.CloseMainWindow();
                        m.Exited += new EventHandler(p_Exited);
                    }
                }

            }
            this.Close();
        }
        /// <summary>
        /// Relaunches the exited process from the StartInfo.FileName set in the OK handler.
        /// </summary>
        void p_Exited(object sender, EventArgs e)
        {
            Process p = sender as Process;
            if (p != null)
            {
                p.Start();
            }
            p.Dispose();
        }

        public void Localize()
        {
            string[] separator = { @"\r\n" };
            this.radLabelActvationSuccessful.Text = SharedLocalizer.GetStringID(1024);
            this.radLabelActivationSuccessfulHeader.Text = SharedLocalizer.GetStringID(1024);
            this.Text = SharedLocalizer.GetStringID(1005);
            this.radButtonOk.Text = SharedLocalizer.GetStringID(1008);
            this.radLabelCongratulations.Text = SharedLocalizer.GetStringID(1071);
            // The text holds a literal backslash-r-backslash-n sequence, which is replaced here
            // with real line breaks.
            this.radLabelRestart.Text = SharedLocalizer.GetStringID(1036).Replace(@"\r\n", System.Environment.NewLine);
        }
    }
}
