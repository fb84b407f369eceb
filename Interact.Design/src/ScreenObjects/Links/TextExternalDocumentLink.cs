/*
 * Represents a link to an external document that is tied to a span of characters in a text object,
 * and reads and writes it as a "Link" XML element. The span is kept in a LinkArea field, which
 * Start and Length read and write in place, and an integer id labels the link. Serialize and
 * XmlString write the base attributes plus the id. SerializeWithRange also writes Start and
 * Length, and Deserialize accepts either form. Clone copies state through SetPropertiesToClone,
 * and CompareTo orders links by their starting character.
 */
using System;
using System.Xml;



namespace Interact.Design.ScreenObjects.Links
{
    public class TextExternalDocumentLink : ExternalDocumentLink,
            IComparable<TextExternalDocumentLink>
    {
        #region Instance attributes

        /// <summary>
        /// The span of characters the link covers. It is a struct, so each instance and each clone
        /// holds its own copy.
        /// </summary>
        private System.Windows.Forms.LinkArea charRange;
        private int id;

        #endregion Instance attributes
        #region Constructors

        public TextExternalDocumentLink()
        {            
        }

        /// <summary>
        /// Copies only the friendly name, type and reference; the id and the range keep their
        /// default values of zero.
        /// </summary>
        public TextExternalDocumentLink(ExternalDocumentLink edl)
        {
            base.FriendlyName = edl.FriendlyName;
            base.LinkType = edl.LinkType;
            base.Reference = edl.Reference;            
        }

        #endregion Constructors
        #region Public properties

        public System.Windows.Forms.LinkArea CharRange
        {
            get { return this.charRange; }
            set { this.charRange = value; }
        }

        public int Start
        {
            get { return this.charRange.Start; }
            // This assignment works because charRange is a field. Assigning through a property
            // that returns the struct would change only a copy.
            set { this.charRange.Start = value; }
        }

        public int Length
        {
            get { return this.charRange.Length; }
            set { this.charRange.Length = value; }
        }

        public int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        #endregion Public properties
        #region Overriden methods

        /// <summary>
        /// No Start or Length is written, so a link read back from this output keeps whatever range
        /// it already had, which is zero on a new instance.
        /// </summary>
        public override void Serialize(XmlWriter w)
        {
            w.WriteStartElement("Link");
            w.WriteAttributeString("ID", this.id.ToString());
            w.WriteAttributeString("Type", this.LinkType.ToString());
            w.WriteAttributeString("Reference", this.Reference);
            // The friendly name is written for web and document links; a document link's MD5Name
            // takes its extension from it.
            if (this.linkType == ExternalDocumentLinkType.URL || this.linkType == ExternalDocumentLinkType.Document)
                w.WriteAttributeString("FriendlyName", this.FriendlyName);
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the same attributes as Serialize, followed by Start and Length, which Deserialize
        /// reads back to restore the span.
        /// </summary>
        public void SerializeWithRange(XmlWriter w)
        {
            w.WriteStartElement("Link");
            w.WriteAttributeString("ID", this.id.ToString());
            w.WriteAttributeString("Type", this.LinkType.ToString());
            w.WriteAttributeString("Reference", this.Reference);
            if (this.linkType == ExternalDocumentLinkType.URL || this.linkType == ExternalDocumentLinkType.Document)
                w.WriteAttributeString("FriendlyName", this.FriendlyName);
            w.WriteAttributeString("Start", this.Start.ToString());
            w.WriteAttributeString("Length", this.Length.ToString());
            w.WriteEndElement();
        }

        /// <summary>
        /// Returns false when the element is null, lacks Type or Reference, has a Type the enum
        /// cannot parse, or has a non-integer Start or Length. ID, FriendlyName, Start and Length
        /// are optional. Fields assigned before a failed check stay assigned, so a false result can
        /// leave the object partly updated. An ID that is not numeric is passed straight to
        /// Convert.ToInt32, which throws instead of returning false.
        /// </summary>
        public override bool Deserialize(XmlElement linkElt)
        {
            if (linkElt == null)
                return false;
            //ID
            XmlAttribute idAtt = linkElt.Attributes["ID"];
            if (idAtt != null)
                this.id = Convert.ToInt32(idAtt.Value);

            //Type
            XmlAttribute typeAtt = linkElt.Attributes["Type"];
            if (typeAtt == null)
                return false;

            // Enum.Parse throws on a name the enum does not define, and that exception becomes a
            // false result here.
            try
            {
                this.LinkType = (ExternalDocumentLinkType)Enum.Parse(
                        typeof(ExternalDocumentLinkType), typeAtt.Value);
            }
            catch (Exception)
            {
                return false;
            }

            //Reference
            if (linkElt.Attributes["Reference"] == null)
                return false;
            this.Reference = linkElt.Attributes["Reference"].Value;

            //for external url style links
            XmlAttribute xa = linkElt.Attributes["FriendlyName"];
            if (xa != null) this.FriendlyName = xa.Value;

            // Start and Length are read independently, so an element that carries only one of them
            // updates only that part of the range.
            XmlAttribute rangeStart = linkElt.Attributes["Start"];
            int start;
            if (rangeStart != null)
            {
                if (!Int32.TryParse(rangeStart.Value, out start))
                    return false;
                this.Start = start;
            }

            XmlAttribute rangeLen = linkElt.Attributes["Length"];
            int length;
            if (rangeLen != null)
            {
                if (!Int32.TryParse(rangeLen.Value, out length))
                    return false;
                this.Length = length;
            }
            return true;
        }

        #endregion Overriden methods
        #region Overriden properties

        /// <summary>
        /// Builds the same attributes as Serialize, without Start and Length, in a standalone
        /// document and returns its markup as a string.
        /// </summary>
        public override string XmlString
        {
            get
            {
                XmlDocument d = new XmlDocument();

                XmlElement l = d.CreateElement("Link");
                d.AppendChild(l);

                XmlAttribute idAtt = d.CreateAttribute("ID");
                idAtt.Value = this.id.ToString();
                l.Attributes.Append(idAtt);

                XmlAttribute typeAtt = d.CreateAttribute("Type");
                typeAtt.Value = this.LinkType.ToString();
                l.Attributes.Append(typeAtt);

                XmlAttribute referenceAtt = d.CreateAttribute("Reference");
                referenceAtt.Value = this.reference;
                l.Attributes.Append(referenceAtt);

                if (this.linkType == ExternalDocumentLinkType.URL || this.linkType == ExternalDocumentLinkType.Document)
                {
                    XmlAttribute friendlyNameAtt = d.CreateAttribute("FriendlyName");
                    friendlyNameAtt.Value = this.FriendlyName;
                    l.Attributes.Append(friendlyNameAtt);
                }
                return d.OuterXml;
            }
        }
        #endregion Overriden properties

        #region ICloneable Members

        public override object Clone()
        {
            TextExternalDocumentLink tedl = new TextExternalDocumentLink();
            this.SetPropertiesToClone(tedl);            
            return tedl;
        }

        /// <summary>
        /// The base properties are copied first, then the id and the range. edlLink must be a
        /// TextExternalDocumentLink, because the as cast yields null for any other type.
        /// </summary>
        protected override void SetPropertiesToClone(ExternalDocumentLink edlLink)
        {
            TextExternalDocumentLink tedl = edlLink as TextExternalDocumentLink;            
            base.SetPropertiesToClone(tedl);
            tedl.id = this.id;
            tedl.charRange = this.charRange;
        }

        #endregion

        #region Sorting Members

        /// <summary>
        /// Compares Start only, so two links with the same start compare equal. For example, starts
        /// of 10 and 4 give 1, which sorts the link at 4 first.
        /// </summary>
        public int CompareTo(TextExternalDocumentLink other)
        {
            return this.Start.CompareTo(other.Start);
        }

        #endregion Sorting Members
    }
}
