using System;

namespace Lorvator.ActionPoint.Forms.PopUps
{
	/// <summary>
	/// The toolbar's buttons and actions; ButtonMask combines the enabled ones.
	/// </summary>
	[Flags]
	public enum LorvatorToolBarButton
	{
		None = 0,
		StartStop = 1,
		PickStudent = 2,
		Chart = 4,
		RecordAnswers = 8,
		ShowGame = 16,
		StartGame = 32,
		ShowCollaboration = 64,
		SaveResults = 128,
		ExitPresentation = 256,
		ShowingDialog = 512,
		TimerChange = 1024
	}

	public delegate void LorvatorToolBarEventHandler(object sender, LorvatorToolBarEventArgs e);
}
