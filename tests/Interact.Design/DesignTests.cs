using System.Drawing;
using System.IO;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Xunit;

namespace Tests.InteractDesign
{
    public class DesignTests
    {
        private static InteractDocument ActivityWithTwoSets()
        {
            InteractDocument doc = MainForm.NewActivity();
            doc.Name = "Two sets";
            SlideSet second = new SlideSet(doc);
            second.AddSlide(new Slide());
            doc.SlideSets.Add(second);
            Slide slide = doc.SlideSets[0].Slides[0];
            ScreenObjectText text = new ScreenObjectText(@"{\rtf1\ansi Hello class\par}");
            text.Bounds = new RectangleF(10, 10, 300, 80);
            using (System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox { Width = 300, Rtf = text.RTF })
                text.UpdateLineWidths(rtb);
            slide.AddScreenObject(text);
            ScreenObjectRectangle rect = new ScreenObjectRectangle();
            rect.Bounds = new RectangleF(100, 150, 200, 120);
            slide.AddScreenObject(rect);
            return doc;
        }

        [Fact]
        public void ActivitySavedEncryptedLoadsBackEqual()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            InteractDocument doc = ActivityWithTwoSets();
            Assert.True(new ScreenObjectSerialize(doc).SaveXmToFile(path));

            InteractDocument loaded = new ScreenObjectDeserialize().LoadActivityFromFile(path);
            File.Delete(path);
            Assert.Equal(doc.ID, loaded.ID);
            Assert.Equal(2, loaded.SlideSets.Count);
            ScreenObjectCollection objects = loaded.SlideSets[0].Slides[0].ScreenObjects;
            Assert.Equal(2, objects.Count);
            Assert.Contains("Hello class", ((ScreenObjectText)objects[0]).PlainText);
            Assert.Equal(new RectangleF(100, 150, 200, 120), ((ScreenObjectRectangle)objects[1]).Bounds);
        }

        [Fact]
        public void MoveIsUndoneAndRedone()
        {
            using (MainForm form = new MainForm(ActivityWithTwoSets()))
            {
                DocumentWorkspace ws = form.DocumentWorkspace;
                ScreenObject rect = (ScreenObject)ws.Slide.ScreenObjects[1];
                HistoryAction action = new ScreenObjectHistoryAction("Move", null, ws, ws.ActiveLayerIndex,
                    ScreenObjectActionTypes.Modified, (ScreenObject)rect.Clone(), ws.Slide, rect.ZOrder);
                rect.Position = new Position(300, 300);
                ws.History.PushNewAction(action);

                ws.History.Undo();
                Assert.Equal(new PointF(100, 150), ((ScreenObject)ws.Slide.ScreenObjects[1]).Bounds.Location);
                ws.History.Redo();
                Assert.Equal(new PointF(300, 300), ((ScreenObject)ws.Slide.ScreenObjects[1]).Bounds.Location);
            }
        }

        [Fact]
        public void AMoveIsUndoneOnItsOwnSlideAfterAnotherSlideIsShown()
        {
            using (MainForm form = new MainForm(ActivityWithTwoSets()))
            {
                DocumentWorkspace ws = form.DocumentWorkspace;
                Slide first = ws.Slide;
                ScreenObject rect = (ScreenObject)first.ScreenObjects[1];
                HistoryAction action = new ScreenObjectHistoryAction("Move", null, ws, ws.ActiveLayerIndex,
                    ScreenObjectActionTypes.Modified, (ScreenObject)rect.Clone(), first, rect.ZOrder);
                rect.Position = new Position(300, 300);
                ws.History.PushNewAction(action);

                ws.Slide = form.InteractDocument.SlideSets[1].Slides[0];
                ws.History.Undo();
                Assert.Equal(new PointF(100, 150), ((ScreenObject)first.ScreenObjects[1]).Bounds.Location);
            }
        }

        [Fact]
        public void MainFormShowsTheActivityInTheWorkspace()
        {
            using (MainForm form = new MainForm(ActivityWithTwoSets()))
            {
                form.Show();
                Assert.StartsWith("Live Editor:", form.Text);
                Assert.Same(form.InteractDocument.SlideSets[0].Slides[0], form.DocumentWorkspace.Slide);
            }
        }
    }
}
