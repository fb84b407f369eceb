using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;

using Lorvator.IO;
using Lorvator.Utility;
using Lorvator.Utility.Dialogs;
using ICSharpCode.SharpZipLib.Zip;

using Interact.Design.ScreenObjects;

namespace Interact.Design.Templates
{
    /// <summary>
    /// Static holder for the layout templates collection and for the zip export and import of
    /// layouts, media, thumbnails and categories. Both zip operations run on a BackgroundWorker
    /// while a modal progress form is open, and they report to that form through ProgressEvent.
    /// </summary>
    public class TemplateManager
    {
        /// <summary>
        /// Created anew by InitializeBackgroundWorker for each run and set back to null by
        /// DeinitializeBackgroundWorker, so it is only non-null while RunWorker is executing.
        /// </summary>
        static BackgroundWorker m_backgroundWorker = null;

        /// <summary>
        /// Once true, the overwrite question is not asked again for the rest of an import, and the
        /// stored answer in ar_overwritetemplates applies to every later duplicate. ImportTemplates
        /// resets it at the start and sets it straight away for an upgrade.
        /// </summary>
        static bool bGotResponseOverwriteTemplates = false;
        static bool bIsUpgrade = false;
        static ASK_RESPONSE ar_overwritetemplates = ASK_RESPONSE.NO_RESPONSE;

        /// <summary>
        /// Set by export when a media file cannot be added, and by import when referenced media
        /// cannot be found. It is reset at the start of each, and when set, the user is shown the
        /// trace log path at the end.
        /// </summary>
        private static bool missingImages = false;

        /// <summary>
        /// Kept in a field because the worker is started from the form's Shown handler, which
        /// passes it to RunWorkerAsync, where DoWork receives it as e.Argument.
        /// </summary>
        static string m_archivePath;
        static TemplateCollection m_templates;

        /// <summary>
        /// Only assigned inside RunWorker's using block, and reset to null once the form is
        /// disposed.
        /// </summary>
        static ProgressForm m_progress;
        enum WorkerFunction
        {
            Export,
            Import
        }
        /// <summary>
        /// Written on the UI thread in RunWorker before the worker starts, and read on the worker
        /// thread in backgroundWorker_DoWork to choose between export and import.
        /// </summary>
        static WorkerFunction m_workerFunction;

        public static TemplateCollection Templates
        {
            get
            {
                // Lazy creation: the first access builds and populates the collection, and later
                // accesses return the same instance until Reload refills it.
                if (m_templates == null)
                {
                    m_templates = new TemplateCollection();
                    m_templates.Populate();
                }
                return m_templates;
            }
        }

        /// <summary>
        /// Each template is disposed before the collection is cleared, so its resources are
        /// released. The same collection instance is then repopulated, so callers already holding
        /// Templates see the new contents.
        /// </summary>
        public static void Reload()
        {
            if (m_templates == null)
                m_templates = new TemplateCollection();
            else
            {
                foreach (Template t in m_templates)
                    t.Dispose();
                m_templates.Clear();
            }
            m_templates.Populate();
        }

        /// <summary>Exports every layout, with its thumbnails, media and the categories, to a .qwt package.</summary>
        public static void PackageTemplates(string archivePath)
        {
            RunWorker(WorkerFunction.Export, archivePath);
        }

        /// <summary>
        /// Imports the layouts of a .qwt package into the layout folder and reloads Templates; on
        /// an upgrade the user is not asked about layouts already there.
        /// </summary>
        public static void ImportTemplates(string archivePath, bool isUpgrade)
        {
            // The flag only needs to hold for the duration of RunWorker, which blocks in
            // ShowDialog until the worker has finished. It is cleared afterwards so a later import
            // asks again.
            bIsUpgrade = isUpgrade;
            RunWorker(WorkerFunction.Import, archivePath);
            bIsUpgrade = false;
        }

        /// <summary>Runs the zip worker while the progress form shows; the form closes on Complete.</summary>
        static void RunWorker(WorkerFunction function, string archivePath)
        {
            // These fields must be set before the form is shown, because the Shown handler starts
            // the worker, and the worker reads both of them.
            m_workerFunction = function;
            m_archivePath = archivePath;
            InitializeBackgroundWorker();
            // ProgressEvent is subscribed before ShowDialog so the form receives the MinMax, Text
            // and Step events. It is unsubscribed after the dialog closes, so a later run does not
            // notify a disposed form.
            using (m_progress = new ProgressForm())
            {
                ProgressEvent += m_progress.OnProgressEvent;
                // Starting the worker from Shown, rather than before ShowDialog, means no progress
                // event is raised until the form is on screen.
                m_progress.Shown += new EventHandler(m_progress_Shown);
                m_progress.ShowDialog();
                ProgressEvent -= m_progress.OnProgressEvent;
            }
            m_progress = null;
            DeinitializeBackgroundWorker();
        }

        /// <summary>
        /// Runs once per dialog. The archive path travels to DoWork as the worker argument.
        /// </summary>
        static void m_progress_Shown(object sender, EventArgs e)
        {
            m_backgroundWorker.RunWorkerAsync(m_archivePath);
        }

        static void InitializeBackgroundWorker()
        {
            m_backgroundWorker = new BackgroundWorker();
            // Progress does not go through ReportProgress. backgroundWorker_ProgressChanged is
            // empty, and all progress is sent through OnProgressEvent instead.
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
        }

        static void DeinitializeBackgroundWorker()
        {
            // Removing newly created delegates works because delegates compare equal by method and
            // target, and these are static methods.
            m_backgroundWorker.DoWork -= new DoWorkEventHandler(backgroundWorker_DoWork);
            m_backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            m_backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            m_backgroundWorker = null;
        }

        static void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }



        /// <summary>
        /// Runs on the thread that created the worker, after DoWork ends or throws. Any exception
        /// is shown first, and Complete is still raised afterwards, so the form closes even when
        /// the work failed.
        /// </summary>
        static void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.ToString());

            OnProgressEvent(new ProgressEventArgs() { Type = ProgressEventType.Complete });
        }

        static void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // For export the result is DoPackageTemplates' return value. Import always sets true.
            // RunWorkerCompleted does not read e.Result.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (m_workerFunction == WorkerFunction.Export)
                e.Result = DoPackageTemplates(worker, e);
            else
            {
                DoImportTemplates(worker, e);
                e.Result = true;
            }

        }

        /// <summary>
        /// Categories.xml is written first, then every template. Both dictionaries live for the
        /// whole export, so a layout file or media file shared by several templates is zipped only
        /// once.
        /// </summary>
        private static void ExportAllTemplates(ZipOutputStream zos, Dictionary<string, bool> templateDict, Dictionary<string, bool> mediaDict)
        {
            ExportCategories(zos);
            foreach (Template t in Templates)
                ExportTemplate(t, mediaDict, templateDict, zos );
        }
        private static void ExportCategories(ZipOutputStream zos)
        {
            // Written at the archive root under its plain name. MergeCategories looks up that name
            // on import.
            string fileName = Path.Combine(Lorvator.IO.IO.TemplateFolder, "Categories.xml");
            string folderName = string.Empty;
            SharpZipLibHelper.AddSingleFileToZip(zos, fileName, folderName, "Categories.xml");
        }

        

        /// <summary>
        /// Cancellation is checked only once, before any work starts. The MinMax event sets the bar
        /// range to the template count, and each ExportTemplate adds one Step. For example, 12
        /// templates give a 0..12 range with one step per template.
        /// </summary>
        private static bool DoPackageTemplates(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            missingImages = false;

			int total = Templates.Count;
          
            ProgressEventArgs pea = new ProgressEventArgs() { Min = 0, Max = total, Value = 0, Type = ProgressEventType.MinMax };
            OnProgressEvent(pea);

            // File.Create replaces any existing file at the path. Level -1 selects the library's
            // default compression level.
            ZipOutputStream zipStream = new ZipOutputStream(File.Create((string)e.Argument));
            zipStream.SetLevel(-1);

            Dictionary<string, bool> templateDict = new Dictionary<string, bool>();
            Dictionary<string, bool> mediaDict = new Dictionary<string, bool>();
            ExportAllTemplates(zipStream, templateDict, mediaDict);
           
            // Finish writes the zip central directory. Without it the archive cannot be read back
            // by ZipFile on import.
            zipStream.Finish();
            zipStream.Close();
            zipStream.Dispose();
            
            if (missingImages == true)
            {
                // The log path is taken from the first trace listener, the same log the media
                // errors were written to with Trace.WriteLine.
                MessageBox.Show("There were missing media. Please see the log file: " + ((DefaultTraceListener)Trace.Listeners[0]).LogFileName);
            }
            return true;
        }

        private static void ExportTemplate(Template template, Dictionary<string, bool> mediaDict, Dictionary<string, bool> templateDict, ZipOutputStream zos)
        {
            // The Text event shows the template name on the progress form. The same args object is
            // reused below for the Step event, keeping that text.
            ProgressEventArgs pea = new ProgressEventArgs();
            pea.Text = template.Name;
            pea.Type = ProgressEventType.Text;
            OnProgressEvent(pea);
            

            //Export tags
            ExportExternalFiles(template, mediaDict, zos);

            // The layout is read from the template folder by file name only, and stored under
            // Templates in the archive. templateDict is keyed by that file name, so a second
            // template with the same file name adds neither its layout nor its thumbnails, but its
            // media is still exported and its Step still sent.
            string folder = "Templates";
            string filename = Path.GetFileName(template.FilePath);
            string path = Path.Combine(Lorvator.IO.IO.TemplateFolder, filename);
            if (!templateDict.ContainsKey(filename))
            {
                SharpZipLibHelper.AddSingleFileToZip(zos, path, folder, filename);
                templateDict.Add(filename, true);

                AddTemplateThumbsToZip(zos, template);
            }
            pea.Type = ProgressEventType.Step;
            OnProgressEvent(pea);
        }

        /// <summary>
        /// The main thumbnail is always attempted. The background capture is added only when it has
        /// a bitmap.
        /// </summary>
        private static void AddTemplateThumbsToZip(ZipOutputStream zos, Template template)
        {
            AddTemplateThumbsToZip(zos, template.Slide.Thumbnail);
            if (template.Slide.BackgroundCaptureBitmap != null)
                AddTemplateThumbsToZip(zos, template.Slide.BackgroundCapture);
        }

        /// <summary>
        /// The bitmap is encoded as JPEG in memory and stored under Templates/Thumbnails as its
        /// Guid plus ".jpg". ExtractTemplateThumb finds it on import by that same name.
        /// </summary>
        private static void AddTemplateThumbsToZip(ZipOutputStream zos, SlideThumbnail slideThumbnail)
        {
            if (slideThumbnail != null && slideThumbnail.Bitmap != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    slideThumbnail.Bitmap.Save(stream, ImageFormat.Jpeg);
                    SharpZipLibHelper.AddSingleFileToZip(zos, stream.GetBuffer(), Path.Combine("Templates", "Thumbnails"), slideThumbnail.Guid.ToString() + ".jpg");
                }
            }
        }

        /// <summary>
        /// Each screen object fills a fresh dictionary with its media entries. Entries without a
        /// FriendlyName are skipped. mediaDict is keyed by FullName across the whole export, so
        /// each file is zipped once. A file that fails is not added to it, so it is retried and
        /// logged again for every template that references it.
        /// </summary>
        private static void ExportExternalFiles(Template template, Dictionary<string, bool> mediaDict, ZipOutputStream zos)
        {
            foreach (ScreenObject so in template.Slide.ScreenObjects)
            {
                string folder = "Media";

                Dictionary<string,MediaEntry> dictMediaFilePath = new Dictionary<string,MediaEntry>();
                so.GetMediaItems(dictMediaFilePath, template.ID);
                foreach (MediaEntry mentry in dictMediaFilePath.Values)
                {
                    if (mentry.FriendlyName != null && !mediaDict.ContainsKey(mentry.FullName))
                    {
                        // The source path on disk comes from the media manager, while the name
                        // inside the archive is FullName under Media. Import extracts it through
                        // the media manager by the same FullName.
                        string path = MediaManager.SharedInstance.MediaPathForFileName(mentry.FullName);
                        if (SharpZipLibHelper.AddSingleFileToZip(zos, path, folder, mentry.FullName))
                        {
                            mediaDict.Add(mentry.FullName, true);
                        }
                        else
                        {
                            missingImages = true;
                            System.Diagnostics.Trace.WriteLine("Export - Error adding media to archive for template " + template.Name + ", name: " + mentry.FullName + ", friendly name: " + mentry.FriendlyName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing archive returns without any progress event. RunWorkerCompleted still raises
        /// Complete, so the form closes either way. No Step events are sent during import. Only
        /// MinMax and then JOB_INTERMEDIATE are sent.
        /// </summary>
        private static void DoImportTemplates(BackgroundWorker worker, DoWorkEventArgs wea)
        {
            if (worker.CancellationPending)
            {
                wea.Cancel = true;
                return;
            }

            string path = (string)wea.Argument;
            if (!File.Exists(path))
                return;

            ZipFile zf = new ZipFile(path);

            // The count matches ".lyt" regardless of case, and sets the maximum of the progress
            // range.
            int total = CountZipTemplates(zf);
            ProgressEventArgs pea = new ProgressEventArgs();
            pea.Min = 0;
            pea.Max = total;
            pea.Value = 0;
            pea.Text = "Importing Templates...";
            pea.Type = ProgressEventType.MinMax;

            OnProgressEvent(pea);
            
            pea.Type = ProgressEventType.JOB_INTERMEDIATE;
            OnProgressEvent(pea);

            Dictionary<string, bool> mediaEntries = new Dictionary<string, bool>();
            ImportTemplates(zf, mediaEntries);
            
            // The archive stays open through ImportTemplates, which also merges categories from
            // it, and is closed only afterwards.
            zf.Close();

            pea.Min = 0;
            pea.Max = total;
            pea.Value = 0;
            pea.Type = ProgressEventType.Complete;
            OnProgressEvent(pea);
        }

        /// <summary>
        /// For each layout entry: extract it to the temp folder, load it, and look up an existing
        /// template with the same ID. Then either skip it or replace the old one, copy the layout
        /// into the template folder, extract its media and thumbnails, and delete the temp copy.
        /// After the loop, media references are saved, categories merged and Templates reloaded.
        /// Called from DoImportTemplates, this runs on the worker thread.
        /// </summary>
        public static void ImportTemplates(ZipFile zf, Dictionary<string, bool> mediaEntries)
        {
            missingImages = false;
            // Entries are visited in archive order. The first duplicate found triggers the only
            // question, unless this is an upgrade.
            IEnumerator iter = zf.GetEnumerator();
            bGotResponseOverwriteTemplates = false;

            if (bIsUpgrade == true)
            {
                bGotResponseOverwriteTemplates = true;
            }

            while (iter.MoveNext())
            {
                ZipEntry entry = (ZipEntry)iter.Current;
                // This test is case-sensitive and matches only a lowercase ".lyt" suffix.
                if (entry.Name.EndsWith(".lyt"))
                {
                    // Path.GetFileName drops the Templates folder of the entry name, so the temp
                    // copy sits directly in the temp folder.
                    string tempLytPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(entry.Name));
                    SharpZipLibHelper.ExtractFile(zf, entry, tempLytPath);
                    Template template = new Template();
                    // A layout that does not load is skipped, as the layout folder skips it.
                    if (!template.Load(tempLytPath))
                    {
                        template.Dispose();
                        IO.DeleteFile(tempLytPath);
                        continue;
                    }
                    // From here on, the copy into the template folder and the final delete use the
                    // path the loaded template reports.
                    tempLytPath = template.FilePath;

                    // The Guid indexer returns the position of a template with that ID, or -1 when
                    // none exists.
                    int index = TemplateManager.Templates[new Guid(template.ID)];
                    if (index != -1)
                    {
                        // Any exception while asking or while removing the old template is only
                        // traced. The loop then goes on to copy the incoming layout.
                        try
                        {
                            Template oldTemplate = TemplateManager.Templates[index];

                            if (oldTemplate != null)
                            {
                                if (!bGotResponseOverwriteTemplates)
                                {
                                    string msg1 = string.Format("The template {0} already exists. Do you want to Overwrite or Skip it?", oldTemplate.Name);
                                    ar_overwritetemplates = Lorvator.Utility.Dialogs.SimpleDialogs.PostAsk("Overwrite", "Skip", null, msg1);
                                    bGotResponseOverwriteTemplates = true;
                                }

                                // Any answer other than Overwrite (RESP_DEFAULT) or NO_RESPONSE
                                // skips the incoming template, disposing it and deleting its
                                // temporary copy before moving on.
                                if (ar_overwritetemplates != ASK_RESPONSE.NO_RESPONSE && ar_overwritetemplates != ASK_RESPONSE.RESP_DEFAULT)
                                {
                                    template.Dispose();
                                    IO.DeleteFile(tempLytPath);
                                    continue;
                                }

                                // The old template's media references are removed before its file
                                // is deleted. The references that ExtractTemplateMedia then adds
                                // for this ID are therefore not stacked on the old ones.
                                MediaManager.SharedInstance.RemoveAllReferencesOfActivityID(oldTemplate.ID);
                                IO.DeleteFile(oldTemplate.FilePath);
                            }
                        }
                        catch (Exception e) { Trace.WriteLine("ImportTemplates: " + e.ToString()); }
                    }

                    // The layout is copied into the template folder before its media and
                    // thumbnails are extracted.
                    string templatePath = Path.Combine(IO.TemplateFolder, Path.GetFileName(template.FilePath));
                    IO.CopyFile(tempLytPath, templatePath);
                    ExtractTemplateMedia(zf, template, mediaEntries);
                    ExtractTemplateThumb(zf, template);

                    template.Dispose();
                    IO.DeleteFile(tempLytPath);
                }
            }

		    // if ExtractTemplateMedia happens before Reload then then they are lost
            MediaManager.SharedInstance.Save();
            // Categories are merged before Reload, and Reload rebuilds Templates from the template
            // folder so the newly copied layouts appear.
            MergeCategories(zf);
            Reload();

            if (missingImages == true)
            {
                MessageBox.Show("There were missing media. Please see the log file: " + ((DefaultTraceListener)Trace.Listeners[0]).LogFileName);
			}
        }

        /// <summary>
        /// The main thumbnail is extracted if present. The background capture is looked up in the
        /// archive first and extracted only when its entry exists.
        /// </summary>
        private static void ExtractTemplateThumb(ZipFile zf, Template template)
        {
            ExtractTemplateThumb(zf, template.Slide.Thumbnail);
            string fileName = template.Slide.BackgroundCapture.Guid.ToString() + ".jpg";
            ZipEntry entry = SharpZipLibHelper.FindZipEntry(zf, fileName, true);
            if (entry != null)
            {
                ExtractTemplateThumb(zf, template.Slide.BackgroundCapture);
            }
        }

        /// <summary>
        /// The name Guid plus ".jpg" matches what AddTemplateThumbsToZip wrote. A thumbnail that is
        /// not in the archive is skipped without a message.
        /// </summary>
        private static void ExtractTemplateThumb(ZipFile zf, SlideThumbnail thumb)
        {
            string fileName = thumb.Guid.ToString() + ".jpg";
            ZipEntry entry = SharpZipLibHelper.FindZipEntry(zf, fileName, true);
            if (entry != null)
            {
                string path = Path.Combine(IO.TemplateThumbsFolder, fileName);
                SharpZipLibHelper.ExtractFile(zf, entry, path);
            }
        }

        /// <summary>
        /// Collects the slide's media, extracts any file not already in the media folder, and
        /// registers one reference entry per file name for this template. mediaEntries is shared
        /// across all templates of one import and is passed to the media manager's extraction.
        /// </summary>
        private static void ExtractTemplateMedia(ZipFile zf, Template template, Dictionary<string, bool> mediaEntries)
        {
            Dictionary<string,MediaEntry> newMediaFilePaths = new Dictionary<string,MediaEntry>();
            Dictionary<string,MediaEntry> mediafilepaths = new Dictionary<string,MediaEntry>();

            template.Slide.GetMediaItems(mediafilepaths, template.ID);

		    // The preview image gets loaded when we do GetMediaItems so we need to unload the object
		    template.Slide.UnloadObjects();

            // Items lacking either name are skipped entirely, so they are neither counted as
            // missing nor registered.
            foreach (MediaEntry mediaMetaData in mediafilepaths.Values)
            {
                if (mediaMetaData.FriendlyName != null && mediaMetaData.FullName != null)
                {
                    string dstMediaPath = MediaManager.SharedInstance.MediaPathForFileName(mediaMetaData.FullName);
                    bool bExists = true;
                    if (!File.Exists(dstMediaPath))
                    {
                        // Only files not already on disk are extracted. bExists stays true for
                        // files present locally, even if the archive does not hold them.
                        bExists = MediaManager.SharedInstance.ExtractMediaEntry(mediaEntries, zf, mediaMetaData.FullName);
                    }

                    if (bExists)
                    {
                        string fileName = Path.GetFileName(mediaMetaData.FullName);
                        MediaEntry tempEntry = null;
                        newMediaFilePaths.TryGetValue(fileName,out tempEntry);
                        // One entry per file name, with Md5 taken from the name without its
                        // extension. For example, "abc.png" gives Md5 "abc", Extension ".png" and
                        // FriendlyName "abc.png". Further items with the same file name add their
                        // references to this same entry.
                        if (tempEntry == null)
                        {
                            tempEntry = new MediaEntry();
                            tempEntry.Md5 = Path.GetFileNameWithoutExtension(fileName);
                            tempEntry.Extension = Path.GetExtension(fileName);
                            tempEntry.FriendlyName = fileName;
                            newMediaFilePaths[fileName] = tempEntry;
                           
                        }

                        //get the usecount of the first activity reference
                        int numUsages = 1;
                        // The count comes from the first pair the ActivityReferences enumerator
                        // yields, and defaults to 1 when there are none. For example, a first
                        // reference with count 3 adds (template.ID, 3).
                        if ((mediaMetaData.ActivityReferences.Count) > 0)
                        {
                            System.Collections.Generic.Dictionary<System.Guid, int>.Enumerator e = mediaMetaData.ActivityReferences.GetEnumerator();
                            e.MoveNext();
                            numUsages = e.Current.Value;
                        }
                        tempEntry.AddActivityReference(template.ID, numUsages);
                    }
                    else
                    {
                        missingImages = true;
                        System.Diagnostics.Trace.WriteLine("Referenced media missing for template " + template.Name + ", name: " + Path.GetFileName(mediaMetaData.FullName) + ", friendly name: " + mediaMetaData.FriendlyName);
                    }

                }
            }

            // Registers all entries collected for this template. They are written to disk by the
            // MediaManager.Save call after the import loop.
            MediaManager.SharedInstance.AddMediaReferencesWithFileNamesWithCounts(newMediaFilePaths, template.ID);
        }
        
        
        /// <summary>
        /// Returns false when the archive has no Categories.xml, the temp path cannot be read, or
        /// extraction fails. Otherwise it returns true even if Merge or Save threw, since that
        /// exception is only traced.
        /// </summary>
        private static bool MergeCategories(ZipFile zf)
        {
            ZipEntry zipEntry = SharpZipLibHelper.FindZipEntry(zf, "Categories.xml", true);
            if (zipEntry == null)
                return false;

            string path = string.Empty;
            try { path = Path.GetTempPath(); }
            catch (Exception e) 
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
                return false;
            }

            path = Path.Combine(path, "Categories.xml");
            if (!SharpZipLibHelper.ExtractFile(zf, zipEntry, path))
                return false;

            try
            {
                LayoutCategoryCollection.SharedInstance.Merge(path);
                LayoutCategoryCollection.SharedInstance.Save();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
            finally
            {
                // Runs whether or not the merge succeeded, so the extracted temp copy is always
                // removed once extraction has worked.
                IO.DeleteFile(path);
            }
            return true;
        }



        /// <summary>
        /// Subtypes other than the two listed get the full list. Answer choices get only the
        /// ordered styles, without "None" or "Round bullet". The strings match BulletTypeToName's
        /// labels, so BulletNameToType can map a chosen item back.
        /// </summary>
        public static object[] ValidBulletsForTextSubType(TextSubType type)
        {
            object[] results = scFull;
            switch (type)
            {
                case TextSubType.InfoBullets:
                    results = scFull;
                    break;
                case TextSubType.AnswerChoices:
                    results = scLettersAndNumbers;
                    break;
            }
            return results;
        }
        /// <summary>
        /// Callers receive these array instances themselves, so a change to a returned array
        /// changes every later result.
        /// </summary>
        private static object[] scFull = new object[] { "None", "Round bullet", "Decimal number", "Uppercase Alphabetic", "Lowercase Alphabetic", "Uppercase Roman", "Lowercase Roman" };
        private static object[] scLettersAndNumbers = new object[] { "Decimal number", "Uppercase Alphabetic", "Lowercase Alphabetic", "Uppercase Roman", "Lowercase Roman" };
       
        /// <summary>
        /// Walks every archive entry once and counts names ending in ".lyt", ignoring case.
        /// </summary>
        private static int CountZipTemplates(ZipFile zf)
        {
            IEnumerator iter = zf.GetEnumerator();
            int count = 0;
            while (iter.MoveNext())
            {
                ZipEntry entry = (ZipEntry)iter.Current;
                if (entry.Name.EndsWith(".lyt", StringComparison.OrdinalIgnoreCase))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Handlers receive a null sender. They run on the calling thread: the worker thread for
        /// MinMax, Text and Step during a run, and the UI thread for the Complete raised from
        /// RunWorkerCompleted.
        /// </summary>
        protected static void OnProgressEvent(ProgressEventArgs e)
        {
            if (ch != null)
            {
                ch(null, e);
            }
        }

        /// <summary>
        /// Backing delegate for ProgressEvent. It is written only through the lock-free accessors
        /// below.
        /// </summary>
        static ProgressEventHandler ch;
        public static event ProgressEventHandler ProgressEvent {
            // Reads the current delegate, builds the combined one, and swaps it in only if the
            // field still holds what was read. Otherwise it retries with the value CompareExchange
            // returned, so concurrent subscribers are not lost.
            add {                              
                ProgressEventHandler ProgressEvent_tmp = ch; 
                ProgressEventHandler ProgressEvent_tmp2;     
                do {                                    
                    ProgressEvent_tmp2 = ProgressEvent_tmp;    
                    ProgressEventHandler ProgressEvent_tmp3 = (ProgressEventHandler) Delegate.Combine(ProgressEvent_tmp2, value);  
                    ProgressEvent_tmp = System.Threading.Interlocked.CompareExchange(ref ch, ProgressEvent_tmp3, ProgressEvent_tmp2);  
                } while (ProgressEvent_tmp != ProgressEvent_tmp2);                                                      
            }                                  
            // Same retry loop as add, using Delegate.Remove, so a concurrent add or remove is not
            // overwritten.
            remove {                           
                ProgressEventHandler ProgressEvent_tmp = ch; 
                ProgressEventHandler ProgressEvent_tmp2;     
                do {                                    
                    ProgressEvent_tmp2 = ProgressEvent_tmp;    
                    ProgressEventHandler ProgressEvent_tmp3 = (ProgressEventHandler) Delegate.Remove(ProgressEvent_tmp2, value);  
                    ProgressEvent_tmp = System.Threading.Interlocked.CompareExchange(ref ch, ProgressEvent_tmp3, ProgressEvent_tmp2);  
                } while (ProgressEvent_tmp != ProgressEvent_tmp2);                                                      
            }                                  
        }


        #region bullet stuff

        /// <summary>
        /// Types not listed, such as Custom, fall through to "None". The labels are the same
        /// strings used in the bullet lists above and in BulletNameToType.
        /// </summary>
        public static string BulletTypeToName( BulletType m_eBulletType )
        {
            string label = "None";
            switch (m_eBulletType)
            {
                case BulletType.Hollow:
                    label = "Round bullet";            
                    break;
                case BulletType.Diamond:
                    label = "Diamond bullet";
                    break;
                case BulletType.Square:
                    label = "Square bullet";
                    break;
                case BulletType.HollowSquare:
                    label = "Hollow square bullet";
                    break;
                case BulletType.QuadDiamond:
                    label = "Four diamonds symbol";
                    break;
                case BulletType.Arrow:
                    label = "Arrow bullet";            
                    break;
                case BulletType.Check:
                    label = "Check bullet";
                    break;          
                case BulletType.Number:
                    label = "Decimal number";
                    break;
                case BulletType.AlphaUpper:
                    label = "Uppercase Alphabetic";
                    break;
                case BulletType.AlphaLower:
                    label = "Lowercase Alphabetic";
                    break;
                case BulletType.RomanUpper:
                    label = "Uppercase Roman";
                    break;
                case BulletType.RomanLower:
                    label = "Lowercase Roman";
                    break;
                
            }
            return label;
        }

        /// <summary>
        /// Matches are exact and case-sensitive. "None" and any unknown name both give Custom, and
        /// BulletTypeToName(Custom) gives "None" again. For example, "Square bullet" becomes
        /// Square, which maps back to "Square bullet". A null name throws on the first Equals call.
        /// </summary>
        public static BulletType BulletNameToType(string BulletName)
        {
            if (BulletName.Equals("Round bullet"))
            {
                return BulletType.Hollow;
            }
            else if (BulletName.Equals("Diamond bullet"))
            {
                return BulletType.Diamond;
            }
            else if (BulletName.Equals("Square bullet"))
            {
                return BulletType.Square;
            }
            else if (BulletName.Equals("Hollow square bullet"))
            {
                return BulletType.HollowSquare;
            }
            else if (BulletName.Equals("Four diamonds symbol"))
            {
                return BulletType.QuadDiamond;
            }
            else if (BulletName.Equals("Arrow bullet"))
            {
                return BulletType.Arrow;
            }
            else if (BulletName.Equals("Check bullet"))
            {
                return BulletType.Check;
            }
            else if (BulletName.Equals("Decimal number"))
            {
                return BulletType.Number;
            }
            else if (BulletName.Equals("Uppercase Alphabetic"))
            {
                return BulletType.AlphaUpper;
            }
            else if (BulletName.Equals("Lowercase Alphabetic"))
            {
                return BulletType.AlphaLower;
            }
            else if (BulletName.Equals("Uppercase Roman"))
            {
                return BulletType.RomanUpper;
            }
            else if (BulletName.Equals("Lowercase Roman"))
            {
                return BulletType.RomanLower;
            }
            else if (BulletName.Equals("None"))
            {
                return BulletType.Custom;
            }
            else 
            {
                return BulletType.Custom;
            }
        }
        #endregion
    }
}
