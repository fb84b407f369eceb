/*
 * Keeps loaded templates in a list sorted by case-insensitive name, filled from the .lyt files in
 * the template folder. Populate imports the packaged template set when that folder holds no
 * templates; otherwise it loads each file and then compares Version.txt numbers to decide whether
 * to re-import as an upgrade. A static flag, set while an import runs, makes any Populate call
 * during that time skip both the import and the version check. Three indexers return a position by
 * slide, name or ID, and AddUpdateLayout replaces by ID and reinserts in name order.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using Lorvator.IO;

namespace Interact.Design.Templates
{
    public class TemplateCollection : List<Template>, IDisposable
    {
        private bool m_disposed = false;
        /// <summary>
        /// Static, so every collection instance sees the same flag.
        /// </summary>
        private static bool importing;   // A value of 'true' indicates that importing of a template package is in progress.

        #region "Public Interfaces"

        /// <summary>
        /// SuppressFinalize stops the finalizer from running later, since the templates have
        /// already been disposed here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Populate()
        {
            string folder = IO.TemplateFolder;

            string[] templates = Directory.GetFiles(folder, "*.lyt");

            // In this branch nothing is loaded, so this call returns with the collection still
            // empty even after the import.
            if(!TemplateCollection.importing && templates.Length == 0)
            {
                TemplateCollection.ImportTemplates();
            }
            else
            {
                Template template;
                foreach (string file in templates)
                {
                    template = new Template();

                    // Files whose Load returns false are skipped and never enter the list.
                    if (template.Load(file))
                    {
                        // Files arrive in directory order, so InsertTemplate is what keeps the
                        // list sorted by name.
                        this.InsertTemplate(template);
                    }
                }

                // Check for new, updated templates on Interact Publisher upgrade
                if (!TemplateCollection.importing)
                {
                    bool isUpgradeUpdate = this.CheckForNewerTemplates();
                    if(isUpgradeUpdate)
                    {
                        // Templates already loaded into this collection stay as they are; only the
                        // files on disk are refreshed.
                        TemplateCollection.ImportTemplates(/*isUpgrade*/ true);
                    }
                }
            }
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// m_disposed makes repeated calls do nothing. When called from the finalizer (disposing
        /// false), the contained templates are not touched, because they may already have been
        /// finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    foreach (Template template in this)
                        template.Dispose();
                }

                // Indicate that the object has been disposed.
                m_disposed = true;
            }
        }

        ~TemplateCollection()
        {
            this.Dispose(false);
        }

        private static void ImportTemplates()
        {
            TemplateCollection.ImportTemplates(false);
        }

        /// <summary>
        /// Setting the flag before the package import makes any Populate reached during it load
        /// files instead of importing again.
        /// </summary>
        private static void ImportTemplates(bool isUpgrade)
        {
            TemplateCollection.importing = true;
            TemplateManager.ImportTemplates(Path.Combine(Application.StartupPath, @"Templates\Templates.qwt"), isUpgrade);
            string sourceFile = Path.Combine(Application.StartupPath, @"Templates\Version.txt");
            string destFile = Path.Combine(IO.TemplateFolder, "Version.txt");
            // Copying the shipped Version.txt makes the two version numbers equal, so the next
            // CheckForNewerTemplates returns false. If the shipped file is absent, nothing is
            // copied.
            if(File.Exists(sourceFile))
            {
                IO.CopyFile(sourceFile, destFile);
            }
            TemplateCollection.importing = false;
        }

        /// <summary>
        /// A true result means an import is wanted. If both version files are missing, it returns
        /// false. If exactly one exists, or either first line fails to parse as an int, it returns
        /// true. Otherwise it compares the numbers: local "3" with shipped "4" gives true, while
        /// "4" with "4" or local "5" with shipped "4" gives false.
        /// </summary>
        private bool CheckForNewerTemplates()
        {
            string localStyleVersionFilename = Path.Combine(IO.TemplateFolder, "Version.txt");
            string sourceStyleVersionFilename = Path.Combine(Application.StartupPath, @"Templates\Version.txt");

            bool localStyleVersionExists = File.Exists(localStyleVersionFilename);
            bool sourceStyleVersionExists = File.Exists(sourceStyleVersionFilename);

            if (!localStyleVersionExists && !sourceStyleVersionExists)
                return false;

            if(!localStyleVersionExists || !sourceStyleVersionExists)
                return true;

            try
            {
                int localStyleVersion = 0;
                int sourceStyleVersion = 0;

                using (StreamReader sr = new StreamReader(localStyleVersionFilename))
                {
                    String sLine = sr.ReadLine();
                    if (!int.TryParse(sLine, out localStyleVersion))
                    {
                        Trace.WriteLine("Invalid style version file: " + localStyleVersionFilename);
                        return true;
                    }
                }

                using (StreamReader sr = new StreamReader(sourceStyleVersionFilename))
                {
                    String sLine = sr.ReadLine();
                    if (!int.TryParse(sLine, out sourceStyleVersion))
                    {
                        Trace.WriteLine("Invalid style version file: " + sourceStyleVersionFilename);
                        return true;
                    }
                }

                return (sourceStyleVersion > localStyleVersion);
            }
            catch (System.Exception ex)
            {
                Trace.Write(ex.ToString());
                return true;
            }
        }

        #endregion

        #region "Indexers"

        /// <summary>
        /// Finds a template by the Slide object it contains
        /// </summary>
        /// <param name="slide">the slide to be found</param>
        /// <returns>Template index, -1 if the template isn't found</returns>
        public int this[Slide slide]
        {
            get
            {
                // This is a linear scan that returns the first template whose Slide is == to the
                // argument.
                for (int index = 0; index < Count; index++)
                {
                    Template template = this[index];

                    if (template.Slide == slide)
                    {
                        return index;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Finds a Template object by name
        /// </summary>
        /// <param name="sLayoutName">Template object identifier</param>
        /// <returns>Template index, -1 if the template isn't found</returns>
        public int this[String sLayoutName]
        {
            get
            {
                for (int index = 0; index < Count; index++)
                {
                    Template template = this[index];

                    // Compare Template layout template name to see if it's loaded
                    if (0 == String.Compare(sLayoutName, template.Name, true))
                    {
                        return index;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Finds a Template object by id
        /// </summary>
        /// <param name="id">Template object identifier</param>
        /// <returns>Template index, -1 if the template isn't found</returns>
        public int this[Guid id]
        {
            get
            {
                for (int index = 0; index < Count; index++)
                {
                    Template template = this[index];

                    // Compare template layout ids to see if it's loaded
                    if (0 == string.Compare(id.ToString(), template.ID, true))
                    {
                        return index;
                    }
                }

                return -1;
            }
        }

        #endregion

        #region "Modification"

        /// <summary>
        /// Adds (or Updates if it already exists) the provided template layout into the scene
        /// </summary>
        /// <param name="template">A template object to add or update</param>
        /// <returns>The slide index for navigation in the main form window</returns>
        public int AddUpdateLayout(Template template)
        {
            // new Guid throws FormatException when template.ID is not a valid GUID string.
            int index = this[new Guid(template.ID)];
            if (index != -1)
            {
                Template oldTemplate = this[index];
                RemoveAt(index);
                // Passing the same instance that is already stored re-adds it, so it must not be
                // disposed.
                if (template != oldTemplate)
                    oldTemplate.Dispose();

            }

            // The template goes back by name order, so a renamed template can land at a different
            // index than before.
            index = this.InsertTemplate(template);

            return index;
        }

        /// <summary>
        /// Assumes the list is already sorted. The new template goes before the first item whose
        /// name sorts after it, so equal names follow existing ones. For example, inserting "beta"
        /// into [Alpha, Gamma] passes Alpha, stops at Gamma and inserts at 1.
        /// </summary>
        private int InsertTemplate(Template template)
        {
            int index;
            if (Count > 0)
            {
                index = 0;

                foreach (Template itemTemplate in this)
                {
                    if (0 > String.Compare(template.Name, itemTemplate.Name, true))
                        break;
                    index++;
                }

                Insert(index, template);
            }
            else
            {
                Add(template);
                index = 0;
            }

            return index;
        }

        #endregion
    }
}
