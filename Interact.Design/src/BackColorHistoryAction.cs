/*
 * Records a slide background color and its style-modified flag so that an undo step can put them
 * back. On undo it deselects, captures the workspace's current color and flag, applies the stored
 * pair, and returns a new action holding the captured pair, so running that returned action
 * reverses the undo. The values live in a private serializable data object that writes and reads
 * them under fixed keys.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Interact.Design
{
    class BackColorHistoryAction : HistoryAction
    {
        DocumentWorkspace workspace;
        private BackColorHistoryActionData data;
        public DocumentWorkspace Workspace
        {
            get { return this.workspace; }
            set { this.workspace = value; }
        }

        public BackColorHistoryAction(string name, Image image, DocumentWorkspace workspace, Color curColor, bool styleModified)
            : base(name, image)
        {
            this.workspace = workspace;

            BackColorHistoryActionData data = new BackColorHistoryActionData(curColor, styleModified);
            this.data = data;

        }

        protected override HistoryAction OnUndo()
        {
            this.Workspace.Deselect();

            BackColorHistoryActionData data = this.data;

            BackColorHistoryAction action = null;
            // Both current values must be read before the writes below, because they become the
            // state carried by the returned action.
            Color prevColor = workspace.Environment.BackColor.ToColor();
            bool prevStyleModified = workspace.Slide.BackColorStyleModified;

            // The stored value is a System.Drawing.Color, so it is converted back to the
            // environment's ColorBgra form here, mirroring the ToColor call above.
            workspace.Environment.BackColor = ColorBgra.FromColor(data.Color);
            workspace.Slide.Background.ColorStyleModified = data.StyleModified;

            // The returned action reuses this action's name and image but holds the pre-undo color
            // and flag, so undo and redo keep swapping the two states.
            action = new BackColorHistoryAction(this.Name, this.Image, this.workspace, prevColor, prevStyleModified);

            return action;
        }

        [Serializable]
        private sealed class BackColorHistoryActionData : HistoryActionData, ISerializable
        {
            private Color color;
            public Color Color
            {
                get { return this.color; }
            }

            private bool styleModified;
            public bool StyleModified
            {
                get { return this.styleModified; }
            }

            public BackColorHistoryActionData(Color color, bool styleModified)
            {
                this.color = color;
                this.styleModified = styleModified;
            }

            /// <summary>
            /// Deserialization constructor; the keys must match those written in GetObjectData, and
            /// this.Color.GetType() gives the Color struct type even though the field is still
            /// default here.
            /// </summary>
            private BackColorHistoryActionData(SerializationInfo info, StreamingContext context)
            {
                this.color = (Color)info.GetValue("_color", this.Color.GetType());
                this.styleModified = (bool)info.GetValue("_styleModified", typeof(bool));
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("_color", this.color);
                info.AddValue("_styleModified", this.styleModified);
            }

            /// <summary>
            /// The data holds only a color and a bool, so there is nothing to release.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
            }
        }

    }
}
