using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;
using Interact.WebServices;
using Lorvator.Data;
using Lorvator.Global;
using Lorvator.Utility;
using Tests.WebServices;
using Xunit;
using Helpers = Interact.WebServices.Helpers;

namespace Tests.LorvatorGlobal
{
    public class GlobalTests
    {
        public GlobalTests()
        {
            // Folders of each test's own instead of the user's.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            foreach (string field in new[] { "m_remotesFolder", "m_defaultResultsFolder", "m_resultsManagerFolder", "m_licenseManagerFolder" })
                typeof(Lorvator.IO.IO).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Directory.CreateDirectory(Path.Combine(folder, field)).FullName);
            File.WriteAllText(Path.Combine(Lorvator.IO.IO.LicenseManagerFolder, "products.xml"), "<LorvatorProducts Version=\"1\" />");
        }

        static ParticipantList Class(string name, Guid classID)
        {
            ParticipantList list = new ParticipantList();
            list.ClassName = name;
            list.ClassID = classID.ToString();
            list.CreateParticipant(7, 1, "Sam", "Lee");
            return list;
        }

        [Fact]
        public void SavedParticipantListIsListedAndReadsBack()
        {
            Guid id = Guid.NewGuid();
            Class("Period 3", id).Save(Path.Combine(Lorvator.IO.IO.RemotesFolder, "Period3.qpl"));

            QPLFile file = Assert.Single(QPLFileManager.Instance.GetFiles());
            Assert.Equal(id, file.ID);
            Assert.Equal("Period3", file.ToString());
            Assert.False(file.OnlineEnabled);
            Assert.Equal("Sam", Assert.Single(new ParticipantList(file.FilePath).Participants).FirstName);
        }

        [Fact]
        public void ResultsFileIsListedWithItsDateUnderOneIDAndFoundForItsClass()
        {
            Guid id = Guid.NewGuid();
            string path = Path.Combine(Lorvator.IO.IO.DefaultResultsFolder, "Quiz_Period3_1213_1005.QRX");
            Class("Period 3", id).Save(path);

            ResultsFileManager manager = new ResultsFileManager(false);
            ResultsFile file = Assert.Single(manager.GetFiles());
            Assert.Equal(File.GetLastWriteTime(path), file.LastModifiedDate);
            Assert.Equal(file.ID, Assert.Single(new ResultsFileManager(false).GetFiles()).ID);
            Assert.Equal(file.ID, Assert.Single(manager.GetResultsFilesForQPL(id, Guid.Empty)).ID);
            Assert.Empty(manager.GetResultsFilesForQPL(Guid.NewGuid(), Guid.Empty));
            Assert.Equal("Period 3", new ParticipantList(file.FilePath).ClassName);
        }

        [Fact]
        public void WithoutPremiumLicencesBasicModeIsSet()
        {
            GlobalDataManager.BasicMode = false;
            GlobalDataManager.PremiumModeB = true;
            Lorvator.Global.LicenseManager.ValidatePremiumModes(false);
            Assert.True(GlobalDataManager.BasicMode);
            Assert.False(GlobalDataManager.PremiumModeB);
        }

        [Fact]
        public void MonitorRecordsTheStatusTheServiceGivesForUploadedFiles()
        {
            foreach (string name in new[] { "a.QRX", "b.QRX" })
                Class(name, Guid.NewGuid()).Save(Path.Combine(Lorvator.IO.IO.DefaultResultsFolder, name));
            ResultsFileManager manager = new ResultsFileManager(false);
            List<ResultsFile> files = manager.GetFiles();
            Guid done = Guid.NewGuid(), refused = Guid.NewGuid();
            files.Find(f => f.ToString() == "a").ResultSubmissionID = done;
            files.Find(f => f.ToString() == "b").ResultSubmissionID = refused;
            using (FileStream stream = File.Create(Path.Combine(Lorvator.IO.IO.ResultsManagerFolder, "ResultsFiles.xml")))
                new XmlSerializer(typeof(List<ResultsFile>)).Serialize(stream, files);

            using (APOWSStandIn apows = new APOWSStandIn(OnlineSettings.ApoPort))
            {
                new WebClient().UploadString(apows.Url.Replace("apows.asmx", "feed"), "<Feed><Result ID='" + done + "' Status='Successful' />" +
                    "<Result ID='" + refused + "' Status='Invalid' Errors='E12,B7' /></Feed>");
                Helpers.AuthenticateUser("ann", "pw1", null);
                ResultsSubmissionMonitor monitor = new ResultsSubmissionMonitor(manager);
                monitor.StartMonitor();
                typeof(ResultsSubmissionMonitor).GetMethod("TimerFire", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, new object[] { null });
                Helpers.DisconnectOnlineUser();
            }

            Assert.Empty(manager.GetPendingOnlineSubmissions());
            files = manager.GetFiles();
            Assert.True(files.Find(f => f.ToString() == "a").IsUploaded);
            ResultsFile b = files.Find(f => f.ToString() == "b");
            Assert.True(b.InvalidFile && !b.IsUploaded);
            Assert.Equal("Status Code: E12", b.ErrorCode);
            Assert.Equal("B7", b.ErrorText);
        }
    }
}
