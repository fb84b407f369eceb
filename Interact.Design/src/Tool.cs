using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// A drawing tool of the workspace. The workspace hands it the mouse events of the slide
    /// surface while it is the environment's tool; the base draws the drag frame.
    /// </summary>
    public abstract class Tool : IDisposable
    {
        private DocumentWorkspace workspace;
        private Image image;
        private ToolInfo info;
        private Cursor cursor;
        private Point dragStart;
        private Rectangle dragFrame = Rectangle.Empty;

        public Tool(DocumentWorkspace workspace, Image toolBarImage, string name, string description, string helpText, char hotKey)
        {
            this.workspace = workspace;
            this.image = toolBarImage;
            this.info = new ToolInfo(name, description, helpText, toolBarImage, hotKey, GetType());
        }

        public DocumentWorkspace Workspace
        {
            get { return workspace; }
        }

        public ToolInfo Info
        {
            get { return info; }
        }

        public string Name
        {
            get { return info.Name; }
        }

        public Image Image
        {
            get { return image; }
        }

        public Cursor Cursor
        {
            get { return cursor; }
            set
            {
                cursor = value;
                if (workspace != null && workspace.Environment.Tool == this)
                    workspace.ScreenObjectsContainer.Cursor = value;
            }
        }

        protected static Keys ModifierKeys
        {
            get { return Control.ModifierKeys; }
        }

        public void PerformMouseDown(MouseEventArgs e) { OnMouseDown(e); }
        public void PerformMouseMove(MouseEventArgs e) { OnMouseMove(e); }
        public void PerformMouseUp(MouseEventArgs e) { OnMouseUp(e); }

        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            dragStart = e.Location;
            dragFrame = Rectangle.Empty;
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            Control c = workspace.ScreenObjectsContainer;
            if (!dragFrame.IsEmpty)
                ControlPaint.DrawReversibleFrame(dragFrame, Color.Black, FrameStyle.Dashed);
            Rectangle r = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X), Math.Min(dragStart.Y, e.Y), Math.Max(dragStart.X, e.X), Math.Max(dragStart.Y, e.Y));
            dragFrame = c.RectangleToScreen(r);
            ControlPaint.DrawReversibleFrame(dragFrame, Color.Black, FrameStyle.Dashed);
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            if (!dragFrame.IsEmpty)
                ControlPaint.DrawReversibleFrame(dragFrame, Color.Black, FrameStyle.Dashed);
            dragFrame = Rectangle.Empty;
        }

        protected void DisposeImage()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
