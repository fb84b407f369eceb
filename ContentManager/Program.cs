using System;
using System.Windows.Forms;
using Interact.Design;

namespace ContentManager
{
    /// <summary>
    /// The activity designer ("Live Editor"): opens MainForm with the activity file given on the
    /// command line, or with a new activity (also when that file can't be loaded).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            InteractDocument document = args.Length > 0
                ? new ScreenObjectDeserialize().LoadActivityFromFile(args[0])
                : MainForm.NewActivity();
            // A file that can't be loaded (the loader says why) gives a document with no slide set: a new activity instead.
            if (document.SlideSets.Count == 0)
                document = MainForm.NewActivity();
            Application.Run(new MainForm(document));
        }
    }
}
