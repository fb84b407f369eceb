using System.Windows.Forms;
using Interact.Design.ScreenObjects;

namespace Interact.Design
{
    /// <summary>
    /// The base of the controls that show a screen object on the workspace (shapes, lines,
    /// images, equations, media): the control knows its screen object.
    /// </summary>
    public class ScreenObjectControlBase : UserControl, IScreenObjectControl
    {
        protected ScreenObject screenObject;

        public ScreenObjectControlBase()
        {
        }

        public ScreenObjectControlBase(ScreenObject screenObject)
        {
            this.screenObject = screenObject;
        }

        public ScreenObject ScreenObject
        {
            get { return screenObject; }
            set { screenObject = value; }
        }

        public int ID
        {
            get { return screenObject.ID; }
        }

        public DocumentWorkspace Workspace
        {
            get { return ScreenObject.Workspace; }
            set { ScreenObject.Workspace = value; }
        }
    }
}
