using System.IO;
using System.Xml; 

namespace Lorvator.Flash.Graph.Html
{
	public class FlashGraphXmlFileName
	{
		/// <summary>
		/// Private Backing Store
		/// </summary>
		private string mFileName;
		/// <summary>
		/// Name of the  default xml sent to the flash player upon its loading
		/// </summary>
		public string FileName
		{
			get
			{
				return mFileName;
			}
			set
			{
				mFileName = value;
			}
		}

		/// <summary>
		/// Override toString
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.Xml.XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb));

			// No XML declaration is written.
			writer.WriteStartElement("lorvator");
			writer.WriteStartElement("flashplayer");
			writer.WriteAttributeString("version","2.0");

			writer.WriteStartElement("event");
			writer.WriteAttributeString("name", "LoadGraphXml");

			// Writes the empty string back to the field, so FileName reads empty, not null, after
			// this call.
			if(mFileName == null) mFileName = "";
			writer.WriteElementString("FileName", mFileName );			
			
			writer.WriteEndElement(); // event

			writer.WriteEndElement( ); // flashplayer
			writer.WriteEndElement( ); // lorvator

			// Flushing before reading sb keeps buffered text from being lost.
			writer.Flush();
			writer.Close();

			return sb.ToString();
		}
	}
}
