using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Interact.Design.ScreenObjects.Links;
using Xunit;

namespace Tests.InteractDesign
{
    public class ScreenObjectsTests
    {
        // Runs act on the dialog of type T once it shows; after 10 s closes any modal window instead.
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 100 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null && ++ticks < 100)
                    return;
                timer.Stop();
                timer.Dispose();
                if (form != null)
                    act(form);
                else
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        f.Close();
            };
            timer.Start();
        }

        private static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        private static InteractDocument SaveAndLoad(InteractDocument doc)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            Assert.True(new ScreenObjectSerialize(doc).SaveXmToFile(path));
            InteractDocument loaded = new ScreenObjectDeserialize().LoadActivityFromFile(path);
            File.Delete(path);
            return loaded;
        }

        private static string Picture(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void TextObjectKeepsItsFormattedTextThroughSaveAndLoad()
        {
            InteractDocument doc = MainForm.NewActivity();
            ScreenObjectText text = new ScreenObjectText(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}{\colortbl;\red255\green0\blue0;}\f0\fs48 {\b Bold} {\i\cf1 Red}\par}");
            text.Bounds = new RectangleF(20, 20, 400, 100);
            using (RichTextBox rtb = new RichTextBox { Width = 400, Rtf = text.RTF })
                text.UpdateLineWidths(rtb);
            doc.SlideSets[0].Slides[0].AddScreenObject(text);

            ScreenObjectText loaded = (ScreenObjectText)SaveAndLoad(doc).SlideSets[0].Slides[0].ScreenObjects[0];
            using (RichTextBox rtb = new RichTextBox { Rtf = loaded.RTF })
            {
                Assert.Equal("Bold Red", rtb.Text.Trim());
                rtb.Select(0, 4);
                Assert.True(rtb.SelectionFont.Bold);
                Assert.Equal(24, rtb.SelectionFont.SizeInPoints, 0);
                rtb.Select(5, 3);
                Assert.True(rtb.SelectionFont.Italic);
                Assert.False(rtb.SelectionFont.Bold);
                Assert.Equal(Color.Red.ToArgb(), rtb.SelectionColor.ToArgb());
            }
        }

        [Fact]
        public void ImageObjectLoadsAPictureAndKeepsItsSize()
        {
            string picture = Picture(40, 30);
            InteractDocument doc = MainForm.NewActivity();
            using (MainForm form = new MainForm(doc))
            {
                ScreenObjectImage image = new ScreenObjectImage(Lorvator.Media.MediaManager.SharedInstance.AddImage(picture, doc.ID));
                image.Bounds = new RectangleF(200, 100, 0, 0);
                image.UpdateScreenObjectProperties();
                doc.SlideSets[0].Slides[0].AddScreenObject(image);
                Assert.Equal(new Size(40, 30), image.BitmapSize);
                Assert.Equal(new RectangleF(180, 85, 40, 30), image.Bounds);

                ScreenObjectImage loaded = (ScreenObjectImage)SaveAndLoad(doc).SlideSets[0].Slides[0].ScreenObjects[0];
                loaded.UpdateScreenObjectProperties();
                Assert.Equal(new Size(40, 30), loaded.BitmapSize);
                Assert.Equal(image.Bounds, loaded.Bounds);
            }
            File.Delete(picture);
        }

        [Fact]
        public void LinkObjectOpensItsTargetThroughProcessStart()
        {
            string marker = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sh");
            File.WriteAllText(target, "#!/bin/sh\necho opened > " + marker + "\nsleep 2\n");
            Process.Start("chmod", "+x " + target).WaitForExit();
            string picture = Picture(40, 30);
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                ScreenObjectImage image = new ScreenObjectImage(picture);
                image.Bounds = new RectangleF(100, 100, 40, 30);
                ws.Slide.AddScreenObject(image);

                WhenShown<CreateLinkForm>(f =>
                {
                    f.Controls.OfType<ComboBox>().First().SelectedItem = ExternalDocumentLinkType.Path;
                    f.Controls.OfType<TextBox>().First().Text = target;
                    Click(f, "OK");
                });
                image.CreateLinkHandler(null, EventArgs.Empty);

                MouseEventArgs doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 120, 115, 0);
                ws.PerformDocumentMouseDown(doubleClick);
                ws.PerformDocumentMouseUp(doubleClick);
            }
            Stopwatch wait = Stopwatch.StartNew();
            while (!File.Exists(marker) && wait.ElapsedMilliseconds < 10000)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(marker));
            File.Delete(marker);
            File.Delete(target);
            File.Delete(picture);
        }

        [Fact]
        public void LinkWhoseProgramEndsAtOnceOpensWithoutAnError()
        {
            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sh");
            File.WriteAllText(target, "#!/bin/sh\n# " + target + "\n");
            Process.Start("chmod", "+x " + target).WaitForExit();
            string stored = Lorvator.Media.MediaManager.SharedInstance.AddImage(target, Guid.NewGuid().ToString());
            ScreenObjectImageLink link = new ScreenObjectImageLink(new ExternalDocumentLink
                { LinkType = ExternalDocumentLinkType.Document, Reference = Path.GetFileNameWithoutExtension(stored) });
            Assert.Null(Record.Exception(() => link.OnMouseDown(null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0))));
            File.Delete(target);
        }

        [Fact]
        public void TextLinkToAStoredFileKeepsItsNameInTheTextsLinkXml()
        {
            // The text box keeps each link as its XmlString and reads it back with Deserialize (GetLinks).
            TextExternalDocumentLink link = new TextExternalDocumentLink(new ExternalDocumentLink
                { LinkType = ExternalDocumentLinkType.Document, Reference = "ab12", FriendlyName = "notes.txt" });
            XmlDocument stored = new XmlDocument();
            stored.LoadXml(link.XmlString);
            TextExternalDocumentLink read = new TextExternalDocumentLink();
            Assert.True(read.Deserialize(stored["Link"]));
            Assert.Equal("notes.txt", read.FriendlyName);   // a template export takes only named media
            Assert.Equal("ab12.txt", read.MD5Name);
        }

        [Fact]
        public void EquationObjectKeepsItsEquationText()
        {
            const string math = "<math><mi>x</mi><mo>+</mo><mn>1</mn></math>";
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                ws.SetTool(typeof(EquationScreenObjectTool));
                WhenShown<SetEquation>(f =>
                {
                    f.XML = math;
                    Click(f, "OK");
                });
                Tool tool = ws.Environment.Tool;
                tool.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
                tool.PerformMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 250, 120, 0));
                tool.PerformMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 250, 120, 0));

                ScreenObjectEquation equation = (ScreenObjectEquation)ws.Slide.ScreenObjects[0];
                Assert.Equal(math, equation.EquationXml);
                ScreenObjectEquation loaded = (ScreenObjectEquation)SaveAndLoad(form.InteractDocument).SlideSets[0].Slides[0].ScreenObjects[0];
                Assert.Equal(math, loaded.EquationXml);
                Assert.Equal(equation.Bounds, loaded.Bounds);
            }
        }

        [Fact]
        public void TextTypedIsKeptWhenAnotherSlideIsShownAndUndoRedoWorkAfterIt()
        {
            InteractDocument doc = MainForm.NewActivity();
            doc.SlideSets[0].AddSlide(new Slide());
            using (MainForm form = new MainForm(doc))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                Slide first = ws.Slide;
                ws.SetTool(typeof(RichTextBoxScreenObjectTool));
                ws.PerformDocumentMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
                ws.PerformDocumentMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 250, 120, 0));
                ws.SetTool(null);
                ScreenObjectText text = (ScreenObjectText)first.ScreenObjects[0];
                text.TextControl.SelectedText = "Typed";
                ws.Slide = doc.SlideSets[0].Slides[1];   // as a click on the sorter does
                ws.Slide = first;

                Assert.Contains("Typed", text.Text);
                Assert.True(ws.Widgets.HistoryForm.Toolbar.Enabled);
                ws.History.Undo();
                Assert.Equal(0, first.ScreenObjects.Count);
                ws.History.Redo();
                Assert.Contains("Typed", ((ScreenObjectText)first.ScreenObjects[0]).Text);
                Assert.Contains("Typed", ((ScreenObjectText)SaveAndLoad(doc).SlideSets[0].Slides[0].ScreenObjects[0]).Text);
            }
        }

        [Fact]
        public void PressPastTheEndOfATextOrInAnEmptyOnePutsTheCaretThere()
        {
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                ScreenObjectText text = new ScreenObjectText("Hi");
                text.Bounds = new RectangleF(100, 100, 300, 100);
                ws.Slide.AddScreenObject(text);
                ws.PerformDocumentMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 350, 105, 0));
                Assert.Same(ws.ScreenObjectsContainer, text.TextControl.Parent);
                Assert.Equal(text.TextControl.TextLength, text.TextControl.SelectionStart);

                // A box the text tool leaves empty: a press in it lands on its edit box.
                ws.SetTool(typeof(RichTextBoxScreenObjectTool));
                ws.PerformDocumentMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 100, 300, 0));
                ws.PerformDocumentMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 400, 400, 0));
                ScreenObjectText empty = (ScreenObjectText)ws.Slide.ScreenObjects[1];
                Assert.Equal("", empty.TextControl.Text);
                Assert.Same(empty.TextControl, ws.ScreenObjectsContainer.GetChildAtPoint(new Point(350, 310)));
            }
        }

        [Fact]
        public void TextMadeAStateTitleKeepsItsSelectedWords()
        {
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                ScreenObjectText text = new ScreenObjectText("Hello world");
                text.Bounds = new RectangleF(100, 100, 300, 100);
                form.DocumentWorkspace.Slide.AddScreenObject(text);
                text.TextControl.Select(6, 5);
                text.TemplateType = TextSubType.StateTitle;
                Assert.Contains("Hello world", text.Text);
            }
        }

        [Fact]
        public void ImageToolObjectReadsTheChosenFile()
        {
            string picture = Picture(40, 30);
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                ScreenObjectImage image = new ScreenObjectImage(Path.GetFileName(picture), Path.GetDirectoryName(picture));
                image.Bounds = new RectangleF(200, 100, 0, 0);
                image.UpdateScreenObjectProperties();
                Assert.Equal(new Size(40, 30), image.BitmapSize);
            }
            File.Delete(picture);
        }

        [Fact]
        public void ImageObjectWhoseFileIsMissingIsPlacedWithoutASize()
        {
            ScreenObjectImage image = new ScreenObjectImage(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png"));
            image.Bounds = new RectangleF(200, 100, 0, 0);
            image.UpdateScreenObjectProperties();
            Assert.Equal(Size.Empty, image.BitmapSize);
            Assert.Equal(new RectangleF(200, 100, 0, 0), image.Bounds);
        }

        [Fact]
        public void MediaObjectWithAWindowsMediaFileGetsItsPlayer()
        {
            using (MediaControl media = new MediaControl())
            {
                media.URL = Path.Combine(Path.GetTempPath(), "clip.wmv");
                Assert.IsType<WMPControl>(media.MediaContainer);
            }
        }

        [Fact]
        public void FullScreenModeOfMediaAtRestPlaysItFullScreen()
        {
            string clip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mp3");
            File.WriteAllText(clip, "");
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                ScreenObjectMedia media = new ScreenObjectMedia(clip);
                media.Bounds = new RectangleF(100, 100, 160, 120);
                media.CreateScreenObjectcontrol();
                media.InitializeControlProperties();
                media.UnloadMovie();   // at rest: loaded, with no player
                media.FullScreenHandler(null, EventArgs.Empty);
                Assert.True(media.MediaControl != null && media.MediaControl.FullScreenMode);
                media.UnloadMovie();
            }
            File.Delete(clip);
        }

        [Fact]
        public void FlashObjectControlMadeWithoutItsObjectTakesAMovie()
        {
            string movie = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".qdo");
            File.WriteAllText(movie, "");
            using (ConfigurableFlashOjectControl control = new ConfigurableFlashOjectControl())
            {
                control.URL = movie;
                Assert.Equal(movie, control.URL);
            }
            File.Delete(movie);
        }

        [Fact]
        public void ImageToolPictureIsStoredAndShownWhenReopened()
        {
            string picture = Picture(40, 30);
            InteractDocument doc = MainForm.NewActivity();
            using (MainForm form = new MainForm(doc))
            {
                form.DocumentWorkspace.SetTool(typeof(ImageScreenObjectTool));
                Tool tool = form.DocumentWorkspace.Environment.Tool;
                // what the tool's file dialog gives it
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                typeof(ImageScreenObjectTool).GetField("fileName", flags).SetValue(tool, Path.GetFileName(picture));
                typeof(ImageScreenObjectTool).GetField("fileLocation", flags).SetValue(tool, Path.GetDirectoryName(picture));
                typeof(ImageScreenObjectTool).GetMethod("CreateScreenObject", flags).Invoke(tool, null);
                doc.SlideSets[0].Slides[0].AddScreenObject(((ImageScreenObjectTool)tool).ScreenObject);
                File.Delete(picture);
                ScreenObjectImage loaded = (ScreenObjectImage)SaveAndLoad(doc).SlideSets[0].Slides[0].ScreenObjects[0];
                Assert.Equal(new Size(40, 30), loaded.BitmapSize);
                Assert.Equal(Path.GetFileNameWithoutExtension(picture), loaded.FriendlyName);
            }
        }

        // A grid row as the property grid hands it to PropertyValueChanged.
        private class Row : GridItem
        {
            private readonly string label;
            private readonly object value;
            public Row(string label, object value) { this.label = label; this.value = value; }
            public override GridItemCollection GridItems { get { return GridItemCollection.Empty; } }
            public override GridItemType GridItemType { get { return GridItemType.Property; } }
            public override string Label { get { return label; } }
            public override GridItem Parent { get { return null; } }
            public override System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            public override object Value { get { return value; } }
            public override bool Select() { return false; }
        }

        [Fact]
        public void LineEndPointEditedInThePropertyGridMovesTheLine()
        {
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                form.Show();
                DocumentWorkspace ws = form.DocumentWorkspace;
                ScreenObjectLine line = new ScreenObjectLine();
                line.StartPoint = new Position(new PointF(50, 50));
                line.EndPoint = new Position(new PointF(150, 80));
                ws.Slide.AddScreenObject(line);
                line.DocumentWorkspace = ws;   // hooks the object to the workspace's property grid
                ws.SelectScreenObject(line);

                // the grid shows the end point as a PointF (DummyEndPoint)
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(ws.propertyGrid1, new object[] { new PropertyValueChangedEventArgs(new Row("End Point", new PointF(200, 120)), new PointF(150, 80)) });
                Assert.Equal(new PointF(200, 120), line.EndPoint.ToPoint());
                Assert.Equal(new PointF(50, 50), line.StartPoint.ToPoint());
            }
        }

        [Fact]
        public void ResizedRotatedObjectIsHitAroundItsNewCentre()
        {
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                ScreenObjectRectangle shape = new ScreenObjectRectangle();
                form.DocumentWorkspace.Slide.AddScreenObject(shape);
                shape.Bounds = new RectangleF(100, 100, 100, 20);
                shape.Rotation = 90;
                shape.ObjectSize = new ObjectSize(200, 20);   // as the grid's Size row sets it
                using (Region region = shape.BoundsRegion)
                {
                    Assert.True(region.IsVisible(200, 200));   // turned about (200,110): x 190..210, y 10..210
                    Assert.False(region.IsVisible(150, 240));
                }
            }
        }
    }
}
