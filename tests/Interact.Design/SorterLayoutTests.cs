using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Interact.Design.Templates;
using Xunit;

namespace Tests.InteractDesign
{
    public class SorterLayoutTests
    {
        // Three slide sets; the first holds two slides.
        private static InteractDocument ActivityWithThreeSets()
        {
            InteractDocument doc = MainForm.NewActivity();
            doc.SlideSets[0].AddSlide(new Slide());
            for (int i = 0; i < 2; i++)
            {
                SlideSet set = new SlideSet(doc);
                set.AddSlide(new Slide());
                doc.SlideSets.Add(set);
            }
            return doc;
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static CollapsibleSlideElement Group(SlideSetControl sorter, int index)
        {
            sorter.SelectSlideSet(index);
            return (CollapsibleSlideElement)sorter.SelectedElement.Parent;
        }

        [Fact]
        public void SorterShowsTheSetsAndADropMovesASetAfterAnother()
        {
            InteractDocument doc = ActivityWithThreeSets();
            SlideSet first = doc.SlideSets[0];
            using (MainForm form = new MainForm(doc))
            {
                form.Show();
                Application.DoEvents();
                SlideSetControl sorter = form.SlideSetWindow.SlideSetControl;
                CollapsibleSlideElement group0 = Group(sorter, 0);
                Assert.Same(first.Slides[0], group0.SlideElement.Slide);
                Assert.Same(first.Slides[1], Assert.Single(group0.Children).Slide);
                Assert.Empty(Group(sorter, 2).Children);

                // The first set is dropped on the lower half of the second set's first slide.
                CollapsibleSlideElement group1 = Group(sorter, 1);
                Point drop = group1.PointToScreen(new Point(10, group1.SlideElement.Bottom - 5));
                DragEventArgs e = new DragEventArgs(new DataObject(group0), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.None);
                Raise(sorter, "OnDragOver", e);
                Assert.Equal(DragDropEffects.Move, e.Effect);
                Assert.Equal(SlideSetControl.SlideSetControlDropSide.After, sorter.DropSide);
                Raise(sorter, "OnDragDrop", e);

                Assert.Same(first, doc.SlideSets[1]);
                Assert.Equal(2, group0.QuestionNumber);
                Assert.True(doc.Dirty);
            }
        }

        [Fact]
        public void ADropOnTheSetItselfIsRefused()
        {
            InteractDocument doc = ActivityWithThreeSets();
            using (MainForm form = new MainForm(doc))
            {
                form.Show();
                Application.DoEvents();
                SlideSetControl sorter = form.SlideSetWindow.SlideSetControl;
                CollapsibleSlideElement group0 = Group(sorter, 0);
                Point drop = group0.PointToScreen(new Point(10, group0.SlideElement.Top + 5));
                DragEventArgs e = new DragEventArgs(new DataObject(group0), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.None);
                Raise(sorter, "OnDragOver", e);
                Assert.Equal(DragDropEffects.None, e.Effect);
            }
        }

        // A layout of two rectangles, saved in the layout folder and loaded into TemplateManager.
        private static Template SaveLayout(string name)
        {
            Template t = new Template();
            t.Slide = new Slide();
            for (int i = 0; i < 2; i++)
            {
                ScreenObjectRectangle rect = new ScreenObjectRectangle();
                rect.Bounds = new RectangleF(50 + 200 * i, 50, 150, 100);
                t.Slide.AddScreenObject(rect);
            }
            t.ID = t.Slide.Thumbnail.Guid.ToString();
            t.Name = name;
            t.FilePath = Path.Combine(Lorvator.IO.IO.TemplateFolder, t.ID + ".lyt");
            t.QuestionTypes.Add(new QZQuestionType(QuestionType.All));
            t.Categories.Add("All");
            t.Save();
            return t;
        }

        private static void ClearLayoutFolder()
        {
            foreach (string f in Directory.GetFiles(Lorvator.IO.IO.TemplateFolder, "*.lyt"))
                File.Delete(f);
        }

        [Fact]
        public void ALayoutAppliedToASlideIsUndoneInOneStep()
        {
            using (MainForm form = new MainForm(MainForm.NewActivity()))
            {
                // Read after a workspace exists, the layout's objects carry their tools' names.
                ClearLayoutFolder();
                SaveLayout("Two boxes");
                TemplateManager.Reload();
                form.Show();
                Application.DoEvents();
                DocumentWorkspace ws = form.DocumentWorkspace;
                TemplateSetControl gallery = form.TemplateSetWindow.TemplateSetControl;
                Assert.Equal("Two boxes", gallery.SelectedTemplate.Name);

                gallery.PeformAddSlide();
                Assert.Equal(2, ws.Slide.ScreenObjects.Count);
                ws.History.Undo();
                Assert.Equal(0, ws.Slide.ScreenObjects.Count);
            }
            ClearLayoutFolder();
            TemplateManager.Reload();
        }

        [Fact]
        public void LayoutsExportedToAQwtImportIntoAnEmptyLayoutFolder()
        {
            ClearLayoutFolder();
            Template saved = SaveLayout("Exported");
            TemplateManager.Reload();
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".qwt");
            TemplateManager.PackageTemplates(package);
            Assert.True(File.Exists(package));

            ClearLayoutFolder();
            TemplateManager.Reload();
            Assert.Empty(TemplateManager.Templates);

            TemplateManager.ImportTemplates(package, false);
            File.Delete(package);
            Template imported = Assert.Single(TemplateManager.Templates);
            Assert.Equal(saved.ID, imported.ID);
            Assert.Equal("Exported", imported.Name);
            Assert.Equal(2, imported.Slide.ScreenObjects.Count);
            Assert.True(File.Exists(Path.Combine(Lorvator.IO.IO.TemplateFolder, saved.ID + ".lyt")));
            ClearLayoutFolder();
            TemplateManager.Reload();
        }

        [Fact]
        public void ALayoutAlreadyThereIsReplacedWhenTheImportIsToldToOverwrite()
        {
            ClearLayoutFolder();
            Template saved = SaveLayout("Exported");
            TemplateManager.Reload();
            string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".qwt");
            TemplateManager.PackageTemplates(package);
            saved.Name = "Renamed";
            saved.Save();
            TemplateManager.Reload();

            // Answers the Overwrite or Skip question.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open is Lorvator.Utility.Dialogs.AskDlg)
                    {
                        timer.Stop();
                        foreach (Control c in open.Controls)
                            if (c.Text == "Overwrite")
                                ((Button)c).PerformClick();
                        break;
                    }
            };
            timer.Start();
            using (ICSharpCode.SharpZipLib.Zip.ZipFile zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(package))
                TemplateManager.ImportTemplates(zf, new System.Collections.Generic.Dictionary<string, bool>());
            timer.Dispose();
            File.Delete(package);
            Assert.Equal("Exported", Assert.Single(TemplateManager.Templates).Name);
            ClearLayoutFolder();
            TemplateManager.Reload();
        }

        [Fact]
        public void ALayoutFileThatDoesNotReadIsNotLoadedAndStaysAsItIs()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Title.lyt");
            string xml = "<Template ID=\"" + Guid.NewGuid() + "\" Name=\"Title\"><QuestionTypes><Type>NoSuchType</Type></QuestionTypes><Slide /></Template>";
            File.WriteAllText(path, xml);

            Assert.False(new Template().Load(path));
            Assert.Equal(xml, File.ReadAllText(path));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PluginManagerFindsNoPluginsInAFolderWithoutThem()
        {
            Assert.Empty(Directory.GetFiles(Application.StartupPath, "QI*Format.dll"));
            PluginManager.LoadPlugins();
            Assert.Empty(PluginManager.ImportPlugins);
            Assert.Empty(PluginManager.ExportPlugins);
            Assert.Null(PluginManager.GetImportPlugin(".qwt"));
        }
    }
}
