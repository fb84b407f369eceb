/*
 * Turns an exported zip archive into a package archive. It extracts the export into a fresh
 * temporary folder and writes a QAPInfo.xml file from the escaped name and description. It reads
 * the first activity listed in Activities\Activity Directory.xml, gathers that activity's question
 * thumbnail IDs and composes an Album Cover.png from up to six matching thumbnails. It then zips
 * the whole folder to the output path. QAPParameters carries the inputs, and its IsPopulated check
 * gates all of this work; any exception is passed to ExceptionHandler instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Lorvator.IO;

using Interact.Design;

using ICSharpCode.SharpZipLib.Zip;

using System.Drawing;
using System.Drawing.Imaging;

namespace Lorvator.Utility
{
    public class QAPHelpers
    {
        /// <summary>
        /// The return value comes from checking, after the try block, that vars is non-null and
        /// that OutputFilename exists, rather than from tracking each step. The caller's
        /// QAPInfoName and QAPInfoDescription are overwritten with their escaped forms, so passing
        /// the same object again escapes them a second time.
        /// </summary>
        public static bool CreateQAPFromExport(QAPParameters vars)
        {

            try
            {
                if (vars != null)
                {
                    if(vars.IsPopulated())
                    {
                        // A missing source file returns false before any temporary folder is
                        // created.
                        if(File.Exists(vars.OriginalExportFile) == false)
                        {
                            return false;
                        }

                        // A new GUID gives each call its own folder under the system temp path, so
                        // concurrent calls do not share extracted files.
                        Guid baseuid = Guid.NewGuid();

                        string tempfolder = Path.Combine(Path.GetTempPath(), baseuid.ToString());


                        if(Directory.Exists(tempfolder) == true)
                        {
                            Directory.Delete(tempfolder, true);
                        }

                        Directory.CreateDirectory(tempfolder);

                        FastZip fz = new FastZip();

                        // A null file filter extracts every entry in the export.
                        fz.ExtractZip(vars.OriginalExportFile, tempfolder, null);

                        

                        // Replace Invalid XML Characters
                        vars.QAPInfoName = vars.QAPInfoName.Replace("&", "&amp;");
                        // The ampersand must be escaped first; doing it later would turn the
                        // entities added here into "&amp;lt;" and the like.
                        vars.QAPInfoName = vars.QAPInfoName.Replace("'", "&apos;");
                        vars.QAPInfoName = vars.QAPInfoName.Replace("\"", "&quot;");
                        vars.QAPInfoName = vars.QAPInfoName.Replace("<", "&lt;");
                        vars.QAPInfoName = vars.QAPInfoName.Replace(">", "&gt;");

                        // A null or empty description is left as is; AppendFormat then writes it
                        // as an empty Description element.
                        if(string.IsNullOrEmpty(vars.QAPInfoDescription) == false)
                        {
                            vars.QAPInfoDescription = vars.QAPInfoDescription.Replace("&", "&amp;");
                            vars.QAPInfoDescription = vars.QAPInfoDescription.Replace("'", "&apos;");
                            vars.QAPInfoDescription = vars.QAPInfoDescription.Replace("\"", "&quot;");
                            vars.QAPInfoDescription = vars.QAPInfoDescription.Replace("<", "&lt;");
                            vars.QAPInfoDescription = vars.QAPInfoDescription.Replace(">", "&gt;");
                        }
                        

                        StringBuilder sb = new StringBuilder();

                        //Create the Qwiz Album Package Info File

                        sb.Append("<QAPInfo>");

                        sb.AppendFormat("<Name>{0}</Name>", vars.QAPInfoName);
                        sb.AppendFormat("<Description>{0}</Description>", vars.QAPInfoDescription);

                        sb.Append("</QAPInfo>");

                        XmlDocument doc  = new XmlDocument();

                        // Parsing the built string here means unescaped markup in the name or
                        // description would throw and end up in the catch block.
                        doc.LoadXml(sb.ToString());

                        doc.Save(Path.Combine(tempfolder, "QAPInfo.xml"));

                        doc = null;

                        //Load the Activity Directory
                        

                        string activitydirpath = Path.Combine(tempfolder, "Activities\\Activity Directory.xml");

                        string actid = null;
                        string qnpath = null;

                        List<string> thumbids = new List<string>();


                        doc = new XmlDocument();

                        doc.Load(activitydirpath);

                        XmlNodeList activitylist = doc.SelectNodes("/ActivityDirectory/Activity");

                        // Only the first Activity element is used. Its ID names the subfolder and
                        // its Name attribute names the question file inside it; for example, ID 7
                        // and Name Q1 give Activities\7\Q1 under the temp folder.
                        if(activitylist != null && activitylist.Count > 0 && activitylist[0].Attributes["ID"] != null)
                        {

                            actid = activitylist[0].Attributes["ID"].InnerText;
                            qnpath = activitylist[0].Attributes["Name"].InnerText;

                            doc = null;


                            qnpath = Path.Combine(tempfolder, string.Format("Activities\\{0}\\{1}",actid, qnpath));


                            doc = Lorvator.IO.IO.LoadIML(qnpath);


                            // If the question file cannot be loaded, the method returns false
                            // before anything is zipped.
                            if (doc == null)
                            {
                                return false;
                            }
                            else
                            {



                                activitylist = doc.SelectNodes("/Activity/Questions/Question");




                                //Get Information to Build Album Cover

                                foreach (XmlNode qnnode in activitylist)
                                {
                                    // Only the first slide's ThumbnailID is taken from each
                                    // question, so each question contributes at most one ID.
                                    XmlNode thumbidnode = qnnode.SelectSingleNode("Slides/Slide/ThumbnailID");

                                    if (thumbidnode != null)
                                    {
                                        thumbids.Add(thumbidnode.InnerText);
                                    }

                                }

                                doc = null;



                                string thumbsdirpath = Path.Combine(tempfolder, string.Format("Activities\\{0}\\Thumbnails",actid));

                                List<Image> images = new List<Image>();


                                if (Directory.Exists(thumbsdirpath))
                                {
                                    string[] thumbs = Directory.GetFiles(thumbsdirpath);


                                    foreach (string myid in thumbids)
                                    {

                                        foreach (string thumb in thumbs)
                                        {
                                            // The match is a substring test on the full file path,
                                            // so one ID can load several files. Images are added
                                            // in question order, not directory order.
                                            if (thumb.Contains(myid))
                                            {
                                                // Image.FromFile keeps the file open until the image
                                                // is disposed. These images must therefore be
                                                // disposed before the temp folder can be deleted.
                                                Image curthumb = Image.FromFile(new FileInfo(thumb).FullName);



                                                images.Add(curthumb);


                                            }
                                        }

                                    }

                                }


                                //Create Album Cover
                                int albumwidth = 500;
                                // These sizes fit a grid of three 160x120 thumbnails per row with
                                // 5-pixel padding: 5+160+5+160+5+160+5 = 500 wide and
                                // 5+120+5+120+5 = 255 high, which gives two rows.
                                int albumheight = 255;


                                Bitmap albumcover = new Bitmap(albumwidth, albumheight);


                                Graphics albumgrx = Graphics.FromImage(albumcover);

                                albumgrx.FillRectangle(Brushes.White, new Rectangle(0, 0, albumwidth, albumheight));

                                albumgrx.DrawRectangle(Pens.Blue, new Rectangle(0, 0, albumwidth - 1, albumheight - 1));

                                int imagecount = 0;

                                int horizpadding = 5;


                                int imgwidth = 160;
                                int imgheight = 120;

                                int curx = horizpadding;
                                int cury = horizpadding;

                                foreach (Image image in images)
                                {

                                    // The counter is tested before it is incremented, so images 0
                                    // through 5 are drawn and the seventh one stops the loop, six
                                    // in all.
                                    if (imagecount > 5)
                                    {
                                        break;
                                    }

                                    //Resize the image if necessary.
                                    if (image.Width != imgwidth || image.Height != imgheight)
                                    {
                                        // The helper is called with height before width, as
                                        // ReSizeImage takes them here, and the resized copy is
                                        // disposed right after it is drawn.
                                        using (Bitmap resizedimg = Interact.Design.Utility.ReSizeImage(imgheight, imgwidth, image))
                                        {
                                            albumgrx.DrawImage(resizedimg, new Point(curx, cury));
                                        }
                                    }
                                    else
                                    {
                                        albumgrx.DrawImage(image, new Point(curx, cury));
                                    }

                                    //Draw a border around it.
                                    albumgrx.DrawRectangle(Pens.Blue, new Rectangle(curx,cury, imgwidth, imgheight));

                                    //increment it.
                                    curx += imgwidth + horizpadding;

                                    // After the third image the cursor wraps to the second row. x
                                    // moves 5, 170, 335, then resets to 5 while y goes from 5 to
                                    // 130.
                                    if (imagecount == 2)
                                    {

                                        cury += imgheight + horizpadding;

                                        curx = horizpadding;
                                    }

                                    imagecount++;

                                }


                                // The cover is saved inside the temp folder so that the zip step
                                // below includes it.
                                albumcover.Save(Path.Combine(tempfolder, "Album Cover.png"), ImageFormat.Png);

                                foreach (Image image in images)
                                {
                                    image.Dispose();
                                }

                                albumgrx.Dispose();

                                albumcover.Dispose();


                            }


                        }

                        FastZip fz2 = new FastZip();

                        fz2.CreateEmptyDirectories = true;

                        // Recursion is on and the filter is null, so every file and subfolder is
                        // packed; CreateEmptyDirectories keeps empty folders as well.
                        fz2.CreateZip(vars.OutputFilename, tempfolder, true, null);



                        // The temp folder is removed only when this point is reached.
                        Directory.Delete(tempfolder, true);
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are not rethrown; the output-file check below still decides the
                // result.
                ExceptionHandler.HandleException(exc);
            }

            if(vars == null || File.Exists(vars.OutputFilename) == false)
            {
                return false;
            }
            
            return true;
        }
    }

    /// <summary>
    /// Plain input fields for CreateQAPFromExport, which reads and also rewrites them.
    /// </summary>
    public class QAPParameters
    {
        public string OriginalExportFile;
        public string OutputFilename;

        public string QAPInfoName;
        public string QAPInfoDescription;


        /// <summary>
        /// Requires the output path, the source path and the name to be non-empty. The description
        /// is optional, and the method does not check whether either file exists.
        /// </summary>
        public bool IsPopulated()
        {
            if(string.IsNullOrEmpty(OutputFilename) == false)
            {
                if(string.IsNullOrEmpty(OriginalExportFile) == false)
                {
                    if(string.IsNullOrEmpty(QAPInfoName) == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
