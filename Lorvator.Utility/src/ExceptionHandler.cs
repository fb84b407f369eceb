using System;
using System.Diagnostics;

namespace Lorvator.Utility
{
	/// <summary>
	/// Writes an unhandled exception to the trace and rethrows it.
	/// </summary>
	public class ExceptionHandler
	{
		public static void HandleException(Exception e)
		{
            // Logged before rethrowing, so the trace records it even if uncaught.
            Trace.WriteLine(string.Format("Unhandled Exception: {0}", e.ToString()));
			throw e;
		}
	}
}
