/*
 * Saves an InteractDocument in two forms. SaveXmToFile lets the document write itself into a
 * temporary file beside the target through LorvatorCryptoFileStream, and replaces the target with
 * it only when that write succeeded. Serialize copies the document's properties, slide sets,
 * slides and screen objects field by field into the generated schema classes, turning numbers,
 * enums and colors into strings, and then hands the finished tree to XmlSerializer. When copying
 * fails, the error is traced and shown in a message box, and copying resumes at the next guarded
 * section, so the written file can hold a partly filled tree. The two methods share no state apart
 * from the constructor's document, and only SaveXmToFile uses it.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Lorvator.IO;
using Lorvator.Utility;
using Interact.Design.ScreenObjects;
using Interact.Design.Schema;
using System.Drawing.Imaging;
using System.Xml.Serialization;
namespace Interact.Design
{
    /// <summary>
    /// Turns an InteractDocument into two outputs. SaveXmToFile writes an encrypted file through
    /// the document's own Serialize. Serialize exports the schema XML built from the generated
    /// Lorvator classes.
    /// </summary>
    public class ScreenObjectSerialize
    {
        /// <summary>
        /// The document passed to the constructor. Only SaveXmToFile reads this field; Serialize
        /// takes its own document parameter, which hides this field inside that method.
        /// </summary>
        InteractDocument interactDocument;

        /// <summary>
        /// Only stores the reference. Nothing is checked or copied, so a null document fails later,
        /// inside SaveXmToFile.
        /// </summary>
        public ScreenObjectSerialize(InteractDocument interactDocument)
        {
            this.interactDocument = interactDocument;
        }

        /// <summary>
        /// Returns true when the document was written and moved onto newFileName, and false when
        /// the document's Serialize threw. Exceptions from opening the stream or creating the
        /// writer are not caught here and reach the caller.
        /// </summary>
        public bool SaveXmToFile(string newFileName)
        {
            // The temporary file sits in the same directory as the target, so the final rename
            // stays within one folder. GetRandomFileName makes a name that is unlikely to clash
            // with an existing file.
            string tempFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(newFileName), System.IO.Path.GetRandomFileName());
            bool success = true;
            // The stream is opened with FileMode.Create, so a leftover file with the same random
            // name would be truncated and not appended to.
            using (LorvatorCryptoFileStream stream = new LorvatorCryptoFileStream(tempFileName, FileMode.Create, FileAccess.Write))
            {
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                writerSettings.Indent = true;
                writerSettings.Encoding = System.Text.Encoding.UTF8;
                // With CheckCharacters off, the writer does not reject characters that are invalid
                // in XML, so text with such characters is written as it is and does not abort the
                // save.
                writerSettings.CheckCharacters = false;
                // No XML declaration is written, so the file starts directly with the first
                // element that the document writes.
                writerSettings.OmitXmlDeclaration = true;
                // Both using blocks end before the file is deleted or renamed. This disposes the
                // writer, then the stream, so all buffered bytes reach the temporary file and it
                // is closed before the rename.
                using (XmlWriter xmlWriter = XmlWriter.Create(stream, writerSettings))
                {
                    try
                    {
                        // The document decides the whole XML content; this method only supplies
                        // the configured writer.
                        interactDocument.Serialize(xmlWriter);
                    }
                    catch (Exception e)
                    {
                        // The failure is only recorded here. The cleanup below waits until the
                        // writer and stream have been disposed, because an open temporary file
                        // could not be deleted.
                        success = false;
                        MessageBox.Show(string.Format("Error writing {0}: {1}", newFileName, e.ToString()), "Lorvator Connect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            // The old target is deleted only after the new content is complete. A failed save
            // therefore leaves the previous file in place, and only the temporary file is removed.
            if (success)
            {
                // Delete first, then rename, so that the rename does not meet an existing file
                // with the target name.
                Lorvator.IO.IO.DeleteFile(newFileName);
                Lorvator.IO.IO.RenameFile(tempFileName, newFileName);
            }
            else
            {
                Lorvator.IO.IO.DeleteFile(tempFileName);
            }

            return success;
        }

        /// <summary>
        /// Builds a LorvatorInteract tree from the document parameter, not from the field set by
        /// the constructor, and writes it as XML to newFileName. Each section sits in its own try
        /// block, so a failure in one section, such as the keywords, is reported and the following
        /// sections are still built. Whatever was built by then is what gets serialized.
        /// </summary>
        public void Serialize(string newFileName,InteractDocument interactDocument)
        {
		// Created before any try block, so the finally clause below can attach the activity to it
		// whatever happened during the build.
		LorvatorInteract schema = new LorvatorInteract();
            // These locals are declared once at method level and overwritten on each pass of the
            // loops below. Every slide set, slide and screen object gets a fresh instance before
            // it is filled.
            LorvatorInteractActivity activity = null;
            LorvatorInteractActivityProperties properties = null;
            LorvatorInteractActivitySlideSetsSlideSet slideSet = null;
            LorvatorInteractActivitySlideSetsSlideSetSlidesSlide slide = null;
            LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject screenObject = null;
            LorvatorInteractActivitySlideSetsSlideSetStandard queryStandard = null;
            
            // The outermost try has only a finally clause. It makes sure schema.Activity is set to
            // the activity object before the XML is written, even when the build stopped partway.
            try
            {
            // Catch-all for the slide set loop further down, which has no try of its own at this
            // level. An exception there ends the whole build, and the remaining slide sets are
            // skipped.
            try
            {
            // First guarded section: creates the activity and copies the version, ID, activity
            // type and designation. The activity is created before anything else in this section,
            // so later sections have an object to fill even when a property read here throws.
            try
            {
                activity = new LorvatorInteractActivity();
                schema.version = interactDocument.Version;
                activity.ID = interactDocument.ID;

                // ActivityType and Designation are stored through ToString. For enum values this
                // is the member name, or the number if the value is not a defined member.
                activity.Type = interactDocument.ActivityType.ToString();
                activity.Category = interactDocument.Designation.ToString();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            }
                try
            {
                // If any read below throws, the catch leaves activity.Properties unset, because
                // the assignment to it comes last in this section.
                properties = new LorvatorInteractActivityProperties();
                properties.Name = interactDocument.Name;
                properties.TestNumber = interactDocument.TestNumber.ToString();
                properties.Description = interactDocument.Description;
                properties.Heading = interactDocument.Heading;
                properties.Author = interactDocument.Author;
                properties.GradeLevel = interactDocument.GradeLevel.ToString();
                properties.TotalPoints = interactDocument.TotalPoints.ToString();
                // The custom format gives a four-digit year, then a two-digit month and a
                // two-digit day, joined by hyphens, whatever the date pattern of the current
                // culture.
                properties.CreationDate = interactDocument.CreationDate.ToString("yyyy-MM-dd");

                // write out keywords
                LorvatorInteractActivityPropertiesKeywordsKeyword[] saverlorvatorInteractActivityPropertiesKeywordsArray = new LorvatorInteractActivityPropertiesKeywordsKeyword[interactDocument.Keywords.Count];
                // The array is attached before it is filled, so the loop below writes into the
                // same array that the activity will carry.
                properties.Keywords = saverlorvatorInteractActivityPropertiesKeywordsArray;
                for (int j = 0; j < interactDocument.Keywords.Count; j++)
                {
                    LorvatorInteractActivityPropertiesKeywordsKeyword keyword = new LorvatorInteractActivityPropertiesKeywordsKeyword();
                    // A null keyword becomes an empty string, so every slot of the array holds a
                    // keyword object, and the keyword list keeps the same count as the document's
                    // keyword list.
                    if (interactDocument.Keywords[j] != null)
                    {
                        keyword.Value = interactDocument.Keywords[j].ToString();
                    }
                    else
                    {
                        keyword.Value = "";
                    }
                    properties.Keywords[j] = keyword;
                }
                activity.Properties = properties;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            };

            // The array is attached to the activity before the loop. If converting one entry
            // throws, the catch stops the loop, and the later slots of the attached array stay
            // null.
            try
            {
                string[] linkedActivities = new string[interactDocument.LinkedActivities.Count];
                activity.LinkedActivities = linkedActivities;
                for (int k = 0; k < interactDocument.LinkedActivities.Count; k++)
                {
                    activity.LinkedActivities[k] = interactDocument.LinkedActivities[k].ToString();
                }

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            };

            // Same pattern as the linked activities: the array is attached first and then filled
            // in order, so a failure leaves the remaining slots null.
            try
            {
                string[] prerequisites = new string[interactDocument.Prerequisites.Count];
                activity.PreRequisites = prerequisites;
                for (int l = 0; l < interactDocument.Prerequisites.Count; l++)
                {
                    activity.PreRequisites[l] = interactDocument.Prerequisites[l].ToString();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            };

            // One output slide set is made for each slide set of the document, at the same index.
            // A slot is filled only at the end of the standards block below.
            LorvatorInteractActivitySlideSetsSlideSet[] slideSets = new LorvatorInteractActivitySlideSetsSlideSet[interactDocument.SlideSets.Count];
            activity.SlideSets = slideSets;
            for (int i = 0; i < interactDocument.SlideSets.Count; i++)
            {
                slideSet = new LorvatorInteractActivitySlideSetsSlideSet();
                SlideSet interactSlideSet = interactDocument.SlideSets[i];
                // TimeLimit, Points and Difficulty are written with their default ToString and no
                // culture or format is given.
                slideSet.TimeLimit = interactSlideSet.TimeLimit.ToString();
                slideSet.Points = interactSlideSet.Points.ToString();
                slideSet.Difficulty = interactSlideSet.Difficulty.ToString();
                // The question type's text is parsed back as a QuestionType and turned into a
                // string again. A defined name comes out unchanged, a numeric string comes out as
                // the member name if that number is defined, and text that is neither throws,
                // which ends the whole build at the outer catch.
                slideSet.QuestionType = Enum.Parse(typeof(QuestionType), interactSlideSet.QuestionType.ToString()).ToString();

                LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer[] answers = new LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer[interactSlideSet.Answers.Count];
                slideSet.Answers = answers;
                for (int j = 0; j < interactSlideSet.Answers.Count; j++)
                {
                    LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer answer = new
                    LorvatorInteractActivitySlideSetsSlideSetAnswersAnswer();
                    // Only the Default value of each answer is copied; the answer objects carry
                    // nothing else.
                    answer.Value = interactSlideSet.Answers[j].Default.Value;
                    slideSet.Answers[j] = answer;
                }
                slideSet.SlideID = interactSlideSet.ID.ToString();

                LorvatorInteractActivitySlideSetsSlideSetSlidesSlide[] slides = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlide[interactSlideSet.Slides.Count];
                slideSet.Slides = slides;
                for (int j = 0; j < interactSlideSet.Slides.Count; j++)
                {
                    slide = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlide();
                   
                    Slide interactSlide = interactSlideSet.Slides[j];
					// Slide-level fields are guarded on their own. A failure here, for example
					// when the thumbnail cannot be converted, leaves the later fields of the slide
					// unset, but the screen objects are still copied.
					try
                        {
                        slide.Type = Enum.Parse(typeof(SlideType), interactSlide.SlideType.ToString()).ToString();
                        // ToArgb packs alpha, red, green and blue into one int, and the x8 format
                        // writes it as eight lowercase hex digits. Opaque red (alpha 255, red 255)
                        // is the int -65536, which is written as "ffff0000"; a fully transparent
                        // white is written as "00ffffff".
                        slide.BackColor = interactSlide.BackColor.ToArgb().ToString("x8");
                        // No image format is passed here, unlike the equation image below, which
                        // is encoded as PNG, so the encoding used depends on
                        // Utility.ConvertImageToBase64String.
                        slide.thumbnail = Utility.ConvertImageToBase64String(interactSlide.ThumbnailBitmap);
                        slide.Narration = interactSlide.Narration;
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.WriteLine(e.ToString());
                            MessageBox.Show(e.ToString());
                        };

                    // The output array has the same length and order as the slide's screen object
                    // list.
                    LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject[] screenObjects = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject[interactSlide.ScreenObjects.Count];
                    slide.ScreenObjects = screenObjects;
                    for (int k = 0; k < interactSlide.ScreenObjects.Count; k++)
                    {
                        screenObject = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObject();
                        // Every entry must be an Interact.Design.ScreenObjects.ScreenObject. Any
                        // other entry throws InvalidCastException, which ends the whole build at
                        // the outer catch.
                        ScreenObject screenObjectSC = (Interact.Design.ScreenObjects.ScreenObject)interactSlide.ScreenObjects[k];
                        string strType = "";
                        // A new position, size, shadow and vector object is made for each screen
                        // object. Only the branch that uses them attaches them, so a text object
                        // has no Vector, a line has no Position or Size, and so on.
                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPosition screenObjectPosition = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectPosition();
                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectSize screenObjectSize = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectSize();
                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectShadow screenObjectShadow = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectShadow();
                        LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectVector screenObjectVector = new LorvatorInteractActivitySlideSetsSlideSetSlidesSlideScreenObjectsScreenObjectVector();
                        // Shapes are grouped by their base class. A ScreenObjectEllipse that
                        // derives from ShapeScreenObject gives the key "ShapeScreenObject", while
                        // a ScreenObjectText gives its own type name, "ScreenObjectText".
                        if (screenObjectSC.ScreenObjectType.BaseType.Name == "ShapeScreenObject")
                        {
                            strType = screenObjectSC.ScreenObjectType.BaseType.Name;
                        }
                        else
                        {

                            strType = screenObjectSC.ScreenObjectType.Name;
                        }
                       
                        // Replace removes every occurrence of "ScreenObject". "ShapeScreenObject"
                        // becomes "Shape" and "ScreenObjectImage" becomes "Image". Type is set
                        // before the switch, so an object whose key matches no case is still
                        // written with its Type.
                        screenObject.Type = strType.Replace("ScreenObject", "");
                        // Each case below casts to the concrete type that matches the key and has
                        // its own try block. A failure inside one object's case leaves that object
                        // partly filled, but it is still stored in the slide.
                        switch (strType)
                        {
                            case "ScreenObjectImage":
                                try
                                {
                                    // For images, the file path goes into the File field, which
                                    // the media case also uses for its URL.
                                    screenObject.File = ((ScreenObjectImage)screenObjectSC).FilePath;
                                    screenObject.Position = screenObjectPosition;
                                    // Position, ObjectSize and Shadow are each tested for null.
                                    // The empty sub-object is attached first, so a null source
                                    // still leaves an element with no values in the output rather
                                    // than no element at all.
                                    if (((ScreenObjectImage)screenObjectSC).Position != null)
                                    {
                                        screenObject.Position.X = ((ScreenObjectImage)screenObjectSC).Position.X.ToString();
                                        screenObject.Position.Y = ((ScreenObjectImage)screenObjectSC).Position.Y.ToString();
                                    }
                                    screenObject.Size = screenObjectSize;
                                    if (((ScreenObjectImage)screenObjectSC).ObjectSize != null)
                                    {
                                        screenObject.Size.Width = ((ScreenObjectImage)screenObjectSC).ObjectSize.Width.ToString();
                                        screenObject.Size.Height = ((ScreenObjectImage)screenObjectSC).ObjectSize.Height.ToString();
                                    }

                                    screenObject.Shadow = screenObjectShadow;
                                    if (((ScreenObjectImage)screenObjectSC).Shadow != null)
                                    {
                                        screenObject.Shadow.HOffset = ((ScreenObjectImage)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                        screenObject.Shadow.VOffset = ((ScreenObjectImage)screenObjectSC).Shadow.VerticalOffset.ToString();
                                        screenObject.Shadow.Blur = ((ScreenObjectImage)screenObjectSC).Shadow.Blur.ToString();
                                        screenObject.Shadow.Color = ((ScreenObjectImage)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.ToString());
                                    MessageBox.Show(e.ToString());
                                };
                                break;

                            case "ScreenObjectLine":
                                try
                                {
                                    // Line colors use Color.Name. This gives the name of a known
                                    // or named color such as "Red", and the ARGB hex digits for
                                    // any other color, unlike the x8 form that is used for shadow
                                    // colors.
                                    screenObject.Color = ((ScreenObjectLine)screenObjectSC).LineColor.Name;
                                    screenObject.DashStyle = ((ScreenObjectLine)screenObjectSC).DashStyle.ToString();
                                    screenObject.StartCap = ((ScreenObjectLine)screenObjectSC).StartLineCap.ToString();
                                    screenObject.EndCap = ((ScreenObjectLine)screenObjectSC).EndLineCap.ToString();
                                    screenObject.LineWidth = ((ScreenObjectLine)screenObjectSC).Thickness.ToString();
                                    screenObject.Vector = screenObjectVector;
                                    // The vector holds the two end points as strings: X1 and Y1
                                    // from StartPoint, and X2 and Y2 from EndPoint.
                                    screenObject.Vector.X1 = ((ScreenObjectLine)screenObjectSC).StartPoint.X.ToString();
                                    screenObject.Vector.Y1 = ((ScreenObjectLine)screenObjectSC).StartPoint.Y.ToString();
                                    screenObject.Vector.X2 = ((ScreenObjectLine)screenObjectSC).EndPoint.X.ToString();
                                    screenObject.Vector.Y2 = ((ScreenObjectLine)screenObjectSC).EndPoint.Y.ToString();


                                    screenObject.Shadow = screenObjectShadow;
                                    screenObject.Shadow.VOffset = ((ScreenObjectLine)screenObjectSC).Shadow.VerticalOffset.ToString();
                                    screenObject.Shadow.HOffset = ((ScreenObjectLine)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                    screenObject.Shadow.Blur = ((ScreenObjectLine)screenObjectSC).Shadow.Blur.ToString();
                                    screenObject.Shadow.Color = ((ScreenObjectLine)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.ToString());
                                    MessageBox.Show(e.ToString());
                                };
                                break;

                            case "ScreenObjectMedia":
                                try
                                {
                                    // Media objects store their URL in the same File field that
                                    // images use for their file path.
                                    screenObject.File = ((ScreenObjectMedia)screenObjectSC).URL;
                                    screenObject.Position = screenObjectPosition;
                                    if (((ScreenObjectMedia)screenObjectSC).Position != null)
                                    {
                                        screenObject.Position.X = ((ScreenObjectMedia)screenObjectSC).Position.X.ToString();
                                        screenObject.Position.Y = ((ScreenObjectMedia)screenObjectSC).Position.Y.ToString();
                                    }
                                    screenObject.Size = screenObjectSize;
                                    if (((ScreenObjectMedia)screenObjectSC).ObjectSize != null)
                                    {
                                        screenObject.Size.Width = ((ScreenObjectMedia)screenObjectSC).ObjectSize.Width.ToString();
                                        screenObject.Size.Height = ((ScreenObjectMedia)screenObjectSC).ObjectSize.Height.ToString();
                                    }
                                    screenObject.Shadow = screenObjectShadow;
                                    if (((ScreenObjectMedia)screenObjectSC).Shadow != null)
                                    {
                                        screenObject.Shadow.HOffset = ((ScreenObjectMedia)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                        screenObject.Shadow.VOffset = ((ScreenObjectMedia)screenObjectSC).Shadow.VerticalOffset.ToString();
                                        screenObject.Shadow.Blur = ((ScreenObjectMedia)screenObjectSC).Shadow.Blur.ToString();
                                        screenObject.Shadow.Color = ((ScreenObjectMedia)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.ToString());
                                    MessageBox.Show(e.ToString());
                                };
                                break;

                            case "ShapeScreenObject":
                                // The subtype comes from the concrete type name with
                                // "ScreenObject" removed, so ScreenObjectRoundRectangle gives
                                // "RoundRectangle". Only Rectangle, RoundRectangle and Ellipse are
                                // filled further; any other shape is written with just Type and
                                // SubType.
                                screenObject.SubType = screenObjectSC.ScreenObjectType.Name.Replace("ScreenObject", "");
                                switch (screenObject.SubType.ToString())
                                {
                                    case "Rectangle":
                                        try
                                        {
                                            // The three shape cases copy the same set of fields:
                                            // thickness, fore and fill color by Color.Name, draw
                                            // type, anti-aliasing, and the null-tested position,
                                            // size and shadow.
                                            screenObject.LineWidth = ((ScreenObjectRectangle)screenObjectSC).Thickness.ToString();
                                            screenObject.ForeColor = ((ScreenObjectRectangle)screenObjectSC).ForeColor.Name;
                                            screenObject.FillColor = ((ScreenObjectRectangle)screenObjectSC).FillColor.Name;
                                            screenObject.DrawType = ((ScreenObjectRectangle)screenObjectSC).DrawType.ToString();
                                            screenObject.AntiAlias = ((ScreenObjectRectangle)screenObjectSC).AntiAlias.ToString();

                                            screenObject.Position = screenObjectPosition;
                                            if (((ScreenObjectRectangle)screenObjectSC).Position != null)
                                            {
                                                screenObject.Position.X = ((ScreenObjectRectangle)screenObjectSC).Position.X.ToString();
                                                screenObject.Position.Y = ((ScreenObjectRectangle)screenObjectSC).Position.Y.ToString();
                                            }
                                            screenObject.Size = screenObjectSize;
                                            if (((ScreenObjectRectangle)screenObjectSC).ObjectSize != null)
                                            {
                                                screenObject.Size.Width = ((ScreenObjectRectangle)screenObjectSC).ObjectSize.Width.ToString();
                                                screenObject.Size.Height = ((ScreenObjectRectangle)screenObjectSC).ObjectSize.Height.ToString();
                                            }
                                            screenObject.Shadow = screenObjectShadow;
                                            if (((ScreenObjectRectangle)screenObjectSC).Shadow != null)
                                            {
                                                screenObject.Shadow.HOffset = ((ScreenObjectRectangle)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                                screenObject.Shadow.VOffset = ((ScreenObjectRectangle)screenObjectSC).Shadow.VerticalOffset.ToString();
                                                // The shadow color is written as eight hex digits of
                                                // its ARGB value, the same form that the image,
                                                // media and equation branches use.
                                                screenObject.Shadow.Color = ((ScreenObjectRectangle)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                                screenObject.Shadow.Blur = ((ScreenObjectRectangle)screenObjectSC).Shadow.Blur.ToString();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            System.Diagnostics.Trace.WriteLine(e.ToString());
                                            MessageBox.Show(e.ToString());
                                        };
                                        break;

                                    case "RoundRectangle":
                                        try
                                        {
                                            screenObject.LineWidth = ((ScreenObjectRoundRectangle)screenObjectSC).Thickness.ToString();
                                            screenObject.ForeColor = ((ScreenObjectRoundRectangle)screenObjectSC).ForeColor.Name;
                                            screenObject.FillColor = ((ScreenObjectRoundRectangle)screenObjectSC).FillColor.Name;
                                            screenObject.DrawType = ((ScreenObjectRoundRectangle)screenObjectSC).DrawType.ToString();
                                            screenObject.AntiAlias = ((ScreenObjectRoundRectangle)screenObjectSC).AntiAlias.ToString();

                                            screenObject.Position = screenObjectPosition;
                                            if (((ScreenObjectRoundRectangle)screenObjectSC).Position != null)
                                            {
                                                screenObject.Position.X = ((ScreenObjectRoundRectangle)screenObjectSC).Position.X.ToString();
                                                screenObject.Position.Y = ((ScreenObjectRoundRectangle)screenObjectSC).Position.Y.ToString();
                                            }
                                            screenObject.Size = screenObjectSize;
                                            if (((ScreenObjectRoundRectangle)screenObjectSC).ObjectSize != null)
                                            {
                                                screenObject.Size.Width = ((ScreenObjectRoundRectangle)screenObjectSC).ObjectSize.Width.ToString();
                                                screenObject.Size.Height = ((ScreenObjectRoundRectangle)screenObjectSC).ObjectSize.Height.ToString();
                                            }
                                            screenObject.Shadow = screenObjectShadow;
                                            if (((ScreenObjectRoundRectangle)screenObjectSC).Shadow != null)
                                            {
                                                screenObject.Shadow.HOffset = ((ScreenObjectRoundRectangle)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                                screenObject.Shadow.VOffset = ((ScreenObjectRoundRectangle)screenObjectSC).Shadow.VerticalOffset.ToString();
                                                screenObject.Shadow.Color = ((ScreenObjectRoundRectangle)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                                screenObject.Shadow.Blur = ((ScreenObjectRoundRectangle)screenObjectSC).Shadow.Blur.ToString();
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            System.Diagnostics.Trace.WriteLine(e.ToString());
                                            MessageBox.Show(e.ToString());
                                        };
                                        break;

                                    case "Ellipse":
                                        try
                                        {
                                            screenObject.LineWidth = ((ScreenObjectEllipse)screenObjectSC).Thickness.ToString();
                                            screenObject.ForeColor = ((ScreenObjectEllipse)screenObjectSC).ForeColor.Name;
                                            screenObject.FillColor = ((ScreenObjectEllipse)screenObjectSC).FillColor.Name;
                                            screenObject.DrawType = ((ScreenObjectEllipse)screenObjectSC).DrawType.ToString();
                                            screenObject.AntiAlias = ((ScreenObjectEllipse)screenObjectSC).AntiAlias.ToString();

                                            screenObject.Position = screenObjectPosition;
                                            if (((ScreenObjectEllipse)screenObjectSC).Position != null)
                                            {
                                                screenObject.Position.X = ((ScreenObjectEllipse)screenObjectSC).Position.X.ToString();
                                                screenObject.Position.Y = ((ScreenObjectEllipse)screenObjectSC).Position.Y.ToString();
                                            }
                                            screenObject.Size = screenObjectSize;
                                            if (((ScreenObjectEllipse)screenObjectSC).ObjectSize != null)
                                            {
                                                screenObject.Size.Width = ((ScreenObjectEllipse)screenObjectSC).ObjectSize.Width.ToString();
                                                screenObject.Size.Height = ((ScreenObjectEllipse)screenObjectSC).ObjectSize.Height.ToString();
                                            }
                                            screenObject.Shadow = screenObjectShadow;
                                            if (((ScreenObjectEllipse)screenObjectSC).Shadow != null)
                                            {
                                                screenObject.Shadow.HOffset = ((ScreenObjectEllipse)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                                screenObject.Shadow.VOffset = ((ScreenObjectEllipse)screenObjectSC).Shadow.VerticalOffset.ToString();
                                                screenObject.Shadow.Color = ((ScreenObjectEllipse)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                                screenObject.Shadow.Blur = ((ScreenObjectEllipse)screenObjectSC).Shadow.Blur.ToString();
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            System.Diagnostics.Trace.WriteLine(e.ToString());
                                            MessageBox.Show(e.ToString());
                                        };
                                        break;

                                }
                                break;
                            case "ScreenObjectText":
                                try
                                {
                                    // The RTF text is written to Data as it is. Only one trailing
                                    // null character is removed, so RTF without one passes through
                                    // unchanged.
                                    String scoText = ((ScreenObjectText)screenObjectSC).RTF;
                                    // It is necessary to clean up the Rich Text Box string of the NULL character FYI...
                                    if (scoText.EndsWith("\0")) scoText = scoText.Substring(0, scoText.Length - 1);

                                    screenObject.Data = scoText;
                                    screenObject.Position = screenObjectPosition;
                                    if (((ScreenObjectText)screenObjectSC).Position != null)
                                    {
                                        screenObject.Position.X = ((ScreenObjectText)screenObjectSC).Position.X.ToString();
                                        screenObject.Position.Y = ((ScreenObjectText)screenObjectSC).Position.Y.ToString();
                                    }
                                    screenObject.Size = screenObjectSize;
                                    if (((ScreenObjectText)screenObjectSC).ObjectSize != null)
                                    {
                                        screenObject.Size.Width = ((ScreenObjectText)screenObjectSC).ObjectSize.Width.ToString();
                                        screenObject.Size.Height = ((ScreenObjectText)screenObjectSC).ObjectSize.Height.ToString();
                                    }
                                    screenObject.Shadow = screenObjectShadow;
                                    if (((ScreenObjectText)screenObjectSC).Shadow != null)
                                    {
                                        screenObject.Shadow.HOffset = ((ScreenObjectText)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                        screenObject.Shadow.VOffset = ((ScreenObjectText)screenObjectSC).Shadow.VerticalOffset.ToString();
                                        screenObject.Shadow.Blur = ((ScreenObjectText)screenObjectSC).Shadow.Blur.ToString();
                                        // Unlike the other branches, a text object's shadow color
                                        // is written with Color.Name, so a named color appears as
                                        // its name and not as eight hex digits.
                                        screenObject.Shadow.Color = ((ScreenObjectText)screenObjectSC).Shadow.Color.Name;
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.ToString());
                                    MessageBox.Show(e.ToString());
                                };
                                break;

                           case "ScreenObjectEquation":
                                try
                                {
                                    // An equation carries both its XML form and a rendered
                                    // picture, which is encoded as PNG and then as Base64.
                                    screenObject.Math = ((ScreenObjectEquation)screenObjectSC).EquationXml;
                                    screenObject.Image = Utility.ConvertImageToBase64String(((ScreenObjectEquation)screenObjectSC).EquationImage,System.Drawing.Imaging.ImageFormat.Png);
                                    screenObject.Position = screenObjectPosition;
                                    if (((ScreenObjectEquation)screenObjectSC).Position != null)
                                    {
                                        screenObject.Position.X = ((ScreenObjectEquation)screenObjectSC).Position.X.ToString();
                                        screenObject.Position.Y = ((ScreenObjectEquation)screenObjectSC).Position.Y.ToString();
                                    }
                                    screenObject.Size = screenObjectSize;
                                    if (((ScreenObjectEquation)screenObjectSC).ObjectSize != null)
                                    {
                                        screenObject.Size.Width = ((ScreenObjectEquation)screenObjectSC).ObjectSize.Width.ToString();
                                        screenObject.Size.Height = ((ScreenObjectEquation)screenObjectSC).ObjectSize.Height.ToString();
                                    }
                                    screenObject.Shadow = screenObjectShadow;
                                    if (((ScreenObjectEquation)screenObjectSC).Shadow != null)
                                    {
                                        screenObject.Shadow.HOffset = ((ScreenObjectEquation)screenObjectSC).Shadow.HorizontalOffset.ToString();
                                        screenObject.Shadow.VOffset = ((ScreenObjectEquation)screenObjectSC).Shadow.VerticalOffset.ToString();
                                        screenObject.Shadow.Blur = ((ScreenObjectEquation)screenObjectSC).Shadow.Blur.ToString();
                                        screenObject.Shadow.Color = ((ScreenObjectEquation)screenObjectSC).Shadow.Color.ToArgb().ToString("x8");
                                    }

                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Trace.WriteLine(e.ToString());
                                    MessageBox.Show(e.ToString());
                                };
                                break;
                        }
                        // The object is stored whether or not its case finished, so a failed case
                        // leaves a partly filled entry here and not a null one.
                        slide.ScreenObjects[k] = screenObject;
                    }
                    // The slide is stored after all its screen objects, including a slide whose
                    // own fields failed in the guarded block above.
                    slideSet.Slides[j] = slide;
                }
                // The slide set is stored in the activity only at the end of this block. If the
                // print text or standards step throws, slot i of activity.SlideSets stays null and
                // the loop goes on with the next slide set.
                try
                {
                // PrintText is attached as a new object with none of its fields set.
                LorvatorInteractActivitySlideSetsSlideSetPrintText printText = new LorvatorInteractActivitySlideSetsSlideSetPrintText();
                slideSet.PrintText = printText;

                var standards = new System.Collections.Generic.List<LorvatorInteractActivitySlideSetsSlideSetStandard>();

                // Each key of Standards holds a list of IDs, and every ID becomes its own entry
                // with that key as Table. A key holding two IDs and another holding one give three
                // entries, in the order the collections are enumerated.
                foreach (var pair in interactSlideSet.Standards)
                {
                    foreach (var value in pair.Value)
                    {
                        queryStandard = new LorvatorInteractActivitySlideSetsSlideSetStandard();
                        queryStandard.ID = value;
                        queryStandard.Table = pair.Key;
                        standards.Add(queryStandard);
                    }
                }
                // The list is turned into an array because the schema class holds standards as an
                // array; an empty Standards collection gives an empty array.
                slideSet.Standards = standards.ToArray();
                activity.SlideSets[i] = slideSet;
			}
			catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            };

            }
            }
            catch (Exception e)
            {
                // Reached by failures outside the guarded sections, mostly in the slide set loop.
                // The build stops here, and writing still follows with whatever was built.
                System.Diagnostics.Trace.WriteLine(e.ToString());
                MessageBox.Show(e.ToString());
            }
        }

        finally
        {
        // Runs whether or not the build ended early, so the XML below always reflects the activity
        // as far as it was filled.
        schema.Activity = activity;
        }
        {
        // The serializer maps the generated Lorvator schema classes onto XML elements.
        // Serialization happens after the try statement, and any exception it throws is not caught
        // here.
        XmlSerializer serializer = new XmlSerializer(typeof(LorvatorInteract));
                {
                    TextWriter textWriter = null;
                    // StreamWriter creates newFileName or overwrites it and writes UTF-8 text.
                    // Unlike SaveXmToFile, no crypto stream and no temporary file are used.
                    textWriter = new StreamWriter(newFileName);
                    serializer.Serialize(textWriter, schema);
                    // Closing flushes the buffered XML to disk; the file is complete only after
                    // this call.
                    textWriter.Close();
                }
        
        }
    }}
}
