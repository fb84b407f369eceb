/*
 * Sets up a player for one or more presentations, exposes its session state as properties, packs
 * questions into messages for remote devices, and captures the desktop for streaming. Every
 * constructor goes through InitializePresentationPlayer, which resets state with Initialize,
 * adopts the caller's presentations if there are any, and renders text-only questions into
 * bitmaps. CurrentPresentation, FindPresentation, GetPresentationIndex and GetQuestionMessage
 * branch on presentationSettings.SessionSettings.PresentationType, so PresentationSettings must be
 * assigned before they are used. OnStreamTimer pauses its timer, takes a scaled desktop thumbnail
 * from GetScreen, broadcasts it as JPEG bytes and then re-arms the timer.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Resources;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using Lorvator.ActionPoint.Remoting;

using Lorvator.Activation;
using Lorvator.Data;
using Lorvator.Flash;
using Lorvator.Flash.Graph.Html;
using Lorvator.Flash.Games.Html;

using Lorvator.Remotes;
using Lorvator.Remotes.Networked;
using Lorvator.Shared;
using Lorvator.Utility;
using Lorvator.ActionPoint.Forms;
using Lorvator.ActionPoint.Forms.PopUps;

namespace Lorvator.ActionPoint
{
    public partial class PresentationPlayer
    {
        /// <summary>
        /// Win32 SetWindowPos insert-after handles: -1 places a window above all non-topmost
        /// windows and -2 moves it back behind them.
        /// </summary>
        public IntPtr HWND_TOPMOST = new IntPtr(-1);
        public IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        /// <summary>
        /// SetWindowPos flag that keeps the window's current size when only its z-order or position
        /// changes.
        /// </summary>
        public int SWP_NOSIZE = 0x0001;

        bool bPickSpecial = false, bPickSpecific = false, bFinalScoresConfirmation = false, bExitGameMenu = false;
        int lastPickSpecificID = 0;

        private bool treatSpontaneousQuestionsAsNormal = false;

        #region LORVATOR SYSTEMS/ACTIONPOINT RELATED FLAGS AND VARIABLES   
        // store the Spontaneous Question Action
        private SpontaneousQuestionAction spontaneousQuestionAction = SpontaneousQuestionAction.PlusMinus;

        /// <summary>
        /// Stays Guid.Empty until assigned elsewhere in the class; callers read it through the
        /// read-only ResultsFileID property.
        /// </summary>
        private Guid resultsFileID = Guid.Empty;

        private bool IsFlashContentLoaded = false;

        // track the currently running session's game
        private bool IsFlashContentQuestionOpen = false;
        private bool IsFlashContentQuestionAssessment = false;
        private bool m_showFlashGameWindowOnHtmlLoad = true;	// this determines if the flash game window is displayed after the HTML page is loaded

        private string sNONE = "None";
        private int m_retryCountEnd = 0;
        private int m_maxRetriesEnd = 14;

        private Lorvator.Remotes.Base.HIDRemoteBase hidBase = null;

        private bool gameRestarted = false;

        private Lorvator.ActionPoint.Forms.Collaboration.CollaborationDashboard collaborationDashboard = null;

        /// <summary>
        /// A Windows Forms timer, so its Tick handler runs on the thread that runs the owning
        /// message loop; it stays null until created elsewhere.
        /// </summary>
        private System.Windows.Forms.Timer selfPacedTempSaveResultsFileTimer = null;

        private Rectangle screenShotBounds = Rectangle.Empty;
        private Image fullSizeScreenShot = null;
        #endregion LORVATOR SYSTEMS/ACTIONPOINT RELATED FLAGS AND VARIABLES

        #region PRESENTATION DELEGATES DECLARATION
        /// <summary>
        /// Handles Flash Content remote functions.  
        /// </summary>
        /// <param name="sender">Object raising the event.</param>
        /// <param name="e">Function request sent to the flash content.</param>
        public delegate void FlashContentInstructorRemoteHandler(object sender, string e);

        /// <summary>
        /// Event raised when the instructor remote sends a function request to flash content
        /// </summary>
        public event FlashContentInstructorRemoteHandler FlashContentInstructorRemote;

        /// <summary>
        /// Raises FlashContentInstructorRemote with this player as sender; the null check skips the
        /// call when no handler is attached, and being virtual lets a derived class intercept the
        /// request.
        /// </summary>
        protected virtual void OnFlashContentInstructorRemote(string e)
        {
            if (FlashContentInstructorRemote != null)
            {
                FlashContentInstructorRemote(this, e);
            }
        }

        /// <summary>
        /// Handles Flash Content remote functions when using Spontaneous Key and Flash content is running.  
        /// </summary>
        /// <param name="sender">Object raising the event.</param>
        /// <param name="e">Spontaneous key request sent to the flash content.</param>
        public delegate void FlashContentInstructorRemoteKeySpontaneousHandler(object sender, string e);

        /// <summary>
        /// Event raised when an instructor remote sends a spontaneous key request to flash content
        /// </summary>
        public event FlashContentInstructorRemoteKeySpontaneousHandler FlashContentInstructorRemoteKeySpontaneous;

        /// <summary>
        /// Raises the spontaneous-key event in the same way, doing nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnFlashContentInstructorRemoteKeySpontaneous(string e)
        {
            if (FlashContentInstructorRemoteKeySpontaneous != null)
            {
                FlashContentInstructorRemoteKeySpontaneous(this, e);
            }
        }
        #endregion PRESENTATION DELEGATES DECLARATION


        #region INITIALIZE AND TEMINATE LORVATOR PRESENTATION
        /// <summary>
        /// Passing null runs Initialize only, so presentations stays the empty list Initialize
        /// creates and no question images are rendered.
        /// </summary>
        public PresentationPlayer()
        {
            InitializePresentationPlayer(null);
        }

        /// <summary>
        /// Wraps the single presentation in a one-element list so it follows the same path as the
        /// list constructor; a failure is traced and shown as Error 2100.
        /// </summary>
        public PresentationPlayer(IPresentation presentation)
        {
            List<IPresentation> presentationList = new List<IPresentation>();

            try
            {
                presentationList.Add(presentation);
            }
            catch (Exception ex)
            {
                string error = "Error 2100: " + ex.ToString();
                Trace.WriteLine(error);
                MessageBox.Show(error);
            }

            InitializePresentationPlayer(presentationList);
        }

        /// <summary>
        /// The caller's list is used as given; an empty list leaves the empty list created by
        /// Initialize in place.
        /// </summary>
        public PresentationPlayer(List<IPresentation> presentationList)
        {
            InitializePresentationPlayer(presentationList);
        }

        /// <summary>
        /// Order matters: Initialize replaces presentations with a new empty list, so the caller's
        /// list has to be assigned after it or it would be overwritten.
        /// </summary>
        private void InitializePresentationPlayer(List<IPresentation> presentationList)
        {
            Initialize();

            // An empty list is not adopted; it still reaches the image step below, which then has
            // nothing to do.
            if (presentationList != null && presentationList.Count > 0)
                presentations = presentationList;

            if (presentationList != null)
                GenerateQuestionTextImagesForNonVisualPresentations(presentationList);
        }

        /// <summary>
        /// Only presentations whose HasVisualQuestions is false get rendered images; visual ones
        /// keep their own pictures.
        /// </summary>
        private void GenerateQuestionTextImagesForNonVisualPresentations(List<IPresentation> presentationList)
        {
            foreach (IPresentation presentation in presentationList)
            {
                if (presentation.HasVisualQuestions == false)
                {
                    GenerateQuestionTextImagesForPresentation(presentation);
                }
            }
        }

        private void GenerateQuestionTextImagesForPresentation(IPresentation presentation)
        {
            foreach (Question q in presentation.Questions)
            {
                GenerateQuestionTextImageForQuestion(q);
            }
        }

        /// <summary>
        /// Draws the question text and then each answer text, stacked top to bottom in black
        /// 22-point serif on white, and stores the result as the question's image; a question with
        /// neither text nor answers is left alone.
        /// </summary>
        private void GenerateQuestionTextImageForQuestion(Question q)
        {
            // we only generate these images for non-visual questions
            if (string.IsNullOrEmpty(q.QuestionText) && q.AlternateText.Count == 0)
                return;

            // The canvas defaults to 640x480, but when the question already has an image the new
            // bitmap takes its size, so the replacement keeps the same dimensions.
            Size size = new Size(640, 480);

            if (q.Image != null)
                size = q.Image.Size;

            Bitmap bitmapImage = new Bitmap(size.Width, size.Height);

            using (Graphics graphicsImage = Graphics.FromImage(bitmapImage))
            {
                BufferedGraphicsContext context = BufferedGraphicsManager.Current;

                // Drawing goes into an off-screen buffer sized to the canvas; nothing reaches the
                // bitmap until Render copies it over at the end.
                using (BufferedGraphics bufferedGraphics = context.Allocate(graphicsImage, new Rectangle(0, 0, size.Width, size.Height)))
                {
                    bufferedGraphics.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    bufferedGraphics.Graphics.Clear(Color.White);

                    int fontSize = 22;

                    using (Font font = new Font(FontFamily.GenericSerif, fontSize))
                    {
                        float padding = 10;
                        float y = padding;
                        float x = padding;

                        // The layout width loses 10 pixels on each side so wrapped text keeps a
                        // right margin: 640 becomes 620, starting at x = 10. The height is not
                        // reduced.
                        size.Width -= (int)padding * 2;

                        SizeF sizeF = System.Drawing.SizeF.Empty;

                        if (string.IsNullOrEmpty(q.QuestionText) == false)
                        {
                            bufferedGraphics.Graphics.DrawString(q.QuestionText, font, Brushes.Black, new RectangleF(x, y, size.Width, size.Height), System.Drawing.StringFormat.GenericDefault);
                            // Measuring with the same width as the draw call gives the height of
                            // the wrapped lines actually drawn. y then advances by that height
                            // plus one font size as a gap: a measured height of 70 moves y from 10
                            // to 10 + 70 + 22 = 102.
                            sizeF = bufferedGraphics.Graphics.MeasureString(q.QuestionText, font, new SizeF(size), System.Drawing.StringFormat.GenericDefault);
                            y += sizeF.Height;
                            y += font.Size;
                        }

                        foreach (string answerText in q.AlternateText)
                        {
                            // Each answer's layout box only reaches the bottom of the canvas, so
                            // text past it is clipped; answers follow one another with no extra
                            // gap.
                            bufferedGraphics.Graphics.DrawString(answerText, font, Brushes.Black, new RectangleF(x, y, size.Width, size.Height - y), System.Drawing.StringFormat.GenericDefault);
                            sizeF = bufferedGraphics.Graphics.MeasureString(answerText, font, new SizeF(size.Width, size.Height - y), System.Drawing.StringFormat.GenericDefault);
                            y += sizeF.Height;
                        }
                    }

                    // Copies the buffered drawing onto the bitmap's Graphics; without this call
                    // the bitmap would stay blank.
                    bufferedGraphics.Render(graphicsImage);
                }
            }

            // Replaces any image the question had, so later code such as GetQuestionMessage sends
            // the rendered text like any other picture.
            q.Image = bitmapImage;
        }

        /// <summary>
        /// Resets counters, points and flags, creates a hidden parent control, a new presentations
        /// list, the login help form and the connection client. Any exception is traced and shown
        /// as Error 2101, and the fields after the failing step are then left unassigned.
        /// </summary>
        private void Initialize()
        {
            Debug.WriteLine(String.Format("Initialize: Entered..."));
            try
            {
                TestProgress = null;
                parent = new Control();
                // CreateControl creates the control's window handle now, on the constructing
                // thread, rather than on first use.
                parent.CreateControl();

                presentations = new List<IPresentation>();

                forceDuplicate = false;

                QuestionNumber = 0;
                IsSpontaneousQuestion = false;
                SpontaneousQuestionNumber = 0;

                issuedProceedCommand = false;

                globaltotalPoints = 0;
                totalPoints = 0;

                loginHelpForm = new LoginHelpForm();

                if (loginHelpForm.IsHandleCreated == false)
                {
                    // Reading Handle forces the form's window handle to be created on this thread;
                    // the ToInt32 result is discarded, only that side effect matters.
                    loginHelpForm.Handle.ToInt32();
                    loginHelpForm.CreateControl();
                }

                wcfClient = new LorvatorConnectClient();

                // The toolbar starts unset; the owner has to assign it through the LorvatorToolbar
                // property.
                LorvatorToolbar = null;

            }
            catch (Exception ex)
            {
                string error = "Error 2101: " + ex.ToString();
                Trace.WriteLine(error);
                MessageBox.Show(error);
            }
            Debug.WriteLine(String.Format("Initialize: Done"));
        }
        #endregion INITIALIZE AND TEMINATE LORVATOR PRESENTATION


        #region SESSION PROPERTIES AND PARTICIPANTS
        /// <summary>
        /// Initialize resets this to false on every construction.
        /// </summary>
        public bool ForceDuplicate
        {
            get
            {
                return forceDuplicate;
            }
            set
            {
                forceDuplicate = value;
            }
        }

        public ILorvatorToolbar LorvatorToolbar { get; set; }

        public ITestProgressForm TestProgressForm
        {
            get { return this.TestProgress; }
            set { this.TestProgress = value; }
        }

        public IPresentationSettings2 PresentationSettings
        {
            get { return presentationSettings; }
            set { presentationSettings = value; }
        }

        public List<IPresentation> Presentations
        {
            get { return presentations; }
        }

        private IPresentation FindPresentation(int testNumber)
        {
            // Normal, Base_Multiple and Game sessions have no numbered tests, so they always yield
            // null here.
            if (!(presentationSettings.SessionSettings.PresentationType == PresentationType.Normal ||
                presentationSettings.SessionSettings.PresentationType == PresentationType.Base_Multiple ||
                presentationSettings.SessionSettings.PresentationType == PresentationType.Game))
            {
                // For SelfPaced the test number is ignored and the first presentation is returned;
                // other numbered types scan the list, where the first presentation whose
                // TestNumber matches wins and no match yields null.
                if (presentationSettings.SessionSettings.PresentationType == PresentationType.SelfPaced)
                    return CurrentPresentation;

                foreach (IPresentation presentation in presentations)
                    if (presentation.TestNumber == testNumber)
                        return presentation;
            }

            return null;
        }

        /// <summary>
        /// Returns the 1-based position of the presentation compared by reference, so the third
        /// entry gives 3. SelfPaced always gives 1, while Normal, Base_Multiple, Game or a
        /// presentation not in the list give -1.
        /// </summary>
        private int GetPresentationIndex(IPresentation presentation)
        {
            if (!(presentationSettings.SessionSettings.PresentationType == PresentationType.Normal ||
                presentationSettings.SessionSettings.PresentationType == PresentationType.Base_Multiple ||
                presentationSettings.SessionSettings.PresentationType == PresentationType.Game))
            {
                if (presentationSettings.SessionSettings.PresentationType == PresentationType.SelfPaced)
                    return 1;

                for (int i = 0; i < this.Presentations.Count; i++)
                    if (this.Presentations[i] == presentation)
                        return i + 1; // we return a 1 based value
            }

            return -1;
        }

        public Question CurrentQuestion
        {
            get { return currentQuestion; }
            set
            {
                // DisposeImage(false) is called on the incoming question only when it differs from
                // the current one; assigning the same question again, or null, skips that call.
                if (currentQuestion != value)
                {
                    if (value != null)
                        value.DisposeImage(false);

                    currentQuestion = value;
                }
            }
        }

        public bool IsPosing
        {
            get
            {
                return isPosing;
            }
            set
            {
                // Setting true records the current question as the previously posed one, even if
                // posing was already on; setting false leaves that record unchanged.
                if (value)
                    previousPosedQuestion = CurrentQuestion;

                isPosing = value;
            }
        }

        /// <summary>
        /// Only this class can set it, so callers can read when the question was posed but not
        /// change it.
        /// </summary>
        public DateTime QuestionPoseTime { get; private set; }

        public bool Running
        {
            get { return running; }
            set { running = value; }
        }

        public bool SessionStarted
        {
            get { return sessionStarted; }
            set { sessionStarted = value; }
        }

        public IPresentation CurrentPresentation
        {
            get
            {
                // Every type except MultipleSelfPaced uses the first presentation, which requires
                // at least one; on an empty list the List indexer throws
                // ArgumentOutOfRangeException. MultipleSelfPaced returns null because there each
                // participant's test number picks the presentation.
                if (presentationSettings.SessionSettings.PresentationType != PresentationType.MultipleSelfPaced)
                    return presentations[0];

                return null;
            }
        }

        public System.Guid ResultsFileID { get { return resultsFileID; } }

        public bool IssuedProceedCommand
        {
            get { return issuedProceedCommand; }
            set { issuedProceedCommand = value; }
        }

        public bool DoingFlashNext
        {
            get { return doingFlashNext; }
            set { doingFlashNext = value; }
        }

        public GameOptions GameOptions
        {
            get { return gameOptions; }
            set { gameOptions = value; }
        }

        public int InputNumber
        {
            get { return inputNumber; }
            set { inputNumber = value; }
        }

        public int QuestionNumber
        {
            get { return questionNumber; }
            set { questionNumber = value; }
        }

        public bool IsSpontaneousQuestion
        {
            get { return isSpontaneousQuestion; }
            set { isSpontaneousQuestion = value; }
        }

        public int SpontaneousQuestionNumber
        {
            get { return spontaneousQuestionNumber; }
            set { spontaneousQuestionNumber = value; }
        }

        public Form FlashGameWindow
        {
            get
            {
                // The controller is created on first access using ClientScreen as it is at that
                // moment, so ClientScreen should be set before this property is first read.
                if (flashGameController == null)
                    flashGameController = new FlashGameController(this.ClientScreen);

                return flashGameController.FlashGameWindow;
            }
        }

        // Property to Read or Modify if the Game Window will be Shown when the HTML page is loaded
        public bool ShowFlashGameWindowOnHtmlLoad
        {
            get
            {
                // Reading or writing this creates the game controller if needed and casts its
                // window to frmFlashGameWeb; any other window type throws InvalidCastException.
                return ((frmFlashGameWeb)FlashGameWindow).ShowOnLoad;
            }
            set
            {
                ((frmFlashGameWeb)FlashGameWindow).ShowOnLoad = value;
            }
        }

        /// <summary>
        /// Defaults to 1. A stored ScoringOption of 0 is rewritten to 1 in the game options
        /// themselves, so 0 returns 1 and 3 returns 3. Any exception, such as a null
        /// CurrentPresentation under MultipleSelfPaced, is swallowed and 1 is returned.
        /// </summary>
        public int GameScoringOption
        {
            get
            {
                int ret = 1;

                try
                {
                    if (CurrentPresentation.GameTopics != null && CurrentPresentation.GameTopics.GameOptions != null)
                    {
                        if (CurrentPresentation.GameTopics.GameOptions.ScoringOption == 0)
                            CurrentPresentation.GameTopics.GameOptions.ScoringOption = 1;

                        ret = CurrentPresentation.GameTopics.GameOptions.ScoringOption;
                    }
                }
                catch
                {
                }

                return ret;
            }
        }

        /*
         * hold the map information between qvr32 seat number and student class
         */
        public Dictionary<string, Participant> QVRSeatMap
        {
            get
            {
                return qvrSeatMap;
            }
            set
            {
                qvrSeatMap = value;
            }
        }

        public Dictionary<short, string> HelpRemotes
        {
            get { return helpRemotes; }
            set { helpRemotes = value; }
        }

        /************************QVR32 SCREENSHOTS************************/
        /// <summary>
        /// Returns the private static field. 
        /// </summary>
        public bool AutomaticScreenShotsEnabled
        {
            get { return autoQVRUpdate; }
        }

        public Screen ClientScreen { get; set; }
        #endregion SESSION PROPERTIES AND PARTICIPANTS


        #region UPDATE THE TOOLBAR PAGE CONTROL
        /// <summary>
        /// When called off the toolbar's thread, it invokes itself on that thread. There it invokes
        /// Refresh synchronously if the toolbar's handle exists; without a handle nothing happens.
        /// </summary>
        private void UpdateToolbar()
        {
            if (ActionPoint.LorvatorToolbar.InvokeRequired)
            {
                GenericVoid doUpdate = new GenericVoid(UpdateToolbar);
                ActionPoint.LorvatorToolbar.Invoke(doUpdate);
            }
            else if (ActionPoint.LorvatorToolbar.IsHandleCreated)
            {
                GenericVoid update = new GenericVoid(ActionPoint.LorvatorToolbar.Refresh);
                if ((ActionPoint.LorvatorToolbar != null) && ActionPoint.LorvatorToolbar.IsHandleCreated)
                    ActionPoint.LorvatorToolbar.Invoke(update);
            }
        }

        /// <summary>
        /// Builds the message for a device's requested question. The number starts as requested and
        /// is replaced by the found question's QuestionID, so a request for 0 goes out with the
        /// actual ID. If no question is found, only the number is filled in.
        /// </summary>
        private MessageQuestion GetQuestionMessage(int deviceID, int questionNumber)
        {
            MessageQuestion question = new MessageQuestion();
            question.QuestionNumber = (short)questionNumber;

            IPresentation presentation = CurrentPresentation; // default presenatation is current presentation

            Participant participant = this.Student_Class.FindParticipantByRemoteID(deviceID);

            // Need to ensure to set the presentation to the one requested to pose. We look at the participant's testnumber to determine
            if (participant != null)
                if (presentationSettings.SessionSettings.PresentationType == PresentationType.MultipleSelfPaced)
                    presentation = FindPresentation(participant.TestNumber);

            if (presentation != null)
            {
                // find question from appropriate presentation
                Question q = presentation.GetQuestion(questionNumber);

                // if 0 is used fetch the current question from the presentation
                if (questionNumber == 0)
                    q = presentation.CurrentQuestion;

                if(q != null)
                {
                    question.QuestionType = q.Type;
                    question.QuestionNumber = (short)q.QuestionID;
                    question.QuestionText = q.QuestionText;

                    if (q.AlternateText != null)
                    {
                        // AnswerText starts null and C# concatenates null as empty, so answers "A"
                        // and "B" become "A|B|" with a trailing separator and a length of 4.
                        foreach (String s in q.AlternateText)
                            question.AnswerText = question.AnswerText + s + "|";
                    }


                    if(question.QuestionText != null)
                        question.QuestionTextLength = (short)question.QuestionText.Length;

                    if(question.AnswerText != null)
                        question.AnswerTextLength = (short)question.AnswerText.Length;

                    if (q.HasImage)
                    {
                        // Images go out as JPEG bytes regardless of their original format.
                        MemoryStream ms = new MemoryStream();
                        q.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        question.Image = ms.GetBuffer();
                        question.ImageLength = question.Image.Length;
                    }
                }
            }

            return question;
        }

        /// <summary>
        /// Packs an already known question the same way as the device overload but skips the
        /// presentation lookup, so q must not be null.
        /// </summary>
        private MessageQuestion GetQuestionMessage(Question q)
        {
            MessageQuestion question = new MessageQuestion();
            question.QuestionNumber = (short)q.QuestionID;

            question.QuestionType = q.Type;
            question.QuestionNumber = (short)q.QuestionID;
            question.QuestionText = q.QuestionText;

            if (q.AlternateText != null)
            {
                foreach (String s in q.AlternateText)
                    question.AnswerText = question.AnswerText + s + "|";
            }
            
            if (question.QuestionText != null)
                question.QuestionTextLength = (short)question.QuestionText.Length;
            
            if (question.AnswerText != null)
                question.AnswerTextLength = (short)question.AnswerText.Length;
            
            if (q.HasImage)
            {
                MemoryStream ms = new MemoryStream();
                q.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                question.Image = ms.GetBuffer();
                question.ImageLength = question.Image.Length;
            }

            return question;
        }
        #endregion UPDATE THE TOOLBAR PAGE CONTROL


        #region STREAMING
        /// <summary>
        /// Threading timer callback; the state argument is not used. The timer is stopped first so
        /// a slow capture or broadcast cannot overlap the next tick.
        /// </summary>
        public void OnStreamTimer(Object state)
        {
            streamTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            if (server != null)
            {
                Bitmap capture = GetScreen();

                MemoryStream mem = new MemoryStream();
                capture.Save(mem, System.Drawing.Imaging.ImageFormat.Jpeg);
                
                System.Byte[] byContent = mem.GetBuffer();

                // server is checked again just before broadcasting because it can change while the
                // capture is being encoded.
                if (server != null)
                    server.Broadcast(byContent);

                capture.Dispose();
            }
            // Re-arms the timer with a 500 ms delay and period, so the next frame follows half a
            // second after this one finishes.
            streamTimer.Change(500, 500);
        }

        /// <summary>
        /// Copies the primary screen, sized by SM_CXSCREEN and SM_CYSCREEN, into a ThumbWidth by
        /// ThumbHeight GDI bitmap with StretchBlt; a 1920x1080 screen and a 320x180 thumbnail scale
        /// down by 6 each way. Returns null if the bitmap cannot be created.
        /// </summary>
        [System.ComponentModel.Description("Creates an image of the current desktop")]
        public Bitmap GetScreen()
        {
            IntPtr hDC = Win32API.GetDC(Win32API.GetDesktopWindow());
            IntPtr destDC = Win32API.CreateCompatibleDC(hDC);
            int captureWidth, captureHeight;
            captureWidth = Win32API.GetSystemMetrics(Win32API.SM_CXSCREEN);
            captureHeight = Win32API.GetSystemMetrics(Win32API.SM_CYSCREEN);
            newBMP = Win32API.CreateCompatibleBitmap(hDC, ThumbWidth, ThumbHeight);

            if (newBMP != IntPtr.Zero) 
            {
                IntPtr prevBMP = Win32API.SelectObject(destDC, newBMP);
                // Stretch mode 4 is HALFTONE, which averages source pixels when shrinking rather
                // than dropping rows and columns.
                Win32API.SetStretchBltMode(destDC, 0x0004);
                Win32API.StretchBlt(destDC, 0, 0, ThumbWidth, ThumbHeight, hDC, 0, 0, captureWidth, captureHeight, SRCCOPY);
                // The memory DC's original bitmap is selected back before the DC is deleted, which
                // GDI requires, and the desktop DC is released.
                Win32API.SelectObject(destDC, prevBMP);
                Win32API.DeleteDC(destDC);
                Win32API.ReleaseDC(Win32API.GetDesktopWindow(), hDC);

                // FromHbitmap makes a managed copy; the GDI bitmap kept in newBMP is deleted
                // afterwards.
                Bitmap bmp = System.Drawing.Image.FromHbitmap(newBMP);
                DeleteGdiObject(newBMP);
                // Clearing the field keeps it from holding a handle that has already been deleted.
                newBMP = IntPtr.Zero;

                return bmp;
            }
            else return null;
        }

        /// <summary>
        /// gdi32 DeleteObject frees a GDI handle and returns true on success.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteGdiObject(IntPtr hObject);

        #endregion STREAMING

        /// <summary>
        /// Returns the graph controller field as it is, which may be null; unlike FlashGameWindow
        /// it creates nothing on demand.
        /// </summary>
        public FlashGraphController GetFlashGraph()
        {
            return flashGraphController;
        }
    }
}
