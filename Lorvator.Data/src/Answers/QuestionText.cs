using System;
using System.Collections.Generic;
using System.Xml;

namespace Lorvator.Data.Answers {
    /// <summary>
    /// Serialization class for question text.
    /// </summary>
    public class QuestionText {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public QuestionText() {
            AlternateText = new List<string>();
            SendAlternateText = false;
            SendQuestionText = false;
            Text = string.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="xml">Xml data to pass to the XmlData setter.</param>
        public QuestionText(string xml) {
            AlternateText = new List<string>();
            SendAlternateText = false;
            SendQuestionText = false;
            Text = string.Empty;
            if(xml != null) {
                try {
                    // Any parse failure is discarded, leaving defaults or a partial load.
                    XmlData = xml;
                } catch(Exception) { }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Xml serialization property.
        /// </summary>
        /// <value>
        /// Xml string with following syntax:
        ///
        /// <QuestionTextInfo Enabled="SendQuestionText">
        ///   <QuestionText>
        ///     <![CDATA[ Text ]]>
        ///   </QuestionText>
        ///   <AlternateText Enabled="SendAlternateText">
        ///     <Line>
        ///       <![CDATA[ alt text ]]>
        ///     </Line>
        ///   </AlternateText>
        /// </QuestionTextInfo>
        /// </value>
        public string XmlData {
            get {
                System.Xml.Linq.XElement qtElement = new System.Xml.Linq.XElement("QuestionTextInfo",
                    new System.Xml.Linq.XAttribute("Enabled", SendQuestionText),
                    new System.Xml.Linq.XElement("QuestionText", new System.Xml.Linq.XCData(Text))
                );

                System.Xml.Linq.XElement atElement = new System.Xml.Linq.XElement("AlternateText", new System.Xml.Linq.XAttribute("Enabled", SendAlternateText));
                foreach(string alt in AlternateText) {
                    System.Xml.Linq.XElement lineElement = new System.Xml.Linq.XElement("Line", new System.Xml.Linq.XCData(alt));
                    atElement.Add(lineElement);
                }
                qtElement.Add(atElement);

                return qtElement.ToString();
            }
            set {
                // Null or empty input leaves every property unchanged.
                if(value != null && value.Length > 0) {
                    System.Xml.Linq.XElement root = System.Xml.Linq.XElement.Parse(value);
                    if(root != null) {
                        // qt root element
                        SendQuestionText = ((bool)root.Attribute("Enabled") == true);
                        string qt = (string)root.Element("QuestionText");
                        // If there is no QuestionText element, Text keeps its previous value.
                        if(qt != null) {
                            Text = qt;
                            // The XML parser turns every line break, even inside CDATA, into "\n",
                            // so this restores "\r\n". For example, "a\r\nb" is saved, read back
                            // as "a\nb" and becomes "a\r\nb" again.
                            Text = Text.Replace("\n", "\r\n");
                        }

                        // alt text element
                        SendAlternateText = (((bool)root.Element("AlternateText").Attribute("Enabled")) == true);
                        // A new list replaces the old one, so references to the previous list do
                        // not see the loaded lines.
                        AlternateText = new List<string>();
                        // Descendants also picks up Line elements nested deeper than direct
                        // children.
                        foreach(System.Xml.Linq.XElement lineElement in root.Element("AlternateText").Descendants("Line")) {
                            AlternateText.Add((string)lineElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Property to tell whether to send the question text.
        /// </summary>
        public bool SendQuestionText { get; set; }

        /// <summary>
        /// Property to tell whether to send the altenate text.
        /// </summary>
        public bool SendAlternateText { get; set; }

        /// <summary>
        /// Property for response text of selected question.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Property for alternate text for the response text of the selected question.
        /// </summary>
        public List<string> AlternateText { get; set; }
        #endregion
    }
}
