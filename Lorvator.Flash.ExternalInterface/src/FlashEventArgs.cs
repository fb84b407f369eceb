/*
 * Reads the command from an event message: the first event element anywhere in the document gives
 * its name attribute, which is parsed case-insensitively into FlashCommandType.
 */
using System;
using System.Xml;

namespace Lorvator.Flash.ExternalInterface
{
	public class FlashEventArgs
	{
		private XmlDocument doc;
		private FlashCommandType type;

		public FlashEventArgs(XmlDocument Document)
		{
			doc = Document;

			XmlNode eventnode = doc.SelectSingleNode("//event");

			if (eventnode != null)
			{
				if (eventnode.Attributes != null)
				{
					// A missing event element or name attribute leaves Type at the enum's default
					// value, and a name that matches no member makes Enum.Parse throw.
					if(eventnode.Attributes["name"] != null)
					type = (FlashCommandType) Enum.Parse(typeof(FlashCommandType), eventnode.Attributes["name"].Value,true);
				}
			}
		}

		public FlashCommandType Type
		{
			get{return type;}
			set{type = value;}
		}

		public XmlDocument XmlDoc
		{
			get{return doc;}
			set{doc = value;}
		}
	}
}
