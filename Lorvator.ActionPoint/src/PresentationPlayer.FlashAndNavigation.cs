/*
 * Handles the live side of a running session: it records answers submitted from a manual
 * presentation, builds FlashQuestion records for the flash graph queue, refreshes slide
 * screenshots for QVR, the flash preview folder and collaboration, settles game points, and turns
 * navigation requests into PresentationEvent notifications. Answers pass through the
 * changed-answer check, are normalized, and are recorded in Student_Class before the answer events
 * are raised. CreateFlashQuestion adds to the running totalPoints or globaltotalPoints fields on
 * each call, so calling it once per question in presentation order keeps TotalPoints cumulative.
 * The flashGameController.IsRemoteEvent flag gates scoring in SaveGraphXmlAndPoints and is cleared
 * by CleanUp_Points_Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Windows.Forms;

using Interact.Design;

using Lorvator.ActionPoint.VirtualRemote;
using Lorvator.Activation;
using Lorvator.Collaboration;
using Lorvator.Data;
using Lorvator.Flash;
using Lorvator.Flash.ExternalInterface;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Utility;
using QuestionType = Lorvator.Shared.QuestionType;

using Telerik.WinControls;

namespace Lorvator.ActionPoint
{
	public partial class PresentationPlayer : ILorvatorToolbarHost
	{
		#region Public Methods

		#region QVR Support
		/// <summary>
		/// Acknowledges help on hostManager[0] for each given remote ID that no qvrSeatMap entry's
		/// value carries as its RemoteID; seated QVR remotes are left alone.
		/// </summary>
		public void ClearHardwareHelpRequests(short[] remoteIDs)
		{
			{
				// The filter is deferred and runs during the foreach. Example: remoteIDs {3, 7}
				// where one seat value has RemoteID 7 acknowledges only remote 3.
				IEnumerable<short> remoteIdsToClear = remoteIDs.Where(rid => qvrSeatMap.Where(kvp => kvp.Value.RemoteID == rid).Any() == false);
				foreach (var remoteIdToClear in remoteIdsToClear)
				{
					hostManager[0].AcknowledgeHelp(remoteIdToClear);
				}
			}
		}

		//QVR & IRLite - inform specific receiver of current quiz test number
		private void NotifyOfTestNumber(Participant p)
		{
			// The test number is copied onto the participant before the self-paced event is built,
			// so the event carries the current quiz test number.
			p.TestNumber = this.CurrentPresentation.TestNumber;
			RemoteEventArgs e = CreateSelfPacedRemoteEvent(p);
			OnRemoteEvent(e);
		}

		/// <summary>
		/// for QVR to process SpontaneousQuestions
		/// </summary>
		Question GetSpontaneousQuestionWithSlideNumber(int iSlideNumber)
		{
			// Linear search that returns the first spontaneous question on the slide, or null when
			// none matches.
			Question q = null;
			foreach (Question tempQ in this.spontaneousQuestions)
			{
				if (tempQ.SlideNumber == iSlideNumber)
				{
					q = tempQ;
					break;
				}
			}
			return q;
		}
		#endregion

		public void SubmitAnswer(Guid applicationID, Lorvator.ActionPoint.Presentation.ManualPresentation.ParticipantResponse participantResponse)
		{
			// PlayerIndex indexes ParticipantList.Participants; an index at or beyond the count
			// returns without recording anything.
			if (participantResponse.PlayerIndex >= ParticipantList.Participants.Count) return;
			Participant participant = ParticipantList.Participants[participantResponse.PlayerIndex];
			// LoginTime is stamped only on the participant's first submission.
			if (participant.LoginTime == null)
			{
				participant.LoginTime = DateTime.Now;
			}
			string ans = participantResponse.Answer;
			IPresentation pres = CurrentPresentation;
			Question question = CurrentQuestion;

			bool ok = true;
			// A different answer to an already answered question is dropped unless
			// AllowChangedAnswers is set; resubmitting the same text passes and is recorded again.
			Answer existing = participant.GetAnswer(question.QuestionID);
			if (existing != null)
			{
				if (existing.Text != ans)
				{
					if (!presentationSettings.SessionSettings.AllowChangedAnswers) ok = false;
				}
			}
			if (!ok) return;

			AnswerEventArgs e = new AnswerEventArgs();
			RemoteAnswer ra = new RemoteAnswer();

			// Whole words are matched case-insensitively and turned into single-letter codes, so
			// "yes" becomes "Y"; any other answer, such as "b", keeps its original case.
			switch (ans.ToUpper())
			{
				case ("YES"):
					ans = "Y";
					break;
				case ("NO"):
					ans = "N";
					break;
				case ("TRUE"):
					ans = "T";
					break;
				case ("FALSE"):
					ans = "F";
					break;
			}
			// Milliseconds since the question was posed, rounded; 2.3456 seconds gives 2346.
			int timestamp = (int)Math.Round(DateTime.Now.Subtract(QuestionPoseTime).TotalMilliseconds);
			// The answer is stored before any event is raised, so handlers see it already
			// recorded.
			Student_Class.RecordAnswer(question.QuestionID, participant.RemoteID, ans, presentationSettings.SessionSettings.AllowChangedAnswers, isSpontaneousQuestion, currentTake, timestamp);//record the answer

			ra.Answer = ans;
			ra.Question = question.QuestionID;
			ra.TimeStamp = timestamp;
			// Response holds the UTF-8 bytes of the normalized answer, not the raw input.
			ra.Response = System.Text.Encoding.UTF8.GetBytes(ans);

			e.Answer = ra;
			e.Remote = participant.RemoteID;

			// The answers dictionary is keyed by remote, so OnAnswerEvent fires only on a remote's
			// first recorded answer and stores the question index; the chart manager and flash
			// points below still receive every accepted submission.
			if (!answers.ContainsKey(e.Remote))
			{
				this.OnAnswerEvent(e);
				answers.Add(e.Remote, PresentationPlayer.CurrentQuestionIndex);
			}

			ActionPoint.ChartManager.OnAnswerEvent(this, e);

			SendPointsToFlash(participant.RemoteID, ra);
		}

		public void CreateFlashQuestion(Question question)
		{
			// Only questions with a non-zero Type are queued. Any exception is traced as Error
			// 2134 and also shown in a message box.
			FlashQuestion flashQuestion = new FlashQuestion();
			try
			{

				if (question.Type != 0)
				{
					flashQuestion.InputNumber = question.InputNumber;
					flashQuestion.QuestionNumber = question.QuestionID;
					flashQuestion.TotalQuestions = CurrentPresentation.GetTotalQuestions();
					// Every branch of the switch below, including default, replaces this text.
					flashQuestion.QuestionType = "Please add QuestionType here!";

					if (question.IsSpontaneousQuestion) flashQuestion.Name = "SpontaneousQuestion";
					else flashQuestion.Name = "Question";
					// ToggleAnswer is passed to flash as the string "True" or "False", not as a
					// bool.
					if (presentationSettings.ChartSettings.ShowAnswers) flashQuestion.ToggleAnswer = "True";
					else flashQuestion.ToggleAnswer = "False";

					// Page and short alpha types and the generic rating and mark-scale types map
					// to "TextInput". Multiple mark types become "VoteMultipleMark" when
					// SplitAnswers is set and "MultipleMark" otherwise. Fixed rating scales set a
					// range text in QuestionTypeMode, and any unlisted type falls back to
					// "MultipleChoice".
					switch (question.Type)
					{
						case QuestionType.PageOfText:
						case QuestionType.PageOfPictures:
							flashQuestion.QuestionType = "TextInput";
							break;
						case QuestionType.MultipleChoice2:
						case QuestionType.MultipleChoice3:
						case QuestionType.MultipleChoice4:
						case QuestionType.MultipleChoice5:
						case QuestionType.MultipleChoice6:
						case QuestionType.MultipleChoice_2_OTO:
						case QuestionType.MultipleChoice_3_OTO:
						case QuestionType.MultipleChoice_4_OTO:
						case QuestionType.MultipleChoice_5_OTO:
						case QuestionType.MultipleChoice_6_OTO:
						case QuestionType.MultipleChoiceSplitForGraphs_2:
						case QuestionType.MultipleChoiceSplitForGraphs_3:
						case QuestionType.MultipleChoiceSplitForGraphs_4:
						case QuestionType.MultipleChoiceSplitForGraphs_5:
						case QuestionType.MultipleChoiceSplitForGraphs_6:
							flashQuestion.QuestionType = "MultipleChoice";
							break;
						case QuestionType.YesNo:
							flashQuestion.QuestionType = "YesNo";
							break;
						case QuestionType.TrueFalse:
							flashQuestion.QuestionType = "TrueFalse";
							break;
						case QuestionType.ShortAnswerNumeric:
							flashQuestion.QuestionType = "Numeric";
							break;
						case QuestionType.ShortAnswerAlpha:
						case QuestionType.ShortAnswerAlphaSingleLine:
							flashQuestion.QuestionType = "TextInput";
							break;
						case QuestionType.MultipleMark2:
						case QuestionType.MultipleMark3:
						case QuestionType.MultipleMark4:
						case QuestionType.MultipleMark5:
						case QuestionType.MultipleMark6:
						case QuestionType.MultipleMark_2_OTO:
						case QuestionType.MultipleMark_3_OTO:
						case QuestionType.MultipleMark_4_OTO:
						case QuestionType.MultipleMark_5_OTO:
						case QuestionType.MultipleMark_6_OTO:
						case QuestionType.MultipleMarkSplitForGraphs_2:
						case QuestionType.MultipleMarkSplitForGraphs_3:
						case QuestionType.MultipleMarkSplitForGraphs_4:
						case QuestionType.MultipleMarkSplitForGraphs_5:
						case QuestionType.MultipleMarkSplitForGraphs_6:
							if (question.SplitAnswers)
								flashQuestion.QuestionType = "VoteMultipleMark";
							else
								flashQuestion.QuestionType = "MultipleMark";
							break;
						case QuestionType.RatingScale_1_10:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "1-10";
							break;
						case QuestionType.RatingScale_1_100:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "1-100";
							break;
						case QuestionType.RatingScale_1_5:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "1-5";
							break;
						case QuestionType.RatingScale_1_7:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "1-7";
							break;
						case QuestionType.RatingScale__3_to_3:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "-3+3";
							break;
						case QuestionType.RatingScale__5_to_5:
							flashQuestion.QuestionType = "RatingScale";
							flashQuestion.QuestionTypeMode = "-5+5";
							break;
						case QuestionType.RatingScale:
						case QuestionType.RatingScaleNumeric:
						case QuestionType.MultipleMarkScale:
							flashQuestion.QuestionType = "TextInput";
							break;
						case QuestionType.SimpleSequence_2:
						case QuestionType.SimpleSequence_3:
						case QuestionType.SimpleSequence_4:
						case QuestionType.SimpleSequence_5:
						case QuestionType.SimpleSequence_6:
						case QuestionType.SimpleSequence_7:
						case QuestionType.SimpleSequence_8:
						case QuestionType.SimpleSequence_9:
							flashQuestion.QuestionType = "SimpleSequence";
							break;
						default:
							flashQuestion.QuestionType = "MultipleChoice";
							break;
					}

					flashQuestion.Demographic = question.Demographic;
					flashQuestion.IsSpontaneousQuestion = question.IsSpontaneousQuestion;
					flashQuestion.SpontaneousQuestionNumber = question.SpontaneousQuestionNumber;

					// A correct answer equal to sNONE, compared case-insensitively, is sent as an
					// empty string.
					FlashGraphsAnswer flashAnswer = flashGraphController.GetAdvancedAnswer(question, question.Answer);
					if (flashAnswer.CorrectAnswer.ToUpper() == sNONE.ToUpper()) flashAnswer.CorrectAnswer = "";
					flashQuestion.CorrectAnswer = flashAnswer.CorrectAnswer;
					flashQuestion.AnswerType = "";

					// A demographic question reports its group count as AnswerType. Other types
					// get the letters of their choices, but multiple mark types get them only when
					// SplitAnswers is set; every other case keeps the empty string.
					if (question.Demographic != null)
					{
						flashQuestion.AnswerType = question.DemographicGroup.Count.ToString();
					}
					else
					{

						switch (question.Type)
						{
							case QuestionType.MultipleMark_2_OTO:
							case QuestionType.MultipleMarkSplitForGraphs_2:
							case QuestionType.MultipleMark2:
								if (question.SplitAnswers)
									flashQuestion.AnswerType = "AB";
								break;
							case QuestionType.MultipleMark_3_OTO:
							case QuestionType.MultipleMarkSplitForGraphs_3:
							case QuestionType.MultipleMark3:
								if (question.SplitAnswers)
									flashQuestion.AnswerType = "ABC";
								break;
							case QuestionType.MultipleMark_4_OTO:
							case QuestionType.MultipleMarkSplitForGraphs_4:
							case QuestionType.MultipleMark4:
								if (question.SplitAnswers)
									flashQuestion.AnswerType = "ABCD";
								break;
							case QuestionType.MultipleMark_5_OTO:
							case QuestionType.MultipleMarkSplitForGraphs_5:
							case QuestionType.MultipleMark5:
								if (question.SplitAnswers)
									flashQuestion.AnswerType = "ABCDE";
								break;
							case QuestionType.MultipleMark_6_OTO:
							case QuestionType.MultipleMarkSplitForGraphs_6:
							case QuestionType.MultipleMark6:
								if (question.SplitAnswers)
									flashQuestion.AnswerType = "ABCDEF";
								break;
							case QuestionType.MultipleChoice2:
							case QuestionType.MultipleChoiceSplitForGraphs_2:
							case QuestionType.MultipleChoice_2_OTO:
								flashQuestion.AnswerType = "AB";
								break;
							case QuestionType.MultipleChoice3:
							case QuestionType.MultipleChoiceSplitForGraphs_3:
							case QuestionType.MultipleChoice_3_OTO:
								flashQuestion.AnswerType = "ABC";
								break;
							case QuestionType.MultipleChoice4:
							case QuestionType.MultipleChoiceSplitForGraphs_4:
							case QuestionType.MultipleChoice_4_OTO:
								flashQuestion.AnswerType = "ABCD";
								break;
							case QuestionType.MultipleChoice5:
							case QuestionType.MultipleChoiceSplitForGraphs_5:
							case QuestionType.MultipleChoice_5_OTO:
								flashQuestion.AnswerType = "ABCDE";
								break;
							case QuestionType.MultipleChoice6:
							case QuestionType.MultipleChoiceSplitForGraphs_6:
							case QuestionType.MultipleChoice_6_OTO:
								flashQuestion.AnswerType = "ABCDEF";
								break;
							case QuestionType.YesNo:
								flashQuestion.AnswerType = "YN";
								break;
							case QuestionType.TrueFalse:
								flashQuestion.AnswerType = "TF";
								break;
						}
					}

					// Totals are running sums kept across calls. With global points of 10, the
					// third queued question gets Points 10 and TotalPoints 30. Otherwise each
					// question's own Points are added to totalPoints, and the total is also
					// written back to question.Points_Total.
					flashQuestion.Points = 0;
					if (presentationSettings.SessionSettings.UseGlobalPoints)
					{
						if (question.Type != 0)
						{
							flashQuestion.Points = presentationSettings.SessionSettings.GlobalPoints;
							globaltotalPoints += presentationSettings.SessionSettings.GlobalPoints;
						}
						flashQuestion.TotalPoints = globaltotalPoints;
						question.Points_Total = globaltotalPoints;
					}
					else
					{
						if (question.Type != 0)
						{
							totalPoints += question.Points;
						}
						flashQuestion.Points = question.Points;
						flashQuestion.TotalPoints = totalPoints;
						question.Points_Total = totalPoints;
					}

					flashQuestion.SlideNumber = question.SlideNumber;
					// If the participant count cannot be read, flash is told there are zero
					// remotes instead of the error stopping the queueing.
					try
					{
						flashQuestion.TotalRemotes = Student_Class.CurrentParticipants;
					}
					catch
					{
						flashQuestion.TotalRemotes = 0;
					}

					// The finished record is queued on the graph controller and not sent at once.
					flashGraphController.AddQueueQuestion(flashQuestion);
				}
			}
			catch (Exception e)
			{
				string sE = "Error 2134: " + e.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		/// <summary>
		/// An image of exactly 512x384 is cloned, so the question owns its own copy; any other size
		/// is scaled through the proportional resize helper to QVR_IMAGE_SIZE. RevisionCount is
		/// bumped each time, the flash preview is overwritten from the unscaled image, and the QVR
		/// slide is re-sent only while a question is being posed.
		/// </summary>
		public void UpdateQuestionImage(Image image, Image highQualityImage)
		{
			if (CurrentQuestion != null)
			{
				Question q = CurrentQuestion;
				Image qvrImage = null;
				if (image.Width != 512
					|| image.Height != 384)
				{
                    Size size = GraphicsUtils.ResizeSizeProportionallyToSize(image.Size,
                        VirtualPresentationManager.QVR_IMAGE_SIZE);
                    qvrImage = Interact.Design.Utility.ReSizeImage(size.Height, size.Width, image);
				}
                else
                    qvrImage = (Image)image.Clone();
				q.Image = qvrImage;
				q.RevisionCount++;
				UpdateFlashGraphScreenShot(image, q, true);

                if (IsPosing)
					SendQVRSlide(CurrentQuestion, IsPosing, null);

				if (this.PresentationSettings.HardwareSettings.CollaborationEnabled)
				{
					Image iToSendToCollaboration;
					// Collaboration gets the high-quality image when one is given, and the plain
					// screenshot otherwise.
					if (highQualityImage != null)
						iToSendToCollaboration = highQualityImage;
					else
						iToSendToCollaboration = image;
					SendCollaborationEvent(CollaborationCommand.UpdateScreenShot, iToSendToCollaboration);
				}
			}
		}

		/// <summary>
		/// Base64 version of UpdateQuestionImage: the string is decoded, and if it is not 512x384
		/// it is resized and re-encoded as PNG; otherwise the original string is stored unchanged.
		/// </summary>
		public void UpdateQuestionBase64Image(string base64Image, string highQualityBase64Image)
		{
			if (CurrentQuestion != null)
			{
				Question q = CurrentQuestion;
				// The decoded image is disposed when this block ends, so every use of it,
				// including the preview and collaboration sends, must stay inside it.
				using (Image qvrImage = Data.Data.ConvertBase64ToImage(base64Image))
				{
					if (qvrImage.Width != 512
						|| qvrImage.Height != 384)
					{
                        Size qvrSize = GraphicsUtils.ResizeSizeProportionallyToSize(qvrImage.Size,
                            VirtualPresentationManager.QVR_IMAGE_SIZE);
						using (Image finalQvrImage = Interact.Design.Utility.ReSizeImage(qvrSize.Height, qvrSize.Width, qvrImage))
						{
							base64Image = Data.Data.ConvertImageToBase64String(finalQvrImage, ImageFormat.Png);
						}
					}
					q.Base64ImageString = base64Image;
					q.RevisionCount++;

					// The preview is built from the decoded image at its original size, not from
					// the resized QVR version.
					UpdateFlashGraphScreenShot(qvrImage, q, true);

					if (IsPosing)
						SendQVRSlide(CurrentQuestion, IsPosing, null);

					if (this.PresentationSettings.HardwareSettings.CollaborationEnabled)
					{
						if (highQualityBase64Image != null)
						{
							// The high-quality image is decoded only for this send and disposed
							// right after it.
							using (Image highQualityImage = Data.Data.ConvertBase64ToImage(highQualityBase64Image))
							{
								SendCollaborationEvent(CollaborationCommand.UpdateScreenShot, highQualityImage);
							}
						}
						else
							SendCollaborationEvent(CollaborationCommand.UpdateScreenShot, qvrImage);
					}
				}
			}
		}

		/// <summary>
		/// This overload keeps an existing preview file and writes only when none exists.
		/// </summary>
		private void UpdateFlashGraphScreenShot(Image image, Question question)
		{
			UpdateFlashGraphScreenShot(image, question, false);
		}
		private void UpdateFlashGraphScreenShot(Image image, Question question, bool overwriteExisting)
		{
			// When fullSizeScreenShot is set, it replaces the given image and always overwrites
			// the preview.
			if (fullSizeScreenShot != null)
			{
				image = fullSizeScreenShot;
				overwriteExisting = true;
			}

			// Nothing is written for a null image or for an existing file that may not be
			// overwritten.
			if (image == null || ((overwriteExisting == false) && FlashScreenShotExists(question)))
				return;

			string path = flashGraphController.ScreenShotsPath;
            Size imgSize = FlashGraphController.PreferredSlidePreviewSize;

			// The image is resized to PreferredSlidePreviewSize when it differs and saved as JPEG
			// to ScreenShotsPath, for example Slide5.jpg for slide 5. It is encoded to memory
			// first, so the file is created only after encoding succeeds.
			Image resizedImage = image;
			if (resizedImage.Width != imgSize.Width
				|| resizedImage.Height != imgSize.Height)
			{
				Size resizedSize = GraphicsUtils.ResizeSizeProportionallyToSize(image.Size, imgSize);
				resizedImage = Interact.Design.Utility.ReSizeImage(resizedSize.Height, resizedSize.Width, image);
			}
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					resizedImage.Save(ms, ImageFormat.Jpeg);
					using (FileStream fs = new FileStream(Path.Combine(path, "Slide" + question.SlideNumber.ToString() + ".jpg"), FileMode.Create))
					{
						ms.WriteTo(fs);
					}
				}
				System.Diagnostics.Debug.WriteLine("GetSlidePreview: " + Path.Combine(path, "Slide" + question.SlideNumber.ToString() + ".jpg"));
			}
			catch (Exception ex)
			{
				// Write failures are only traced.
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
			finally
			{
				// Only a resized copy made here is disposed; the caller's image is left alone.
				if (resizedImage != image) resizedImage.Dispose();
			}
			// The preview is reloaded even when the write failed.
			flashGraphController.ReloadScreenPreview(question.SlideNumber);
		}
		private bool FlashScreenShotExists(Question question)
		{
			// Without a graph controller, no screenshot is treated as present.
			if (flashGraphController == null)
				return false;
			string path = Path.Combine(
				flashGraphController.ScreenShotsPath, "Slide" + question.SlideNumber.ToString() + ".jpg");
			return File.Exists(path);
		}

		/// <summary>
		/// Game points are updated only for a remote event while the flash game is on, and only for
		/// a scored, non-demographic question whose answer is not sNONE. Errors are traced as Error
		/// 2135 and not shown.
		/// </summary>
		void CleanUp_Points_Current(
			int pInputNumber,
			int pQuestionNumber,
			bool pIsSpontaneousQuestion,
			int pSpontaneousQuestionNumber)
		{
			try
			{
				int iGameScoringOption = this.GameScoringOption;

				if (flashGameController.IsRemoteEvent && flashGameController.IsFlashGameOn && CurrentQuestion.Demographic == null && CurrentQuestion.Type != 0 && CurrentQuestion.Answer.ToUpper() != sNONE.ToUpper())
				{
					Student_Class.GamePoints_Update(this.CurrentQuestion, iGameScoringOption);
				}

				// A reposed question uses its own InputNumber instead of the caller's.
				int paceMaker_Override = pInputNumber;
				if (CurrentQuestion.Repose)
					paceMaker_Override = CurrentQuestion.InputNumber;

				flashGraphController.CleanUp_Points_Current(
					paceMaker_Override, pQuestionNumber, pIsSpontaneousQuestion, pSpontaneousQuestionNumber, flashGameController.IsRemoteEvent);
				// The flag is cleared so that a later call with no new remote event scores
				// nothing.
				flashGameController.IsRemoteEvent = false;
			}
			catch (Exception ex)
			{
				string sE = "Error 2135: " + ex.ToString();
				Trace.WriteLine(sE);
			}
		}

		/// <summary>
		/// Settles points only when a remote event is pending. A spontaneous question always
		/// qualifies; any other needs a positive question number, so question 0 does nothing.
		/// </summary>
		public void SaveGraphXmlAndPoints(
			int pInputNumber,
			int pQuestionNumber,
			bool pIsSpontaneousQuestion,
			int pSpontaneousQuestionNumber)
		{
			try
			{
				bool process = false;
				if (pIsSpontaneousQuestion && flashGameController.IsRemoteEvent)
					process = true;
				else // if not spontaneous
				{
					if (pQuestionNumber > 0 && flashGameController.IsRemoteEvent)
						process = true;
				}


				if (process)
				{
					Trace.WriteLine("  SaveGraphXmlAndPoints...InputNumber: " + pInputNumber);
					CleanUp_Points_Current(
						pInputNumber,
						pQuestionNumber,
						pIsSpontaneousQuestion,
						pSpontaneousQuestionNumber);
				}
			}
			catch (Exception ex)
			{
				string sE = "Error 2136: " + ex.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		/// <summary>
		/// Only while running a Flash-type presentation with the game hidden is ShowFlashGame
		/// marshalled onto the parent's UI thread.
		/// </summary>
		private void RunTheGame()
		{

			if (running)
			{
				if (presentationSettings.SessionSettings.PresentationType == PresentationType.Flash && !flashGameController.IsFlashGameVisible)
				{
					GenericVoid del = new GenericVoid(ShowFlashGame);
					parent.Invoke(del);
				}
			}
		}

		/// <summary>
		/// While the quandary game is on, this only brings the game forward and does not navigate.
		/// Otherwise it moves to the next question and raises NextQuestion. If the question reached
		/// was the last and is still last after the handlers run, a QuestionNone placeholder on the
		/// same slide is posed. With randomized order Next is not called here and lastQuestion
		/// stays false, so no placeholder is posed.
		/// </summary>
		private void CallPresentationNextQuestion()
		{
			try
			{
				//for flash games: always return the good path
				if (presentationSettings.GameSettings.IsQuandaryGameOn)
				{
					RunTheGame();
				}
				else
				{
					issuedProceedCommand = true;
					bool lastQuestion = false;
					if (!presentationSettings.SessionSettings.RandomizeQuestionOrder)
					{
						CurrentPresentation.Next();
						lastQuestion = CurrentPresentation.Questions.Count - 1 == CurrentPresentation.Questions.IndexOf(CurrentQuestion);
					}
					PresentationEventArgs e = new PresentationEventArgs();
					e.Command = PresentationCommand.NextQuestion;
					OnPresentationEvent(e);
					if (lastQuestion && CurrentPresentation.Questions.Count - 1 == CurrentPresentation.Questions.IndexOf(CurrentQuestion))
					{
						// The placeholder is posed only when the current question is real
						// (non-zero ID), so a placeholder is not posed over another one.
						if (CurrentQuestion != null && CurrentQuestion.QuestionID != 0)
						{
							Question q = new Question();
							q.Type = QuestionType.QuestionNone;
							q.SlideNumber = CurrentQuestion.SlideNumber;
							PoseQuestion(q);
						}
					}
				}
			}
			catch (Exception ex)
			{
				string sE = "Error 2137: " + ex.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		private void CallPresentationNextSlide()
		{
			PresentationEventArgs e = new PresentationEventArgs();
			e.Command = PresentationCommand.NextSlide;
			OnPresentationEvent(e);
		}

		/// <summary>
		/// Same game check as going forward. After PreviousQuestion is raised, a presentation
		/// without visual questions shows QuestionForm for the current question, invoking Show and
		/// Refresh on the form's own thread.
		/// </summary>
		private void CallPresentationPreviousQuestion()
		{
			try
			{
				//for flash games: always return the good path
				if (presentationSettings.GameSettings.IsQuandaryGameOn)
				{
					RunTheGame();
				}
				else
				{
					issuedProceedCommand = true;
					CurrentPresentation.Previous();
					PresentationEventArgs e = new PresentationEventArgs();
					e.Command = PresentationCommand.PreviousQuestion;
					OnPresentationEvent(e);
					if (!CurrentPresentation.HasVisualQuestions)
					{
						ActionPoint.QuestionForm.QuestionNumber = CurrentQuestion.QuestionID;
						ActionPoint.QuestionForm.TopLevel = true;
						GenericVoid gShow = new GenericVoid(ActionPoint.QuestionForm.Show);
						ActionPoint.QuestionForm.Invoke(gShow);
						ActionPoint.QuestionForm.Invoke(new Action(ActionPoint.QuestionForm.Refresh));
					}
				}
			}
			catch (Exception ex)
			{
				string sE = "Error 2138: " + ex.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		private void CallPresentationPreviousSlide()
		{
			PresentationEventArgs e = new PresentationEventArgs();
			e.Command = PresentationCommand.PreviousSlide;
			OnPresentationEvent(e);
		}

		/// <summary>
		/// Advances by item with the same game check and error handling as question navigation.
		/// </summary>
		private void CallPresentationNextItem()
		{
			try
			{
				//for flash games: always return the good path
				if (presentationSettings.GameSettings.IsQuandaryGameOn)
				{
					RunTheGame();
				}
				else
				{
					issuedProceedCommand = true;
					CurrentPresentation.NextItem();
					PresentationEventArgs e = new PresentationEventArgs();
					e.Command = PresentationCommand.NextItem;
					OnPresentationEvent(e);
				}
			}
			catch (Exception ex)
			{
				string sE = "Error 2137c: " + ex.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		/// <summary>
		/// No game check is made here. After JumpTo, a BasePresentation reports the original slide
		/// number of the question it landed on, and that number replaces the requested one in the
		/// SlideChange event.
		/// </summary>
		private void CallPresentationGoToSlide(int pSlideNumber)
		{
			try
			{
				issuedProceedCommand = true;
				CurrentPresentation.JumpTo(pSlideNumber);

				if (CurrentPresentation is BasePresentation)
				{
					var presentation = CurrentPresentation as BasePresentation;
					pSlideNumber = (int)presentation.OriginalSlideNumberOfQuestion(CurrentPresentation.CurrentQuestion);
				}

				PresentationEventArgs e = new PresentationEventArgs();
				e.Command = PresentationCommand.SlideChange;
				e.Value = pSlideNumber;
				OnPresentationEvent(e);
			}
			catch (Exception ex)
			{
				string sE = "Error 2137f: " + ex.ToString();
				Trace.WriteLine(sE);
				MessageBox.Show(sE);
			}
		}

		#endregion

		#region EventHandlers
		/// <summary>
		/// a new toolbar button was pressed and we need to set it on the displayed frmToolBar
		/// form for all IQStudio clients
		/// </summary>
		public event LorvatorToolbarStatusEventHandler LorvatorToolbarStatusEvent;

		/// <summary>
		/// With no subscribers, the toolbar status is silently dropped.
		/// </summary>
		public virtual void OnLorvatorToolbarStatusEvent(LorvatorToolbarStatusEventArgs args)
		{
			if (this.LorvatorToolbarStatusEvent != null)
			{
				this.LorvatorToolbarStatusEvent(this, args);
			}
		}

		public event PresentationEventHandler PresentationEvent;

		/// <summary>
		/// Raised synchronously, so handlers run before the navigation methods continue, as
		/// CallPresentationNextQuestion relies on when it checks the last question again.
		/// </summary>
		protected virtual void OnPresentationEvent(PresentationEventArgs e)
		{
			if (PresentationEvent != null)
			{
				PresentationEvent(this, e);
			}
		}

		public event CollaborationEventHandler CollaborationEvent;

		/// <summary>
		/// Like the other raisers, this does nothing when no handler is attached.
		/// </summary>
		protected virtual void OnCollaborationEvent(CollaborationEventArgs e)
		{
			if (this.CollaborationEvent != null)
			{
				this.CollaborationEvent(this, e);
			}
		}

		#endregion
	}

}
