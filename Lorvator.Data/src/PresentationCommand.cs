namespace Lorvator.Data
{
	/// <summary>
	/// 
	/// Pausing a test will allow QE to stop multimedia playback 
	/// (video, sound, Flash, etc.) and to lock student interaction. 
	/// A paused test can be resumed from the same question.
	/// 
	/// Start does not restart a test, it simply selects the first question
	/// and tells QE to go into "RUN" mode. Calling Start twice will restart the test.
	/// </summary>
	public enum PresentationCommand
	{
		/// <summary>
		/// InstructorCommand (240) and HostDisconnect (255) are kept apart from the ordinary
		/// commands.
		/// </summary>
		Start								= 0,
		Stop								= 1,
		Pause								= 2,
		ToggleMedia							= 3,
		NextItem							= 4,
		NextQuestion						= 5,
		PreviousQuestion					= 6,
		GotoQuestion						= 7,
		LoadPresentation					= 8,
		SpontaneousQuestion					= 9,
		Resume								= 10,
		StoppedFlashGame					= 11,
		RequestExit							= 12,
		NextSlide							= 13,
		PreviousSlide						= 14,
		UploadContentToCourse				= 15,	// sent from instructor to the participant when the particpant needs to upload results
		SlideChange							= 16,
		StopPoseQuestion					= 17,
		RequestInstructorStatus				= 18,
		HideMarkup							= 19,
		WaitAndStartSession2				= 20,

		InstructorCommand					= 240,
		HostDisconnect						= 255
	}
}
