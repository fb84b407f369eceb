/*
 * Turns activity XML into InteractDocument objects by three routes: XmlSerializer into the
 * generated LorvatorInteract classes, the Lorvator IO loader followed by the document's own
 * Deserialize, and a DataSet inferred from a sibling .xml file. The XmlSerializer routes attach
 * four event handlers that append to DeserializeError and set IsDeserializeError on this instance,
 * and LoadXmlFromFile reads those two values right after deserializing. Each route copies the
 * activity, its properties, linked activities, prerequisites, slide sets, slides and screen
 * objects in that order, giving each object a ToolInfo. Errors go to Trace and a message box, so
 * callers get partly filled documents.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using Interact.Design.Schema;
using Lorvator.Utility;
using Lorvator.IO;
namespace Interact.Design
{
    /// <summary>
    /// Keeps no document of its own; each Load method fills or returns an InteractDocument, while
    /// the name, test number and error state of the most recent load stay on this instance. Within
    /// this class the error flag is only ever set to true and the error text only appended to, so
    /// reusing one instance for several XmlSerializer loads carries earlier errors into later ones
    /// unless the caller resets them through the public setters.
    /// </summary>
    public class ScreenObjectDeserialize
    {
        /// <summary>
        /// Activity name copied from the Properties section by LoadXmlFromFile or from the Name
        /// column by the DataSet route; null until one of them reaches that point.
        /// </summary>
        string name;
        /// <summary>
        /// Test number kept as the raw text from the file, before it is converted for the document,
        /// so it is available even when that conversion fails.
        /// </summary>
        string testNo;
        /// <summary>
        /// Set to true by any of the four serializer event handlers; LoadXmlFromFile checks it
        /// right after deserializing and stops loading if it is set.
        /// </summary>
        bool isDeserializeError;
        /// <summary>
        /// Starts empty so that a load without problems leaves an empty message rather than null;
        /// each handler appends one line ending in a newline, so several problems read as a list
        /// when shown.
        /// </summary>
        string deserializeError = "";
        /// <summary>
        /// No setup is needed: the fields take their declared defaults, with the error flag false
        /// and the error text empty.
        /// </summary>
        public ScreenObjectDeserialize()
        {
            
        }
        /// <summary>
        /// Name from the last LoadXmlFromFile or LoadXmlFromFileUsingDataSet call that reached the
        /// properties section.
        /// </summary>
        public string XmlName
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Raw test-number text from the last load; it is stored before numeric conversion, so a
        /// value that Convert.ToUInt32 rejects still appears here.
        /// </summary>
        public string XmlTestNo
        {
            get { return testNo; }
            set { testNo = value; }
        }
        /// <summary>
        /// True once any serializer event has fired on this instance; callers of
        /// LoadActivitiesFromXmlFile must read it themselves, since that method does not check it.
        /// </summary>
        public bool IsDeserializeError
        {
            get { return isDeserializeError; }
            set { isDeserializeError = value; }
        }
        /// <summary>
        /// Accumulated text of every unknown node, element, attribute or unreferenced object
        /// reported during XmlSerializer loads on this instance, one line per event.
        /// </summary>
        public string DeserializeError
        {
            get { return deserializeError; }
            set { deserializeError = value; }
        }
        /// <summary>
        /// Deserializes the whole file into the generated LorvatorInteract classes. On any failure
        /// the exception is shown, and an empty LorvatorInteract is returned rather than null.
        /// </summary>
        public LorvatorInteract LoadActivitiesFromXmlFile(string fileName)
        {
            // Declared outside the try so the finally block can close it even when Deserialize
            // throws partway through the stream.
            TextReader reader = null;
            // Created up front so that a failed read still returns an instance; a successful
            // Deserialize replaces it.
            LorvatorInteract qwizInteract = new LorvatorInteract();
            try
            {
                // A new serializer is built for each call and the four handlers are attached
                // before Deserialize runs, because the events fire during Deserialize and would be
                // missed if attached afterwards. The handlers write into this instance's
                // DeserializeError and IsDeserializeError.
                XmlSerializer serializer = new XmlSerializer(typeof(LorvatorInteract));
                serializer.UnknownNode += new
                    XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownElement += new
                    XmlElementEventHandler(serializer_UnknownElement);
                serializer.UnknownAttribute += new
                    XmlAttributeEventHandler(serializer_UnknownAttribute);
                serializer.UnreferencedObject += new
                    UnreferencedObjectEventHandler(serializer_UnreferencedObject);
                // StreamReader detects the encoding from a byte order mark and otherwise reads
                // UTF-8; a missing file throws FileNotFoundException, which the catch below
                // reports.
                reader = new StreamReader(fileName);

                // Unknown content does not throw here: XmlSerializer raises the events and skips
                // it, so a file with extra elements still deserializes, with the problems recorded
                // only in DeserializeError.
                qwizInteract = ((LorvatorInteract)serializer.Deserialize(reader));
            }
            catch (Exception exception)
            {
                // The full exception text, stack trace included, goes both to trace listeners and
                // to a modal message box; the method then falls through and returns the empty
                // instance.
                Trace.WriteLine(exception.ToString());
                MessageBox.Show(exception.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            // Either the deserialized object or the empty instance made at the start; the return
            // value alone does not tell the caller which.
            return qwizInteract;
        }
        public InteractDocument  LoadActivityFromFile(string fileName)
        {
            // The document is created and given its file name before loading, so even when loading
            // fails the caller gets a document that records which file was requested.
            InteractDocument document = new InteractDocument();
            document.FileName = fileName;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                //loads the .xml file (saved encrypted, or plain) into the xmldocument
                doc = Lorvator.IO.IO.LoadIML(fileName);
                //if successful, calls the Deserialization function...calls xmldocument.load only...not XmlSerializer.Deserialize
                document.Deserialize(doc);
            }
            catch(Exception ex)
            {
                // The error is shown under its own caption and the document built at the start is
                // returned either way, so this method never returns null.
                Trace.WriteLine(ex.ToString());
                MessageBox.Show(ex.ToString(),"Error loading activity");
            }
            return document;
        }
        /// <summary>
        /// Fills the given document from a file in the LorvatorInteract schema. Each part has its
        /// own try, so a bad section is reported and skipped while the rest still loads. The caller
        /// gets a partly filled document rather than an exception.
        /// </summary>
        public void LoadXmlFromFile(string fileName,InteractDocument interactDocument)
        {
            TextReader reader = null;
            LorvatorInteract qwizInteract = new LorvatorInteract();
            XmlSerializer serializer;
            try
            {
                // Same serializer setup as LoadActivitiesFromXmlFile: the handlers must be
                // attached before Deserialize for unknown content to reach DeserializeError and
                // stop the load below.
                serializer = new XmlSerializer(typeof(LorvatorInteract));
                serializer.UnknownNode += new
                    XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownElement += new
                    XmlElementEventHandler(serializer_UnknownElement);
                serializer.UnknownAttribute += new
                    XmlAttributeEventHandler(serializer_UnknownAttribute);
                serializer.UnreferencedObject += new
                    UnreferencedObjectEventHandler(serializer_UnreferencedObject);
                // A missing or locked file throws here; the catch reports it and the method
                // continues with the empty instance created above.
                reader = new StreamReader(fileName);

                qwizInteract = ((LorvatorInteract)serializer.Deserialize(reader));
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.ToString());
                // After this report loading continues, so a read failure leads on to the checks
                // that follow rather than ending the method.
                MessageBox.Show(exception.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            // Checked after the reader is closed because the handlers set the flag during
            // Deserialize. Any recorded unknown node, element, attribute or unreferenced id,
            // including one left from an earlier load on this instance, ends the load here with
            // the collected text shown and interactDocument untouched.
            if (IsDeserializeError == true)
            {
                MessageBox.Show(DeserializeError);
                return;
            }
            // Working variables for each level of the generated schema, reassigned as the loops
            // below move through the file; each holds the current item being copied.
            LorvatorInteractActivity activity = null;
            LorvatorInteractActivityProperties activityProperties = null;
            LorvatorInteractActivitySlideSetsSlideSet activitySlideSet = null;
            LorvatorInteractActivitySlideSetsSlideSetSlidesSlide activitySlideSetSlide = null;
            LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject slideScreenObjects = null;
            LorvatorInteractActivitySlideSetsSlideSetStandard slideSetStandards = null;
            LorvatorInteractActivityPropertiesKeywordsKeyword keyWords = null;
            // Guards against a null result from Deserialize; when Deserialize throws instead, the
            // empty instance created above remains and this test does not stop the load.
            if (qwizInteract == null)
            {
                MessageBox.Show("Invalid activity");
                return;
            }
            activity = qwizInteract.Activity;
            activityProperties = activity.Properties;
           try
            {

                //Load Activity
                try
                {
                    // Copies the root version and the activity ID, then parses Type and Category
                    // as enum member names or numeric strings, matched case-sensitively. For
                    // example a Type of 'Normal' gives ActivityType.Normal; an unknown name throws
                    // ArgumentException, which also skips Designation since both sit in this try.
                    interactDocument.Version = qwizInteract.version;
                    interactDocument.ID = activity.ID;
                    interactDocument.ActivityType = (ActivityType)Enum.Parse(typeof(ActivityType), activity.Type);
                    interactDocument.Designation = (ActivityDesignation)Enum.Parse(typeof(ActivityDesignation), activity.Category);                  
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }
                //Load activity's properties
                try
                {                    
                    // Name and test number go onto this instance first, so they are available
                    // through XmlName and XmlTestNo even when a later line in this block throws.
                    XmlName = activityProperties.Name;
                    XmlTestNo = activityProperties.TestNumber;
                    interactDocument.Description = activityProperties.Description;
                    interactDocument.Heading = activityProperties.Heading;
                    interactDocument.Author = activityProperties.Author;
                    // Convert.ToUInt32 returns 0 for null, throws FormatException for an empty or
                    // non-numeric string and OverflowException for a negative one; '42' gives 42.
                    // A throw here skips grade level, creation date and keywords, since they
                    // follow in the same try.
                    interactDocument.TestNumber = Convert.ToUInt32(XmlTestNo);
                    // Same Convert rules but signed, so '-1' is accepted here although it would
                    // fail for the test number.
                    interactDocument.GradeLevel = Convert.ToInt32(activityProperties.GradeLevel);
                    // The creation date is set only when the text is non-blank after trimming;
                    // otherwise the document keeps its own default. DateTime.Parse uses the
                    // current culture, so the same text can read differently on machines with
                    // other settings.
                    if (activityProperties.CreationDate.Trim().Equals("") == false)
                        interactDocument.CreationDate = DateTime.Parse(activityProperties.CreationDate);
                    // Each keyword element's text is appended in file order; this loop does no
                    // filtering of duplicates or blanks.
                    for (int index = 0; index < activityProperties.Keywords.Length; index++)
                    {
                        keyWords = activityProperties.Keywords[index];
                        interactDocument.Keywords.Add(keyWords.Value);
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }
                //LinkedActivities

                try
                {
                    // Linked activities and prerequisites are plain strings copied in file order.
                    // Each list has its own try, so a null array for one is reported without
                    // preventing the other from loading.
                    for (int index = 0; index < activity.LinkedActivities.Length; index++)
                    {
                        interactDocument.LinkedActivities.Add(activity.LinkedActivities[index]);
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }

                try
                {
                    for (int index = 0; index < activity.PreRequisites.Length; index++)
                    {
                        interactDocument.Prerequisites.Add(activity.PreRequisites[index]);
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }
                // Slide sets are appended to the document's existing collection, so a document
                // that already has sets gains more rather than being replaced. This loop sits only
                // inside the outer try: a failure converting a set's fields or a slide's type,
                // color or thumbnail ends loading of that set and every later one.
                SlideSetCollection slideSetCollection = interactDocument.SlideSets;
                for (int index = 0; index < activity.SlideSets.Length; index++)
                {
                    activitySlideSet = activity.SlideSets[index];
                    // Each set is linked to the owning document through its constructor and is
                    // added to the collection before its slides are read, so a set whose slides
                    // fail partway stays in the document with the slides read so far.
                    SlideSet slideset = new SlideSet(interactDocument);                    
                    // TimeLimit and Points go through Convert.ToUInt32, so a null value becomes 0
                    // while a negative or non-numeric one throws; Difficulty and QuestionType must
                    // match enum member names or numbers exactly.
                    slideset.TimeLimit = Convert.ToUInt32(activitySlideSet.TimeLimit);                   
                    slideset.Points = Convert.ToUInt32(activitySlideSet.Points);
                    slideset.Difficulty = (Difficulty)Enum.Parse(typeof(Difficulty),activitySlideSet.Difficulty);
                    slideset.QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType),activitySlideSet.QuestionType);                   
                    slideSetCollection.Add(slideset);
                    // Reassigned for every screen object, so each object gets its own ToolInfo
                    // instance rather than a shared one.
                    ToolInfo toolInfo = null;
                    for (int j = 0; j < activitySlideSet.Slides.Length; j++)
                    {
                        activitySlideSetSlide = activitySlideSet.Slides[j];
                        // The slide's type, back color, thumbnail and narration are set, and the
                        // slide joins the set, before its screen objects are read; objects that
                        // fail are then simply missing from a slide that is still present.
                        Slide slide = new Slide();
                        slide.SlideType = (SlideType)Enum.Parse(typeof(SlideType),activitySlideSetSlide.Type);
                        // BackColor is hexadecimal ARGB: 'FFFF0000' converts to -65536, which
                        // FromArgb reads as opaque red, while a six-digit value such as 'FF0000'
                        // carries no alpha byte and gives a fully transparent color.
                        slide.BackColor = Color.FromArgb(Convert.ToInt32(activitySlideSetSlide.BackColor, 16));
                        slide.ThumbnailBitmap = Utility.ConvertBase64ToImage(activitySlideSetSlide.thumbnail);
                        slide.Narration = activitySlideSetSlide.Narration;
                        slideset.AddSlide(slide);
                        for (int k = 0; k < activitySlideSetSlide.ScreenObjects.Length; k++)
                        {

                            // Each screen object is dispatched on its Type string. Every case has
                            // its own try, so a malformed object is reported with its type and
                            // skipped while the remaining objects on the slide still load.
                            slideScreenObjects = activitySlideSetSlide.ScreenObjects[k];
                            // Holds the parsed line width for Line and Shape objects, which is
                            // passed on as their Thickness.
                            int arrIndex = 0;
                            string filePath = "";
                            switch (slideScreenObjects.Type)
                            {
                                #region case Image
                                // The path returned by IO.IsFileExist, not the one stored in the
                                // file, is used for both the constructor and FilePath, so the
                                // image points at wherever that helper resolves the file.
                                case "Image":                                    
                                    try
                                    {
                                        //Verify file exists and find new path if needed
                                        filePath = IO.IsFileExist(slideScreenObjects.File);
                                        
                                        Interact.Design.ScreenObjects.ScreenObjectImage image = new Design.ScreenObjects.ScreenObjectImage(filePath);
                                        // A fresh ToolInfo naming the image tool type and its icon
                                        // resource is attached to this object.
                                        toolInfo = new ToolInfo("Image", " Adds a new Image object", " No help Available", Utility.GetImageResource("Icons.ScreenObjectImageToolIcon.bmp"), 's', typeof(ImageScreenObjectTool));
                                        image.ToolInfo = toolInfo;
                                        image.FilePath = filePath;
                                        // Position, size and shadow are optional: an absent
                                        // element leaves the object's constructor values in place.
                                        // When present, each number must be an integer string;
                                        // '12.5' or an empty value throws and drops the whole
                                        // image.
                                        if (slideScreenObjects.Position != null)
                                        {
                                            int positionX = int.Parse(slideScreenObjects.Position.X);
                                            int positionY = int.Parse(slideScreenObjects.Position.Y);
                                            image.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                        }
                                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectSize size = slideScreenObjects.Size;
                                        if (size != null)
                                        {
                                            int width = int.Parse(size.Width);
                                            int height = int.Parse(size.Height);
                                            Size imageSize = new Size(width, height);
                                            image.ObjectSize = new Design.ScreenObjects.ObjectSize(imageSize);
                                        }
                                        // A shadow takes vertical offset, horizontal offset, blur
                                        // and a hex ARGB color, handed to the Shadow constructor
                                        // in that order.
                                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectShadow shadow = slideScreenObjects.Shadow;
                                        if (shadow != null)
                                        {
                                            int vOffset = int.Parse(shadow.VOffset);
                                            int hOffSet = int.Parse(shadow.HOffset);
                                            int blur = int.Parse(shadow.Blur);
                                            string shadowColor = shadow.Color;
                                            Color color = Color.FromArgb(Convert.ToInt32(shadowColor, 16));
                                            image.Shadow = new Design.ScreenObjects.Shadow(vOffset, hOffSet, blur, color);
                                        }
                                        // The object is added only after every optional part has
                                        // parsed, so a bad shadow value loses the whole image
                                        // rather than only its shadow.
                                        slide.ScreenObjects.Add(image);
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        // The message is prefixed with the object type, for
                                        // example 'Image: ', so the user can tell which kind of
                                        // object was skipped.
                                        MessageBox.Show(slideScreenObjects.Type + ": " + exception.ToString());
                                    }
                                    break;
                                #endregion
                                #region case Line
                                // Color, dash style, start and end caps and width are required for
                                // a line: ToString on a missing one throws NullReferenceException
                                // and the line is dropped.
                                case "Line":
                                    try
                                    {
                                        Design.ScreenObjects.ScreenObjectLine lineObject = new Design.ScreenObjects.ScreenObjectLine();
                                        toolInfo = new ToolInfo("Line ScreenObject ", " Adds a new Line object", " No help Available", Utility.GetImageResource("Icons.LineToolIcon.bmp"), 's', typeof(LineScreenObjectTool));
                                        lineObject.ToolInfo = toolInfo;
                                        string os = slideScreenObjects.Color.ToString();
                                        lineObject.LineColor = System.Drawing.Color.FromArgb(Convert.ToInt32(os, 16));
                                        // Dash style and caps are parsed as GDI+ enum names or
                                        // numbers, so 'Dash' and '1' both give DashStyle.Dash,
                                        // while an unknown name throws.
                                        System.Drawing.Drawing2D.DashStyle lineDashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), slideScreenObjects.DashStyle.ToString());
                                        lineObject.DashStyle = lineDashStyle;
                                        System.Drawing.Drawing2D.LineCap startCap = (System.Drawing.Drawing2D.LineCap)Enum.Parse(typeof(System.Drawing.Drawing2D.LineCap), slideScreenObjects.StartCap.ToString());
                                        lineObject.StartLineCap = startCap;
                                        System.Drawing.Drawing2D.LineCap endCap = (System.Drawing.Drawing2D.LineCap)Enum.Parse(typeof(System.Drawing.Drawing2D.LineCap), slideScreenObjects.EndCap.ToString());
                                        lineObject.EndLineCap = endCap;
                                        // The width must be an integer string; it becomes the
                                        // line's Thickness.
                                        arrIndex = int.Parse(slideScreenObjects.LineWidth.ToString());
                                        lineObject.Thickness = arrIndex;

                                        // Vector supplies the two end points (X1,Y1) and (X2,Y2);
                                        // without it the line keeps the end points its constructor
                                        // set.
                                        if (slideScreenObjects.Vector != null)
                                        {

                                            LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectVector vector = slideScreenObjects.Vector;
                                            int x1 = int.Parse(vector.X1);
                                            int y1 = int.Parse(vector.Y1);
                                            int x2 = int.Parse(vector.X2);
                                            int y2 = int.Parse(vector.Y2);
                                            lineObject.StartPoint = new Design.ScreenObjects.Position(x1, y1);
                                            lineObject.EndPoint = new Design.ScreenObjects.Position(x2, y2);
                                        }
                                        // Unlike the DataSet route, this route also restores a
                                        // line's shadow, using the same four values as an image
                                        // shadow.
                                        if (slideScreenObjects.Shadow != null)
                                        {
                                            int vOffset = int.Parse((slideScreenObjects.Shadow).VOffset);
                                            int hOffSet = int.Parse((slideScreenObjects.Shadow).HOffset);
                                            int blur = int.Parse((slideScreenObjects.Shadow).Blur);
                                            string shadowColor = slideScreenObjects.Shadow.Color;
                                            Color color = Color.FromArgb(Convert.ToInt32(shadowColor, 16));
                                            lineObject.Shadow = new Design.ScreenObjects.Shadow(vOffset, hOffSet, blur, color);
                                        }
                                        slide.ScreenObjects.Add(lineObject);
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        MessageBox.Show(slideScreenObjects.Type + ": " + exception.ToString());
                                    }

                                    break;
                                #endregion
                                #region case Media
                                // Media follows the Image case: the path resolved by
                                // IO.IsFileExist feeds both the constructor and URL, and position,
                                // size and shadow are optional.
                                case "Media":
                                    try
                                    {
                                        //Verify file exists and find new path if needed   
                                        filePath = IO.IsFileExist(slideScreenObjects.File);
                                        
                                        Interact.Design.ScreenObjects.ScreenObjectMedia media = new Design.ScreenObjects.ScreenObjectMedia(filePath);                                                                                
                                        toolInfo = new ToolInfo("Media", " Adds a new Media object", " No help Available", Utility.GetImageResource("Icons.ScreenObjectMediaToolIcon.bmp"), 's', typeof(MediaScreenObjectTool));
                                        media.ToolInfo = toolInfo;
                                        media.URL = filePath;                                        
                                        
                                        if (slideScreenObjects.Position != null)
                                        {
                                            int posX = int.Parse(slideScreenObjects.Position.X);
                                            int posY = int.Parse(slideScreenObjects.Position.Y);
                                            media.Position = new Design.ScreenObjects.Position(posX, posY);
                                        }
                                        if (slideScreenObjects.Size != null)
                                        {
                                            int width = int.Parse(slideScreenObjects.Size.Width);
                                            int height = int.Parse(slideScreenObjects.Size.Height);
                                            Size mediaSize = new Size(width, height);
                                            media.ObjectSize = new Design.ScreenObjects.ObjectSize(mediaSize);
                                        }
                                        if (slideScreenObjects.Shadow != null)
                                        {
                                            int vOffset = int.Parse(slideScreenObjects.Shadow.VOffset);
                                            int hOffSet = int.Parse(slideScreenObjects.Shadow.HOffset);
                                            int blur = int.Parse(slideScreenObjects.Shadow.Blur);
                                            string shadowColor = slideScreenObjects.Shadow.Color;
                                            Color color = Color.FromArgb(Convert.ToInt32(shadowColor, 16));
                                            media.Shadow = new Design.ScreenObjects.Shadow(vOffset, hOffSet, blur, color);
                                        }
                                        slide.ScreenObjects.Add(media);
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        MessageBox.Show(slideScreenObjects.Type + ": " + exception.ToString());
                                    }
                                    break;
                                #endregion
                                #region case Shape
                                // Draw type, fore and fill colors, line width and anti-alias flag
                                // are parsed before the subtype is examined, so a bad value in any
                                // of them is reported even for a subtype that would not be built.
                                case "Shape":
                                    try
                                    {
                                        // Only 'RoundRectangle', 'Rectangle' and 'Ellipse', in
                                        // exact case, produce an object; any other subtype passes
                                        // through without adding anything or showing a message.
                                        string subType = slideScreenObjects.SubType.ToString();
                                        ShapeDrawType drawType = (ShapeDrawType)Enum.Parse(typeof(ShapeDrawType), slideScreenObjects.DrawType.ToString());
                                        string fClr = slideScreenObjects.ForeColor.ToString();
                                        string fillClr = slideScreenObjects.FillColor.ToString();
                                        Color foreColor = Color.FromArgb(Convert.ToInt32(fClr, 16));
                                        Color fillColor = Color.FromArgb(Convert.ToInt32(fillClr, 16));
                                        arrIndex = int.Parse(slideScreenObjects.LineWidth.ToString());
                                        // bool.Parse accepts 'True' or 'False' in any letter case
                                        // with surrounding white space; '1' or '0' throws and
                                        // drops the shape.
                                        bool antiAlias = bool.Parse(slideScreenObjects.AntiAlias.ToString());
                                        // The three branches differ only in the object class and
                                        // its ToolInfo; each copies the shared style values and
                                        // then the optional position and size. Shapes read no
                                        // shadow on this route.
                                        if (subType == "RoundRectangle")
                                        {
                                            Design.ScreenObjects.ScreenObjectRoundRectangle rRectangle = new Interact.Design.ScreenObjects.ScreenObjectRoundRectangle();
                                            toolInfo = new ToolInfo("Round Rectangle", " Adds a new Round Rectangle object", " No help Available", Utility.GetImageResource("Icons.RoundedRectangleToolIcon.bmp"), 's', typeof(RoundRectangleScreenObjectTool));
                                            rRectangle.ToolInfo = toolInfo;
                                            rRectangle.Thickness = arrIndex;
                                            rRectangle.ForeColor = foreColor;
                                            rRectangle.FillColor = fillColor;
                                            rRectangle.DrawType = drawType;
                                            rRectangle.AntiAlias = antiAlias;
                                            if (slideScreenObjects.Position != null)
                                            {
                                                int positionX = int.Parse(slideScreenObjects.Position.X);
                                                int positionY = int.Parse(slideScreenObjects.Position.Y);
                                                rRectangle.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                            }
                                            if (slideScreenObjects.Size != null)
                                            {
                                                int width = int.Parse(slideScreenObjects.Size.Width);
                                                int height = int.Parse(slideScreenObjects.Size.Height);
                                                rRectangle.ObjectSize = new Design.ScreenObjects.ObjectSize(new Size(width, height));
                                            }
                                            slide.ScreenObjects.Add(rRectangle);
                                        }
                                        else if (subType == "Rectangle")
                                        {
                                            Design.ScreenObjects.ScreenObjectRectangle rectangle = new Interact.Design.ScreenObjects.ScreenObjectRectangle();
                                            toolInfo = new ToolInfo("Rectangle", " Adds a new Rectangle object", " No help Available", Utility.GetImageResource("Icons.RectangleToolIcon.bmp"), 's', typeof(RectangleScreenObjectTool));
                                            rectangle.ToolInfo = toolInfo;
                                            rectangle.Thickness = arrIndex;
                                            rectangle.ForeColor = foreColor;
                                            rectangle.FillColor = fillColor;
                                            rectangle.DrawType = drawType;
                                            rectangle.AntiAlias = antiAlias;
                                            if (slideScreenObjects.Position != null)
                                            {
                                                int positionX = int.Parse(slideScreenObjects.Position.X);
                                                int positionY = int.Parse(slideScreenObjects.Position.Y);

                                                rectangle.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                            }
                                            if (slideScreenObjects.Size != null)
                                            {

                                                int width = int.Parse(slideScreenObjects.Size.Width);
                                                int height = int.Parse(slideScreenObjects.Size.Height);
                                                Size reactSize = new Size(width, height);
                                                rectangle.ObjectSize = new Design.ScreenObjects.ObjectSize(reactSize);
                                            }


                                            slide.ScreenObjects.Add(rectangle);
                                        }
                                        else if (subType == "Ellipse")
                                        {
                                            Design.ScreenObjects.ScreenObjectEllipse ellipse = new Interact.Design.ScreenObjects.ScreenObjectEllipse();
                                            toolInfo = new ToolInfo("Ellipse", " Adds a new Ellipse object", " No help Available", Utility.GetImageResource("Icons.EllipseToolIcon.bmp"), 's', typeof(EllipseScreenObjectTool));
                                            ellipse.ToolInfo = toolInfo;
                                            ellipse.Thickness = arrIndex;
                                            ellipse.ForeColor = foreColor;
                                            ellipse.FillColor = fillColor;
                                            ellipse.DrawType = drawType;
                                            ellipse.AntiAlias = antiAlias;

                                            if (slideScreenObjects.Position != null)
                                            {
                                                int positionX = int.Parse(slideScreenObjects.Position.X);
                                                int positionY = int.Parse(slideScreenObjects.Position.Y);
                                                ellipse.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                            }
                                            if (slideScreenObjects.Size != null)
                                            {

                                                int width = int.Parse(slideScreenObjects.Size.Width);
                                                int height = int.Parse(slideScreenObjects.Size.Height);
                                                Size ellipseSize = new Size(width, height);
                                                ellipse.ObjectSize = new Design.ScreenObjects.ObjectSize(ellipseSize);

                                            }

                                            slide.ScreenObjects.Add(ellipse);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        // Shape errors are prefixed with the subtype rather than
                                        // the type, for example 'Ellipse: '.
                                        MessageBox.Show(slideScreenObjects.SubType.ToString() + ": " + exception.ToString());
                                    }
                                    break;
                                #endregion
                                #region case Text
                                // The Data element's text is taken as RTF markup and assigned
                                // unchanged; position and size are optional as for the other
                                // objects.
                                case "Text":
                                    try
                                    {
                                        Interact.Design.ScreenObjects.ScreenObjectText textBox = new Interact.Design.ScreenObjects.ScreenObjectText();
                                        toolInfo = new ToolInfo("Rich Text Box", " Adds a new Rich Text Box", " No help Available", Utility.GetImageResource("Icons.ScreenObjectTextToolIcon.bmp"), 's', typeof(RichTextBoxScreenObjectTool));
                                        textBox.ToolInfo = toolInfo;
                                        string RTF = slideScreenObjects.Data.ToString();
                                        
                                        textBox.RTF = RTF;
                                        if (slideScreenObjects.Position != null)
                                        {
                                            int positionX = int.Parse(slideScreenObjects.Position.X);
                                            int positionY = int.Parse(slideScreenObjects.Position.Y);
                                            textBox.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                        }
                                        if (slideScreenObjects.Size != null)
                                        {

                                            int width = int.Parse(slideScreenObjects.Size.Width);
                                            int height = int.Parse(slideScreenObjects.Size.Height);
                                            Size size = new Size(width, height);
                                            textBox.ObjectSize = new Design.ScreenObjects.ObjectSize(size);
                                        }
                                        slide.ScreenObjects.Add(textBox);
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        MessageBox.Show(slideScreenObjects.Type + ": " + exception.ToString());
                                    }
                                    break;
                                #endregion
                                #region case Equation
                                // The Math text and the image decoded from base64 are both needed
                                // by the constructor, so the decode happens before the object
                                // exists and a decode failure drops the equation.
                                case "Equation":
                                    try
                                    {
                                        string math = slideScreenObjects.Math;
                                        Image image = Utility.ConvertBase64ToImage(slideScreenObjects.Image);
                                        Interact.Design.ScreenObjects.ScreenObjectEquation equation = new Interact.Design.ScreenObjects.ScreenObjectEquation(math, image);
                                        toolInfo = new ToolInfo("Equation", " Adds a new Equation", " No help Available", Utility.GetImageResource("Icons.ScreenObjectEquationToolIcon.bmp"), 's', typeof(EquationScreenObjectTool));
                                        equation.ToolInfo = toolInfo;                                        
                                        if (slideScreenObjects.Position != null)
                                        {
                                            int positionX = int.Parse(slideScreenObjects.Position.X);
                                            int positionY = int.Parse(slideScreenObjects.Position.Y);
                                            equation.Position = new Design.ScreenObjects.Position(positionX, positionY);
                                        }
                                        if (slideScreenObjects.Size != null)
                                        {

                                            int width = int.Parse(slideScreenObjects.Size.Width);
                                            int height = int.Parse(slideScreenObjects.Size.Height);
                                            Size size = new Size(width, height);
                                            equation.ObjectSize = new Design.ScreenObjects.ObjectSize(size);
                                        }
                                        slide.ScreenObjects.Add(equation);
                                    }
                                    catch (Exception exception)
                                    {
                                        Trace.WriteLine(exception.ToString());
                                        MessageBox.Show(slideScreenObjects.Type + ": " + exception.ToString());
                                    }
                                    break;
                                #endregion
                                // Any other Type value is skipped without a message.
                                default:
                                    break;
                            }//end switch
                        }
                    }
                    //Printtext is no longer used
                    try
                    {
                        object printText = activitySlideSet.PrintText;
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.ToString());
                        MessageBox.Show(exception.ToString());
                    }
                    // Each standard with both Table and ID set is added to the slide set, and
                    // entries missing either are skipped. A null Standards array throws here and
                    // is reported without touching the slides already loaded.
                    try
                    {
                        for (int i = 0; i < activitySlideSet.Standards.Length; i++)
                        {

                            slideSetStandards = activitySlideSet.Standards[i];
                            if (slideSetStandards.Table != null && slideSetStandards.ID != null)
                            {
                                slideset.Standards.Add(slideSetStandards.Table, slideSetStandards.ID);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.ToString());
                        MessageBox.Show(exception.ToString());
                    }
                }
            }//end try
           catch (Exception exception)
           {
               // Catches failures outside the inner tries, chiefly in slide-set and slide fields;
               // loading stops and the document keeps whatever was added before.
               Trace.WriteLine(exception.ToString());
               MessageBox.Show(exception.ToString());
           }
           finally
           {
               qwizInteract = null;
           }

        }
        public void LoadXmlFromFileUsingDataSet(string fileName,InteractDocument interactDocument)
        {
            // Everything from the first dot of the file name onward is replaced by ".xml". For
            // example, "lesson.qz" becomes "lesson.xml", and "lesson.v2.qz" also becomes "lesson.xml".
            char[] trimChar = {'.'};            
            string[] fileNames = Path.GetFileName(fileName).Split(trimChar);
            string newFileName = Path.Combine(Path.GetDirectoryName(fileName), fileNames[0]);
            newFileName += ".xml";
            // When no such .xml file exists the method returns without a message, leaving
            // interactDocument unchanged.
            FileInfo inputFile = new FileInfo(newFileName);
            if (!inputFile.Exists)
            {
                return;
            }
            DataSet myDataSet = new DataSet();            
            // ReadXml infers tables and nested relations from the file itself; inferred relation
            // names follow the ParentTable_ChildTable pattern, which is why the lookups below use
            // names such as 'Activity_Properties'.
            myDataSet.ReadXml(newFileName);
            int i;
            // The root table's first row supplies the version; if the file has no table by this
            // name the indexer returns null and the next access throws.
            DataTable myDT = myDataSet.Tables["LorvatorInteract"];
            //Load Version
            string version = myDT.Rows[0]["Version"].ToString();
            interactDocument.Version = version;
            //Load Activity
            DataRow[] activities = myDT.Rows[0].GetChildRows(myDT.ChildRelations["LorvatorInteract_Activity"]);
            // GetChildRows returns an empty array rather than null when there are no children, so
            // reading index 0 here and below requires at least one Activity row.
            if (activities != null)
            {
                string ID = activities[0]["ID"].ToString();
                // The columns map differently from the serializer route: ActivityType feeds
                // ActivityType and Type feeds Designation, each as an integer cast to the enum
                // without checking that it is a defined member.
                string type = activities[0]["ActivityType"].ToString();
                string category = activities[0]["Type"].ToString();
                string productCode = activities[0]["ProductCode"].ToString();
                interactDocument.ID = ID;
                interactDocument.ActivityType = (ActivityType)Convert.ToInt32(type);
                interactDocument.Designation = (ActivityDesignation)Convert.ToInt32(category);

            }
            //Get Activity's child properties
            DataRow[] activityProperties = activities[0].GetChildRows("Activity_Properties");
            // Properties, linked activities, prerequisites and slide sets are each looked up once
            // here and read from their first row only below.
            DataRow[] linkedActivity = activities[0].GetChildRows("Activity_LinkedActivities");
            DataRow[] prerequisite = activities[0].GetChildRows("Activity_Prerequisites");
            DataRow[] slides = activities[0].GetChildRows("Activity_SlideSets");
            //Get Activitie's properties
            if (activityProperties != null)
            {
                // Only the first keyword row is read, so a file with several keywords loads just
                // one; the Add at the end of this block runs whether or not a row was found.
                DataRow[] keywords = activityProperties[0].GetChildRows("Properties_Properties");
                string ActivityName = activityProperties[0]["Name"].ToString();
                XmlName = ActivityName;
                string description = activityProperties[0]["Description"].ToString();
                string heading = activityProperties[0]["Heading"].ToString();
                string author = activityProperties[0]["Author"].ToString();
                string testNumber = activityProperties[0]["TestNumber"].ToString();
                XmlTestNo = testNumber;
                string gradeLevel = activityProperties[0]["GradeLevel"].ToString();
                string totalPoints = activityProperties[0]["TotalPoints"].ToString();
                string creationDate = activityProperties[0]["CreationDate"].ToString();
                string keyWord = "";
                if (keywords.Length > 0)
                    keyWord = keywords[0]["Keyword"].ToString();
                interactDocument.Description = description;
                interactDocument.Heading = heading;
                interactDocument.Author = author;
                // Same Convert rules as the serializer route, but the creation date is parsed with
                // no blank check, and this method has no try, so a failing conversion anywhere
                // here propagates to the caller.
                interactDocument.TestNumber = Convert.ToUInt32(testNumber);
                interactDocument.GradeLevel = Convert.ToInt32(gradeLevel);
                interactDocument.CreationDate = DateTime.Parse(creationDate);
                interactDocument.Keywords.Add(keyWord);



            }
            //Linked Activity current are all strings added directly to collections
            string linkedActivityType = "";
            // Only the first linked activity and the first prerequisite row are read, each from
            // its ActivityID column.
            if (linkedActivity.Length > 0)
            {
                linkedActivityType = linkedActivity[0]["ActivityID"].ToString();
                interactDocument.LinkedActivities.Add(linkedActivityType);
            }
            string prerequisiteType = "";
            if (prerequisite.Length > 0)
            {
                prerequisiteType = prerequisite[0]["ActivityID"].ToString();
                interactDocument.Prerequisites.Add(prerequisiteType);
            }
            //Starting Slides3
            if (slides != null)
            {


                SlideSetCollection slideSetCollection = interactDocument.SlideSets;
                DataRow[] slideSets = slides[0].GetChildRows("SlideSets_SlideSet");
                for (int j = 0; j < slideSets.Length; j++)
                {
                    string SlideID = slideSets[j]["SlideID"].ToString();
                    // A DBNull column becomes an empty string through ToString, which
                    // Convert.ToUInt32 rejects with FormatException, so TimeLimit and Points must
                    // be present in every slide set row.
                    string TimeLimit = slideSets[j]["TimeLimit"].ToString();
                    string points = slideSets[j]["Points"].ToString();
                    string difficulty = slideSets[j]["Difficulty"].ToString();
                    string qType = slideSets[j]["QuestionType"].ToString();
                    string standards = slideSets[j]["Standards"].ToString();
                    SlideSet slideset = new SlideSet(interactDocument);                    
                    slideset.TimeLimit = Convert.ToUInt32(TimeLimit);
                    slideset.Points = Convert.ToUInt32(points);
                    slideset.Difficulty = (Difficulty)Enum.Parse(typeof(Difficulty),difficulty);
                    slideset.QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType),qType);                   
                    // The set joins the document before its slides are read, as in the serializer
                    // route.
                    slideSetCollection.Add(slideset);
                    DataRow[] chidSlides = slideSets[j].GetChildRows("SlideSet_Slides");
                    DataRow[] printText = slideSets[j].GetChildRows("SlideSet_PrintText");
                    DataRow[] children2 = slideSets[j].GetChildRows("SlideSet_Standards");
                    if(chidSlides != null)
                    {
                        // Slides sit below a single Slides row; only the first such row is used,
                        // and it must exist since index 0 is read.
                        DataRow[] chidSlide = chidSlides[0].GetChildRows("Slides_Slide");
                        for (i = 0; i < chidSlide.Length; i++)
                        {
                            string slideType = chidSlide[i]["Type"].ToString();
                            string backColor = chidSlide[i]["BackColor"].ToString();
                            string thumbnail = chidSlide[i]["Thumbnail"].ToString();
                            Slide slide = new Slide();
                            slide.SlideType = (SlideType)Enum.Parse(typeof(SlideType),slideType);                            
                            // Same hex ARGB rule as the serializer route: eight digits give a
                            // color with alpha, six give a transparent one.
                            slide.BackColor = Color.FromArgb(Convert.ToInt32(backColor, 16));
                            slide.ThumbnailBitmap = Utility.ConvertBase64ToImage(thumbnail);
                            slideset.AddSlide(slide);
                            // A slide without a ScreenObjects row keeps no objects; otherwise only
                            // the first such row's children are read.
                            DataRow[] screenObjects = chidSlide[i].GetChildRows("Slide_ScreenObjects");
                            if (screenObjects.Length > 0)
                            {
                                DataRow[] children3 = screenObjects[0].GetChildRows("ScreenObjects_ScreenObject");

                                for (int j2 = 0; j2 < children3.Length; j2++)
                                {
                                    // Position, size and shadow rows are fetched for every object,
                                    // and each part is applied only when exactly one row of it
                                    // exists.
                                    string soType = children3[j2]["Type"].ToString();
                                    DataRow[] children4 = children3[j2].GetChildRows("ScreenObject_Position");
                                    DataRow[] children5 = children3[j2].GetChildRows("ScreenObject_Size");
                                    DataRow[] children6 = children3[j2].GetChildRows("ScreenObject_Shadow");
                                        if (soType == "Image")
                                        {
                                            string file = children3[j2]["File"].ToString();
                                            // The stored path is used as it is; unlike the
                                            // serializer route, no IO.IsFileExist lookup is made.
                                            Interact.Design.ScreenObjects.ScreenObjectImage image = new Interact.Design.ScreenObjects.ScreenObjectImage(file);
                                            ToolInfo toolInfo = new ToolInfo("Image", " Adds a new Image object", " No help Available", Utility.GetImageResource("Icons.ScreenObjectImageToolIcon.bmp"), 's', typeof(ImageScreenObjectTool));
                                            image.ToolInfo = toolInfo;
                                            image.FilePath = file;
                                            if (children4.Length == 1)
                                            {
                                                // Columns are read by ordinal, 0 and 1 taken as X
                                                // and Y, so the column order ReadXml inferred from
                                                // the file decides which value lands where.
                                                int positionX = int.Parse(children4[0][0].ToString());
                                                int positionY = int.Parse(children4[0][1].ToString());
                                                image.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                            }
                                            if (children5.Length == 1)
                                            {
                                                int width = int.Parse(children5[0][0].ToString());
                                                int height = int.Parse(children5[0][1].ToString());
                                                Size size = new Size(width, height);
                                                image.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(size);
                                            }
                                            if (children6.Length == 1)
                                            {
                                                // Shadow columns 0 to 3 are taken as vertical
                                                // offset, horizontal offset, blur and hex color, in
                                                // that order.
                                                int vOffset = int.Parse(children6[0][0].ToString());
                                                int hOffSet = int.Parse(children6[0][1].ToString());
                                                int blur = int.Parse(children6[0][2].ToString());
                                                string shadowColor = children6[0][3].ToString();
                                                Color color = Color.FromArgb(Convert.ToInt32(shadowColor, 16));
                                                image.Shadow = new Interact.Design.ScreenObjects.Shadow(vOffset, hOffSet, blur, color);
                                            }
                                            slide.ScreenObjects.Add(image);
                                        }
                                        else
                                            if (soType == "Line")
                                            {

                                                // Lines get no shadow on this route, and their
                                                // styling values are read from the object row
                                                // itself.
                                                Interact.Design.ScreenObjects.ScreenObjectLine line = new Interact.Design.ScreenObjects.ScreenObjectLine();
                                                ToolInfo toolInfo = new ToolInfo("Line ScreenObject ", " Adds a new Line object", " No help Available", Utility.GetImageResource("Icons.LineToolIcon.bmp"), 's', typeof(LineScreenObjectTool));
                                                line.ToolInfo = toolInfo;
                                                string os = children3[j2]["Color"].ToString();
                                                line.LineColor = System.Drawing.Color.FromArgb(Convert.ToInt32(os, 16));                                                
                                                // Dash style and caps are parsed as integers and
                                                // cast to the GDI+ enums, so '1' gives
                                                // DashStyle.Dash while a name such as 'Dash' throws
                                                // FormatException.
                                                System.Drawing.Drawing2D.DashStyle lineDashStyle = (System.Drawing.Drawing2D.DashStyle)int.Parse(children3[j2]["Dashstyle"].ToString());
                                                line.DashStyle = lineDashStyle;
                                                System.Drawing.Drawing2D.LineCap startCap = (System.Drawing.Drawing2D.LineCap)int.Parse(children3[j2]["StartCap"].ToString());
                                                line.StartLineCap = startCap;
                                                System.Drawing.Drawing2D.LineCap endCap = (System.Drawing.Drawing2D.LineCap)int.Parse(children3[j2]["EndCap"].ToString());
                                                line.EndLineCap = endCap;
                                                int thickness = int.Parse(children3[j2]["LineWidth"].ToString());
                                                line.Thickness = thickness;
                                                // Vector columns 0 to 3 are taken as X1, Y1, X2 and
                                                // Y2; the end points are set only when exactly one
                                                // vector row exists.
                                                DataRow[] vector =  children3[j2].GetChildRows("ScreenObject_Vector");
                                                if (vector.Length == 1)
                                                {
                                                    int x1 = int.Parse(vector[0][0].ToString());
                                                    int y1 = int.Parse(vector[0][1].ToString());
                                                    int x2 = int.Parse(vector[0][2].ToString());
                                                    int y2 = int.Parse(vector[0][3].ToString());
                                                    line.StartPoint = new Interact.Design.ScreenObjects.Position(x1, y1);
                                                    line.EndPoint = new Interact.Design.ScreenObjects.Position(x2, y2);

                                                }
                                                slide.ScreenObjects.Add(line);
                                            }
                                            else
                                                if (soType == "Media")
                                                {
                                                    // Media uses the stored path for both the
                                                    // constructor and URL, with optional position, size
                                                    // and shadow read by ordinal as for images.
                                                    string file = children3[j2]["File"].ToString();
                                                    Interact.Design.ScreenObjects.ScreenObjectMedia media = new Interact.Design.ScreenObjects.ScreenObjectMedia(file);                                            
                                                    ToolInfo toolInfo = new ToolInfo("Media", " Adds a new Media object", " No help Available", Utility.GetImageResource("Icons.ScreenObjectMediaToolIcon.bmp"), 's', typeof(MediaScreenObjectTool));
                                                    media.ToolInfo = toolInfo;
                                                    media.URL = file;                                            
                                                    if (children4.Length == 1)
                                                    {
                                                        int positionX = int.Parse(children4[0][0].ToString());
                                                        int positionY = int.Parse(children4[0][1].ToString());
                                                        media.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                                    }
                                                    if (children5.Length == 1)
                                                    {
                                                        int width = int.Parse(children5[0][0].ToString());
                                                        int height = int.Parse(children5[0][1].ToString());
                                                        Size size = new Size(width, height);
                                                        media.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(size);
                                                    }
                                                    if (children6.Length == 1)
                                                    {
                                                        int vOffset = int.Parse(children6[0][0].ToString());
                                                        int hOffSet = int.Parse(children6[0][1].ToString());
                                                        int blur = int.Parse(children6[0][2].ToString());
                                                        string shadowColor = children6[0][3].ToString();
                                                        Color color = Color.FromArgb(Convert.ToInt32(shadowColor, 16));
                                                        media.Shadow = new Interact.Design.ScreenObjects.Shadow(vOffset, hOffSet, blur, color);
                                                    }
                                                    slide.ScreenObjects.Add(media);
                                                }
                                                else
                                                    if (soType == "Shape")
                                                    {
                                                        // Shape parsing follows the serializer route, with
                                                        // the subtype read from the 'Subtype' column;
                                                        // unlisted subtypes again add nothing.
                                                        string subType = children3[j2]["Subtype"].ToString();
                                                        ShapeDrawType drawType = (ShapeDrawType)Enum.Parse(typeof(ShapeDrawType), children3[j2]["DrawType"].ToString());
                                                        string fClr = children3[j2]["ForeColor"].ToString();
                                                        string fillClr = children3[j2]["FillColor"].ToString();
                                                        Color foreColor = Color.FromArgb(Convert.ToInt32(fClr, 16));
                                                        Color fillColor = Color.FromArgb(Convert.ToInt32(fillClr, 16));
                                                        int arrIndex = int.Parse(children3[j2]["LineWidth"].ToString());
                                                        // bool.Parse accepts only 'True' or 'False' in any
                                                        // letter case, so an empty column throws.
                                                        bool antiAlias = bool.Parse(children3[j2]["AntiAlias"].ToString());
                                                        if (subType == "RoundRectangle")
                                                        {
                                                            Interact.Design.ScreenObjects.ScreenObjectRoundRectangle rRectangle = new Interact.Design.ScreenObjects.ScreenObjectRoundRectangle();
                                                            ToolInfo toolInfo = new ToolInfo("Round Rectangle", " Adds a new Round Rectangle object", " No help Available", Utility.GetImageResource("Icons.RoundedRectangleToolIcon.bmp"), 's', typeof(RoundRectangleScreenObjectTool));
                                                            rRectangle.ToolInfo = toolInfo;
                                                            rRectangle.Thickness = arrIndex;
                                                            rRectangle.ForeColor = foreColor;
                                                            rRectangle.FillColor = fillColor;
                                                            rRectangle.DrawType = drawType;
                                                            rRectangle.AntiAlias = antiAlias;
                                                            if (children4.Length == 1)
                                                            {
                                                                int positionX = int.Parse(children4[0][0].ToString());
                                                                int positionY = int.Parse(children4[0][1].ToString());
                                                                rRectangle.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                                            }
                                                            if (children5.Length == 1)
                                                            {

                                                                int width = int.Parse(children5[0][0].ToString());
                                                                int height = int.Parse(children5[0][1].ToString());
                                                                rRectangle.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(new Size(width, height));
                                                            }
                                                            slide.ScreenObjects.Add(rRectangle);
                                                        }
                                                        else
                                                            if (subType == "Rectangle")
                                                            {
                                                                Interact.Design.ScreenObjects.ScreenObjectRectangle rectangle = new Interact.Design.ScreenObjects.ScreenObjectRectangle();
                                                                ToolInfo toolInfo = new ToolInfo("Rectangle", " Adds a new Rectangle object", " No help Available", Utility.GetImageResource("Icons.RectangleToolIcon.bmp"), 's', typeof(RectangleScreenObjectTool));
                                                                rectangle.ToolInfo = toolInfo;
                                                                rectangle.Thickness = arrIndex;
                                                                rectangle.ForeColor = foreColor;
                                                                rectangle.FillColor = fillColor;
                                                                rectangle.DrawType = drawType;
                                                                rectangle.AntiAlias = antiAlias;
                                                                if (children4.Length == 1)
                                                                {
                                                                    int positionX = int.Parse(children4[0][0].ToString());
                                                                    int positionY = int.Parse(children4[0][1].ToString());
                                                                    rectangle.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                                                }
                                                                if (children5.Length == 1)
                                                                {

                                                                    int width = int.Parse(children5[0][0].ToString());
                                                                    int height = int.Parse(children5[0][1].ToString());
                                                                    Size size = new Size(width, height);
                                                                    rectangle.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(size);
                                                                }

                                                                slide.ScreenObjects.Add(rectangle);


                                                            }
                                                            else
                                                                if (subType == "Ellipse")
                                                                {
                                                                    Interact.Design.ScreenObjects.ScreenObjectEllipse ellipse = new Interact.Design.ScreenObjects.ScreenObjectEllipse();
                                                                    ToolInfo toolInfo = new ToolInfo("Ellipse", " Adds a new Ellipse object", " No help Available", Utility.GetImageResource("Icons.EllipseToolIcon.bmp"), 's', typeof(EllipseScreenObjectTool));
                                                                    ellipse.ToolInfo = toolInfo;
                                                                    ellipse.Thickness = arrIndex;
                                                                    ellipse.ForeColor = foreColor;
                                                                    ellipse.FillColor = fillColor;
                                                                    ellipse.DrawType = drawType;
                                                                    ellipse.AntiAlias = antiAlias;

                                                                    if (children4.Length == 1)
                                                                    {
                                                                        int positionX = int.Parse(children4[0][0].ToString());
                                                                        int positionY = int.Parse(children4[0][1].ToString());
                                                                        ellipse.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                                                    }
                                                                    if (children5.Length == 1)
                                                                    {

                                                                        int width = int.Parse(children5[0][0].ToString());
                                                                        int height = int.Parse(children5[0][1].ToString());
                                                                        Size ellipseSize = new Size(width, height);
                                                                        ellipse.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(ellipseSize);

                                                                    }

                                                                    slide.ScreenObjects.Add(ellipse);


                                                                }
                                                    }
                                                    else
                                                        if (soType == "Text")
                                                        {

                                                            Interact.Design.ScreenObjects.ScreenObjectText textBox = new Interact.Design.ScreenObjects.ScreenObjectText();
                                                            ToolInfo toolInfo = new ToolInfo("Rich Text Box", " Adds a new Rich Text Box", " No help Available", Utility.GetImageResource("Icons.ScreenObjectTextToolIcon.bmp"), 's', typeof(RichTextBoxScreenObjectTool));
                                                            textBox.ToolInfo = toolInfo;
                                                            // The Data column holds the RTF text assigned to the
                                                            // box unchanged.
                                                            string RTF = children3[j2]["Data"].ToString();
                                                            textBox.RTF = RTF;
                                                            if (children4.Length == 1)
                                                            {
                                                                int positionX = int.Parse(children4[0][0].ToString());
                                                                int positionY = int.Parse(children4[0][1].ToString());
                                                                textBox.Position = new Interact.Design.ScreenObjects.Position(positionX, positionY);
                                                            }
                                                            if (children5.Length == 1)
                                                            {

                                                                int width = int.Parse(children5[0][0].ToString());
                                                                int height = int.Parse(children5[0][1].ToString());
                                                                Size size = new Size(width, height);
                                                                textBox.ObjectSize = new Interact.Design.ScreenObjects.ObjectSize(size);
                                                            }
                                                            slide.ScreenObjects.Add(textBox);
                                                        }

                                }
                            }
                            if (printText.Length > 0)
                            {
                                string question = printText[0]["Question"].ToString();
                                string answer = printText[0]["Answer"].ToString();
                            }
                            // This runs once per slide inside the slide loop, so the first
                            // standards row of the set is added again for each slide.
                            if (children2.Length > 0)
                            {
                                string sTable = children2[0]["Table"].ToString();
                                string sId = children2[0]["ID"].ToString();
                                slideset.Standards.Add(sTable, sId);
                            }
                        }
                    }
                }
                // Releases the inferred tables once every slide set has been copied into the
                // document.
                myDataSet.Clear();
                myDataSet.Dispose();
            }
        }
        #region Function to handle UnknownNode, UnknownElement, UnknownAttribute and UnreferencedObject events

        //This function gets triggered if the .xml files originally authored in
        //the old Interact are used in the new Interact
        //Since the new .xml for the new xml...namespace= qwizninteract.xsd, does not
        //have help text, objectids, control ids and many other properties, the deserialization
        //will show error. To prevent that, the above events have to keep track of what caused the
        //problem with them, and handle them... down below
        private void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            DeserializeError += "The Node '" + e.Name + "' " + "whose type is '" + e.NodeType + "' located at LineNumber'" + e.LineNumber + "' and Position '" + e.LinePosition +
                                "' is invalid. \n";
            // Setting the flag is what makes LoadXmlFromFile stop after deserializing, however
            // minor the unknown content.
            IsDeserializeError = true;
        }

        private void serializer_UnknownElement(object sender, XmlElementEventArgs e)
        {
            // Same message form as for nodes, with the name and node type taken from the unknown
            // XmlElement.
            DeserializeError += "The Element '" + e.Element.Name + "' " + "whose type is '" + e.Element.NodeType + "' located at LineNumber'" + e.LineNumber + "' and Position '" + e.LinePosition +
                                "' is invalid. \n";
            IsDeserializeError = true;
        }
        private void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            // Same message form, with the name and node type taken from the unknown XmlAttribute.
            DeserializeError += "The Attribute '" + e.Attr.Name + "' " + "whose type is '" + e.Attr.NodeType + "' located at LineNumber'" + e.LineNumber + "' and Position '" + e.LinePosition +
                                "' is invalid. \n";
            IsDeserializeError = true;
        }
        private void serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
        {
            // Records the id of an object the serializer read but found no reference to; it counts
            // as an error like unknown content.
            DeserializeError += "The Object with ID " + e.UnreferencedId + " is not referenced. \n";
            IsDeserializeError = true;
        }
        #endregion
        /// <summary>
        /// Builds a blank activity rather than loading one: a new GUID as ID, Normal type, no
        /// designation, placeholder text, zero test number and grade level, today's date, and one
        /// slide set of Simple difficulty and Information type holding one empty slide.
        /// </summary>
        public InteractDocument GetSerializableInteract()
        {
            InteractDocument document = new InteractDocument();
            try
            {

                try
                {
                    // Guid.NewGuid gives each blank activity a distinct ID, written in the default
                    // 36-character hyphenated form.
                    document.ID = Guid.NewGuid().ToString();
                    document.ActivityType = ActivityType.Normal;
                    document.Designation = ActivityDesignation.None;
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }
                try
                {                    
                    // Placeholder text the user is expected to overwrite in the editor; it is not
                    // read back anywhere in this class.
                    document.Description = "New Activity";
                    document.Heading = "Blank Activity";
                    document.Author = "User";
                    document.TestNumber = 0;
                    document.GradeLevel = 0;
                    // Date drops the time of day, so the value is local midnight of the current
                    // day.
                    document.CreationDate = System.DateTime.Now.Date;
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                    MessageBox.Show(exception.ToString());
                }
                SlideSetCollection slideSetCollection = document.SlideSets;
                // The loop body runs once, so when no exception occurs the new document has
                // exactly one slide set.
                for (int i = 0; i < 1; i++)
                {
                    if (i > 0)
                        break;
                    // The set is linked to the document through its constructor, given one empty
                    // slide and its difficulty and question type, and only then added to the
                    // collection.
                    SlideSet slideSet = new SlideSet(document);
                    slideSet.AddSlide(new Slide());
                    slideSet.Difficulty = Difficulty.Simple;
                    slideSet.QuestionType = QuestionType.Information;
                    slideSetCollection.Add(slideSet);
                }
            }//end try   
            catch (Exception exception)
            {
                Trace.WriteLine(exception.ToString());
                MessageBox.Show(exception.ToString());
            }
            return document;
        }
    }

}
