/*
 * Keeps a flat list of category name strings stored in Categories.xml in the template folder, with
 * a shared instance created and loaded on first access. Load parses the file, and if that fails it
 * copies a "~"-prefixed backup over the file and tries once more; after any successful load it
 * refreshes that backup from the file. Save writes the list back with version and platform
 * attributes. Merge loads another file and adds each of its names that is not already present,
 * ignoring case.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.IO;

using Lorvator.Remotes;
using Lorvator.Data;
using Lorvator.Utility;
using Lorvator.Shared;

namespace Interact.Design
{
    public class LayoutCategoryCollection : System.Collections.Specialized.StringCollection
    {
        private string m_sVersion;
        private string m_sPlatform;
        /// <summary>
        /// Created only through SharedInstance, on first read.
        /// </summary>
        private static LayoutCategoryCollection m_categories;

        public LayoutCategoryCollection()
        {
            m_sVersion = "1.0";
            m_sPlatform = "Win";
        }

        public static LayoutCategoryCollection SharedInstance
        {
            get
            {
                // The Load result is not checked here, so a failed load still yields an instance
                // holding whatever was read before the failure.
                if (m_categories == null)
                {
                    m_categories = new LayoutCategoryCollection();
                    m_categories.Load();
                }
                return m_categories;
            }
        }

        public bool Load()
        {
            string fname = Lorvator.IO.IO.TemplateFolder;
            fname = System.IO.Path.Combine(fname, "Categories.xml");

            return Load(fname);
        }

        private bool Load(string sPath)
        {
            
            // A missing file counts as success with an empty list, and no backup is made.
            if (!File.Exists(sPath))
                return true;
            
            bool bSuccess = true;
            XmlTextReader reader = null;

            //Open XML and deserialize
            try
            {
                reader = new XmlTextReader(sPath);
                // With no resolver, external DTDs and entities in the file are not fetched.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;

                bSuccess = Deserialize(reader);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                bSuccess = false;
            }

            if (!bSuccess)
            {
                //Have to close the reader before we can attempt to restore backup file
                //cause the file is likely locked
                reader.Close();

                // The backup sits beside the file with "~" prefixed, for example Categories.xml is
                // restored from ~Categories.xml; the retry only happens when that copy succeeds.
                if (Lorvator.IO.IO.CopyFile(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sPath), "~" + System.IO.Path.GetFileName(sPath)), sPath))
                {
                    //Try to open and deserialize again
                    bSuccess = true;
                    try
                    {
                        reader = new XmlTextReader(sPath);
                        reader.XmlResolver = null;
                        reader.WhitespaceHandling = WhitespaceHandling.None;
                        bSuccess = Deserialize(reader);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.ToString());
                        bSuccess = false;
                    }
                }
            }
            //Make a backup in case we ever need it
            if (bSuccess)
                Lorvator.IO.IO.CopyFile(sPath, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sPath), "~" + System.IO.Path.GetFileName(sPath)));
            if (reader != null)
                reader.Close();
            return bSuccess;
        }

        public bool Save()
        {
            bool bSuccess = true;

            try
            {
                string path = Lorvator.IO.IO.TemplateFolder;
                path = System.IO.Path.Combine(path, "Categories.xml");
                // The file is overwritten in place; the backup is only refreshed by a later
                // successful Load.
                XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                // Serialize always returns 0, so success here only fails when an exception is
                // thrown.
                bSuccess = (0 == Serialize(writer));
                writer.Flush();
                writer.Close();
            }
            catch (Exception e)
            {
                bSuccess = false;
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }

            return bSuccess;
        }
        public void Merge(string mergeFile)
        {
            LayoutCategoryCollection mergeColl = new LayoutCategoryCollection();
            // The load result is ignored, so a missing or unreadable merge file adds nothing.
            mergeColl.Load(mergeFile);
            // The snapshot is taken before any adds, so matches are checked only against the
            // existing names; a name repeated in the merge file is added once per occurrence.
            string[] cats = new string[Count];
            CopyTo(cats, 0);
            
            foreach (string category in mergeColl)
            {
                if (!FindCategoryCaseInsensitive(cats, category))
                    Add(category);
            }
        }
        private bool FindCategoryCaseInsensitive(string[] catCopy, string category)
        {
            for (int i = 0; i < catCopy.Length; i++)
            {
                string s = catCopy[i];
                //SHOULD be CularCompare, but do I really want to merge Database and Database and DATABASE as three categories?
                if (0 == string.Compare(s,category,true))     
                    return true;
            }
            return false;
        }
        #region Serialization
        protected int Serialize(XmlTextWriter w)
        {
            // Layout written: an InteractLiveEditor root with Version and Platform attributes,
            // holding one Categories element with a Category element per name.
            w.WriteStartElement("InteractLiveEditor");
            w.WriteAttributeString("Version", m_sVersion);
            w.WriteAttributeString("Platform", m_sPlatform);
            //Categories
            w.WriteStartElement("Categories");
            for (int i = 0; i < Count; ++i)
            {
                w.WriteElementString("Category", this[i]);
            }
            w.WriteEndElement();
            w.WriteEndElement();

            return 0;
        }

        protected bool Deserialize(XmlTextReader r)
        {
            try
            {
                r.MoveToContent();

                // GetAttribute returns null for a missing attribute, which then replaces the
                // defaults set in the constructor.
                m_sVersion = r.GetAttribute("Version");
                m_sPlatform = r.GetAttribute("Platform");

                // Steps from the root to the Categories element; IsEmptyElement must be read
                // before ReadStartElement moves the reader past it.
                r.Read();
                bool wasEmpty = r.IsEmptyElement;
                //Category Read
                r.ReadStartElement("Categories");
                if (!wasEmpty)
                {
                    // Reads Category elements until the closing Categories tag; any other element
                    // makes ReadElementString throw, which is caught below and returns false.
                    while (r.NodeType != XmlNodeType.EndElement)
                    {
                        string cat = r.ReadElementString("Category");
                        // Empty Category elements are skipped.
                        if (cat != null && cat.Length > 0)
                            Add(cat);
                    }
                    r.ReadEndElement();
                }

                // Consumes the closing root tag.
                r.ReadEndElement();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }
            return true;
        }
        #endregion
    }
}
