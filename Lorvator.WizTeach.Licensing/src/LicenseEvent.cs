namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// Handlers get the sender and the event arguments. The enum members below take values from 0
	/// in declaration order, so inserting or reordering members changes the numbers of those after.
	/// </summary>
	public delegate void LicenseEventHandler(object sender, LicenseEventArgs e);

	/// <summary>
	/// Specifies the cause of the license event.
	/// </summary>
	public enum LicenseEventType
	{
		/// <summary>
		/// A request for a new or unknown license product key has taken place
		/// </summary>
		RequestProductKey,

		/// <summary>
		/// A request for a new license installation activation code has taken place
		/// </summary>
		RequestActivationCode,

		/// <summary>
		/// A license check result has been given
		/// </summary>
		LicenseCheckResult,

		/// <summary>
		/// A USB device has been removed from the system
		/// </summary>
		USBDeviceRemoved,

		/// <summary>
		/// A USB device has been added to the system
		/// </summary>
		USBDeviceAttached,

		/// <summary>
		/// WizTeach has been activated in trial mode
		/// </summary>
		TrialModeActivated,

		/// <summary>
		/// WizTeach started student mode
		/// </summary>
		StudentModeStarted,

		/// <summary>
		/// Request email for WT3 upgrade
		/// </summary>
		RequestEmailForWT3Upgrade,

		/// <summary>
		/// Login
		/// </summary>
		LogIn,
		
		/// <summary>
		/// Logout
		/// </summary>
		LogOut
	}
}
