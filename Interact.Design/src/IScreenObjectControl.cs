/*
 * Contract for a control that shows a screen object; its ID and object are read-only, while its
 * workspace can be reassigned.
 */
using System.Windows.Forms;
using Interact.Design.ScreenObjects;

namespace Interact.Design
{
    public interface IScreenObjectControl
    {
        int ID { get; }
        ScreenObject ScreenObject { get; }
        DocumentWorkspace Workspace { get; set; }        
    }
}
