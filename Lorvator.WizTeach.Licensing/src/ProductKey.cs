using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// The WizTeach side of a product key: the partners a key or dongle belongs to, and the Tools XML
	/// handed to the host with the licence.
	/// </summary>
	public class ProductKey
	{
		public enum Partner
		{
			Lorvator,
			Infocus,
			Optoma,
			Sanyo,
			Mevsa
		}

		/// <summary>
		/// Writes the tools as &lt;Tools&gt;&lt;Tool ToolID=".." Description=".." Licensed=".." /&gt;...&lt;/Tools&gt;.
		/// </summary>
		public string CreateXmlForTools(List<ToolClass> tools)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter XR = new XmlTextWriter(new StringWriter(sb));

			XR.WriteStartElement("Tools");
			foreach (ToolClass tool in tools)
			{
				XR.WriteStartElement("Tool");
				XR.WriteAttributeString("ToolID", tool.ToolID.ToString());
				XR.WriteAttributeString("Description", tool.Description);
				XR.WriteAttributeString("Licensed", tool.Licensed.ToString());
				XR.WriteEndElement();
			}
			XR.WriteEndElement();

			XR.Flush();
			XR.Close();

			return sb.ToString();
		}
	}
}
