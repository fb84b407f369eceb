using System.Collections.Generic;

namespace Lorvator.ActionPoint.Tablet
{
	/// <summary>
	/// What a soft key of a template's application mapping does (ActionItem.Action).
	/// </summary>
	public enum SoftkeyActions {
		None,
		OpenApplication,
		OpenFile,
		OpenWebsite,
		Keystroke,
		Keystroke_CTRL,
		Keystroke_ALT,
		Keystroke_CTRL_ALT,
		Keystroke_CTRL_SHIFT,
		Keystroke_ALT_SHIFT,
		Keystroke_CTRL_ALT_SHIFT,
		ListOfActions,
		RemoteFunction
	}

	/// <summary>
	/// The program's own functions a soft key can run.
	/// </summary>
	public enum LorvatorActions {
		None,
		ToolPen,
		ToolHighlight,
		ToolLine,
		ToolText,
		ToolMedia,
		WindowBlind,
		LaserPointer,
		Select,
		Mouse,
		KeyBoard,
		Function,
		Play,
		Pick,
		Show,
		Insert,
		Pose,
		Timer,
		Stop,
		PrivateGraph,
		PublicGraph,
		ShowTrayMenu
	}

	/// <summary>
	/// The tablet's fixed soft-key set, by the soft-key index the tablet sends (RemoteEvent value).
	/// </summary>
	public enum DefaultSoftKeys {
		NewFile,
		OpenFile,
		Copy,
		Paste,
		Delete,
		Undo,
		Redo,
		Pen,
		Highlight,
		Line,
		Text,
		Media,
		Volume0,
		Volume20,
		Volume40,
		Volume60,
		Volume80,
		Volume100
	}

	/// <summary>
	/// A soft-key list shown on the tablet, walked item by item (TabletList).
	/// </summary>
	public interface ITabletList {
		List<TabletListItem> Items { get; }
		bool IsTopLevel();
		TabletListItem SelectItem(int ID);
		TabletListItem LevelUp();
	}
}
