using System;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Window that ActionPoint.TestProgressForm creates on first use; its callers only show it.
    /// </summary>
    public class TestProgressForm : Form
    {
        public TestProgressForm()
        {
            ShowInTaskbar = false;
            TopMost = true;
            Text = "Test progress";
        }
    }
}
