/*
 * Holds one mapped key of a tablet application mapping: its key numbers, state flags, action and
 * display name, optional image and nested list items. The two friendly-name properties are
 * recomputed through lookups on every read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Tablet
{
	public class ActionItem
	{
		public string KeyNumber { get; set; }
		public int SoftKeyNumber { get; set; }
		public bool Active { get; set; }
		public bool Locked { get; set; }
		public SoftkeyActions ActionType { get; set; }
		public string ActionTypeFriendlyName
		{
		    get { return TabletProcessing.GetLocalizedActionTypeFriendlyName(ActionType); }
		}
		public string Action { get; set; }
		public string ActionName { get; set; }
		public string LocalizedActionName
		{
            get { return Lorvator.Languages.ReadCsv.SharedLocalizer.GetString(ActionName); }
		}
		public List<ActionItem> ListItems { get; set; }

		public Image Image { get; set; }

		public bool ReadOnly { get; set; }

		public ActionItem This { get { return this; } }
	}
}
