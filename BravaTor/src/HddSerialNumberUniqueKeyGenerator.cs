using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace BravaTor.Interfaces
{
    /// <summary>
    /// The machine id: the first 6 bytes of the MD5 of the first hard disk's serial number, as 12 hex
    /// characters. Where WMI is missing (Mono), the machine name stands in for the disk serial.
    /// </summary>
    public class HddSerialNumberUniqueKeyGenerator : ISerialNumberUniqueKeyGenerator
    {
        public string GetUniqueKey()
        {
            string diskSerial = Environment.MachineName;
            try
            {
                foreach (ManagementObject disk in new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive WHERE Index = 0").Get())
                {
                    if (disk["SerialNumber"] != null) diskSerial = disk["SerialNumber"].ToString().Trim();
                }
            }
            catch (NotImplementedException)
            {
            }

            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(diskSerial));
                return BitConverter.ToString(hash, 0, 6).Replace("-", "");
            }
        }
    }
}
