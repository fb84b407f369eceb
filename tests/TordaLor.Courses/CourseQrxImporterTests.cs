using System.Linq;
using System.Xml.Linq;
using TordaLor.Courses;
using Xunit;

namespace Tests.TordaLorCourses
{
    public class CourseQrxImporterTests
    {
        private static XDocument Qrx(string points) => XDocument.Parse(
            "<Results><QuestionList ActivityID='6f1c2b1e-4b7a-4c1e-9a63-1d2f3a4b5c6d' ActivityName='Quiz'>" +
            "<Question ID='q1' Type='Information' />" +
            "<Question ID='q2' Type='TrueFalse' Points='" + points + "'><Answer>t</Answer><AnswerSlides><Slide /></AnswerSlides></Question>" +
            "<Question ID='q3' Type='MultipleMark3'><Answer>A, C</Answer></Question>" +
            "</QuestionList></Results>");

        [Fact]
        public void ConvertsQuestionsToContentXml()
        {
            var content = CourseQrxImporterBLLServices.GenerateContentXmlFromQRX(Qrx("1"));
            var questions = content.Root.Elements("Question").ToList();
            Assert.Equal("Quiz", (string)content.Root.Element("Name"));
            Assert.Null(questions[0].Attribute("QuestionID"));
            Assert.Equal("TrueOrFalse", (string)questions[1].Attribute("OriginalType"));
            Assert.Equal("TRUE", (string)questions[1].Attribute("CorrectAnswer"));
            Assert.Equal("1", (string)questions[1].Attribute("QuestionID"));
            Assert.Equal(new[] { "Question", "Answer" }, questions[1].Elements("Slide").Select(s => (string)s.Attribute("OriginalType")));
            Assert.Equal("AC", (string)questions[2].Attribute("CorrectAnswer"));
        }

        [Fact]
        public void HashIgnoresSlideIdsButNotContent()
        {
            string hash = CourseQrxImporterBLLServices.GetContentXmlHashFromFromQRX(Qrx("1"));
            Assert.Equal(32, hash.Length);
            Assert.Equal(hash, CourseQrxImporterBLLServices.GetContentXmlHashFromFromQRX(Qrx("5")));
            var other = Qrx("1");
            other.Descendants("Answer").First().Value = "f";
            Assert.NotEqual(hash, CourseQrxImporterBLLServices.GetContentXmlHashFromFromQRX(other));
        }
    }
}
