/*
 * Finds file-format plugins by scanning the application startup folder for assemblies whose names
 * match a fixed pattern. It creates an instance of every type that implements IFileFormat and
 * sorts each one by its HasImport and HasExport flags. LoadPlugins() fills the static import and
 * export lists used by GetImportPlugin. The overload that takes menus instead builds
 * FilePluginMenuItem entries whose Click handler runs the plugin's Import or Export. The menu path
 * never touches the static lists, so a caller needing both must call both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using Interact.PluginInterface;
using System.Diagnostics;

namespace Interact.Design
{
    /// <summary>
    /// Menu entry that carries the plugin instance it runs and whether a click should export or
    /// import.
    /// </summary>
    public class FilePluginMenuItem : MenuItem
    {
        private IFileFormat pPlugin;
        private bool bExport;

        public IFileFormat Plugin
        {
            set { pPlugin = value; }
            get { return pPlugin; }
        }
        public bool ExportMode
        {
            set { bExport = value; }
            get { return bExport; }
        }
    }

    public class PluginManager
    {
        /// <summary>
        /// Shared across the application; an instance with both HasImport and HasExport sits in
        /// both lists.
        /// </summary>
        private static List<IFileFormat> importPlugins = new List<IFileFormat>();
        private static List<IFileFormat> exportPlugins = new List<IFileFormat>();

        public static List<IFileFormat> ImportPlugins
        {
            get { return importPlugins; }
        }
        public static List<IFileFormat> ExportPlugins
        {
            get { return exportPlugins; }
        }
        /// <summary>
        /// mTools is accepted but not used; only the import and export menus receive items.
        /// </summary>
        public static void LoadPlugins(MenuItem mImport, MenuItem mExport, MenuItem mTools)
        {
            LoadFilePlugins(mImport, mExport);
        }
        public static void menu_Click(object sender, EventArgs e)
        {
            // A null sender casts to null and is skipped; a sender of any other type throws
            // InvalidCastException here.
            FilePluginMenuItem item = (FilePluginMenuItem)sender;
            if(item != null)
            {
                if (item.ExportMode)
                    item.Plugin.Export();
                else
                    item.Plugin.Import();
            }
        }
        public static IFileFormat GetImportPlugin(string extension)
        {
            // Returns the first plugin in load order whose FileExtension equals the argument
            // exactly, using case-sensitive string equality. It returns null if none matches or
            // nothing has been loaded.
            foreach (IFileFormat plugin in importPlugins)
            {
                if (plugin.FileExtension == extension)
                    return plugin;
            }
            return null;
        }
        public static void LoadPlugins()
        {
            try
            {
                // Clearing first makes repeated calls replace the lists instead of appending
                // duplicate instances.
                importPlugins.Clear();
                exportPlugins.Clear();
                string[] plugins = Directory.GetFiles(Application.StartupPath, "QI*Format.dll");
                foreach (string plugin in plugins)
                {
                    Assembly asm = Assembly.LoadFrom(plugin);
                    foreach (Type type in asm.GetTypes())
                    {
                        if (type != null)
                        {
                            Type i = type.GetInterface("Interact.PluginInterface.IFileFormat", true);
                            if (i != null)
                            {
                                // Each implementing type is created through its public
                                // parameterless constructor; a type without one throws.
                                IFileFormat obj = (IFileFormat)Activator.CreateInstance(type);
                                if (obj != null)
                                {
                                    if (obj.HasExport)
                                        exportPlugins.Add(obj);
                                    if (obj.HasImport)
                                        importPlugins.Add(obj);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Any failure, such as an unloadable file or a type that cannot be created, ends
                // loading at that point and is only traced. Plugins added before the failure stay
                // in the lists.
                Trace.WriteLine(x.ToString());
            }
        }

        private static void LoadFilePlugins(MenuItem mImport, MenuItem mExport)
        {
            // Unlike the parameterless overload, nothing is caught here, so a failing assembly or
            // constructor propagates to the caller.
            string[] plugins = Directory.GetFiles(Application.StartupPath, "QI*Format.dll");
            foreach (string plugin in plugins)
            {
                Assembly asm = Assembly.LoadFrom(plugin);
                foreach (Type type in asm.GetTypes())
                {
                    if (type != null)
                    {
                        Type i = type.GetInterface("Interact.PluginInterface.IFileFormat", true);
                        if (i != null)
                        {
                            IFileFormat obj = (IFileFormat)Activator.CreateInstance(type);
                            if (obj != null && obj.HasExport)
                            {

                                FilePluginMenuItem item = new FilePluginMenuItem();
                                item.Plugin = obj;
                                item.ExportMode = true;
                                // The menu text comes from the plugin's own ToString.
                                item.Text = obj.ToString();
                                item.Click += new EventHandler(menu_Click);
                                mExport.MenuItems.Add(item);
                            }
                            // Checked independently of the export branch, so one instance can get
                            // both an export and an import item sharing the same object.
                            if (obj != null && obj.HasImport)
                            {

                                FilePluginMenuItem item = new FilePluginMenuItem();
                                item.Plugin = obj;
                                item.ExportMode = false;
                                item.Click += new EventHandler(menu_Click);
                                item.Text = obj.ToString();
                                mImport.MenuItems.Add(item);

                            }
                        }
                    }
                }
            }
        }
    }
}
