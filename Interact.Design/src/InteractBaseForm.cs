using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// The base of the designer's own floating forms (MouseHoverForm).
    /// </summary>
    public class InteractBaseForm : Form
    {
    }
}
