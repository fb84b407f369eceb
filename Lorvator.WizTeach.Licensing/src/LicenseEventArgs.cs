using System;

namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// Carries the cause of a license event to the LicenseEventHandler.
	/// </summary>
	public class LicenseEventArgs : EventArgs
	{
		private LicenseEventType type;

		public LicenseEventType Type
		{
			get { return type; }
			set { type = value; }
		}
	}
}
