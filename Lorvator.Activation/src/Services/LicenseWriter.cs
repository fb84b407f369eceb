/*
 * Maintains licenses.txt by reading, changing and rewriting it. Each public method loads the
 * current entries through LicenseFetcher, removes entries matching the given serial number's
 * unique key and product key, may append a new entry, and then rewrites the whole file. The
 * rewritten file starts with an encrypted line holding this machine's unique key, followed by one
 * encrypted serial;activation;details line per entry. It is then marked hidden and the built-in
 * Users group is granted full control. Nothing is written unless the check argument equals the
 * value Blueguard expects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using BravaTor;
using BravaTor.DTO;
using BravaTor.Interfaces;
using SerialNumber = BravaTor.DTO.SerialNumber;

namespace Lorvator.Activation.Services
{
    public class LicenseWriter
    {
        private string licenseFolderPath = null;

        /// <summary>
        /// Leaves the folder null so that LicenseFolderPath resolves it to the connect folder on
        /// first use.
        /// </summary>
        public LicenseWriter()
        {
            licenseFolderPath = null;
        }

        public LicenseWriter(string licenseFolderPath)
        {
            this.licenseFolderPath = licenseFolderPath;

			if (this.licenseFolderPath == null || this.licenseFolderPath.Length == 0) this.licenseFolderPath = Lorvator.IO.IO.LorvatorConnectFolder;
		}

		public string LicenseFolderPath
        {
            get
            {
                if (licenseFolderPath == null) licenseFolderPath = Lorvator.IO.IO.LorvatorConnectFolder;
                return licenseFolderPath;
            }
            set
            {
                licenseFolderPath = value;
            }
        }

        /// <summary>
        /// Removal runs before adding, so the new entry replaces every stored entry with the same
        /// unique key and product key.
        /// </summary>
        public void WriteLicense(SerialNumber serialNumber, string activationKey, string productKeyDetails, string pCheckSum)
        {
            IList<LicenseCodes> licenseCodes = LoadLicenseCodes(LicenseFolderPath);

            // check if a license with the same serial number and capabilities already exists, and delete it
            // this will cause an update to take place where the CreationDate is now the activation date
            RemoveLicenseCode(licenseCodes, serialNumber);

            // create a new license
            AddLicenseCode(licenseCodes, serialNumber, activationKey, productKeyDetails);

            string fullFilePath = Path.Combine(LicenseFolderPath, "licenses.txt");

            //save databack
            SaveLicenseCodes(fullFilePath, licenseCodes, pCheckSum);
        }

        /// <summary>
        /// Entries are read from LicenseFolderPath but written to pFilename, so the saved file
        /// holds the folder's entries plus the new one, whatever pFilename contained before.
        /// </summary>
        public void WriteLicense(string pFilename, SerialNumber serialNumber, string activationKey, string productKeyDetails, string pCheckSum)
        {
            IList<LicenseCodes> licenseCodes = LoadLicenseCodes(LicenseFolderPath);

            // check if a license with the same serial number and capabilities already exists, and delete it
            // this will cause an update to take place where the CreationDate is now the activation date
            RemoveLicenseCode(licenseCodes, serialNumber);

            // create a new license
            AddLicenseCode(licenseCodes, serialNumber, activationKey, productKeyDetails);

            //save databack
            SaveLicenseCodes(pFilename, licenseCodes, pCheckSum);
        }

        /// <summary>
        /// Same cycle as WriteLicense without adding an entry; removing the last entry still
        /// rewrites the file with only the machine key line.
        /// </summary>
        public void DeleteLicense(SerialNumber serialNumber, string activationKey, string pCheckSum)
        {
            IList<LicenseCodes> licenseCodes = LoadLicenseCodes(LicenseFolderPath);

            // check if a license with the same serial number exists, and delete it
            RemoveLicenseCode(licenseCodes, serialNumber);

            string fullFilePath = Path.Combine(LicenseFolderPath, "licenses.txt");

            //save databack
            SaveLicenseCodes(fullFilePath, licenseCodes, pCheckSum);
        }

        /// <summary>
        /// Like the overload above, this reads from LicenseFolderPath and writes the result to
        /// pFilename.
        /// </summary>
        public void DeleteLicense(string pFilename, SerialNumber serialNumber, string activationKey, string pCheckSum)
        {
            IList<LicenseCodes> licenseCodes = LoadLicenseCodes(LicenseFolderPath);

            // check if a license with the same serial number exists, and delete it
            RemoveLicenseCode(licenseCodes, serialNumber);

            //save databack
            SaveLicenseCodes(pFilename, licenseCodes, pCheckSum);
        }

        /// <summary>
        /// LicenseFetcher returns only entries for this machine, so entries for other machines in
        /// an existing file are not carried into the rewritten file.
        /// </summary>
        private static IList<LicenseCodes> LoadLicenseCodes(string licenseFolderPath)
        {
            LicenseFetcher fetcher = new LicenseFetcher(licenseFolderPath);
            IList<LicenseCodes> licenseCodes = fetcher.GetLicenses();
            return licenseCodes;
        }

        /// <summary>
        /// Null or empty details are replaced by the XML of a new ProductKeyDetailsMap, so every
        /// written line has a third part.
        /// </summary>
        private static void AddLicenseCode(IList<LicenseCodes> licenseCodes, SerialNumber serialNumber, string activationKey, string productKeyDetails)
        {
            if (string.IsNullOrEmpty(productKeyDetails))
            {
                ProductKeyDetailsMap originalMap = new ProductKeyDetailsMap();
                productKeyDetails = originalMap.ConvertToXML();
            }

            licenseCodes.Add(new LicenseCodes() 
            {
                SerialNumber = serialNumber.SerialNumberKey,
                ActivationCode = activationKey,
                ProductKeyDetails = productKeyDetails
            });            
        }

        /// <summary>
        /// Decrypts the given serial number and each stored one, then removes stored entries whose
        /// unique key and encrypted product key both match. Matches are collected first because
        /// removing from the list while foreach walks it would throw.
        /// </summary>
        private static void RemoveLicenseCode(IList<LicenseCodes> licenseCodes, SerialNumber serialNumber)
        {
            SerialNumber sn = ActivationManager.SerialNumber.DecryptSerialNumber(new SerialNumber()
            {
                SerialNumberKey = serialNumber.SerialNumberKey
            });

            IList<LicenseCodes> licenseCodesToDelete = new List<LicenseCodes>();

            foreach (LicenseCodes licenseCode in licenseCodes)
            {
                SerialNumber sn2 = ActivationManager.SerialNumber.DecryptSerialNumber(new SerialNumber()
                {
                    SerialNumberKey = licenseCode.SerialNumber
                });
  
                if (sn2.SerialNumberUniqueKey == sn.SerialNumberUniqueKey && 
                    sn2.ProductKey.EncryptedKey == sn.ProductKey.EncryptedKey)
                {
                    licenseCodesToDelete.Add(licenseCode);
                }
            }
            foreach (LicenseCodes licenseCode in licenseCodesToDelete)
            {                
                licenseCodes.Remove(licenseCode);
            }
        }

        /// <summary>
        /// A wrong check value returns silently, writing nothing and raising no error.
        /// </summary>
        private static void SaveLicenseCodes(string pFilename, IList<LicenseCodes> licenseCodes, string pCheckSum)
        {
            // Tamper checking
            if ( pCheckSum != "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=" )
            {
                return;
            }

            Blueguard blueguard = new Blueguard();
            try
            {
                try
                {
                    FileIOPermission fileIOPermission = new FileIOPermission(FileIOPermissionAccess.AllAccess, pFilename);
                    FileIOPermissionAccess permAccess = fileIOPermission.AllFiles;
                }
                catch ( Exception e )
                {
                    String lException = "Error Lic375: " + e.ToString();
                    String lMessage = "Error Lic375: " + e.Message;

                    Trace.WriteLine( lException, lMessage );
                }

                // Attributes are reset to Normal first because File.Delete fails on a read-only
                // file; a failure here is only traced, and the delete is still tried.
                try
                {
                    if( File.Exists( pFilename ) ) File.SetAttributes( pFilename, FileAttributes.Normal );
                }
                catch ( Exception e )
                {
                    String lException = "Error Lic387: " + e.ToString();
                    String lMessage = "Error Lic387: " + e.Message;

                    Trace.WriteLine( lException, lMessage );
                }


                // Once the file is deleted, a failure before the write completes leaves no license
                // file; errors from the delete or the write reach the outer catch.
                if( File.Exists( pFilename ) ) File.Delete( pFilename );

                // The machine key must be the first line, because LicenseFetcher returns nothing
                // for a file whose first line differs.
                using (StreamWriter writer = new StreamWriter(pFilename, false))
                {
                    string sysHDDUniqueID = GetSystemUniqueID();                   
                    WriteEncryptedLine(blueguard, sysHDDUniqueID, writer);

                    foreach (LicenseCodes licenseCode in licenseCodes)
                    {
                        // Spaces are stripped from the serial and activation code, but details are
                        // written unchanged; they must not contain a semicolon, because
                        // LicenseFetcher keeps only the text up to the next one.
                        string sn = licenseCode.SerialNumber.Replace(" ", "");
                        string ak = licenseCode.ActivationCode.Replace(" ", "");
                        string pkd = licenseCode.ProductKeyDetails;

                        string line = string.Format("{0};{1};{2}", sn, ak, pkd);

                        WriteEncryptedLine(blueguard, line, writer);
                    }
                }

                
                // Hiding the file and changing its access rules happen after the writer is closed;
                // a failure in either is traced and does not stop the save.
                try
                {
                    File.SetAttributes( pFilename, File.GetAttributes( pFilename ) | FileAttributes.Hidden );
                }
                catch ( Exception e )
                {
                    String lException = "Error Lic428: " + e.ToString();
                    String lMessage = "Error Lic428: " + e.Message;

                    Trace.WriteLine( lException, lMessage );
                }


                try
                {
                    FileSecurity lFileSecure = File.GetAccessControl( pFilename );
                    SecurityIdentifier lID = new SecurityIdentifier( WellKnownSidType.BuiltinUsersSid, null );

                    // Adds an allow rule giving the built-in Users group full control of the file,
                    // so accounts in that group can read and rewrite it.
                    lFileSecure.AddAccessRule( new FileSystemAccessRule( lID, FileSystemRights.FullControl, AccessControlType.Allow ) );

                    File.SetAccessControl( pFilename, lFileSecure );
                }
                catch ( Exception e )
                {
                    String lException = "Error Lic441: " + e.ToString();
                    String lMessage = "Error Lic441: " + e.Message;

                    Trace.WriteLine( lException, lMessage );
                }

            }
            catch (Exception e )
            {
                String lException = "Error Lic457: " + e.ToString();
                String lMessage = "Error Lic457: " + e.Message;

                Trace.WriteLine( lException, lMessage );

                throw new ApplicationException( e.ToString() );
            }
        }


        private static void WriteEncryptedLine(Blueguard blueguard, string line, StreamWriter sw)
        {
            string encLine = blueguard.EncryptString(line, "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=");
            sw.WriteLine(encLine);
        }

        /// <summary>
        /// Uses the same disk-derived key that LicenseFetcher compares against the file's first
        /// line.
        /// </summary>
        private static string GetSystemUniqueID()
        {
            HddSerialNumberUniqueKeyGenerator hddSerialNumber = new HddSerialNumberUniqueKeyGenerator();
            return hddSerialNumber.GetUniqueKey();
        }

    }
}
