using System.Windows.Forms;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>
    /// MellaVia's hidden window: the devices post their messages to its handle, and while
    /// multipoint is enabled its WndProc hands them to MellaVia's Process*Message methods.
    /// </summary>
    public class MultiPointForm : Form
    {
        private readonly MellaVia mellaVia;

        public MultiPointForm(MellaVia mellaVia)
        {
            this.mellaVia = mellaVia;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public bool MultipointEnabled { get; set; }

        protected override void WndProc(ref Message m)
        {
            if (MultipointEnabled)
            {
                if (mellaVia.ProcessPenSyncMessage(ref m))
                {
                    return;
                }
                mellaVia.ProcessMultiPointMessage(ref m);
                mellaVia.ProcessOntecEPenMessage(m);
                mellaVia.ProcessEloEttiMultiTouchMessage(m);
            }
            base.WndProc(ref m);
        }
    }
}
