/*
 * Builds the XML payloads sent for QVR events. The start, stop and license-seat builders return a
 * QVR root with at most an AccountID child. CreateSendQuestionEventData turns one Question into a
 * QVR element holding its text, answer, thumbnail, flags, optional timer, advanced answers and a
 * composed slide number. CreateSendPresentationEventData calls it for every non-skipped question
 * and gathers the results under a QuestionList root.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Lorvator.Data;
using Lorvator.Shared;
using System.Drawing;

using ImageConverter = System.Drawing.ImageConverter;
using System.Drawing.Imaging;

namespace Lorvator.ActionPoint.VirtualPresentation
{
	public class EventDataHelper
	{
		public static XElement CreateStartPresentationEventData()
		{
			return new XElement("QVR");
		}

		public static XElement CreateStopPresentationEventData()
		{
			return new XElement("QVR");
		}

		public static XElement CreateAcquirePresenterLicenseSeat(int presenterID)
		{
			return new XElement("QVR", new XElement("AccountID", presenterID));
		}

		public static XElement CreateSendQuestionEventData(Question question, bool active, bool useTimer, int timer, bool changeAnswer, bool feedback, string QVRIndex)

		{
            // Concatenate all the lines of the alternate text together to originate the
            // current "question text"
            var sb = new System.Text.StringBuilder();
			string strTextEdit = string.Empty;

            if (question.Type != QuestionType.FreeFlashResponse)
            {
                if (question.AlternateText != null)
                {
                    foreach (string line in question.AlternateText)
                    {
                        // Lines are joined with a newline between them, so "a" and "b" become "a",
                        // a newline, then "b".
                        if (sb.Length > 0)  sb.Append('\n');
                        sb.Append(line);
					}

					strTextEdit = sb.ToString();
				}
            }
			else
			{
				// Free-flash questions send only the first alternate line, formatted through a
				// text Answer rather than joined.
				if (question.AlternateText.Count > 0)
				{
					Lorvator.Data.Answers.Answer answer = new Lorvator.Data.Answers.Answer(Lorvator.Data.Answers.AnswerType.Text);
					answer.Text = question.AlternateText[0];
					strTextEdit = answer.ToString();
		}
	}

			var questionImage = question.Image;
			bool hasImageBeenResized = false;
			
			// An image wider than 512 or taller than 384 is scaled proportionally to
			// QVR_IMAGE_SIZE before the Jpeg thumbnail is made.
			if (questionImage != null && (questionImage.Width > 512 || questionImage.Height > 384))
			{
				hasImageBeenResized = true;
				var newImageSize = Utility.GraphicsUtils.ResizeSizeProportionallyToSize(questionImage.Size, VirtualRemote.VirtualPresentationManager.QVR_IMAGE_SIZE);
				questionImage = Interact.Design.Utility.ReSizeImage(newImageSize.Height, newImageSize.Width, questionImage);
			}

            XElement ev = new XElement("QVR",
				new XElement("SlideNumber", question.SlideNumber),
				new XElement("QuestionType", question.Type),
				new XElement("TextEdit", new XCData(strTextEdit)),
				new XElement("HasAnswer", question.HasAnswer),
				new XElement("CorrectAnswer", new XCData(question.Answer)),
				new XElement("Thumbnail", Data.Data.ConvertImageToBase64String(questionImage, System.Drawing.Imaging.ImageFormat.Jpeg)),
				new XElement("ChangeAnswer", changeAnswer),
				new XElement("Paused", !active),
				new XElement("UseTimer", useTimer),
				new XElement("ShowRightWrong", feedback));

			// Only the resized copy is disposed, after the thumbnail string has been built; the
			// question's own image is left to its owner.
			if (hasImageBeenResized)
				questionImage.Dispose();

			if (question.Repose)
				ev.Add(new XElement("Repose", "true"));

			// A negative timer, such as the -1 passed for whole presentations, leaves the Timer
			// element out.
			if (timer >= 0)
				ev.Add(new XElement("Timer", timer));

			if (question.AdvancedAnswer != null)
			{
				var advancedAnswers = XElement.Parse(question.AdvancedAnswer.GetData());
				if (advancedAnswers != null)
					ev.Add(advancedAnswers);
			}

			if (QVRIndex != null)
			{
				ev.Element("SlideNumber").Value = QVRIndex;
			}
			else
			{
				// Without an explicit index, the value is the slide number, ".0.", then the
				// revision count. Slide 5 at revision 2 gives "5.0.2", and a spontaneous question
				// then becomes "S5.0.2".
				ev.Element("SlideNumber").Value = question.SlideNumber.ToString() + ".0." + question.RevisionCount.ToString();
			}

			if (question.IsSpontaneousQuestion)
				ev.Element("SlideNumber").Value = "S" + ev.Element("SlideNumber").Value;

			System.Diagnostics.Debug.WriteLine("**QVR SLIDE NUMBER**: " + ev.Element("SlideNumber").Value);

			// AP does not support fill-in-the-blank but device does
			if (question.Type == QuestionType.FillInBlank)
			{
				// Keeps the text only if it matches a signed number or fraction, such as "-3.5" or
				// "1/2".
				if (!IsTextNumeric(ev.Element("TextEdit").Value))
					ev.Element("TextEdit").Value = "";
			}

			if (question.UseQuestionText)
			{
				var questionText = new XElement("QuestionText", new XCData(question.QuestionText));
				if (questionText != null)
					ev.Add(questionText);
			}

			return ev;
		}

		private static bool IsTextNumeric(string strTextEntry)
		{
			// Matches an optional sign, optional digits, an optional '.' or '/', and then at least
			// one digit before the end.
			System.Text.RegularExpressions.Regex objNotNumericPattern = new System.Text.RegularExpressions.Regex("^[-+]?[0-9]*[\\./]?[0-9]+?$");

			return objNotNumericPattern.IsMatch(strTextEntry) && strTextEntry != "";
		}

		public static XElement CreateSendPresentationEventData(IPresentation presentation, bool changeAnswer, bool feedback) 
		{
			XElement ev = new XElement("QuestionList", 
				new XAttribute("TestNumber", presentation.TestNumber),
				new XAttribute("QuestionImagesAreAnswerKeyPlaceHolder", !presentation.HasVisualQuestions));

			foreach (Question question in presentation.Questions)
			{
				if (!question.Skip)
				{
					// Each question is sent active, without timer use, and with its own
					// revision-based slide number.
					XElement qEv = CreateSendQuestionEventData(question, true, false, -1, changeAnswer, feedback, null);
					ev.Add(qEv);
				}
			}

			return ev;
		}
	}
}
