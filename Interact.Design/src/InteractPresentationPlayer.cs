using System;
using System.Windows.Forms;

using Lorvator.Utility;
using Lorvator.Data;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.ActionPoint;

using Interact.Design.Presentation;

namespace Interact.Design
{
   /// <summary>
   /// Routes handheld remote events for a live presentation, consuming instructor moves and
   /// instructor-issued questions before falling back to the base player.
   /// </summary>
   public class InteractPresentationPlayer : PresentationPlayer
	{
		public InteractPresentationPlayer (IPresentation presentation) : base (presentation)
		{
			((InteractPresentation)presentation).Player = this;
		}

		public override void RemoteBase_RemoteEvent (object sender, RemoteEventArgs e)
		{
			bool isHandled = false;

			//The main function of this class is to handle InstructorCommands for Interact (not Captivate)
			//To take care of any subsequent code, such as meeting learning objectives, all commands are passed
			// to InteractPresentation to handle and to add processing.
			//If PresentationPlayer needs to handle commands from a Captivate device, that processing should be added
			// into the 'worker'function and will be called on InstructorCommands

			//The students' devices use RemoteEvents to interact with InteractCapture					
			if (e.Type == RemoteEventType.Instructor)
			{
				//If this is not a student, IE in a presentation
				if (((PresentationSettings.SessionSettings.PresentationType == PresentationType.Stage) ||
						(PresentationSettings.SessionSettings.PresentationType == PresentationType.Modify) ||
						(PresentationSettings.SessionSettings.PresentationType == PresentationType.Review)))
				{
					InstructorCommand C = e.Value as InstructorCommand;
					if (C == null)
						return;

					// Only Left and Right report handled; Center and any other key still fall
					// through to the base handler.
					isHandled = HandleInstructorCommand(e);
				}
			}

			//Some InstructorCommands force a new question from the instructor...
			// This case does not cover questions that are displayed right when a slide is shown.
			if (e.Type == RemoteEventType.Question && e.Remote == 0)
			{
				RemoteAnswer answer = (RemoteAnswer)e.Value;
				if (answer.Type != Lorvator.Shared.QuestionType.FlashGame)
				{
					IRemoteBase remoteBase = sender as IRemoteBase;
					try
					{
						// A failure to flash the remote is swallowed so the question still gets
						// handled.
						remoteBase.Flash(0);
					}
					catch
					{
					}

					bool okayToChange = true;
					//Do not do certain things if the instructor is slide editing
					if ((PresentationSettings.SessionSettings.PresentationType == (PresentationType.Review)) &&
						(((InteractPresentation)this.CurrentPresentation).SlideEditor.StartInGlassMode == false))
					{
						okayToChange = false;
					}
					if (okayToChange)
						((InteractPresentation)CurrentPresentation).HandleNewQuestionFromInstructorRemote(e);

					isHandled = true;
				}
			}
			//If it is handled, then no need to call the base event
			if (!isHandled)
				base.RemoteBase_RemoteEvent(sender, e);
		}

		//Allows instructors to move through presentation
		private bool HandleInstructorCommand(RemoteEventArgs e)
		{
			InstructorCommand C = e.Value as InstructorCommand;
			if (C == null)
				return false;
			// While a flash game is showing, navigation keys are left to the base player.
			if (flashGameController.IsFlashGameVisible == true)
				return false;

			bool isHandled = false;

			switch (C.KeyPress)
			{
				case (KeyPress.KeyLeft):
					((InteractPresentation)CurrentPresentation).PreviousSlide();
					isHandled = true;
					break;
				case (KeyPress.KeyEnter):
					((InteractPresentation)CurrentPresentation).Repose();
					break;
				case (KeyPress.KeyRight):
					((InteractPresentation)CurrentPresentation).NextSlide();
					isHandled = true;
					break;
			}
			return isHandled;
		}
	}
}
