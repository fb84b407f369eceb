// Stands in for TD.SandDock (not served): the editor's dockable tool windows, here plain
// UserControls that hold their content where the form puts them; there is no dock manager.
using System.Windows.Forms;

namespace TD.SandDock
{
    public class DockableWindow : UserControl
    {
    }

    public class UserDockableWindow : DockableWindow
    {
    }
}
