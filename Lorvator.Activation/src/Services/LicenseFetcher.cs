/*
 * Reads licenses.txt from the license folder, decrypts it line by line with Blueguard and returns
 * the license entries that belong to this machine. The first line must decrypt to the machine's
 * disk-derived unique key, or no entries are returned. Each later line has the form
 * serial;activation with an optional ;details part, and is kept only if its decrypted serial
 * number carries the same unique key. A missing file gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace Lorvator.Activation.Services
{
    public class LicenseFetcher : ILicenseFetcher
    {
        private string licenseFolderPath = null;

        public LicenseFetcher()
        {
        }

        /// <summary>
        /// A null or empty path falls back to the connect folder; the parameterless constructor
        /// leaves the path null, and the getter fills it on first read.
        /// </summary>
        public LicenseFetcher(string licenseFolderPath)
        {
            this.licenseFolderPath = licenseFolderPath;

        	if (this.licenseFolderPath == null || this.licenseFolderPath.Length == 0) this.licenseFolderPath = Lorvator.IO.IO.LorvatorConnectFolder;
        }

        public string LicenseFolderPath
        {
            get
            {
                // Only null is replaced here; an empty string set through the setter is kept and
                // makes licenses.txt resolve relative to the current directory.
                if (licenseFolderPath == null) licenseFolderPath = Lorvator.IO.IO.LorvatorConnectFolder;
                return licenseFolderPath;
            }
            set
            {
                licenseFolderPath = value;
            }
        }

        public IList<LicenseCodes> GetAccountLicenses(int accountId)
        {
            throw new NotSupportedException();
        }

        public IList<LicenseCodes> GetLicenses()
        {
            using (StreamReader reader = GetFile())
            {
                if (reader == null)
                {
                    return new List<LicenseCodes>();
                }

                return GetLicensesFromFile(reader);
            }
        }

        private StreamReader GetFile()
        {
            return GetFile(LicenseFolderPath);
        }

        private static StreamReader GetFile(string licenseFolderPath)
        {
            string filePath = Path.Combine(licenseFolderPath, "licenses.txt");
            // Returns null rather than throwing when the file is absent; GetLicenses turns that
            // into an empty list.
            return File.Exists(filePath) ? new StreamReader(filePath) : null;
        }

        private static IList<LicenseCodes> GetLicensesFromFile(TextReader reader)
        {
            string sysHDDUniqueID = GetSystemUniqueID();
            Blueguard blueguard = new Blueguard();

            List<LicenseCodes> licenseCodes = new List<LicenseCodes>();

            string line = ReadDecryptedLine(reader, blueguard);

            // A file written on another machine, a first line that fails to decrypt, or an empty
            // file stops reading here with an empty list.
            if (sysHDDUniqueID != line)
            {
                reader.Dispose();
                return licenseCodes;
            }

            while ((line = ReadDecryptedLine(reader, blueguard)) != null)
            {
                // Blank lines and lines without a semicolon are skipped; a line that failed to
                // decrypt comes back as the sentinel, which has no semicolon, so it is skipped
                // too.
                if (string.IsNullOrEmpty(line.Trim()))
                {
                    continue;
                }
                if (!line.Contains(";"))
                {
                    continue;
                }
                string[] lineParts = line.Split(';');

                LicenseCodes licenseCode = new LicenseCodes()
                {
                    SerialNumber = lineParts[0],
                    ActivationCode = lineParts[1]
                };

                // Details are optional: A;B gives a two-part entry, a third part is taken only
                // when present, and anything after a third semicolon is ignored.
                if (lineParts.Length > 2)
                {
                    licenseCode.ProductKeyDetails = lineParts[2];                   
                }

                // get the unique id of the license and check that it's the same as the SystemUniqueID of the PC
                SerialNumber sn = ActivationManager.SerialNumber.DecryptSerialNumber(new SerialNumber()
                {
                    SerialNumberKey = licenseCode.SerialNumber
                });

                if (sn.SerialNumberUniqueKey == sysHDDUniqueID)
                {
                    licenseCodes.Add(licenseCode);
                }
            }
            reader.Dispose();
            return licenseCodes;
        }

        private static string ReadDecryptedLine(TextReader reader, Blueguard blueguard)
        {
            string line = reader.ReadLine();

        	return line == null ? null : blueguard.DecryptString(line, "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=");
        }

        private static string GetSystemUniqueID()
        {
            HddSerialNumberUniqueKeyGenerator hddSerialNumber = new HddSerialNumberUniqueKeyGenerator();
            return hddSerialNumber.GetUniqueKey();
        }


    }
}
