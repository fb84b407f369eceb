using System;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design.Tools.ObjectPalettes
{
    /// <summary>
    /// A grid of named colour swatches; clicking one makes it the Color and raises
    /// SelectedColorChanged.
    /// </summary>
    public class ColorControl : UserControl
    {
        public delegate void SelectedColorChangedHandler(object sender, EventArgs e);

        public event SelectedColorChangedHandler SelectedColorChanged;

        private const int CellSize = 18;
        private const int Columns = 8;
        private static readonly Color[] colors =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.DarkGray, Color.Silver, Color.LightGray, Color.WhiteSmoke, Color.White,
            Color.Maroon, Color.DarkRed, Color.Red, Color.OrangeRed, Color.DarkOrange, Color.Orange, Color.Gold, Color.Yellow,
            Color.DarkGreen, Color.Green, Color.ForestGreen, Color.LimeGreen, Color.Lime, Color.YellowGreen, Color.Olive, Color.Khaki,
            Color.Navy, Color.DarkBlue, Color.Blue, Color.RoyalBlue, Color.CornflowerBlue, Color.DeepSkyBlue, Color.Cyan, Color.Teal,
            Color.Indigo, Color.Purple, Color.DarkViolet, Color.Magenta, Color.HotPink, Color.Pink, Color.SaddleBrown, Color.Tan
        };
        private Color color = Color.Black;

        public ColorControl()
        {
            this.DoubleBuffered = true;
            this.Size = new Size(Columns * CellSize, (colors.Length + Columns - 1) / Columns * CellSize);
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < colors.Length; i++)
            {
                Rectangle cell = new Rectangle(i % Columns * CellSize, i / Columns * CellSize, CellSize - 1, CellSize - 1);
                using (SolidBrush brush = new SolidBrush(colors[i]))
                    e.Graphics.FillRectangle(brush, cell);
                e.Graphics.DrawRectangle(colors[i].ToArgb() == color.ToArgb() ? Pens.White : Pens.Gray, cell);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = e.Y / CellSize * Columns + e.X / CellSize;
            if (e.X < Columns * CellSize && index < colors.Length)
            {
                Color = colors[index];
                if (SelectedColorChanged != null)
                    SelectedColorChanged(this, EventArgs.Empty);
            }
        }
    }
}
