/*
 * Reads a category XML document whose nested Category elements each have a GUID ID attribute and a
 * leading CDATA name, and converts it to and from a WinForms tree of CategoryNode objects. The
 * static constructor first copies the bundled categories into the categories folder when the
 * bundled version number is higher. Load falls back to a renamed file or the categories folder
 * when the given path is missing. PopulateTree and AddNode build the tree, while SaveCategory and
 * SaveNodes rebuild the document from an edited tree. Lookup methods find a category by GUID at
 * any depth for its name, ABID, parent or ancestor path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Lorvator.IO;
using Lorvator.Utility;

namespace Lorvator.Standards
{
    public class CategoryFile : XmlDocument
    {
        /// <summary>
        /// Shared by every instance; Load and GetInstalledCategories both read it, and the static
        /// constructor sets it first.
        /// </summary>
        private static string categoriesFolder;

        

        private bool loaded = false;
        public CategoryFile()
        {

        }
        public CategoryFile(string FileName)
        {
            // Load may resolve a different path; the next line then resets Filename to the
            // argument as given.
            Load(FileName);
            Filename = FileName;
        }

        public static string CategoriesFolder
        {
            get { return categoriesFolder; }
            set { categoriesFolder = value; }
        }

        /// <summary>
        /// Runs once, before first use of the class. A missing Version.txt counts as version 0, so
        /// with neither file present nothing is copied.
        /// </summary>
        static CategoryFile()
        {

            CategoriesFolder = IO.IO.CategoriesFolder;
            // The installed Categories folder is preferred, with the folder beside the running
            // executable as the fallback.
            string sourceDir = Path.Combine(Helpers.GetInstallPath(), "Categories");
            if (!Directory.Exists(sourceDir))
            {
                sourceDir = Path.Combine(Application.StartupPath, "Categories");
            }

            int installedVersion = GetVersion(Path.Combine(CategoriesFolder, "Version.txt"));
            int currentVersion = GetVersion(Path.Combine(sourceDir, "Version.txt"));
            if (installedVersion < currentVersion)
            {
                IO.IO.CopyDirectory(sourceDir, CategoriesFolder);
                //delete old categories file        
                string oldCatFile = Path.Combine(CategoriesFolder, "Math_Categories_020310.QCF");
                if (File.Exists(oldCatFile))
                    IO.IO.DeleteFile(oldCatFile);
            }
        }
        
        /// <summary>
        /// Reads only the first line as an integer. A missing file, unparsable text or a read error
        /// all give 0.
        /// </summary>
        private static int GetVersion(string versionFile)
        {
            if (!File.Exists(versionFile))
                return 0;

            int version = 0;
            try
            {
                using (System.IO.StreamReader sr = new StreamReader(versionFile))
                {
                    if (!int.TryParse(sr.ReadLine(), out version))
                        Trace.WriteLine("Invalid style version file: " + versionFile);
                }
            }
            catch (Exception ex)
            {
                Trace.Write(ex.ToString());
            }
            return version;
        }

        public string Filename { get; set; }

        public bool Loaded { get { return loaded; } }

        /// <summary>
        /// Only Category elements directly under the Categories root become top-level nodes;
        /// AddNode recurses below them. Any exception is traced, which can leave the tree partly
        /// filled.
        /// </summary>
        public void PopulateTree(TreeView treeView)
        {
            try
            {
                treeView.Nodes.Clear();
                foreach (XmlNode xn in SelectNodes("./Categories/Category"))
                {
                    AddNode(xn, treeView.Nodes);
                }
                treeView.ExpandAll();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
        }

        public string this[Guid guid]
        {
            get
            {
                
                // Guid.ToString gives lowercase hyphenated text, and the XPath compares strings
                // exactly, so IDs stored in another case or format are not found.
                XmlNode node = SelectSingleNode("descendant::Category[@ID='" + guid.ToString() + "']");
                if (node != null)
                {
                    // The name must be the first child; a category whose first child is not CDATA
                    // yields null.
                    XmlCDataSection name = node.ChildNodes[0] as XmlCDataSection;
                    if (name != null)
                        return name.Value;
                }
                return null;
            }
        }

        public string GetABID(Guid guid)
        {
            XmlNode node = SelectSingleNode("descendant::Category[@ID='" + guid.ToString() + "']");
            if (node != null && node.Attributes["ABID"] != null)
                return node.Attributes["ABID"].Value;
            return null;
        }

        /// <summary>
        /// A top-level category's parent is the Categories element, which has no ID attribute, so
        /// the result is null. A parent ID that is not valid GUID text throws.
        /// </summary>
        public Guid? GetParentID(Guid guid)
        {
            XmlNode node = SelectSingleNode("descendant::Category[@ID='" + guid.ToString() + "']");
            if (node != null && node.ParentNode.Attributes["ID"] != null)
                return new Guid(node.ParentNode.Attributes["ID"].Value);
            return null;
        }

        /// <summary>
        /// Starts at 1, so the result is at least 1 even with no categories. A top-level category
        /// counts as 1, its children as 2, and so on.
        /// </summary>
        public int GetDepth()
        {
            int depth = 1;
            foreach (XmlNode xn in SelectNodes("descendant::Category"))
            {
                int i = GetDepth(xn);
                if (i > depth)
                    depth = i;
            }
            return depth;
        }

        /// <summary>
        /// Result layout: [0] file name, [1] GUID text, [2] left null, then one name per level from
        /// the top-level ancestor down to the category itself. For example, a depth-2 category
        /// gives [file, id, null, parentName, ownName].
        /// </summary>
        public string[] GetItem(Guid standardID)
        {
            if (DocumentElement == null)
                return null;
            string[] res;
            XmlNode nd = DocumentElement.SelectSingleNode("//Category[@ID='" + standardID.ToString() + "']");
            if (nd != null)
            {
                int depth = GetDepth(nd);
                // Three slots come before the per-level names.
                res = new string[depth + 3]; ;
                TreeNode[] tn = new TreeNode[depth];
                int di = depth - 1;

                // The deepest slot holds the requested category; the loop then fills the slots
                // above it while walking up through its ancestors.
                tn[di] = new TopicNode(nd);
                di--;
                for (XmlNode pn = nd.ParentNode; pn != null && di >= 0; pn = pn.ParentNode, di--)
                {
                    string id = pn.Attributes["ID"].Value;

                    if (pn.ChildNodes != null)
                    {
                        XmlCDataSection name = pn.ChildNodes[0] as XmlCDataSection;
                        if (name != null)
                        {
                            TreeNode newTn = new TreeNode(name.Value);
                            newTn.Tag = pn.Attributes["ID"].Value;
                            tn[di] = newTn;
                        }
                    }
                }
                res[0] = Path.GetFileName(Filename);
                res[1] = standardID.ToString();
                for (int i = 0; i < tn.Length; i++)
                {
                    res[i + 3] = tn[i].Text;
                }
                return res;
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the folder has no .qcf files and when listing fails, never an
        /// empty array.
        /// </summary>
        public static string[] GetInstalledCategories()
        {
            try
            {
                string[] files = Directory.GetFiles(CategoriesFolder, "*.qcf", SearchOption.TopDirectoryOnly);
                if (files.Length > 0)
                    return files;
            }
            catch (Exception)
            {
            }
            return null;

        }

        /// <summary>
        /// Counts every ancestor, including the document node, then subtracts one for that document
        /// node. For a top-level Category: Categories is 1, the document is 2, so the result is 1.
        /// </summary>
        private int GetDepth(XmlNode standard)
        {
            int i = 0;
            while (standard.ParentNode != null)
            {
                i++;
                standard = standard.ParentNode;
            }

            return i - 1;
        }

        /// <summary>
        /// Expects the CDATA name as the first child and a GUID-valid ID; otherwise this throws,
        /// and PopulateTree catches it. Tag holds a Guid here, while GetItem stores IDs as strings.
        /// </summary>
        private void AddNode(XmlNode inXmlNode, TreeNodeCollection nodes)
        {
            //node that we need to add
            XmlCDataSection name = inXmlNode.ChildNodes[0] as XmlCDataSection;

            CategoryNode treenode = new CategoryNode();
            treenode.Text = name.Value;
            treenode.Tag = new Guid(inXmlNode.Attributes["ID"].Value);
            nodes.Add(treenode);

            //see if the node has any children.
            foreach (XmlNode xn in inXmlNode.ChildNodes)
            {
                if (xn as XmlElement != null)
                {
                    // Any child element other than Keywords or Prerequisites is treated as a
                    // nested category.
                    if (xn.Name == "Keywords")
                        LoadKeywords(treenode, xn);
                    else if (xn.Name == "Prerequisites")
                        LoadPrereqs(treenode, xn);
                    else
                    {
                        //call this function recusively
                        AddNode(xn, treenode.Nodes);
                    }
                }
            }
        }

        private void LoadKeywords(CategoryNode node, XmlNode data)
        {
            // Replaces the list rather than appending to it. Each child's InnerText is taken,
            // whatever the child element is named.
            node.Keywords = new List<string>();
            foreach (XmlNode keyword in data.ChildNodes)
                node.Keywords.Add(keyword.InnerText);
        }

        private void LoadPrereqs(CategoryNode node, XmlNode data)
        {
            node.Prerequisites = new List<string>();
            foreach (XmlNode keyword in data.ChildNodes)
                node.Prerequisites.Add(keyword.InnerText);
        }

        /// <summary>
        /// Only rebuilds the document in memory; nothing here writes it to disk.
        /// </summary>
        public void SaveCategory(TreeNodeCollection Nodes)
        {

            // Created before RemoveAll, because an element that is not yet attached is unaffected
            // by clearing the document. RemoveAll also drops any XML declaration, leaving just
            // this root.
            XmlElement xml_root = this.CreateElement("Categories");

            //remove all child nodes
            this.RemoveAll();
            this.AppendChild(xml_root);

            SaveNodes(xml_root, Nodes);
        }

        private void SaveNodes(XmlElement parent, TreeNodeCollection nodes)
        {
            // The foreach casts every tree node to CategoryNode, so a plain TreeNode in the
            // collection throws.
            foreach (CategoryNode catnode in nodes)
            {
                XmlElement xml_node = this.CreateElement("Category");
                XmlAttribute xa = this.CreateAttribute("ID");
                xa.Value = catnode.Tag.ToString();
                xml_node.Attributes.Append(xa);
                parent.AppendChild(xml_node);

                // The name is written as the first child, which AddNode and the GUID indexer
                // depend on when reading.
                XmlCDataSection xcds = this.CreateCDataSection(catnode.Text);
                xml_node.AppendChild(xcds);

                //save keywords
                if (catnode.Keywords.Count > 0)
                {
                    XmlElement xcKeywords = CreateElement("Keywords");
                    foreach (string keyword in catnode.Keywords)
                    {
                        XmlElement xcKeyword = CreateElement("Keyword");
                        xcKeyword.InnerText = keyword;
                        xcKeywords.AppendChild(xcKeyword);
                    }
                    xml_node.AppendChild(xcKeywords);
                }

                //Save prereqs
                if (catnode.Prerequisites.Count > 0)
                {
                    XmlElement xcPrereqs = CreateElement("Prerequisites");
                    foreach (string prereq in catnode.Prerequisites)
                    {
                        XmlElement xcPrereq = CreateElement("Prereq");
                        xcPrereq.InnerText = prereq;
                        xcPrereqs.AppendChild(xcPrereq);
                    }
                    xml_node.AppendChild(xcPrereqs);
                }

                // Child categories come after Keywords and Prerequisites, matching how AddNode
                // tells them apart.
                if (catnode.Nodes.Count > 0)
                    SaveNodes(xml_node, catnode.Nodes);
            }
        }

        /// <summary>
        /// If the path is missing, a name with _Objectives_ replaced by _Categories_ is tried next.
        /// After that comes the same file name inside CategoriesFolder.
        /// </summary>
        public override void Load(string filename)
        {
            if (!File.Exists(filename))
            {
                //see if there is an equivelent that is located in our category folder
                string objFileName = filename.Replace("_Objectives_", "_Categories_");
                if (!File.Exists(objFileName))
                {
                    //we know the newly named file should exist
                    filename = Path.Combine(CategoriesFolder, Path.GetFileName(filename));
                }
                else
                    filename = objFileName;
            }
            // Set before loading and cleared on a missing file or a parse error, so Loaded
            // reflects only the latest attempt.
            loaded = true;
            if (File.Exists(filename))
            {
                try
                {
                    base.Load(filename);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.ToString());
                    loaded = false;
                }
            }
            else
            {
                loaded = false;
            }
            // Records the resolved path even when loading failed.
            Filename = filename;
        }

        /// <summary>
        /// Gives null when Filename has never been set.
        /// </summary>
        public override string ToString()
        {
            return Path.GetFileNameWithoutExtension(Filename);
        }

    }
}
