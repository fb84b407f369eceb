using System.Windows.Forms;

namespace ToolStripExtensions
{
    /// <summary>The designer's tool strip (base of its toolbars, like MenuStripEx for its menus).</summary>
    public class ToolStripEx : ToolStrip
    {
    }
}
