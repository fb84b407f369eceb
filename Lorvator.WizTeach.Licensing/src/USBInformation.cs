/*
 * Plain data record describing one drive: its drive letter, the IsWizTeachDisk flag, a serial
 * number, a PNP device ID, and free-text status and message strings. Every field starts as empty
 * or false.
 */
namespace Lorvator.WizTeach.Licensing
{
	public class USBInformation
	{
		/// <summary>
		/// USBWatchEvent reads an empty DriveLetter as meaning no matching drive was found, so this
		/// empty default matters.
		/// </summary>
		private string driveLetter = "";

		public string DriveLetter
		{
			get { return driveLetter; }
			set { driveLetter = value; }
		}

		private bool isWizTeachDisk = false;

		public bool IsWizTeachDisk
		{
			get { return isWizTeachDisk; }
			set { isWizTeachDisk = value; }
		}

		private string uSBSerialNumber = "";

		public string USBSerialNumber
		{
			get { return uSBSerialNumber; }
			set { uSBSerialNumber = value; }
		}

		private string pNPDeviceID = "";

		public string PNPDeviceID
		{
			get { return pNPDeviceID; }
			set { pNPDeviceID = value; }
		}

		private string status = "";

		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		private string message = "";

		public string Message
		{
			get { return message; }
			set { message = value; }
		}
	}
}
