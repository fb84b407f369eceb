namespace Lorvator.Data
{
	public enum TimerAction
	{
		None				= 0,		// do not use a timer	
		UseTimer			= 1,		// Each question has its own time
		GlobalTimer			= 2			// Every question has the same time as Question 1 of the presentation.
	}
}
