using System;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Answer input window; ActionPoint keeps a field of this type.
    /// </summary>
    public class NonRemoteInputForm : Form
    {
        public NonRemoteInputForm()
        {
            ShowInTaskbar = false;
            TopMost = true;
            Text = "Answer input";
        }
    }
}
