using System;
using System.IO;
using System.Diagnostics;
using Lorvator.Global;
using System.Xml;
using System.Threading;


namespace Lorvator.ActionPoint
{
	/// <summary>
	/// Watches LocalApplicationData\Lorvator\FileDrop for LorvatorCommandFileDrop.xml and raises
	/// FileDropEvent for each PoseQuestion command in it.
	/// </summary>
	public class FileDrop
	{
        private FileSystemWatcher watcher;
        private string watchPath;

        /// <summary>
        /// Delegate Method to handle a dropped command node
        /// </summary>
        public delegate void FileDropEventHandler(object sender, XmlNode node);
        /// <summary>
        /// Event raised when a dropped command file asks to pose a question
        /// </summary>
        public event FileDropEventHandler FileDropEvent;
        protected virtual void OnFileDropEvent(XmlNode node)
        {
            if (FileDropEvent != null)
            {
                // Handlers run on the watcher's worker thread, not the UI thread.
                FileDropEvent(this, node);
            }
        }
        public FileDrop()
        {
            // Any setup failure is only traced, and the instance then never raises events.
            try
            {
                if (watcher == null)
                {
                    // watch current default path
                    watchPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvator", "FileDrop");
                    watcher = new FileSystemWatcher();

                    if (!Directory.Exists(watchPath))
                    {
                        Directory.CreateDirectory(watchPath);
                        Thread.Sleep(500);
                    }
                    else
                    {
                        // A leftover file is removed so the next drop creates it anew and raises
                        // Created, the only event subscribed.
                        string command_file = Path.Combine(watchPath, "LorvatorCommandFileDrop.xml");
                        if (File.Exists(command_file))
                            File.Delete(command_file);
                    }

                    watcher.Path = watchPath;

                    watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
                       | NotifyFilters.LastAccess | NotifyFilters.CreationTime;

                    watcher.Filter = "LorvatorCommandFileDrop.xml";

                    // Add event handler.
                    watcher.Created += new FileSystemEventHandler(OnFileSystemEvent);

                    // Begin watching.
                    watcher.EnableRaisingEvents = true;
                }
            }
            catch (Exception)
            {
                Trace.WriteLine("SystemWatcher failed");
            }
        }

        // Define the event handlers.
        private void OnFileSystemEvent(object source, FileSystemEventArgs e)
        {

            // Gives the writer a moment to finish before the file is read.
            Thread.Sleep(100);
            // check if Event Type is either Created or Changed
            if (e.ChangeType == WatcherChangeTypes.Created ||
                    e.ChangeType == WatcherChangeTypes.Changed)
            {
                // Command file present in the path
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                try
                {
                    // load the command file
                    if (File.Exists(e.FullPath))
                    {
                        doc.Load(e.FullPath);
                        Thread.Sleep(10);
                        // Deleting after the load frees the name so the same file can be dropped
                        // again.
                        File.Delete(e.FullPath);
                    }
                }
                catch
                {
                    // An unreadable or malformed file is dropped without raising anything.
                    try
                    {
                        File.Delete(e.FullPath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                    return;
                }


                // check if the command file is the new command format for multiple choice
                XmlNode command = doc.SelectSingleNode("./LorvatorCommand");
                // The root is either one LorvatorCommand or a LorvatorCommands element holding
                // several, handled in document order; an empty document matches neither and does
                // nothing.
                if (command != null)
                    ParseCommandFile(command);
                else                    
                {
                    XmlNodeList commands = doc.SelectNodes("./LorvatorCommands/LorvatorCommand");
                    foreach (XmlNode child in commands)
                        ParseCommandFile(child);
                }                
            }
        }


        private void ParseCommandFile(XmlNode node)
        {
            try
            {
                // A missing Command attribute throws and is traced; values other than PoseQuestion
                // are ignored.
                switch (node.Attributes["Command"].Value)
                {
                    // command to pose question
                    case "PoseQuestion":
                        OnFileDropEvent(node);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return;
            }
        }



      }
	}
