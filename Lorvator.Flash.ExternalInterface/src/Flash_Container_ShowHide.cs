/*
 * Serializes a show/hide status as an event whose name is built from the status itself: a Status
 * of "Show" yields event name "ShowHide_Show" plus a Status child holding "Show".
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_Container_ShowHide.
	/// </summary>
	public class Flash_Container_ShowHide
	{
		public string _status;

		public string Status
		{
			get 
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="ShowHide_Show">
		///			<Status>Show</Status>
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

			// A null status defaults to "Hide" through the property setter, which also changes the
			// stored value; any other string is used as is, so "" gives the event name "ShowHide_"
			// and an empty Status.
			if (Status == null) 
			{
				Status = @"Hide";
			}
			xmlTextWriter.WriteStartElement("event");
			xmlTextWriter.WriteAttributeString("name", "ShowHide_" + _status);

			xmlTextWriter.WriteElementString("Status", Status);
    
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}
	}
}
