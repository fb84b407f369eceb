/*
 * Builds the SetupGraph event message as an XmlDocument. It has a lorvator root, a flashgraph
 * element with version 2.0, an event named SetupGraph, and a Languages list whose Language entries
 * pair a numeric ID with the text SharedLocalizer returns for it. The XML is first written as text
 * into a StringBuilder and then parsed back into a document.
 */
using System.Xml;
using static Lorvator.Languages.ReadCsv;
using System.IO;
using System.Text;
namespace Lorvator.Flash.ExternalInterface
{
    public class FlashGraphs
    {
        /// <summary>
        /// No XML declaration is written because WriteStartDocument is never called; the result is
        /// a bare element tree, which LoadXml accepts.
        /// </summary>
        public XmlDocument CreateSetupGraphXml()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                XmlTextWriter xml = new XmlTextWriter(new StringWriter(sb));
                xml.WriteStartElement("lorvator");
                xml.WriteStartElement("flashgraph");
                xml.WriteAttributeString("version", "2.0");
                xml.WriteStartElement("event");
                xml.WriteAttributeString("name", "SetupGraph");
                xml.WriteStartElement("Languages");
                // With an empty localizer the Languages element gets no children, and the document
                // is still well formed.
                if (SharedLocalizer.Count > 0)
                {
                    // Both ranges are inclusive: 418 to 438 gives 21 entries and 445 to 469 gives
                    // 25. Together with the ten single IDs below, a loaded localizer yields 56
                    // Language elements.
                    for (int i=418; i<=438;i++) {
                        xml.WriteStartElement("Language");
                        xml.WriteAttributeString("ID", i.ToString());
                        xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(i));
                        xml.WriteEndElement();
                    }
                    for (int i = 445; i <= 469; i++)
                    {
                        xml.WriteStartElement("Language");
                        xml.WriteAttributeString("ID", i.ToString());
                        xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(i));
                        xml.WriteEndElement();
                    }
                    // The IDs here are written as literal strings, while the loops use
                    // i.ToString(); both give the same decimal text.
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "44");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(44));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "145");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(145));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "149");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(149));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "346");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(346));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "366");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(366));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "367");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(367));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "481");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(481));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "482");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(482));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "490");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(490));
                    xml.WriteEndElement();
                    xml.WriteStartElement("Language");
                    xml.WriteAttributeString("ID", "491");
                    xml.WriteAttributeString("Desc", SharedLocalizer.GetStringID(491));
                    xml.WriteEndElement();
                }
                // The four end calls close Languages, event, flashgraph and lorvator, innermost
                // first, matching the four start calls above.
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.Flush();
                xml.Close();
            }
            catch (System.Exception e)
            {
                // Any writer failure is rethrown as a plain Exception whose message is the
                // original exception's full text, stack trace included; the original is not kept
                // as InnerException.
                throw new System.Exception(e.ToString());
            }
            XmlDocument xdoc = new XmlDocument();
            // Parsing happens outside the try, so a failure here propagates as the XmlException
            // from LoadXml.
            xdoc.LoadXml(sb.ToString());
            return xdoc;
        }
    }
}
