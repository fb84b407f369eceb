using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Xunit;

namespace Tests.InteractDesign
{
    public class ToolsTests
    {
        private static void Drag(DocumentWorkspace ws, Type toolType, Point from, Point to)
        {
            ws.SetTool(toolType);
            Tool tool = ws.Environment.Tool;
            tool.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            tool.PerformMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
            tool.PerformMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            tool.PerformMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            ws.SetTool(null);
        }

        [Fact]
        public void EachToolDrawsItsObjectAndTheObjectSerialisesWithTheSlide()
        {
            Type[] tools = { typeof(RectangleScreenObjectTool), typeof(RoundRectangleScreenObjectTool), typeof(EllipseScreenObjectTool),
                typeof(LineScreenObjectTool), typeof(PenScreenObjectTool), typeof(RichTextBoxScreenObjectTool) };
            Type[] objects = { typeof(ScreenObjectRectangle), typeof(ScreenObjectRoundRectangle), typeof(ScreenObjectEllipse),
                typeof(ScreenObjectLine), typeof(ScreenObjectPen), typeof(ScreenObjectText) };
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                for (int i = 0; i < tools.Length; i++)
                    Drag(ws, tools[i], new Point(20 + 100 * i, 40), new Point(100 + 100 * i, 120));

                ScreenObjectText text = (ScreenObjectText)ws.Slide.ScreenObjects[5];
                text.TextControl.Text = "Typed on the slide";
                text.EndEdit();
                Assert.Equal(objects, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(ws.Slide.ScreenObjects), o => o.GetType())));
                Control surface = ws.ScreenObjectsContainer;
                using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height))
                {
                    surface.DrawToBitmap(bitmap, new Rectangle(Point.Empty, surface.Size));
                    for (int i = 0; i < tools.Length; i++)
                    {
                        Rectangle r = Rectangle.Round(((ScreenObject)ws.Slide.ScreenObjects[i]).Bounds);
                        int drawn = 0;
                        for (int x = r.Left; x < r.Right; x++)
                            for (int y = r.Top; y < r.Bottom; y++)
                                if (bitmap.GetPixel(x, y).ToArgb() != ws.Slide.BackColor.ToArgb())
                                    drawn++;
                        Assert.True(drawn > 0, tools[i].Name + " drew nothing at " + r);
                    }
                }

                StringBuilder xml = new StringBuilder();
                using (XmlWriter w = XmlWriter.Create(xml))
                    ws.Slide.SerializeScreenObjects(w);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml.ToString());
                Slide copy = new Slide();
                copy.Deserialize(doc.DocumentElement);
                Assert.Equal(tools.Length, copy.ScreenObjects.Count);
                for (int i = 0; i < tools.Length; i++)
                {
                    Assert.IsType(objects[i], copy.ScreenObjects[i]);
                    Assert.Equal(((ScreenObject)ws.Slide.ScreenObjects[i]).Bounds, ((ScreenObject)copy.ScreenObjects[i]).Bounds);
                }
            }
        }
    }
}
