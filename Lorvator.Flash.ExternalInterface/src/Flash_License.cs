/*
 * Wraps a single license flag and serializes it as a License event whose Lic child holds "True" or
 * "False".
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_License.
	/// </summary>
	public class Flash_License
	{
		
		/// <summary>
		/// Defaults to false, so a fresh instance reports &lt;Lic&gt;False&lt;/Lic&gt; until
		/// License is set.
		/// </summary>
		private bool license = false;
		
		#region Public Properties
		public bool License
		{
			get 
			{
				return license;
			}
			set 
			{
				license = value;
			}
		}
		#endregion

		#region Output XML to Client (Active Flash)
		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="License">
		///			<Lic>True</Lic>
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
			xmlTextWriter.WriteAttributeString("name", "License");
			// WriteElementString writes Lic as a complete element, so the three end calls that
			// follow close event, flashplayer and lorvator.
			xmlTextWriter.WriteElementString("Lic", license.ToString());
			xmlTextWriter.WriteEndElement();
    
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}

		#endregion
	}
}
