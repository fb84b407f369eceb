/*
 * Builds a TopicsInformation event for Flash by looking up each requested topic ID in a list of
 * container objects and writing one Topic element per match with that container's file and update
 * flags.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_TopicsInformation.
	/// </summary>
	public class Flash_TopicsInformation
	{
		private string[]	arrTopicIDs;
		private Flash_Container_OpenFile[]		topicList;

		public string[] ArrTopicIDs
		{
			get 
			{
				return arrTopicIDs;
			}
			set 
			{
				arrTopicIDs = value;
			}
		}

		public Flash_Container_OpenFile[] TopicList
		{
			get 
			{
				return topicList;
			}
			set 
			{
				topicList = value;
			}
		}

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="TopicsInformation">
		///			<Topics>
		///				<Topic ID="" IsFileExisted="True" IsUpdateAvailable="False" IsTopicAvailable="True" />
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

			// Both ArrTopicIDs and TopicList must be set before ToString, since the loops read
			// their Length; output order follows arrTopicIDs, not topicList.
			for (int i=0; i < arrTopicIDs.Length; i++)
			{
				// Only the requested ID is trimmed, so " T1 " matches a container whose TopicID is
				// "T1", but not one whose TopicID is "t1" or " T1".
				string tempTopicID = arrTopicIDs[i].Trim();
				for (int j=0; j < topicList.Length; j++)
				{
					if (topicList[j].TopicID == tempTopicID)
					{
						xmlTextWriter.WriteStartElement("Topic");
						xmlTextWriter.WriteAttributeString("ID", tempTopicID);
						xmlTextWriter.WriteAttributeString("IsFileExisted", topicList[j].IsFileExisted.ToString());
						xmlTextWriter.WriteAttributeString("IsUpdateAvailable", topicList[j].IsUpdateAvailable.ToString());
						xmlTextWriter.WriteAttributeString("IsTopicAvailable", "True");
						xmlTextWriter.WriteEndElement();
						// Stops at the first matching container, so duplicate TopicIDs in
						// topicList give one element; a requested ID with no match writes nothing,
						// and IsTopicAvailable is "True" on every element written.
						break;
					}
				}
			}
			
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
