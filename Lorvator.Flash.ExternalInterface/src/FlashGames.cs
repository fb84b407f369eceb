/*
 * Builds the XML messages sent to the game player, and lists the game files in a folder. Each
 * Create method writes elements into a StringBuilder through an XmlTextWriter, then parses the
 * finished text into a new XmlDocument, so output that is not well-formed fails at LoadXml and
 * never reaches the caller. Every element opened must be closed in reverse order before Flush and
 * Close, and the builder is read only after Close. Any error inside a writer block is thrown again
 * as a plain Exception that carries the original's full text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

using Lorvator.Data;
using static Lorvator.Languages.ReadCsv;

namespace Lorvator.Flash.ExternalInterface
{
    /// <summary>
    /// Lists game files and builds the messages sent to the game player. Every message is wrapped
    /// as lorvator &gt; flashplayer version 2.0 &gt; event, with the event's name attribute giving
    /// the command.
    /// </summary>
    public class FlashGames
    {
		/// <summary>
		/// Returns the names of the .swf files directly inside gamePath, without folder or
		/// extension; for example games\Quiz.swf gives Quiz. Subfolders are not searched. Both a
		/// missing folder and a folder with no matching files return null rather than an empty
		/// list, so callers must check for null before using the result.
		/// </summary>
		public ArrayList GetGames(string gamePath)
		{
			if (!Directory.Exists(gamePath))
			{
				return null;
			}

			string[] arrFiles = Directory.GetFiles(gamePath, "*.swf");

			if (arrFiles.Length == 0)
			{
				return null;
			}

			ArrayList arrList = new ArrayList();

			// The order follows Directory.GetFiles, which promises no sorting.
			foreach (string file in arrFiles)
			{
				arrList.Add(Path.GetFileNameWithoutExtension(file));
			}

			return arrList;
		}

        #region Xml methods

       

        /// <summary>
        /// Builds the SetupGame message. Under event it writes the game options, then playmode,
        /// then a class element and, after class, a Languages element. The class element holds an
        /// instructor, the activity with its topics, and the players. pGameOptions,
        /// pQuandaryTopicsStore and pFlashParticipantsTable may each be null.
        /// </summary>
        public XmlDocument CreateSetupGameXml(FlashPlayMode pMode, string pClassName, string pActivityName, int pNumQuestions, Hashtable pFlashParticipantsTable, QuandaryTopicsStore pQuandaryTopicsStore, GameOptions pGameOptions)
        {
            StringBuilder sw = new StringBuilder();
            try
            {
                XmlTextWriter writer = new XmlTextWriter(new System.IO.StringWriter(sw));
                
                writer.WriteStartElement("lorvator");
                writer.WriteStartElement("flashplayer");
                writer.WriteAttributeString("version", "2.0");

                //events
                writer.WriteStartElement("event");
                writer.WriteAttributeString("name", "SetupGame");

                //GameOptions
                if (pGameOptions == null)
                {
                    // With no options given, the welcome is shown, the option screen and welcome
                    // movie are skipped, scoring is LightWeight, and the game does not loop.
                    // QuestionsPerGame copies pNumQuestions, TimeBetweenGames is 5, and team mode
                    // uses 8 teams taken from the participant list. The player loop below reads
                    // UseTeamsFromParticipantList from this same object, so group names are
                    // written whenever these defaults apply.
                    pGameOptions = new GameOptions();
                    pGameOptions.SkipWelcome = false;
                    pGameOptions.SkipOptionScreen = true;
                    pGameOptions.SkipWelcomeMovie = true;
                    pGameOptions.ScoringOption = (int)FlashScoringOption.LightWeight;
                    pGameOptions.LoopGame = false;
                    pGameOptions.QuestionsPerGame = pNumQuestions;
                    pGameOptions.TimeBetweenGames = 5;
                    pGameOptions.GameMode = (int)FlashGameOptionMode.Team;
                    pGameOptions.NumTeams = 8;
                    pGameOptions.UseTeamsFromParticipantList = true;
                }

                // GameOptions.Write emits its content directly inside event, ahead of playmode,
                // whose text is the enum member name from ToString.
                pGameOptions.Write(writer);
                writer.WriteElementString("playmode", pMode.ToString()); 

                //class
                writer.WriteStartElement("class");
                writer.WriteAttributeString("name", pClassName);

                // The instructor element is always written with name, gender and image left empty.
                writer.WriteStartElement("instructor");
                writer.WriteAttributeString("name", string.Empty);
                writer.WriteAttributeString("gender", string.Empty);
                writer.WriteAttributeString("image", string.Empty);
                writer.WriteEndElement();

                //activity
                writer.WriteStartElement("activity");
                writer.WriteAttributeString("name", pActivityName);
                // When a topics store is given, it writes itself inside activity, before the end
                // call below closes activity.
                writer.WriteAttributeString("numquestions", pNumQuestions.ToString());

                //quandarytopicsstore
                if (pQuandaryTopicsStore != null)
                    pQuandaryTopicsStore.Write(writer);

                // Closing activity here makes players a sibling of activity inside class.
                writer.WriteEndElement();

                //players
                writer.WriteStartElement("players");
                // A null table writes numplayers as 0 with no player children. An empty table also
                // gives 0 through Count, and the Count > 0 test then skips the enumerator.
                if (pFlashParticipantsTable != null)
                {
                    writer.WriteAttributeString("numplayers", pFlashParticipantsTable.Count.ToString());

                    if (pFlashParticipantsTable.Count > 0)
                    {
                        IDictionaryEnumerator et = pFlashParticipantsTable.GetEnumerator();

                        // Hashtable enumeration order is not defined, so player elements may come
                        // out in any order. Each value must be a FlashParticipants, or the cast
                        // throws and the catch below throws it again.
                        while (et.MoveNext())
                        {
                            FlashParticipants flashParticipants = new FlashParticipants();

                            flashParticipants = (FlashParticipants)et.Value;

                            writer.WriteStartElement("player");

                            writer.WriteAttributeString("remotenumber", flashParticipants.RemoteID.ToString());
                            writer.WriteAttributeString("name", flashParticipants.Name);
                            // The attribute is spelled particpantid, the same spelling
                            // CreateRespondToCurrentQuestionXml writes.
                            writer.WriteAttributeString("particpantid", flashParticipants.ParticipantID.ToString());
                            writer.WriteAttributeString("gender", string.Empty);
                            writer.WriteAttributeString("image", string.Empty);
                            // group carries the participant's Group only when
                            // UseTeamsFromParticipantList is set and Group is not null. Otherwise
                            // it is empty; for example, with team lists off, every player gets an
                            // empty group.
                            if (pGameOptions.UseTeamsFromParticipantList && flashParticipants.Group != null)
                                writer.WriteAttributeString("group", flashParticipants.Group);
                            else
                                writer.WriteAttributeString("group", string.Empty);
                            writer.WriteAttributeString("ability", string.Empty);
                           
                            writer.WriteEndElement();
                        }
                    }
                }
                else
                {
                    writer.WriteAttributeString("numplayers", "0");
                }

                writer.WriteEndElement();

				// Closes class, so Languages is written next as a child of event.
				writer.WriteEndElement();

                writer.WriteStartElement("Languages");
                // With an empty SharedLocalizer the Languages element is still written, but it has
                // no children.
                if (SharedLocalizer.Count > 0)
                {
                    // Each Language child pairs a numeric ID with the text
                    // SharedLocalizer.GetStringID returns for it. All ranges are inclusive: 370 to
                    // 418 gives 49 entries, 439 to 444 gives 6 and 470 to 474 gives 5. Eight
                    // single IDs follow, then 521 to 529 with 9, for 77 children in all.
                    for (Int32 nCount = 370; nCount <= 418; nCount++)
                    {
                        writer.WriteStartElement("Language");
                        writer.WriteAttributeString("ID", nCount.ToString());
                        writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(nCount));
                        writer.WriteEndElement();
                    }

                    for (Int32 nCount = 439; nCount <= 444; nCount++)
                    {
                        writer.WriteStartElement("Language");
                        writer.WriteAttributeString("ID", nCount.ToString());
                        writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(nCount));
                        writer.WriteEndElement();
                    }

                    for (Int32 nCount = 470; nCount <= 474; nCount++)
                    {
                        writer.WriteStartElement("Language");
                        writer.WriteAttributeString("ID", nCount.ToString());
                        writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(nCount));
                        writer.WriteEndElement();
                    }

                    // The single IDs are written in this fixed order, not in numeric order.
                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "147");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(147));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "199");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(199));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "327");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(327));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "492");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(492));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "366");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(366));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "367");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(367));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "481");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(481));
                    writer.WriteEndElement();

                    writer.WriteStartElement("Language");
                    writer.WriteAttributeString("ID", "482");
                    writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(482));
                    writer.WriteEndElement();

                    for (int nCount = 521; nCount <= 529; nCount++)
                    {
                        writer.WriteStartElement("Language");
                        writer.WriteAttributeString("ID", nCount.ToString());
                        writer.WriteAttributeString("Desc", SharedLocalizer.GetStringID(nCount));
                        writer.WriteEndElement();
                    }
                }
                
                writer.WriteEndElement();

                // Closes event and then flashplayer; the last end closes lorvator.
                writer.WriteEndElement();
                writer.WriteEndElement();
                //events end

                writer.WriteEndElement();

                // Flush pushes buffered text into the StringWriter before Close, so sw holds the
                // whole document when it is parsed below.
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                // The new Exception keeps only the original's ToString text as its message, so
                // callers see a plain Exception whatever the original type was.
                throw new Exception(ex.ToString());
            }

            XmlDocument xmlDoc = new XmlDocument();
            // No XML declaration is written, so LoadXml parses the bare lorvator element.
            // Unbalanced output would throw XmlException here, outside the try.
            xmlDoc.LoadXml(sw.ToString());
            return xmlDoc;
        }

        /// <summary>
        /// Builds the RespondToCurrentQuestion message: hasNewResponses as true, questionType as
        /// the integer of FlashQuestionType.Mc, the given question number, and a questionTimeLimit
        /// of 45. One player element follows for each pTop100 entry, in list order. pTop100 must
        /// not be null, because Count is read inside the try and the resulting error is thrown
        /// again, wrapped.
        /// </summary>
        public XmlDocument CreateRespondToCurrentQuestionXml(
            int pQuestionNumber, 
            List<ParticipantGamePoints> pTop100,
            string pGameXmlFolder)
        {
            StringBuilder sw = new StringBuilder();
            try
            {
                XmlTextWriter writer = new XmlTextWriter(new System.IO.StringWriter(sw));

                writer.WriteStartElement("lorvator");
                writer.WriteStartElement("flashplayer");
                writer.WriteAttributeString("version", "2.0");

                //events
                writer.WriteStartElement("event");
                writer.WriteAttributeString("name", "RespondToCurrentQuestion");
                writer.WriteElementString("hasNewResponses", "true");
                writer.WriteElementString("questionType", ((int)FlashQuestionType.Mc).ToString());
                writer.WriteElementString("questionNumber", pQuestionNumber.ToString());
                writer.WriteElementString("questionTimeLimit", "45");

                writer.WriteStartElement("players");
                // An empty list leaves an empty players element.
                if (pTop100.Count > 0)
                {
                    foreach (ParticipantGamePoints pgp in pTop100)
                    { 
                        writer.WriteStartElement("player");

                        writer.WriteAttributeString("remotenumber", pgp.RemoteID.ToString());
                        // A null ParticipantID becomes an empty attribute value.
                        if (pgp.ParticipantID != null)
                        {
                            writer.WriteAttributeString("particpantid", pgp.ParticipantID);
                        }
                        else
                        {
                            writer.WriteAttributeString("particpantid", "");
                        }
                        // Booleans are written through ToString, so correctanswer reads True or
                        // False with a capital letter, unlike the lowercase literal in
                        // hasNewResponses.
                        writer.WriteAttributeString("responsetimes", pgp.ResponseTime.ToString());
                        writer.WriteAttributeString("correctanswer", pgp.IsCorrectAnswer.ToString());
                        writer.WriteAttributeString("points_current", pgp.Points_Current.ToString());
                        writer.WriteAttributeString("points_total", pgp.Points_Total.ToString());
                        writer.WriteAttributeString("gamepoints_current", pgp.GamePoints_Current.ToString());
                        writer.WriteAttributeString("gamepoints_total", pgp.GamePoints_Total.ToString());

                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
                //events end

                writer.WriteEndElement();

                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sw.ToString());
            return xmlDoc;
        }

        /// <summary>
        /// Builds the Quit message: event name Quit with a single saveGame child whose text is True
        /// or False, capitalised by bool.ToString.
        /// </summary>
        public XmlDocument CreateQuitXml(bool saveGame)
        {
            StringBuilder sw = new StringBuilder();
            try
            {
                XmlTextWriter writer = new XmlTextWriter(new System.IO.StringWriter(sw));

                //events
                writer.WriteStartElement("lorvator");
                writer.WriteStartElement("flashplayer");
                writer.WriteAttributeString("version", "2.0");

                //events
                writer.WriteStartElement("event");
                writer.WriteAttributeString("name", "Quit");
                writer.WriteElementString("saveGame", saveGame.ToString());
                // Closes event; the next two end calls close flashplayer and then lorvator.
                writer.WriteEndElement();
                
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sw.ToString());
            return xmlDoc;
        }

        #endregion Xml methods
    }
}
