/*
 * Connects a Flash front end to a remote Lorvator service and the PelleTo web API. The constructor
 * opens the service client and creates a UI invoker control. DoPresentationSetup shows a setup
 * dialog, stores the chosen settings in presentationSettings and starts the presentation, and
 * UploadQRX and ImportQRXIntoCourse read those settings, so setup must run first. Service
 * callbacks either start a thread per presentation event or queue annotations and signal Flash.
 * EndPresentationMode releases the host and clears qHost, which Cleanup relies on during disposal.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;

using Lorvator.IO;
using Lorvator.Data;
using Lorvator.Utility;
using Lorvator.Logging;
using Lorvator.Global;
using Lorvator.Collaboration;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Forms;
using Lorvator.Services.Client;
using Interact.WebServices.REST.PelleToAPI;
using TordaLor.Courses;

namespace QuavoRia
{
    /// <summary>
    /// Wrapper class of queRemote service for system complience.
    /// Also has all the PInvoked functions from Flash to dll.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [Guid("B115023A-92D2-461E-A851-12FBBDA3629C")]
    public partial class FREQuavoRiaClientWrapper : ILorvatorServiceCallback, IDisposable
    {
        

        #region member variables

        /// <summary>
        /// Set to null by EndPresentationMode, so ShowGame and HandleNextQuestion need a live host.
        /// </summary>
        public LorvatorServiceClientEx qHost;
        public Control invoker;
        public PresentationSettings presentationSettings;
        public PresentationSetupHelper presentationSetupHelper;
        /// <summary>
        /// Collaboration annotation payloads in arrival order; nothing here removes entries.
        /// </summary>
        public List<object> annotationObjects;
        public string licensesFilePath;

        #endregion

        #region events

        public event PresentationEventHandler PresentationEvent;

        public void DoPresentationEvent(object sender, PresentationEventArgs e)
        {
            // Copying to a local keeps a concurrent unsubscribe from nulling the delegate between
            // the check and the call.
            PresentationEventHandler handler = PresentationEvent;
            if (handler != null)
                handler(sender, e);
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FREQuavoRiaClientWrapper()
        {
           
            qHost = new LorvatorServiceClientEx();
            // create an invoker for UI objects
            invoker = new Control();

            // need to create a handle right now so invoker.IsHandleCreated = true for invokation to work
            IntPtr h = invoker.Handle;
            annotationObjects = new List<object>();
            presentationSetupHelper = new PresentationSetupHelper();

        }

        #region Dispose

       
        /// <summary>
        /// Managed cleanup runs only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }


        }

        void Cleanup()
        {
            // The null check inside EndPresentationMode makes this a no-op if the host was already
            // released.
            EndPresentationMode();

            // invoker is a Control and is disposed whenever it is non-null;
            // presentationSetupHelper is disposed only if it implements IDisposable.
            var d1 = invoker as IDisposable;

            if (d1 != null) d1.Dispose();

            var d2 = presentationSetupHelper as IDisposable;
            if (d2 != null) d2.Dispose();


        }

        #endregion 
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region Auxiliary functions needed to support the queRemote functionality in FREQuavoRiaClientWrapper
        public void SetLicensesFilePath(string licenseFilePath)
        {
            licensesFilePath = licenseFilePath;
        }
        //Show the Presentation Setup form from within Flash
        public bool DoPresentationSetup(BasePresentation presentation, int canvasWidth, int canvasHeight)
        {
            bool result = true;
            PresentationSetup2 frm = new PresentationSetup2();

            // The dialog's settings object is taken before showing it so these defaults are what
            // the user sees.
            presentationSettings = frm.PresentationSettings;

            presentationSettings.SessionSettings.SpontaneousQuestionAction = SpontaneousQuestionAction.AllowedDuringPresentationOnly;

            presentationSettings.SessionSettings.PresentationType = PresentationType.LorvatorLocal;

            // use quick QRX start being 14
            presentationSettings.SessionSettings.PresentationType = PresentationType.LorvatorLocalQuickQRX;

            frm.ShowAutoPilotAllSlidesCheckBox = true;

            //set the title of the session wiht the activity name rather than the presentation....

            presentationSettings.SessionSettings.PresentationName = presentation.ActivityName;

            frm.StartPosition = FormStartPosition.CenterScreen; //could not use CenterParent for some reason
            frm.TestNumbers.Clear();
            Helpers.CenterRadForm(frm);

            // Any result other than OK returns false and starts nothing.
            if (DialogResult.OK != frm.ShowDialog())
                result = false;
            else
            {
                bool qtabChanged = frm.QuandaryTopicsChanged;


                // Re-read after the dialog closes so the user's edits are what gets run.
                presentationSettings = frm.PresentationSettings;


                // Canvas size comes from the Flash caller and is stored with the AMFv3 object
                // format before the presentation starts.
                presentationSettings.HardwareSettings.CollaborationCanvasWidth = canvasWidth;
                presentationSettings.HardwareSettings.CollaborationCanvasHeight = canvasHeight;
                presentationSettings.HardwareSettings.CollaborationObjectDataFormat = CollaborationObjectDataFormat.AMFv3;
                RunPresentation(presentation);
            }

            return result;

        }
        //Stop presentation only and end presentation mode
        public void EndPresentationMode()
        {
            // Repeated calls are no-ops because qHost is cleared after release.
            if (qHost != null)
            {
                qHost.ReleaseHost();
                qHost.Close();
                qHost = null;
            }
        }
        public string ConvertPresentationToQRX(BasePresentation presentation)
        {
            ParticipantList list = new ParticipantList();

            // A new Guid per call, so converting the same presentation twice gives two activity
            // ids.
            list.ActivityID = Guid.NewGuid();
            // For example "Week1.pptx" becomes "Week1".
            list.ActivityName = Path.GetFileNameWithoutExtension(presentation.ActivityName);
            list.TestNumber = presentation.TestNumber;

            XDocument doc = list.SaveResults(presentation, null /*quickSurveys*/, true /*addAttendance*/, true /*addEngagement*/);

            return doc.ToString();
        }

        public bool UploadQRX(string QRXDocString, ref Guid uploadID)
        {
            // The string is sent as UTF-8 bytes under the session name; presentationSettings must
            // already be set by DoPresentationSetup.
            byte[] data = Encoding.UTF8.GetBytes(QRXDocString);
            return PelleToAPIWSManager.PelleToAPIWSMgr.UpploadPPTQRX(data, presentationSettings.SessionSettings.PresentationName, out uploadID);
        }

        public int ImportQRXIntoCourse(Guid uploadID)
        {
            PptImportContext context = new PptImportContext();
            context.accountId = presentationSettings.AdvancedSettings.OnlineAccountID;
            context.courseId = presentationSettings.AdvancedSettings.CourseID;
            context.courseTreeId = presentationSettings.AdvancedSettings.CourseTreeID;
            context.topicId = CourseQrxImporterBLLServices.LiveSessionsTreeID;
            context.fileId = uploadID;

            ImportResponse response = PelleToAPIWSManager.PelleToAPIWSMgr.ImportPPTQRX(context);
            // A failed import returns 0, which SetResultsFileUploadFlag treats as no content item.
            if (!response.success)
                return 0;

            return response.contentItemId;
        }

        public void SetResultsFileUploadFlag(Guid resultsFileManagerID, int contentItemId, bool value)
        {
            ResultsFileManager manager = new ResultsFileManager(false);
            // A zero id leaves the stored content item unchanged; only the auto-upload flag is
            // written.
            if (contentItemId != 0)
                manager.SetFileContentItemID(resultsFileManagerID, contentItemId);

            manager.SetFileAutoUploadValue(resultsFileManagerID, value);
        }

        public void ShowGame(bool showGame)
        {
            qHost.ShowGame(showGame);
        }
        #endregion

        #region callbacks

        public virtual void OnPresentationEvent(PresentationEventArgs e)
        {
            // Each event gets its own thread so the callback returns at once; with
            // ConcurrencyMode.Multiple several events can be processed at the same time.
            Thread thread = new Thread(new ParameterizedThreadStart(ProcessPresentationEvent));
            thread.Start(e);
        }

        public void HandleNextQuestion(PresentationEventArgs @event)
        {
            // True only with a live host, a Flash presentation type and no Flash next step already
            // in progress.
            bool canGoNext = qHost != null
                && presentationSettings.SessionSettings.PresentationType == PresentationType.Flash
                && !qHost.DoingFlashNext;

            // bool.ToString sends "True" or "False".
            SendEventToFlash("NextQuestion", canGoNext.ToString());
        }

        /// <summary>
        /// Toolbar status events are ignored.
        /// </summary>
        public virtual void OnLorvatorToolbarEvent(LorvatorToolbarStatusEventArgs args)
        {
        }

        public virtual void OnCollaborationEvent(CollaborationEventArgs args)
        {
            // Any other collaboration command is ignored.
            if (args.Command == CollaborationCommand.AnnotationReceived)
            {
                HandleAnnotationReceived(args.Value);
            }
        }

        public void HandleAnnotationReceived(object p)
        {
            annotationObjects.Add(p);
            // Only the event name goes to Flash; the payload stays in annotationObjects.
            SendEventToFlash("AnnotationReceived", null);
        }

        #endregion
      
    }
}
