/*
 * Builds an application's key mappings from an XML node. The constructor reads the AppInfo names
 * and the optional Default and ID attributes, then turns each Mappings/Map child into an
 * ActionItem, with its nested Actions/Action entries as list items. ActionItem(int) then finds a
 * mapping by its soft key number.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace Lorvator.ActionPoint.Tablet
{
	public class ApplicationMapping
	{
		public string FriendlyName { get; set; }
		public string ProcessName { get; set; }
        public System.Guid? ID { get; set; }
		public bool IsDefault { get; set; }
		public string Filename { get;set; }

		public List<ActionItem> ActionItems { get; set; }

		public ApplicationMapping()
		{
			ActionItems = new List<ActionItem>();
		}

		public ApplicationMapping(XmlNode appNode)
		{
			ActionItems = new List<ActionItem>();

			// Only the attribute's presence matters, so any value, even "false", sets IsDefault.
			if(appNode.Attributes["Default"] != null)
				IsDefault = true;
			
			FriendlyName = appNode.SelectSingleNode("AppInfo/FriendlyName").InnerText;
			ProcessName = appNode.SelectSingleNode("AppInfo/ProcessName").InnerText;
            
            // An absent ID attribute leaves ID null, and an empty or unparseable value also ends
            // as null instead of throwing.
            if (appNode.Attributes["ID"] != null)
            {
                this.ID = null;
                var strValue = appNode.Attributes["ID"].Value;
                if (!string.IsNullOrEmpty(strValue))
                {
                    try
                    {
                        this.ID = new System.Guid(strValue);
                    }
                    catch 
                    {
                        this.ID = null;
                    }
                }
            }

			XmlNodeList list = appNode.SelectNodes("Mappings/Map");

			foreach (XmlNode node in list)
			{
				// Action, ActionName, ActionType, Active and the Key attribute must exist on every
				// Map, because SelectSingleNode returns null for a missing node. Active must also
				// parse as true or false.
				ActionItem ai = new ActionItem
				                {
                                    Action = node.SelectSingleNode("Action").InnerText,
									ActionName = node.SelectSingleNode("ActionName").InnerText,
									ActionType = TabletProcessing.GetActionTypeFromFriendlyName(node.SelectSingleNode("ActionType").InnerText),
									Active = bool.Parse(node.SelectSingleNode("Active").InnerText),
									KeyNumber = node.SelectSingleNode("@Key").Value,
								};

				// A Map without a SoftKey attribute gets soft key 0.
				ai.SoftKeyNumber = node.SelectSingleNode("@SoftKey") != null ? System.Convert.ToInt32(node.SelectSingleNode("@SoftKey").Value) : 0;

				ai.ReadOnly = ( node.SelectSingleNode("@ReadOnly") == null ? false : true );
				ai.Locked = ( node.SelectSingleNode("@Locked") == null ? false : true );

				string imageString = null;
				imageString = node.SelectSingleNode("Image").InnerText;

				// The Image child must exist, but it may be empty, which leaves Image null;
				// otherwise its text is Base64-decoded into an image.
				if (!string.IsNullOrEmpty(imageString))
				{
					byte[] img = System.Convert.FromBase64String(imageString);
					var ms = new MemoryStream(img, 0, img.Length);
					ms.Write(img, 0, img.Length);
					ai.Image = Image.FromStream(ms);
				}
				XmlNodeList actionNodes = node.SelectNodes("Actions/Action");
				ai.ListItems = new List<ActionItem>();
				foreach (XmlNode actionNode in actionNodes)
				{
					// Nested items carry only Action, ActionName and ActionType, and their other
					// fields keep their defaults.
					ActionItem listItem = new ActionItem
					                      {
					                      	Action = actionNode.SelectSingleNode("Action").InnerText,
					                      	ActionName = actionNode.SelectSingleNode("ActionName").InnerText,
					                      	ActionType = TabletProcessing.GetActionTypeFromFriendlyName(actionNode.SelectSingleNode("ActionType").InnerText),
					                      };
					ai.ListItems.Add(listItem);
				}
				ActionItems.Add(ai);
			}
		}

		/// <summary>
		/// A linear search returns the first item whose SoftKeyNumber equals Key, or null. Maps
		/// without a SoftKey get 0, so Key 0 returns the first of them.
		/// </summary>
		public ActionItem ActionItem(int Key)
		{
			foreach (ActionItem item in ActionItems)
			{
				if (item.SoftKeyNumber == Key)
					return item;
			}
			return null;
		}
	}
}
