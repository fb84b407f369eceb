using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Interact.Design
{
    /// <summary>
    /// The workspace's drawing settings (colours, pen, shape fill, anti-aliasing), the active tool
    /// and the selection path. New screen objects take their colours and pen from here.
    /// </summary>
    public class DocumentEnvironment
    {
        private ColorBgra foreColor = ColorBgra.FromColor(Color.Black);
        private ColorBgra backColor = ColorBgra.FromColor(Color.White);
        private PenInfo penInfo = new PenInfo(2);
        private ShapeDrawType shapeDrawType = ShapeDrawType.Outline;
        private bool antiAliasing = true;
        private Tool tool;
        private GraphicsPath selectedPath = new GraphicsPath();

        public event EventHandler ForeColorChanged;
        public event EventHandler BackColorChanged;
        public event EventHandler PenInfoChanged;
        public event EventHandler ShapeDrawTypeChanged;
        public event EventHandler AntiAliasingChanged;

        public ColorBgra ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Raise(ForeColorChanged); }
        }

        public ColorBgra BackColor
        {
            get { return backColor; }
            set { backColor = value; Raise(BackColorChanged); }
        }

        public PenInfo PenInfo
        {
            get { return penInfo; }
            set { penInfo = value; Raise(PenInfoChanged); }
        }

        public ShapeDrawType ShapeDrawType
        {
            get { return shapeDrawType; }
            set { shapeDrawType = value; Raise(ShapeDrawTypeChanged); }
        }

        public bool AntiAliasing
        {
            get { return antiAliasing; }
            set { antiAliasing = value; Raise(AntiAliasingChanged); }
        }

        public Tool Tool
        {
            get { return tool; }
            set { tool = value; }
        }

        public GraphicsPath SelectedPath
        {
            get { return selectedPath; }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
