using System;
using System.Collections.Generic;
using Lorvator.Data;
using Lorvator.Remotes;

namespace Lorvator.ActionPoint.Forms
{
	/// <summary>
	/// The members the presentation setup dialogs (PresentationSetup, PresentationSetup2 and
	/// PresentationSetupForm) share.
	/// </summary>
	public interface IPresentationSetupForm
	{
		PresentationSettings PresentationSettings { get; set; }
		bool ServiceStopped { get; }
		bool QuandaryTopicsChanged { get; }
		bool PreviousSlideEnabled { set; }
		string sessionKey { get; }
		bool ShowAutoPilotAllSlidesCheckBox { get; set; }
		Lorvator.Shared.QuestionType DefaultQuestionType { get; set; }

		void InitializeSettings();
		void ApplySettings();
		void FireLoadFormEvent();
		List<IRemoteBase> GetSelectedHosts();
		void GetLocalClassLists();
		void APOFillOnlineClassLists();
		ParticipantList CreateParticipantListOnline(Guid onlineID, string name);
	}
}
