using System;

namespace Lorvator.ActionPoint.VirtualPresentation
{
	/// <summary>
	/// What a virtual remote (QVR client) tells about the participant logging in.
	/// </summary>
	public interface IQVRClientLoginData
	{
		string SeatKey { get; set; }
		string ParticipantID { get; set; }
		string LegacyOnlineID { get; set; }
		bool IsLocalParticipantID { get; set; }
		int TestNumber { get; set; }
	}

	/// <summary>
	/// A virtual remote's answer, help request or end of a self-paced test.
	/// </summary>
	public interface IQVRClientAnswerData : IQVRClientLoginData
	{
		string UserAnswer { get; set; }
		bool RequestsHelp { get; set; }
		string UniqueID { get; set; }
		string SlideNumber { get; set; }
		bool FinishSelfPaced { get; set; }
	}

	/// <summary>
	/// Kinds of QVREventArgs raised by VirtualPresentationManager.
	/// </summary>
	public enum QVREventTypes
	{
		PresenterLogin,
		PresenterGetClientData,
		QVRClientLoginRequests,
		QVRClientList
	}
}
