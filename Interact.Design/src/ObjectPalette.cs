/*
 * Keeps a named palette of screen objects stored as numbered XML files, one object per file, in a
 * folder for that palette under the user object palette folder. When that folder is empty, the
 * palette is seeded from a copy beside the application. Load and Reset read files 0, 1, 2… into
 * ScreenObjects through ReadScreenObject, which picks a concrete ScreenObject class from the Type
 * and Subtype attributes. Save writes the list back in order. A second list, StyleScreenObjects,
 * holds items built from a slide style and is never saved, and selection is limited to members of
 * either list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using Interact.Design.ScreenObjects;
using Lorvator.IO;

namespace Interact.Design
{
    public abstract class ObjectPalette
    {
        private string name;
        /// <summary>
        /// Protected so subclasses can set the selection directly, bypassing the membership check
        /// in the SelectedScreenObject setter.
        /// </summary>
        protected ScreenObject selectedScreenObject;
        protected abstract void CreateDefaultObjectPalette();

        public abstract ScreenObject CreateNewObject();

        public ObjectPalette(string Name)
        {
            name = Name;
        }

        /// <summary>
        /// Items derived from the current slide style; filled by AddStyleItems overrides and not
        /// written by Save.
        /// </summary>
        public List<ScreenObject> StyleScreenObjects = new List<ScreenObject>();

        /// <summary>
        /// Items that are persisted; list index i matches file name i in the palette folder after
        /// Save.
        /// </summary>
        public List<ScreenObject> ScreenObjects = new List<ScreenObject>();


        public ScreenObject SelectedScreenObject
        {
            get
            {
                return selectedScreenObject;
            }
            set
            {
                // Assigning an object found in neither list, or null, clears the selection rather
                // than throwing.
                if (ScreenObjects.Contains(value) || StyleScreenObjects.Contains(value))
                    selectedScreenObject = value;
                else
                    selectedScreenObject = null;
            }
        }

        public void SelectFirstObject()
        {
            // Style items take precedence over stored items; when both lists are empty the current
            // selection is left unchanged.
            if (StyleScreenObjects.Count > 0)
                selectedScreenObject = StyleScreenObjects[0];
            else 
            {
                if (ScreenObjects != null && ScreenObjects.Count > 0)
                    selectedScreenObject = ScreenObjects[0];
            }
        }

        /// <summary>
        /// Discards the user's copy by reloading from the folder under the application start-up
        /// path, then saving over the user folder, which also deletes any surplus numbered files.
        /// </summary>
        public void Reset()
        {
            string source = Path.Combine(Application.StartupPath, @"ObjectPalettes\" + name);
            string destin = Path.Combine(Lorvator.IO.IO.ObjectPalettesFolder, name);
            InnerLoadFrom(source);
            Save();
        }

        /// <summary>
        /// Adds the items from style to the object palette.  
        /// </summary>
        /// <param name="style"></param>
        public virtual void AddStyleItems(Styles.SlideStyle style)
        {
            // Overrides call this first so each style change replaces, rather than appends to, the
            // previous style items.
            ClearStyleItems();
        }

        public void ClearStyleItems()
        {
            StyleScreenObjects.Clear();
        }

        private void InnerLoadFrom(string source)
        {
            // Reads files named 0, 1, 2… until the first missing number, so a gap ends loading and
            // any later files are ignored.
            this.ScreenObjects.Clear();
            int i = 0;
            string sourcePath = source;
            string pathFile = Path.Combine(sourcePath, i.ToString());;

            while (File.Exists(pathFile))
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps Load from fetching external DTDs or entities referenced by
                // the file.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(pathFile);
                }
                catch (XmlException e)
                {
                    // A file that is not well-formed XML is logged and skipped, but counting
                    // continues so later files still load.
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    i++;
                    pathFile = Path.Combine(sourcePath, i.ToString());
                    continue;
                }
                // If the document has no root ScreenObject element, nodes[0] is null and
                // ReadScreenObject returns null, so the file adds nothing.
                XmlNodeList nodes = doc.SelectNodes("./ScreenObject");
                ScreenObject obj = ReadScreenObject(nodes[0]);
                if (obj != null)
                    this.ScreenObjects.Add(obj);
                i++;
                pathFile = Path.Combine(sourcePath, i.ToString());
            }
        }

        public virtual void Load() 
        {
            string pathObjects = Path.Combine(IO.ObjectPalettesFolder, name);
            IO.CreateDirectory(pathObjects);
            string[] files = Directory.GetFiles(pathObjects, "*", SearchOption.TopDirectoryOnly);
            // Only an empty user folder triggers seeding from the application copy, which Save
            // then writes into the user folder so later runs take the InnerLoad path.
            if (files.Length == 0)
            {
                string source = Path.Combine(Application.StartupPath, @"ObjectPalettes\" + name);
                InnerLoadFrom(source);
                Save();
            }
            else
                InnerLoad();
        }

        /// <summary>
        /// Same numbered-file loop as InnerLoadFrom, but over the user palette folder.
        /// </summary>
        private void InnerLoad()
        {
            this.ScreenObjects.Clear();
            int i = 0;
            string sourcePath = Path.Combine(IO.ObjectPalettesFolder, name);
            string pathFile = Path.Combine(sourcePath, i.ToString());;

            while (File.Exists(pathFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(pathFile);
                }
                catch (XmlException e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    i++;
                    pathFile = Path.Combine(sourcePath, i.ToString());
                    continue;
                }
                XmlNodeList nodes = doc.SelectNodes("./ScreenObject");
                ScreenObject obj = ReadScreenObject(nodes[0]);
                if (obj != null)
                    this.ScreenObjects.Add(obj);
                i++;
                pathFile = Path.Combine(sourcePath, i.ToString());
            }
        }

        private ScreenObject ReadScreenObject(XmlNode screenObjectNode)
        {
            // A missing node or Type attribute yields null; Subtype defaults to empty, which only
            // matters for Shape.
            XmlAttribute typeAttribute = screenObjectNode == null ? null : screenObjectNode.Attributes["Type"];
            if (typeAttribute == null)
                return null;
            string type = typeAttribute.InnerText;
            XmlAttribute subTypeAttribute = screenObjectNode.Attributes["Subtype"];
            string subType = "";
            if (subTypeAttribute != null)
                subType = subTypeAttribute.InnerText;

            ScreenObject screenObject = null;
            switch (type)
            {
                case "Image":
                    screenObject = new ScreenObjectImage();
                    break;
                case "Line":
                    screenObject = new ScreenObjectLine();
                    break;
                case "Movie":
                    screenObject = new ScreenObjectMedia();
                    break;
                case "Shape":
                    // A Shape whose Subtype is not one of these three leaves screenObject null and
                    // is dropped without a trace message.
                    switch (subType)
                    {
                        case "RoundRectangle":
                            screenObject = new ScreenObjectRoundRectangle();
                            break;
                        case "Rectangle":
                            screenObject = new ScreenObjectRectangle();
                            break;
                        case "Ellipse":
                            screenObject = new ScreenObjectEllipse();
                            break;
                    }
                    break;
                case "Symbol":
                    screenObject = new ScreenObjectSymbol();
                    break;
                case "Pen" :
                    screenObject = new ScreenObjectPen();
                    break;
                case "TextPaletteItem":
                    screenObject = new TextPaletteItem();
                    break;
                case "Equation":
                    screenObject = new ScreenObjectEquation();
                    break;
                default:
                    Trace.WriteLine(string.Format("Unknown object type: {0}", type));
                    break;
            }
            // Deserialize returning false also discards the object, so callers get either a fully
            // read object or null.
            if (screenObject != null && screenObject.Deserialize(screenObjectNode))
                return screenObject;
            else
                return null;       
        }

        public void Save()
        {
            string pathObjects = Path.Combine(IO.ObjectPalettesFolder, name);
            IO.CreateDirectory(pathObjects);
            int i = 0;
            foreach (ScreenObject screenObject in this.ScreenObjects)
            {
                string path = Path.Combine(pathObjects, i.ToString());
                // Files are rewritten from index 0 in list order, so gaps left by skipped or
                // unreadable files from the last load are closed up.
                XmlTextWriter xmlWriter = new XmlTextWriter(path, System.Text.Encoding.Unicode);
                xmlWriter.Formatting = Formatting.Indented;
                screenObject.Serialize(xmlWriter);
                xmlWriter.Close();
                i++;
            }
            // delete any extra object-files left over
            string filePath;
            // Example: a palette that had files 0–4 and now holds three items writes 0–2, then
            // deletes 3 and 4; the loop stops at the first missing number, so a later load does
            // not pick up stale objects.
            while (File.Exists(filePath = Path.Combine(pathObjects, i.ToString())))
            {
                IO.DeleteFile(filePath);
                i++;
            }
        }
    }
}
