/*
 * Carries one student name and serializes it as a PickedStudentName event inside the same
 * lorvator/flashplayer version 2.0 envelope the other message classes use, with the name as the
 * text of a single NameOfStudent element.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_Container_PickedStudentName.
	/// </summary>
	public class Flash_Container_PickedStudentName
	{
		private string		name = "";

		public string Name
		{
			get 
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="PickedStudentName">
		///			<NameOfStudent></NameOfStudent>
		///		</event>
		///	</flashplayer>
		///</lorvator>
		///</summary>
		public override string ToString()
		{
			StringBuilder stringBuilder	= new StringBuilder();
			XmlTextWriter xmlTextWriter	= new XmlTextWriter(new StringWriter(stringBuilder));

			xmlTextWriter.WriteStartElement("lorvator");
			xmlTextWriter.WriteStartElement("flashplayer");
			xmlTextWriter.WriteAttributeString("version", "2.0");

			xmlTextWriter.WriteStartElement("event");
			xmlTextWriter.WriteAttributeString("name", "PickedStudentName");

			// A null name is replaced by an empty string, and the field keeps that value after the
			// call.
			if (name == null) 
			{
				name = "";
			}

			// The writer escapes special characters, so a name containing & or < is still sent as
			// well-formed XML.
			xmlTextWriter.WriteElementString("NameOfStudent", name);
    
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}
	}
}
