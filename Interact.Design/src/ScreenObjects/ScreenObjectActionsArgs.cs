using System;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	///This class is an event argument class that adds the requisite fields neessary for
	/// the screenobject Event handling and coping with  undo redo stuff, because I didnt find a class
	/// that could do it better
	/// </summary>
	public class ScreenObjectActionsArgs : System.EventArgs
	{
		private ScreenObjectActionTypes screenObjectActionType;
		private ScreenObject screenObject;
		
		/// <summary>
		/// Returns the ScreenObjectActionType.  Used in the event handler, 
		/// during an ScreenObjectPropertyChanging event.
		/// </summary>
		public ScreenObjectActionTypes ScreenObjectActionType
		{
			get
			{
				return screenObjectActionType;
			}
		}
		
		/// <summary>
		/// Returns the ScreenObject.  Used in the event handler, during an 
		/// ScreenObjectPropertyChanging event.
		/// </summary>
		public ScreenObject ScreenObject 
		{
			get
			{
				return screenObject;
			}
		}
		
		/// <summary>
		/// Neither argument is checked, so a null screenObject reaches handlers as is.
		/// </summary>
		public ScreenObjectActionsArgs(ScreenObject screenObject, ScreenObjectActionTypes screenObjectActionType)
		{
			this.screenObjectActionType = screenObjectActionType;
			this.screenObject = screenObject;
		}
	}
}
