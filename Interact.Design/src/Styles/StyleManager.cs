using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Interact.Design.Styles
{
    /// <summary>
    /// The styles of IO.StylesFolder: the list with the selected style, delete, and .qsp package
    /// export and import. "Default" always stands first (it is made when missing); the others
    /// follow by name.
    /// </summary>
    public static class StyleManager
    {
        private static SlideStyleCollection styles;

        public static SlideStyleCollection Styles
        {
            get
            {
                if (styles == null)
                    Reload();
                return styles;
            }
        }

        public static void Reload()
        {
            styles = new SlideStyleCollection();
            foreach (string path in Directory.GetFiles(Lorvator.IO.IO.StylesFolder, "*.sty"))
            {
                try
                {
                    styles.AddStyle(SlideStyle.ReadSlideStyle(path));
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("StyleManager: " + path + ": " + e.ToString());
                }
            }
            if (styles.Count == 0 || styles[0].Name != "Default")
            {
                SlideStyle style = new SlideStyle("Default");
                style.Save();
                styles.AddStyle(style);
            }
            styles.SelectedIndex = 0;
        }

        /// <summary>Removes the style and its file; the selection stays at the same place or the last style.</summary>
        public static void DeleteStyle(SlideStyle style)
        {
            Styles.Remove(style);
            Lorvator.IO.IO.DeleteFile(style.FullPath);
        }

        /// <summary>Writes every style and the style categories to a .qsp package.</summary>
        public static void PackageStyles(string archivePath)
        {
            using (ZipOutputStream zos = new ZipOutputStream(File.Create(archivePath)))
            {
                for (int i = 0; i < Styles.Count; i++)
                    SharpZipLibHelper.AddSingleFileToZip(zos, Styles[i].FullPath, "Styles", Path.GetFileName(Styles[i].FullPath));
                SharpZipLibHelper.AddSingleFileToZip(zos, Path.Combine(Lorvator.IO.IO.StylesFolder, "Categories.xml"), string.Empty, "Categories.xml");
                zos.Finish();
            }
        }

        /// <summary>
        /// Copies the styles of a .qsp package into the styles folder (a style already there is
        /// replaced), merges the categories and reloads the list.
        /// </summary>
        public static void ImportStyles(string archivePath, bool isUpgrade)
        {
            using (ZipFile zf = new ZipFile(archivePath))
            {
                foreach (ZipEntry entry in zf)
                {
                    if (entry.IsFile && entry.Name.EndsWith(".sty", StringComparison.OrdinalIgnoreCase))
                        SharpZipLibHelper.ExtractFile(zf, entry, Path.Combine(Lorvator.IO.IO.StylesFolder, Path.GetFileName(entry.Name)));
                }
                ZipEntry categories = SharpZipLibHelper.FindZipEntry(zf, "Categories.xml", true);
                string temp = Path.Combine(Path.GetTempPath(), "Categories.xml");
                if (categories != null && SharpZipLibHelper.ExtractFile(zf, categories, temp))
                {
                    Interact.Design.StyleCategoryCollection.SharedInstance.Merge(temp);
                    Interact.Design.StyleCategoryCollection.SharedInstance.Save();
                    Lorvator.IO.IO.DeleteFile(temp);
                }
            }
            Reload();
        }
    }

    /// <summary>The styles in order, with the selected one.</summary>
    public class SlideStyleCollection
    {
        private List<SlideStyle> styles = new List<SlideStyle>();
        private int selectedIndex = -1;

        public int Count
        {
            get { return styles.Count; }
        }

        public SlideStyle this[int index]
        {
            get { return styles[index]; }
        }

        /// <summary>The style with the ID, or null.</summary>
        public SlideStyle this[Guid id]
        {
            get { return styles.Find(delegate(SlideStyle s) { return s.ID == id; }); }
        }

        /// <summary>-1 when there is no style.</summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value < styles.Count ? value : styles.Count - 1; }
        }

        public SlideStyle SelectedItem
        {
            get { return selectedIndex < 0 ? null : styles[selectedIndex]; }
        }

        /// <summary>Inserts by name ("Default" first) and returns the index the style took.</summary>
        public int AddStyle(SlideStyle style)
        {
            int index = 0;
            if (style.Name != "Default")
                while (index < styles.Count && (styles[index].Name == "Default" || string.Compare(styles[index].Name, style.Name, StringComparison.CurrentCultureIgnoreCase) <= 0))
                    index++;
            styles.Insert(index, style);
            if (selectedIndex >= index)
                selectedIndex++;
            return index;
        }

        public void Remove(SlideStyle style)
        {
            styles.Remove(style);
            SelectedIndex = selectedIndex;
        }
    }
}
