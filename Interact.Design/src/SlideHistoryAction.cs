/*
 * Records that one screen object was added to or removed from the workspace's current slide, so
 * the change can be reversed. The constructor packs the action type and object into a private
 * serializable data object. OnUndo clears the selection, applies the opposite change to
 * Workspace.Slide's screen objects and returns a new action of the opposite type, so undoing that
 * result reapplies the original change. If no slide is open, nothing changes and null is returned.
 */
using System;

namespace Interact.Design
{
	public class SlideHistoryAction : HistoryAction
	{
		DocumentWorkspace workspace;
		SlideHistoryActionData data;
	    
		public DocumentWorkspace Workspace
		{
			get { return workspace; }
			set { workspace = value; }
		}

		#region NativeData


		[Serializable()]
		private sealed class SlideHistoryActionData : HistoryActionData, System.Runtime.Serialization.ISerializable
		{
			Interact.Design.ScreenObjects.ScreenObject screenObject;
			SlideActionTypes slideActionType;

			public Interact.Design.ScreenObjects.ScreenObject ScreenObject
			{
				get { return screenObject; }
			}

			public SlideActionTypes SlideActionType
			{
				get { return slideActionType; }
			}

			public SlideHistoryActionData(Interact.Design.ScreenObjects.ScreenObject screenObject, SlideActionTypes slideActionType)
			{
				this.screenObject = screenObject;
				this.slideActionType = slideActionType;
			}

			protected override void Dispose(bool disposing)
			{
			}

			#region Serializing

			private SlideHistoryActionData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				// Reads back both values under the same keys GetObjectData writes below; each is
				// cast, so a stored value of another type throws here.
				this.screenObject = (Interact.Design.ScreenObjects.ScreenObject) info.GetValue("_screenObject", new object().GetType());
				this.slideActionType = (SlideActionTypes) info.GetValue("_slideActionType", new object().GetType());
			}

			public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				info.AddValue("_screenObject", screenObject);
				info.AddValue("_slideActionType", slideActionType);
			}
			#endregion

		}

		#endregion

		#region Ctors

		/// <summary>
		/// Returns a copy made by the object's own Clone; a null screenObject throws.
		/// </summary>
		public Interact.Design.ScreenObjects.ScreenObject Clone(Interact.Design.ScreenObjects.ScreenObject screenObject)
		{
			return (Interact.Design.ScreenObjects.ScreenObject) screenObject.Clone();
		}
		

		public SlideHistoryAction(string name, System.Drawing.Image image, DocumentWorkspace workspace,
			SlideActionTypes slideActionType, Interact.Design.ScreenObjects.ScreenObject screenObject) :
			base(name, image)
		{
			this.workspace = workspace;
			this.data = new SlideHistoryActionData(screenObject, slideActionType);
		}

		#endregion

		#region Overrides
		protected override HistoryAction OnUndo()
		{
			// Selection is cleared first, even when no slide is open and nothing else changes.
			Workspace.Deselect();
			SlideHistoryActionData data = this.data;
			Interact.Design.ScreenObjects.ScreenObject screenObject = data.ScreenObject;
			SlideHistoryAction result = null;
			// Any other action type leaves the slide untouched and returns null.
			switch (data.SlideActionType)
			{
				case SlideActionTypes.ObjectAdded:
					if (Workspace.Slide != null)
					{
						Workspace.Slide.ScreenObjects.Remove(screenObject);
						// The returned action reverses this undo: undoing it adds the same object
						// back, with the same name and image.
						result = new SlideHistoryAction(this.Name, this.Image , workspace, SlideActionTypes.ObjectRemoved, screenObject);
					}
					break;
				case SlideActionTypes.ObjectRemoved:
					if (Workspace.Slide != null)
					{
						Workspace.Slide.ScreenObjects.Add(screenObject);
						// Mirrors the case above: the re-added object is recorded as ObjectAdded,
						// so undoing it removes the object again.
						result = new SlideHistoryAction(this.Name, this.Image , workspace, SlideActionTypes.ObjectAdded, screenObject);
					}
					break;
			}
			return result;
		}
		#endregion
	}
}
