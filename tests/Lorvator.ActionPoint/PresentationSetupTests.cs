using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lorvator.ActionPoint.Forms;
using Lorvator.Data;
using Telerik.WinControls.UI;
using Xunit;

namespace Tests.ActionPoint
{
    public class PresentationSetupTests : IDisposable
    {
        // OK saves the settings as the default file; each test puts back the file it found.
        private readonly string savedSettings = File.Exists(PresentationSettings.DefaultPath) ? File.ReadAllText(PresentationSettings.DefaultPath) : null;

        public void Dispose()
        {
            if (savedSettings == null)
                File.Delete(PresentationSettings.DefaultPath);
            else
                File.WriteAllText(PresentationSettings.DefaultPath, savedSettings);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(object form, string handler, params object[] args)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        // Closes every modal window that opens while the action runs (message boxes, dialogs) and
        // returns those it closed.
        private static List<Form> CloseModals(Action action)
        {
            var closed = new List<Form>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) { closed.Add(f); f.Close(); } };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return closed;
        }

        private static string ParticipantListFile()
        {
            string qpl = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".qpl");
            var list = new ParticipantList();
            list.ClassName = "Setup";
            list.CreateParticipant(1, 1, "Ann", "Lee");
            list.Save(qpl);
            return qpl;
        }

        [Fact]
        public void PresentationSetup2ShowsTheReceiverTakesTheListAndReturnsTheChosenSettings()
        {
            string qpl = ParticipantListFile();
            var settings = new PresentationSettings();
            settings.SessionSettings.ParticipantListType = ParticipantListType.ParticipantList;
            settings.SessionSettings.ParticipantListFile = qpl;
            settings.SessionSettings.TimerSettings = TimerAction.GlobalTimer;
            try
            {
                using (var dlg = new PresentationSetup2())
                {
                    List<Form> modals = CloseModals(() =>
                    {
                        dlg.PresentationSettings = settings;
                        dlg.Show();
                        // The one receiver of the stand-in is listed and ticked.
                        RadGridView hosts = Field<RadGridView>(dlg, "radGridViewHosts");
                        Assert.Equal(1, hosts.Rows.Count);
                        Assert.Equal(true, hosts.Rows[0].Cells[0].Value);
                        Assert.Equal(1, dlg.GetSelectedHosts().Count);
                        // A timer that is not a number falls back to the dialog's 30 seconds.
                        Field<Control>(dlg, "radTextBoxGlobalTimer").Text = "ten";
                        Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                    });
                    Assert.Empty(modals);
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    PresentationSettings chosen = dlg.PresentationSettings;
                    Assert.Equal(ParticipantListType.ParticipantList, chosen.SessionSettings.ParticipantListType);
                    Assert.Equal(qpl, chosen.SessionSettings.ParticipantListFile);
                    Assert.Equal("Ann", chosen.SessionSettings.ParticipantList.Participants[0].FirstName);
                    Assert.Equal(TimerAction.GlobalTimer, chosen.SessionSettings.TimerSettings);
                    Assert.Equal(30, chosen.SessionSettings.GlobalTimer);
                    Assert.Single(chosen.HardwareSettings.Hosts);
                }
            }
            finally
            {
                File.Delete(qpl);
            }
        }

        [Fact]
        public void PresentationSetup2KeepsTheSessionIDOfEveryHostRow()
        {
            using (var dlg = new PresentationSetup2())
            {
                CloseModals(() =>
                {
                    dlg.Show();
                    RadGridView hosts = Field<RadGridView>(dlg, "radGridViewHosts");
                    hosts.Rows[0].Cells[3].Value = "5";
                    hosts.Rows.AddNew().Cells[3].Value = "6";
                    Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                });
                Assert.Equal(new[] { 5, 6 }, dlg.PresentationSettings.HardwareSettings.UserSessionIDs);
            }
        }

        [Fact]
        public void PresentationSetup2OpensAgainWithTheReceiverItSaved()
        {
            using (var first = new PresentationSetup2())
                CloseModals(() => { first.Show(); Call(first, "radButtonOK_Click", null, EventArgs.Empty); });
            Assert.Single(PresentationSettings.FromFile(PresentationSettings.DefaultPath).HardwareSettings.Hosts);
            using (var again = new PresentationSetup2())
            {
                Assert.Empty(CloseModals(() => again.Show()));
                Assert.Equal(1, again.GetSelectedHosts().Count);
            }
        }

        [Fact]
        public void PresentationSetup2RefusesAParticipantListFileThatIsGone()
        {
            string qpl = ParticipantListFile();
            var settings = new PresentationSettings();
            settings.SessionSettings.ParticipantListType = ParticipantListType.ParticipantList;
            settings.SessionSettings.ParticipantListFile = qpl;
            using (var dlg = new PresentationSetup2())
            {
                List<Form> modals = CloseModals(() =>
                {
                    dlg.PresentationSettings = settings;
                    dlg.Show();
                    File.Delete(qpl);
                    Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                });
                // The file-not-found message is shown and the dialog stays open.
                Assert.Single(modals);
                Assert.Equal(DialogResult.None, dlg.DialogResult);
                Assert.True(dlg.Visible);
            }
        }

        [Fact]
        public void PresentationSetup2OpensTheCollaborationPortsDialog()
        {
            using (var dlg = new PresentationSetup2())
            {
                List<Form> modals = CloseModals(() =>
                {
                    dlg.Show();
                    Call(dlg, "radButtonConfigureCollaboration_Click", null, EventArgs.Empty);
                });
                var ports = Assert.IsType<Lorvator.ActionPoint.Forms.Collaboration.CollaborationConfigurationForm>(Assert.Single(modals));
                Assert.Equal(Lorvator.Utility.ConnectSettings.FromDefaultFile().CollaborationWebServerPort, ports.WebServerPort);
            }
        }

        [Fact]
        public void PresentationSetupFormShowsTheReceiverAndAppliesTheChosenSettings()
        {
            string qpl = ParticipantListFile();
            var settings = new PresentationSettings();
            settings.SessionSettings.ParticipantListType = ParticipantListType.ParticipantList;
            settings.SessionSettings.ParticipantListFile = qpl;
            settings.SessionSettings.TimerSettings = TimerAction.GlobalTimer;
            settings.SessionSettings.GlobalTimer = 45;
            settings.ChartSettings.ShowAnswers = true;
            try
            {
                using (var dlg = new PresentationSetupForm())
                {
                    List<Form> modals = CloseModals(() =>
                    {
                        dlg.PresentationSettings = settings;
                        dlg.Show();
                        Assert.Equal(1, Field<RadGridView>(dlg, "radGridViewHosts").Rows.Count);
                        Assert.Equal(1, dlg.GetSelectedHosts().Count);
                        // A timer that is not a number is replaced by 10 seconds when the box is left.
                        Control timer = Field<Control>(dlg, "radTextBoxTimer");
                        Assert.Equal("45", timer.Text);
                        timer.Text = "ten";
                        Call(dlg, "radTextBoxTimer_Validating", timer, new System.ComponentModel.CancelEventArgs());
                        Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                    });
                    Assert.Empty(modals);
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    Assert.Equal(ParticipantListType.ParticipantList, settings.SessionSettings.ParticipantListType);
                    Assert.Equal(qpl, settings.SessionSettings.ParticipantListFile);
                    Assert.Equal(TimerAction.GlobalTimer, settings.SessionSettings.TimerSettings);
                    Assert.Equal(10, settings.SessionSettings.GlobalTimer);
                    Assert.True(settings.ChartSettings.ShowAnswers);
                    Assert.Single(settings.HardwareSettings.Hosts);
                }
            }
            finally
            {
                File.Delete(qpl);
            }
        }
    
        [Fact]
        public void PresentationSetupFormKeepsTheSessionIDOfEveryHostRow()
        {
            var settings = new PresentationSettings();
            using (var dlg = new PresentationSetupForm())
            {
                CloseModals(() =>
                {
                    dlg.PresentationSettings = settings;
                    dlg.Show();
                    RadGridView hosts = Field<RadGridView>(dlg, "radGridViewHosts");
                    hosts.Rows[0].Cells[3].Value = "5";
                    hosts.Rows.AddNew().Cells[3].Value = "6";
                    Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                });
                Assert.Equal(new[] { 5, 6 }, settings.HardwareSettings.UserSessionIDs);
            }
        }

        [Fact]
        public void PresentationSetupShowsTheReceiverAndAppliesTheChosenSettings()
        {
            string qpl = ParticipantListFile();
            var settings = new PresentationSettings();
            settings.SessionSettings.ParticipantListType = ParticipantListType.ParticipantList;
            settings.SessionSettings.ParticipantListFile = qpl;
            try
            {
                using (var dlg = new PresentationSetup())
                {
                    List<Form> modals = CloseModals(() =>
                    {
                        dlg.PresentationSettings = settings;
                        dlg.Show();
                        Assert.Equal(1, Field<ListView>(dlg, "listViewHosts").Items.Count);
                        Assert.Equal(1, dlg.GetSelectedHosts().Count);
                        // The third timer choice is the global timer; text that is not a number
                        // is replaced by 10 seconds when the box is left.
                        Field<ComboBox>(dlg, "comboBoxTimer").SelectedIndex = 2;
                        Control timer = Field<Control>(dlg, "textBoxGlobalTimer");
                        timer.Text = "ten";
                        Call(dlg, "textBoxGlobalTimer_Validating", timer, new System.ComponentModel.CancelEventArgs());
                        Call(dlg, "buttonOK_Click", null, EventArgs.Empty);
                    });
                    Assert.Empty(modals);
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    Assert.Equal(ParticipantListType.ParticipantList, settings.SessionSettings.ParticipantListType);
                    Assert.Equal(qpl, settings.SessionSettings.ParticipantListFile);
                    Assert.Equal(TimerAction.GlobalTimer, settings.SessionSettings.TimerSettings);
                    Assert.Equal(10, settings.SessionSettings.GlobalTimer);
                    Assert.Single(settings.HardwareSettings.Hosts);
                }
            }
            finally
            {
                File.Delete(qpl);
            }
        }

        [Fact]
        public void PresentationSetupFormRefusesAClassSizeThatIsNoNumberOrOver16000()
        {
            foreach (string size in new[] { "", "20000" })
            {
                var settings = new PresentationSettings();
                using (var dlg = new PresentationSetupForm())
                {
                    List<Form> modals = CloseModals(() =>
                    {
                        dlg.PresentationSettings = settings;
                        dlg.Show();
                        Field<Control>(dlg, "radTextBoxAnon").Text = size;
                        Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                    });
                    // The message is shown, the dialog stays open and the size is not saved.
                    Assert.Single(modals);
                    Assert.Equal(DialogResult.None, dlg.DialogResult);
                    Assert.Equal(0, settings.SessionSettings.AnonymousClassSize);
                }
            }
        }

        [Fact]
        public void PresentationSetupRefusesAClassSizeThatIsNoNumberOrOver16000()
        {
            foreach (string size in new[] { "", "20000" })
            {
                var settings = new PresentationSettings();
                using (var dlg = new PresentationSetup())
                {
                    List<Form> modals = CloseModals(() =>
                    {
                        dlg.PresentationSettings = settings;
                        dlg.Show();
                        Field<Control>(dlg, "textBoxAnonSize").Text = size;
                        Call(dlg, "buttonOK_Click", null, EventArgs.Empty);
                    });
                    Assert.Single(modals);
                    Assert.Equal(DialogResult.None, dlg.DialogResult);
                    Assert.Equal(0, settings.SessionSettings.AnonymousClassSize);
                }
            }
        }

        [Fact]
        public void PresentationSetupExportChecksTheTimerAndTheClassSizeFirst()
        {
            using (var dlg = new PresentationSetup())
            {
                Control timer = Field<Control>(dlg, "textBoxGlobalTimer");
                List<Form> modals = CloseModals(() =>
                {
                    dlg.Show();
                    timer.Text = "ten";
                    Field<Control>(dlg, "textBoxAnonSize").Text = "";
                    Call(dlg, "buttonSave_Click", null, EventArgs.Empty);
                });
                // The timer falls back to 10 as on leaving the box, and the class size message
                // comes instead of the file dialog.
                Assert.Equal("10", timer.Text);
                Assert.Equal(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Error], Assert.Single(modals).Text);
            }
        }

        [Fact]
        public void PresentationSetupExportAsksForTheAutoSaveFolderFirst()
        {
            var settings = new PresentationSettings();
            settings.SessionSettings.ResultsType = ResultsFileType.AutoName;
            settings.SessionSettings.ResultsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "r.QRX");
            using (var dlg = new PresentationSetup())
            {
                List<Form> modals = CloseModals(() =>
                {
                    dlg.PresentationSettings = settings;
                    dlg.Show();
                    Call(dlg, "buttonSave_Click", null, EventArgs.Empty);
                });
                // The folder is gone, so auto save has no path: the message comes instead of the
                // file dialog.
                Assert.Equal(Lorvator.Languages.ReadCsv.SharedLocalizer[Lorvator.Languages.Strings.Error.Error], Assert.Single(modals).Text);
            }
        }

        [Fact]
        public void PresentationSetupFormStaysOpenWhenTheOnlineClassDoesNotDownload()
        {
            // Nobody is signed in online, so the download of the class's participants fails.
            var settings = new PresentationSettings();
            using (var dlg = new PresentationSetupForm())
            {
                List<Form> modals = CloseModals(() =>
                {
                    dlg.PresentationSettings = settings;
                    dlg.Show();
                    Field<RadRadioButton>(dlg, "radRadioButtonParticipantsLorvatorConnect").ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
                    Field<Control>(dlg, "radComboBoxLorvatorConnect").Tag = new Lorvator.Global.QPLFile { ClassName = "Online", OnlineClassID = Guid.NewGuid(), OnlineEnabled = true };
                    Call(dlg, "radButtonOK_Click", null, EventArgs.Empty);
                });
                Assert.Single(modals);
                Assert.Equal(DialogResult.None, dlg.DialogResult);
                Assert.Null(settings.SessionSettings.ParticipantList);
            }
            using (var setup = new PresentationSetup())
                Assert.Null(setup.CreateParticipantListOnline(Guid.NewGuid(), "Online"));
            using (var setup2 = new PresentationSetup2())
                Assert.Null(setup2.CreateParticipantListOnline(Guid.NewGuid(), "Online"));
        }

        [Fact]
        public void EverySetupFormIgnoresASessionIDThatIsNoNumber()
        {
            using (var dlg = new PresentationSetup())
            {
                CloseModals(() =>
                {
                    dlg.PresentationSettings = new PresentationSettings();
                    dlg.Show();
                    Field<ListView>(dlg, "listViewHosts").Items[0].SubItems[2].Text = "x";
                    Call(dlg, "buttonOK_Click", null, EventArgs.Empty);
                });
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Empty(dlg.PresentationSettings.HardwareSettings.UserSessionIDs);
            }
            foreach (Form form in new Form[] { new PresentationSetupForm(), new PresentationSetup2() })
                using (form)
                {
                    var dlg = (IPresentationSetupForm)form;
                    CloseModals(() =>
                    {
                        dlg.PresentationSettings = new PresentationSettings();
                        form.Show();
                        Field<RadGridView>(form, "radGridViewHosts").Rows[0].Cells[3].Value = "x";
                        Call(form, "radButtonOK_Click", null, EventArgs.Empty);
                    });
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Empty(dlg.PresentationSettings.HardwareSettings.UserSessionIDs);
                }
        }
    }
}
