using System.Windows.Forms;

namespace Lorvator.Ane.Dialogs
{
    /// <summary>
    /// The window the content site is shown in.
    /// </summary>
    public class WebSiteForm : Form
    {
        public WebSiteForm()
        {
            StartPosition = FormStartPosition.Manual;
        }
    }
}
