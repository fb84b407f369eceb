using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Interact.Design;
using Interact.Design.Tools.ObjectPalettes;
using Xunit;

namespace Tests.InteractDesign
{
    public class DialogsTests
    {
        [Fact]
        public void LinePropertyDialogShowsTheLineStyleAndCapsItWasGiven()
        {
            using (SetLineProperty dialog = new SetLineProperty(DashStyle.DashDot, LineCap.Round, LineCap.ArrowAnchor, Color.Blue))
            {
                dialog.Show();
                Assert.Equal(DashStyle.DashDot, dialog.GetEnumLine(dialog.SelectedIndexDashStyle));
                Assert.Equal(LineCap.Round, dialog.GetEnumStartCap(dialog.SelectedIndexStartCap));
                Assert.Equal(LineCap.ArrowAnchor, dialog.GetEnumEndCap(dialog.SelectedIndexEndCap));
                dialog.SelectedIndexDashStyle = 3;
                Assert.Equal(DashStyle.Dot, dialog.GetEnumLine(dialog.SelectedIndexDashStyle));
            }
        }

        [Fact]
        public void ColorPickerTakesTheSwatchClickedInItsWindow()
        {
            using (Form host = new Form())
            using (LorvatorColorPicker picker = new LorvatorColorPicker())
            {
                host.Controls.Add(picker);
                host.Show();
                int changed = 0;
                picker.ColorChanged += delegate { changed++; };
                Timer timer = new Timer { Interval = 100 };
                int ticks = 0;
                timer.Tick += (s, e) =>
                {
                    ColorControl colors = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<ColorControl>()).FirstOrDefault();
                    if (colors == null && ++ticks < 100)
                        return;
                    timer.Stop();
                    if (colors != null)
                        colors.GetType().GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(colors, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 18 * 2 + 5, 18 * 1 + 5, 0) });
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        f.Close();
                };
                timer.Start();
                picker.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(picker, new object[] { EventArgs.Empty });
                timer.Dispose();

                Assert.Equal(Color.Red, picker.BackColor);
                Assert.Equal(1, changed);
            }
        }
    }
}
