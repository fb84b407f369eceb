/*
 * Defines pen-sync values: a coordinate mode, event types split into numeric ranges (connection
 * from 0, mouse from 16, pen from 32), a notify code, and combinable status flags.
 */
namespace Lorvator.WizTeach.MultiPoint
{

	public enum PenSyncCoordinateMode
	{
		Mouse, 
		Monitor
	}


	public enum PenSyncEventType
	{
		PenSyncEventUnknown,
		PenSyncEventConnStart,
		PensyncEventConnAuth,
		PensyncEventConnAuthResult,
		PensyncEventConnSuccess,
		PensyncEventConnFailed,
		PensyncEventConnClosed,
		PensyncEventConnPreempted,
		PensyncEventConnErrorClose,
		/// <summary>
		/// Mouse values restart at 16, leaving the connection values 0 to 8 below them.
		/// </summary>
		PensyncEventMouseUnknown = 16,
		PensyncEventMouseStart = 17,
		PensyncEventMouseStop = 18,
		PensyncEventMouseDisable = 19,
		PensyncEventMouseSingle = 20,
		PensyncEventMouseMulti = 21,
		PensyncEventCoordianteMouse = 22,
		PensyncEventCoordianteScreen = 23,
		/// <summary>
		/// Pen values restart at 32.
		/// </summary>
		PensyncEvnetPenUnknown = 32,
		PensyncEventPenConnected = 33,
		PensyncEventPenDisconnected = 34,
		PensyncEventPenMove = 35,
		PensyncEventPenLDown = 36,
		PensyncEventPenLUp = 37,
		PensyncEventPenRDown = 38,
		PensyncEventPenRUp = 39
	}	
	
	public enum PenSyncMessageNotify
	{
		PensyncEventReceived = 1
	}

	/// <summary>
	/// Flags allow combinations, e.g. Running | MultiPenInput = 5; NotRunning is 0, so HasFlag on
	/// it is always true.
	/// </summary>
	[System.Flags]
	public enum PenSyncStatus
	{
		PenSyncStatusNotRunning = 0, 
		PenSyncStatusRunning = 1, 
		PenSyncStatusPreempted = 2, 
		PenSyncStatusMultiPenInput = 4
	}
}
