/*
 * Wraps a single key-press value and serializes it into an InstructorRemote event XML string.
 */
using System.Text;
using System.IO;
using System.Xml;


namespace Lorvator.Flash.ExternalInterface
{
    public class FlashInstructorRemote
    {
        private string keyPress = null;
        public string KeyPress
        {
            get
            {
                return keyPress;
            }
            set
            {
                keyPress = value;
            }
        }
        /// <summary>
        /// Produces lorvator, then flashplayer (version 2.0), then event (name InstructorRemote),
        /// then keyPress text, with no XML declaration. A null keyPress is replaced by "" in the
        /// field itself, so KeyPress reads "" afterwards; the writer escapes special characters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter xml = new XmlTextWriter(new StringWriter(sb));
            xml.WriteStartElement("lorvator");
            xml.WriteStartElement("flashplayer");
            xml.WriteAttributeString("version", "2.0");
            xml.WriteStartElement("event");
            xml.WriteAttributeString("name", "InstructorRemote");
            if (keyPress == null) {keyPress = "";}
            xml.WriteElementString("keyPress", keyPress);
            xml.WriteEndElement();
            xml.WriteEndElement();
            xml.WriteEndElement();
            xml.Flush();
            xml.Close();
            return sb.ToString();
        }
    }
}
