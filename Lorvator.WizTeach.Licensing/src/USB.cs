/*
 * Finds a USB-attached disk that holds the WizTeachLicKey.txt file and reads that drive's hardware
 * serial number through WMI, so the serial can serve as a licence primary key. GoThruFlow_Step1 is
 * the entry point. It resets a KeyInformation object and has FindUSBDrive match every
 * logical-disk-to-partition link against the USB-interface Win32_DiskDrive entries. It then calls
 * getSerialNumberFromDriveLetter, which repeats that walk for the chosen letter and takes the
 * serial from the drive's PNPDeviceID. The KeyInformation object is passed along and returned by
 * each step, and its ErrorMessage decides whether later steps run.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace Lorvator.WizTeach.Licensing
{
    /// <summary>
    /// This Class is used to Communicate with USB Hardware for USB Lock Key mechanism.
    /// This Accesses Windows Management Instrumentation (WMI) classes.
    /// </summary>
    public class USB
    {
        #region Availing KeyInformation Object

        /// <summary>
        /// This method provide us KEY information from USB which to be saved in DB and verified later for authentication
        /// </summary>
        /// <param name="keyv">Parameter KeyInforamtion Object</param>
        /// <returns>KeyInformation</returns>

        public KeyInformation GoThruFlow_Step1(KeyInformation keyv)
        {
            // Every result field is reset first so values from an earlier call on the same object
            // cannot carry over; IsExpired and IsBackDateChanged start true and IsSuccessful
            // false, and nothing in this method changes them.
            keyv.ErrorMessage = ""; keyv.DateTimeStamp = ""; keyv.VolumeName = ""; keyv.PrimaryKey = "";
            keyv.CustomerAccNo = ""; keyv.IsOnHold = false; keyv.ExpiryDate = ""; keyv.IsSuccessful = false;
            keyv.IsPrimaryKeyMatch = false; keyv.IsExpired = true; keyv.IsBackDateChanged = true;
            keyv = FindUSBDrive(keyv);
            // DriveLetter is assigned only inside FindUSBDrive's USB match, so an empty value here
            // means no partition on a USB-interface disk was seen.
            if (keyv.ErrorMessage == "" && keyv.DriveLetter == "")
            {
                keyv.ErrorMessage = "Lorvator WizTeach USB Disk Not Found!";

            }
            if (keyv.ErrorMessage == "" && !keyv.IsWizTeachDisk)
            {
                keyv.ErrorMessage = "This is not a Lorvator WizTeach USB Disk!";

            }

            if (keyv.ErrorMessage == "")
            {
                USBInformation wmi1 = new USBInformation();
                // Runs a second WMI walk keyed on the chosen letter; only PNPDeviceID and
                // USBSerialNumber are copied back into keyv, and the instance created just above
                // is replaced.
                wmi1 = getSerialNumberFromDriveLetter(keyv.DriveLetter);
                keyv.PNPDeviceID = wmi1.PNPDeviceID;
                keyv.USBSerialNumber = wmi1.USBSerialNumber;
                // The serial stays empty when no USB disk matched this letter in the second walk,
                // or when the PNPDeviceID's last segment begins with an ampersand.
                if (keyv.USBSerialNumber == "")
                {
                    keyv.ErrorMessage = "Serial Number Not Found!";
                }
                else
                {
                    keyv.Device = "USB";
                    // The USB serial number itself becomes the primary key that GoThruFlow_Step1
                    // hands back.
                    keyv.PrimaryKey = keyv.USBSerialNumber;
                }
            }

            return keyv;
        }

        #endregion Availing KeyInformation Object

        #region UsbMethod

        /// <summary>
        /// This method provide us USB Drive Lable
        /// </summary>
        /// <param name="pDriveLetter">Parameter USB Drive Letter(Ex:E:)</param>
        /// <returns>string</returns>

        public string ReadVolLabel(string pDriveLetter)
        {
            string volumeLablel = "";

            // An empty letter skips the WMI query and returns an empty label.
            if (pDriveLetter.Length > 0)
            {
                // Builds a WMI object path such as win32_logicaldisk.deviceid="E:"; Get() loads
                // its properties before VolumeName is read.
                System.Management.ManagementObject mo = new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + pDriveLetter + "\"");
                mo.Get();
                volumeLablel = mo["VolumeName"].ToString();
            }
            return volumeLablel;
        }

        /// <summary>
        /// This method provide us USB Drive Letter in format of (Ex:E:)
        /// </summary>
        /// <param name="pDriveLetter">Parameter USB Drive Letter</param>
        /// <returns>string</returns>
        private string DriveLetter(string pDriveLetter)
        {
            string DriveLetter = "";
            // Normalises to upper case with a trailing colon, so "e" becomes "E:" while "E:" is
            // unchanged; empty input stays empty.
            if (pDriveLetter != "")
            {
                DriveLetter = pDriveLetter.ToUpper();
                if (DriveLetter.Contains(":") == false)
                {
                    DriveLetter = DriveLetter + ":";
                }
            }
            return DriveLetter;
        }

        /// <summary>
        /// This method provide us the path of the WizTeach Lock Key file on the USB
        /// </summary>
        /// <param name="pDriveLetter">Parameter USB Drive Letter(ex:E:)</param>
        /// <returns>String</returns>

        private string GetWizTeachFilename(string pDriveLetter)
        {
            string driveLetter = DriveLetter(pDriveLetter);
            // For drive "e" or "E:" this yields E:\WizTeachLicKey.txt at the root of the volume.
            string FileName = driveLetter + @"\WizTeachLicKey.txt";
            return FileName;
        }

        /// <summary>
        /// This method provide us is WizTeach Lock Key exist in USB or not
        /// </summary>
        /// <param name="pDriveLetter">Parameter USB Drive Letter(ex:E:)</param>
        /// <returns>Boolean</returns>

        private Boolean IsWizTeachDiskFound(string pDriveLetter)
        {
            bool DiskFound = false;
            if (System.IO.File.Exists(GetWizTeachFilename(pDriveLetter)))
            {
                DiskFound = true;
            }
            return DiskFound;
        }

        /// <summary>
        /// Public overload that writes the normalised drive letter, volume label and licence file
        /// path into keyv and records whether that file exists; the private bool overload does only
        /// the existence test.
        /// </summary>
        public KeyInformation IsWizTeachDiskFound(KeyInformation keyv, string pDriveLetter)
        {
            keyv.DriveLetter = DriveLetter(pDriveLetter);
            // ReadVolLabel receives pDriveLetter as given rather than the normalised letter.
            keyv.VolumeName = ReadVolLabel(pDriveLetter);
            keyv.LicKeyFilename = GetWizTeachFilename(pDriveLetter);
            if (!IsWizTeachDiskFound(pDriveLetter))
            {
                keyv.IsLicKeyFileExist = false;
                keyv.IsWizTeachDisk = false;
                keyv.ErrorMessage = "File Not Found or Lorvator WizTeach USB Disk Not Found!";

            }
            else
            {
                keyv.IsLicKeyFileExist = true;
                keyv.IsWizTeachDisk = true;
            }
            return keyv;
        }

        #endregion UsbMethod

        #region Accessing USB Methods

        /// <summary>
        /// This method find USB
        /// </summary>
        /// <param name="keyv">Parameter KeyInformation Object</param>
        /// <returns>KeyInformation</returns>

        private KeyInformation FindUSBDrive(KeyInformation keyv)
        {
            // Clearing these first means a machine with no USB disk leaves DriveLetter empty,
            // which GoThruFlow_Step1 reports as disk not found.
            keyv.DriveLetter = "";
            keyv.IsLicKeyFileExist = false;
            keyv.IsWizTeachDisk = false;
            try
            {
                string[] sSplit;
                string sPhysicalDriveNumberFromPhysicalDrive, sDriveLetterFromLogicalDisk;
                ManagementObjectSearcher moSearcherLogicalDiskToPartition = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
                ManagementObjectSearcher moSearcherPhysicalDrive;

                // Each row links a logical disk to a disk partition; for every row the full
                // Win32_DiskDrive list is scanned to find the physical disk behind that partition.
                foreach (ManagementObject moLogicalDiskToPartition in moSearcherLogicalDiskToPartition.Get())
                {
                    sSplit = null;
                    // For a Dependent of the form ...Win32_LogicalDisk.DeviceID="E:" this extracts
                    // E:, and the Antecedent gives a partition id such as "Disk #1, Partition #0".
                    sDriveLetterFromLogicalDisk = getValueInQuotes(moLogicalDiskToPartition["Dependent"].ToString());
                    sSplit = (getValueInQuotes(moLogicalDiskToPartition["Antecedent"].ToString())).Split(',');
                    // Split on the comma and Remove(0, 6) drop the "Disk #" prefix, so "Disk #1,
                    // Partition #0" leaves "1", matched against \\.\PHYSICALDRIVE1.
                    sPhysicalDriveNumberFromPhysicalDrive = sSplit[0].Remove(0, 6).Trim();

                    moSearcherPhysicalDrive = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

                    foreach (ManagementObject moPhysicalDrive in moSearcherPhysicalDrive.Get())
                    {
                        // The non-short-circuit & evaluates both comparisons; only disks whose
                        // InterfaceType is USB pass.
                        if (moPhysicalDrive["Name"].ToString() == @"\\.\PHYSICALDRIVE" + sPhysicalDriveNumberFromPhysicalDrive & moPhysicalDrive["InterfaceType"].ToString() == "USB")
                        {

                            // Called once for each USB partition found, so with several present
                            // keyv ends up holding the values from the last one visited.
                            keyv = IsWizTeachDiskFound(keyv, sDriveLetterFromLogicalDisk);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Any WMI or parsing failure is shown in a message box, and the partly filled keyv
                // is still returned.
                MessageBox.Show("ERROR USB NO 2: " + ex.ToString());
            }
            return keyv;

        }

        /// <summary>
        /// This method provide us USB Serial Number
        /// </summary>
        /// <param name="pDriveLetter">Parameter USB Drive Letter(ex:E:)</param>
        /// <returns>struct</returns>

        public USBInformation getSerialNumberFromDriveLetter(string pDriveLetter)
        {
            // Same normalisation as DriveLetter, so input "e" compares equal to the WMI DeviceID
            // "E:" below.
            string DriveLetter = pDriveLetter.ToUpper();
            if (DriveLetter.Contains(":") == false)
            {
                DriveLetter = DriveLetter + ":";
            }

            USBInformation wmiUsbInfo = new USBInformation();

            wmiUsbInfo = matchDriveLetterWithSerial(DriveLetter);

            return wmiUsbInfo;



        }

        /// <summary>
        /// This method provide us match USB Serial Number with USB Drive Letter
        /// </summary>
        /// <returns>struct</returns>
        private USBInformation matchDriveLetterWithSerial(string pDriveLetter)
        {
            USBInformation wmiUsbInfo = new USBInformation();
            string pnpDeviceID = "";
            string[] sSplit;
            string sDriveLetterFromLogicalDisk, sPhysicalDriveNumberFromPhysicalDrive;
            ManagementObjectSearcher moSearcherLogicalDiskToPartition = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");
            ManagementObjectSearcher moSearcherPhysicalDrive;

            foreach (ManagementObject moLogicalDiskToPartition in moSearcherLogicalDiskToPartition.Get())
            {
                sSplit = null;
                sDriveLetterFromLogicalDisk = getValueInQuotes(moLogicalDiskToPartition["Dependent"].ToString());
                sSplit = (getValueInQuotes(moLogicalDiskToPartition["Antecedent"].ToString())).Split(',');
                sPhysicalDriveNumberFromPhysicalDrive = sSplit[0].Remove(0, 6).Trim();
                // Only the row whose logical disk equals the requested letter goes on to the
                // physical-disk scan; a letter on no USB disk leaves the returned info as freshly
                // constructed.
                if (pDriveLetter == sDriveLetterFromLogicalDisk)
                {
                    moSearcherPhysicalDrive = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

                    foreach (ManagementObject moPhysicalDrive in moSearcherPhysicalDrive.Get())
                    {
                        // A failure while reading one disk's properties is swallowed, so that disk
                        // is just skipped and the loop continues.
                        try
                        {
                            if (moPhysicalDrive["Name"].ToString() == @"\\.\PHYSICALDRIVE" + sPhysicalDriveNumberFromPhysicalDrive & moPhysicalDrive["InterfaceType"].ToString() == "USB")
                            {


                                wmiUsbInfo.DriveLetter = sDriveLetterFromLogicalDisk;
                                wmiUsbInfo.PNPDeviceID = moPhysicalDrive["PNPDeviceID"].ToString();
                                // The full PNPDeviceID is kept as well, and its serial part is
                                // extracted separately.
                                pnpDeviceID = parseSerialFromDeviceID(moPhysicalDrive["PNPDeviceID"].ToString());
                                wmiUsbInfo.USBSerialNumber = pnpDeviceID;
                                // Uses the private bool overload, so only the existence flag is
                                // set and no error message is produced.
                                wmiUsbInfo.IsWizTeachDisk = IsWizTeachDiskFound(sDriveLetterFromLogicalDisk);
                            }
                        }
                        catch
                        {
                            ;
                        }
                    }
                }
            }
            return wmiUsbInfo;

        }

        #endregion Aceessing USB Methods

        #region Others

        /// <summary>
        /// This method provide us parameter USB Serial Number
        /// </summary>
        /// <return>string</return>
        public string parseSerialFromDeviceID(string deviceId)
        {
            string id = deviceId;
            string[] split, vsn;
            string serial;
            int arrSize;

            // For a device id such as USBSTOR\DISK&VEN_X\ABC123&0 the last backslash segment is
            // ABC123&0, and the text before its first ampersand, ABC123, is returned.
            split = id.Split('\\');
            arrSize = split.Length - 1;
            vsn = split[arrSize].Split('&');
            serial = vsn[0];

            return serial;
        }

        /// <summary>
        /// This mehod provide us the value between the first pair of quotes
        /// </summary>
        /// <param name="inValue">Parameter inValue</param>
        /// <return>string</return>

        public string getValueInQuotes(string inValue)
        {
            // For Win32_DiskPartition.DeviceID="Disk #1, Partition #0" the first quote at i and
            // the next at j bound Disk #1, Partition #0.
            string sReturn = "";
            int i = 0;
            int j = 0;
            i = inValue.IndexOf("\"");
            j = inValue.IndexOf("\"", i + 1);
            // With fewer than two quote characters in inValue, the computed length is negative and
            // Substring throws.
            sReturn = inValue.Substring(i + 1, j - i - 1);

            return sReturn;
        }

        #endregion Others

    }
}
