using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Interact.Design;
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
    }
}
