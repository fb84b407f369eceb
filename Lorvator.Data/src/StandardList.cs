/*
 * Holds StandardTag entries, each a file name with its standard IDs, and converts the list to and
 * from XML. Two factories read either XmlNode lists or XElement sequences, and Merge folds a
 * single tag into the list. ToXDocument writes a StandardList root with one Standards element per
 * tag, carrying a File attribute and Standard children, which is the shape FromFileElements reads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Lorvator.Data
{
    [DataContract]
    public class StandardList
    {
        /// <summary>
        /// The private list is the serialized member; the property has no setter, so callers add to
        /// the returned list directly.
        /// </summary>
        [DataMember]
        private List<StandardTag> standards;
        public List<StandardTag> Standards
        {
            get { return standards; }
        }

        public StandardList()
        {
            this.standards = new List<StandardTag>();
        }
        
        /// <summary>
        /// Every child node of a file node becomes an ID through its InnerText, whatever its name;
        /// a node without a File attribute throws.
        /// </summary>
        public static StandardList FromXmlNodeList(XmlNodeList nodes)
        {
            StandardList list = new StandardList();

            foreach (XmlNode node in nodes)
            {
                StandardTag tag = new StandardTag(node.Attributes["File"].Value);
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    tag.StandardIDs.Add(childNode.InnerText);
                }

                list.Standards.Add(tag);
            }

            return list;
        }

        public static StandardList FromFileElements(IEnumerable<XElement> fileElements)
        {
            StandardList list = new StandardList();

            foreach (var node in fileElements)
            {
                StandardTag tag = new StandardTag(node.Attribute("File").Value);

                // Only Standard elements, at any depth below the file element, are taken.
                foreach (var childNode in node.Descendants("Standard"))
                {
                    tag.StandardIDs.Add(childNode.Value);
                }

                list.Standards.Add(tag);
            }

            return list;
        }

        public void Merge(StandardTag node)
        {
            // Contains uses StandardTag.Equals, which is not overridden, so it matches the same
            // instance. Otherwise, IDs missing from the first tag with that Filename are appended.
            if (!this.standards.Contains(node)) this.standards.Add(node);
            else
            {
                var tag = from standardTag in this.standards
                          where standardTag.Filename == node.Filename
                          select standardTag;

                if (tag != null)
                {
                    foreach (string id in node.StandardIDs)
                    {
                        if (!tag.First().StandardIDs.Contains(id))
                        {
                            tag.First().StandardIDs.Add(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because it is declared with new, this runs only through a StandardList-typed reference,
        /// not through object.
        /// </summary>
        public new string ToString()
        {
            return ToXDocument().ToString();
        }

        public XDocument ToXDocument()
        {
            XDocument xml = new XDocument();
            xml.Add(new XElement("StandardList"));

            foreach (StandardTag node in this.standards)
            {
                var fileElem = new XElement("Standards", new XAttribute("File", node.Filename));
                foreach (string standardID in node.StandardIDs)
                {
                    fileElem.Add(new XElement("Standard",standardID));
                }

                xml.Root.Add(fileElem);
            }

            return xml;
        }
    }
}
