/*
 * Runs a spontaneous presentation on behalf of an outside application that calls in over WCF,
 * turning its XML commands into questions posed by a PresentationPlayer. StartService loads the
 * default presentation settings and gives up unless some host is an IRemoteBase3. Otherwise it
 * runs a player over a SpontaneousPresentation and records the host session IDs and a status
 * tooltip. ProcessExternalCommand moves onto the owner control's thread, builds a Question from
 * the node, records it through ProcessQuestion and poses it. StopService stops the player and can
 * start a one-second timer that watches a named process and starts the service again once that
 * process is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

using System.ServiceModel;

using Lorvator.Data;
using Lorvator.Data.Answers;
using Answer = Lorvator.Data.Answers.Answer;
using Lorvator.Remotes;
using Lorvator.ActionPoint;
using Lorvator.ActionPoint.Forms;
using Lorvator.Flash.ExternalInterface;

using Lorvator.Shared;
using System.IO;
using System.Threading;
using System.Drawing.Imaging;

namespace Lorvator.ActionPoint.Remoting
{
	/// <summary>
	/// This class captures the interactions with the 3rd Party apps (WizTeach ) 
	/// that require a WCF Service.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class QuavoRia : IQuavoRia
	{
        
        /// <summary>
        /// The question list behind the player; ProcessQuestion reads its current question to save
        /// results, then appends the new question and moves the list on.
        /// </summary>
        SpontaneousPresentation m_presentationItems = null;
		/// <summary>
		/// Set when StartServiceEx gives up because the settings have no suitable host.
		/// </summary>
		private bool bPresentationDialogCanceled;
		/// <summary>
		/// Parallel to _visibilities: entry i there records whether form i here was visible when
		/// the session started. Both lists are rebuilt on every start.
		/// </summary>
		private ArrayList _auxilliaryForms;
		private ArrayList _visibilities;
		private Control owner = null;

		private PresentationPlayer presentation = null;
        public delegate void DoubleString(string a, string b, Lorvator.Data.Question q);

		/// <summary>
		/// Created with a one-second interval and not started; StopService starts it when given an
		/// application name, and StartServiceEx stops it. Elapsed runs on a thread-pool thread,
		/// which is why timer_Elapsed goes through owner.Invoke.
		/// </summary>
		private System.Timers.Timer timer = null;
		/// <summary>
		/// Name of the process holding the lock. While it is non-null StartService does nothing;
		/// ReleaseLock with the same name, StopService with null, or the timer finding no such
		/// process clears it.
		/// </summary>
		private string application;

		/// <summary>
		/// Session IDs of the selected hosts joined by ';'. Null when StartServiceEx gave up, an
		/// empty string when it ran but got no selected hosts.
		/// </summary>
		private string sessionID = null;
		private string statusToolTip = null;
		private bool locked = false;

        public QuavoRia()
		{
			timer = new System.Timers.Timer(1000);
			timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
			application = null;
		}

		/// <summary>
		/// Starts only when no player is running and no application holds the lock. With an owner
		/// the work runs on its thread and Invoke blocks until it ends; without one it runs on the
		/// calling thread after a trace line.
		/// </summary>
		public void StartService()
		{
			if (!IsRunning() && application == null)
			{
				GenericVoid startHandler = new GenericVoid(this.StartServiceEx);
				if (owner != null)
					owner.Invoke(startHandler);
				else
				{
					Trace.WriteLine("StartService: Owner = null?");
					StartServiceEx();
				}
			}
		}

		/// <summary>
		/// Only the holder's name releases the lock, compared ordinally and case-sensitively: a
		/// lock held by "App" survives ReleaseLock("app").
		/// </summary>
		public void ReleaseLock(string applicationName)
		{
			if (applicationName == application)
				application = null;
		}

		private void StartServiceEx()
		{
			Thread.Sleep(500);

			// Settings come fresh from the default file on each start; the changes below are made
			// on this copy before it is handed to the player.
			PresentationSettings information = PresentationSettings.FromDefaultFile();
			information.SessionSettings.PresentationType = PresentationType.Spontaneous;

			// No progress bar for WizTeach: its timers do not match the progress bar.
			information.SessionSettings.ShowProgressBar = false;
			information.HardwareSettings.UseVirtualRemotes = false;

			// No hosts at all ends the start with sessionID null and no player created.
			if (information.HardwareSettings.Hosts.Count == 0)
			{
				bPresentationDialogCanceled = true;
				sessionID = null;
				return;
			}

			bool usingFreqencyHoppers = false;
			// One IRemoteBase3 host is enough; if none is found the start is abandoned the same
			// way as with no hosts.
			foreach (HostSettings host in information.HardwareSettings.Hosts)
			{
				if (host.HostInterface is IRemoteBase3)
					usingFreqencyHoppers = true;
			}
			if (usingFreqencyHoppers == false)
			{
				// WizTeach cannot use these hosts!
				bPresentationDialogCanceled = true;
				sessionID = null;
				return;
			}

			m_presentationItems = new SpontaneousPresentation();

			presentation = new PresentationPlayer(m_presentationItems);
			if (information.SessionSettings.ParticipantListType == ParticipantListType.ParticipantList)
				presentation.Student_Class = information.SessionSettings.ParticipantList;
			// Subscribed before Run so any event raised during Run reaches
			// presentation_PresentationEvent.
			presentation.PresentationEvent += new PresentationEventHandler(presentation_PresentationEvent);
			information.SessionSettings.ShowStartStop = false;
			information.SessionSettings.ShowLoginScreen = false;
			information.SessionSettings.ResultsType = ResultsFileType.External;
			information.SessionSettings.ResultsFile = String.Empty;

			presentation.PresentationSettings = information;
			presentation.Run();

			_auxilliaryForms = new ArrayList();
			_visibilities = new ArrayList();
			if (ActionPoint.LorvatorToolbar != null)
				_auxilliaryForms.Add(ActionPoint.LorvatorToolbar);
			if (ActionPoint.PickForm != null)
				_auxilliaryForms.Add(ActionPoint.PickForm);

			foreach (Form window in _auxilliaryForms)
				_visibilities.Add(window.Visible);

			// Each selected host adds its session ID and a ';'. statusToolTip is overwritten for
			// every host that has a Status, so with several hosts it describes the last of them.
			List<IRemoteBase> hosts = information.HardwareSettings.GetSelectedHosts();
			StringBuilder session = new StringBuilder();
			if (hosts != null)
			{
				foreach (IRemoteBase host in hosts)
				{
					session.Append(host.SessionID.ToString() + ";");
					string other = "False";
					if (host.Status != null)
					{
						// Worked cases: OtherHost 0 gives "False"; OtherHost 3 gives "True";
						// OtherHost 255 gives "True" unless CCA is also 255.
						if ((host.Status.OtherHost != 0) && ((host.Status.CCA != 255) || (host.Status.OtherHost != 255)))
							other = "True";
						statusToolTip = "Session: " + host.SessionID.ToString() + Environment.NewLine + 
										"Channel: " + host.Status.Channel.ToString() + Environment.NewLine +
										"Signal: " + host.Status.CCA.ToString() + Environment.NewLine +
										"Other Hosts: " + other + Environment.NewLine +
										"Version: " + host.Version.ToString();
					}
				}
				// Drops the trailing ';': hosts 12 and 34 build "12;34;", which becomes "12;34".
				if (session.Length > 0)
					session.Remove(session.Length - 1, 1);  // remove last delimiter
			}
			sessionID = session.ToString();

			// Stopping the timer keeps the process watch from starting another session while this
			// one runs.
			if (timer != null) timer.Stop();
		}

		/// <summary>
		/// Raised only for PresentationCommand value 240 from the player, passed on with this as
		/// sender.
		/// </summary>
		public event PresentationEventHandler PresentationEvent;

		public void ProcessExternalCommand(XmlNode node)
		{
			// The engine runs on the owner's thread; under Mono a service call arrives on another (its WCF ignores the synchronization context).
			if (owner != null && owner.InvokeRequired)
			{
				// Invoke blocks the service thread until the command has finished on the owner
				// thread, and the nested call then takes the direct path.
				owner.Invoke(new Action<XmlNode>(ProcessExternalCommand), node);
				return;
			}
			if (node != null)
			{
				// With no player, only PoseQuestion does anything: it copies
				// LorvatorCommandFileDrop.xml from the temp folder into Lorvator/FileDrop under
				// local application data, replacing an earlier copy. Any error, such as a missing
				// temp file, is swallowed.
				if (presentation == null)
				{
					switch (node.Attributes["Command"].Value)
					{
						case "PoseQuestion":

							try
							{
                                string QRXCommandPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvator" + System.IO.Path.DirectorySeparatorChar + "FileDrop");

                                if (!Directory.Exists(QRXCommandPath))
								{
                                    Directory.CreateDirectory(QRXCommandPath);
									Thread.Sleep(500);
								}

                                string FileFullPath = System.IO.Path.Combine(QRXCommandPath, "LorvatorCommandFileDrop.xml");
                                string tempPath = Path.Combine(Path.GetTempPath(), "LorvatorCommandFileDrop.xml");

								File.Copy(tempPath, FileFullPath, true);
							}
							catch { }

							break;
					}
				}
				else
				{
					// A stopped player rejects every command with a message box shown on the owner
					// thread.
					if (presentation.Running == false)
					{
                        MessageBox.Show("Presentation Control is closed!");
						return;
					}

					switch (node.Attributes["Command"].Value)
					{
                        case "FlashGraph":
                            presentation.ShowFlashGraph();
                            break;

                        case "PoseQuestion":
                            // InputNumber is bumped first and then used as QuestionID, SlideNumber
                            // and InputNumber: going from 4 to 5 gives question 5, label "005" and
                            // screenshot Slide5.jpg.
                            presentation.InputNumber++;

                            Lorvator.Data.Question question = new Lorvator.Data.Question();
                            // Vote types match in any case, with or without the space, and map to
                            // MULTIPLEMARK with the same count and split answers, so "vote 3"
                            // becomes "MULTIPLEMARK 3". Anything else goes to MapQuestionType as
                            // written, not upper-cased.
                            switch (node["Type"].InnerText.ToUpper())
                            {
                                case "VOTE2":
                                case "VOTE 2":
                                    question.Type = ActionPoint.MapQuestionType("MULTIPLEMARK 2");
                                    question.SplitAnswers = true;
                                    break;

                                case "VOTE3":
                                case "VOTE 3":
                                    question.Type = ActionPoint.MapQuestionType("MULTIPLEMARK 3");
                                    question.SplitAnswers = true;
                                    break;

                                case "VOTE4":
                                case "VOTE 4":
                                    question.Type = ActionPoint.MapQuestionType("MULTIPLEMARK 4");
                                    question.SplitAnswers = true;
                                    break;

                                case "VOTE5":
                                case "VOTE 5":
                                    question.Type = ActionPoint.MapQuestionType("MULTIPLEMARK 5");
                                    question.SplitAnswers = true;
                                    break;

                                case "VOTE6":
                                case "VOTE 6":
                                    question.Type = ActionPoint.MapQuestionType("MULTIPLEMARK 6");
                                    question.SplitAnswers = true;
                                    break;

                                default:
                                    question.Type = ActionPoint.MapQuestionType(node["Type"].InnerText);
                                    question.SplitAnswers = false;
                                    break;
                            }

                            // The Answer element must be present. Points defaults to 1; a Points
                            // value that is not an integer makes Convert.ToInt32 throw
                            // FormatException, which is not caught here.
                            question.Answer = node["Answer"].InnerText;
                            question.Points = 1;
                            if (node["Points"] != null)
                                question.Points = Convert.ToInt32(node["Points"].InnerText);

                            // An advanced answer is built only when QuestionText is present;
                            // without it the question carries just Answer and Points.
                            if (node["QuestionText"] != null)
                            {
                                QuestionText ActionPointQuestionText = new QuestionText();
                                ActionPointQuestionText.SendQuestionText = true;
                                ActionPointQuestionText.Text = node["QuestionText"].InnerText;

                                IAnswerForm form = null;
                                AnswerType answerType = AnswerType.None;

                                // The answer form and AnswerType follow the question type; types
                                // not listed fall back to the simple form, as TrueFalse and YesNo
                                // do.
                                switch (question.Type)
                                {
                                    case QuestionType.Math:
                                        answerType = AnswerType.Equation;
                                        form = new Forms.AnswerForms.MathAnswerForm();
                                        break;

                                    case QuestionType.TextA:
                                    case QuestionType.TextB:
                                    case QuestionType.TextAB:
                                        answerType = AnswerType.Text;
                                        form = new Forms.AnswerForms.TextAnswerForm();
                                        break;

                                    case QuestionType.SequenceA:
                                    case QuestionType.SequenceB:
                                    case QuestionType.SequenceC:
                                    case QuestionType.SequenceD:
                                    case QuestionType.SequenceE:
                                    case QuestionType.SequenceF:
                                    case QuestionType.SequenceG:
                                    case QuestionType.SequenceH:
                                        answerType = AnswerType.Sequence;
                                        form = new Forms.AnswerForms.SequenceAnswerForm();
                                        break;

                                    case QuestionType.Numeric:
                                        answerType = AnswerType.Numeric;
                                        form = new Forms.AnswerForms.NumericAnswerForm();
                                        break;

                                    case QuestionType.TrueFalse:
                                    case QuestionType.YesNo:
                                        answerType = AnswerType.Simple;
                                        form = new Forms.AnswerForms.SimpleAnswerForm();
                                        break;

                                    case QuestionType.Textual:
                                    case QuestionType.Textual2:
                                    case QuestionType.Textual3:
                                    case QuestionType.Textual4:
                                    case QuestionType.Textual5:
                                    case QuestionType.Essay:
                                    case QuestionType.Essay2:
                                    case QuestionType.OpenResponse:
                                    case QuestionType.MultipleTextFill:
                                    case QuestionType.MultipleTextFillJumbled:
                                        answerType = AnswerType.Text;
                                        form = new Forms.AnswerForms.AnswerForm();
                                        break;

                                    default:
                                        answerType = AnswerType.Simple;
                                        form = new Forms.AnswerForms.SimpleAnswerForm();
                                        break;
                                }
                                IAdvancedAnswer AdvancedAnswer = AdvancedAnswerFactory.Create(answerType);

                                Answer answer = new Answer(answerType);
                                answer.Text = question.Answer;
                                answer.Points = question.Points;
                                (AdvancedAnswer as AdvancedAnswer).Answers.Add(answer);

                                // The form is loaded and read back without being shown; what it
                                // returns replaces both the advanced answer and the question text.
                                form.SetQuestionText(ActionPointQuestionText);
                                form.SetAnswer(question.Type, AdvancedAnswer);
                                AdvancedAnswer = form.GetAnswer();
                                question.AdvancedAnswer = AdvancedAnswer;

                                ActionPointQuestionText = form.GetQuestionText();
                                question.QuestionText = ActionPointQuestionText.Text.ToString();
                                question.UseQuestionText = true;
                            }

                            question.QuestionID = presentation.InputNumber;
                            question.SlideNumber = presentation.InputNumber;
                            question.InputNumber = presentation.InputNumber;
                            question.IsSpontaneousQuestion = false;


                            presentation.CurrentQuestion = question;

                            // Must run before PoseQuestion: ProcessQuestion saves the previous
                            // current question and adds this one to the list.
                            ProcessQuestion(question.QuestionID.ToString("D3"), "WizTeach Question", question);

                            // Get ScreenShot from File, Delete file after copy to Flash path, repath AP Question Image
                            string OriginalJPGScreenShotPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvator" + System.IO.Path.DirectorySeparatorChar + "LorvatorScreenShot.jpg");

                            // The screenshot is copied to SlideN.jpg in the Flash screenshot
                            // folder, replacing an earlier file; a failed delete is ignored
                            // because Copy overwrites anyway.
                            if (File.Exists(OriginalJPGScreenShotPath))
                            {
                                FlashPath FlashPath = new FlashPath();
                                string SlideNumber = "Slide" + question.SlideNumber.ToString() + ".jpg";
                                string JPGScreenShotLorvatorTempFlashScreenshots = Path.Combine(FlashPath.RootLorvatorTempFlashScreenshots, SlideNumber);

                                try
                                {
                                    if (File.Exists(JPGScreenShotLorvatorTempFlashScreenshots))
                                        File.Delete(JPGScreenShotLorvatorTempFlashScreenshots);
                                }
                                catch (Exception Exc)
                                { }

                                File.Copy(OriginalJPGScreenShotPath, JPGScreenShotLorvatorTempFlashScreenshots, true);

                                // Copying into a new Bitmap and disposing the file-backed one
                                // releases the lock GDI+ keeps on SlideN.jpg, so a later copy to
                                // that name can succeed.
                                using (Image image = new Bitmap(JPGScreenShotLorvatorTempFlashScreenshots))
                                {
                                    question.Image = new Bitmap(image);
                                }
                            }
                            presentation.PoseQuestion(question);
                            break;

                        case "StopQuestion":
                            presentation.StopQuestion();
                            break;
                    }
				}
			}
		}

        /// <summary>
        /// Zero when no player exists; otherwise the number of questions in the player's current
        /// presentation.
        /// </summary>
        public int CountQuestions()
        {
            if (presentation != null)
                return presentation.CurrentPresentation.Questions.Count;
            else return 0;            
        }

        /// <summary>
        /// Runs on the owner thread, in order: stop the question, clear the spontaneous question
        /// list, move spontaneous answers, then StopWT(false, QRXfilename). Any failure is traced
        /// and the player is dropped anyway. Unlike StopService it leaves the lock and the timer
        /// untouched.
        /// </summary>
        public void StopService_WizTeach(string QRXfilename)
		{
            if (presentation != null)
			{
				if (presentation.Running == true)
				{
					try
					{
						GenericVoid showQuestionResults = new GenericVoid(presentation.StopQuestion);
                        owner.Invoke(showQuestionResults);

                        GenericVoid ClearList = new GenericVoid(presentation.ClearSpontaneousQuestionList);
                        owner.Invoke(ClearList);

                        GenericVoid MoveAnswers = new GenericVoid(presentation.MoveSpontaneousAnswers);
                        owner.Invoke(MoveAnswers);

						GenericBool2 saveToDB = new GenericBool2(presentation.StopWT);
                        owner.Invoke(saveToDB, new object[] { false, QRXfilename });
					}
					catch (Exception exc)
					{
						Trace.WriteLine(exc.ToString());
					}
				}
				presentation = null;
                GC.Collect();
            }
		}

		public void StopService(string Application)
		{
			if (presentation != null)
			{
				// Same first three steps as StopService_WizTeach, ending with Stop instead of
				// StopWT; here exceptions are not caught, and the player is kept if one is thrown.
				if (presentation.Running == true)
				{
					GenericVoid showQuestionResults = new GenericVoid(presentation.StopQuestion);
                    owner.Invoke(showQuestionResults);

                    GenericVoid ClearList = new GenericVoid(presentation.ClearSpontaneousQuestionList);
                    owner.Invoke(ClearList);

                    GenericVoid MoveAnswers = new GenericVoid(presentation.MoveSpontaneousAnswers);
                    owner.Invoke(MoveAnswers);

					GenericBool stopPresentation = new GenericBool(presentation.Stop);
					owner.Invoke(stopPresentation);
				}

				// The lock is set even to null, which releases an earlier holder; a non-null name
				// starts the timer on the owner thread to watch that process.
				application = Application;
				if (application != null)
				{
					GenericVoid stopTimer = new GenericVoid(timer.Start);
					owner.Invoke(stopTimer);
				}
				presentation = null;
                GC.Collect();
			}
		}

		public void KeepAlive()
		{
			// This is a no-op -- but keeps the Service "Alive"
		}

		public bool IsRunning()
		{
			if (presentation != null)
			{
				return presentation.Running;
			}
			return false;
		}

		public string SessionID
		{
			get { return sessionID; }
		}

		public string StatusToolTip
		{
			get { return statusToolTip; }
		}

		public Control Owner
		{
			set { owner = value; }
		}

		/// <summary>
		/// With a lock holder it stops the timer and looks for processes of that name, given
		/// without the .exe extension. If none is found it clears the lock and runs StartService on
		/// the owner thread; otherwise it restarts the timer. With no holder the tick does nothing
		/// and the timer keeps running.
		/// </summary>
		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (application != null && application != String.Empty)
			{
				timer.Stop();
				Process[] tray = Process.GetProcessesByName(application);
				if (tray.Length == 0)
				{
					Trace.WriteLine("LorvatorTray: Process[ " + application + " ] not found - Restarting Tray");
					application = null;
					GenericVoid doRestart = new GenericVoid(this.StartService);
					owner.Invoke(doRestart);
				}
				else
					timer.Start();
			}
		}

		/// <summary>
		/// Questions raised by the player go through the same ProcessQuestion path as external ones
		/// but are not posed here; StopPoseQuestion stops the current question, and value 240 is
		/// forwarded to PresentationEvent subscribers.
		/// </summary>
		private void presentation_PresentationEvent(object sender, PresentationEventArgs e)
		{
            if (e.Command == PresentationCommand.SpontaneousQuestion)
			{
				Lorvator.Data.Question question = e.Value as Lorvator.Data.Question;
				ProcessQuestion(question.QuestionID.ToString("D3"), "Instructor Remote Question", question);
			}
			else if (e.Command == PresentationCommand.StopPoseQuestion)
			{
				presentation.StopQuestion();
			}
			else if (e.Command == (PresentationCommand)240)
			{
				if (PresentationEvent != null)
					PresentationEvent(this, e);
			}
		}

		/// <summary>
		/// Raises ContextMenuEvent on the calling thread with null event data.
		/// </summary>
		public void ShowContextMenu()
		{
			OnContextMenuEvent(this, null);
		}

		public virtual void OnContextMenuEvent(object sender, System.EventArgs e)
		{
			if (ContextMenuEvent != null)
			{
				ContextMenuEvent(this, e);
			}
		}

		/// <summary>
		/// Inner workings of managing questions inserted into a presentation from an external 3rd Party source (like WizTeach)
		/// </summary>
		private void ProcessQuestion(string num, string text, Lorvator.Data.Question q)
		{
			// Results of the current question are saved before q is added, but only when q has a
			// positive InputNumber and the list already holds a current question. The first
			// question after a start finds the list empty, so nothing is saved.
			if (q.InputNumber > 0 && m_presentationItems.Questions.Count > 0 && m_presentationItems.CurrentQuestion != null)
				presentation.SaveGraphXmlAndPoints(m_presentationItems.CurrentQuestion.InputNumber, m_presentationItems.CurrentQuestion.QuestionID,
										m_presentationItems.CurrentQuestion.IsSpontaneousQuestion, m_presentationItems.CurrentQuestion.SpontaneousQuestionNumber);
			m_presentationItems.AddQuestion(q);

			// Next runs after AddQuestion, so the list already holds q when it moves on.
			m_presentationItems.Next();
		}

		/// <summary>
		/// Raised by OnContextMenuEvent, which ShowContextMenu calls.
		/// </summary>
		public event EventHandler ContextMenuEvent;
	}
}
