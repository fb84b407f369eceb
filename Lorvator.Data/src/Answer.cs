using System;
using System.Xml.Linq;
using System.Linq;

namespace Lorvator.Data
{
    /// <summary>
    /// Serialized form is XML: FromXElement reads it and ToXElement writes it.
    /// </summary>
    [Serializable]
    public class Answer
    {

        public Answer()
        {
        }

        /// <summary>
        /// Makes a Answer from an already loaded XElement.  The XElement should be of the following format:
        /// <Question ID=1 TakeNumber=0 ResponseTime=0 GamePoints=0>
        ///     <Answer><![CDATA[What color is the American flag?]]></Answer>
        /// </Question>
        /// </summary>
        public static Answer FromXElement(XElement element)
        {
            Answer a = new Answer();
            // A missing ID attribute loads as -1.
            if (element.Attribute("ID") != null)
                a.ID = (int)element.Attribute("ID");
            else
                a.ID = -1;
            // TakeNumber and GamePoints are required: the int cast throws if either attribute is
            // missing. A missing ResponseTime is only traced and stays 0.
            a.TakeNumber = (int)element.Attribute("TakeNumber");
            try { a.ResponseTime = (int)element.Attribute("ResponseTime"); }
            catch (Exception ex) { System.Diagnostics.Trace.WriteLine(ex.ToString()); }
            a.GamePoints = (int)element.Attribute("GamePoints");
            // The stored CDATA holds XML-escaped text. Reading it back through InnerXml and then
            // InnerText undoes the escaping that ToXElement applied.
            Data.EscapingTextNode.InnerXml = (string)element.Element("Answer");

            a.Text = Data.EscapingTextNode.InnerText;
            return a;
        }

        /// <summary>
        /// Converts the Answer to an XElement that looks like the following:
        /// <Question ID=1 TakeNumber=0 ResponseTime=0 GamePoints=0>
        ///     <Answer><![CDATA[What color is the American flag?]]></Answer>
        /// </Question>
        /// </summary>
        public XElement ToXElement()
        {
            // Setting InnerText and then reading InnerXml escapes the text before it is wrapped in
            // CDATA. For example, "a<b" is stored as "a&lt;b".
            Data.EscapingTextNode.InnerText = Text;
            XElement x = new XElement("Question",
                    new XAttribute("ID", ID),
                    new XAttribute("TakeNumber", TakeNumber),
                    new XAttribute("ResponseTime", ResponseTime),
                    new XAttribute("GamePoints", GamePoints),
                    new XElement("Answer", new XCData(Data.EscapingTextNode.InnerXml))
                    );
            return x;
        }

        #region Properties

        public int ID { get; set; }
        public int TakeNumber { get; set; }
        /// <summary>
        /// The amount of time that a player has to answer the question.  This is in "compressed units"
        /// </summary>
        public int ResponseTime { get; set; }
        /// <summary>
        /// The amount of GamePoints added to the score
        /// </summary>
        public int GamePoints { get; set; }
        /// <summary>
        /// The string value of the answer
        /// </summary>
        public string Text { get; set; }
        #endregion

        public override string ToString()
        {
            return Text;
        }
    }
}
