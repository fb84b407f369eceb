using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorvator.ActionPoint.Forms;
using Lorvator.Data;
using Lorvator.Shared;
using QuavoRia;
using Xunit;

namespace Tests.QuavoRia
{
    public class QuavoRiaTests
    {
        private static string Next(BlockingCollection<string> events)
        {
            string name;
            for (DateTime end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Application.DoEvents())
                if (events.TryTake(out name, 50))
                    return name;
            throw new TimeoutException("no event");
        }

        [Fact]
        public void WrapperRunsAPresentationThroughLorvatorTrayAndReportsItsEvents()
        {
            // LorvatorTray opens the receiver the setup keeps: its stand-in reads a feed of its own.
            Tests.Services.LorvatorServiceTests.StartTray(Path.GetTempFileName());
            try
            {
                FREQuavoRiaClientWrapper wrapper = new FREQuavoRiaClientWrapper();
                BlockingCollection<string> events = new BlockingCollection<string>();
                wrapper.EventToFlash = (name, data) => events.Add(name);
                BasePresentation presentation = new BasePresentation(new List<Question>
                {
                    new Question { QuestionID = 1, SlideNumber = 1, Type = QuestionType.MultipleChoice4, Answer = "A", Points = 1 },
                    new Question { QuestionID = 2, SlideNumber = 2, Type = QuestionType.TrueFalse, Answer = "T", Points = 1 },
                });
                presentation.ActivityName = "Cells";

                // The setup dialog is confirmed as soon as it shows. Its Load runs Application.DoEvents
                // (while it finds the receivers), which runs this tick too: not while it loads.
                Timer ok = new Timer { Interval = 200 };
                ok.Tick += delegate
                {
                    PresentationSetup2 setup = Application.OpenForms.OfType<PresentationSetup2>().FirstOrDefault();
                    if (setup != null && setup.Visible && !new StackTrace().GetFrames().Any(frame => frame.GetMethod().Name == "PresentationSetup2_Load"))
                        typeof(PresentationSetup2).GetMethod("radButtonOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(setup, new object[] { null, EventArgs.Empty });
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f.Modal && !(f is PresentationSetup2))
                            f.Close();
                };
                ok.Start();
                try
                {
                    Assert.True(wrapper.DoPresentationSetup(presentation, 800, 600));
                }
                finally
                {
                    ok.Stop();
                }
                Assert.Equal("Start", Next(events));

                wrapper.EndPresentationMode();
                Assert.Equal("Stop", Next(events));
            }
            finally
            {
                Tests.Services.LorvatorServiceTests.StopTrays();
            }
        }
    }
}
