using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Interact.Design.ScreenObjects;
using Lorvator.Utility;

namespace Interact.Design
{
    /// <summary>
    /// A ScreenObject history action for control surface operations.
    /// </summary>
    /// <remarks>All operations update the entire slide set.</remarks>
    public class ScreenObjectHistoryAction : HistoryAction
    {
        #region Properties

        /// <summary>
        /// The workspace and slide are captured at creation so undo acts on the slide the change
        /// happened on.
        /// </summary>
        protected DocumentWorkspace workspace;
        public DocumentWorkspace Workspace
        {
            get { return workspace; }
            set { workspace = value; }
        }

        protected Slide slide;
        public Slide Slide
        {
            get
            {
                return slide;
            }
            set
            {
                slide = value;
            }
        }

        protected ScreenObjectHistoryActionData data;
        #endregion // Properties

        #region Dispose
        ///<remarks>
        /// this needs to be public so lesson library can dispose history action data explicitly a bit after the fact.
        /// The ActionPoint assembly (dependency) has a public virutal dispose method.
        ///</remarks>
        public void DisposeData()
        {
            if (data != null)
                data.Dispose();
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the ScreenObjectHistoryAction class.
        /// </summary>
        /// <param name="name">The name of the action.</param>
        /// <param name="image">The image for the action.</param>
        /// <param name="workspace">The workspace for the action.</param>
        /// <param name="layerIndex">The specific layer index for the action.</param>
        /// <param name="screenObjectAction">THe ScreenObject action type.</param>
        /// <param name="screenObject">The specific ScreenObject object for the action.</param>
        public ScreenObjectHistoryAction(string name, Image image, DocumentWorkspace workspace, int layerIndex,
            ScreenObjectActionTypes screenObjectAction, ScreenObject screenObject, Slide slide, int ZOrder)
            : base(name, image)
        {
            // Creating an action has side effects: it refreshes the workspace and slide-set
            // control unless updates are suspended, and it always marks the document dirty.
            this.workspace = workspace;
            if (!ScreenObject.Workspace.SuspendSlideSetControlUpdate)
            {
                // The refresh is skipped while the pen tool is active, so pen actions do not
                // trigger a refresh each time one is recorded.
                if (ScreenObject.Workspace.Environment.Tool == null || ScreenObject.Workspace.Environment.Tool.GetType() !=
                    typeof(PenScreenObjectTool))
                {
                    ScreenObject.Workspace.Update();
                    ScreenObject.Workspace.UpdateSlideSetControl();
                }
            }
            ScreenObject.Workspace.InteractDocument.Dirty = true;
            this.slide = slide;
            ScreenObjectHistoryActionData data =
                new ScreenObjectHistoryActionData(layerIndex, screenObject, screenObjectAction, ZOrder);

            this.data = data;
        }

        /// <summary>
        /// Undoes the ScreenObject action specified in the ScreenObject action data.
        /// </summary>
        /// <returns>The inverse history action for the undone action or null if the inverse action cannot be formed.</returns>
        protected override HistoryAction OnUndo()
        {
            ScreenObjectHistoryActionData data = this.data;

            ScreenObjectActionTypes screenObjectActionType;

            // Determine the inverse ScreenObject action to put in the inverse action.
            switch (data.ScreenObjectActionType)
            {
                case ScreenObjectActionTypes.Added:
                    screenObjectActionType = ScreenObjectActionTypes.Removed;
                    break;

                case ScreenObjectActionTypes.Removed:
                    screenObjectActionType = ScreenObjectActionTypes.Added;
                    break;

                case ScreenObjectActionTypes.Modified:
                    screenObjectActionType = ScreenObjectActionTypes.Modified;
                    break;

                default:
                    return null;
            }

            ScreenObject screenObject = data.ScreenObject;
            // Retrieve a ScreenObject's information from the current presentation, if it exists.
            ScreenObject currentScreenObject = this.slide.GetScreenObject(screenObject.ID);
            bool ScreenObjectExistsInPresent = (currentScreenObject != null);

            // Undo logic based on ScreenObject action type:
            //  - for Add    : If the ScreenObject exists in the slide, remove it.  Otherwise, do nothing.
            //  - for Remove : If the ScreenObject exists in the slide, remove it, then add a clone of the archived ScreenObject. Otherwise, do nothing.
            //  - for Modify : If the ScreenObject exists in the slide, remove it, then add a clone of the archived ScreenObject. Otherwise, do nothing.

            // If ScreenObject does not exist in relation to the action type, perform no action.
            if ((screenObjectActionType != ScreenObjectActionTypes.Added) && !ScreenObjectExistsInPresent)
                return null;

            // When the inverse is Added, the undone action was a removal and the object is not on
            // the slide. A clone of the archive then stands in for the object carried by the
            // inverse action.
            if (screenObjectActionType == ScreenObjectActionTypes.Added)
            {
                currentScreenObject = (ScreenObject)screenObject.Clone();
            }


            // The z-order is read before removal so the inverse action can restore the same
            // stacking position.
            int ZOrder = currentScreenObject.ZOrder;
            if (screenObjectActionType != ScreenObjectActionTypes.Added)
            {
                // Undo the action by removing the ScreenObject that was acted upon.
                Dictionary<string, MediaEntry> MediaItems = new Dictionary<string, MediaEntry>();
                // Media references are released before removal to keep MediaManager counts in step
                // with what is on the slide.
                currentScreenObject.GetMediaItems(MediaItems, this.workspace.InteractDocument.ID);
                MediaManager.SharedInstance.DecrementMediaReferences(MediaItems, this.workspace.InteractDocument.ID);
                using (Region selectionRegion = currentScreenObject.SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(selectionRegion);
                }

                this.Slide.ScreenObjects.Remove(currentScreenObject);
            }

            // The archived object itself is put back at its recorded z-order, and its media
            // references are re-counted first.
            if (screenObjectActionType != ScreenObjectActionTypes.Removed)
            {
                // Put back a clone of the ScreenObject that was acted upon to restore the ScreenObject.
                Dictionary<string, MediaEntry> MediaItems = new Dictionary<string, MediaEntry>();
                screenObject.GetMediaItems(MediaItems, this.workspace.InteractDocument.ID);
                MediaManager.SharedInstance.AddMediaReferencesWithFileNamesWithCounts(MediaItems,
                    this.workspace.InteractDocument.ID);

                this.Slide.ScreenObjects.Add(screenObject, data.ZOrder);
                using (Region selectionRegion = screenObject.SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(selectionRegion);
                }
            }

            // Return the inverse history action with the shared history action data.
            return new ScreenObjectHistoryAction(this.Name, this.Image, workspace, data.LayerIndex, screenObjectActionType,
                currentScreenObject, this.slide, ZOrder);
        }

        /// <summary>
        /// A ScreenObject history action data object.
        /// </summary>
        [Serializable]
        protected sealed class ScreenObjectHistoryActionData : HistoryActionData, ISerializable
        {
            /// <summary>
            /// Guards against releasing the archived object's resources twice.
            /// </summary>
            private bool m_disposed;
            #region Properties

            private Type screenObjectType;
            private ScreenObjectActionTypes screenObjectActionType;

            public Type ScreenObjectType
            {
                get { return screenObjectType; }
                set { screenObjectType = value; }
            }

            private int layerIndex;
            public int LayerIndex
            {
                get { return layerIndex; }
            }

            private ScreenObject screenObject;
            public ScreenObject ScreenObject
            {
                get { return screenObject; }
            }

            public ScreenObjectActionTypes ScreenObjectActionType
            {
                get { return screenObjectActionType; }
            }

            private int _zOrder;

            public int ZOrder
            {
                get { return this._zOrder; }
                set { this._zOrder = value; }
            }
            #endregion // Properties

            /// <summary>
            /// Initializes a new instance of the ScreenObjectHistoryActionData class.
            /// </summary>
            /// <param name="layerIndex">The layer index that the ScreenObject action was invoked from.</param>
            /// <param name="screenObject">The cloned ScreenObject that is acted upon.</param>
            /// <param name="screenObjectActionType">The type of ScreenObject action.</param>
            public ScreenObjectHistoryActionData(int layerIndex, ScreenObject screenObject,
                ScreenObjectActionTypes screenObjectActionType, int zOrder)
            {
                this.layerIndex = layerIndex;
                this.screenObject = screenObject;
                ScreenObjectType = screenObject.GetType();
                this.screenObjectActionType = screenObjectActionType;
                this._zOrder = zOrder;
            }

            /// <summary>
            /// Performs a custom image cleanup on the ScreenObject history action data.
            /// </summary>
            /// <param name="disposing">True if disposing of unmanaged resources.</param>
            protected override void Dispose(bool disposing)
            {
                if (!m_disposed)
                {
                    if (disposing)
                    {
                        if (screenObject != null)
                        {
                            // Releases the archived object's heavy resources by type. An equation
                            // is converted to base64 rather than dropped, so it can be redrawn if
                            // undo restores it.
                            screenObject.DisposeObjectcontrol();
                            if (screenObject is ScreenObjectImage)
                                (screenObject as ScreenObjectImage).UnloadImage();
                            if (screenObject is ScreenObjectImageLink)
                                (screenObject as ScreenObjectImageLink).UnloadImage();
                            if (screenObject is ScreenObjectMedia)
                                (screenObject as ScreenObjectMedia).UnloadMovie();
                            if (screenObject is ScreenObjectEquation)
                                (screenObject as ScreenObjectEquation).ConvertEquationImageToBase64StringAndDispose();
                        }

                    }
                    m_disposed = true;
                }
            }

            /// <summary>
            /// Special constructor that needs to be written so the member data in the ScreenObject can be serialized
            /// </summary>
            private ScreenObjectHistoryActionData(SerializationInfo info, StreamingContext context)
            {
                // Only the layer, action type, object type, ID and z-order are restored. The
                // object's own state is not carried across serialization.
                layerIndex = (int)info.GetDouble("_layerIndex");
                screenObjectActionType = (ScreenObjectActionTypes)info.GetValue("_screenObjectActionType", new object().GetType());
                ScreenObjectType = (Type)info.GetValue("_screenObjectType", new object().GetType());
                int ScreenObjectId = (int)info.GetValue("_ScreenObjectId", new object().GetType());
                _zOrder = (int)info.GetValue("_zOrder", new object().GetType());

                Object[] classsVariables = new Object[1];
                classsVariables[0] = ScreenObjectId;

                // The stored type must have a public constructor that takes the single int ID.
                screenObject = (ScreenObject)Activator.CreateInstance(ScreenObjectType, classsVariables);
            }
            /// <summary>
            /// Special method that needs to be written so the member data in the ScreenObject can be serialized
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                System.Console.WriteLine("Serialization via ISerializable.GetObjectData");
                // These key names must match the ones read by the serialization constructor.
                info.AddValue("_layerIndex", layerIndex);
                info.AddValue("_screenObjectActionType", screenObjectActionType);
                info.AddValue("_screenObjectType", screenObjectType);
                info.AddValue("_ScreenObjectId", ScreenObject.ID);
                info.AddValue("_zOrder", this._zOrder);
            }
        }
    }
}
