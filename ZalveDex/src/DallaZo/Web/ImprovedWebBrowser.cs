using System.Windows.Forms;

namespace DallaZo.Web
{
    /// <summary>
    /// The WebBrowser the content site is shown in.
    /// </summary>
    public class ImprovedWebBrowser : WebBrowser
    {
    }
}
