/*
 * Serializes an event named RestoreToolbarLastSelected as nested lorvator, flashplayer and event
 * elements, with Param as the text of a NothingToSay child.
 */
using System.Text;
using System.Xml;
using System.IO;

namespace Lorvator.Flash.Graph.Html
{
    public class RestoreToolbarLastSelected
    {
        private string mParam = null;

        public string Param
        {
            get { return mParam; }
            set { mParam = value; }
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(builder));
            writer.WriteStartElement("lorvator");
            writer.WriteStartElement("flashplayer");
            writer.WriteAttributeString("version", "2.0");
            writer.WriteStartElement("event");
            writer.WriteAttributeString("name", "RestoreToolbarLastSelected");
            // A null Param is written as "-" and stored back, so Param reads "-" after the first
            // call.
            if (mParam == null)
            {
                mParam = "-";
            }
            writer.WriteElementString("NothingToSay", mParam);
            // Three closes match the lorvator, flashplayer and event elements opened above; the
            // order must stay in step.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Flush pushes buffered output into the StringBuilder before it is read; no XML
            // declaration is written, since the document is never started.
            writer.Flush();
            writer.Close();
            return builder.ToString();
        }
    }
}
