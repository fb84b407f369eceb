/*
 * Carries an event name, a child element name and that element's value, and turns them into a
 * message string through ToString. The three fields start as empty strings and are written inside
 * the same lorvator, flashplayer and event wrapper that the game messages use.
 */
using System;
using System.Text;
using System.Xml;

namespace Lorvator.Flash.ExternalInterface
{
    public class FlashSetValue
    {
        private string _eventName = "";

        public string EventName
        {
            get { return _eventName; }
            set { _eventName = value; }
        }

        private string _element = "";

        public string Element
        {
            get { return _element; }
            set { _element = value; }
        }

        private string _value = "";

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Produces lorvator &gt; flashplayer version="2.0" &gt; event name=EventName, with one
        /// child element named Element that holds Value. No XML declaration is written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sw = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new System.IO.StringWriter(sw));

            writer.WriteStartElement("lorvator");
            writer.WriteStartElement("flashplayer");
            writer.WriteAttributeString("version", "2.0");

            writer.WriteStartElement("event");
            // Null fields are replaced by empty strings in the fields themselves, so calling
            // ToString also changes what the properties return afterwards.
            if (_eventName == null)
            {
                _eventName = String.Empty;
            }

            writer.WriteAttributeString("name", _eventName);

            if (_element == null)
            {
                _element = String.Empty;
            }

            if (_value == null)
            {
                _value = String.Empty;
            }

            
            // Element becomes the child's name, so it must be a valid XML name: an empty one makes
            // the writer throw, and nothing here catches it. Value is escaped by the writer. For
            // example, Element level and Value 3 give a level child holding 3.
            writer.WriteElementString(_element, _value);

            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.Flush();
            writer.Close();

            return sw.ToString();
        }
    }
}
