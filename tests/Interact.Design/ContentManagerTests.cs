using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Interact.Design;
using Interact.Design.ScreenObjects;
using Lorvator.Standards;
using Xunit;

namespace Tests.InteractDesign
{
    public class ContentManagerTests
    {
        [Fact]
        public void ContentManagerStartedWithASavedFileOpensIt()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            InteractDocument doc = MainForm.NewActivity();
            doc.Name = "Saved for ContentManager";
            Assert.True(new ScreenObjectSerialize(doc).SaveXmToFile(path));

            string caption = null, name = null;
            Timer timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (form != null) { caption = form.Text; name = form.InteractDocument.Name; }
                if (form != null || ++ticks > 100) { timer.Stop(); foreach (MainForm f in Application.OpenForms.OfType<MainForm>().ToList()) f.Close(); }
            };
            timer.Start();
            MethodInfo main = System.Type.GetType("ContentManager.Program, ContentManager").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            main.Invoke(null, new object[] { new[] { path } });
            timer.Dispose();
            File.Delete(path);

            Assert.StartsWith("Live Editor:", caption);
            Assert.Equal("Saved for ContentManager", name);
        }

        [Fact]
        public void AFileThatIsNotAnActivityLeavesAnActivityToDrawOn()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(path, "notes");
            InteractDocument started = null, kept = null;
            string caption = null;
            int ticks = 0;
            // Started with the file, then File > Open of it: each time the loader's messages are closed.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (modal != null && modal.Text == "Open")
                {
                    modal.ActiveControl.Text = path;
                    modal.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                }
                else if (modal != null)
                    modal.Close();
                else if (form != null && started == null)
                {
                    started = form.InteractDocument;
                    caption = form.Text;
                    // Run after this tick, so the timer ticks again while the dialogs are up.
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        Command(form, "&File", "&Open...");
                        kept = form.InteractDocument;
                        form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Rectangle").PerformClick();
                        Tool tool = form.DocumentWorkspace.Environment.Tool;
                        tool.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 20, 30, 0));
                        tool.PerformMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 120, 90, 0));
                        tool.PerformMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 120, 90, 0));
                        form.Close();
                    }));
                }
                else if (++ticks > 100)
                    foreach (MainForm f in Application.OpenForms.OfType<MainForm>().ToList()) f.Close();
            };
            timer.Start();
            MethodInfo main = System.Type.GetType("ContentManager.Program, ContentManager").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            main.Invoke(null, new object[] { new[] { path } });
            timer.Dispose();
            File.Delete(path);

            Assert.Equal("Live Editor: Untitled", caption);
            Assert.Same(started, kept);
            Assert.IsType<ScreenObjectRectangle>(Assert.Single(kept.SlideSets[0].Slides[0].ScreenObjects));
        }

        [Fact]
        public void TheStandardsBrowserListsTheSetsStandardsFromTheFilePicked()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), topic = Guid.NewGuid().ToString().ToUpper();
            Directory.CreateDirectory(dir);
            foreach (string state in new[] { "CA", "NY" })
                File.WriteAllBytes(Path.Combine(dir, state.ToLower() + ".qsf"), Lorvator.IO.IO.EncryptQSF("<STANDARDS id=\"" + Guid.NewGuid() + "\"><STATE code=\"" + state + "\">" + state + "</STATE>" +
                    "<STANDARD id=\"" + Guid.NewGuid() + "\"><GRADE>3</GRADE><TOPIC id=\"" + (state == "CA" ? topic : Guid.NewGuid().ToString()) + "\">Add fractions</TOPIC></STANDARD></STANDARDS>"));
            XmlStandards.StandardFolder = dir;
            InteractDocument doc = MainForm.NewActivity();
            doc.SlideSets[0].Standards.Add("ca.qsf", topic);
            Guid[] listed;
            using (MainForm form = new MainForm(doc))
            {
                form.Show();
                Command(form, "S&tandards", "&Standards...");
                Form standards = Application.OpenForms.OfType<StandardsForm>().Single(f => f.Visible);
                ComboBox files = (ComboBox)typeof(StandardsForm).GetField("comboStandards", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(standards);
                foreach (string file in new[] { "ny.qsf", "ca.qsf" })
                    files.SelectedItem = files.Items.Cast<StandardFile>().Single(f => f.FileName == file);
                ListBox assigned = (ListBox)typeof(StandardsForm).GetField("AssignedStandards", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(standards);
                listed = assigned.Items.Cast<TopicNode>().Select(n => n.ID).ToArray();
            }
            XmlStandards.StandardFolder = null;

            Assert.Equal(new[] { new Guid(topic) }, listed);
        }

        private static void Command(MainForm form, string menu, string item)
        {
            form.Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == menu).MenuItems.Cast<MenuItem>().Single(m => m.Text == item).PerformClick();
        }

        [Fact]
        public void WhatMainFormsCommandsMakeIsSavedAndReopens()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), topic = Guid.NewGuid().ToString().ToUpper();
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "ca.qsf"), Lorvator.IO.IO.EncryptQSF("<STANDARDS id=\"" + Guid.NewGuid() + "\"><STATE code=\"CA\">CA</STATE>" +
                "<STANDARD id=\"" + Guid.NewGuid() + "\"><GRADE>3</GRADE><TOPIC id=\"" + topic + "\">Add fractions</TOPIC></STANDARD></STANDARDS>"));
            XmlStandards.StandardFolder = dir;
            InteractDocument doc = MainForm.NewActivity();
            doc.FileName = Path.Combine(dir, "activity.xml");
            using (MainForm form = new MainForm(doc))
            {
                form.Show();
                // a second set with two slides (a third added and deleted), a rectangle on its second
                Command(form, "S&lides", "Add Slide &Set");
                Command(form, "S&lides", "&Add Slide");
                form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Rectangle").PerformClick();
                Tool tool = form.DocumentWorkspace.Environment.Tool;
                tool.PerformMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 20, 30, 0));
                tool.PerformMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 120, 90, 0));
                tool.PerformMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 120, 90, 0));
                Command(form, "S&lides", "&Add Slide");
                Command(form, "S&lides", "&Delete Slide");
                // the standards browser assigns its first topic to the set on the surface
                Command(form, "S&tandards", "&Standards...");
                Form standards = Application.OpenForms.OfType<StandardsForm>().Single();
                foreach (string button in new[] { "buttonAdd", "buttonDone" })
                    ((Button)typeof(StandardsForm).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(standards)).PerformClick();
                Command(form, "&File", "&Save");
            }
            XmlStandards.StandardFolder = null;

            InteractDocument saved = new ScreenObjectDeserialize().LoadActivityFromFile(doc.FileName);
            Assert.Equal(2, saved.SlideSets.Count);
            Assert.Empty(saved.SlideSets[0].Standards.StandardsCollection);
            SlideSet set = saved.SlideSets[1];
            Assert.Equal(2, set.Slides.Count);
            Assert.Empty(set.Slides[0].ScreenObjects);
            Assert.Equal(new RectangleF(20, 30, 100, 60), ((ScreenObjectRectangle)Assert.Single(set.Slides[1].ScreenObjects)).Bounds);
            Assert.Equal(new[] { topic }, set.Standards["ca.qsf"]);
        }
    }
}
