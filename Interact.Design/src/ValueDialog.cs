using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// A small dialog of labelled numbers with OK and Cancel (the base of SetPosition, SetSize and
    /// SetThickness).
    /// </summary>
    public class ValueDialog : Form
    {
        private NumericUpDown[] boxes;

        protected ValueDialog(string caption, string[] labels, int[] values, decimal[] maxima)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(220, 40 + 28 * labels.Length);
            boxes = new NumericUpDown[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                Label l = new Label();
                l.Text = labels[i];
                l.SetBounds(10, 12 + 28 * i, 80, 20);
                boxes[i] = new NumericUpDown();
                boxes[i].Maximum = maxima[i];
                boxes[i].Minimum = 0;
                boxes[i].Value = System.Math.Max(0, System.Math.Min(values[i], maxima[i]));
                boxes[i].SetBounds(95, 10 + 28 * i, 110, 20);
                Controls.Add(l);
                Controls.Add(boxes[i]);
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(50, ClientSize.Height - 30, 75, 23);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(130, ClientSize.Height - 30, 75, 23);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected int Value(int index)
        {
            return (int)boxes[index].Value;
        }
    }

    public class SetPosition : ValueDialog
    {
        public SetPosition(int x, int y)
            : base("Position", new string[] { "X:", "Y:" }, new int[] { x, y }, new decimal[] { 10000, 10000 })
        {
        }

        public int X { get { return Value(0); } }
        public int Y { get { return Value(1); } }
    }

    public class SetSize : ValueDialog
    {
        public SetSize(int width, int height)
            : base("Size", new string[] { "Width:", "Height:" }, new int[] { width, height }, new decimal[] { 10000, 10000 })
        {
        }

        public int ControlWidth { get { return Value(0); } }
        public int ControlHeight { get { return Value(1); } }
    }

    public class SetThickness : ValueDialog
    {
        public SetThickness(int thickness, decimal maximum)
            : base("Thickness", new string[] { "Thickness:" }, new int[] { thickness }, new decimal[] { maximum })
        {
        }

        public int Thickness { get { return Value(0); } }
    }
}
