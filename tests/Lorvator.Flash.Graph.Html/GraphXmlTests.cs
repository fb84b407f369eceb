using System.Collections;
using System.IO;
using System.Xml;
using Lorvator.Flash.ExternalInterface;
using Lorvator.Flash.Graph.Html;
using Xunit;

namespace Tests.FlashGraphHtml
{
    public class GraphXmlTests
    {
        static TotalPoints Remote(int id, string selected, int points)
        {
            return new TotalPoints { RemoteID = id, ParticipantID = "p" + id, Name = "n" + id, Selected = selected, ResponseTime = 2, Points_Current = points, Points_Total = points };
        }

        [Fact]
        public void ChartXmlAndJsonCountAnswersAndReadBack()
        {
            GraphXml graphXml = new GraphXml();
            FlashQuestion question = new FlashQuestion { QuestionNumber = 1, SlideNumber = 1, InputNumber = 1, Name = "Q", QuestionType = "MultipleChoice", QuestionTypeMode = "", AnswerType = "ABC", CorrectAnswer = "B", ToggleAnswer = "False", TotalRemotes = 3 };
            XmlDocument doc = graphXml.CreateXml(question);
            doc = graphXml.AppendXml_Remotes(doc, new ArrayList { Remote(1, "B", 10), Remote(2, "B", 10), Remote(3, "A", 0) });

            Assert.Equal(3, doc.SelectNodes("/lorvator/flashchart[@version='2.8']/Remotes/Remote").Count);
            string json = graphXml.GetchartDataJSONStringFromChartXML(doc);
            Assert.StartsWith("{\"data\":[{\"label\":\"A\",\"value\":1,", json);
            Assert.Contains("{\"label\":\"B\",\"value\":2,", json);
            Assert.Contains("{\"label\":\"C\",\"value\":0,", json);
            Assert.Contains("\"yAxisMaxValue\": 3", json);

            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            doc.Save(file);
            try
            {
                FlashGraphsAnswer answer = graphXml.ReadXml(2, file);
                Assert.Equal("B", answer.Responsed);
                Assert.Equal("10", answer.Points_Total);
                Assert.Equal("", graphXml.ReadXml(9, file).Responsed);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ChartJsonEscapesAQuoteInATextAnswer()
        {
            GraphXml graphXml = new GraphXml();
            FlashQuestion question = new FlashQuestion { QuestionNumber = 1, SlideNumber = 1, InputNumber = 1, Name = "Q", QuestionType = "TextInput", QuestionTypeMode = "", AnswerType = "", CorrectAnswer = "", ToggleAnswer = "False", TotalRemotes = 1 };
            XmlDocument doc = graphXml.AppendXml_Remotes(graphXml.CreateXml(question), new ArrayList { Remote(1, "\"hi\"", 0) });
            Assert.Contains("{\"label\":\"\\\"hi\\\"\",\"value\":1,", graphXml.GetchartDataJSONStringFromChartXML(doc));
        }
    }
}
