#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.Threading;
using System.Timers;

using Lorvator.Data;
using Lorvator.Logging;
using Lorvator.Flash.Games.Html;
using Lorvator.Flash.Graph.Html;

#endregion Imports

namespace Lorvator.Flash
{
    /// <summary>
    /// Class: Lorvator.Flash.FlashGraphController
    /// <para>Location: \Classes\Flash\FlashGraphController.cs</para>
    /// </summary>
    public class FlashGraphController
    {
        #region Variables

        private frmFlashGraphWeb myFlashGraph;

        // Class Variables
        private Lorvator.Logging.Trace Trace = new Lorvator.Logging.Trace();

        //This is the list of scoring data for your Flash Graph data.
        private System.Collections.ArrayList arrList = new System.Collections.ArrayList();

        //This is a Queue object for your Flash Graph data. PathThruQuestion will queue the items as they come in, and the timer is meant to pull them out, one
        //by one, and pass them to FlashGraph.
        private Queue<ExternalInterface.TotalPoints> myQueue_ScoringData = new Queue<ExternalInterface.TotalPoints>();

        private System.Timers.Timer timer_scoring = new System.Timers.Timer();
        private System.Windows.Forms.Timer timer_graph = new System.Windows.Forms.Timer();
        private int timer_graph_delay = 3; //How many seconds to delay between animation. Always keep 3 for the first 50 remotes.
        private int timer_graph_delay_current = 0; //How many seconds have passed since the last animation.

        private System.Windows.Forms.Timer timer_wait = new System.Windows.Forms.Timer();
        private int timer_wait_counter = 20000;

        //This flag will be set if there's scoring data waiting to be passed to the flash graph.
        private bool IsPassThruDataInQueue = false;
        private bool IsFirstTimeFlashGraph = true;

        private bool IsReposed = false;

        public event System.EventHandler FlashGraphHidden;

        private static bool loggedTimerScoringException = false;

        public static System.Drawing.Size PreferredSlidePreviewSize = new System.Drawing.Size(640, 480);

        #endregion Variables

        #region Properties

        public bool IsFlashGraphVisible
        {
            get
            {
                if (this.myFlashGraph == null)
                    return false;

                return this.myFlashGraph.Visible;
            }
        }

        public string ChartBackgroundImage
        {
            get
            {
                return this.myFlashGraph.ChartBackgroundImage;
            }
            set
            {
                this.myFlashGraph.ChartBackgroundImage = value;
            }
        }

        public int ChartBackgroundAlpha
        {
            get
            {
                return this.myFlashGraph.BackGroundSWFAlpha;
            }
            set
            {
                this.myFlashGraph.BackGroundSWFAlpha = value;
            }
        }

        public string ScreenShotsPath
        {
            get
            {
                if (this.myFlashGraph != null)
                    return this.myFlashGraph.ScreenShotsPath;
                else
                    return string.Empty;
            }
        }

        #endregion Properties

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the Lorvator.Flash.FlashGraphController class
        /// </summary>
        /// <param name="clientScreen">The screen which the FlashGraph will show on.</param>
        public FlashGraphController(Screen clientScreen)
        {
            // This is always true in a new instance; the form is created once per controller.
            if (this.myFlashGraph == null)
            {
                this.myFlashGraph = new frmFlashGraphWeb();
                //To support multi-screen
                if (clientScreen != null)
                {
                    // Placing the form at the chosen screen's origin puts the graph on that
                    // monitor when several screens are attached.
                    this.myFlashGraph.StartPosition = FormStartPosition.Manual;
                    this.myFlashGraph.Location = clientScreen.Bounds.Location;
                }

                this.myFlashGraph.VisibleChanged += myFlashGraph_VisibleChanged;
            }

            this.arrList.Clear();

            //Create the timer that will pull scoring data out of the queue.
            this.timer_scoring.Enabled = true;
            this.timer_scoring.Interval = 5;
            this.timer_scoring.Elapsed += new System.Timers.ElapsedEventHandler(timer_scoring_Tick);
            // The Elapsed handler is marshalled onto the form's UI thread, so arrList, the queue
            // reads and the form calls all run on that thread. Removing this makes the handler run
            // on a thread-pool thread and call the form from off its owning thread.
            this.timer_scoring.SynchronizingObject = myFlashGraph;  // To solve the issue where adding data to flashgraph would always cause a cross thread exception, and solve adding of scoring data issue.

            this.timer_wait.Enabled = true;
            this.timer_wait.Interval = 100;
            this.timer_wait.Tick += new System.EventHandler(this.timer_wait_Tick);

            //Create the timer that will pull data out of the queue for passing to Flash Graph.
            this.timer_graph.Enabled = true;
            this.timer_graph.Interval = 1000;
            this.timer_graph.Tick += new System.EventHandler(this.timer_graph_Tick);
        }

        private void myFlashGraph_VisibleChanged(object sender, EventArgs e)
        {
            // The event is raised only when the form becomes hidden, not when it is shown.
            if (!this.myFlashGraph.Visible)
            {
                if (this.FlashGraphHidden != null)
                {
                    this.FlashGraphHidden(this, e);
                }
            }
        }
        
        #endregion Constructors

        #region Methods - CleanUp and Close
        
        public void CleanUp()
        {
            if (this.arrList != null)
                this.arrList.Clear();
            else
                this.arrList = new ArrayList();
        }

        public void ClearAnswer()
        {
            for (int i = 0; i < this.arrList.Count; i++)
            {
                ExternalInterface.TotalPoints tp = (ExternalInterface.TotalPoints)this.arrList[i];
                tp.Selected = "";
                tp.IsCorrectAnswer = false;
                tp.Points_Current = 0;
                tp.GamePoints_Current = 0;
                tp.ResponseTime = 0;

                // As in AddAnswer, totals are reloaded from the form for remotes it already holds,
                // so clearing an answer also takes its points back out of the running total.
                bool haveResponseBefore = this.myFlashGraph.IsUserResponseBefore(tp.RemoteID);
                if (haveResponseBefore)  //True: There's previous response already recorded for this RemoteID
                {
                    ExternalInterface.FlashGraphsPoints flashGraphsPoints = this.myFlashGraph.ResetUser(tp.RemoteID);
                    tp.Points_Total = Convert.ToInt32(flashGraphsPoints.Points_Total);
                    tp.Points_Total_Last = Convert.ToInt32(flashGraphsPoints.Points_Total_Last);
                }
            }
        }

        /// <summary>
        /// Close FlashGraphController and Dispose all the objects.
        /// </summary>
        public void Close()
        {
            // Close shuts the form before the timers, and each field is set to null. The tick
            // handlers check for null, so a late tick does nothing.
            if (this.myFlashGraph != null)
            {
                this.myFlashGraph.DoClose();
                myFlashGraph = null;
            }

            if (this.timer_graph != null)
            {
                this.timer_graph.Dispose();
                timer_graph = null;
            }

            if (this.timer_scoring != null)
            {
                this.timer_scoring.Dispose();
                this.timer_scoring = null;
            }

            if (this.timer_wait != null)
            {
                this.timer_wait.Dispose();
                this.timer_wait = null;
            }
        }
           
        #endregion Methods - CleanUp and Close

        #region Methods - Queues

        /// <summary>
        /// Add the ExternalInterface.TotalPoints object to the scoring queue. The timer will take it from the queue.
        /// </summary>
        /// <param name="pValue">Type of ExternalInterface.TotalPoints. It stores the scoring data of the current user.</param>
        public void AddQueueScoring(ExternalInterface.TotalPoints pValue)
        {
            this.myQueue_ScoringData.Enqueue(pValue);
        }

        private ExternalInterface.TotalPoints AddAnswer(ExternalInterface.TotalPoints currentUser, ExternalInterface.TotalPoints t)
        {
            t.Selected = currentUser.Selected;
            t.ResponseTime = currentUser.ResponseTime;
            t.IsCorrectAnswer = currentUser.IsCorrectAnswer;
            t.Points_Current = currentUser.Points_Current;
            // The old total is kept as the "last" value before this answer's points are added. For
            // example, Points_Total 30 and Points_Current 10 end as Last 30 and Total 40, unless
            // the form holds an earlier response for this RemoteID.
            t.Points_Total_Last = t.Points_Total;

            bool haveResponseBefore = this.myFlashGraph.IsUserResponseBefore(currentUser.RemoteID);
            if (haveResponseBefore)  //True: There's previous response already recorded for this RemoteID
            {
                // When this remote has already answered, the totals come back from the form's
                // ResetUser instead of the local record, so a changed vote is scored from the
                // pre-answer total and is not counted twice.
                ExternalInterface.FlashGraphsPoints flashGraphsPoints = this.myFlashGraph.ResetUser(currentUser.RemoteID);
                t.Points_Total = Convert.ToInt32(flashGraphsPoints.Points_Total);
                t.Points_Total_Last = Convert.ToInt32(flashGraphsPoints.Points_Total_Last);
            }

            t.Points_Total = t.Points_Total + t.Points_Current;

            string tString = ": UPDATE -> scoring RemoteID: " + currentUser.RemoteID.ToString()
                                + "; t.Points_Current: " + t.Points_Current.ToString()
                                + "; t.Points_Total: " + t.Points_Total.ToString()
                                + "; t.Points_Total_Last: " + t.Points_Total_Last.ToString();
            Lorvator.Logging.Trace.WriteLine(
                DateTime.Now.ToString() + ": Q#" + currentUser.QuestionNumber.ToString()
                + "; isSQ:" + currentUser.IsSpontaneousQuestion.ToString()
                + "; SQ#" + currentUser.SpontaneousQuestionNumber.ToString()
                + tString);

            this.IsPassThruDataInQueue = true;

            return t;
        }

        private void timer_scoring_Tick(Object sender, EventArgs e)
        {
            // Close sets the timers and the form to null, so a tick that arrives after Close
            // returns here instead of throwing.
            if (!(this.timer_scoring != null && this.myQueue_ScoringData != null && this.myFlashGraph != null) || this.arrList == null)
            {
                return;
            }

            try
            {
                //Stop time so the scrolling of the labels is not interrupted.
                this.timer_scoring.Enabled = false;
                if (this.myQueue_ScoringData.Count > 0)
                {
                    ExternalInterface.TotalPoints currentUser = this.myQueue_ScoringData.Dequeue();

                    if (currentUser.Demographic != null)
                    {
                        myFlashGraph.AppendXml_DemographicGroupRemotes(currentUser);
                    }

                    //Check to see if there's already a record with the same remote ID.
                    //If we have already accepted a response from this remote device, it must be a change in vote.
                    //Let's just go ahead and update it to the new vote.
                    IEnumerable<ExternalInterface.TotalPoints> pendingQueue = arrList.Cast<ExternalInterface.TotalPoints>().Cast<ExternalInterface.TotalPoints>().Where(totalpoints => totalpoints.RemoteID == currentUser.RemoteID);

                    string tString = "";
                    // This locks on the controller instance itself, so any outside code that locks
                    // the same object will contend with this block.
                    lock (this)
                    {
                        if (pendingQueue.Count() == 1)
                        {
                            ExternalInterface.TotalPoints t = pendingQueue.First();
                            t.ActiveThisQuestion = true;
                            t.QuestionNumber = currentUser.QuestionNumber;
                            t.IsSpontaneousQuestion = currentUser.IsSpontaneousQuestion;
                            t.SpontaneousQuestionNumber = currentUser.SpontaneousQuestionNumber;
                            t.VotingWeight = currentUser.VotingWeight;

                            // An empty Selected means no answer yet for this question (ClearAnswer
                            // and CleanUp_Points_Current reset it to ""), so the first answer is
                            // always taken. A later answer replaces it only when
                            // AllowChangedAnswers is set; otherwise it is dropped.
                            if (t.Selected == "")
                            {
                                //Update the values
                                this.AddAnswer(currentUser, t);
                            }
                            else
                            {
                                if (t.AllowChangedAnswers)
                                {
                                    //Update the values.
                                    this.AddAnswer(currentUser, t);
                                }
                                else
                                {
                                    //Disallow changed answers
                                }
                            }
                        }
                        else
                        {
                            ExternalInterface.TotalPoints t = new ExternalInterface.TotalPoints();
                            t.ActiveThisQuestion = true;
                            t.QuestionNumber = currentUser.QuestionNumber;
                            t.LastQuestionNumber = currentUser.QuestionNumber;
                            t.IsSpontaneousQuestion = currentUser.IsSpontaneousQuestion;
                            t.SpontaneousQuestionNumber = currentUser.SpontaneousQuestionNumber;
                            t.RemoteID = currentUser.RemoteID;
                            t.ParticipantID = currentUser.ParticipantID;
                            t.Name = currentUser.Name;
                            t.VotingWeight = currentUser.VotingWeight;
                            t.Selected = currentUser.Selected;
                            t.ResponseTime = currentUser.ResponseTime;
                            t.IsCorrectAnswer = currentUser.IsCorrectAnswer;
                            t.Points_Current = currentUser.Points_Current;
                            // A new participant's running total starts at this answer's points.
                            // For example, Points_Current 10 gives Points_Total 10 and
                            // Points_Total_Last 0.
                            t.Points_Total = currentUser.Points_Current;
                            t.Points_Total_Last = 0;
                            t.GamePoints_Current = 0;
                            t.GamePoints_Total = 0;
                            t.AllowChangedAnswers = currentUser.AllowChangedAnswers;

                            this.arrList.Add(t);

                            tString = ": NEW -> scoring RemoteID: " + currentUser.RemoteID.ToString()
                                        + "; t.Points_Current: " + t.Points_Current.ToString()
                                        + "; t.Points_Total: " + t.Points_Total.ToString()
                                        + "; t.Points_Total_Last: " + t.Points_Total_Last.ToString();
                            Lorvator.Logging.Trace.WriteLine(
                                DateTime.Now.ToString() + ": Q#" + currentUser.QuestionNumber.ToString()
                                + "; isSQ:" + currentUser.IsSpontaneousQuestion.ToString()
                                + "; SQ#" + currentUser.SpontaneousQuestionNumber.ToString()
                                + tString);

                            // This flag makes the next timer_graph_Tick push arrList to the chart.
                            // Setting it also makes the wait clock show progress instead of
                            // sitting at 100.
                            this.IsPassThruDataInQueue = true;
                        }
                    }
                }

                this.timer_scoring.Enabled = true;
            }
            catch (Exception ee)
            {
                this.timer_scoring.Enabled = true;
                // The flag is static, so only the first exception is ever logged, across all
                // instances and for the life of the process.
                if (!FlashGraphController.loggedTimerScoringException)
                {
                    Lorvator.Logging.Trace.WriteLine(ee.ToString());
                    FlashGraphController.loggedTimerScoringException = true;
                }
            }
        }
        
        #endregion Methods - Queues

        #region Methods - Display Flash Graph

        private void timer_wait_Tick(Object sender, EventArgs e)
        {
            // The delay is in seconds, so this is the clock span in milliseconds. The counter
            // starts at 20000 so the clock reads full before the first refresh, and it is capped
            // so perc never goes above 100. For example, with a delay of 3 and a counter of 1500,
            // perc is 50.
            int totalSeconds = this.timer_graph_delay * 1000;
            this.timer_wait_counter = this.timer_wait_counter + 100;
            if (this.timer_wait_counter > totalSeconds)
            {
                this.timer_wait_counter = totalSeconds;
            }

            int perc = this.timer_wait_counter * 100 / totalSeconds;
            // With no pending data the clock is held at full, so it only counts up while an update
            // is waiting.
            if (!this.IsPassThruDataInQueue)
                perc = 100;

            if (this.myFlashGraph.Visible)
            {
                this.myFlashGraph.myclock(perc);
                // This sleep and DoEvents let the form repaint the clock at once, inside the tick
                // handler.
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
        }

        private void timer_graph_Tick(Object sender, EventArgs e)
        {
            // This runs once a second and does the work every timer_graph_delay ticks. For
            // example, a delay of 5 sends arrList to the chart at most once every 5 seconds.
            this.timer_graph_delay_current++;
            if (this.timer_graph_delay_current >= this.timer_graph_delay)
            {
                this.timer_graph_delay_current = 0;

                //If we have data in the queue, pass it to the flash graph.
                if (this.IsPassThruDataInQueue)
                {
                    //Show the animation percentage before passing the score to chart.
                    if (this.myFlashGraph.Visible)
                    {
                        this.myFlashGraph.myclock(100);
                        System.Threading.Thread.Sleep(1);
                        Application.DoEvents();
                    }

                    this.myFlashGraph.AppendXml_Remotes(this.arrList);
                }
                // The counter and the flag are reset on every period boundary, even with no data,
                // so the wait clock starts again from zero.
                this.timer_wait_counter = 0;
                this.IsPassThruDataInQueue = false;
            }
        }

        
        /// <summary>
        ///  Adding the Flash Question data into the questionArrayList that will be displayed in the flash graph.
        /// </summary>
        /// <param name="pFlashQuestion">Type of Lorvator.Flash.ExternalInterface.FlashQuestion. It includes the properties of the Flash Questions. AddQueueQuestion - Load Local Flash Question to SWF.</param>
        public void AddQueueQuestion(ExternalInterface.FlashQuestion pFlashQuestion)
        {
            this.myFlashGraph.SaveQuestion(pFlashQuestion);

            if (pFlashQuestion.IsSpontaneousQuestion)
            {
                // A spontaneous question marks the graph as shown for the first time again.
                this.IsFirstTimeFlashGraph = true;
            }
        }

        #endregion Methods - Display Flash Graph

        #region Methods - Update Flash Graph

        /// <summary>
        /// Call the when have any update to total of remotes in the class they will make calls to the appropriate function in the class. Ensure the number correct so don't effected the animation of bars on the graph.
        /// </summary>
        /// <param name="pTotalRemotes">Type of int. Total number of remotes in the class.</param>
        public void UpdateQuestionXml_TotalRemotes(int pTotalRemotes)
        {
            // The bounds are strict, so exactly 50, 100, 200, 400, 600, 800 or 1000 remotes match
            // no branch and keep the current delay. Each != test only stops a value that is
            // already set from being assigned again.
            if (pTotalRemotes < 50 && this.timer_graph_delay != 3)
                this.timer_graph_delay = 3;
            else if (pTotalRemotes > 50 && pTotalRemotes < 100 && this.timer_graph_delay != 4)
                this.timer_graph_delay = 4;  //Roughly equal to 3 seconds per 50 remotes in the 4th seconds
            else if (pTotalRemotes > 100 && pTotalRemotes < 200 && this.timer_graph_delay != 5)
                this.timer_graph_delay = 5;  //Roughly equal to 3 seconds per 50 remotes in the 5th seconds
            else if (pTotalRemotes > 200 && pTotalRemotes < 400 && this.timer_graph_delay != 6)
                this.timer_graph_delay = 6;  //Roughly equal to 3 seconds per 50 remotes in the 6th seconds
            else if (pTotalRemotes > 400 && pTotalRemotes < 600 && this.timer_graph_delay != 8)
                this.timer_graph_delay = 8;  //Roughly equal to 3 seconds per 50 remotes in the 8th seconds
            else if (pTotalRemotes > 600 && pTotalRemotes < 800 && this.timer_graph_delay != 10)
                this.timer_graph_delay = 10;  //Roughly equal to 3 seconds per 50 remotes in the 10th seconds
            else if (pTotalRemotes > 800 && pTotalRemotes < 1000 && this.timer_graph_delay != 12)
                this.timer_graph_delay = 12;  //Roughly equal to 3 seconds per 50 remotes in the 12th seconds
            else if (pTotalRemotes > 1000 && this.timer_graph_delay != 15)
                this.timer_graph_delay = 15;  //Roughly equal to 3 seconds per 50 remotes in the 15th seconds

            System.Diagnostics.Debug.WriteLine("timer_graph_delay: " + this.timer_graph_delay.ToString() + "(No of Remote: " + pTotalRemotes.ToString() + ")");
            this.myFlashGraph.UpdateQuestionXml_TotalRemotes(pTotalRemotes);
        }

        public void UpdateQuestionXml_Reposed()
        {
            this.IsReposed = true;
            this.myFlashGraph.UpdateQuestionXml_Reposed();
        }

        #endregion Methods - Update Flash Graph

        #region Methods - Displays - Flash Show and Flash Graph Title

        /// <summary>
        /// Call it when QuestionToggle and it will make calls to the appropriate function in the class.
        /// </summary>
        /// <param name="pQuestionNumber">Type of int. Use to display the QuestionNumber onto the title of the swf.</param>
        /// <param name="pIsSpontaneousQuestion">Type of bool. Use to display the Spontaneous Question onto the title of the swf.</param>
        /// <param name="pSpontaneousQuestionNumber">Type of int. Use to display spontaneousQuestion onto the title of the swf.</param>
        public void ShowFlashGraph(int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            this.myFlashGraph.addQueueToggle(pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
        }

        /// <summary>
        /// Call it to Update FlashGraph Title when appropiate and it will make calls to the appropriate function in the class.
        /// </summary>
        /// <param name="pQuestionNumber">Type of int. Use to display the QuestionNumber onto the title of the swf.</param>
        /// <param name="pIsSpontaneousQuestion">Type of bool. Use to display the Spontaneous Question onto the title of the swf.</param>
        /// <param name="pSpontaneousQuestionNumber">Type of int. Use to display spontaneousQuestion onto the title of the swf.</param>
        public void GraphUpdateTitle(int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            this.myFlashGraph.addQueueUpdateTitle(pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
        }

        #endregion Methods - Displays - Flash Show and Flash Graph Title

        //To ensure that the screen shot is saved after the graphs are completely updated by the scoring
        public void CleanUp_Points_Current(int pInputNumber, int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber, bool pIsRemoteEvent)
        {
            // Show progress animation
            frmProgressCircle frmAni = new frmProgressCircle(0);

            // totalQ is read before waiting. If the queue is empty the loop never runs, so the
            // division below never divides by zero.
            int totalQ = this.myQueue_ScoringData.Count;
            int x = 0;
            //Ensure that we have finished processing the queue before cleaning up the point current
            DateTime timeOut = DateTime.Now.AddSeconds(2);
            while (this.myQueue_ScoringData.Count > 0 && DateTime.Now < timeOut)
            {
                // This converts the drained share of the queue to a percentage. For example, with
                // totalQ 8 and 2 left, 100 - 2*100/8 = 75.
                x = 100 - this.myQueue_ScoringData.Count * 100 / totalQ;
                frmAni.Perc = x;
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }

            //Only clear up the arrList when remote even is true
            if (pIsRemoteEvent)
            {
                //Pass the last snapshot through before resetting. 
                //This will prevent update of graph during display by chart (which might result the display of the graphs being updated (animation) if update during display. 
                //(The data is already in the arrList. timer_graph_Tick will call myFlashGraph.AppendXml_Remotes every few seconds)
                this.IsPassThruDataInQueue = false;
                this.myFlashGraph.AppendXml_Remotes(this.arrList);

                // The snapshot is saved after the final push to the chart and before the
                // per-question fields are reset, so it holds this question's answers.
                this.myFlashGraph.SaveGraphXml(pInputNumber, pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
                this.IsReposed = false;

                for (int i = 0; i < arrList.Count; i++)
                {
                    ExternalInterface.TotalPoints temp = (ExternalInterface.TotalPoints)arrList[i];
                    // Only the per-question fields are reset here; Points_Total and
                    // Points_Total_Last are kept, so running totals carry over to the next
                    // question.
                    temp.ActiveThisQuestion = false;
                    temp.Selected = "";  // To cater for graph animation
                    temp.IsCorrectAnswer = false; // To cater for graph animation
                    temp.Points_Current = 0; // To cater for graph animation
                    temp.GamePoints_Current = 0;
                    temp.ResponseTime = 0; // To cater for graph animation
                    temp.Repose = false;
                }
            }

            frmAni.Hide();
            frmAni.Dispose();
        }

        
        #region Methods - Setup and Update Flash Graph SWF Display

        public void SetupFlashGraph(string pChartSmallPicID, string pChartSmallPicFilename, string pChartHtmlFilename, int pChartScreenLayoutID, string pOutputFilename, string pChartBackgroundFilename)
        {
            bool ckIsPassThru = true;
            // The background opacity and the pass-through setting here are fixed and do not come
            // from the caller.
            int bgAlpha = 20;
            this.myFlashGraph.ScreenSmallPicID = pChartSmallPicID;
            this.myFlashGraph.ScreenSmallPicFilename = pChartSmallPicFilename;
            this.myFlashGraph.ScreenLayoutFilename = pChartHtmlFilename;
            this.myFlashGraph.ScreenLayoutID = pChartScreenLayoutID;
            this.myFlashGraph.LayoutSetup();
            //Setup stuff and display FlashGraph.swf
            this.myFlashGraph.createPath(pChartHtmlFilename, pOutputFilename, ckIsPassThru, pChartBackgroundFilename, bgAlpha, true);

            this.myFlashGraph.NewLayout2(
                this.myFlashGraph.ScreenSmallPicID, this.myFlashGraph.ScreenLayoutID, 
                this.myFlashGraph.ScreenLayoutFilename, this.myFlashGraph.ScreenSmallPicFilename,
                true);
        }

        public void RefreshFlashGraphPicture(int pInputNumber, int pQuestionNumber, int pSlideNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            this.myFlashGraph.LoadData(pInputNumber, pQuestionNumber, pSlideNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
            //The animate will run at least one if IsFirstTimeFlashGraph = true
            IsFirstTimeFlashGraph = true;
        }

        /// <summary>
        /// Call the when need to refresh the flash graph small picture.
        /// </summary>
        /// <param name="pSlideNumber">Type of int. Slide Number</param>
        public void ReloadScreenPreview(int pSlideNumber)
        {
            // Slide numbers of zero or less are ignored, and the first-time flag is left as it is.
            if(pSlideNumber > 0)
            {
                this.myFlashGraph.ReloadScreenPreview(pSlideNumber);
                //The animate will run at least one if IsFirstTimeFlashGraph = true
                IsFirstTimeFlashGraph = true;
            }
        }

        /// <summary>
        /// Save the graph xml. file during remote response event to cater for scenario where player is not triggered (e.g DrawGame in the video is not playing and user responded via remote)
        /// </summary>
        /// <param name="pInputNumber"></param>
        /// <param name="pQuestionNumber"></param>
        /// <param name="pIsSpontaneousQuestion"></param>
        /// <param name="pSpontaneousQuestionNumber"></param>
        public void SaveGraphXml(int pInputNumber, int pQuestionNumber, bool pIsSpontaneousQuestion, int pSpontaneousQuestionNumber)
        {
            // An input number of zero or less saves nothing.
            if(pInputNumber > 0)
            {
                this.myFlashGraph.SaveGraphXml(pInputNumber, pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber);
            }
        }

        #endregion Methods - Setup and Update Graph

        #region Methods - Demographic Stuff
        /// <summary>
        /// Call it when create a demographic group and it will make calls to the appropriate function in the class
        /// </summary>
        /// <param name="pQuestionNumber">Type of int. Question Number</param>
        /// <param name="pDescription">Type of string. Demographic Description</param>
        /// <param name="arGroup">Type of ArrayList. Group of demographic</param>
        public void AddDemographic(int pQuestionNumber, string pDescription, ArrayList arGroup)
        {
            this.myFlashGraph.addDemographic(pQuestionNumber, pDescription, arGroup);
        }
        #endregion Methods - Demographic Stuff

        // Beware of the Thread Issue!!!
        #region Methods - Queue Data for Flash Animations and Correct Answer Toggle

        //Call it when pass new queue data to FlashGraph.
        public void AddQueueFlashGraphData(string pValue)
        {
            this.myFlashGraph.addQueueData(pValue);
        }

        public enum FlashGraphTableStatus { ANSWERED }

        /// <summary>
        /// Tells the graph page the answer table's status, as a ShowHide_&lt;status&gt; event.
        /// </summary>
        public void ShowHideTable(FlashGraphTableStatus pStatus)
        {
            ExternalInterface.Flash_Container_ShowHide showHide = new ExternalInterface.Flash_Container_ShowHide();
            showHide.Status = pStatus.ToString();
            this.myFlashGraph.addQueueData(showHide.ToString());
        }

        
        #endregion Methods - Queue Data for Flash Animations and Correct Answer Toggle

        #region Methods - AdvancedAnswer
        public ExternalInterface.FlashGraphsAnswer GetAdvancedAnswer(Question question, string remoteAnswer)
        {
            AdvancedAnswer advAnswer = new AdvancedAnswer();
            return advAnswer.GetAdvancedAnswer(question, remoteAnswer);
        }
        #endregion Methods - AdvancedAnswer

        #region Methods - Show correct Answer
        /// <summary>
        /// Call it when user click on the toggle button (LaunchShowCorrectAnswerToggleRequest) for swith from correct answer to the previous selected option.
        /// </summary>
        public void ToggleShowCorrectAnswer()
        {
            this.myFlashGraph.ToggleShowCorrectAnswer();
        }
        #endregion Methods - Show correct Answer
    }
}
