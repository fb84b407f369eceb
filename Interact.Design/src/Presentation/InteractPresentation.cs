using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lorvator.ActionPoint;
using Lorvator.Data;
using Lorvator.Remotes;

namespace Interact.Design.Presentation
{
	/// <summary>
	/// An activity presented live in the slide editor, one question per slide set (numbered from 1
	/// in the activity's order). The instructor's remote moves through the slides and re-poses the
	/// question (InteractPresentationPlayer, which sets Player): arriving on a slide set's question
	/// slide poses its question, leaving the slide set stops it, and the slide's movies auto-play.
	/// </summary>
	public class InteractPresentation : BasePresentation
	{
		private MainForm slideEditor;
		private MovieController movieController = new MovieController();

		public InteractPresentation(MainForm slideEditor)
		{
			this.slideEditor = slideEditor;
			InteractDocument activity = slideEditor.InteractDocument;
			ActivityName = activity.Name;
			ActivityID = new Guid(activity.ID);
			TestNumber = (int)activity.TestNumber;
			foreach (SlideSet slideSet in activity.SlideSets)
				AddQuestion(NewQuestion(slideSet));
		}

		public MainForm SlideEditor
		{
			get { return slideEditor; }
		}

		/// <summary>The session that poses this presentation's questions to the remotes.</summary>
		public PresentationPlayer Player { get; set; }

		public void NextSlide()
		{
			MoveBy(1);
		}

		public void PreviousSlide()
		{
			MoveBy(-1);
		}

		/// <summary>Poses the question of the slide set shown again; the answers given so far are forgotten.</summary>
		public void Repose()
		{
			OnEditorThread(PoseCurrentQuestion);
		}

		/// <summary>
		/// The instructor keyed a question on the remote: a slide set of that question type, with one
		/// blank slide, goes in after the one shown and is shown, its question posed.
		/// </summary>
		public void HandleNewQuestionFromInstructorRemote(RemoteEventArgs e)
		{
			Lorvator.Shared.QuestionType type = ((RemoteAnswer)e.Value).Type;
			OnEditorThread(delegate
			{
				InteractDocument activity = slideEditor.InteractDocument;
				SlideSet slideSet = new SlideSet(activity);
				slideSet.AddSlide(new Slide());
				slideSet.QuestionType = QuestionPropertiesWidget.MapRemoteQuestionTypeToInteractQuestionType(type);
				int index = activity.SlideSets.IndexOf(slideEditor.DocumentWorkspace.Slide.SlideSet) + 1;
				activity.SlideSets.Add(slideSet, index);
				InsertQuestion(index, NewQuestion(slideSet));
				ShowSlide(slideSet.Slides[0]);
			});
		}

		/// <summary>The slides of all the slide sets in order; the one step away from the slide shown is shown.</summary>
		private void MoveBy(int step)
		{
			OnEditorThread(delegate
			{
				List<Slide> slides = new List<Slide>();
				foreach (SlideSet slideSet in slideEditor.InteractDocument.SlideSets)
					foreach (Slide slide in slideSet.Slides)
						slides.Add(slide);
				int index = slides.IndexOf(slideEditor.DocumentWorkspace.Slide) + step;
				if (index >= 0 && index < slides.Count)
					ShowSlide(slides[index]);
			});
		}

		private void ShowSlide(Slide slide)
		{
			Slide shown = slideEditor.DocumentWorkspace.Slide;
			if (shown == null || shown.SlideSet != slide.SlideSet)
			{
				if (Player.IsPosing)
					Player.StopQuestion();
				JumpTo(slideEditor.InteractDocument.SlideSets.IndexOf(slide.SlideSet) + 1);
			}
			movieController.KillAutoPlay();
			slideEditor.DocumentWorkspace.Slide = slide;
			movieController.Slide = slide;
			movieController.StartAutoplay();
			if (slide.SlideType == SlideType.Question)
				PoseCurrentQuestion();
		}

		/// <summary>An information slide set has no question to pose.</summary>
		private void PoseCurrentQuestion()
		{
			if (CurrentQuestion.Type != Lorvator.Shared.QuestionType.Information)
				Player.PoseQuestion(CurrentQuestion);
		}

		private Question NewQuestion(SlideSet slideSet)
		{
			Question question = new Question();
			question.QuestionID = question.SlideNumber = Questions.Count + 1;
			question.Type = QuestionPropertiesWidget.MapInteractQuestionTypeToRemotesQuestionType(slideSet.QuestionType);
			question.Answer = slideSet.Answers.Count > 0 ? slideSet.Answers[0].Default.Value : "None";
			question.Points = (int)slideSet.Points;
			question.Time = (int)slideSet.TimeLimit;
			return question;
		}

		/// <summary>The remotes report on their own threads; the editor's slide changes on its own.</summary>
		private void OnEditorThread(MethodInvoker action)
		{
			if (slideEditor.InvokeRequired)
				slideEditor.Invoke(action);
			else
				action();
		}
	}
}
