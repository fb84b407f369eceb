using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Lorvator.Data;
using Lorvator.Flash.ExternalInterface;
using Xunit;

namespace Tests.FlashExternalInterface
{
    public class FlashGamesTests
    {
        [Fact]
        public void SetupGameCarriesPlayersOptionsAndTexts()
        {
            Hashtable players = new Hashtable();
            players.Add(7, new FlashParticipants { RemoteID = 7, ParticipantID = 12, Name = "Ann", Group = "2" });
            XmlDocument doc = new FlashGames().CreateSetupGameXml(FlashPlayMode.eQuandaryGame, "Class A", "Quiz", 5, players, null, null);

            XmlElement ev = (XmlElement)doc.SelectSingleNode("/lorvator/flashplayer[@version='2.0']/event[@name='SetupGame']");
            Assert.Equal("eQuandaryGame", ev.SelectSingleNode("playmode").InnerText);
            Assert.Equal("1", ev.SelectSingleNode("option/scoringOption").InnerText);
            Assert.Equal("3", ev.SelectSingleNode("option/gameMode").InnerText);
            Assert.Equal("5", ev.SelectSingleNode("class/activity/@numquestions").Value);
            XmlElement player = (XmlElement)ev.SelectSingleNode("class/players[@numplayers='1']/player");
            Assert.Equal("7", player.GetAttribute("remotenumber"));
            Assert.Equal("12", player.GetAttribute("particpantid"));
            Assert.Equal("2", player.GetAttribute("group"));
            Assert.Equal(77, ev.SelectNodes("Languages/Language").Count);
            // Each ID goes with its own text.
            Assert.Equal("Question", ev.SelectSingleNode("Languages/Language[@ID='199']/@Desc").Value);
            Assert.Equal("Game Draw", ev.SelectSingleNode("Languages/Language[@ID='492']/@Desc").Value);
        }

        [Fact]
        public void RespondToCurrentQuestionCarriesEachPlayersPoints()
        {
            List<ParticipantGamePoints> points = new List<ParticipantGamePoints>
            {
                new ParticipantGamePoints { RemoteID = 3, ParticipantID = null, IsCorrectAnswer = true, Points_Current = 10, Points_Total = 30, GamePoints_Current = 10, GamePoints_Total = 20, ResponseTime = 4 }
            };
            XmlDocument doc = new FlashGames().CreateRespondToCurrentQuestionXml(2, points, "");

            XmlNode ev = doc.SelectSingleNode("//event[@name='RespondToCurrentQuestion']");
            Assert.Equal("2", ev.SelectSingleNode("questionNumber").InnerText);
            XmlElement player = (XmlElement)ev.SelectSingleNode("players/player");
            Assert.Equal("", player.GetAttribute("particpantid"));
            Assert.Equal("True", player.GetAttribute("correctanswer"));
            Assert.Equal("30", player.GetAttribute("points_total"));
            Assert.Equal("20", player.GetAttribute("gamepoints_total"));
        }

        [Fact]
        public void GetGamesListsSwfNamesOrNull()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Null(new FlashGames().GetGames(dir));
                File.WriteAllText(Path.Combine(dir, "Quandary.swf"), "");
                File.WriteAllText(Path.Combine(dir, "Quandary.html"), "");
                Assert.Equal(new object[] { "Quandary" }, new FlashGames().GetGames(dir).ToArray());
                Assert.Null(new FlashGames().GetGames(Path.Combine(dir, "missing")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
