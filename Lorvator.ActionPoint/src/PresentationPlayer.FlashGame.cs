/*
 * Handles the commands that come back from the Flash game window and drives the presentation from
 * them. flashGameController_FlashGameEvent branches on the event type. SetupGame builds a
 * participant table keyed by RemoteID and calls SetupFlashGame in Quandary or Auto mode. The
 * navigation and Quit events hide the game, then either start the presentation through
 * StartRunning or move it with the presentation's next, go-to-slide, first or exit calls. The
 * running, startRunningCalledInQuit, gameRestarted, doingFlashNext and requestExit fields carry
 * state between these events. StopFlashGame saves graph XML and points, shuts the controller down
 * and detaches both handlers, and the form-closed handlers end the session through Stop.
 */
namespace Lorvator.ActionPoint
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using System.ServiceModel;		

	using Lorvator.Data;
	using Lorvator.Flash.ExternalInterface;
	using Lorvator.Utility;
	using Lorvator.Remotes;
	using Lorvator.IO;

	using Lorvator.Languages;
	using Lorvator.Logging;

	using QuandaryWizRes = Lorvator.ActionPoint.Properties.Resources;

    public partial class PresentationPlayer : ILorvatorToolbarHost
    {
        /// <summary>
        /// Any exception from a branch reaches the outer catch. It traces the error and hides the
        /// game so a message box can be shown, then restores the game's earlier visibility and sets
        /// the keep-on-top timer to the opposite of that visibility.
        /// </summary>
        private void flashGameController_FlashGameEvent(object sender, FlashEventArgs e)
        {
            try
            {
                if (e.Type == FlashCommandType.SetupGame)
                {
                    // Maps each participant's RemoteID to its FlashParticipants record.
                    // Hashtable.Add throws on a duplicate RemoteID. The inner catch then logs
                    // Error 2139a and ends the loop, so setup goes ahead with only the
                    // participants added before that point.
                    Hashtable allParticipants = new Hashtable();
                    try
                    {
                        foreach (Participant participant in Student_Class.Participants)
                        {
                            FlashParticipants fParticipant = new FlashParticipants();
                            fParticipant.RemoteID = participant.RemoteID;
                            // A null or empty ParticipantID becomes 0. Any other value goes
                            // through Convert.ToInt32, which throws on non-numeric text and,
                            // through the catch below, ends the loop.
                            if (participant.ParticipantID == null || participant.ParticipantID == "")
                            {
                                fParticipant.ParticipantID = 0;
                            }
                            else
                            {
                                fParticipant.ParticipantID = Convert.ToInt32(participant.ParticipantID);
                            }
                            fParticipant.Name = participant.Name;
                            // Group stays unset for a participant that FindParticipantGroup does
                            // not place in any group.
                            Group pGroup = Student_Class.FindParticipantGroup(participant);
                            if (pGroup != null)
                                fParticipant.Group = pGroup.GroupNumber.ToString();
                            allParticipants.Add(participant.RemoteID, fParticipant);
                        }
                    }
                    catch (Exception exc)
                    {
                        string str = "Error 2139a: " + exc.ToString();
                        System.Diagnostics.Trace.WriteLine(str);
                        System.Diagnostics.Trace.Flush();
                    }

                    if (CurrentPresentation.GameTopics != null)
                    {
                        //if we are using participants groups from the Class list, use that number
                        if (CurrentPresentation.GameTopics.GameOptions != null && CurrentPresentation.GameTopics.GameOptions.UseTeamsFromParticipantList)
                        {
                            // NumTeams is replaced from the class list only when there are at
                            // least two groups; with one group or none, the stored NumTeams stays.
                            // In Quandary mode the count is capped, so 11 groups give NumTeams = 8
                            // while 5 groups give 5.
                            if (Student_Class.Groups.Count > 1)
                            {
                                int groupCount = Student_Class.Groups.Count;
                                //Quandary requires 8 teams - set up the settings to use the first eight groups and ignore the rest.
                                if (presentationSettings.GameSettings.IsQuandaryGameOn)
                                {
                                    if (groupCount > 8)
                                        groupCount = 8;
                                }
                                CurrentPresentation.GameTopics.GameOptions.NumTeams = groupCount;
                            }
                        }
                    }

                    if (presentationSettings.GameSettings.IsQuandaryGameOn)
                    {
                        // Topics are reconciled with the current slides before setup. This call
                        // also creates a default topic store and game options when none exist.
                        RemoveNonExistingQuestionsFromQuandaryTopics();
                        flashGameController.SetupFlashGame(FlashPlayMode.eQuandaryGame, Student_Class.ClassName, CurrentPresentation.ActivityName, CurrentPresentation.GetTotalQuestions(), allParticipants, CurrentPresentation.GameTopics.QuandaryTopicsStore, CurrentPresentation.GameTopics.GameOptions);
                    }
                    else
                    {
                        // Outside Quandary, the game is given the number of questions to expect,
                        // counting only non-informational ones. For example, 12 questions of which
                        // 2 are informational give 10. The value 9999 is used when that count is 0
                        // or the session is live testing.
                        int nonInfoCount = GetNumberOfNonInfoQuestions(CurrentPresentation);

                        if (nonInfoCount == 0 || presentationType == PresentationType.LiveTesting)
                            nonInfoCount = 9999; //no limit - go forever

                        flashGameController.SetupFlashGame(FlashPlayMode.Auto, Student_Class.ClassName, CurrentPresentation.ActivityName, nonInfoCount, allParticipants, null, null);
                    }
                }
                else
                if (e.Type == FlashCommandType.GotoNextQuestion)
                {
                    // Next clears the remote menu list and hides the game. doingFlashNext is
                    // raised before any of the navigation calls below run.
                    if (hidBase != null)
                        hidBase.MenuClearList();

                    HideFlashGame();
                    doingFlashNext = true;

                    // If the presentation is not running yet, or StartRunning was already called
                    // from the Quit branch, it is not advanced. StartRunning runs only when Quit
                    // has not already called it. Clearing the flag here means only the first Next
                    // after that Quit is absorbed.
                    if (!running || startRunningCalledInQuit)
                    {
                        if (startRunningCalledInQuit == false)
                            StartRunning();
                        startRunningCalledInQuit = false;
                    }
                    else
                    {
                        // Randomized BasePresentations move on through PresentNextQuestion. Every
                        // other presentation, including one that is not a BasePresentation, uses
                        // CallPresentationNextQuestion.
                        if (!(this.CurrentPresentation is BasePresentation) || !(this.CurrentPresentation as BasePresentation).IsRandomized)
                            CallPresentationNextQuestion();
                        else
                            PresentNextQuestion();
                    }
                }
                else
                if (e.Type == FlashCommandType.GotoPreviousQuestion)
                {
                    // Previous only clears the menu and hides the game; no navigation call happens
                    // in this branch.
                    if (hidBase != null)
                        hidBase.MenuClearList();

                    HideFlashGame();
                }
                else
                if (e.Type == FlashCommandType.GotoSlideNumber)
                {
                    // The slide number comes from a QuestionNumber element in the event XML.
                    // Because the XPath starts with //, it searches the whole document rather than
                    // only under the event node. Text that fails to convert leaves qNum at 0.
                    flashGameController.ShowFlashGameTopMost(true);
                    if (hidBase != null)
                        hidBase.MenuClearList();
                    HideFlashGame();

                    // If this restart event is requested with a question number, goto that question slide.
                    XmlNode node = e.XmlDoc.SelectSingleNode("//event");
                    if (node != null && node.Attributes != null)
                    {
                        XmlNode qNode = node.SelectSingleNode("//QuestionNumber");
                        if (qNode != null)
                        {
                            int qNum = 0;
                            try
                            {
                                qNum = Convert.ToInt32(qNode.InnerText);
                            }
                            catch (Exception)
                            {
                            }
                            // A number outside 1..Questions.Count (for example 0 from bad text, or
                            // 30 in a 25-question presentation) is rejected only in Quandary mode.
                            // There the error is shown, the game is redisplayed with the current
                            // point totals, and the method returns. Outside Quandary the value
                            // passes on unchanged.
                            if (qNum <= 0 || qNum > CurrentPresentation.Questions.Count)
                            {
                                if (presentationSettings.GameSettings.IsQuandaryGameOn == true)
                                {
                                    MessageBox.Show(QuandaryWizRes.ErrorQuandaryNoSlide);
                                    List<ParticipantGamePoints> summaries = Student_Class.GamePoints_Total(CurrentQuestion);
                                    flashGameController.ShowFlashGame(CurrentQuestion != null ? CurrentQuestion.QuestionID : 0, GameScoringOption, summaries);
                                    SetKeepWindowsOnTopTimerEnabled(false);
                                    return;
                                }
                            }

                            doingFlashNext = true; // we need change the behavior of Evaluation Bar here, we should not sending any States in Notification Event.
                            // A presentation that is not running yet starts at that slide; a
                            // running one jumps to it.
                            if (!running)
                                StartRunning(qNum);
                            else
                                CallPresentationGoToSlide(qNum);
                        }
                    }
                }
                else
                if (e.Type == FlashCommandType.Quit)
                {
                    // Quit outside Quandary, when the presentation has not started or a restart
                    // was flagged, starts the presentation instead of ending it.
                    // startRunningCalledInQuit then stops the next GotoNextQuestion from calling
                    // StartRunning a second time.
                    if (hidBase != null)
                        hidBase.MenuClearList();

                    HideFlashGame();

                    if ((!running || gameRestarted) && !presentationSettings.GameSettings.IsQuandaryGameOn)
                    {
                        gameRestarted = false; //added for 4.7 release so we can put the form back to the class list when we restart a game - modified for bug2387      
                        startRunningCalledInQuit = true;
                        StartRunning();
                    }
                    else
                    {
                        // requestExit stays true while the exit is being decided, and the
                        // keep-on-top timer is paused around the prompt. The prompt appears only
                        // when the presentation is running and no process with the checked name is
                        // found; otherwise the answer defaults to Yes.
                        requestExit = true; 
                        SetKeepWindowsOnTopTimerEnabled(false);
                        DialogResult result = DialogResult.Yes;
                        bool oktopusRunning = ActionPoint.IsProcessRunning("Oktopus");
                        if (running && !oktopusRunning)
                            result = MessageBox.Show(FlashGameWindow, QuandaryWizRes.PromptExitGameReview, QuandaryWizRes.EndPresentation + "?", MessageBoxButtons.YesNo);
                        SetKeepWindowsOnTopTimerEnabled(true);
                        if (result == DialogResult.Yes)
                        {
                            // Yes exits the presentation and raises WaitAndStartSession2 to the
                            // host.
                            requestExit = false;
                            CurrentPresentation.Exit();
                            PresentationEventArgs args;
                            args = new PresentationEventArgs();
                            args.Command = PresentationCommand.WaitAndStartSession2;
                            OnPresentationEvent(args);
                        }
                        else
                        {
                            // No stops the game, which saves its results, and resumes the
                            // presentation: at the next slide normally, or at the first slide in
                            // Quandary.
                            requestExit = false;
                            StopFlashGame();

                            if (!presentationSettings.GameSettings.IsQuandaryGameOn)
                                CurrentPresentation.Next();
                            else
                                CurrentPresentation.First(); 
                        }
                    }
                }
                else
                if (e.Type == FlashCommandType.eFlashCommand_NoCommand)
                {
                }
            }
            catch (Exception exc)
            {
                string str = "Error 2139: " + exc.ToString();
                System.Diagnostics.Trace.WriteLine(str);
                // The game's visibility is captured before it is hidden so that it can be put back
                // after the error message is dismissed.
                bool fgIsVisible = flashGameController.FlashGameWindow.Visible;
                HideFlashGame();
                System.Windows.Forms.MessageBox.Show(str);
                flashGameController.ShowFlashGame(fgIsVisible);
                SetKeepWindowsOnTopTimerEnabled(!fgIsVisible);
            }
        }

        /// <summary>
        /// Counts questions whose type is not Informational; a null Questions list counts as 0.
        /// </summary>
        private int GetNumberOfNonInfoQuestions(IPresentation aPresentation)
        {
            int count = 0;
            if (aPresentation.Questions != null)
            {
                foreach (Question question in aPresentation.Questions)
                    if (question.Type != Lorvator.Shared.QuestionType.Informational)
                        count++;
            }
            return count;
        }

        /// <summary>
        /// If a question is removed from the slides we need to make sure the Quandary topics match up.
        /// </summary>
        private void RemoveNonExistingQuestionsFromQuandaryTopics()
        {
            // With no topic store, a default is built with five topics. Each is named from a
            // localized prefix ("Topic " in English) and covers five question numbers as a range
            // string; for example, i = 3 gives (3-1)*5+1 = 11 and 3*5 = 15, so "11-15". Game
            // options are created if missing and set to fixed defaults, including 25 questions per
            // game and eight teams.
            if (CurrentPresentation.GameTopics.QuandaryTopicsStore == null)
            {
                CurrentPresentation.GameTopics.QuandaryTopicsStore = new QuandaryTopicsStore();
                CurrentPresentation.GameTopics.QuandaryTopicsStore.quandaryTopicsList = new List<QuandaryTopics>();
                string sTopic = "Topic ";
                if (ReadCsv.IsEnglish == false)
                    sTopic = ReadCsv.SharedLocalizer.GetStringID(538);
                for (int i = 1; i <= 5; i++)
                {
                    QuandaryTopics topic = new QuandaryTopics();
                    topic.Number = i;
                    topic.Description = sTopic + i.ToString();
                    topic.Question = ((i - 1) * 5 + 1).ToString() + "-" + (i * 5).ToString();
                    CurrentPresentation.GameTopics.QuandaryTopicsStore.quandaryTopicsList.Add(topic);
                }
                if (CurrentPresentation.GameTopics.GameOptions == null)
                    CurrentPresentation.GameTopics.GameOptions = new GameOptions();

                CurrentPresentation.GameTopics.GameOptions.SkipWelcome = false;
                CurrentPresentation.GameTopics.GameOptions.SkipWelcomeMovie = true;
                CurrentPresentation.GameTopics.GameOptions.SkipOptionScreen = true;
                CurrentPresentation.GameTopics.GameOptions.ScoringOption = 1;
                CurrentPresentation.GameTopics.GameOptions.LoopGame = false;
                CurrentPresentation.GameTopics.GameOptions.QuestionsPerGame = 25;
                CurrentPresentation.GameTopics.GameOptions.TimeBetweenGames = 5;
                CurrentPresentation.GameTopics.GameOptions.GameMode = 3;
                CurrentPresentation.GameTopics.GameOptions.NumTeams = 8;
                CurrentPresentation.GameTopics.GameOptions.UseTeamsFromParticipantList = true;
            }
            // The store, whether default or existing, is then pruned against the slide numbers of
            // the non-informational questions. QuestionsPerGame is reset to the number of
            // questions left in the store, which replaces the default of 25.
            List<int> currentSlideList = new List<int>(CurrentPresentation.Questions.Count);
            foreach (Question question in CurrentPresentation.Questions)
                if (question.Type != Lorvator.Shared.QuestionType.Informational)
                    currentSlideList.Add(question.SlideNumber);
            CurrentPresentation.GameTopics.QuandaryTopicsStore.RemoveNonExistingQuestions(currentSlideList);
            CurrentPresentation.GameTopics.GameOptions.QuestionsPerGame = CurrentPresentation.GameTopics.QuandaryTopicsStore.GetNumberOfQuestions();
        }

        private void StopFlashGame()
        {
            // Results are saved before the controller is stopped. The stop call is run through
            // parent.Invoke on the thread that owns parent. A failure there is shown, but the
            // close and resets below still run.
            SaveGraphXmlAndPoints(InputNumber, QuestionNumber, IsSpontaneousQuestion, SpontaneousQuestionNumber);

            try
            {
                if (flashGameController.IsFlashGameOn)
                {
                    GenericVoid gv = new GenericVoid(flashGameController.StopFlashGame);
                    parent.Invoke(gv);
                }
            }
            catch (Exception exc)
            {
                string str = "Error: " + exc.ToString();
                System.Diagnostics.Trace.WriteLine(str);
                System.Windows.Forms.MessageBox.Show(str);
            }
            // The controller is closed, its flags are cleared and both handlers are detached, so
            // later game events no longer reach this class. StoppedFlashGame is then raised to the
            // host.
            flashGameController.Close();
            flashGameController.IsFlashGameOn = false;
            flashGameController.IsRemoteEvent = false;
            flashGameController.FlashGameEvent -= flashGameController_FlashGameEvent;
            flashGameController.FlashGameTraceEvent -= flashGameController_FlashGameTraceEvent;
            // The presentation type is reset to Normal, which undoes a game-specific type set for
            // this session.
            presentationSettings.SessionSettings.PresentationType = PresentationType.Normal; // default back to original

            PresentationEventArgs args = new PresentationEventArgs();
            args.Command = PresentationCommand.StoppedFlashGame;
            OnPresentationEvent(args);
        }

        void flashGameController_FlashGameTraceEvent(object sender, string e)
        {
        }

        /// <summary>
        /// Returns true when a process with either of the two names is found. GetProcessesByName
        /// returns an empty array when nothing matches.
        /// </summary>
        public bool IsWizTeachRunning()
        {
            Process[] proc = System.Diagnostics.Process.GetProcessesByName("Lorvator.WizTeach.Main");
            if (proc.Length == 0)
            {
                proc = System.Diagnostics.Process.GetProcessesByName("Lorvator.WizTeach.Main.vshost");
                if (proc.Length == 0)
                    return false;
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Starts from slide 1; ResumePreviousSession can still replace that number inside the
        /// overload.
        /// </summary>
        private void StartRunning()
        {
            StartRunning(1);
        }

        /// <summary>
        /// Begin running the presentation in the Flash game.
        /// </summary>
        private void StartRunning(int slideNumber)
        {
            // running is set first. With ResumePreviousSession, the class's non-empty LastSlide
            // property is parsed into slideNumber in place of the requested slide.
            running = true;
            if (presentationSettings.AdvancedSettings.ResumePreviousSession)
            {
                string qNumber = Student_Class.GetProperty("LastSlide");
                if (!string.IsNullOrEmpty(qNumber))
                {
                    int.TryParse(qNumber, out slideNumber);
                }
            }

            // For a randomized presentation, slideNumber is a 1-based position in PresentationList
            // and is mapped back to that question's original slide number. For example, position 3
            // holding the question from slide 7 starts at 7. A null entry falls back to the
            // current question.
            if (this.CurrentPresentation is BasePresentation && (this.CurrentPresentation as BasePresentation).IsRandomized && CurrentPresentation.Questions.Count > 0)
            {
                BasePresentation pres = (CurrentPresentation as BasePresentation);
                Question question = pres.PresentationList[slideNumber - 1];
                Debug.Assert(slideNumber >= 1 && slideNumber <= pres.Questions.Count, "StartRunning: slideNumber out of range.");
                if (question == null)
                    question = CurrentPresentation.CurrentQuestion;
                slideNumber = (int)pres.OriginalSlideNumberOfQuestion(question);
            }

            // Slide previews are created, then Start is raised with the chosen slide number as its
            // Value.
            CreateSlidePreviews();
            PresentationEventArgs args = new PresentationEventArgs();
            args.Command = PresentationCommand.Start;
            args.Value = slideNumber;
            OnPresentationEvent(args);

            // Self-paced types show a progress window. An assigned TestProgress form is used
            // first, centred beforehand when it is a RadForm. Otherwise the alternate progress
            // form or the marking grid is shown, depending on AlternateProgress.
            if (IsSelfPaced(presentationSettings.SessionSettings.PresentationType))
            {
                if (TestProgress != null)
                {
                    if (TestProgress is Telerik.WinControls.UI.RadForm)
                        Helpers.CenterRadForm((TestProgress as Form), null, null);
                    (TestProgress as Form).Show();
                }
                else
                {
                    if (presentationSettings.AdvancedSettings.AlternateProgress)
                        ActionPoint.TestProgressForm.Show();
                    else
                    {
                        // The grid lists the session's participants under the activity's name,
                        // takes the remote events (OnRemoteEvent) and ends the session when closed.
                        markingGrid = ActionPoint.MarkingGridForm;
                        markingGrid.Type = presentationSettings.SessionSettings.PresentationType;
                        markingGrid.Participants = Student_Class;
                        markingGrid.Presentations = presentations;
                        markingGrid.FormClosed += MarkingGridForm_FormClosed;
                        markingGrid.Show();
                    }
                }
            }

			// The graph picture is refreshed for the current question, if there is one.
			if (CurrentQuestion != null) 
			{ 
				Question q = CurrentQuestion;
				RefreshFlashGraphPicture(q.InputNumber, q.QuestionID, q.SlideNumber, q.IsSpontaneousQuestion, q.SpontaneousQuestionNumber);
			}

            // The self-paced temporary-save timer is started only when it has been created.
            if (selfPacedTempSaveResultsFileTimer != null)
            {
                selfPacedTempSaveResultsFileTimer.Start();
            }
        }

        /// <summary>
        /// Builds a LorvatorMethod root with a Command attribute and one child element named
        /// pElement that holds pValue as text. It writes this to ForWT.xml in the temp folder,
        /// deletes any old ForWT.xml under the application-data WizTeach folder, and copies the new
        /// file into place. Any exception, such as a missing WizTeach folder, returns "ERROR"
        /// instead of "OK".
        /// </summary>
        private string WriteXMLforWizTeach(string pCommand, string pElement, string pValue)
        {
            try
            {
                string applicationDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorvator");
                string filename;
                string tempname;

                XmlDocument xmlDoc = new XmlDocument();
                XmlElement elemRoot = xmlDoc.CreateElement("LorvatorMethod");
                xmlDoc.AppendChild(elemRoot);
                elemRoot.SetAttribute("Command", pCommand);
                xmlDoc.AppendChild(elemRoot);

                XmlElement elem = xmlDoc.CreateElement(pElement);
                XmlText text = xmlDoc.CreateTextNode(pValue);
                elem.AppendChild(text);
                elemRoot.AppendChild(elem);

                filename = Path.Combine(applicationDataPath, Path.Combine("WizTeach", "ForWT.xml"));
                tempname = Path.Combine(Path.GetTempPath(), "ForWT.xml");
                if (File.Exists(filename))
                    File.Delete(filename);
                TextWriter tw = new StreamWriter(tempname);
                tw.WriteLine(xmlDoc.InnerXml);
                tw.Close();
                File.Copy(tempname, filename);
                return "OK";
            }
            catch (Exception)
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Closing the marking grid stops the session. testProgressIsClosing is true only while
        /// Stop runs, and the shared MarkingGridForm reference is cleared afterwards.
        /// </summary>
        private void MarkingGridForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            testProgressIsClosing = true;
            Stop();
            testProgressIsClosing = false;
            ActionPoint.MarkingGridForm = null;
        }

        /// <summary>
        /// The closing form's DialogResult picks the results file type: Cancel means None, Abort
        /// means ClassList, and any other result leaves the setting as it was. After Stop, the form
        /// reference is cleared on whichever owner held it, the shared ActionPoint one or this
        /// instance.
        /// </summary>
        private void TestProgressForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (((Form)sender).DialogResult == DialogResult.Cancel)
                presentationSettings.SessionSettings.ResultsType = ResultsFileType.None;
            else if (((Form)sender).DialogResult == DialogResult.Abort)
                presentationSettings.SessionSettings.ResultsType = ResultsFileType.ClassList;

            testProgressIsClosing = true;
            Stop();
            testProgressIsClosing = false;
            if (sender == ActionPoint.TestProgressForm)
                ActionPoint.TestProgressForm = null;
            else
                this.TestProgressForm = null;
        }
    }

}
