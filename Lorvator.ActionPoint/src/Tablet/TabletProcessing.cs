/*
 * Drives other windows with simulated keystrokes and keeps the shared tablet settings: Win32
 * FindWindow/SendMessage target a window by its title, while SendKeys goes to whichever window is
 * active. Soft-key numbers are mapped to Ctrl shortcuts. A shared ListManager and a shared
 * TemplateFile are created lazily; the template's backing file is first extracted from a resource
 * in a neighbouring executable when it is missing. Action enums are turned into fixed English or
 * localized display labels, and the English labels are parsed back. TabletList keeps a tree of
 * TabletListItem with a cursor that moves down by child ID and up through Parent links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Tablet {
	public class TabletProcessing {

		#region Tablet Stuff...

		/// <summary>
		/// Shared by every caller through the ListManager property; it stays null until the
		/// property is first read.
		/// </summary>
		private static ListManager listManager;

		/// <summary>
		/// The getter builds an instance on first read. Assigning null through the setter makes the
		/// next read build a fresh one.
		/// </summary>
		public static ListManager ListManager {
			get {
				if (listManager == null)
					listManager = new ListManager();
				return listManager;
			}
			set { listManager = value; }
		}

		/// <summary>
		/// Win32 window message codes; the SYS variants are the forms a window receives for Alt
		/// combinations and F10.
		/// </summary>
		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x101;
		private const int WM_CHAR = 0x0102;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;
		private const int WM_SETTEXT = 0x000C;
		/// <summary>
		/// With a null class name the window is matched by title alone; if no window has that title
		/// the handle is IntPtr.Zero.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("User32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("User32.dll")]
		public static extern int PostMessage(int hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Brings the window titled "ContentManager" to the front. If it is not found,
		/// SetForegroundWindow gets a zero handle and its false result is ignored.
		/// </summary>
		public static void ConnectFocus() {
			IntPtr handlePPTNShow;
			bool found;
			handlePPTNShow = FindWindow(null, "ContentManager");
			found = true;
			SetForegroundWindow(handlePPTNShow);
		}

		/// <summary>
		/// Sends a down/up pair synchronously, with lParam 0 (no repeat count or scan code). Pass a
		/// plain key code: any modifier flags in the Keys value go into wParam unchanged, because
		/// the whole enum value is converted.
		/// </summary>
		public static void SendKey(string wName, Keys key) {
			IntPtr hwnd;
			hwnd = FindWindow(null, wName);
			//send the key press!  
			SendMessage(hwnd, WM_KEYDOWN, Convert.ToInt32(key), 0);
			SendMessage(hwnd, WM_KEYUP, Convert.ToInt32(key), 0);
		}

		/// <summary>
		/// Same as SendKey, but uses the system-key messages, so the target window treats the key
		/// as pressed together with Alt.
		/// </summary>
		public static void SendSysKey(string wName, Keys key) {
			IntPtr hwnd;
			hwnd = FindWindow(null, wName);
			//send the key press!  
			SendMessage(hwnd, WM_SYSKEYDOWN, Convert.ToInt32(key), 0);
			SendMessage(hwnd, WM_SYSKEYUP, Convert.ToInt32(key), 0);
		}

		/// <summary>
		/// WM_CHAR delivers the character itself (its UTF-16 code unit as wParam), so no key
		/// down/up pair or key mapping is involved.
		/// </summary>
		public static void SendChar(string wName, char c) {
			IntPtr hwnd;
			hwnd = FindWindow(null, wName);
			SendMessage(hwnd, WM_CHAR, c, 0);
		}

		/// <summary>
		/// Uses SendKeys syntax ("^" is Ctrl, braces name special keys). SendWait returns only
		/// after the keys have been processed, and they go to the active window rather than to a
		/// named one.
		/// </summary>
		public static void MySend(string keys) {
			SendKeys.SendWait(keys);
		}

		/// <summary>
		/// Casts the number to DefaultSoftKeys and sends the matching shortcut to the active
		/// window; a value matching no listed member sends nothing. For example, a softKey equal to
		/// DefaultSoftKeys.Copy sends "^c", which is Ctrl+C.
		/// </summary>
		public static void SendKey(int softKey) {
			if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.NewFile)
				MySend("^n");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.OpenFile)
				MySend("^o");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Copy)
				MySend("^c");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Paste)
				MySend("^v");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Delete) {
				// The Delete key goes out first and the "ClearScreen" command follows, so the
				// active window handles the deletion before the command is sent.
				MySend("{delete}");
				WizTeach.SendCommand("ClearScreen");
			} else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Undo)
				MySend("^z");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Redo)
				MySend("^y");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Pen)
				MySend("^p");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Highlight)
				MySend("^h");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Line)
				MySend("^l");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Text)
				MySend("^t");
			else if (((DefaultSoftKeys)(softKey)) == DefaultSoftKeys.Media)		
				MySend("^m");
		}
		#endregion
		#region Template Xml Files for SoftKeys

		/// <summary>
		/// Static fields initialize in textual order, so this must stay above DefaultTemplateFile.
		/// Otherwise that Path.Combine would receive null and the type initializer would throw.
		/// </summary>
		private static string TemplateFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"Lorvator\\Mappings\\");
		/// <summary>
		/// The soft-key mapping file that HotKeyManager loads, and the file
		/// ExtractDefaultTemplateFile writes.
		/// </summary>
		private static string DefaultTemplateFile = Path.Combine(TemplateFilesPath, "default.qmp");
		/// <summary>
		/// Cached template shared by every caller; built on the first read of HotKeyManager.
		/// </summary>
		private static TemplateFile hotKeyManager;

		/// <summary>
		/// On first read the default mapping file is extracted if it is missing, then loaded.
		/// Extraction fails silently, so TemplateFile is still constructed with the path even when
		/// no file was written.
		/// </summary>
		public static TemplateFile HotKeyManager {
			get {
				if (hotKeyManager == null) {
					if (!File.Exists(TabletProcessing.DefaultTemplateFile))
						ExtractDefaultTemplateFile();
					hotKeyManager = new TemplateFile(DefaultTemplateFile);
				}
				return hotKeyManager;
			}
			set { hotKeyManager = value; }
		}

		/// <summary>
		/// Writes default.qmp from the byte-array resource "Default" in the
		/// "HotKeys_Manager.Properties.Resources" set of "HotKeys Manager.exe" in the ActionPoint
		/// assembly folder. It returns quietly if that executable is absent. Exceptions are traced,
		/// not thrown, so callers cannot tell whether a file was produced.
		/// </summary>
		private static void ExtractDefaultTemplateFile() {
			// Created before anything else, so Save has a folder to write into.
			if (!Directory.Exists(TemplateFilesPath))
				Directory.CreateDirectory(TemplateFilesPath);

			string fsource = ActionPoint.AssemblyDirectory;	//HKManager folder
			fsource = Path.Combine(fsource, "HotKeys Manager.exe");
			if (!File.Exists(fsource)) return;

			System.Reflection.Assembly fassembly = null;
			try {
				fassembly = System.Reflection.Assembly.LoadFile(fsource);
				System.Resources.ResourceManager rm = new System.Resources.ResourceManager("HotKeys_Manager.Properties.Resources", fassembly);

				// If the resource is not a byte array, the cast throws InvalidCastException, which
				// the catch below traces.
				Byte[] qmm = (Byte[])rm.GetObject("Default");
				if (qmm != null) {
					MemoryStream ms;
					ms = new MemoryStream(qmm);
					XmlDocument doc = new System.Xml.XmlDocument();
					// The bytes are parsed as XML before saving, so malformed data throws here and
					// nothing is written to disk.
					doc.Load(ms);
					doc.Save(TabletProcessing.DefaultTemplateFile);
					ms.Close();
					ms.Dispose();
					qmm = null;
				}
			} catch (System.Exception er) {
				System.Diagnostics.Trace.WriteLine(er.ToString());
			}
		}

		/// <summary>
		/// Fixed English labels for the action types. The Keystroke_* labels end in " + " so a key
		/// name can be appended for display. GetActionTypeFromFriendlyName turns each label back
		/// into the same value.
		/// </summary>
		public static string GetActionTypeFriendlyName(SoftkeyActions action) {
			try {
				switch (action) {
					case SoftkeyActions.OpenApplication: return "Open Application";
					case SoftkeyActions.OpenFile: return "Open File";
					case SoftkeyActions.OpenWebsite: return "Open Website";
					case SoftkeyActions.Keystroke: return "Keystroke";
					case SoftkeyActions.Keystroke_CTRL: return "Keystroke: CTRL + ";
					case SoftkeyActions.Keystroke_ALT: return "Keystroke: ALT + ";
					case SoftkeyActions.Keystroke_CTRL_ALT: return "Keystroke: CTRL + ALT + ";
					case SoftkeyActions.Keystroke_CTRL_SHIFT: return "Keystroke: CTRL + SHIFT + ";
					case SoftkeyActions.Keystroke_ALT_SHIFT: return "Keystroke: ALT + SHIFT + ";
					case SoftkeyActions.Keystroke_CTRL_ALT_SHIFT: return "Keystroke: CTRL + ALT + SHIFT + ";
					case SoftkeyActions.ListOfActions: return "List of Actions";
					case SoftkeyActions.RemoteFunction: return "Remote Function";
					case SoftkeyActions.None: return "None";

					// Values without a listed label, including undefined numeric values, display
					// as the enum name or number.
					default: return action.ToString();
				}
			} catch (System.Exception) {
				return "None";
			}
		}

		/// <summary>
		/// Localized counterpart of GetActionTypeFriendlyName. Most labels come from the shared
		/// localizer. For the CTRL combinations, a non-English UI gets the localized word for
		/// "Keystroke" followed by the English modifier suffix; for example Keystroke_CTRL becomes
		/// that word plus ": CTRL + ". ALT and ALT_SHIFT have their own string IDs. On any
		/// exception the error is traced and "Undefined" is returned.
		/// </summary>
		public static string GetLocalizedActionTypeFriendlyName(SoftkeyActions action) {
			try {
				switch (action) {
					case SoftkeyActions.OpenApplication: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_OpenApplication);
					case SoftkeyActions.OpenFile: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_OpenFile);
					case SoftkeyActions.OpenWebsite: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_OpenWebsite);
					case SoftkeyActions.Keystroke: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke);
					case SoftkeyActions.Keystroke_CTRL: return ReadCsv.IsEnglish ? "Keystroke: CTRL + " : ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke) + ": CTRL + ";
					case SoftkeyActions.Keystroke_ALT: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke_ALT);
					case SoftkeyActions.Keystroke_CTRL_ALT: return ReadCsv.IsEnglish ? "Keystroke: CTRL + ALT + " : ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke) + ": CTRL + ALT + ";
					case SoftkeyActions.Keystroke_CTRL_SHIFT: return ReadCsv.IsEnglish ? "Keystroke: CTRL + SHIFT + " : ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke) + ": CTRL + SHIFT + ";
					case SoftkeyActions.Keystroke_ALT_SHIFT: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke_ALT_SHIFT);
					case SoftkeyActions.Keystroke_CTRL_ALT_SHIFT: return ReadCsv.IsEnglish ? "Keystroke: CTRL + ALT + SHIFT + " : ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Keystroke) + ": CTRL + ALT + SHIFT + ";
					case SoftkeyActions.ListOfActions: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ListOfActions);
					case SoftkeyActions.RemoteFunction: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_RemoteFunction);
					// None is read through the localizer's indexer with a label key, unlike the
					// GetStringID calls above.
					case SoftkeyActions.None: return ReadCsv.SharedLocalizer[Strings.Label.None];

					default: return action.ToString();
				}
			} catch(Exception ef) {
				Trace.WriteLine(ef.ToString());
				return "Undefined";
			}
		}

		/// <summary>
		/// Exact, case-sensitive match on the English labels only, so localized labels come back as
		/// None unless they equal an English label or an enum name.
		/// </summary>
		public static SoftkeyActions GetActionTypeFromFriendlyName(string name) {
			try {
				switch (name) {
					case "Open Application": return SoftkeyActions.OpenApplication;
					case "Open File": return SoftkeyActions.OpenFile;
					case "Open Website": return SoftkeyActions.OpenWebsite;
					case "Keystroke": return SoftkeyActions.Keystroke;
					case "Keystroke: CTRL + ": return SoftkeyActions.Keystroke_CTRL;
					case "Keystroke: ALT + ": return SoftkeyActions.Keystroke_ALT;
					case "Keystroke: CTRL + ALT + ": return SoftkeyActions.Keystroke_CTRL_ALT;
					case "Keystroke: CTRL + SHIFT + ": return SoftkeyActions.Keystroke_CTRL_SHIFT;
					case "Keystroke: ALT + SHIFT + ": return SoftkeyActions.Keystroke_ALT_SHIFT;
					case "Keystroke: CTRL + ALT + SHIFT + ": return SoftkeyActions.Keystroke_CTRL_ALT_SHIFT;
					case "List of Actions": return SoftkeyActions.ListOfActions;
					case "Remote Function": return SoftkeyActions.RemoteFunction;
					case "None": return SoftkeyActions.None;

					// Enum.Parse also accepts member names (e.g. "Keystroke_CTRL") and numeric
					// strings. Unknown names, an empty string or null throw, and the catch below
					// turns that into None.
					default: return (SoftkeyActions)Enum.Parse(typeof(SoftkeyActions), name);
				}
			} catch (System.Exception) {
				return SoftkeyActions.None;
			}
		}

		/// <summary>
		/// English labels, several of which differ from the member names: Select is "Pointer Tool",
		/// WindowBlind is "Window Shade", Play is "Media Control". LorvatorActions.None falls to
		/// the default and prints as "None".
		/// </summary>
		public static string GetActionFriendlyName(LorvatorActions action) {
			try {
				switch (action) {
					case LorvatorActions.ToolPen: return "Pen Tool";
					case LorvatorActions.ToolHighlight: return "Highlight Tool";
					case LorvatorActions.ToolLine: return "Line Tool";
					case LorvatorActions.ToolText: return "Text Tool";
					case LorvatorActions.ToolMedia: return "Import Media";
					case LorvatorActions.WindowBlind: return "Window Shade";
					case LorvatorActions.LaserPointer: return "Laser Pointer";
					case LorvatorActions.Select: return "Pointer Tool";
					case LorvatorActions.Mouse: return "Mouse Tool";                  
					case LorvatorActions.KeyBoard: return "Keyboard Tool";
					case LorvatorActions.Function: return "Function Select";
					case LorvatorActions.Play: return "Media Control";
					case LorvatorActions.Pick: return "Pick Participant";
					case LorvatorActions.Show: return "Show Presentation";
					case LorvatorActions.Insert: return "Insert Slide";
					case LorvatorActions.Pose: return "Pose Question";
					case LorvatorActions.Timer: return "Add Time";
					case LorvatorActions.Stop: return "Stop Question";
					case LorvatorActions.PrivateGraph: return "Private Graph";
					case LorvatorActions.PublicGraph: return "Public Graph";
					case LorvatorActions.ShowTrayMenu: return "Show Tray Menu";

					default: return action.ToString();
				}
			} catch (System.Exception) {
				return "None";
			}
		}

		/// <summary>
		/// Localized counterpart of GetActionFriendlyName. Three cases look up numeric IDs taken
		/// from the Strings.Label and Strings.Action enums rather than dedicated string IDs. The
		/// fallback for an exception also goes through the localizer.
		/// </summary>
		public static string GetLocalizedActionFriendlyName(LorvatorActions action) {						
			try {
				switch (action) {
					case LorvatorActions.ToolPen: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ToolPen);
					case LorvatorActions.ToolHighlight: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ToolHighlight);
					case LorvatorActions.ToolLine: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ToolLine);
					case LorvatorActions.ToolText: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ToolText);// "Text Tool";
					case LorvatorActions.ToolMedia: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ToolMedia);// "Import Media";
					case LorvatorActions.WindowBlind: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_WindowBlind);// "Window Shade";
					case LorvatorActions.LaserPointer: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_LaserPointer);// "Laser Pointer";
					case LorvatorActions.Select: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Select);// "Pointer Tool";
					case LorvatorActions.Mouse: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Mouse);// "Mouse Tool";                  
					case LorvatorActions.KeyBoard: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_KeyBoard);// "Keyboard Tool";
					case LorvatorActions.Function: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Function);// "Function Select";
					case LorvatorActions.Play: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Play);// "Media Control";
					case LorvatorActions.Pick: return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.PickParticipant);// "Pick Participant";
					case LorvatorActions.Show: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Show);// "Show Presentation";
					case LorvatorActions.Insert: return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Action.InsertSlide); // "Insert Slide";
					case LorvatorActions.Pose: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Pose);// "Pose Question";
					case LorvatorActions.Timer: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_Timer);// "Add Time";
					case LorvatorActions.Stop: return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Action.STOP_QUESTION);// "Stop Question";
					case LorvatorActions.PrivateGraph: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_PrivateGraph);// "Private Graph";
					case LorvatorActions.PublicGraph: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_PublicGraph);// "Public Graph";
					case LorvatorActions.ShowTrayMenu: return ReadCsv.SharedLocalizer.GetStringID(Strings.ActionPointTabletProcessing_ShowTrayMenu);// "Show Tray Menu";

					default: return action.ToString();
				}
			} catch (System.Exception) {
				return ReadCsv.SharedLocalizer.GetStringID((int)Strings.Label.None);
			}
		}

		/// <summary>
		/// Reverse of GetActionFriendlyName on the English labels. Any other text is tried as an
		/// enum member name, and anything unparsable, including null, gives LorvatorActions.None.
		/// </summary>
		public static LorvatorActions GetActionFromFriendlyName(string name) {
			try {
				switch (name) {
					case "Pen Tool": return LorvatorActions.ToolPen;
					case "Highlight Tool": return LorvatorActions.ToolHighlight;
					case "Line Tool": return LorvatorActions.ToolLine;
					case "Text Tool": return LorvatorActions.ToolText;
					case "Import Media": return LorvatorActions.ToolMedia;
					case "Window Shade": return LorvatorActions.WindowBlind;
					case "Laser Pointer": return LorvatorActions.LaserPointer;
					case "Pointer Tool": return LorvatorActions.Select;
					case "Mouse Tool": return LorvatorActions.Mouse;                  
					case "Keyboard Tool": return LorvatorActions.KeyBoard;
					case "Function Select": return LorvatorActions.Function;
					case "Media Control": return LorvatorActions.Play;
					case "Pick Participant": return LorvatorActions.Pick;
					case "Show Presentation": return LorvatorActions.Show;
					case "Insert Slide": return LorvatorActions.Insert;
					case "Pose Question": return LorvatorActions.Pose;
					case "Add Time": return LorvatorActions.Timer;
					case "Stop Question": return LorvatorActions.Stop;
					case "Private Graph": return LorvatorActions.PrivateGraph;
					case "Public Graph": return LorvatorActions.PublicGraph;
					case "Show Tray Menu": return LorvatorActions.ShowTrayMenu;

					default: return (LorvatorActions)Enum.Parse(typeof(LorvatorActions), name);
				}
			} catch (System.Exception) {
				return LorvatorActions.None;
			}
		}
		#endregion //Template
	}

	/// <summary>
	/// Menu tree with a cursor. The root carries the constructor label, has ID 0 and no parent.
	/// Navigation changes only currentItem, never the tree.
	/// </summary>
	public class TabletList : ITabletList {
		private TabletListItem root;
		/// <summary>
		/// Cursor for every query; it starts at root, and SelectItem and LevelUp move it.
		/// </summary>
		private TabletListItem currentItem;
		public TabletList(string label) {
			root = new TabletListItem();
			root.Text = label;
			root.ID = 0;
			root.Parent = null;
			currentItem = root;
		}
		/// <summary>
		/// Always the root's children, whatever the cursor position.
		/// </summary>
		public List<TabletListItem> Items {
			get { return root.Nodes; }
		}

		/// <summary>
		/// Reference comparison: true only while the cursor is on the root object itself.
		/// </summary>
		public bool IsTopLevel() {
			if (currentItem == root) return true;
			return false;
		}

		/// <summary>
		/// Index 0 is the current item itself and 1..Count are its children. With 3 children, 0
		/// returns the current item, 2 returns Nodes[1], and 4 fails the bound check and returns
		/// null.
		/// </summary>
		public TabletListItem GetItemData(int index) {
			if (currentItem != null && index <= currentItem.Nodes.Count) {
				if (index == 0)
					return currentItem;
				return currentItem.Nodes[index - 1];
			} else
				return null;
		}

		/// <summary>
		/// Searches only the direct children of the cursor; the first child with a matching ID
		/// wins. Before descending, the child's Parent is set to the cursor so LevelUp can come
		/// back even if the tree was built without parent links. With no match, the cursor stays
		/// put and null is returned.
		/// </summary>
		public TabletListItem SelectItem(int ID) {
			if (currentItem != null) {
				foreach (TabletListItem menu in currentItem.Nodes) {
					if (menu.ID == ID) {
						menu.Parent = currentItem;
						currentItem = menu;
						return currentItem;
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Moves to the parent. At the root, whose Parent is null, or when the cursor is null, the
		/// cursor is set to the root. Returns the new cursor.
		/// </summary>
		public TabletListItem LevelUp() {
			if (currentItem != null && currentItem.Parent != null) {
				currentItem = currentItem.Parent;
			} else
				currentItem = root;
			return currentItem;
		}
		/// <summary>
		/// Counts children only, so valid GetItemData indices run from 0 to this count.
		/// </summary>
		public int GetItemCount() {
			if (currentItem != null) return currentItem.Nodes.Count;
			else return 0;
		}

	}
}
