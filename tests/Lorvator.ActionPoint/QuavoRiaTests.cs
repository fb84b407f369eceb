using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Remoting;
using Lorvator.Data;
using Lorvator.Utility;
using Xunit;

namespace Tests.ActionPoint
{
    /// <summary>
    /// The WizTeach service runs a spontaneous session through the engine with the stand-in
    /// receiver, with the receivers of the stored default settings.
    /// </summary>
    public class QuavoRiaTests
    {
        private static readonly string feed = (string)typeof(Tests.Remotes.RemotesTests).GetField("feed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private static void WaitFor(Func<bool> done, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); !done(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, what);
                Application.DoEvents();
            }
        }

        private static XmlNode PoseQuestion(string type, string answer)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Command Command='PoseQuestion'><Type>" + type + "</Type><Answer>" + answer + "</Answer></Command>");
            return doc.DocumentElement;
        }

        [Fact]
        public void QuavoRiaCountsThePosedQuestionsAndSavesTheAnswersToWizTeachsFile()
        {
            string stored = File.Exists(PresentationSettings.DefaultPath) ? File.ReadAllText(PresentationSettings.DefaultPath) : null;
            string results = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".QRX");
            var settings = new PresentationSettings();
            settings.SessionSettings.AddParticipants = true;
            settings.HardwareSettings.Hosts.Add(new HostSettings { Host = "RF Host", Active = true });
            settings.Save();
            var owner = new Control();
            owner.CreateControl();
            var service = new Lorvator.ActionPoint.Remoting.QuavoRia { Owner = owner };
            PresentationPlayer player = null;
            try
            {
                service.StartService();
                Assert.True(service.IsRunning());
                player = (PresentationPlayer)typeof(Lorvator.ActionPoint.Remoting.QuavoRia).GetField("presentation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);

                service.ProcessExternalCommand(PoseQuestion("MULTIPLECHOICE 4", "B"));
                File.AppendAllText(feed, "8 login\n");
                WaitFor(() => player.ParticipantList.CurrentParticipants == 1, "login");
                File.AppendAllText(feed, "8 B\n");
                WaitFor(() => player.ParticipantList.CurrentTakeParticipants == 1, "answer");
                service.ProcessExternalCommand(PoseQuestion("TRUEFALSE", "T"));
                Assert.Equal(2, service.CountQuestions());
                service.StopService_WizTeach(results);
                // The stopped session lets its game window go (its timer would pump messages on).
                Assert.Null(typeof(PresentationPlayer).GetField("flashGameController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player));

                var list = new ParticipantList(results);
                Assert.Equal(2, list.Questions.Count);
                Assert.Contains(list.Participants, p => p.GetAnswer(1) != null && p.GetAnswer(1).Text == "B");
            }
            finally
            {
                if (stored != null)
                    File.WriteAllText(PresentationSettings.DefaultPath, stored);
                else
                    File.Delete(PresentationSettings.DefaultPath);
                File.Delete(results);
                if (player != null)
                    foreach (var host in player.PresentationSettings.HardwareSettings.GetSelectedHosts())
                        host.Close();
            }
        }

        [Fact]
        public void LorvatorTrayServesQuavoRiaAndPosesItsDroppedCommands()
        {
            string stored = File.Exists(PresentationSettings.DefaultPath) ? File.ReadAllText(PresentationSettings.DefaultPath) : null;
            string results = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".QRX");
            var settings = new PresentationSettings();
            settings.SessionSettings.AddParticipants = true;
            settings.SessionSettings.UseLogin = true;
            settings.HardwareSettings.Hosts.Add(new HostSettings { Host = "RF Host", Active = true });
            settings.Save();
            string trayFeed = Path.GetTempFileName();
            Tests.Services.LorvatorServiceTests.StartTray(trayFeed, 8734);
            try
            {
                IQuavoRia wizTeach = ChannelFactory<IQuavoRia>.CreateChannel(LocalPipe.Binding(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)),
                    new EndpointAddress(LocalPipe.Address("net.pipe://localhost/QuavoRia")));
                wizTeach.StartService();
                Assert.True(wizTeach.IsRunning());
                wizTeach.ProcessExternalCommand(PoseQuestion("MULTIPLECHOICE 4", "B"));
                // Nothing of the service tells of logins and answers: each is given time to arrive.
                File.AppendAllText(trayFeed, "8 login 2001\n");
                Thread.Sleep(1500);
                File.AppendAllText(trayFeed, "8 B\n");
                Thread.Sleep(1500);

                // A command dropped while the service runs is posed once.
                string drop = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvator", "FileDrop", "LorvatorCommandFileDrop.xml");
                File.WriteAllText(drop, "<LorvatorCommand Command='PoseQuestion'><Type>TRUEFALSE</Type><Answer>T</Answer></LorvatorCommand>");
                WaitFor(() => wizTeach.CountQuestions() == 2, "dropped question");
                Thread.Sleep(1000);
                Assert.Equal(2, wizTeach.CountQuestions());

                wizTeach.StopService_WizTeach(results);
                var list = new ParticipantList(results);
                Assert.Equal(2, list.Questions.Count);
                Assert.Contains(list.Participants, p => p.GetAnswer(1) != null && p.GetAnswer(1).Text == "B");
            }
            finally
            {
                Tests.Services.LorvatorServiceTests.StopTrays();
                if (stored != null)
                    File.WriteAllText(PresentationSettings.DefaultPath, stored);
                else
                    File.Delete(PresentationSettings.DefaultPath);
                File.Delete(results);
            }
        }
    }
}
