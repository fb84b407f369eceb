using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace Interact.Design
{
    /// <summary>
    /// The category names styles can be filed under, kept as Categories.xml in the styles folder
    /// (the same format as LayoutCategoryCollection's).
    /// </summary>
    public class StyleCategoryCollection : StringCollection
    {
        private static StyleCategoryCollection m_categories;

        /// <summary>Created and loaded on first access.</summary>
        public static StyleCategoryCollection SharedInstance
        {
            get
            {
                if (m_categories == null)
                {
                    m_categories = new StyleCategoryCollection();
                    m_categories.Load();
                }
                return m_categories;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Lorvator.IO.IO.StylesFolder, "Categories.xml"); }
        }

        /// <summary>A missing file counts as success with no categories.</summary>
        public bool Load()
        {
            return Load(FilePath);
        }

        public bool Load(string path)
        {
            if (!File.Exists(path))
                return true;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                foreach (XmlNode node in doc.DocumentElement["Categories"].ChildNodes)
                    if (node.InnerText.Length > 0)
                        Add(node.InnerText);
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }
        }

        public bool Save()
        {
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter w = XmlWriter.Create(FilePath, settings))
                {
                    w.WriteStartElement("InteractLiveEditor");
                    w.WriteAttributeString("Version", "1.0");
                    w.WriteAttributeString("Platform", "Win");
                    w.WriteStartElement("Categories");
                    foreach (string category in this)
                        w.WriteElementString("Category", category);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }
        }

        /// <summary>Adds the names of the file at path that are not here yet (any case).</summary>
        public void Merge(string path)
        {
            StyleCategoryCollection merge = new StyleCategoryCollection();
            merge.Load(path);
            foreach (string category in merge)
            {
                bool found = false;
                foreach (string existing in this)
                    found |= string.Compare(existing, category, true) == 0;
                if (!found)
                    Add(category);
            }
        }
    }
}
