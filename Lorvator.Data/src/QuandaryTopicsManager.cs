/*
 * Loads and saves quandary game settings as XML. ReadXml parses a QuandaryGameSetting document
 * into a GameOptions object and a QuandaryTopicsStore, and the two WriteXml overloads write the
 * same two fields back out. A field stays null when its section is missing from the input. The
 * string-free WriteXml overload delegates to the XmlWriter overload and then reparses the text
 * into an XmlDocument. Topics are written by QuandaryTopicsStore.Write under
 * quandary/topics/topic, which is the path ReadXml reads them back from.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Lorvator.Data
{
    /// <summary>
    /// This class hold the quandary topic lists and game settings.
    ///  The idea of this class is to read and write XML
    /// </summary>
    public class QuandaryTopicsManager
    {
        /// <summary>
        /// The Quandary topics store
        /// </summary>
        private QuandaryTopicsStore quandaryTopicsStore;
        /// <summary>
        /// The Quandary game options
        /// </summary>
        private GameOptions gameOptions;

        /// <summary>
        /// Gets or sets the quandary topics store.
        /// </summary>
        /// <value>
        /// The quandary topics store.
        /// </value>
        public QuandaryTopicsStore QuandaryTopicsStore
        {
            get { return quandaryTopicsStore; }
            set { quandaryTopicsStore = value; }
        }

        /// <summary>
        /// Gets or sets the quandary game options.
        /// </summary>
        /// <value>
        /// The game options.
        /// </value>
        public GameOptions GameOptions
        {
            get { return gameOptions; }
            set { gameOptions = value; }
        }

        /// <summary>
        /// Reads the string containing XML QuandayTopicList and the possibly Game Options and
        /// populate the QuandaryTopicsStore and GameOptions.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void ReadXml(string xml)
        {
            // Both fields are cleared first, so an empty input or a missing section leaves null
            // rather than values from an earlier call.
            gameOptions = null;
            quandaryTopicsStore = null;
             
            if (xml != string.Empty)
            {
                
                try
                {                   
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities that the
                    // input references.
                    doc.XmlResolver = null;
                    doc.LoadXml(xml);
                    // The descendant axis finds this element at any depth; if there is none, both
                    // fields stay null.
                    XmlNode qdRootNode = doc.SelectSingleNode("descendant::QuandaryGameSetting");

                    if (qdRootNode != null)
                    {
                        XmlNode optionsNode = qdRootNode.SelectSingleNode("descendant::GameOptions");

                        if (optionsNode != null)
                        {

                            // Any later exception is caught by the handler below, which leaves
                            // gameOptions partly filled and the topics unread. Examples are a
                            // missing option child, where the indexer returns null and reading
                            // InnerText throws, or a value Convert cannot parse.
                            gameOptions = new GameOptions();
                        

                            // skipWelcome is optional and is false when it is absent.
                            if (optionsNode["skipWelcome"] != null)
                            gameOptions.SkipWelcome = Convert.ToBoolean(optionsNode["skipWelcome"].InnerText);
                            else
                                gameOptions.SkipWelcome = false;

                            XmlNode optionNode = optionsNode.SelectSingleNode("descendant::option");
                            if (optionNode != null)
                            {
                                int version = 0;
                                // A Version attribute above zero marks the layout that also
                                // carries UseTeamsFromParticipantList; without it, that property
                                // keeps its default.
                                if (optionNode.Attributes["Version"] != null) version = Convert.ToInt32(optionNode.Attributes["Version"].Value);

                                gameOptions.SkipOptionScreen = Convert.ToBoolean(optionNode["skipOptionScreen"].InnerText);
                                gameOptions.ScoringOption = Convert.ToInt32(optionNode["scoringOption"].InnerText);
                                gameOptions.QuestionsPerGame = Convert.ToInt32(optionNode["questionPerGame"].InnerText);
                                // loopGame is text, not a boolean: "ON", "On" or "on" all give
                                // true, and any other value gives false.
                                if (optionNode["loopGame"].InnerText.ToLower() == "on")
                                    gameOptions.LoopGame = true;
                                else
                                    gameOptions.LoopGame = false;
                                gameOptions.TimeBetweenGames = Convert.ToInt32(optionNode["timeBetweenGames"].InnerText);
                                gameOptions.SkipWelcomeMovie = Convert.ToBoolean(optionNode["skipWelcomeMovie"].InnerText);
                                gameOptions.GameMode = Convert.ToInt32(optionNode["gameMode"].InnerText);
                                gameOptions.NumTeams = Convert.ToInt32(optionNode["numTeams"].InnerText);
                                if (version>0) gameOptions.UseTeamsFromParticipantList = Convert.ToBoolean(optionNode["UseTeamsFromParticipantList"].InnerText);
                            }
                        }

                        XmlNode quandaryTopicStoreNode = qdRootNode.SelectSingleNode("descendant::QuandaryTopicsStore");
                        if (quandaryTopicStoreNode != null)
                        {
                            XmlNode topicsNode = quandaryTopicStoreNode.SelectSingleNode("descendant::quandary");

                            if (topicsNode != null)
                            {

                                if (quandaryTopicsStore == null)
                                {
                                    quandaryTopicsStore = new QuandaryTopicsStore();
                                    quandaryTopicsStore.quandaryTopicsList = new List<QuandaryTopics>();
                                }

                                // Only the first maxTopics topic elements are read; with 5, a
                                // sixth or later topic is dropped.
                                int curTopic = 0;
                                int maxTopics = 5; //Change 5 for more topics

                                XmlNodeList topicList = topicsNode.SelectNodes("descendant::topic");
                                foreach (XmlNode node in topicList)
                                {
                                    QuandaryTopics topic = new QuandaryTopics();
                                    XmlAttribute numAttrib = node.Attributes["number"];
                                    // Each topic needs number, description and question
                                    // attributes. If one is missing, the null attribute throws and
                                    // reading stops, but topics already added stay in the list.
                                    topic.Number = Convert.ToInt32(numAttrib.Value);
                                    XmlAttribute descAttrib = node.Attributes["description"];
                                    topic.Description = descAttrib.Value;
                                    XmlAttribute questionAttrib = node.Attributes["question"];
                                    topic.Question = questionAttrib.Value;
                                    quandaryTopicsStore.quandaryTopicsList.Add(topic);

                                    curTopic++;
                                    if (curTopic>=maxTopics)
                                    {
                                        //quit when you hit this count
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Write the exception messge
                    Trace.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        public XmlDocument WriteXml()
        {
            // The text is gathered in a StringBuilder through an XmlTextWriter and then parsed, so
            // the caller gets a new XmlDocument whose root is QuandaryGameSetting.
            StringBuilder sb = new StringBuilder();
           
            try
            {
                XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb));
                WriteXml(writer);

                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                // The rethrown plain Exception carries the original's full text, including its
                // stack trace, as its message, but not the original exception type.
                throw new Exception(ex.ToString());
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sb.ToString());

            return doc;
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // This overload neither flushes nor closes the writer; the caller owns it, as the
            // overload above shows by flushing and closing afterwards.
            try
            {
                // Both section elements are always written, empty when their field is null. On
                // reading back, an empty GameOptions element still yields a GameOptions with
                // SkipWelcome false and other values at their defaults. An empty
                // QuandaryTopicsStore leaves the store null because it has no quandary child.
                writer.WriteStartElement("QuandaryGameSetting");
               
                    writer.WriteStartElement("GameOptions");
                    if (gameOptions != null) gameOptions.Write(writer);
                    writer.WriteEndElement();
                    writer.WriteStartElement("QuandaryTopicsStore");
                    if (quandaryTopicsStore != null) quandaryTopicsStore.Write(writer);
                    writer.WriteEndElement();
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
    }
}
