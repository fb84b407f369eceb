/*
 * Finds installed standards files in a shared folder and wraps standards XML so it can be shown in
 * Windows Forms tree views. XmlStandards resolves the folder lazily, lists the .qsf files in it,
 * checks whether a named table is present, and searches a tree recursively for a TopicNode by
 * Guid. TopicNode reads its id, parent, label and other attributes from the wrapped XmlNode on
 * every access, and builds its display text by reparsing the node's markup. StandardNode holds a
 * Guid and a grade label. StandardEventArgs carries a standard's table, id, XML, mode and slide
 * number with an event.
 */
using System;
using System.Text;
using System.Xml;

namespace Lorvator.Standards
{
    public class XmlStandards
    {
        /// <summary>
        /// Static, so one folder is shared by every instance; it is filled by the setter or on
        /// first read.
        /// </summary>
        static private string standardFolder;

        private string m_LastStandard;

        public XmlStandards()
        {
        }


        static public string StandardFolder
        {
            get
            {
                // Only a read that finds null copies the folder from Lorvator.IO.IO, so assigning
                // null through the setter makes the next read fetch it again.
                if (standardFolder == null)
                {
                    standardFolder = Lorvator.IO.IO.LorvatorStandardsFolder;
                }
                return standardFolder;
            }
            set { standardFolder = value; }
        }

        public string[] InstalledStandards()
        {
            try
            {
                // Only top-level *.qsf files are listed, as full paths. An empty folder or any
                // exception, such as a missing directory, gives null rather than an empty array,
                // so callers must check for null.
                string[] files = System.IO.Directory.GetFiles(StandardFolder, "*.qsf", System.IO.SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                {
                    return files;
                }
            }
            catch (System.Exception ex)
            {

            }
            return null;
        }

        public bool StandardInstalled(string TableName)
        {
            bool Installed=false;
            try
            {
                // TableName is taken relative to StandardFolder.
                if (System.IO.File.Exists(System.IO.Path.Combine(StandardFolder, TableName)))
                {
                    Installed = true;
                }
                else if (TableName.ToLower().EndsWith(".xml"))
                {
                    // When the exact name is not found but ends in .xml in any letter case, the
                    // .qsf variant is tried instead; for example "math.xml" is checked as
                    // "math.qsf". Any directory part of TableName is dropped here.
                    string AltFileName = System.IO.Path.GetFileNameWithoutExtension(TableName) + ".qsf";
                    if (System.IO.File.Exists(System.IO.Path.Combine(StandardFolder, AltFileName)))
                    {
                        Installed = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            return Installed;
        }

        /// <summary>
        /// Searches depth-first in pre-order and returns the first match, or null. Nodes that are
        /// not TopicNode are skipped together with their children.
        /// </summary>
        static public TopicNode FindNodeByID(System.Windows.Forms.TreeNodeCollection pNodes, Guid ID)
        {
            for (int i = 0; i < pNodes.Count; i++)
            {
                TopicNode node = pNodes[i] as TopicNode;
                if (node != null)
                {
                    if (node.ID == ID)
                    {
                        return node;
                    }
                    TopicNode result = FindNodeByID(node.Nodes, ID);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }

    }

    public class StandardEventArgs:EventArgs
    {
        private StandardEventType m_Type;
        private StandardAssignMode m_Mode;
        private XmlNode m_Standards;
        private Guid m_StandardID;
        private string m_Table;
        private int m_SlideNumber;

        public StandardEventArgs()
        {
            // Standards defaults to an empty XmlDocument rather than null.
            m_Standards = new XmlDocument();
        }


        public StandardEventType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public StandardAssignMode Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }
        public string StandardTable
        {
            get { return m_Table; }
            set { m_Table = value; }
        }
        
        public Guid StandardID
        {
            get { return m_StandardID; }
            set { m_StandardID = value; }
        }

        public XmlNode Standards
        {
            get { return m_Standards; }
            set { m_Standards = value; }
        }

        public int SlideNumber
        {
            get { return m_SlideNumber; }
            set { m_SlideNumber = value; }
        }

    }

    public class StandardNode : System.Windows.Forms.TreeNode
    {
        private Guid id;

        public StandardNode(string StandardID, string Grade)
        {
            // Throws if StandardID is not a valid Guid string.
            id = new Guid(StandardID);
            Text = Grade;
        }

        public Guid ID
        {
            get { return id; }
        }
    }

    public class TopicNode : System.Windows.Forms.TreeNode
    {
        private System.Xml.XmlNode node;

        public TopicNode(XmlNode xmlNode)
        {
            node = xmlNode;
            // ToString returns the Text defined below, so the base label is computed once, at
            // construction. Later changes to the XML do not update it.
            base.Text = ToString();
        }

        /// <summary>
        /// After this call, ID, Text and the other attribute properties dereference a null node and
        /// throw.
        /// </summary>
        public void ClearNode()
        {
            node = null;
        }

        public override string ToString()
        {
            return Text;
        }

        public Guid ID
        {
            // Unlike the other attribute properties, this one has no fallback: a missing or
            // malformed "id" throws.
            get { return new Guid(node.Attributes["id"].Value.ToString()); }
        }

        public Guid ParentID
        {
            get { return ((node.Attributes != null) && (node.Attributes["parent_id"] != null))?new Guid(node.Attributes["parent_id"].Value.ToString()):Guid.Empty; }
        }

        public string Label
        {
            get { return ((node.Attributes != null) && (node.Attributes["label"] != null)) ? node.Attributes["label"].Value.ToString() : string.Empty; }
        }

        public string StateNumber
        {
            get { return ((node.Attributes != null) && (node.Attributes["state_num"] != null)) ? node.Attributes["state_num"].Value.ToString() : string.Empty; }
        }

        public string Stem
        {
            get { return ((node.Attributes != null) && (node.Attributes["stem"] != null)) ? node.Attributes["stem"].Value.ToString() : string.Empty; }
        }


        public bool Linkable
        {
            get { 
                // Only the exact value "Y" counts as linkable; "y" or "yes" gives false.
                if((node.Attributes != null)&&(node.Attributes["linkable"] != null)&&(node.Attributes["linkable"].Value=="Y"))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Hides TreeNode.Text, so code that holds this object as a TreeNode reads the stored base
        /// label instead. The result is the state number, a ". " separator and the node's text; for
        /// example state_num "3" with first child text "Add fractions" gives "3. Add fractions".
        /// </summary>
        public new String Text
        {
            get {
                String statenum = StateNumber;
                if (statenum.Length > 0)
                {
                    statenum += ". ";
                }
                
                string outerText = string.Empty;
                // Only the first child's markup is used when there are children; otherwise
                // InnerXml, which is then empty.
                if (node.HasChildNodes && node.FirstChild.OuterXml != null)
                {
                    outerText += node.FirstChild.OuterXml;
                }
                else
                {
                    outerText += node.InnerXml;
                }

                // Wrapping the markup in one root element lets the reader parse it, and ReadString
                // then returns that element's text content.
                outerText = "<Text>" + outerText + "</Text>";
                System.IO.MemoryStream strm = new System.IO.MemoryStream(System.Text.Encoding.Default.GetBytes(outerText));
                strm.Seek(0, System.IO.SeekOrigin.Begin);
                System.Xml.XmlParserContext pContext = new System.Xml.XmlParserContext(null, null, null, System.Xml.XmlSpace.None, System.Text.Encoding.GetEncoding(1252));
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(strm, null, pContext))
                {
                    // This Read sits outside the try, so a parse failure here escapes the getter.
                    reader.Read();
                    try
                    {
                        string xml = reader.ReadString();


                    // The extracted string is re-encoded as ISO-8859-1 bytes and decoded with the
                    // system default code page.
                    byte[] bytecount = System.Text.Encoding.GetEncoding(28591).GetBytes(xml);

                    outerText = System.Text.Encoding.Default.GetString(bytecount);
                    }
                    catch (System.Exception ex)
                    {
                        // On failure outerText keeps the wrapped "<Text>…</Text>" markup, which is
                        // then returned as the text.
                        System.Diagnostics.Trace.WriteLine("uhoh...");
                    }
                }

                return statenum + outerText;

            }
        }

        public System.Xml.XmlNodeList GetTopics()
        {
            // Returns only direct child elements named TOPIC.
            return node.SelectNodes("TOPIC");
        }

    }

    public class StandardFile
    {
        public string Text;
        public string FileName;

        /// <summary>
        /// Returning Text lets list controls that call ToString show the display name.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
