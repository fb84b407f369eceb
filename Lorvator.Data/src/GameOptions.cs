using System;
using System.Xml;

namespace Lorvator.Data
{
    public class GameOptions
    {
        public const int CURRENT_VERSION = 1; //current options version number
        public bool SkipWelcome;
        public bool SkipOptionScreen;
        public int ScoringOption;
        public int QuestionsPerGame;
        public bool LoopGame;
        public int TimeBetweenGames;
        public bool SkipWelcomeMovie;
        public int GameMode;
        public int NumTeams;
        public bool UseTeamsFromParticipantList = true;

        /// <summary>
        /// The version. The version of the options are serialized to determine to how to
        /// interpret the options. It should be set to the most recent option version number when the
        /// options instance is created, rather than overwritten from the options file.
        /// </summary>
        public int version = CURRENT_VERSION;

        /// <summary>
        /// Writes into an element the caller has already opened. skipWelcome goes outside the
        /// option element and everything else goes inside it, so anything reading the file has to
        /// look in both places.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            // bool.ToString writes "True" or "False".
            writer.WriteElementString("skipWelcome", SkipWelcome.ToString());

            writer.WriteStartElement("option");
            // Always records CURRENT_VERSION, not the version field, so a saved file is always
            // tagged with the newest format.
            writer.WriteAttributeString("Version", CURRENT_VERSION.ToString());

            writer.WriteElementString("skipOptionScreen", SkipOptionScreen.ToString());
            writer.WriteElementString("scoringOption", ScoringOption.ToString());
            writer.WriteElementString("questionPerGame", QuestionsPerGame.ToString());
            writer.WriteElementString("loopGame", LoopGame ? "on" : "off");
            writer.WriteElementString("timeBetweenGames", TimeBetweenGames.ToString());
            writer.WriteElementString("skipWelcomeMovie", SkipWelcomeMovie.ToString());
            writer.WriteElementString("gameMode", GameMode.ToString());
            writer.WriteElementString("numTeams", NumTeams.ToString());
            // The element name comes from the field name, so renaming the field renames the XML
            // element.
            writer.WriteElementString(nameof(UseTeamsFromParticipantList), UseTeamsFromParticipantList.ToString());

            writer.WriteEndElement();
        }
    }
}
