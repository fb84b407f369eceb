using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Lorvator.Data;
using Lorvator.Shared;
using Xunit;
using AnswerStatus = Lorvator.Data.Answers.AnswerStatus;

namespace Tests.LorvatorData
{
    public class DataTests
    {
        static Question Load(int id, string type, string answer)
        {
            return Question.FromXElement(XElement.Parse(string.Format(
                "<Question ID='{0}' SlideNumber='{0}' InputNumber='{0}' Points='5' Type='{1}' Repose='false'><Answer>{2}</Answer></Question>",
                id, type, answer)));
        }

        static string TempPath(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        [Theory]
        [InlineData("MultipleChoiceFourAnswer", "B", "b", "C")]
        [InlineData("NumericEntry", "3/4", "0.75", "4/3")]
        [InlineData("Sequence4", "BADC", "2143", "ABCD")]
        public void QuestionFromXmlScoresRightWrongAndEmptyAnswers(string type, string key, string right, string wrong)
        {
            Question q = Load(1, type, key);
            int points;
            Assert.Equal(AnswerStatus.Correct, q.CheckAnswer(right, out points));
            Assert.Equal(5, points);
            Assert.Equal(AnswerStatus.Incorrect, q.CheckAnswer(wrong, out points));
            Assert.Equal(0, points);
            Assert.Equal(AnswerStatus.Incorrect, q.CheckAnswer(string.Empty, out points));
        }

        [Fact]
        public void TextReplyIgnoringEndingSMatchesALaterAnswer()
        {
            Lorvator.Data.Answers.AdvancedAnswer key = new Lorvator.Data.Answers.AdvancedAnswer { AnswerType = Lorvator.Data.Answers.AnswerType.Text, IgnoreEndingS = true };
            key.Answers.Add(new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.Text) { Text = "dog", Points = 5 });
            key.Answers.Add(new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.Text) { Text = "glass", Points = 5 });
            int points;
            Assert.Equal(AnswerStatus.Correct, key.CheckAnswer("glass", out points));
            Assert.Equal(5, points);
        }

        [Fact]
        public void EquationReplyWithACharacterReferenceAndALessThanSignIsGraded()
        {
            Lorvator.Data.Answers.MathAnswer key = new Lorvator.Data.Answers.MathAnswer();
            key.Answers.Add(new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.Equation) { Text = "1<2\u22643", Points = 5 });
            int points;
            Assert.Equal(AnswerStatus.Correct, key.CheckAnswer("1<2&#x2264;3", out points));
        }

        [Fact]
        public void QuestionAddedToAnEmptyShuffledPresentationBecomesItsFirst()
        {
            BasePresentation p = new BasePresentation();
            p.RandomizeQuestions();
            p.AddQuestion(Load(1, "NumericEntry", "1"));
            Assert.Equal(1, p.CurrentQuestion.QuestionID);
        }

        [Fact]
        public void BasePresentationStepsNextAndPreviousWithinItsQuestions()
        {
            BasePresentation p = new BasePresentation(new List<Question> { Load(1, "NumericEntry", "1"), Load(2, "NumericEntry", "2") });
            p.Next();
            p.Next();
            Assert.Equal(2, p.CurrentQuestion.QuestionID);
            p.Previous();
            p.Previous();
            Assert.Equal(1, p.CurrentQuestion.QuestionID);
        }

        [Fact]
        public void SessionLogsKeypadsInRecordsAnswersAndScores()
        {
            ParticipantList list = new ParticipantList();
            list.CreateParticipant(7, 1, "Ann", "Lee");
            short remote = 0;
            Assert.Equal(LoginResult.NotFound, list.Login(100, "8", ref remote));
            Assert.Equal(LoginResult.Roaming, list.Login(100, "7", ref remote));
            Assert.Equal(1, remote);
            Assert.Equal(LoginResult.Exists, list.Login(200, "7", ref remote));
            Assert.Equal(-1, list.LoginRemote(300, false, 0));
            Assert.Equal(2, list.LoginRemote(300, true, 0));
            Assert.Equal(2, list.CurrentParticipants);

            BasePresentation p = new BasePresentation(new List<Question> { Load(1, "MultipleChoiceFourAnswer", "B"), Load(2, "MultipleChoiceFourAnswer", "C") });
            list.RecordAnswer(1, 1, "B", false);
            list.RecordAnswer(1, 1, "A", false);
            list.RecordAnswer(2, 1, "A", true);
            Assert.Equal("50", list.GetScore(p, 1));
            ParticipantAnswer last = list.GetLastAnswer(1, p);
            Assert.Equal(2, last.ID);
            Assert.Equal(Feedback.Reject, last.Feedback);
            Assert.Equal(Feedback.Confirm, list.GetParticipantAnswer(1, 0, p).Feedback);
        }

        [Fact]
        public void ParticipantListSurvivesItsFile()
        {
            ParticipantList list = new ParticipantList();
            list.ClassName = "Room 4";
            list.SetProperty("OnlineTeacherID", "T9");
            list.ActivityID = Guid.NewGuid();
            list.Questions.Add(Load(1, "MultipleChoiceFourAnswer", "B"));
            Participant ann = list.CreateParticipant(7, 3, "Ann", "Lee");
            ann.SetProperty("OnlineID", "42");
            Group g = new Group("Red", 1);
            g.Participants.Add(ann);
            list.Groups.Add(g);
            list.SeatingLayout["7"] = new Point(2, 5);
            list.Zip = "UEs=";
            list.RecordAnswer(1, 3, "a<b", true);
            string path = TempPath(".qpl");
            try
            {
                list.Save(path);
                Assert.Equal("42", XDocument.Load(path).Root.Element("Participant").Element("Property").Attribute("Value").Value);
                ParticipantList read = new ParticipantList(path);
                Assert.Equal("Room 4", read.ClassName);
                Assert.Equal("T9", read.GetProperty("OnlineTeacherID"));
                Assert.Equal(list.ActivityID, read.ActivityID);
                Assert.Equal("B", read.Questions.Single().Answer);
                Participant p = read.FindParticipantByOnlineID("42");
                Assert.Equal("Ann Lee", p.Name);
                Assert.Equal("a<b", p.GetAnswer(1).Text);
                Assert.Same(p, read.Groups.Single().Participants.Single());
                Assert.Equal(new Point(2, 5), read.SeatingLayout["7"]);
                Assert.Equal("UEs=", read.Zip);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ResultsFileConvertsToTheOnlineSchema()
        {
            ParticipantList list = new ParticipantList();
            list.OnlineClassID = "C1";
            list.SetProperty("OnlineTeacherID", "T1");
            list.CreateParticipant(7, 1, "Ann", "Lee");
            list.RecordAnswer(1, 1, "B", true);
            BasePresentation p = new BasePresentation(new List<Question> { Load(1, "MultipleChoiceFourAnswer", "B") });
            string qrx = TempPath(".QRX"), online = TempPath(".xml");
            try
            {
                list.SaveResults(p, null, true, true).Save(qrx);
                Lorvator.Utility.AnswerKeySchema2OnlineSchema.ConvertXML(qrx, online);
                XElement root = XDocument.Load(online).Root;
                Assert.Equal("C1", root.Attribute("ClassID").Value);
                Assert.Equal("T1", root.Attribute("TeacherID").Value);
                XElement answers = root.Element("Participants").Element("Participant").Element("Questions");
                Assert.Equal("true", answers.Attribute("Completed").Value);
                Assert.Equal("B", answers.Element("Question").Element("Answer").Value);
            }
            finally
            {
                File.Delete(qrx);
                File.Delete(online);
            }
        }

        [Fact]
        public void PresentationSettingsSurviveItsFileAndTheServiceContract()
        {
            PresentationSettings s = new PresentationSettings();
            s.SessionSettings.PresentationType = PresentationType.MultipleSelfPaced;
            s.SessionSettings.TimerSettings = TimerAction.GlobalTimer;
            s.SessionSettings.GlobalTimer = 30;
            s.SessionSettings.ParticipantList = new ParticipantList(2);
            s.HardwareSettings.UserSessionIDs.Add(12);
            s.HardwareSettings.Hosts.Add(new HostSettings { Host = "Lorvator HID Host", Active = false });
            s.AdvancedSettings.AllowPreviousSlide = true;
            string path = TempPath(".Config");
            try
            {
                s.Save(path);
                PresentationSettings read = PresentationSettings.FromFile(path);
                Assert.True(read.IsSelfPaced());
                Assert.Equal(30, read.SessionSettings.GlobalTimer);
                Assert.Equal(TimerAction.GlobalTimer, read.SessionSettings.TimerSettings);
                Assert.Equal(12, read.HardwareSettings.UserSessionIDs.Single());
                // The stored host is found again by detection (the stand-in receiver) and keeps its state.
                HostSettings host = read.HardwareSettings.Hosts.Single();
                Assert.False(host.Active);
                Assert.NotNull(host.HostInterface);
                Assert.True(read.AdvancedSettings.AllowPreviousSlide);
                Assert.Null(read.SessionSettings.ParticipantList);
            }
            finally
            {
                File.Delete(path);
            }

            DataContractSerializer dcs = new DataContractSerializer(typeof(PresentationSettings));
            MemoryStream ms = new MemoryStream();
            dcs.WriteObject(ms, s);
            ms.Position = 0;
            PresentationSettings sent = (PresentationSettings)dcs.ReadObject(ms);
            Assert.Equal(PresentationType.MultipleSelfPaced, sent.SessionSettings.PresentationType);
            Assert.True(sent.SessionSettings.ParticipantList.IsAnonymous);
            Assert.Equal(2, sent.SessionSettings.ParticipantList.Participants.Count);
        }

        [Fact]
        public void ZipElementPacksAndUnpacksAFolder()
        {
            string folder = TempPath("");
            string output = TempPath("");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.xml"), "<a/>");
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "bee");
            Directory.CreateDirectory(output);
            try
            {
                string zip = new ZipElement().CreateZip(folder);
                XmlDocument doc = new XmlDocument();
                XmlElement node = doc.CreateElement("Zip");
                node.InnerText = zip;
                new ZipElement(node).Extract(output);
                Assert.Equal("<a/>", File.ReadAllText(Path.Combine(output, "a.xml")));
                Assert.Equal("bee", File.ReadAllText(Path.Combine(output, "sub", "b.txt")));
            }
            finally
            {
                Directory.Delete(folder, true);
                Directory.Delete(output, true);
            }
        }

        [Fact]
        public void QuandaryTopicsLoadFromATopicsFile()
        {
            string topics = "<QuandaryGameSetting><GameOptions><skipWelcome>true</skipWelcome></GameOptions><QuandaryTopicsStore><quandary>" +
                string.Concat(Enumerable.Range(1, 6).Select(i => string.Format("<topic number='{0}' description='T{0}' question='{0}' />", i))) +
                "</quandary></QuandaryTopicsStore></QuandaryGameSetting>";
            string folder = TempPath("");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "topics.xml");
            File.WriteAllText(path, topics);
            try
            {
                QuandaryTopicsManager manager = new QuandaryTopicsManager();
                manager.ReadXml(File.ReadAllText(path));
                Assert.True(manager.GameOptions.SkipWelcome);
                Assert.Equal(new[] { "T1", "T2", "T3", "T4", "T5" }, manager.QuandaryTopicsStore.quandaryTopicsList.Select(t => t.Description));

                QuandaryTopicsManager again = new QuandaryTopicsManager();
                again.ReadXml(manager.WriteXml().OuterXml);
                Assert.Equal(5, again.QuandaryTopicsStore.quandaryTopicsList.Count);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
