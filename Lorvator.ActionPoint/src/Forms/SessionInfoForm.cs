using System;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Window that ActionPoint.SessionForm creates on first use; its callers only show it.
    /// </summary>
    public class SessionInfoForm : Form
    {
        public SessionInfoForm()
        {
            ShowInTaskbar = false;
            TopMost = true;
            Text = "Session information";
        }
    }
}
