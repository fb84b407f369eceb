using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Lorvator.Utility;
using Xunit;

namespace Tests.LorvatorUtility
{
    public class UtilityTests
    {
        static string TempPath(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        [Fact]
        public void ConnectSettingsMigratesOldFileAndReadsItBack()
        {
            string path = TempPath(".xml");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><ConnectSettings><Version>1.2</Version><State />" +
                "<MediaSearchURL>http://services.vendor.example/migration/media/v1_1/contentsearch.asmx</MediaSearchURL>" +
                "<QVRURL>http://services.portal.example/ZalveDex/v1_0/qvr.svc</QVRURL>" +
                "<CollaborationWebServerPort>9090</CollaborationWebServerPort></ConnectSettings>");
            string oldState = GlobalDataManager.SelectedState;
            GlobalDataManager.SelectedState = "Ohio";
            try
            {
                ConnectSettings.FromFile(path);
                ConnectSettings s = ConnectSettings.FromFile(path);
                Assert.Equal("2.0", s.Version);
                Assert.Equal("Ohio", s.State);
                Assert.Equal("http://services.portal.example/ZalveDex/V1_0/ZalveDexContent.svc", s.MediaSearchURL);
                Assert.Equal("http://services.portal.example/QVR/v1_0/qvr.svc", s.QVRURL);
                Assert.Equal(9090, s.CollaborationWebServerPort);
            }
            finally
            {
                GlobalDataManager.SelectedState = oldState;
                File.Delete(path);
            }
        }

        [Fact]
        public void QAPIsBuiltFromExportWithInfoAndAlbumCover()
        {
            string export = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string activity = Path.Combine(export, "Activities", "A1");
            Directory.CreateDirectory(Path.Combine(activity, "Thumbnails"));
            File.WriteAllText(Path.Combine(export, "Activities", "Activity Directory.xml"),
                "<ActivityDirectory><Activity ID=\"A1\" Name=\"Quiz.iml\" /></ActivityDirectory>");
            File.WriteAllText(Path.Combine(activity, "Quiz.iml"),
                "<Activity><Questions><Question><Slides><Slide><ThumbnailID>T1</ThumbnailID></Slide></Slides></Question></Questions></Activity>");
            using (Bitmap thumb = new Bitmap(80, 60))
                thumb.Save(Path.Combine(activity, "Thumbnails", "T1.png"), ImageFormat.Png);
            string zip = TempPath(".zip"), qap = TempPath(".QAP");
            new FastZip().CreateZip(zip, export, true, null);

            Assert.True(QAPHelpers.CreateQAPFromExport(new QAPParameters
            {
                OriginalExportFile = zip,
                OutputFilename = qap,
                QAPInfoName = "Fractions & Decimals"
            }));

            using (ZipFile zf = new ZipFile(qap))
            {
                Assert.NotNull(zf.GetEntry("Album Cover.png"));
                XmlDocument info = new XmlDocument();
                info.Load(zf.GetInputStream(zf.GetEntry("QAPInfo.xml")));
                Assert.Equal("Fractions & Decimals", info.SelectSingleNode("/QAPInfo/Name").InnerText);
            }
            Directory.Delete(export, true);
            File.Delete(zip);
            File.Delete(qap);
        }

        [Fact]
        public void AnswerKeyIsConvertedToOnlineSchema()
        {
            string key = TempPath(".xml"), online = TempPath(".xml");
            File.WriteAllText(key, "<ClassDataSet Date='1/2/2020' OnlineClassID='C1' OnlineTeacherID='T1'>" +
                "<QuestionList ActivityID='{0A1B2C3D-0000-0000-0000-000000000001}' ActivityName='Quiz'>" +
                "<Question ID='1' SlideNumber='3' Points='2' Type='TrueOrFalse'><Answer>TRUE</Answer></Question>" +
                "<Question ID='2' SlideNumber='4' Points='3' Type='MultipleMark3'><Answer>A, B</Answer></Question>" +
                "</QuestionList><Participant><Questions><Question ID='2'><Answer>A, C</Answer></Question></Questions></Participant>" +
                "</ClassDataSet>");

            AnswerKeySchema2OnlineSchema.ConvertXML(key, online);

            XmlDocument doc = new XmlDocument();
            doc.Load(online);
            Assert.Equal("0A1B2C3D-0000-0000-0000-000000000001", doc.DocumentElement.GetAttribute("ActivityID"));
            Assert.Equal("5", doc.SelectSingleNode("//ActivityInfo/TotalPoints").InnerText);
            Assert.Equal("T", doc.SelectSingleNode("//QuestionList/Question[@ID='3']/Answer").InnerText);
            XmlElement answered = (XmlElement)doc.SelectSingleNode("//Participants/Participant/Questions");
            Assert.Equal("false", answered.GetAttribute("Completed"));
            Assert.Equal("AC", answered.SelectSingleNode("Question[@ID='4']/Answer").InnerText);
            File.Delete(key);
            File.Delete(online);
        }

        [Fact]
        public void AnswerKeyActivityNameWithAmpersandIsKept()
        {
            string key = TempPath(".xml"), online = TempPath(".xml");
            File.WriteAllText(key, "<ClassDataSet Date='1/2/2020' OnlineClassID='C1' OnlineTeacherID='T1'>" +
                "<QuestionList ActivityName='Fractions &amp; Decimals'><Question ID='1' SlideNumber='1' Points='1' Type='TrueOrFalse'>" +
                "<Answer>T</Answer></Question></QuestionList></ClassDataSet>");

            AnswerKeySchema2OnlineSchema.ConvertXML(key, online);

            XmlDocument doc = new XmlDocument();
            doc.Load(online);
            Assert.Equal("Fractions & Decimals", doc.SelectSingleNode("//ActivityInfo/Name").InnerText);
            File.Delete(key);
            File.Delete(online);
        }

        [Fact]
        public void StatesAreLookedUpByNameAndGuidsChecked()
        {
            Assert.Contains("New York", Helpers.States);
            Assert.Equal("NY", Helpers.GetStatesAbbreviation("NEW YORK"));
            Assert.Equal(string.Empty, Helpers.GetStatesAbbreviation("Atlantis"));
            Assert.True(Helpers.IsValidGuid("0a1b2c3d-0000-0000-0000-000000000001"));
            Assert.False(Helpers.IsValidGuid("0a1b2c3d-0000"));
        }

        [Fact]
        public void FilenameWithReservedCharacterIsRejected()
        {
            Assert.True(Filenames.HasInvalidChars("What's new?"));
            Assert.False(Filenames.HasInvalidChars("Quiz 1"));
            Assert.False(Filenames.HasInvalidPathChars(@"C:\Quizzes\Quiz 1.qwt"));
            Assert.True(Filenames.HasInvalidPathChars(@"C:\Quizzes\Quiz*.qwt"));
        }
    }
}
