using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Interact.Design.Styles;
using Lorvator.Utility.Dialogs;
using Xunit;

namespace Tests.InteractDesign
{
    public class StyleTests
    {
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        // Answers the name prompt the New button opens (a modal InputForm) from a timer.
        private static void NewStyle(StyleManagementForm form, string name)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    InputForm input = open as InputForm;
                    if (input != null)
                    {
                        timer.Stop();
                        input.Input = name;
                        input.DialogResult = DialogResult.OK;
                        break;
                    }
                }
            };
            timer.Start();
            Click(form, "buttonNewStyle_Click");
            timer.Dispose();
        }

        [Fact]
        public void AStyleMadeInStyleManagementIsAppliedToASlide()
        {
            string name = "Style " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (StyleManagementForm form = new StyleManagementForm())
            {
                form.Show();
                Application.DoEvents();
                NewStyle(form, name);
                Assert.Equal(name, StyleManager.Styles.SelectedItem.Name);
                Field<CheckBox>(form, "checkBoxBackColor").Checked = true;
                Field<Control>(form, "colorBackground").BackColor = Color.Navy;
                Field<CheckBox>(form, "checkBoxShapeThickness").Checked = true;
                Field<TextBox>(form, "ShapeSize").Text = "7";
                Click(form, "buttonDone_Click");
            }
            SlideStyle saved = SlideStyle.ReadSlideStyle(StyleManager.Styles.SelectedItem.FullPath);
            Assert.Equal(name, saved.Name);

            using (MainForm editor = new MainForm(MainForm.NewActivity()))
            {
                Slide slide = editor.DocumentWorkspace.Slide;
                ScreenObjectRectangle rect = new ScreenObjectRectangle();
                rect.Bounds = new RectangleF(10, 10, 100, 100);
                slide.AddScreenObject(rect);
                ScreenObjectRectangle handSet = new ScreenObjectRectangle();
                handSet.StyleModified = true;
                handSet.Thickness = 2;
                slide.AddScreenObject(handSet);

                editor.ApplyStyleToCurrentScreen();
                Assert.Equal(Color.Navy.ToArgb(), slide.BackColor.ToArgb());
                Assert.Equal(7, rect.Thickness);
                Assert.Equal(2, handSet.Thickness);
            }
            StyleManager.DeleteStyle(StyleManager.Styles.SelectedItem);
        }

        [Fact]
        public void TextEditsAreSavedWhenAnotherStyleIsSelected()
        {
            string name = "Style " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (StyleManagementForm form = new StyleManagementForm())
            {
                form.Show();
                Application.DoEvents();
                NewStyle(form, name);
                SlideStyle style = StyleManager.Styles.SelectedItem;
                Field<ListBox>(form, "listBoxTextTypes").SelectedIndex = 0;   // Heading
                Field<CheckBox>(form, "checkBoldH").Checked = true;
                Field<Control>(form, "lorvatorColorPickerTextColor").BackColor = Color.Red;
                Field<ComboBox>(form, "StylesCombo").SelectedIndex = 0;

                SlideStyle saved = SlideStyle.ReadSlideStyle(style.FullPath);
                Assert.Equal(Color.Red.ToArgb(), saved.Heading.Color.ToArgb());
                Assert.Equal(FontStyle.Bold, saved.Heading.FontStyle & FontStyle.Bold);
                StyleManager.DeleteStyle(style);
            }
        }

        [Fact]
        public void AThicknessThatIsNoNumberKeepsTheStoredThicknessAndTheDialogCloses()
        {
            string name = "Style " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (StyleManagementForm form = new StyleManagementForm())
            {
                form.Show();
                Application.DoEvents();
                NewStyle(form, name);
                SlideStyle style = StyleManager.Styles.SelectedItem;
                int width = style.Shapes.Width;
                Field<TextBox>(form, "ShapeSize").Text = "";
                Field<ComboBox>(form, "StylesCombo").SelectedIndex = 0;
                Assert.Equal(width, SlideStyle.ReadSlideStyle(style.FullPath).Shapes.Width);

                Field<ComboBox>(form, "StylesCombo").SelectedItem = style;
                Field<TextBox>(form, "ShapeSize").Text = "thick";
                Click(form, "buttonDone_Click");
                Assert.Equal(width, SlideStyle.ReadSlideStyle(style.FullPath).Shapes.Width);
                StyleManager.DeleteStyle(style);
            }
        }
    }
}
