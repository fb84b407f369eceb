using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>A floating tool window holding one of the designer's toolbars.</summary>
    public class FloatingToolForm : Form
    {
    }
}
