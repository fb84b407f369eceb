/*
 * Reports the ready state of a single topic to Flash as a TopicsInformation event holding one
 * Topic element, with the topic ID and a Ready flag as attributes.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_LessonsReady.
	/// </summary>
	public class Flash_LessonsReady
	{
		private string topicID = "";
		private bool isReady = false;
		
		public string TopicID
		{
			get 
			{
				return topicID;
			}
			set 
			{
				topicID = value;
			}
		}

		public bool IsReady
		{
			get
			{
				return isReady;
			}
			set
			{
				isReady = value;
			}
		}

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="TopicsInformation">
		///			<Topics>
		///				<Topic ID="" Ready="True" />
		///			</Topics>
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
			xmlTextWriter.WriteAttributeString("name", "TopicsInformation");

			xmlTextWriter.WriteStartElement("Topics");

			xmlTextWriter.WriteStartElement("Topic");
			xmlTextWriter.WriteAttributeString("ID", topicID);
			// Ready is written as "True" or "False" via bool.ToString; the event name is shared
			// with Flash_TopicsInformation, but this message carries a Ready attribute in place of
			// the file and update flags.
			xmlTextWriter.WriteAttributeString("Ready", isReady.ToString());
			xmlTextWriter.WriteEndElement();
			
			// Closes Topics; the next three calls close event, flashplayer and lorvator.
			xmlTextWriter.WriteEndElement();
    
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}
	}
}
