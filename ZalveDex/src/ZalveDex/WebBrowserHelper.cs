using System;
using System.Diagnostics;
using System.IO;

namespace ZalveDex
{
    /// <summary>
    /// Helpers for the content site's WebBrowser.
    /// </summary>
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Deletes the files of the browser's cache (Temporary Internet Files); files in use stay.
        /// </summary>
        public static void ClearCache()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
            // Mono has no browser cache and returns an empty path.
            if (folder.Length == 0 || !Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
    }
}
