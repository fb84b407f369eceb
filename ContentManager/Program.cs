using System;
using System.Windows.Forms;
using Interact.Design;

namespace ContentManager
{
    /// <summary>
    /// The activity designer ("Live Editor"): opens MainForm with the activity file given on the
    /// command line, or with a new activity.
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
            Application.Run(new MainForm(document));
        }
    }
}
