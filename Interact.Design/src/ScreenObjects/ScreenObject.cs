/*
 * Abstract base for objects placed on a slide in the designer: it keeps each object's position,
 * size and rotation and turns them into rotation matrices for drawing, hit testing and repaint
 * regions. Selection is modelled by the presence of a tracker, whose knobs are repositioned after
 * every geometry change. Edits made from context menus, dialogs or the property grid are bracketed
 * by OnScreenObjectChanging before the change and OnScreenObjectChanged after it, which refreshes
 * the slide set control and marks the document dirty. Most members reach the document through the
 * static Workspace, while the per-instance DocumentWorkspace carries the zoom and property grid
 * subscriptions. Derived classes supply serialization, painting, cloning and tracker creation.
 */
#define TRACE
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Collections.Generic; using System.ComponentModel;using Interact.Design.ScreenObjects.Links;
using Interact.Design.Base.ScreenObjects; using Lorvator.Utility.Dialogs; using Lorvator.Logging;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Derived types implement the XML round trip, thumbnail, painting, cloning and tracker
	/// creation; this base holds the geometry, selection and menu behaviour they share.
	/// </summary>
	[Serializable()]
	public abstract class ScreenObject : IScreenObject, ICloneable
	{
		/// <summary>
		/// Serialize this object, the return value should contain the id
		/// of the writer node associted with this object
		/// </summary>
		/// <param name="w"></param>
		/// <returns></returns>
		public abstract int Serialize(XmlWriter w);
		public abstract bool Deserialize(XmlNode ScreenObjectNode);	
		public abstract int GetThumbnail(ThumbnailEditor thumbnailEditor);
		public abstract void CreateScreenObjectcontrol();

		/// <summary>
		/// Non-null exactly while the object is selected, because IsSelected reads its state from
		/// this field; geometry setters call RepositionKnobs on it when present.
		/// </summary>
		protected ScreenObjectTracker m_tracker;

		private bool m_locked;
		/// <summary>
		/// Angle in degrees, as the rotation dialog asks for, applied about the centre of Bounds by
		/// UpdateTransform.
		/// </summary>
		protected float rotation;
		/// <summary>
		/// While true, UpdateTransform returns without touching the matrices and GetTransform
		/// returns null; the constructor and SetPropertiesToClone set it around their property
		/// assignments.
		/// </summary>
		protected bool initializing;

		public event EventHandler Changed;
		/// <summary>
		/// Protected raiser for derived classes; these Changed and Changing events are separate
		/// from ScreenObjectChanging and ScreenObjectChanged.
		/// </summary>
		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}


		public event EventHandler Changing;
		protected void OnChanging()
		{
			if (Changing != null)
				Changing(this, EventArgs.Empty);
		}

		/// <summary>
		/// Round-trips through ReadStyleModified and WriteStyleModified and is copied to clones.
		/// </summary>
		protected bool m_styleModified;

		protected void ReadStyleModified(XmlNode ScreenObjectNode)
			{
				XmlElement sm = ScreenObjectNode["StyleModified"];
				// When the StyleModified element is absent the flag keeps its current value;
				// Convert.ToBoolean throws FormatException on text other than True or False.
				if (sm != null)
				{
					m_styleModified = Convert.ToBoolean(sm.InnerText);
				}
			}
			protected void WriteStyleModified(XmlWriter w)
			{
					// bool.ToString writes "True" or "False", which ReadStyleModified parses back.
					w.WriteElementString("StyleModified", m_styleModified.ToString());
			}

		#region properties
		
			public virtual void InitializeControlProperties() { }
			public virtual void DisposeObjectcontrol() { }
		/// <summary>
		/// Per-instance workspace; setting it through the DocumentWorkspace property moves the zoom
		/// and property grid subscriptions. It is distinct from the static Workspace that most
		/// members use.
		/// </summary>
		protected DocumentWorkspace documentWorkspace;
		public ScaleFactor scaleFactor;

		/// <summary>
			/// handler for the context menu
			/// </summary>
			protected ContextMenuStrip contextMenu;

			protected Slide slide;
			/// <summary>
			/// handlers
			/// </summary>
			private EventHandler ScaleFactorChangedDelegate;

			public event EventHandler ScreenObjectChanging;
		   

			/// <summary>
			/// Raised before each edit this class performs (z-order, rotation, position, size,
			/// property grid) so listeners see the state before the change.
			/// </summary>
			protected virtual void OnScreenObjectChanging()
			{
				if (ScreenObjectChanging != null)
					ScreenObjectChanging(this,System.EventArgs.Empty);
			}

			

			/// <summary>
			/// used by the SlideSet to provide ZOrder information on things.
			/// </summary>
			[Browsable(false)]
			public int ZOrder
			{
				get
				{
					// The object's index in the slide's list; Bring to Front moves the object to
					// the end of the list, so higher values are nearer the front. An object
					// missing from the list reports 0, the same as the backmost one.
					int index = Workspace.Slide.ScreenObjects.IndexOf(this);
					if (index == -1) 
					{
						index = 0;
					}

					return index;
				}
			}

			/// <summary>
			/// Dispatches on the clicked item's Text, so the captions must match those added in
			/// AddZOrderContextMenuItems and AddAdditionalContextMenuStripItems, ampersands
			/// included; any other caption does nothing.
			/// </summary>
			protected void ChangeZOrderHandler(object sender, EventArgs e)
			{
				// determine which one
				string caption = String.Empty;
				
				if (sender is MenuItem)
				{
					caption = (sender as MenuItem).Text;
				}
				else if (sender is ToolStripDropDownItem)
				{
					caption = (sender as ToolStripDropDownItem).Text;
				}            

				// Example with list [A,B,C,D] and this = B (at 1, tot 4): Bring Forward removes B,
				// giving [A,C,D], then adds it at 2, giving [A,C,B,D]; Send Backward adds it at 0,
				// giving [B,A,C,D].
				int tot = Workspace.Slide.ScreenObjects.Count;
				int at = Workspace.Slide.ScreenObjects.IndexOf(this);
				switch (caption)
				{
					case "&Bring to Front":
					{
						// An object already at the end of the list is left in place and no events
						// fire.
						if (at < tot-1)
						{
							this.OnScreenObjectChanging();
							Workspace.Slide.ScreenObjects.Remove(this);							
							Workspace.Slide.ScreenObjects.Add(this);
							this.OnScreenObjectChanged();
							Workspace.Refresh();	
						}		


						break;
					}
					case "&Send to Back":
					{
						if (at > 0)
						{
							this.OnScreenObjectChanging();
							Workspace.Slide.ScreenObjects.Remove(this);						
							Workspace.Slide.ScreenObjects.Add(this, 0);
							this.OnScreenObjectChanged();
							Workspace.Refresh();											
						}
						break;
					}
					case "Bring &Forward":
					{
						if (at < tot-1)
						{
							this.OnScreenObjectChanging();
							Workspace.Slide.ScreenObjects.Remove(this);
							Workspace.Slide.ScreenObjects.Add( this, at+1 );
							this.OnScreenObjectChanged();
							Workspace.Refresh();						
						}

						break;
					}
				}

				// Handled outside the switch but in the same way: remove the object, reinsert it
				// one index lower, raise the events, then refresh.
				if (caption == "Send &Backward")
				{
					if (at > 0)
					{
						this.OnScreenObjectChanging();
						Workspace.Slide.ScreenObjects.Remove(this);
						Workspace.Slide.ScreenObjects.Add(this, at -1);
						this.OnScreenObjectChanged();
						Workspace.Refresh();					
					}
				}
			}

		/// <summary>
		/// The dialog is prefilled with the current angle; Cancel or text that float.TryParse
		/// rejects under the current culture leaves the rotation unchanged and raises no events.
		/// </summary>
		protected virtual void RotationHandler(object sender, EventArgs e)
		{
			using(Lorvator.Utility.Dialogs.InputForm f = new Lorvator.Utility.Dialogs.InputForm())
			{
				f.Text = "Rotation";

				f.Input = this.rotation.ToString();
				
				f.Description = "Please enter an angle in degrees";

				float nr;

				if (f.ShowDialog() == DialogResult.OK && float.TryParse(f.Input, out nr))
				{
					this.OnScreenObjectChanging();
					// The Rotation setter rebuilds the matrices, and the tracker is repositioned
					// again after the changed event.
					Rotation = nr;
					this.OnScreenObjectChanged();
					if(m_tracker != null)
						m_tracker.RepositionKnobs();
					if(!Workspace.SuspendSlideSetControlUpdate) // stop spoiling the undo
						Workspace.Refresh();
				}
			}
		}

		/// <summary>
		/// Public wrappers let outside code bracket its own edits with the same events this class
		/// raises.
		/// </summary>
		public virtual void PerformScreenObjectChanging()
		{
			OnScreenObjectChanging();
		}

		public event EventHandler ScreenObjectChanged;

		protected virtual void OnScreenObjectChanged()
		{
			// The slide set update and the dirty flag are applied only when at least one handler
			// is attached; with no subscribers none of this happens.
			if (ScreenObjectChanged != null)
			{
				ScreenObjectChanged(this, EventArgs.Empty);				
				Workspace.UpdateSlideSetControl();
				Workspace.InteractDocument.Dirty = true;
			}
		}

		public virtual void PerformScreenObjectChanged()
		{
			OnScreenObjectChanged();
		}

		public virtual void UpdateScreenObjectProperties()
		{
			// Reassigning Bounds to itself runs its setter, which resyncs the dummy fields, the
			// matrices and the tracker knobs.
			this.Bounds = Bounds;
		}
		
		public bool Initializing
		{
			get { return initializing; }
			set { initializing = value; }
		}

		//Properties
		
		/// <summary>
		/// used for uniquely identifying each Screen Object.
		/// </summary>
		protected int id;
		
		/// <summary>
		/// Non browsable, hence it won't be shown in the property grid.
		/// </summary>
		protected Shadow shadow;

		/// <summary>
		/// transform works in the workspace's scaled coordinates, logicalTransform in unscaled
		/// ones, and transformInvert is the inverse of transform; UpdateTransform replaces all
		/// three.
		/// </summary>
		private Matrix transform = new Matrix();
		private Matrix logicalTransform = new Matrix();
		private Matrix transformInvert = new Matrix();


		/// <summary>
		/// dummyLocation and dummySize are the values shown in the property grid under Size and
		/// Location; edits to them take effect through propertyGrid1_PropertyValueChanged, which
		/// matches the display names "Location" and "Size".
		/// </summary>
		PointF dummyLocation = PointF.Empty;
		protected Position position = new Position(0.0F, 0.0F);
		protected ObjectSize objectSize = new ObjectSize(0, 0);
		SizeF dummySize = SizeF.Empty;

		private List<Control> trackersCopy = new List<Control>();
		private List<ScreenObject> selectedScreenObjectsCopy = new List<ScreenObject>();


		//Context menu timer
		private Timer cmDisposeTimer;

		[Browsable(false)]
		public int ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		[Browsable(false)]
		public bool StyleModified
			{
				get { return m_styleModified; }
				set { m_styleModified = value; }
			}

		[Browsable(false)]
		public Shadow Shadow
		{
			get { return this.shadow; }
			set { this.shadow = value; }
		}

		[Category("Size and Location"), DisplayName("Location")]
		public PointF DummyLocation 
		{
			get { return dummyLocation; }
			set {dummyLocation = value; }
		}

		[Browsable(false)]
		public virtual Position Position
		{
			get { return this.position; }
			set 
			{
				// The candidate bounds are tested against the drawing surface before anything is
				// stored; a zero width or height is given a 1-unit extent for this test only.
				RectangleF Bound = Bounds;
				Bound.Location = value.ToPoint();

				if (Bound.Width == 0) 
				{
					Bound.Width = 1;
				}

				if (Bound.Height == 0) 
				{
					Bound.Height = 1;
				}

				// A null Workspace skips the check, and partial overlap is accepted. On an 800×600
				// surface a 50×50 object moved to (790,10) is accepted, while one moved to
				// (900,10) is refused: a message box is shown, the position stays, and no
				// exception is thrown.
				if (Workspace == null || Bound.IntersectsWith(Workspace.DocumentView.surfaceBox.Surface.Bounds))
				{
					position = value;
					dummyLocation = value.ToPoint();
					UpdateTransform();
					if(m_tracker != null)
						m_tracker.RepositionKnobs();                            
															 
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Invalid value for this property. Must be within width: " + Workspace.DocumentView.surfaceBox.Surface.Bounds.Width + " and height: " + Workspace.DocumentView.surfaceBox.Surface.Bounds.Height);
				}


			}
		}

		[Browsable(false)]
		public virtual float Left
		{
			get { return Position.X ; }
			// Left and Top go through the Position setter, so the same surface check applies to
			// them.
			set { Position = new Position(value, position.Y); }
		}

		[Browsable(false)]
		public virtual float Top
		{
			get { return Position.Y ; }
			set { Position = new Position(position.X, value); }
		}

		[Browsable(false)]
		public virtual ObjectSize ObjectSize
		{
			get { return this.objectSize; }
			// Unlike Position, size is not checked against the surface, but it does rebuild the
			// transforms.
			set { this.objectSize = value; dummySize = objectSize.ToSize();
				UpdateTransform();
				if (m_tracker != null)
					this.m_tracker.RepositionKnobs();
			}
		}
		
		[Category("Size and Location"), DisplayName("Size")]
		public virtual SizeF DummySize
		{
			get { return dummySize; }
			set {dummySize = value; }
		}

		[Browsable(false)]
		public virtual float Width
		{
			get { return ObjectSize.Width ; }
			// Width and Height go through the ObjectSize setter, which has no surface check.
			set { ObjectSize = new ObjectSize(value, objectSize.Height); }
		}

		[Browsable(false)]
		public virtual float Height
		{
			get { return ObjectSize.Height ; }
			set { ObjectSize = new ObjectSize(objectSize.Width, value); }
		}

		[Browsable(false)]
		public virtual RectangleF Bounds
		{
			get
			{
				return new RectangleF(Position.ToPoint(), ObjectSize.ToSize());
			}
			set
			{
				// Writes the fields directly, bypassing the surface check and message in the
				// Position setter.
				position = new Position(value.Location);
				objectSize = new ObjectSize(value.Size);
				dummyLocation = position.ToPoint();
				dummySize = objectSize.ToSize();
				UpdateTransform();
				if (m_tracker != null)
					this.m_tracker.RepositionKnobs();
			}
		}
		public virtual Region BoundsRegion
		{
			get
			{
				// Returns a new Region on each call that the caller must dispose; it is rotated
				// with logicalTransform, so it lies in unscaled coordinates.
				RectangleF r = Bounds;
				Region f = new Region(r);
				f.Transform(logicalTransform);
				return f;
			}
		}

		[Browsable(false)]
		public virtual Rectangle IntBounds
		{
			get { return Utility.RoundRectangleToNearest(Bounds); }
		}

		[Browsable(false)]
		public virtual Rectangle DeviceBounds
		{
			get 
			{
				RectangleF r;
				// Uses the workspace's device conversion when a view exists; otherwise the logical
				// bounds are only rounded.
				if (Workspace != null && Workspace.DocumentView != null)
				{
					r = Workspace.RectangleToDevice(Bounds);
				}
				else
				{
					r = Bounds;
				}
				return Utility.RoundRectangle(r);
			}
		}

		[Browsable(false)]
		public ContextMenuStrip ContextMenu
		{
			get { return this.contextMenu; }
		}	

		[Browsable(false)]
		public ScreenObjectTracker Tracker { get { return this.m_tracker; } }

		[Browsable(false)]
		public bool Locked
		{
			get { return this.m_locked; }
			set { this.m_locked = value; }
		}
		
		[ Browsable(false)]
		public float Rotation
		{
			get { return rotation; }
			set 
			{ 
				// While initializing, this only stores the angle, because UpdateTransform returns
				// early.
				rotation = value; 
				UpdateTransform();
				if (m_tracker != null)
					this.m_tracker.RepositionKnobs();
			}
		}

		protected void UpdateTransform()
		{
			// Without a Workspace, or while initializing, the previous matrices are kept; after
			// the constructor they are therefore still identity.
			if (Workspace == null || initializing)
				return;

		
			transform.Reset();
			// Each matrix moves the centre to the origin, rotates, then moves back. For Bounds
			// (100,100,50,50) at 90°, the centre is (125,125) and the top-left corner goes
			// (100,100) → (-25,-25) → (25,-25) → (150,100). A zero width or height leaves the
			// matrix as identity.
			if (this.Bounds.Width > 0 && Bounds.Height > 0)
			{
				// Same construction as logicalTransform but on bounds scaled by the workspace's
				// current scale factor.
				RectangleF bounds = Workspace.ScaleFactor.ScaleRectangle(Bounds);

				transform.Translate(-bounds.X-bounds.Width/2, -bounds.Y-bounds.Height/2);
				transform.Rotate(Rotation, MatrixOrder.Append);
				transform.Translate(bounds.X+bounds.Width/2, bounds.Y+bounds.Height/2, MatrixOrder.Append);

			}

			logicalTransform.Reset();
			if(this.Bounds.Width > 0 && Bounds.Height > 0)
			{           
				RectangleF bounds = this.Bounds;
				logicalTransform.Translate(-bounds.X - bounds.Width / 2, -bounds.Y - bounds.Height / 2);
				logicalTransform.Rotate(this.Rotation, MatrixOrder.Append);
				logicalTransform.Translate(bounds.X + bounds.Width  / 2, bounds.Y + bounds.Height / 2, MatrixOrder.Append);
			}
		 

		  // A fresh inverse is cloned from transform on each rebuild, so an instance returned
		  // earlier by TransformInvert is no longer updated.
		  transformInvert = transform.Clone();
		  transformInvert.Invert();
		}

		/// <summary>
		/// Returns null while initializing, the cached transform when the scale factor compares
		/// equal to the workspace's, logicalTransform when Ratio is 1, and otherwise a new matrix
		/// built the same way as transform. Cached results are shared live instances, so callers
		/// must not modify or dispose them.
		/// </summary>
		protected Matrix GetTransform( ScaleFactor scaleFactor )		{			if(initializing)			    return null;			if (Workspace != null && Workspace.ScaleFactor == scaleFactor )				return transform;			if (scaleFactor.Ratio == 1) 				return logicalTransform;			Matrix t = new Matrix();			RectangleF bounds = scaleFactor.ScaleRectangle(Bounds);			t.Translate(-bounds.X - bounds.Width/2, -bounds.Y - bounds.Height/2);			t.Rotate(this.Rotation, MatrixOrder.Append);			t.Translate(bounds.X + bounds.Width/2, bounds.Y + bounds.Height/2, MatrixOrder.Append);			return t;		}

		/// <summary>
		/// These three properties return the live matrices, which UpdateTransform replaces rather
		/// than mutates in place.
		/// </summary>
		public Matrix Transform
		{
			get { return transform; }
		}

		public Matrix TransformInvert
		{
			get { return transformInvert; }
		}

		public Matrix LogicalTransform
		{
			get { return logicalTransform; }
		}

		protected virtual void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Every object with a DocumentWorkspace receives every grid change, so this guard
			// limits the work to the selected object. The labels match the DisplayName values of
			// DummySize and DummyLocation, and the values are cast to SizeF and PointF.
			if ((Workspace.propertyGrid1.SelectedObject is ScreenObject) && (this.IsSelected))
			{
				if (e.ChangedItem.Label == "Size")
				{
					this.OnScreenObjectChanging();
					this.ObjectSize = new ObjectSize((SizeF) e.ChangedItem.Value);
					this.OnScreenObjectChanged();
				}
				if (e.ChangedItem.Label == "Location")
				{
					this.OnScreenObjectChanging();
					this.Position = new Position((PointF) e.ChangedItem.Value);
					this.OnScreenObjectChanged();
				}
			}
		}

		/// <summary>
		/// Convenience overloads fill in any missing argument from this object's Position,
		/// ObjectSize and the static Workspace.
		/// </summary>
		public bool IsInSurfaceBox(Position position)
		{
			return IsInSurfaceBox(position, ObjectSize, Workspace);
		}

		public bool IsInSurfaceBox(ObjectSize objectSize)
		{
			return IsInSurfaceBox(Position, objectSize, Workspace);
		}

		public bool IsInSurfaceBox()
		{
			return IsInSurfaceBox(Position, ObjectSize, Workspace);
		}

		public bool IsInSurfaceBox(Position position, ObjectSize objectSize)
		{
			return IsInSurfaceBox(position, objectSize, Workspace);
		}

		public bool IsPositionInSurfaceBox(Position position)
		{
			return IsPositionInSurfaceBox(position, Workspace);
		}

		/// <summary>
		/// True only when both the unrotated top-left and bottom-right corners lie inside the
		/// surface bounds.
		/// </summary>
		public static bool IsCompletelyInSurfaceBox(Position position, ObjectSize objectSize, DocumentWorkspace workspace)
		{
			bool topLeftPoint = Utility.IsPointInRectangle(position.ToPoint(), 	workspace.DocumentView.surfaceBox.Surface.Bounds);
			bool bottomRightPoint =  Utility.IsPointInRectangle(new PointF(position.X + objectSize.Width, position.Y + objectSize.Height), 
				workspace.DocumentView.surfaceBox.Surface.Bounds);
			if (topLeftPoint)
				if (bottomRightPoint)
					return true;
			return false;
		}

		/// <summary>
		/// True when either corner lies inside; for example, an object at (-20,-20) of size 50×50
		/// has its bottom-right corner at (30,30) and counts as inside.
		/// </summary>
		public static bool IsInSurfaceBox(Position position, ObjectSize objectSize, DocumentWorkspace workspace)
		{
			bool topLeftPoint =  Utility.IsPointInRectangle(position.ToPoint(),		workspace.DocumentView.surfaceBox.Surface.Bounds);
			
			bool bottomRightPoint =  Utility.IsPointInRectangle(new PointF(position.X + objectSize.Width, position.Y + objectSize.Height), 
				workspace.DocumentView.surfaceBox.Surface.Bounds);
			if (topLeftPoint | bottomRightPoint)
				return true;
			return false;
		}

		public static bool IsPositionInSurfaceBox(Position position, DocumentWorkspace workspace)
		{
			return Utility.IsPointInRectangle(position.ToPoint(), workspace.DocumentView.surfaceBox.Surface.Bounds);
		}

		#endregion

		/// <summary>
		/// Contructor
		/// </summary>
		public ScreenObject()
		{
			// With initializing set, the default 50×50 bounds at (100,100) are stored without
			// building the matrices.
			initializing = true;
			id = GetNextScreenObjectId();

			// KeyDown is a public delegate field that outside code invokes; ScreenObject_KeyDown
			// itself ignores keys unless the object is selected.
			KeyDown = new KeyEventHandler(ScreenObject_KeyDown);

			ScaleFactorChangedDelegate = new EventHandler(ScaleFactorChangedHandler);
			
			this.Bounds = new RectangleF(100, 100, 50, 50);

			this.Shadow = new Shadow();

			initializing = false;
		}

		/// <summary>
		/// next ID created to uniquely identify each screen object
		/// </summary>
		private static int nextId;

		/// <summary>
		/// Getter/Setter for the Document currently being viewed/edited
		/// </summary>
		public static DocumentWorkspace Workspace;

		//Handlers

		[Browsable(false)]
		public virtual DocumentWorkspace DocumentWorkspace
		{
			// The old workspace is unsubscribed before the new one is subscribed, so reassigning
			// does not add duplicate handlers. Removing a freshly created handler delegate works
			// because delegates compare equal by target and method.
			get { return documentWorkspace; }
			set
			{
				if (documentWorkspace != null)
				{
					documentWorkspace.DocumentView.ScaleFactorChanged -= ScaleFactorChangedDelegate;
					documentWorkspace.propertyGrid1.PropertyValueChanged -= new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
				}

				this.documentWorkspace = value;

				if (documentWorkspace != null)
				{
					documentWorkspace.DocumentView.ScaleFactorChanged += ScaleFactorChangedDelegate;
					documentWorkspace.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
				}

			}
		}

		// Let's say you have a Slide with its Screen Objects
		// And now you want this Slide to copy all of its Screen Objects to another slide,
		// when Pasting it to it in the designer whenever you paste a Slide,
		// you need to set the paste Slide's Screen Objects' Slide property to this paste Slide
		// otherwise the new pasted Slide's Screen Object won't know the Slide it belongs to

		// The way you do here, you get a slide 1 to clone a new one with the exact same properties
		// and when pasting the new Slide the screen objects still point to the old Slide
		// since all the Screen Objects were cloned too in the new slide
		// so you need to set the Screen Object's Slide to the parameter passed in

		protected virtual void SetPropertiesToClone(ScreenObject screenObject)
		{
			screenObject.Initializing = true; //I put this in so as to prevent any updates to the transform matrix upon setting the clone's properties
			// The clone keeps the same ID; GetNewID gives it a fresh one.
			screenObject.id = id;

			screenObject.Shadow = (Shadow) Shadow.Clone();	 

			// The ObjectSize and Position setters still run, and the surface check in Position is
			// not affected by Initializing, so an off-surface source can show its message here.
			screenObject.ObjectSize = (ObjectSize) ObjectSize.Clone();
			screenObject.Position = (Position) Position.Clone();	


			screenObject.Slide = this.Slide;
			

			screenObject.DocumentWorkspace = this.DocumentWorkspace;
			screenObject.ToolInfo = this.ToolInfo;
			screenObject.StyleModified = StyleModified;
			screenObject.rotation = rotation;
			
			// The matrices are cloned so the copy does not share instances with the source.
			screenObject.transform = this.transform.Clone();
			screenObject.logicalTransform = this.logicalTransform.Clone();
			screenObject.Initializing = false;


		}

		[Browsable(false)]
		public virtual Slide Slide
		{
			get { return slide; }
			set { slide = value; }
		}

		protected MouseEventHandler MouseMove;
		public MouseEventHandler MouseUp;
		public MouseEventHandler MouseDown;
		public KeyEventHandler KeyDown;

		protected bool mouseDown;
		protected bool mouseMoving;

		/// <summary>
		/// Generate the next screenobject ID, this function is thread-safe,
		/// even the "++" operator is not
		/// </summary>
		/// <returns></returns>
		private static int GetNextScreenObjectId()
		{
			// Interlocked.Increment returns the incremented value, so the first ID issued is 1.
			return System.Threading.Interlocked.Increment(ref nextId);
		}

		/// <summary>
		/// Used when a copy needs its own identity, since SetPropertiesToClone copies id.
		/// </summary>
		public void GetNewID()
		{
			this.id = GetNextScreenObjectId();
		}

		[Browsable(false)]
		public Type ScreenObjectType
		{
			get { return GetType(); }
		}

		[Browsable(false)]
		public ToolInfo ToolInfo { get { return this.toolInfo; } set { this.toolInfo = value; } }

		private ToolInfo toolInfo;

		/// <summary>
		/// Used to determine whether this screenObject is selected.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsSelected
		{
			// The region before the change is captured, the tracker is created or disposed, and
			// the union of the old and new regions is invalidated so both the removed knobs and
			// the new ones repaint. Setting true on an already selected object keeps the tracker
			// but still invalidates, which callers use to force a repaint.
			set
			{                              
			 
				// Update the dirty rectangle
				using (Region originalRegion = this.SelectionRegion)
				{
					if (this.m_tracker == null && value != false)
					{
						CreateTracker();
					}
					else if (m_tracker != null && value == false)
					{
						m_tracker.Dispose();
						m_tracker = null;
					}

					using (Region newRegion = this.SelectionRegion)
					{
						newRegion.Union(originalRegion);
						
						if(this.DocumentWorkspace != null)
							this.DocumentWorkspace.ScreenObjectsContainer.Invalidate(newRegion);
						 
					}                    
				}                
			}

			get { return m_tracker != null; }
		}
        
		public abstract void Paint(PaintEventArgs e);

		protected abstract void CreateTracker();

		[Browsable(false)]
		public virtual Control ScreenObjectControl
		{
			get { return null; }
		}

		public virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
		}
		public virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
		}
		public virtual void OnMouseUp(object sender, MouseEventArgs e)
		{
		}

		#region Functions

		/// <summary>
		/// Determine if the supplied point is within this screenObject
		/// </summary>
		/// <param name="point"></param>		
		/// <returns></returns>
		public virtual bool IsContains(Point point)
		{
			// The region is rotated with logicalTransform, so the point must be in unscaled
			// coordinates.
			using (Region bounds = BoundsRegion)
			{
				return bounds.IsVisible(point);				
			}			
		}

		[Browsable(false)]
		public virtual Rectangle SelectionDeviceBounds
		{
			get
			{
				//This function defines the region that should be repainted when this screenObject is selected
				if (m_tracker != null)
				{
					// Union of the tracker's dirty area and the device bounds, rounded by adding
					// 0.5 and truncating; for example, a left edge of 10.4 becomes 10 and 10.6
					// becomes 11.
					RectangleF r = m_tracker.DirtyRectangle;
					r = RectangleF.Union(r, DeviceBounds);
					return new Rectangle((int) (r.Left +0.5), (int) (r.Top+0.5), (int)(r.Width+0.5), (int)(r.Height+0.5));
					
				}
				else
				{
					return this.DeviceBounds;
				}
			}
		}

		public virtual Region SelectionRegion
		{
			get
			{
				// Returns a new Region in scaled coordinates, rotated with transform; callers
				// dispose it, as IsSelected does.
				Rectangle r = SelectionDeviceBounds;
				Region region = new Region(r);
				region.Transform(transform);
				return region;
			}
		}

		protected virtual void ScreenObject_KeyDown(object sender, KeyEventArgs e)
		{
			if (!IsSelected)
				return;

			// Escape deselects and Delete deletes the workspace's whole selection, not only this
			// object.
			if (e.KeyCode == Keys.Escape) { Workspace.Deselect(); }

			if (e.KeyCode == Keys.Delete)
			{
				Workspace.DeleteSelectedObjects();
			}
		}

		protected virtual void ShowContextMenuItems(Point pt)
		{
			// The point is scaled by the view's scale factor, and a new menu is built on every
			// call.
			pt = Workspace.DocumentView.ScaleFactor.ScalePoint(pt);
			contextMenu = this.GetContextMenu();

			
			// Disposal is deferred to a timer tick rather than done inside Closed; a Windows Forms
			// Timer ticks after its default 100 ms interval.
			contextMenu.Closed += new ToolStripDropDownClosedEventHandler(contextMenu_Closed);
			contextMenu.Show(Workspace.ScreenObjectsContainer, pt);
		}

		private void contextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			//New we create a timer and then free up the RealPane and Context menu after that.
			//This should be more than enough time to make sure the Context menu and each of the MenuItems have been destroyed as well.
			cmDisposeTimer = new Timer();
			cmDisposeTimer.Tick += new EventHandler(cmDisposeTimer_Tick);
			cmDisposeTimer.Start();
		}

		private void cmDisposeTimer_Tick(object sender, EventArgs e)
		{			
			//Dispose of the timer so it gets destroyed as well.
			cmDisposeTimer.Dispose();
			// Clearing the field lets a later close create a new timer.
			cmDisposeTimer = null;
			
			//Cleanup the contextMenu as this is no longer needed
			contextMenu.Closed -= new ToolStripDropDownClosedEventHandler(contextMenu_Closed);
			contextMenu.Dispose();
			contextMenu= null;
		}

		/// <summary>
		/// returns ContextMenu containing properties associated with this screenObject
		/// </summary>
		/// <returns></returns>
		public ContextMenuStrip GetContextMenu()
		{
			// The new menu is also stored in the field, replacing any earlier one.
			this.contextMenu = new ContextMenuStrip();

			this.AddCommonMenuItems(contextMenu);

			this.AddAdditionalContextMenuItems(contextMenu);
			
			return contextMenu;
		}

		protected void AddCommonMenuItems(ContextMenuStrip contextMenu)
		{
			AddZOrderContextMenuItems(contextMenu);

			// The Name lets derived classes find this item in the strip.
			ToolStripItem ti = contextMenu.Items.Add(
				"Rotation...", 
				null,  RotationHandler);

			ti.Name = "RotationMenuItem";		
		}

		public virtual void AddZOrderContextMenuItems(ContextMenuStrip contextMenu)
		{
			//Z-Order operations

			int tot = Workspace.Slide.ScreenObjects.Count;
			// Items are offered only when the move is possible: front moves when the object is not
			// last, back moves when it is not first. A slide holding only this object gets none.
			int at = Workspace.Slide.ScreenObjects.IndexOf(this);
			int index = contextMenu.Items.Count;

			if (at < tot-1) { contextMenu.Items.Add("&Bring to Front", null,  ChangeZOrderHandler); }

			if (at > 0) { contextMenu.Items.Add("&Send to Back", null,  ChangeZOrderHandler); }

			if (at < tot-1) { contextMenu.Items.Add("Bring &Forward", null,  ChangeZOrderHandler); }

			if (at > 0) { contextMenu.Items.Add("Send &Backward", null,  ChangeZOrderHandler); }

			// The separator goes where the z-order items began, and only if the menu already had
			// items and at least one z-order item was added; for example, with 2 existing items
			// and 4 added, it is inserted at index 2.
			if (index > 0 && contextMenu.Items.Count > index)
			{
				contextMenu.Items.Insert(index, new ToolStripSeparator());
			}
		}

		public virtual void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
		{
			//Default implementation adds no additional menu items
		}

		public virtual void AddAdditionalContextMenuStripItems(ContextMenuStrip cms)
		{
			// Variant for a strip supplied by the caller: a separator is appended first unless the
			// strip is empty or already ends with one.
			if (cms.Items.Count > 0 && !(cms.Items[cms.Items.Count - 1] is ToolStripSeparator)){
				cms.Items.Add(new ToolStripSeparator());
			}

			int tot = Workspace.Slide.ScreenObjects.Count;
			int at = Workspace.Slide.ScreenObjects.IndexOf(this);
			if (at < tot-1) { cms.Items.Add(new ToolStripMenuItem("&Bring to Front", null,  ChangeZOrderHandler)); }
			
			if (at > 0) { cms.Items.Add(new ToolStripMenuItem("&Send to Back", null,  ChangeZOrderHandler)); }

			if (at < tot-1) { cms.Items.Add(new ToolStripMenuItem("Bring &Forward", null,  ChangeZOrderHandler)); }
			
			if (at > 0) { cms.Items.Add(new ToolStripMenuItem("Send &Backward", null,  ChangeZOrderHandler)); }
		}

        protected void PositionHandler(object sender, EventArgs e)
        {
            // The dialog shows the position rounded to whole units, and an unchanged point returns
            // without raising events.
            var dialog = new SetPosition((int)Math.Round(Position.X), (int)Math.Round(Position.Y));
            dialog.ShowDialog();
            if (dialog.DialogResult == DialogResult.OK)
            {
                bool selected = IsSelected;
                var p = new Point(dialog.X, dialog.Y);
                if (p == Position.ToPoint())
                {
                    dialog.Dispose();
                    return;
                }
                // If the Position setter throws, a message is shown and ScreenObjectChanged is
                // skipped; a surface-check refusal shows its own message without throwing, so the
                // changed event still fires.
                this.OnScreenObjectChanging();
                try
                {
                    this.Position = new Position(p);

                    // Reassigning true on a selected object invalidates the area at the new
                    // position.
                    if (selected)
                        IsSelected = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("ScreenObject.PositionHandler: " + ex);
                    return;
                }
                this.OnScreenObjectChanged();
            }

            dialog.Dispose();
        }

        protected virtual void ResizeHandler(object sender, EventArgs e)
        {
            bool selected = this.IsSelected;
            // Whole-unit sizes are compared with the current float size, so a fractional size
            // never counts as unchanged.
            var dialog = new SetSize((int)Math.Round(ObjectSize.Width), (int)Math.Round(ObjectSize.Height));
            dialog.ShowDialog();
            if (dialog.DialogResult == DialogResult.OK)
            {
                if (dialog.ControlWidth == ObjectSize.Width &&
                    dialog.ControlHeight == ObjectSize.Height)
                {
                    dialog.Dispose();
                    return;
                }

                this.OnScreenObjectChanging();
                try
                {

                    // No surface check applies to the size.
                    this.ObjectSize = new ObjectSize(new Size(dialog.ControlWidth, dialog.ControlHeight));

                    if (selected) IsSelected = true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                    System.Windows.Forms.MessageBox.Show("ScreenObject.ResizeHandler: " + ex);
                    dialog.Dispose();
                    return;
                }
                this.OnScreenObjectChanged();

            }
            else if (dialog.DialogResult == DialogResult.Retry)
            {
                String msg = "";

                if (dialog.ControlWidth < 8)
                    msg += "Width";
                
                if (dialog.ControlWidth < 8 && 
                    dialog.ControlHeight < 8)
                {
                    msg += " and";
                }
                if (dialog.ControlHeight < 8)
                    msg += " Height";

                msg += " Can't be less than 8";
                
                MessageBox.Show(msg, "Error");
                dialog.Dispose();
                return;
            }

            dialog.Dispose();
        }
        #endregion

		/// <summary>
		/// Show the contex menu Items for this screenobject
		/// </summary>
		/// <param name="pt"></param>
		public void ShowContextMenu(Point pt)
		{
			ShowContextMenuItems(pt);
		}

		/// <summary>
		/// applies the current ScaleFactor to all the attributes of the
		/// screenObject: position,  height, width etc.
		/// </summary>

		protected virtual void UpdateObjectOnZooming()
		{
			// Reassigning Bounds rebuilds transform with the new scale factor and repositions the
			// knobs.
			this.Bounds = this.Bounds;
		}

		/// <summary>
		/// Handler called when the scaleFactor changes, then calls
		/// UpdateObjectOnZooming which handles updates specific to
		/// the screenObject.
		/// </summary>
		protected virtual void ScaleFactorChangedHandler(object sender, EventArgs e)
		{			
			bool isSelected = this.IsSelected;
			UpdateObjectOnZooming();
			// Reselecting invalidates the selection area at the new zoom.
			if (isSelected)
				this.IsSelected = true;
		}


		
		public bool ThumbnailCallback()
		{
			return false;

		}

		public void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID)
		{
			// Forwards with includeMediaItems set to true; the base overload does nothing, so
			// collection happens only in derived overrides.
			GetMediaItems(fileNames, activityID, true);
		}

		public virtual void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
		{   
		}
		
		public abstract object Clone();
		public virtual void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID, bool includeMediaItems)
		{
		}
		public abstract void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor,PointF drawingOffset);
	}
}
