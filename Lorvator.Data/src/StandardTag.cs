/*
 * Pairs a file name with a list of standard ID strings, serialized through DataContract and
 * ordered by file name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Lorvator.Data
{
    [DataContract]
    public class StandardTag : IComparable
    {
        [DataMember]
        private string filename;
        public string Filename
        {
            get { return filename; }
        }

        [DataMember]
        private List<string> standardIDs;
        public List<string> StandardIDs
        {
            get { return standardIDs; }
        }
        
        public StandardTag(string filename)
        {
            this.filename = filename;
            this.standardIDs = new List<string>();
        }
        
        public static StandardTag FromXmlNode(XmlNode node)
        {
            // Each child node's InnerText becomes one ID, in document order; a missing File
            // attribute throws.
            StandardTag tag = new StandardTag(node.Attributes["File"].Value);

            foreach (XmlNode childNode in node.ChildNodes)
            {
                tag.StandardIDs.Add(childNode.InnerText);
            }

            return tag;
        }

        /// <summary>
        /// IDs from merge are appended in order, skipping any this tag already holds, so repeated
        /// merges add no duplicates.
        /// </summary>
        public void Merge(StandardTag merge)
        {
            foreach (string standardID in merge.StandardIDs)
            {
                if (!standardIDs.Contains(standardID)) this.standardIDs.Add(standardID);
            }
        }

        /// <summary>
        /// Compares file names with culture-sensitive string comparison; obj must be a StandardTag,
        /// or the cast throws InvalidCastException.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return this.filename.CompareTo(((StandardTag)obj).Filename);
        }
    }
}
