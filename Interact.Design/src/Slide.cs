using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Interact.Design.ScreenObjects;
using Interact.Design.ScreenObjects.Links;
using Lorvator.Utility;

namespace Interact.Design
{
    /// <summary>
    /// A slide of a slide set: its screen objects (in z-order), background, narration and the two
    /// thumbnails (the slide's and the captured background) kept as &lt;guid&gt;.jpg files.
    /// Written as a Slide element: ID, BackColor and Narration attributes, ThumbnailID,
    /// BackgroundCaptureID, BackgroundImage/BackgroundMovie (as read), ScreenObjects.
    /// </summary>
    public class Slide : ICloneable
    {
        private Guid id = Guid.NewGuid();
        private SlideSet slideSet;
        private SlideType slideType = SlideType.Question;
        private ScreenObjectCollection screenObjects;
        private SlideBackground background = new SlideBackground();
        private SlideContentArea contentArea = new SlideContentArea();
        private SlideThumbnail thumbnail = new SlideThumbnail();
        private SlideThumbnail backgroundCapture = new SlideThumbnail();
        private string narration = string.Empty;
        private bool thumbnailChanged;
        private bool backgroundCaptureChanged;

        public EventHandler screenObjectChangingDelegate;
        public EventHandler screenObjectChangedDelegate;

        public Slide()
        {
            screenObjects = new ScreenObjectCollection(this);
            background.Color = Color.White;
            screenObjectChangingDelegate = new EventHandler(ScreenObject_Changing);
            screenObjectChangedDelegate = new EventHandler(ScreenObject_Changed);
        }

        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        public SlideSet SlideSet
        {
            get { return slideSet; }
            set { slideSet = value; }
        }

        public SlideType SlideType
        {
            get { return slideType; }
            set { slideType = value; }
        }

        public ScreenObjectCollection ScreenObjects
        {
            get { return screenObjects; }
        }

        /// <summary>The part of the slide the content fills, in percent of the slide (100: all of it).</summary>
        public SlideContentArea ContentArea
        {
            get { return contentArea; }
        }

        public SlideBackground Background
        {
            get { return background; }
        }

        public Color BackColor
        {
            get { return background.Color; }
            set { background.Color = value; }
        }

        public bool BackColorStyleModified
        {
            get { return background.ColorStyleModified; }
        }

        public string Narration
        {
            get { return narration; }
            set { narration = value == null ? string.Empty : value; }
        }

        public SlideThumbnail Thumbnail
        {
            get { return thumbnail; }
        }

        public Image ThumbnailBitmap
        {
            get { return thumbnail.Bitmap; }
            set { thumbnail.Bitmap = value; thumbnailChanged = true; }
        }

        public SlideThumbnail BackgroundCapture
        {
            get { return backgroundCapture; }
        }

        public Image BackgroundCaptureBitmap
        {
            get { return backgroundCapture.Bitmap; }
            set { backgroundCapture.Bitmap = value; backgroundCaptureChanged = true; }
        }

        public bool ThumbnailChanged
        {
            get { return thumbnailChanged; }
            set { thumbnailChanged = value; }
        }

        public bool BackgroundCaptureChanged
        {
            get { return backgroundCaptureChanged; }
            set { backgroundCaptureChanged = value; }
        }

        private void ScreenObject_Changing(object sender, EventArgs e)
        {
        }

        private void ScreenObject_Changed(object sender, EventArgs e)
        {
            thumbnailChanged = true;
        }

        public List<ScreenObject> SelectedObjects
        {
            get
            {
                List<ScreenObject> list = new List<ScreenObject>();
                foreach (ScreenObject so in screenObjects)
                    if (so.IsSelected)
                        list.Add(so);
                return list;
            }
        }

        public ScreenObject GetScreenObject(int id)
        {
            return screenObjects.GetScreenObject(id);
        }

        public void AddScreenObject(ScreenObject so)
        {
            so.Slide = this;
            screenObjects.Add(so);
        }

        #region ICloneable
        public object Clone()
        {
            Slide s = new Slide();
            s.slideSet = slideSet;
            s.slideType = slideType;
            s.narration = narration;
            s.background = (SlideBackground)background.Clone();
            s.thumbnail = (SlideThumbnail)thumbnail.Clone();
            s.backgroundCapture = (SlideThumbnail)backgroundCapture.Clone();
            s.thumbnailChanged = true;
            s.backgroundCaptureChanged = true;
            foreach (ScreenObject so in screenObjects)
                s.AddScreenObject((ScreenObject)so.Clone());
            return s;
        }
        #endregion

        #region Text objects and answers
        public ScreenObjectText FirstTextSubTypeObject(TextSubType subType)
        {
            foreach (ScreenObject so in screenObjects)
            {
                ScreenObjectText t = so as ScreenObjectText;
                if (t != null && t.IsTemplate && t.TemplateType == subType)
                    return t;
            }
            return null;
        }

        /// <summary>The text objects ordered top to bottom, then left to right.</summary>
        public List<ScreenObjectText> GetOrderedTextTBLR()
        {
            List<ScreenObjectText> list = new List<ScreenObjectText>();
            foreach (ScreenObject so in screenObjects)
                if (so is ScreenObjectText)
                    list.Add((ScreenObjectText)so);
            list.Sort(delegate(ScreenObjectText a, ScreenObjectText b)
            {
                int c = a.Top.CompareTo(b.Top);
                return c != 0 ? c : a.Left.CompareTo(b.Left);
            });
            return list;
        }

        /// <summary>The answer choices of the slide's AnswerChoices layout text (its bullets).</summary>
        public List<string> GetAnswerChoices()
        {
            ScreenObjectText t = FirstTextSubTypeObject(TextSubType.AnswerChoices);
            return t != null ? t.GetPlainTextBullets() : new List<string>();
        }

        /// <summary>The choices typed as labelled lines ("A. ...") in the slide's text objects.</summary>
        public List<string> GetManualAnswerChoices()
        {
            List<string> list = new List<string>();
            foreach (ScreenObjectText t in GetOrderedTextTBLR())
                if (t.HasManualBullets)
                    list.AddRange(t.GetManualPlainTextBullets());
            return list;
        }

        private ScreenObjectText AnswerChoicesText()
        {
            ScreenObjectText t = FirstTextSubTypeObject(TextSubType.AnswerChoices);
            if (t == null)
                t = FirstTextSubTypeObject(TextSubType.Body1);
            return t;
        }

        /// <summary>Marks the bullet of the slide set's (first) answer.</summary>
        public void MarkAnswer()
        {
            ScreenObjectText t = AnswerChoicesText();
            if (t == null || slideSet == null || slideSet.Answers.Count == 0)
                return;
            t.ClearAnswerMark();
            MarkBulletOf(t, slideSet.Answers[0]);
        }

        /// <summary>Marks the bullets of all the slide set's answers.</summary>
        public void MarkAnswers()
        {
            ScreenObjectText t = AnswerChoicesText();
            if (t == null || slideSet == null)
                return;
            t.ClearAnswerMark();
            foreach (Answer a in slideSet.Answers)
                MarkBulletOf(t, a);
        }

        private static void MarkBulletOf(ScreenObjectText t, Answer a)
        {
            int n = ScreenObjectText.GetBulletNumber(a.Default.Value, t.BulletType);
            if (n > 0)
                t.MarkBullet(n - 1);
        }

        public void ClearAnswerMarks()
        {
            foreach (ScreenObject so in screenObjects)
                if (so is ScreenObjectText)
                    ((ScreenObjectText)so).ClearAnswerMark();
        }

        public bool ContainsDynamicStandardObjects()
        {
            foreach (ScreenObject so in screenObjects)
                if (so is ScreenObjectText && ((ScreenObjectText)so).IsDynamicTextSubType())
                    return true;
            return false;
        }

        /// <summary>Refreshes the dynamic texts (state, categories, standards).</summary>
        public void RefreshContent()
        {
            foreach (ScreenObject so in screenObjects)
                if (so is ScreenObjectText && ((ScreenObjectText)so).IsDynamicTextSubType())
                    ((ScreenObjectText)so).RefreshContentWithCurrentState();
        }
        #endregion

        #region Media
        public void GetMediaItems(Dictionary<string, MediaEntry> fileNames, string activityID)
        {
            foreach (ScreenObject so in screenObjects)
                so.GetMediaItems(fileNames, activityID);
        }

        public void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
        {
            foreach (ScreenObject so in screenObjects)
                so.GetLinkedItems(links);
        }

        public void RemoveMediaFromMediaManager(string activityID)
        {
            Dictionary<string, MediaEntry> items = new Dictionary<string, MediaEntry>();
            GetMediaItems(items, activityID);
            MediaManager.SharedInstance.DecrementMediaReferences(items, activityID);
        }

        /// <summary>Releases the controls, images and movies the screen objects hold.</summary>
        public void UnloadObjects()
        {
            foreach (ScreenObject so in screenObjects)
            {
                so.DisposeObjectcontrol();
                if (so is ScreenObjectImage)
                    ((ScreenObjectImage)so).UnloadImage();
                else if (so is ScreenObjectImageLink)
                    ((ScreenObjectImageLink)so).UnloadImage();
                else if (so is ScreenObjectMedia)
                    ((ScreenObjectMedia)so).UnloadMovie();
            }
        }
        #endregion

        #region Image and thumbnails
        /// <summary>The slide drawn at full size (background colour and screen objects in z-order).</summary>
        public Image GetImage()
        {
            Bitmap bmp = new Bitmap(Utility.ONE_TO_ONE_WIDTH, Utility.ONE_TO_ONE_HEIGHT);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
                Rectangle r = new Rectangle(0, 0, bmp.Width, bmp.Height);
                foreach (ScreenObject so in screenObjects)
                {
                    try
                    {
                        so.Paint(new PaintEventArgs(g, r));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }
            return bmp;
        }

        public void SaveThumbnail(string folder)
        {
            Directory.CreateDirectory(folder);
            if (thumbnailChanged && thumbnail.Bitmap != null)
                thumbnail.Bitmap.Save(Path.Combine(folder, thumbnail.Guid.ToString() + ".jpg"), ImageFormat.Jpeg);
            if (backgroundCaptureChanged && backgroundCapture.Bitmap != null)
                backgroundCapture.Bitmap.Save(Path.Combine(folder, backgroundCapture.Guid.ToString() + ".jpg"), ImageFormat.Jpeg);
            thumbnailChanged = false;
            backgroundCaptureChanged = false;
        }

        public void LoadThumbnail(string folder)
        {
            thumbnail.Bitmap = LoadImage(Path.Combine(folder, thumbnail.Guid.ToString() + ".jpg"));
            backgroundCapture.Bitmap = LoadImage(Path.Combine(folder, backgroundCapture.Guid.ToString() + ".jpg"));
        }

        private static Image LoadImage(string path)
        {
            if (!File.Exists(path))
                return null;
            // Read through a copy, so the file is not kept locked.
            using (Image img = Image.FromFile(path))
                return new Bitmap(img);
        }

        public void DisposeThumbnail()
        {
            thumbnail.Bitmap = null;
            backgroundCapture.Bitmap = null;
        }
        #endregion

        #region I/O
        public void Serialize(XmlWriter w)
        {
            SerializeScreenObjects(w);
        }

        /// <summary>Writes the Slide element with its screen objects (also a layout's slide).</summary>
        public void SerializeScreenObjects(XmlWriter w)
        {
            w.WriteStartElement("Slide");
            w.WriteAttributeString("ID", id.ToString());
            w.WriteAttributeString("BackColor", BackColor.ToArgb().ToString("x8"));
            w.WriteAttributeString("BackColorStyleModified", background.ColorStyleModified.ToString());
            if (narration.Length > 0)
                w.WriteAttributeString("Narration", narration);
            w.WriteElementString("ThumbnailID", thumbnail.Guid.ToString());
            w.WriteElementString("BackgroundCaptureID", backgroundCapture.Guid.ToString());
            if (background.m_backgroundImageNode != null)
                background.m_backgroundImageNode.WriteTo(w);
            if (background.m_backgroundMovieNode != null)
                background.m_backgroundMovieNode.WriteTo(w);
            w.WriteStartElement("ScreenObjects");
            foreach (ScreenObject so in screenObjects)
                so.Serialize(w);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        public void Deserialize(XmlNode slideNode)
        {
            XmlAttribute a = slideNode.Attributes["ID"];
            if (a != null)
                id = new Guid(a.Value);
            a = slideNode.Attributes["BackColor"];
            if (a != null)
                BackColor = Color.FromArgb(Convert.ToInt32(a.Value, 16));
            a = slideNode.Attributes["BackColorStyleModified"];
            if (a != null)
                background.ColorStyleModified = bool.Parse(a.Value);
            a = slideNode.Attributes["Narration"];
            if (a != null)
                narration = a.Value;
            XmlNode n = slideNode["ThumbnailID"];
            if (n != null)
                thumbnail.Guid = new Guid(n.InnerText);
            n = slideNode["BackgroundCaptureID"];
            if (n != null)
                backgroundCapture.Guid = new Guid(n.InnerText);
            background.m_backgroundImageNode = slideNode["BackgroundImage"];
            background.m_backgroundMovieNode = slideNode["BackgroundMovie"];
            n = slideNode["ScreenObjects"];
            if (n != null)
                DeserializeScreenObjects(n);
        }

        /// <summary>Reads an older layout, whose screen objects stand in the layout's own element.</summary>
        public void DeserializeForTemplate(XmlNode templateNode)
        {
            XmlNode n = templateNode["ScreenObjects"];
            DeserializeScreenObjects(n != null ? n : templateNode);
        }

        private void DeserializeScreenObjects(XmlNode parent)
        {
            foreach (XmlNode node in parent.SelectNodes("ScreenObject"))
            {
                ScreenObject so = CreateScreenObject(node);
                if (so != null && so.Deserialize(node))
                {
                    Type toolType;
                    if (ScreenObject.Workspace != null && toolTypes.TryGetValue(so.GetType(), out toolType))
                        so.ToolInfo = ScreenObject.Workspace.GetToolInfo(toolType);
                    AddScreenObject(so);
                }
            }
        }

        /// <summary>
        /// The tool that makes each kind of screen object: a screen object read from a file gets
        /// its tool's ToolInfo (the name and image its undo steps show), as ScreenObjectDeserialize
        /// gives them.
        /// </summary>
        private static readonly Dictionary<Type, Type> toolTypes = new Dictionary<Type, Type>
        {
            { typeof(ScreenObjectText), typeof(RichTextBoxScreenObjectTool) },
            { typeof(ScreenObjectImage), typeof(ImageScreenObjectTool) },
            { typeof(ScreenObjectImageLink), typeof(ImageScreenObjectTool) },
            { typeof(ScreenObjectLine), typeof(LineScreenObjectTool) },
            { typeof(ScreenObjectMedia), typeof(MediaScreenObjectTool) },
            { typeof(ScreenObjectSymbol), typeof(SymbolScreenObjectTool) },
            { typeof(ScreenObjectPen), typeof(PenScreenObjectTool) },
            { typeof(ScreenObjectEquation), typeof(EquationScreenObjectTool) },
            { typeof(ScreenObjectGraphicTemplate), typeof(GraphicTemplateScreenObjectTool) },
            { typeof(ScreenObjectRoundRectangle), typeof(RoundRectangleScreenObjectTool) },
            { typeof(ScreenObjectRectangle), typeof(RectangleScreenObjectTool) },
            { typeof(ScreenObjectEllipse), typeof(EllipseScreenObjectTool) }
        };

        /// <summary>The screen object for a ScreenObject element's Type (and Subtype).</summary>
        private static ScreenObject CreateScreenObject(XmlNode node)
        {
            XmlAttribute typeAttribute = node.Attributes["Type"];
            XmlAttribute subTypeAttribute = node.Attributes["Subtype"];
            string subType = subTypeAttribute != null ? subTypeAttribute.Value : "";
            switch (typeAttribute != null ? typeAttribute.Value : "")
            {
                case "Text": return new ScreenObjectText();
                case "Image": return new ScreenObjectImage();
                case "ImageLink": return new ScreenObjectImageLink();
                case "Line": return new ScreenObjectLine();
                case "Movie": return new ScreenObjectMedia();
                case "Symbol": return new ScreenObjectSymbol();
                case "Pen": return new ScreenObjectPen();
                case "Equation": return new ScreenObjectEquation();
                case "GraphicTemplate": return new ScreenObjectGraphicTemplate();
                case "ConfigurableFlashObject": return new ScreenObjectConfigurableFlashObject();
                case "Shape":
                    switch (subType)
                    {
                        case "RoundRectangle": return new ScreenObjectRoundRectangle();
                        case "Rectangle": return new ScreenObjectRectangle();
                        case "Ellipse": return new ScreenObjectEllipse();
                    }
                    break;
            }
            Trace.WriteLine(string.Format("Unknown screen object type: {0} {1}", typeAttribute != null ? typeAttribute.Value : "", subType));
            return null;
        }
        #endregion
    }

    public class SlideContentArea
    {
        private int percentage = 100;

        public int Percentage
        {
            get { return percentage; }
            set { percentage = value; }
        }
    }
}
