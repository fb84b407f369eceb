/*
 * Defines designer screen objects for Flash media. The configurable object keeps an XML
 * configuration fragment that Serialize writes raw under ConfigurationData and Deserialize reads
 * back as inner XML. That fragment is edited in one of two ways: a QDOConfigurationDialog built
 * from a .cfg file, or the hosted flash object's own editor, which reports back through the
 * DialogClosing event. Most changes to the fragment are wrapped in
 * OnScreenObjectChanging/OnScreenObjectChanged. The configuring, keepPlaying and playCalled flags
 * decide in PosterReady whether the media control is disposed once a poster frame exists.
 * ScreenObjectFlashX saves the same layout without configuration, and ScreenObjectTemplate is an
 * abstract base that only paints its selection tracker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using FlashObjects;
using Lorvator.Data;
using Lorvator.IO;

namespace Interact.Design.ScreenObjects {

	#region Object Model

	/// <summary>
	/// Wraps a configurable Flash object in a FlashObjectHost. Configuration data moves between the
	/// host and this object, so the host's Data is copied into configurationData on Stop, DataReady
	/// and UpdateData.
	/// </summary>
	internal class ScreenObjectConfigurableFlashObject : ScreenObjectMedia {

		/// <summary>
		/// Raw XML fragment, written with WriteRaw and read with InnerXml. When it is null or
		/// empty, no ConfigurationData element is saved.
		/// </summary>
		private string configurationData;

		/// <summary>
		/// Set by OnMouseDown and cleared by Stop. While it is true, PosterReady does not dispose
		/// the media control.
		/// </summary>
		private bool keepPlaying;

		/// <summary>
		/// File name of the referenced object. Its ".cfg" sibling, from ConfigFileName, is the
		/// first place ConfigPath looks.
		/// </summary>
		private string configQDOReference;
		/// <summary>
		/// True from PerformLegacyEdit until ConfigureDialogClosing. While it is true, PosterReady
		/// keeps the control alive during a legacy edit.
		/// </summary>
		private bool configuring;

		/// <summary>
		/// One-shot request: PosterReady calls Play if this is set, then always clears it.
		/// </summary>
		private bool playWhenPosterReady;

		public ScreenObjectConfigurableFlashObject() : this("") { }

		/// <summary>
		/// Field initializers run before the constructor body, so the host already exists when the
		/// constructor subscribes to its DialogClosing event.
		/// </summary>
		private FlashObjectHost cfoHost = new FlashObjectHost();

		/// <summary>
		/// Defaults for a new object: no autoplay, repeat on, stay open at the end, transparent
		/// playback, and play on click. The empty reference keeps the Length check in Serialize
		/// valid.
		/// </summary>
		public ScreenObjectConfigurableFlashObject(string filePath) : base(filePath) {
			AutoPlay.Play = false;
			this.Repeat = true;
			this.CloseOnFinish = false;
			this.PlayTransparently = true;
			this.PlayOnClick = true;
			this.ConfigQDOReference = String.Empty;
			// The host's own editor closes through this handler, which ends the legacy edit path.
			cfoHost.DialogClosing += new FlashObjectHostEvent( this.ConfigureDialogClosing );
		}
		

		/// <summary>
		/// SetPropertiesToClone copies the shared media properties; the two configuration fields
		/// are copied here. The clone gets its own new FlashObjectHost, and the runtime flags
		/// (keepPlaying, configuring) start at their defaults.
		/// </summary>
		public override Object Clone() {
			ScreenObjectConfigurableFlashObject clonedObject = new ScreenObjectConfigurableFlashObject();
			SetPropertiesToClone(clonedObject);
			clonedObject.ConfigurationData = this.configurationData;
			clonedObject.ConfigQDOReference = this.configQDOReference;
			return clonedObject;
		}

		[Browsable(false)]
		public FlashObjectHost ConfigurableFlashObjectHost {
			get { return this.cfoHost; }
			set { this.cfoHost = value; }
		}

		[Browsable(false)]
		public string ConfigurationData {
			get { return this.configurationData; }
			set { configurationData = value; }
		}

		[Browsable(false)]
		public string ConfigQDOReference {
			get { return this.configQDOReference; }
			set { this.configQDOReference = value; }
		}

		/// <summary>
		/// Example: reference "quiz.qdo" gives "quiz.cfg". An empty reference comes back unchanged
		/// as "", which GetMediaItems checks for.
		/// </summary>
		[Browsable(false)]
		private string ConfigFileName {
			get { return Path.ChangeExtension(configQDOReference, "cfg"); }
		}

		public override void OnMouseDown(object sender, MouseEventArgs e) {

			//	If we double click or have PlayOnClick and we are locked,
			//	(or the window is posing, until we get a playMode window)
			//	keep the object playing.
			if (e.Button == MouseButtons.Left) {
				// The checks short-circuit. A double click, or Locked being true, settles the
				// result before the workspace form is cast to MainForm to read Posing.
				if(( e.Clicks > 1) || 
					( PlayOnClick && (Locked ||
					((MainForm)ScreenObject.Workspace.FindForm()).Posing))) {
					keepPlaying = true;
				}
			}
			
			//	Continue.
			base.OnMouseDown(sender, e);

		}

		/// <summary>
		/// Clearing keepPlaying first lets a later PosterReady dispose the control again.
		/// </summary>
		public override void Stop() {

			keepPlaying = false;

			//	Update ConfigurationData if necessary.
			if (mediaControl != null) {
				// The host's Data is read only while a media control exists. The change
				// notifications fire only when the value really differs, so stopping an unchanged
				// object raises none.
				string data = this.cfoHost.Data;
				if(this.configurationData != data) {
					OnScreenObjectChanging();
					this.configurationData = data;
					OnScreenObjectChanged();
				}
			}

			base.Stop();
		}

		/// <summary>
		/// Writes a ScreenObject element of type ConfigurableFlashObject. Its children are style,
		/// scaled Position and Size, Movie, Shadow, Properties and an optional ConfigurationData.
		/// It always returns 0.
		/// </summary>
		public override int Serialize(XmlWriter w) {
			// Update child objects like Position so that they have the correct bounds
			position = new Position(Position.X, Position.Y);
			SizeF s = new SizeF(ObjectSize.Width, ObjectSize.Height);
			this.objectSize = new ObjectSize(s);

			w.WriteStartElement("ScreenObject");
			w.WriteAttributeString("Type", "ConfigurableFlashObject");
			
			WriteStyleModified(w);

			//	Scale Location and Size for non-109% and aspect ratios.
			Position position_scaled = (Position)position.Clone();
			ObjectSize objectSize_scaled = (ObjectSize)objectSize.Clone();
			position_scaled.ScaleSave();
			objectSize_scaled.ScaleSave();
			position_scaled.Serialize(w);
			objectSize_scaled.Serialize(w);

			w.WriteStartElement("Movie");
			w.WriteAttributeString("Name", this.FriendlyName);
			// Example: a URL ending "abc123.swf" gives FileExtension "swf" (dot stripped) and
			// Reference "abc123". Deserialize joins these two back together.
			string ext = System.IO.Path.GetExtension(URL);
			if(ext.Length > 0)
				w.WriteAttributeString("FileExtension", ext.Substring(1));
			else
				w.WriteAttributeString("FileExtension", "");
			w.WriteAttributeString("Reference", System.IO.Path.GetFileNameWithoutExtension(URL));
			// The attribute is left out when the reference is empty. Deserialize then leaves the
			// field as it was.
			if(configQDOReference.Length > 0)
				w.WriteAttributeString( "ConfigReference", configQDOReference );
			w.WriteEndElement();

			shadow.Serialize(w);

			w.WriteStartElement("Properties");
			w.WriteElementString("Visible", visibleInPresentation.ToString());
			w.WriteElementString("Repeat", repeat.ToString());
			w.WriteElementString("ShowController", showController.ToString());
			w.WriteElementString("PlayOnClick", playOnClick.ToString());
			w.WriteElementString("CloseOnFinish", closeOnFinish.ToString());
			w.WriteElementString("FullScreen", fullScreen.ToString());
			w.WriteElementString("Maximized", maximized.ToString());
			w.WriteElementString("PlayTransparently", playTransparently.ToString());
			w.WriteStartElement("AutoPlay");
			w.WriteAttributeString("Play", autoplay.Play.ToString());
			w.WriteAttributeString("Delay", autoplay.Delay.ToString());
			w.WriteEndElement(); // AutoPlay
			w.WriteEndElement(); // Properties

			// WriteRaw inserts the text unescaped, so the fragment must already be well-formed XML
			// for the saved document to parse.
			if( !String.IsNullOrEmpty( this.configurationData ) ) {
				w.WriteStartElement( "ConfigurationData" );
				w.WriteRaw( this.configurationData );
				w.WriteEndElement(); // ConfigurationData
			}

			w.WriteEndElement(); // ScreenObject

			return 0;
		}

		/// <summary>
		/// Returns false if Position, Size or Movie is missing, or if a child fails to parse.
		/// Fields already read by then stay applied. Shadow, Properties and ConfigurationData are
		/// optional.
		/// </summary>
		public override bool Deserialize(XmlNode ScreenObjectNode) {
			ReadStyleModified(ScreenObjectNode);
			XmlElement positionNode = ScreenObjectNode["Position"];
			if(positionNode == null)
				return false;
			if(!position.Deserialize(positionNode))
				return false;
			position.ScaleLoad();
			XmlElement sizeNode = ScreenObjectNode["Size"];
			if(sizeNode == null)
				return false;
			if(!objectSize.Deserialize(sizeNode))
				return false;
			objectSize.ScaleLoad();
			XmlElement movieNode = ScreenObjectNode["Movie"];
			if(movieNode == null)
				return false;
			if(movieNode.Attributes["Name"] != null)
				FriendlyName = movieNode.Attributes["Name"].Value;
			string extension = String.Empty;
			if(movieNode.Attributes["FileExtension"] != null)
				extension = movieNode.Attributes["FileExtension"].Value;
			string filename = String.Empty;
			if(movieNode.Attributes["Reference"] != null)
				filename = movieNode.Attributes["Reference"].Value;
			// Example: Reference "abc123" and FileExtension "swf" become "abc123.swf", which
			// MediaManager resolves to a full media path.
			if(extension.Length > 0)
				filename = filename + "." + extension;
			this.url = MediaManager.SharedInstance.MediaPathForFileName(filename);
			DetermineMediaTypeFromExtension();
			if( movieNode.Attributes[ "ConfigReference" ] != null )
				this.configQDOReference = movieNode.Attributes[ "ConfigReference" ].Value;
			XmlElement shadowNode = ScreenObjectNode["Shadow"];
			if(shadowNode != null) {
				if(!shadow.Deserialize(shadowNode))
					return false;
			}

			XmlElement properties = ScreenObjectNode["Properties"];
			if(properties != null) {
				XmlElement pv = properties["Visible"];
				// Convert.ToBoolean accepts only "True"/"False" text, ignoring case. Any other
				// text throws FormatException and aborts the load.
				if(pv != null)
					VisibleInPresentation = Convert.ToBoolean(pv.InnerText);
				XmlElement r = properties["Repeat"];
				if(r != null)
					Repeat = Convert.ToBoolean(r.InnerText);
				XmlElement sc = properties["ShowController"];
				if(sc != null)
					ControllerVisible = Convert.ToBoolean(sc.InnerText);
				XmlElement poc = properties["PlayOnClick"];
				if(poc != null)
					PlayOnClick = Convert.ToBoolean(poc.InnerText);
				XmlElement coe = properties["CloseOnFinish"];
				if(coe != null)
					CloseOnFinish = Convert.ToBoolean(coe.InnerText);
				XmlElement fs = properties["FullScreen"];
				if(fs != null)
					FullScreen = Convert.ToBoolean(fs.InnerText);
				XmlElement pt = properties["PlayTransparently"];
				if(pt != null)
					this.playTransparently = Convert.ToBoolean(pt.InnerText);
				// If Properties is present but AutoPlay is absent, autoplay is reset to (false,
				// 0). If Properties is absent, the constructor defaults stay.
				XmlElement ap = properties["AutoPlay"];
				int delay = 0;
				bool play = false;
				if(ap != null) {
					XmlAttribute a = ap.Attributes["Play"];
					if(a != null)
						play = Convert.ToBoolean(a.InnerText);
					a = ap.Attributes["Delay"];
					if(a != null)
						delay = Convert.ToInt32(a.InnerText);
				}
				AutoPlay = new AutoPlay(play, delay);
			}

			// A missing element leaves configurationData unchanged instead of clearing it.
			XmlElement cfgDataElement = ScreenObjectNode[ "ConfigurationData" ];
			if( cfgDataElement != null ) 
				this.configurationData = cfgDataElement.InnerXml;

			return true;
		}
		
		/// <summary>
		/// Adds the common items; when there are any, it also adds a separator and disables
		/// "RotationMenuItem". "Configure..." appears only when CanBeConfigured is true, and the
		/// template conversion is always offered.
		/// </summary>
		public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu) {
			AddCommonMenuItems(contextMenu);

			if(contextMenu.Items.Count > 0) {
					contextMenu.Items.Add(new ToolStripSeparator());

				ToolStripItem[] rotationMenuItems = 
					contextMenu.Items.Find("RotationMenuItem", false);

				if (rotationMenuItems.Length > 0)
					rotationMenuItems[0].Enabled = false;
			}

			if(CanBeConfigured)
				contextMenu.Items.Add("&Configure...", null, new EventHandler( ConfigurationHandler ));
			contextMenu.Items.Add("&Convert to template", null, new EventHandler(MakeTemplateHandler));
		}

		/// <summary>
		/// True when a .cfg file can be found, or when the host reports its own UI. Because it goes
		/// through ConfigPath, each read checks the file system.
		/// </summary>
		private bool CanBeConfigured {
			get {
				string configPath = ConfigPath;
				return configPath.Length > 0 ||
					this.cfoHost.HasUI;
			}
		}
	
		/// <summary>
		/// With a .cfg file available, it runs the dialog-based edit. Without one, it falls back to
		/// the host's own editor.
		/// </summary>
		public void ConfigurationHandler(Object sender, EventArgs e) {
			string cfgPath = this.ConfigPath;
			if( cfgPath.Length == 0 ) {
				// Fall back option for old-style ways of supporting
				// configuration
				PerformLegacyEdit(); 
				return;
			}

			// The dialog is built from the open stream. Both are disposed when the using blocks
			// end, after the dialog has closed.
			using(FileStream cfgFile = File.OpenRead( cfgPath ) ) {
				using(QDOConfigurationDialog cd = new QDOConfigurationDialog(cfgFile)) {
					cd.StartPosition = FormStartPosition.CenterScreen;
					cd.ConfigurationData = this.ConfigurationData;
					DialogResult dr = DialogResult.Cancel;
					// The workspace form is used as the owner when there is one; otherwise the
					// dialog is shown without an owner.
					if (ScreenObject.Workspace != null && ScreenObject.Workspace.FindForm() != null)
						dr = cd.ShowDialog(ScreenObject.Workspace.FindForm());
					else
						dr = cd.ShowDialog();

					// On OK, the new data is stored, then Play loads the control, the data is
					// pushed into the host, and animation starts. Cancel changes nothing.
					if( dr == DialogResult.OK ) {
						string pendingInformation = cd.ConfigurationData;
						if(this.configurationData != pendingInformation) {
							OnScreenObjectChanging();
							this.configurationData = pendingInformation;
							OnScreenObjectChanged();
						}


						// playCalled is cleared right after Play, the same way as in
						// PerformLegacyEdit.
						Play();
						playCalled = false;

						// The new data has already been stored on the object even if the control
						// fails to load here.
						if( !this.Loaded ) {
							MessageBox.Show("There was an error initializing the flash object");
							return;
						}

						cfoHost.Data = pendingInformation;

						(mediaControl.MediaContainer as ConfigurableFlashOjectControl).StartAnimation();
					}
				}
			}
		}

		/// <summary>
		/// configuring is set before Play so that a PosterReady raised during loading keeps the
		/// control for editing. ConfigureDialogClosing clears it.
		/// </summary>
		private void PerformLegacyEdit() {
			configuring = true; //	For PosterReady

			Play();
			playCalled = false; //	Gasp!

			if( !Loaded ) {
				MessageBox.Show("There was an error initializing the flash object");
				return;
			}
			
			// The host shows its own editor. Closing that editor raises DialogClosing, which goes
			// to ConfigureDialogClosing.
			cfoHost.EditData();
		}

		/// <summary>
		/// First tries the explicit reference's .cfg file through MediaManager. Then it tries
		/// IO.QDOFolder combined with FriendlyName: for example "Quiz" gives QDOFolder\Quiz.cfg. It
		/// returns "" when neither file exists.
		/// </summary>
		[Browsable(false)]
		public string ConfigPath {
			get {
				// Case 1: Someone has assigned the explicit reference
				string configReferencePath;
				if( !String.IsNullOrEmpty( this.configQDOReference ) ) {
					configReferencePath = 
						MediaManager.SharedInstance.MediaPathForFileName(this.ConfigFileName);
					if( File.Exists( configReferencePath ) )
						return configReferencePath;
				}

				// Case 2: Using the name of the swf we can determine where
				// to look.  This is really only useful in preview mode.
				string QDOFolder = IO.QDOFolder;
				string QDOFileName = this.FriendlyName;
				string configFilePath = Path.Combine(QDOFolder, QDOFileName);
				configFilePath = Path.ChangeExtension(configFilePath, "cfg");
				if(!File.Exists(configFilePath))
					return String.Empty;

				return configFilePath;
			}
		}

		/// <summary>
		/// Reads the inner text of the node three levels down the first-child chain. Any present
		/// value other than "Cancel" counts as accepted; a missing node or "Cancel" stops the
		/// object.
		/// </summary>
		private void ConfigureDialogClosing( object sender, XmlDocument data ) {

			string result = null;

			// If they click cancel we just keep the game object playing
			// Check first to make sure the data actually exists.
			if( data != null 
				&& data.FirstChild != null 
				&& data.FirstChild.FirstChild != null 
				&& data.FirstChild.FirstChild.FirstChild != null )
				result = data.FirstChild.FirstChild.FirstChild.InnerText;

			// Cleared before either branch, so Stop and any later PosterReady treat editing as
			// finished.
			this.configuring = false;
			if( result != null && result != "Cancel" ) {
				DataReady();
			} else {
				Stop();
			}
		}	

		[Browsable(false)]
		public bool Configuring {
			get { return configuring; }
		}

		/// <summary>
		/// Copies the host's data in, with change notifications, then starts the animation. The
		/// media control must be loaded, and its container must be a ConfigurableFlashOjectControl.
		/// </summary>
		public void DataReady() {
			string data = cfoHost.Data;
			if( configurationData != data ) {
				OnScreenObjectChanging();
				configurationData = data;
				OnScreenObjectChanged();
			}

			(mediaControl.MediaContainer as ConfigurableFlashOjectControl).StartAnimation();
		}
		
		/// <summary>
		/// Same copy as DataReady, but it skips the change notifications and marks the workspace
		/// document dirty directly. It needs a non-null Workspace.
		/// </summary>
		public void UpdateData() {
			string data = this.cfoHost.Data;
			if( this.configurationData != data ) {
				this.configurationData = data;
				ScreenObject.Workspace.InteractDocument.Dirty = true;
			}
		}

		/// <summary>
		/// Replaces this object on the slide with a graphic template that has the same bounds,
		/// z-order and ID. It then records a Modified history action holding a clone of this
		/// object.
		/// </summary>
		public void MakeTemplateHandler(object sender, EventArgs e) {
			// Put template in the current slide.
			ScreenObject.Workspace.Deselect();
			ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
			// The z-order is read before the object is removed, so the template can be inserted at
			// the same position.
			int zOrder = ZOrder;
			ScreenObject.Workspace.Slide.ScreenObjects.Remove(this);
			ScreenObjectGraphicTemplate template = new ScreenObjectGraphicTemplate();
			template.Bounds = this.Bounds;
			ScreenObject.Workspace.Slide.ScreenObjects.Add(template, zOrder);
			ToolInfo toolInfo = ScreenObject.Workspace.GetToolInfo(typeof(GraphicTemplateScreenObjectTool));
			template.ToolInfo = toolInfo;
			ScreenObject.Workspace.SelectScreenObject(template);

			template.ID = this.ID;

			HistoryAction historyAction = new ScreenObjectHistoryAction(
				this.ToolInfo.Name,
				this.ToolInfo.Image, 
				ScreenObject.Workspace,
				ScreenObject.Workspace.ActiveLayerIndex,
				ScreenObjectActionTypes.Modified,
				(ScreenObject)this.Clone(),
				ScreenObject.Workspace.Slide,
				zOrder );
			ScreenObject.Workspace.History.PushNewAction( historyAction );
		}


		[Browsable(false)]
		public bool PlayWhenPosterReady {
			get { return playWhenPosterReady; }
			set { playWhenPosterReady = value; }
		}

		[Browsable(false)]
		public bool KeepPlaying {
			get { return keepPlaying; }
			set { keepPlaying = value; }
		}

		/// <summary>
		/// Takes ownership of a copy of the container's poster and disposes the control unless a
		/// play, a legacy edit or keepPlaying needs it. It then repaints the selection area and
		/// refreshes the slide set.
		/// </summary>
		public virtual void PosterReady() {
			if(this.mediaControl != null && this.mediaControl.MediaContainer != null) {
				//Swap the posterImage.
				if(posterImage != null)
					posterImage.Dispose();
				// The clone gives this object its own bitmap, apart from the container's Poster.
				// The previous poster is disposed first.
				posterImage = (Bitmap)mediaControl.MediaContainer.Poster.Clone();
			}

			//if button is pressed, leave and keep playing
			if(!playCalled && !this.configuring && !this.keepPlaying) {
				DisposeObjectcontrol();
			}
			if(documentWorkspace != null) {
				if(documentWorkspace.ScreenObjectsContainer != null)
					documentWorkspace.ScreenObjectsContainer.Invalidate(SelectionDeviceBounds);
				documentWorkspace.UpdateSlideSetControl();
			}
			// The one-shot flags are reset after the optional Play, so the next poster event
			// starts clean.
			if(playWhenPosterReady)
				Play();
			playWhenPosterReady = false;
			playCalled = false;
			// When this runs on a background thread, ExitThread ends that thread's message loop.
			if(System.Threading.Thread.CurrentThread.IsBackground)
				System.Windows.Forms.Application.ExitThread();
		}

		/// <summary>
		/// Besides the base media items, it registers the .cfg file under its file name. Example:
		/// "abc123.cfg" with FriendlyName "Quiz" gives Md5 "abc123", Extension ".cfg" and
		/// FriendlyName "Quiz.cfg". An existing entry is reused and only gains the activity
		/// reference.
		/// </summary>
		public override void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID, bool includeMediaItems) {
			base.GetMediaItems(fileNames, activityID, includeMediaItems);

			if(includeMediaItems) {
				string cfgItemName = this.ConfigFileName;

				if (cfgItemName.Length > 0) {
					MediaEntry mediaItem = null;

					string key = cfgItemName;
					fileNames.TryGetValue(key, out mediaItem);
					if(null == mediaItem) {
						mediaItem = new MediaEntry();
						mediaItem.Md5 = System.IO.Path.GetFileNameWithoutExtension(cfgItemName);
						mediaItem.Extension = System.IO.Path.GetExtension(cfgItemName);
						mediaItem.FriendlyName = this.FriendlyName + mediaItem.Extension;
						fileNames[key] = mediaItem;
					}

					mediaItem.AddActivityReference(activityID);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// A Flash media object without configuration. It saves as type "FlashX" and plays with no
	/// scaling.
	/// </summary>
	internal class ScreenObjectFlashX : ScreenObjectMedia {

		public ScreenObjectFlashX(string filePath) : base(filePath) {
		}

		#region XML Serialization

		/// <summary>
		/// Same layout as the configurable object's Serialize, but with no ConfigReference
		/// attribute and no ConfigurationData element.
		/// </summary>
		public override int Serialize(XmlWriter w) {
			// Update child objects like Position so that they have the correct bounds
			position = new Position(Position.X, Position.Y);
			SizeF s = new SizeF(ObjectSize.Width, ObjectSize.Height);
			this.objectSize = new ObjectSize(s);

			w.WriteStartElement("ScreenObject");
			w.WriteAttributeString("Type", "FlashX");
			
			WriteStyleModified(w);

			//	Scale Location and Size for non-109% and aspect ratios.
			Position position_scaled = (Position)position.Clone();
			ObjectSize objectSize_scaled = (ObjectSize)objectSize.Clone();
			position_scaled.ScaleSave();
			objectSize_scaled.ScaleSave();
			position_scaled.Serialize(w);
			objectSize_scaled.Serialize(w);

			w.WriteStartElement("Movie");
			w.WriteAttributeString("Name", this.FriendlyName);
			string ext = System.IO.Path.GetExtension(URL);
			if(ext.Length > 0)
				w.WriteAttributeString("FileExtension", ext.Substring(1));
			else
				w.WriteAttributeString("FileExtension", "");
			w.WriteAttributeString("Reference", System.IO.Path.GetFileNameWithoutExtension(URL));
			w.WriteEndElement();

			shadow.Serialize(w);

			w.WriteStartElement("Properties");
			w.WriteElementString("Visible", visibleInPresentation.ToString());
			w.WriteElementString("Repeat", repeat.ToString());
			w.WriteElementString("ShowController", showController.ToString());
			w.WriteElementString("PlayOnClick", playOnClick.ToString());
			w.WriteElementString("CloseOnFinish", closeOnFinish.ToString());
			w.WriteElementString("FullScreen", fullScreen.ToString());
			w.WriteElementString("Maximized", maximized.ToString());
			w.WriteElementString("PlayTransparently", playTransparently.ToString());
			w.WriteStartElement("AutoPlay");
			w.WriteAttributeString("Play", autoplay.Play.ToString());
			w.WriteAttributeString("Delay", autoplay.Delay.ToString());
			w.WriteEndElement();
			w.WriteEndElement(); //Properties

			w.WriteEndElement(); //ScreenObject

			return 0;
		}

		public override bool Deserialize(XmlNode ScreenObjectNode) {
			ReadStyleModified(ScreenObjectNode);
			XmlElement positionNode = ScreenObjectNode["Position"];
			if(positionNode == null)
				return false;
			if(!position.Deserialize(positionNode))
				return false;
			position.ScaleLoad();
			XmlElement sizeNode = ScreenObjectNode["Size"];
			if(sizeNode == null)
				return false;
			if(!objectSize.Deserialize(sizeNode))
				return false;
			objectSize.ScaleLoad();
			// The movie attributes are accepted from either a FlashX or a Movie element. FlashX is
			// tried first.
			XmlElement movieNode = ScreenObjectNode["FlashX"] ?? ScreenObjectNode["Movie"];
			if(movieNode == null)
				return false;
			if(movieNode.Attributes["Name"] != null)
				FriendlyName = movieNode.Attributes["Name"].Value;
			string extension = String.Empty;
			if(movieNode.Attributes["FileExtension"] != null)
				extension = movieNode.Attributes["FileExtension"].Value;
			string filename = String.Empty;
			if(movieNode.Attributes["Reference"] != null)
				filename = movieNode.Attributes["Reference"].Value;
			if(extension.Length > 0)
				filename = filename + "." + extension;
			this.url = MediaManager.SharedInstance.MediaPathForFileName(filename);
			DetermineMediaTypeFromExtension();
			XmlElement shadowNode = ScreenObjectNode["Shadow"];
			if(shadowNode != null) {
				if(!shadow.Deserialize(shadowNode))
					return false;
			}



			XmlElement properties = ScreenObjectNode["Properties"];
			if(properties != null) {
				XmlElement pv = properties["Visible"];
				if(pv != null)
					VisibleInPresentation = Convert.ToBoolean(pv.InnerText);
				XmlElement r = properties["Repeat"];
				if(r != null)
					Repeat = Convert.ToBoolean(r.InnerText);
				XmlElement sc = properties["ShowController"];
				if(sc != null)
					ControllerVisible = Convert.ToBoolean(sc.InnerText);
				XmlElement poc = properties["PlayOnClick"];
				if(poc != null)
					PlayOnClick = Convert.ToBoolean(poc.InnerText);
				XmlElement coe = properties["CloseOnFinish"];
				if(coe != null)
					CloseOnFinish = Convert.ToBoolean(coe.InnerText);
				XmlElement fs = properties["FullScreen"];
				if(fs != null)
					FullScreen = Convert.ToBoolean(fs.InnerText);
				XmlElement pt = properties["PlayTransparently"];
				if(pt != null)
					this.playTransparently = Convert.ToBoolean(pt.InnerText);
				XmlElement ap = properties["AutoPlay"];
				int delay = 0;
				bool play = false;
				if(ap != null) {
					XmlAttribute a = ap.Attributes["Play"];
					if(a != null)
						play = Convert.ToBoolean(a.InnerText);
					a = ap.Attributes["Delay"];
					if(a != null)
						delay = Convert.ToInt32(a.InnerText);
				}
				AutoPlay = new AutoPlay(play, delay);
			}
			
			return true;
		}

		/// <summary>
		/// Empty override, so mouse-downs on the media control do nothing for this type.
		/// </summary>
		protected override void mediaControl_MouseDown(object sender, MouseEventArgs e) {	}

		/// <summary>
		/// The scale mode can only be set after the base has created mediaControl.
		/// </summary>
		public override void CreateScreenObjectcontrol() {
			base.CreateScreenObjectcontrol();
			mediaControl.FlashScaleMode = "NoScale";
		}

		#endregion
	}


	/// <summary>
	/// Base for placeholder objects: it has a location and a rectangle tracker, but no drawing,
	/// control or thumbnail of its own.
	/// </summary>
	public abstract class ScreenObjectTemplate : ScreenObject {

		protected Point location = new Point(0, 0);

		public ScreenObjectTemplate() { }
		/// <summary>
		/// Initializing is true on the target while location, Position and ObjectSize are copied,
		/// and false again afterwards.
		/// </summary>
		protected override void SetPropertiesToClone(ScreenObject screenObject) {
			base.SetPropertiesToClone(screenObject);
			screenObject.Initializing = true;
			ScreenObjectTemplate screenObjectTemplateToClone = (ScreenObjectTemplate)screenObject;
			screenObjectTemplateToClone.location = location;
			screenObjectTemplateToClone.Position = this.Position;
			screenObjectTemplateToClone.ObjectSize = this.ObjectSize;
			screenObject.Initializing = false;
		}

		/// <summary>
		/// Setting the location moves the tracker knobs when a tracker exists.
		/// </summary>
		public Point Loaction {
			get { return location; }
			set {
				location = value;
				if(m_tracker != null)
					m_tracker.RepositionKnobs();
			}

		}

		protected override void CreateTracker() {
			m_tracker = new ScreenObjectRectTracker(this, false);
		}

		/// <summary>
		/// Only the selection tracker is painted. The graphics state is saved and restored so
		/// changes made while drawing the tracker don't reach later painting.
		/// </summary>
		public override void Paint(PaintEventArgs e) {
			if(IsSelected) {
				System.Drawing.Drawing2D.GraphicsState gs = e.Graphics.Save();
				m_tracker.Draw(e.Graphics);
				e.Graphics.Restore(gs);
			}
		}

		public override void DrawToGraphics(System.Drawing.Graphics g, System.Drawing.Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset) {}
		public override int GetThumbnail(ThumbnailEditor thumbnailEditor) {
			Bitmap thumb = thumbnailEditor.Thumbnail.Image as Bitmap;
			return 0;
		}
		public override void CreateScreenObjectcontrol() { }
		public override void InitializeControlProperties() { }
	}
}
