namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// The outcome of a licence check, filled in step by step by BelteTia, BackDate, USB and Xml and
	/// handed to the host: whether the check passed, the key, the licensed tools and the error found.
	/// </summary>
	public class KeyInformation
	{
		private string device = "";

		public string Device
		{
			get { return device; }
			set { device = value; }
		}

		private string driveLetter = "";

		public string DriveLetter
		{
			get { return driveLetter; }
			set { driveLetter = value; }
		}

		private string volumeName = "";

		public string VolumeName
		{
			get { return volumeName; }
			set { volumeName = value; }
		}

		private bool isWizTeachDisk = false;

		public bool IsWizTeachDisk
		{
			get { return isWizTeachDisk; }
			set { isWizTeachDisk = value; }
		}

		private string licKeyFilename = "";

		public string LicKeyFilename
		{
			get { return licKeyFilename; }
			set { licKeyFilename = value; }
		}

		private bool isLicKeyFileExist = false;

		public bool IsLicKeyFileExist
		{
			get { return isLicKeyFileExist; }
			set { isLicKeyFileExist = value; }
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

		private string dateTimeStamp = "";

		public string DateTimeStamp
		{
			get { return dateTimeStamp; }
			set { dateTimeStamp = value; }
		}

		private string primaryKey = "";

		public string PrimaryKey
		{
			get { return primaryKey; }
			set { primaryKey = value; }
		}

		private bool isPrimaryKeyMatch = false;

		public bool IsPrimaryKeyMatch
		{
			get { return isPrimaryKeyMatch; }
			set { isPrimaryKeyMatch = value; }
		}

		private string customerAccNo = "";

		public string CustomerAccNo
		{
			get { return customerAccNo; }
			set { customerAccNo = value; }
		}

		private bool isOnHold = false;

		public bool IsOnHold
		{
			get { return isOnHold; }
			set { isOnHold = value; }
		}

		private int optionDate = 0;

		public int OptionDate
		{
			get { return optionDate; }
			set { optionDate = value; }
		}

		private string expiryDate = "";

		public string ExpiryDate
		{
			get { return expiryDate; }
			set { expiryDate = value; }
		}

		private bool isExpired = false;

		public bool IsExpired
		{
			get { return isExpired; }
			set { isExpired = value; }
		}

		private bool isBackDateChanged = false;

		public bool IsBackDateChanged
		{
			get { return isBackDateChanged; }
			set { isBackDateChanged = value; }
		}

		private string backDate_LastRecorded = "";

		public string BackDate_LastRecorded
		{
			get { return backDate_LastRecorded; }
			set { backDate_LastRecorded = value; }
		}

		private string tools = "";

		public string Tools
		{
			get { return tools; }
			set { tools = value; }
		}

		private string topics = "";

		public string Topics
		{
			get { return topics; }
			set { topics = value; }
		}

		private string productKey = "";

		public string ProductKey
		{
			get { return productKey; }
			set { productKey = value; }
		}

		private int partnerCode = 0;

		public int PartnerCode
		{
			get { return partnerCode; }
			set { partnerCode = value; }
		}

		private string serialNumber = "";

		public string SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}

		private string activationCode = "";

		public string ActivationCode
		{
			get { return activationCode; }
			set { activationCode = value; }
		}

		private bool isSuccessful = false;

		public bool IsSuccessful
		{
			get { return isSuccessful; }
			set { isSuccessful = value; }
		}

		private string errorMessage = "";

		public string ErrorMessage
		{
			get { return errorMessage; }
			set { errorMessage = value; }
		}

		private int errorMessageID = 0;

		public int ErrorMessageID
		{
			get { return errorMessageID; }
			set { errorMessageID = value; }
		}

		private string errorMessageExtra = "";

		public string ErrorMessageExtra
		{
			get { return errorMessageExtra; }
			set { errorMessageExtra = value; }
		}

		private int extendedErrorMessageID = 0;

		public int ExtendedErrorMessageID
		{
			get { return extendedErrorMessageID; }
			set { extendedErrorMessageID = value; }
		}

		private string extendedErrorMessage = "";

		public string ExtendedErrorMessage
		{
			get { return extendedErrorMessage; }
			set { extendedErrorMessage = value; }
		}
	}
}
