using System;
using System.Xml;
using System.IO;

namespace Interact.Design.ScreenObjects.Links
{
	/// <summary>
	/// This is base class of the specific link classes of external documents
	/// </summary>
	public class ExternalDocumentLink:ICloneable
	{
		protected ExternalDocumentLinkType linkType;
		protected string reference;
		protected string friendlyName;

		/// <summary>
		/// Gets or sets the type of the link to external document. 
		/// </summary>
		public ExternalDocumentLinkType LinkType
		{
			get
			{
				return linkType;
			}
			set
			{
				linkType = value;
			}
		}

		/// <summary>
		/// Gets/Sets the reference to the external document based on link type. 
		/// The reference could be URL, MD5 string 
		/// id of the document from local library manager etc.
		/// </summary>
		public string Reference
		{
			get
			{
				return reference;
			}
			set
			{
				reference = value;
			}
		}

		public string MD5Name
		{
			get
			{
				// The name is the reference with the friendly name's file extension appended. A
				// reference "ab12" with a friendly name "notes.pdf" gives "ab12.pdf".
				return reference + Path.GetExtension(friendlyName);
			}
		}

		/// <summary>
		/// Gets/Sets the ID of the document to exisit, only the link type is local.
		/// </summary>
		public string FriendlyName
		{
			get
			{
				return friendlyName;
			}
			set
			{
				friendlyName = value;
			}
		}

		public virtual string XmlString
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement el = doc.CreateElement("Link");
				doc.AppendChild(el);

				XmlAttribute refAttr;
				refAttr = doc.CreateAttribute("Type");
				refAttr.Value = LinkType.ToString();
				el.Attributes.Append(refAttr);

				refAttr = doc.CreateAttribute("Reference");
				refAttr.Value = reference;
				el.Attributes.Append(refAttr);

				// FriendlyName is written only for Document links. Serialize follows the same rule.
				if(linkType == ExternalDocumentLinkType.Document)
				{
					refAttr = doc.CreateAttribute("FriendlyName");
					refAttr.Value = FriendlyName;
					el.Attributes.Append(refAttr);
				}

				return doc.OuterXml;
			}
		}

		public virtual void Serialize(XmlWriter w)
		{
			w.WriteStartElement("Link");

			w.WriteAttributeString("Type", LinkType.ToString());
			w.WriteAttributeString("Reference", Reference);
			if(linkType == ExternalDocumentLinkType.Document)
				w.WriteAttributeString("FriendlyName", FriendlyName);

			w.WriteEndElement();
		}

		public virtual bool Deserialize(XmlElement linkElt)
		{
			if(linkElt == null)
				return false;

			XmlAttribute typeAttr = linkElt.Attributes["Type"];
			if(typeAttr == null)
				return false;

			try
			{
				// An unknown or missing type makes the whole element rejected, and false is
				// returned.
				LinkType = (ExternalDocumentLinkType) Enum.Parse(typeof(ExternalDocumentLinkType), typeAttr.Value);
			}
			catch(Exception)
			{
				return false;
			}

			if(linkElt.Attributes["Reference"] == null)
				return false;
			Reference = linkElt.Attributes["Reference"].Value;

			// FriendlyName is optional when reading, and its absence leaves the current value
			// unchanged.
			XmlAttribute nameAttr = linkElt.Attributes["FriendlyName"];
			if(nameAttr != null)
				FriendlyName = nameAttr.Value;

			return true;
		}

		public virtual object Clone()
		{
			ExternalDocumentLink o = new ExternalDocumentLink();
			SetPropertiesToClone(o);
			return o;
		}

		/// <summary>
		/// Subclasses override this to copy their own fields. All three fields are strings or
		/// enums, so a field copy gives an independent clone.
		/// </summary>
		protected virtual void SetPropertiesToClone(ExternalDocumentLink link)
		{
			link.linkType = this.linkType;
			link.reference = this.reference;
			link.friendlyName = this.friendlyName;
		}

	}

}
