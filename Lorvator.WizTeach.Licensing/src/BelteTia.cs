/*
 * Decides whether the application is licensed and reports the outcome to subscribers as license
 * events. CheckKey first asks the activation library for an installed license for the product
 * derived from the partner's product name. If that fails, it falls back to product keys listed in
 * a custom XML file (plain or DES-encrypted), then to a recognised USB device, and finally to
 * online activation of any product key it still holds. Every check writes into one shared
 * KeyInformation object that CleanUp resets before each pass. Command_ProductKey and
 * Command_ActivationCode chain so that an online activation is validated, written to the license
 * folder and re-verified. SetWizTeachLicKeyFilePath must run before licenses are read, saved or
 * deleted, because it fixes the license folder for the current partner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using System.Threading;
using Lorvator.Utility;
using Microsoft.Win32;
using Interact.WebServices;
using APOWS = Interact.WebServices.APOWS;
using Lorvator.WizTeach.Logging;
using BravaTor;
using BravaTor.Interfaces;
using Lorvator.Activation;
using Lorvator.Activation.Services;
using BravaTor.DTO;
using BravaTor.Extensions;
using Lorvator.WizTeach.FlashBox;
using BravaTor;
using Lorvator.Utility.LorvatorExtensions;

namespace Lorvator.WizTeach.Licensing
{
    public class BelteTia : IDisposable
    {
        /// <summary>
        /// Number of whole days that must pass since the last recorded status check before
        /// CheckActivationStatus queries the service again. The comparison is a strict greater-than
        /// on TimeSpan.Days, so a gap of 16 days triggers a query and a gap of exactly 15 does not.
        /// </summary>
        private const int ActivationKeyCheckIntervalDays = 15;
        /// <summary>
        /// Passed to every WriteLicense and DeleteLicense call in SaveLicKey and DeleteLicKey.
        /// </summary>
        private const string LicenseCipherKey = "LICENSE_CIPHER_KEY_PLACEHOLDER";
        /// <summary>
        /// The single KeyInformation that every check in this class fills in and that CheckKey and
        /// the KeyInformation property hand back. CleanUp resets it in place before each
        /// verification pass. VerifySystemClock replaces it with whatever object BackDate returns.
        /// </summary>
        private KeyInformation lickeyv = new KeyInformation();
        private LicFlow licflow = new LicFlow();
        private BravaTor.Interfaces.ILicenseManager licenseManager;
        /// <summary>
        /// Full path of licenses.txt for the current partner. It stays empty until
        /// SetWizTeachLicKeyFilePath runs. Its directory is the folder that SaveLicKey and
        /// DeleteLicKey write to.
        /// </summary>
        private string wizTeachLicKeyFileName = "";
        /// <summary>
        /// Last product key decrypted by Command_ProductKey or CheckForCustomXmlLicenseFile. When
        /// DecryptProductKey throws InvalidDataException, the key is treated as failing its
        /// checksum.
        /// </summary>
        private BravaTor.DTO.ProductKey pkey;
        /// <summary>
        /// Used here only to turn ToolClass lists into the XML stored in KeyInformation.Tools.
        /// </summary>
        private ProductKey productkey = new ProductKey();
        /// <summary>
        /// Serial number of the activation in progress, rebuilt from the product key during
        /// activation. Command_ActivationCode validates against its ProductKey and SerialNumberKey,
        /// and SaveLicKey writes it. This is why a product key normally goes through
        /// Command_ProductKey before its activation code arrives.
        /// </summary>
        private BravaTor.DTO.SerialNumber serialno = new BravaTor.DTO.SerialNumber();
        /// <summary>
        /// Result of the latest successful DecryptActivationCode. Its Topics flags decide whether
        /// SaveLicKey and DeleteLicKey also touch the second product folder. A non-empty key here
        /// makes Command_ProductKey save the license straight away.
        /// </summary>
        private BravaTor.DTO.ActivationCode activationcode = new BravaTor.DTO.ActivationCode();
        /// <summary>
        /// Name/value details stored with the license and read back through GetKeyValueData.
        /// VerifyKey replaces the map with the installed license's own map, and
        /// SetProductKeyDetailsMapEntries adds activation details before a save.
        /// </summary>
        private BravaTor.ProductKeyDetailsMap productKeyDetailsMap = new BravaTor.ProductKeyDetailsMap();
        /// <summary>
        /// Holds the date of the last status check that ended without a problem;
        /// CheckActivationStatus measures the 15-day interval from it.
        /// </summary>
        private ActivationStatusCheck activationStatusCheck = new ActivationStatusCheck();

        /// <summary>
        /// Partner settings. CompanyName and ProductName pick the license folder, the custom XML
        /// location and the Product flag; SupportsPresentation gates USB checking and one extra
        /// trial product flag. CheckKey replaces this object on every call.
        /// </summary>
        private DallaZo.PartnerCustomization partnerCustomization = new DallaZo.PartnerCustomization();
        public DallaZo.PartnerCustomization PartnerCustomization
        {
            get
            {
                return partnerCustomization;
            }
            set
            {
                partnerCustomization = value;
            }
        }
        /// <summary>
        /// Creates the default license manager, resets the shared KeyInformation and creates the
        /// device form later handed to RegisterForDeviceChange. It also subscribes to online login
        /// and logout so they surface as LogIn and LogOut license events.
        /// </summary>
        public BelteTia()
        {
            partnerCustomization.PartnerID = 0;

            this.licenseManager = LicenseManagerFactory.GetLicenseManager<Lorvator.Activation.Services.LicenseFetcher, HddSerialNumberUniqueKeyGenerator>("");
            CleanUp(lickeyv);

            usbDeviceForm = new USBDeviceForm(this);
            // CreateControl and the read of Handle force the form's window handle to exist now,
            // before EnableUSBChecking registers the form for device-change notifications.
            usbDeviceForm.CreateControl();
            IntPtr winHandle = usbDeviceForm.Handle;
            // Lock shared by the login and logout handlers, so the two notifications are
            // dispatched one at a time.
            eventLockSyncObject = new object();
            APOWSManager.OnlineAuthentication += new OnlineAuthentication(APOWSManager_OnlineAuthentication);
            APOWSManager.OnlineDisconnect += new OnlineAuthentication(APOWSManager_OnlineDisconnect);
        }

        /// <summary>
        /// Resets the given KeyInformation in place to an unlicensed, unsuccessful state and
        /// returns the same object. ProductKey, SerialNumber, PartnerCode and ErrorMessageID are
        /// not touched. A product key from an earlier pass therefore survives, and CheckKey relies
        /// on that to retry online activation with it.
        /// </summary>
        public KeyInformation CleanUp(KeyInformation keyv)
        {
                keyv.Device = "";
                keyv.DriveLetter = "";
                keyv.IsWizTeachDisk = false;
                keyv.LicKeyFilename = "";
                keyv.IsLicKeyFileExist = false;
                keyv.DateTimeStamp = "";
                keyv.PrimaryKey = "";
                keyv.PNPDeviceID = "";
                keyv.CustomerAccNo = "";
                keyv.IsOnHold = true;
                // The default is ExpiryDate (2). VerifyKey switches it to DayTrial or Paid.
                // VerifySystemClock runs the back-date check for any value other than Paid.
                keyv.OptionDate = (int)BelteTia.DateOptionType.ExpiryDate;
                keyv.ExpiryDate = "";
                keyv.IsSuccessful = false;
                keyv.IsPrimaryKeyMatch = true;
                keyv.IsExpired = false;
                keyv.IsBackDateChanged = false;
                keyv.Tools = "";
                keyv.Topics = "";
                keyv.ErrorMessage = "";
                // ID 0, the generic failure value. Successful activation paths overwrite it with
                // ID 19.
                keyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_FAIL_OR_INVALID;
                keyv.ExtendedErrorMessage = "";
            return keyv;
        }

        public KeyInformation KeyInformation
        {
            get { return this.lickeyv; }
        }
        public BravaTor.DTO.SerialNumber SerialNumberWrapper
        {
            get { return this.serialno; }
        }

        public string WizTeachLicKeyFileName
        {
            get { return wizTeachLicKeyFileName; }
        }

        /// <summary>
        /// Runs a full license check for the given partner and raises the resulting license event
        /// before returning the shared KeyInformation. The order is: reset, installed-license
        /// lookup, then the custom file or USB when still unlicensed, then either a product-key
        /// request or online activation of the remembered key. Passing true for
        /// doNotAttemptActivationIfExistingLicenseIsInvalid stops before any online activation and
        /// asks for a product key instead.
        /// </summary>
        public KeyInformation CheckKey(DallaZo.PartnerCustomization partnerCustomization, bool doNotAttemptActivationIfExistingLicenseIsInvalid)
        {
            // Compared before the stored settings are overwritten. When the product name differs,
            // the remembered product key belongs to another product and is cleared after the reset
            // below.
            bool isPartnerParameterChanged = partnerCustomization.ProductName != this.partnerCustomization.ProductName;
            this.PartnerCustomization = partnerCustomization;
            // Must run before VerifyKey, because it points ActivationManager.LicenseManager at
            // this partner's license folder.
            SetWizTeachLicKeyFilePath(PartnerCustomization);

            CleanUp(lickeyv);
            if (isPartnerParameterChanged)
            {
                lickeyv.ProductKey = String.Empty;
            }

            // Fills lickeyv from the installed license. Its success can be withdrawn by expiry, by
            // a failed status check or by a back-dated clock.
            BravaTor.DTO.License License = VerifyKey();
            LicenseEventType result = LicenseEventType.LicenseCheckResult;

            // Check custom.xml for pre product key
            if (!lickeyv.IsSuccessful)
            {
                string customXmlPath = GetCustomXmlPath(this.PartnerCustomization);
                // When a custom file exists, it alone decides the result, and
                // CheckForCustomXmlLicenseFile itself also tries USB afterwards. Otherwise USB is
                // tried directly.
                if (File.Exists(customXmlPath))
                {
                    result = this.CheckForCustomXmlLicenseFile(lickeyv, customXmlPath);
                }
                else if (!lickeyv.IsSuccessful)
                {
                    // USB Verfication
                    result = EnableUSBChecking();
                }
            }

            if (!lickeyv.IsSuccessful)
            {
                // An empty remembered key, or the caller's flag, ends with a product-key request.
                // Otherwise the key left from an earlier pass is sent through online activation,
                // which may prompt for an activation code.
                if (lickeyv.ProductKey == "" | doNotAttemptActivationIfExistingLicenseIsInvalid)
                {
                    result = LicenseEventType.RequestProductKey;
                }
                else
                {
                    result = this.Command_ProductKey(lickeyv.ProductKey);
                }
            }

            // A USBDeviceAttached result raises two events here, the second being
            // LicenseCheckResult.
            DispatchLicenseEventForResult(result);

            return (this.lickeyv);
        }

        /// <summary>
        /// Returns the first custom license file that exists. The order is custom.qex then
        /// custom.xml in the common application data folder, then custom.xml in the install path
        /// read from the registry. For example, with CompanyName "CompanyA" and ProductName
        /// "ProductB", it checks &lt;common data&gt;\CompanyA\ProductB\custom.qex first.
        /// Registry.GetValue gives null when the key is missing, which produces an empty path that
        /// File.Exists treats as absent.
        /// </summary>
        private static string GetCustomXmlPath(DallaZo.PartnerCustomization partnerCustomization)
        {
            var commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string directoryPath;
            // One company name is special-cased to a fixed data subfolder and a fixed registry key
            // instead of CompanyName\ProductName.
            if (partnerCustomization.CompanyName == "Lorvator")
            {
                directoryPath = Path.Combine(commonApplicationDataPath, $@"Lorvator\LorvatorConnect");
            }
            else
            {
                directoryPath = Path.Combine(commonApplicationDataPath, Path.Combine(partnerCustomization.CompanyName, partnerCustomization.ProductName));
            }
            var customXmlPath = Path.Combine(directoryPath, @"custom.qex");
            if (File.Exists(customXmlPath))
            {
                return customXmlPath;
            }

            customXmlPath = Path.Combine(directoryPath, @"custom.xml");
            if (File.Exists(customXmlPath))
            {
                return customXmlPath;
            }

            string installPath;
            
            if (partnerCustomization.CompanyName == "Lorvator")
            {
                installPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lorvator\Connect", "InstallPath", string.Empty) as string;
            }
            else
            {
                installPath =
                    Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\" + partnerCustomization.CompanyName + @"\" +
                        partnerCustomization.ProductName, "InstallPath",
                        string.Empty) as string;

                // For company names starting with the prefix tested here (case-insensitive), a
                // shorter registry key is tried when the full key gives no install path.
                if (string.IsNullOrEmpty(installPath) && partnerCustomization.CompanyName.ToLower().StartsWith("aver"))
                {
                    installPath =
                        Registry.GetValue(
                            @"HKEY_LOCAL_MACHINE\SOFTWARE\" + "Aver" + @"\" + partnerCustomization.ProductName, "InstallPath",
                            string.Empty) as string;

                }
            }
            if(installPath!=null)
                customXmlPath = Path.Combine(installPath, @"custom.xml");
            else
                customXmlPath = string.Empty;
            // May copy a legacy custom file into the resolved path before it is returned, so
            // CheckKey's File.Exists then finds it.
            MoveAverCustomXMLLicenseToLorvatorFolderIfNecessary(partnerCustomization, customXmlPath);
            return customXmlPath;
        }

        /// <summary>
        /// Runs only for one product name and only when nothing exists at the resolved path. It
        /// looks for a legacy file (qex, then xml, then custom.xml in an install path read from two
        /// registry keys) and moves it by copy then delete. Any exception during the move is
        /// swallowed. If the copy fails, the caller simply finds no custom file. If only the delete
        /// fails, both copies remain.
        /// </summary>
        private static void MoveAverCustomXMLLicenseToLorvatorFolderIfNecessary(DallaZo.PartnerCustomization partnerCustomization, string customXmlPath)
        { 
            if (partnerCustomization.ProductName == "Oktopus" && !File.Exists(customXmlPath))
            {
                var directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"AVer Information Inc\MyndShare");
                var averLicensePath = Path.Combine(directoryPath, @"custom.qex");
                if (!File.Exists(averLicensePath))
                {
                    averLicensePath = Path.Combine(directoryPath, @"custom.xml");
                }

                if (!File.Exists(averLicensePath))
                {
                    var installPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\AVer Information Inc\" + "MyndShare", "InstallPath", string.Empty) as string;
                    if (string.IsNullOrEmpty(installPath))
                    {
                        installPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\" + "Aver" + @"\" + "MyndShare", "InstallPath", string.Empty) as string;
                    }
                    if(installPath!=null)
                        averLicensePath = Path.Combine(installPath, @"custom.xml");
                    else
                        averLicensePath = string.Empty;
                }

                if (File.Exists(averLicensePath))
                {
                    try
                    {
                        File.Copy(averLicensePath, customXmlPath);
                        File.Delete(averLicensePath);
                    }
                    catch (Exception)
                    {
                        //Ignore exceptions thrown here
                    }
                }
            }
        }

        /// <summary>
        /// Maps the partner product name to a Product flag. A few names map to fixed values. Any
        /// other name that exactly matches a Product member name (Enum.IsDefined is case-sensitive)
        /// parses to that member, and everything else gives Product.Unknown. For example, a name
        /// matching no member yields Unknown, which makes CreateTrialProductKey return null.
        /// </summary>
        private Product productForProductName()
        {
            Product product = Product.Unknown;
            switch (partnerCustomization.ProductName)
            {
                case "OKTOPUSGameZones":
                    product = Product.TreasureHuntTeacher;
                    break;
                case "Oktopus":
                case "Eclipse":
                case "MyndShare":
                case "TouchMark":
                    product = Product.JalmeriaStudio;
                    break;
                default:
                    if (Enum.IsDefined(typeof(Product), partnerCustomization.ProductName))
                    {
                        product = (Product)Enum.Parse(typeof(Product), partnerCustomization.ProductName);
                    }
                    break;
            }
            return product;
        }

        /// <summary>
        /// Looks up an installed license for the current product and copies its key, partner code,
        /// expiry and details into lickeyv. Callers reset lickeyv with CleanUp first, so
        /// IsSuccessful starts false and stays false when no license is found. Returns the license
        /// or null.
        /// </summary>
        private BravaTor.DTO.License VerifyKey()
        {
            BravaTor.DTO.License license = null;
            var product = productForProductName();
            license = BravaTor.Extensions.LicenseManager.HasLicense(ActivationManager.LicenseManager, product);
            if (license != null)
            {
                lickeyv.IsSuccessful = true;
                lickeyv.ProductKey = license.ProductKey.EncryptedKey;
                lickeyv.PartnerCode = (int)license.ProductKey.PartnerCode;
                lickeyv.ExpiryDate = GetExpiryDate(license, product);
                // A file license takes its tool count from the first USB table entry (32), so it
                // receives the same tool list as that device.
                USB_createToolsAndStart(VidPids[0].ToolCount);
                productKeyDetailsMap = license.ProductKeyDetails;

                // An expired license keeps its details in lickeyv but loses IsSuccessful. The
                // ErrorMessage it sets also makes VerifySystemClock skip the back-date check.
                if (IsLicenseExpired(license, product))
                {
                    lickeyv.IsSuccessful = false;
                    lickeyv.IsExpired = true;
                    lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_EXPIRED;
                    lickeyv.ErrorMessage = "Date Expired!";
                }

                // The trial test runs before the permanent test, so a license that is both
                // trial-flagged and permanent ends with OptionDate Paid.
                if (IsLicenseATrial(license))
                {
                    lickeyv.OptionDate = (int)DateOptionType.DayTrial;
                }

                if (IsLicensePermanent(license, product))
                {
                    lickeyv.OptionDate = (int)DateOptionType.Paid;
                }

                if (lickeyv.IsSuccessful)
                {
                    // Only a license that is still valid after the expiry test gets the periodic
                    // online status check.
                    CheckActivationStatus();
                }
            }

            // Runs whether or not a license was found. It uses ErrorMessage and OptionDate, so any
            // earlier error skips the back-date check entirely.
            VerifySystemClock();

            if (lickeyv.IsBackDateChanged)
            {
                lickeyv.IsSuccessful = false;
            }
            return license;
        }

        /// <summary>
        /// Applies only to the two product names tested here. Once more than 15 days have passed
        /// since the last good check, it queries the service. Deactivated, NotValid and Failure
        /// each clear success and the remembered product key, so CheckKey then asks for a product
        /// key. Any other status records today as the last check date; after a failure the query
        /// repeats on the next call. For example, a last check 20 days ago gives 20 &gt; 15 and
        /// triggers a query.
        /// </summary>
        private void CheckActivationStatus()
        {
            if (partnerCustomization.ProductName != "JalmeriaStudio" &&
                 partnerCustomization.ProductName != "JalmeriaMobile")
            {
                return;
            }

            var lastActivationKeyCheckDate = this.activationStatusCheck.GetLastActivationKeyCheckDate();
            if ((DateTime.Now - lastActivationKeyCheckDate).Days > ActivationKeyCheckIntervalDays)
            {

                // Exceptions from the status query are not caught here or in GetActivationStatus.
                var activationKeyStatusResult = GetActivationStatus(lickeyv.ProductKey);

                if (activationKeyStatusResult.Status == ActivationStatus.Deactivated)
                {
                    lickeyv.IsSuccessful = false;
                    lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_DEACTIVATED;
                    lickeyv.ErrorMessage = "License Deactivated!";
                    lickeyv.ProductKey = "";
                }
                else if (activationKeyStatusResult.Status == ActivationStatus.NotValid)
                {
                    lickeyv.IsSuccessful = false;
                    lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_FAIL_OR_INVALID;
                    lickeyv.ErrorMessage = "Activation key does not exist.";
                    lickeyv.ProductKey = "";
                }
                else if (activationKeyStatusResult.Status == ActivationStatus.Failure)
                {
                    lickeyv.IsSuccessful = false;
                    lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_FAIL_OR_INVALID;
                    lickeyv.ErrorMessage = "Activation status check failed.";
                    lickeyv.ProductKey = "";
                }
                else
                {
                    this.activationStatusCheck.UpdateLastActivationKeyCheckDate();
                }
            }
        }

        /// <summary>
        /// Treats a null license as expired. A permanent-flagged license that
        /// CanBePermanentForProduct accepts is never expired, whatever its date. Otherwise the
        /// license expires once its ExpireDate is at or before now, unless NeverExpires is set. For
        /// example, ExpireDate today 00:00 with the clock at 10:00 today counts as expired.
        /// </summary>
        private static bool IsLicenseExpired(BravaTor.DTO.License license, Product product)
        {
            if (license == null)
            {
                return true;
            }

            if (((Product)license.Products).HasFlag(Product.PermanentLocalApplicationLicense) && license.CanBePermanentForProduct(product))
            {
                return false;
            }

            if (!license.NeverExpires && license.ExpireDate != null && license.ExpireDate <= DateTime.Now)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an empty string for a null, permanent or open-ended license, and otherwise the
        /// expiry date as a US-English short date. It uses the same permanent test as
        /// IsLicenseExpired, so a license reported as not expiring never shows a date.
        /// </summary>
        private string GetExpiryDate(BravaTor.DTO.License license, Product product)
        {
            if (license == null)
            {
                return string.Empty;
            }

            if (((Product)license.Products).HasFlag(Product.PermanentLocalApplicationLicense) && license.CanBePermanentForProduct(product))
            {
                  return string.Empty;
            }

            if (!license.NeverExpires && license.ExpireDate != null)
            {
                return ((DateTime) license.ExpireDate).ToShortDateUSEnglishString();
            }

            return string.Empty;
        }

        /// <summary>
        /// True for a permanent-flagged license accepted for this product. Also true when the
        /// license has no effective expiry, meaning NeverExpires is set or ExpireDate is null.
        /// False for null or dated licenses.
        /// </summary>
        private bool IsLicensePermanent(BravaTor.DTO.License license, Product product)
        {
            if (license == null)
            {
                return false;
            }

            if (((Product)license.Products).HasFlag(Product.PermanentLocalApplicationLicense) && license.CanBePermanentForProduct(product))
            {
                return true;
            }

            if (!license.NeverExpires && license.ExpireDate != null )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null license counts as a trial; otherwise the result depends only on the Trial flag in
        /// the license's Products.
        /// </summary>
        private static bool IsLicenseATrial(BravaTor.DTO.License license)
        {
            if (license == null)
            {
                return true;
            }

            return ((Product)license.Products).HasFlag(Product.Trial);
        }

        /// <summary>
        /// Does nothing when an error message is already set. A Paid license has IsBackDateChanged
        /// cleared without any check. Other option dates go through BackDate, and the object it
        /// returns replaces lickeyv, so later code reads its flags and messages.
        /// </summary>
        private void VerifySystemClock()
        {
            if (lickeyv.ErrorMessage == "")
            {
                if (lickeyv.OptionDate != (int)BelteTia.DateOptionType.Paid)
                {
                    BackDate backDate = new BackDate();
                    lickeyv = backDate.IsBackDateChanged(lickeyv);
                }
                else
                {
                    lickeyv.IsBackDateChanged = false;
                }
            }
        }

        /// <summary>
        /// Raises the event for the result. A USB attach is followed by a second LicenseCheckResult
        /// event, so listeners re-read the license state.
        /// </summary>
        private void DispatchLicenseEventForResult(LicenseEventType result)
        {
            SendLicenseEvent(result);

            if (result == LicenseEventType.USBDeviceAttached)
            {
                // The file license checking always takes precedence, so we continue to check the file license even if the USB is attached
                SendLicenseEvent(LicenseEventType.LicenseCheckResult);
            }
        }

        private void SendLicenseEvent(LicenseEventType result)
        {
            LicenseEventArgs lea = new LicenseEventArgs();
            lea.Type = result;
            OnLicenseEvent(lea);
        }

        /// <summary>
        /// CodeBase is a file URI whose path is escaped. Unescaping before taking the directory
        /// turns "Program%20Files" back into "Program Files".
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Tries each pKey element under custom/installConfig as a product key through online
        /// activation. The first key whose activation validates, saves and re-verifies successfully
        /// ends the search with LicenseCheckResult. Keys that are not 16 characters or fail to
        /// decrypt are skipped without changing the result. Afterwards USB checking always runs,
        /// and a USB attach overrides the file's result.
        /// </summary>
        private LicenseEventType CheckForCustomXmlLicenseFile(KeyInformation lickeyv, string customXmlPath)
        {
            LicenseEventType result = LicenseEventType.LicenseCheckResult;
            
            Trace.WriteLine("Checking custom.xml file for product keys...");
            XmlDocument docXML = LoadCustomXML(customXmlPath);
            // The descendant axis finds the first custom element anywhere in the document, and
            // installConfig and pKey are likewise searched at any depth below it.
            XmlNode CustomNode = docXML.SelectSingleNode("descendant::custom");
            if (CustomNode != null)
            {
                XmlNode InstallConfigNode = CustomNode.SelectSingleNode("descendant::installConfig");
                if (InstallConfigNode != null)
                {
                    XmlNodeList ProductKeyNodeList = InstallConfigNode.SelectNodes("descendant::pKey");
                    if (ProductKeyNodeList != null)
                    {
                        if (ProductKeyNodeList.Count > 0)
                        {
                            // check each pKey until successful
                            bool isOperationMatch = false;
                            // The body runs a single pass, because isOperationMatch is set true
                            // after the foreach whether or not a key succeeded.
                            while (isOperationMatch == false)
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                foreach (XmlNode ProductKeyNode in ProductKeyNodeList)
                                {
                                    Trace.WriteLine("Checking Product Keys");

                                    // Dashes and spaces are stripped and exactly 16 characters are
                                    // required. For example, "abcd-efgh ijkl-mnop" becomes the
                                    // 16-character "ABCDEFGHIJKLMNOP" after upper-casing.
                                    string strProductKey = ProductKeyNode.InnerText;
                                    strProductKey = strProductKey.Replace("-", "");
                                    strProductKey = strProductKey.Replace(" ", "");

                                    if (strProductKey.Length == 16)
                                    {
                                        strProductKey = strProductKey.ToUpper();
                                        bool isOK = true;
                                        try
                                        {
                                            this.pkey = ActivationManager.ProductKey.DecryptProductKey(strProductKey);
                                        }
                                        catch (InvalidDataException idx)

                                        {
                                            isOK = false;
                                            Trace.WriteLine(idx.ToString());
                                        }

                                        if (isOK)
                                        {
                                            BravaTor.DTO.SerialNumber serial; 
                                            // When lickeyv already carries a serial, it is
                                            // decrypted against the remembered product key and
                                            // reused only if it belongs to this key. Otherwise a
                                            // new serial is generated from the key.
                                            if (lickeyv.SerialNumber == "")
                                            {
                                                serial = ActivationManager.SerialNumber.GenerateSerialNumber(strProductKey);
                                            }
                                            else        //Dont want to overwrite the serial number generated by online activation
                                            {
                                                this.serialno = ActivationManager.SerialNumber.DecryptSerialNumber(new BravaTor.DTO.SerialNumber { SerialNumberKey = lickeyv.SerialNumber, ProductKey = new BravaTor.DTO.ProductKey { EncryptedKey = lickeyv.ProductKey } });
                                                if (this.serialno.ProductKey.EncryptedKey != strProductKey)
                                                {
                                                    serial = ActivationManager.SerialNumber.GenerateSerialNumber(strProductKey);
                                                }
                                                else
                                                {
                                                    serial = serialno;
                                                }
                                            }
                                            // Stores the chosen serial, decrypted, in serialno;
                                            // the activation request, Validate and SaveLicKey
                                            // below all read it.
                                            this.serialno = ActivationManager.SerialNumber.DecryptSerialNumber(new BravaTor.DTO.SerialNumber { SerialNumberKey = serial.SerialNumberKey, ProductKey = new BravaTor.DTO.ProductKey { EncryptedKey = lickeyv.ProductKey } });
                                            Trace.WriteLine("Serial Number generated: " + serialno.SerialNumberKey.ToString());

                                            // A back-dated clock reported by BackDate blocks every
                                            // key. The result becomes an activation-code request
                                            // and the loop moves on to the next key, which meets
                                            // the same test.
                                            if (lickeyv.ErrorMessage == "BackDate Change Detected!")
                                            {
                                                lickeyv.ExtendedErrorMessageID = lickeyv.ErrorMessageID;
                                                lickeyv.ExtendedErrorMessage = "Activation Failed: Date change detected - please re-activate your software. Please correct your date.";
                                                Trace.WriteLine("BackDate Change Detected");
                                                result = LicenseEventType.RequestActivationCode;
                                                continue;
                                            }

                                            bool isOnline = true;
                                            BravaTor.DTO.OnlineActivationResult onlineActivationResult = null;
                                            try
                                            {
                                                onlineActivationResult = ActivationManager.OnlineActivation.Activate(new BravaTor.DTO.OnlineActivationContext { ProductKey = strProductKey, SerialNumber = serialno.SerialNumberKey });
                                            }
                                            catch (System.Exception)
                                            {
                                                isOnline = false;
                                            }

                                            // Reached only when Activate returned without
                                            // throwing. Among the statuses, only Success goes on
                                            // to validation.
                                            if (isOnline && onlineActivationResult != null)
                                            {
                                                try
                                                {
                                                    string ActivationCode = onlineActivationResult.ActivationKey;

                                                    if (onlineActivationResult.Status != ActivationStatus.ExceededMax &&
                                                        onlineActivationResult.Status != ActivationStatus.Expired &&
                                                        onlineActivationResult.Status == ActivationStatus.Success)
                                                    {
                                                        // isOK2 becomes false only through a DataException
                                                        // from Validate or DecryptActivationCode. Any other
                                                        // exception reaches the outer catch, which leaves
                                                        // result unchanged and moves to the next key.
                                                        bool isOK2 = true;
                                                        try
                                                        {
                                                            var validateResult = ActivationManager.LicenseManager.Validate(new BravaTor.DTO.ValidateContext
                                                            {
                                                                ActivationKey = ActivationCode,
                                                                ProductKey = serialno.ProductKey.EncryptedKey,
                                                                SerialNumber = serialno.SerialNumberKey
                                                            });
                                                        }
                                                        catch (DataException dx)
                                                        {
                                                            isOK2 = false;
                                                            Trace.WriteLine(dx.ToString());
                                                        }
                                                        try
                                                        {
                                                            this.activationcode = ActivationManager.ActivationCodeInstance.DecryptActivationCode(new BravaTor.DTO.ActivationCode { ActivationCodeKey = ActivationCode });
                                                        }
                                                        catch (DataException dx)
                                                        {
                                                            isOK2 = false;
                                                            System.Diagnostics.Trace.WriteLine(dx); // License manager is throwing

                                                        }

                                                        // The activation is written to the license file,
                                                        // then lickeyv is reset and re-verified from what
                                                        // was written. A successful re-verify ends the
                                                        // foreach with LicenseCheckResult.
                                                        if(isOK2) {
                                                            SetProductKeyDetailsMapEntries(onlineActivationResult);
                                                            SaveLicKey();
                                                            CleanUp(lickeyv);
                                                            BravaTor.DTO.License license = VerifyKey();
                                                            if (lickeyv.IsSuccessful)
                                                            {
                                                                Trace.WriteLine("ProductKey successful");
                                                                Trace.WriteLine("Activation Code accepted");
                                                                isOperationMatch = true;
                                                                result = LicenseEventType.LicenseCheckResult;
                                                                break;
                                                            }
                                                            // When re-verification fails, the trial option date
                                                            // is still recorded (a null license also counts as a
                                                            // trial) and the next key is tried.
                                                            if (IsLicenseATrial(license))
                                                            {
                                                                lickeyv.OptionDate = (int)BelteTia.DateOptionType.DayTrial;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    //do nothing
                                                }

                                            }
                                            else
                                            {
                                                // When Activate threw or returned null, the user is
                                                // asked for an activation code and the loop
                                                // continues with the next key.
                                                Trace.WriteLine("Activation Code Request - Serial Number: " + serialno.SerialNumberKey);
                                                result = LicenseEventType.RequestActivationCode;
                                                
                                            }
                                        }
                                    }
                                }
                                isOperationMatch = true;
                                System.Windows.Forms.Cursor.Current = Cursors.Default;
                            }
                        }
                    }
                }
            }
            // USB is checked even after a successful file key. Only a result other than
            // LicenseCheckResult, in practice USBDeviceAttached, replaces the file's result.
            LicenseEventType custom2Result = EnableUSBChecking();
            if (custom2Result != LicenseEventType.LicenseCheckResult)
            {
                result = custom2Result;
            }
            return result;
        }

        /// <summary>
        /// Copies the licensed-to name into DisplayName and adds LicenseType LITE and ShowWatermark
        /// TRUE when the activation result calls for them. AddOrReplace overwrites an existing
        /// entry of the same name.
        /// </summary>
        private void SetProductKeyDetailsMapEntries(BravaTor.DTO.OnlineActivationResult onlineActivationResult)
        {
            productKeyDetailsMap.AddOrReplace("DisplayName", onlineActivationResult.LicensedTo);

            if (onlineActivationResult.IsJalmeriaStudioLite)
            {
                productKeyDetailsMap.AddOrReplace("LicenseType", "LITE");
            }

            if (!onlineActivationResult.Allow3rdPartyHardware) 
            {
                productKeyDetailsMap.AddOrReplace("ShowWatermark", "TRUE");
            }
        }

        /// <summary>
        /// A .qex extension (compared case-insensitively) is decrypted through GetDecryptStream
        /// before parsing; any other file is parsed as plain XML. A null XmlResolver stops the
        /// parser from fetching external resources the document refers to.
        /// </summary>
        private static XmlDocument LoadCustomXML(string customXmlPath)
        {
            var customXmlDocument = new XmlDocument();
            customXmlDocument.XmlResolver = null;
            if (Path.GetExtension(customXmlPath).ToLower() == ".qex")
            {
                using (var fileStream = new FileStream(customXmlPath, FileMode.Open))
                {
                    using (CryptoStream cryptoStream = GetDecryptStream(fileStream))
                    {
                        customXmlDocument.Load(cryptoStream);
                    }
                }
            }
            else
            {
                customXmlDocument.Load(customXmlPath);
            }

            return customXmlDocument;
        }

        /// <summary>
        /// Wraps the input in a DES decrypting stream in read mode, built from the fixed key and
        /// IV. Returns null when a CryptographicException or UnauthorizedAccessException occurs
        /// while setting it up. Disposing the returned CryptoStream also closes the input stream.
        /// </summary>
        public static CryptoStream GetDecryptStream(Stream inputStream)
        {
            CryptoStream cryptostream = null;
            try
            {
                byte[] Key = Encoding.ASCII.GetBytes("KEY_0000");
                byte[] IV = Encoding.ASCII.GetBytes("IV_00000");

                DES cryptoService = new DESCryptoServiceProvider();

                cryptostream = new CryptoStream(inputStream, cryptoService.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
            }
            catch (CryptographicException e)
            {
                cryptostream = null;
                System.Diagnostics.Trace.WriteLine("A Cryptographic error occurred: {0}", e.ToString());
            }
            catch (UnauthorizedAccessException e)
            {
                cryptostream = null;
                System.Diagnostics.Trace.WriteLine("A file error occurred: {0}", e.ToString());
            }

            return cryptostream;
        }

        /// <summary>
        /// Entry point for a product key typed by the user: it runs the activation chain and then
        /// raises the matching license event.
        /// </summary>
        public void CheckProductKey(string productKey)
        {
            LicenseEventType result = Command_ProductKey(productKey);
            DispatchLicenseEventForResult(result);
        }

        /// <summary>
        /// Entry point for a typed activation code. The extended error is traced whenever the code
        /// did not end in a licensed state.
        /// </summary>
        public void CheckActivationCode(string activationCode)
        {
            LicenseEventType result = Command_ActivationCode(activationCode);

            if (result != LicenseEventType.LicenseCheckResult || !lickeyv.IsSuccessful)
            {
                Trace.WriteLine("ExtendedErrorMessageID = " + lickeyv.ExtendedErrorMessageID.ToString() + ", ExtenddErrorMessage = " + lickeyv.ExtendedErrorMessage);
            }

            DispatchLicenseEventForResult(result);
        }

        /// <summary>
        /// Normalises a product key, checks that it decrypts, builds a serial for it and asks the
        /// online service to activate. Success chains into Command_ActivationCode with the returned
        /// code. Key problems lead to RequestProductKey, and a missing online answer leads to
        /// RequestActivationCode. For example, "abcd efgh-ijkl mnop" passes the length check, while
        /// a 15-character key gives ID 18. Any unexpected exception, including a null key, ends in
        /// RequestProductKey.
        /// </summary>
        public LicenseEventType Command_ProductKey(string sProductKey)
        {
            LicenseEventType result = LicenseEventType.LicenseCheckResult;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {
                sProductKey = sProductKey.Replace(@"-", "");
                sProductKey = sProductKey.Replace(@" ", "");
                if (sProductKey.Length == 16)
                {
                    sProductKey = sProductKey.ToUpper();
                    bool isOK = true;
                    try
                    {
                        this.pkey = ActivationManager.ProductKey.DecryptProductKey(sProductKey);
                    }
                    catch (InvalidDataException idx)
                    {
                        isOK = false;
                        Trace.WriteLine(idx.ToString());
                    }

                    if (isOK)
                    {
                        BravaTor.DTO.SerialNumber serial;
                        if (lickeyv.SerialNumber == "")
                        {
                            serial = ActivationManager.SerialNumber.GenerateSerialNumber(sProductKey);
                        }
                        else 
                        {
                            // Reuses the serial already in lickeyv only when it decrypts to this
                            // same product key; a different key gets a fresh serial.
                            this.serialno = ActivationManager.SerialNumber.DecryptSerialNumber(new BravaTor.DTO.SerialNumber { SerialNumberKey = lickeyv.SerialNumber, ProductKey = new BravaTor.DTO.ProductKey { EncryptedKey = lickeyv.ProductKey } });
                            if (this.serialno.ProductKey.EncryptedKey != sProductKey)
                            {
                                serial = ActivationManager.SerialNumber.GenerateSerialNumber(sProductKey);
                            }
                            else
                            {
                                serial = this.serialno;
                            }
                        }
                        this.serialno = ActivationManager.SerialNumber.DecryptSerialNumber(new BravaTor.DTO.SerialNumber { SerialNumberKey = serial.SerialNumberKey, ProductKey = new BravaTor.DTO.ProductKey { EncryptedKey = lickeyv.ProductKey } });
                        // Saves only when an activation code was decrypted earlier in this
                        // object's lifetime, pairing that code with the serial just built.
                        if (!string.IsNullOrEmpty(this.activationcode.ActivationCodeKey)) //No need to save serial number unless the above step is successful
                        {
                            SaveLicKey();
                        }

                        if (lickeyv.ErrorMessage == "BackDate Change Detected!")
                        {
                            lickeyv.ExtendedErrorMessageID = lickeyv.ErrorMessageID;
                            lickeyv.ExtendedErrorMessage = "Activation Failed: Date change detected - please re-activate your software. Please correct your date.";
                            result = LicenseEventType.RequestActivationCode;
                        }
                        else
                        {
                            bool isOnline = true;
                            BravaTor.DTO.OnlineActivationResult onlineActivationResult = null;
                            try
                            {
                                onlineActivationResult = ActivationManager.OnlineActivation.Activate(new BravaTor.DTO.OnlineActivationContext { ProductKey = sProductKey, SerialNumber = serialno.SerialNumberKey });
                            }
                            catch (System.Exception)
                            {
                                isOnline = false;
                            }

                            // A Failure status is handled like a missing answer and asks for an
                            // activation code. Every other status is decided in the block below.
                            if (isOnline && onlineActivationResult != null && onlineActivationResult.Status != ActivationStatus.Failure)
                            {
                                try
                                {
                                    Trace.WriteLine("onlineActivationResult: status = " + onlineActivationResult.Status.ToString() + ", message = " + onlineActivationResult.Message);
                                    string ActivationCode = onlineActivationResult.ActivationKey;
                                    if (onlineActivationResult.Status == ActivationStatus.Success)
                                    {
                                        SetProductKeyDetailsMapEntries(onlineActivationResult);
                                        // The returned code goes through the same validation as
                                        // one typed by the user, so success also saves and
                                        // re-verifies the license.
                                        result = Command_ActivationCode(ActivationCode);
                                    }
                                    else if (onlineActivationResult.Status == ActivationStatus.ExceededMax)
                                    {
                                        lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_MAX_ACTIVATIONS_EXCEEDED;
                                        lickeyv.ExtendedErrorMessage = "Activation Failed: No license available";
                                        result = LicenseEventType.RequestProductKey;
                                    }
                                    else if (onlineActivationResult.Status == ActivationStatus.Expired)
                                    {
                                        // Sets both message pairs. The extended message becomes
                                        // "Activation Failed: Date Expired!" with ID 29.
                                        lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_EXPIRED;
                                        lickeyv.ErrorMessage = "Date Expired!";
                                        lickeyv.ExtendedErrorMessageID = lickeyv.ErrorMessageID;
                                        lickeyv.ExtendedErrorMessage = "Activation Failed: " + lickeyv.ErrorMessage;
                                        result = LicenseEventType.RequestProductKey;
                                    }
                                    else
                                    {
                                        lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_FAIL_OR_INVALID;
                                        lickeyv.ExtendedErrorMessage = "Activation Failed: FAIL";
                                        result = LicenseEventType.RequestProductKey;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine("Activation Failed: Invalid! Error #16");
                                    Trace.WriteLine(ex.ToString());
                                    result = LicenseEventType.RequestActivationCode;
                                }
                            }
                            else
                            {
                                result = LicenseEventType.RequestActivationCode;
                            }
                        }
                    }
                    else
                    {
                        lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_INVALID_PRODUCT_KEY;
                        lickeyv.ExtendedErrorMessage = "Activation Failed: Product Key CheckSum Error";
                        result = LicenseEventType.RequestProductKey;
                    }
                }
                else
                {
                    lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_LICENSE_KEY_WRONG_LENGTH;
                    lickeyv.ExtendedErrorMessage = "Activation Failed: Not Full Product Key";
                    result = LicenseEventType.RequestProductKey;
                }
            }
            catch (Exception ex)
            {
                string error_msg = "Command_ProductKey: " + ex.ToString();
                Trace.WriteLine("Command_ProductKey: " + ex.Message, error_msg, true);
                result = LicenseEventType.RequestProductKey;
            }
            finally
            {
                // The cursor is restored even when an exception was caught above.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            if (result != LicenseEventType.LicenseCheckResult || !lickeyv.IsSuccessful)
            {
                Trace.WriteLine("ExtendedErrorMessageID = " + lickeyv.ExtendedErrorMessageID.ToString() + ", ExtenddErrorMessage = " + lickeyv.ExtendedErrorMessage);
            }

            return result;
        }

        /// <summary>
        /// Strips dashes and spaces and requires exactly 32 characters. The code is then validated
        /// against the current serialno, and both Validate and DecryptActivationCode must pass. On
        /// success the license is saved, lickeyv is reset and the license is re-verified from disk.
        /// Failures map to RequestProductKey or RequestActivationCode according to the error ID
        /// left in lickeyv. Exceptions end in RequestActivationCode.
        /// </summary>
        public LicenseEventType Command_ActivationCode(string sActivationCode)
        {
            LicenseEventType result = LicenseEventType.LicenseCheckResult;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sActivationCode = sActivationCode.Replace(@"-", "");
                sActivationCode = sActivationCode.Replace(@" ", "");
                if (sActivationCode.Length == 32)
                {
                    sActivationCode = sActivationCode.ToUpper();
                    bool isOK = true;
                    BravaTor.DTO.ValidateResult validateResult = null;
                    try
                    {
                        // Pairs the code with the serial and product key in serialno, which the
                        // last Command_ProductKey or custom-file pass set up.
                        validateResult = ActivationManager.LicenseManager.Validate(new BravaTor.DTO.ValidateContext { ActivationKey = sActivationCode, ProductKey = this.serialno.ProductKey.EncryptedKey, SerialNumber = this.serialno.SerialNumberKey });
                    }
                    catch (DataException dx)
                    {
                        isOK = false;
                        Trace.WriteLine(dx.ToString());
                    }
                    // A null result (after a DataException) or IsValid false fails the code. The
                    // decrypt step below can only clear isOK further, never restore it.
                    if (validateResult != null)
                    {
                        isOK = validateResult.IsValid;
                        if (!isOK)
                        {
                            System.Diagnostics.Trace.WriteLine(validateResult.Status);
                        }
                    }
                    else
                    {
                        isOK = false;
                    }

                    try
                    {
                        this.activationcode = ActivationManager.ActivationCodeInstance.DecryptActivationCode(new BravaTor.DTO.ActivationCode { ActivationCodeKey = sActivationCode });
                    }
                    catch (DataException dx)
                    {
                        isOK = false;
                        System.Diagnostics.Trace.WriteLine(dx);
                    }

                    if (isOK)
                    {
                        SaveLicKey();
                        CleanUp(lickeyv);
                        // The re-verify may fail through expiry, a status check or a back-dated
                        // clock, and each of these leaves its own ErrorMessageID.
                        BravaTor.DTO.License  license = VerifyKey();
                        if (license != null && IsLicenseATrial(license))
                        {
                            lickeyv.OptionDate = (int)BelteTia.DateOptionType.DayTrial;
                        }
                        if (lickeyv.IsSuccessful)
                        {
                            lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_SUCCESS;
                            lickeyv.ExtendedErrorMessage = "Activation Successful";
                            result = LicenseEventType.LicenseCheckResult;
                        }
                        else
                        {
                            // ErrorMessageID may already hold a value from VerifyKey,
                            // CheckActivationStatus or BackDate. It is overwritten only for an
                            // expired license or a missing one, then copied into the extended
                            // message, for example "Activation Failed: Date Expired!".
                            if (license!=null && IsLicenseExpired(license, productForProductName()))
                            {
                                lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_EXPIRED;
                                lickeyv.ErrorMessage = "Date Expired!";
                            }
                            else if (license == null)
                            {
                                lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_INVALID_PRODUCT_KEY;
                                lickeyv.ErrorMessage = "Activation Failed: Product Key Error"; 
                            }
                            lickeyv.ExtendedErrorMessageID = lickeyv.ErrorMessageID;
                            lickeyv.ExtendedErrorMessage = "Activation Failed: " + lickeyv.ErrorMessage;
                            // These four IDs send the user back to product-key entry. Any other
                            // ID, including the generic 0, asks for another activation code.
                            if (lickeyv.ErrorMessageID == (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_EXPIRED ||
                                lickeyv.ErrorMessageID == (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_CLOCK_CHANGED ||
                                lickeyv.ErrorMessageID == (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_DEACTIVATED ||
                                lickeyv.ErrorMessageID == (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_INVALID_PRODUCT_KEY)
                            {
                                result = LicenseEventType.RequestProductKey;
                            }
                            else
                            {
                                result = LicenseEventType.RequestActivationCode;
                            }
                        }
                    }
                    else
                    {
                        // Reached when validation or decryption failed, so the message is ID 20
                        // whatever the actual cause.
                        lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_ACTIVATION_CODE_CHECKSUM_ERROR;
                        lickeyv.ExtendedErrorMessage = "Activation Failed: Activation Code CheckSum Error";
                        result = LicenseEventType.RequestActivationCode;
                    }
                }
                else
                {
                    lickeyv.ExtendedErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_ACTIVATION_CODE_WRONG_LENGTH;
                    lickeyv.ExtendedErrorMessage = "Activation Failed: Not Full Activation Code";
                    result = LicenseEventType.RequestActivationCode;
                }
            }
            catch (Exception ex)
            {
                string error_msg = "Command_ActivationCode: " + ex.ToString();
                Trace.WriteLine("Command_ActivationCode: " + ex.Message, error_msg, true);
                result = LicenseEventType.RequestActivationCode;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return result;
        }

        /// <summary>
        /// Deactivates the key online and reports true only for a Success status. The serial is
        /// regenerated from the product key rather than read from the stored license. Returns false
        /// without calling the service when no local license holds this key. The local license
        /// entry is deleted only after the service confirms. Exceptions from Deactivate reach the
        /// caller.
        /// </summary>
        public bool ReturnProductKeyActivation(string sProductKey)
        {
            BravaTor.DTO.License license = BravaTor.Extensions.LicenseManager.GetLicenseWithProductKey(ActivationManager.LicenseManager, sProductKey);
            if (license == null)
            {
                return false;
            }
            BravaTor.DTO.SerialNumber serial = ActivationManager.SerialNumber.GenerateSerialNumber(sProductKey);
            var context = new BravaTor.DTO.OnlineActivationContext { ProductKey = sProductKey, SerialNumber = serial.SerialNumberKey };
            var InfoEntity = ActivationManager.OnlineActivation.Deactivate(context);
            var status = InfoEntity.Status;
            bool retValue = (status == ActivationStatus.Success);
            if (retValue)
            {
                DeleteLicKey(license.ActivationCode.SerialNumber, license.ActivationCode.ActivationCodeKey);
            }
            return retValue;
        }

        /// <summary>
        /// Returns a synthetic NotValid result when no local license holds the key. A Deactivated
        /// or NotValid answer from the service also deletes the local license entry, so the next
        /// VerifyKey finds nothing.
        /// </summary>
        private BravaTor.DTO.OnlineActivationResult GetActivationStatus(string sProductKey)
        {
            BravaTor.DTO.License license = BravaTor.Extensions.LicenseManager.GetLicenseWithProductKey(ActivationManager.LicenseManager, sProductKey);
            if (license == null)
            {
                return new BravaTor.DTO.OnlineActivationResult() {Status = ActivationStatus.NotValid, Message="No license found for the product key.", ActivationKey = string.Empty};
            }
            
            BravaTor.DTO.SerialNumber serial = ActivationManager.SerialNumber.GenerateSerialNumber(sProductKey);
            var context = new BravaTor.DTO.OnlineActivationContext { ProductKey = sProductKey, SerialNumber = serial.SerialNumberKey };
            var activationStatusResult = ActivationManager.OnlineActivation.GetActivationStatus(context);
            if (activationStatusResult.Status == ActivationStatus.Deactivated || activationStatusResult.Status == ActivationStatus.NotValid)
            {
                DeleteLicKey(license.ActivationCode.SerialNumber, license.ActivationCode.ActivationCodeKey);
            }

            return activationStatusResult;
        }

        /// <summary>
        /// Asks the online service for a trial key for this machine: one activation, trialDays
        /// days, the partner's products plus the presentation flag when supported. The PartnerID is
        /// cast to byte, so for example 300 would be sent as 44. Returns null for an unknown
        /// product or when the request throws.
        /// </summary>
        public OnlineCreateTrialProductKeyResult CreateTrialProductKey(int trialDays = 30)
        {
            Product product = productForProductName();
            BravaTor.DTO.OnlineCreateTrialProductKeyResult result = null;

            if (product == Product.Unknown)
            {
                return result;
            }

            if (partnerCustomization.SupportsPresentation)
            {
                product |= Product.JalmeriaViewImport;
            }

            var isOK = true;
            // The unique key from the machine key generator is sent as UniqueValue, binding the
            // trial to this machine.
            var uniqueKey = ((ISerialNumberUniqueKeyGenerator)new HddSerialNumberUniqueKeyGenerator()).GetUniqueKey();

            try
            {
                result = ActivationManager.OnlineActivation.CreateTrialProductKey(new BravaTor.DTO.OnlineCreateTrialProductKeyContext
                {
                    Description = "Auto generated " + partnerCustomization.ProductName + " trial key",
                    ExpirationDays = trialDays,
                    NumberActivations = 1,
                    PartnerId = (byte)partnerCustomization.PartnerID,
                    Products = product,
                    UniqueValue = uniqueKey
                });
            }
            catch (System.Exception)
            {
                isOK = false;
            }

            if (isOK && result != null)
            {
                var activationStatus = result.Status;

                return (result);
            }

            return (result);
        }

        /// <summary>
        /// Returns true once the new key has been passed to CheckProductKey, whatever the
        /// activation outcome; that outcome arrives through LicenseEvent. Returns false for no key
        /// or NotValid, and for Expired after recording expiry in lickeyv.
        /// </summary>
        public bool CreateTrialProductKeyAndActivate()
        {
            var trialProductKeyResult = this.CreateTrialProductKey();
            
            if (trialProductKeyResult == null || trialProductKeyResult.Status == ActivationStatus.NotValid)
            {
                return false;
            }

            if (trialProductKeyResult.Status == ActivationStatus.Expired)
            {
                lickeyv.IsExpired = true;
                lickeyv.ErrorMessageID = (int)BelteTia.ExtendedErrorMessageIDType.LIC_EXTENDED_ERR_ID_EXPIRED;
                lickeyv.ErrorMessage = "Date Expired!";
                return false;
            }

            this.CheckProductKey(trialProductKeyResult.EncryptedProductKey);

            return true;
        }

        /// <summary>
        /// Prefers the unique key embedded in the current serial and otherwise computes one from
        /// the machine key generator.
        /// </summary>
        public string GetMachineUniqueID()
        {
            if (!string.IsNullOrEmpty(serialno.SerialNumberUniqueKey))
            {
                return serialno.SerialNumberUniqueKey;
            }

            return ((ISerialNumberUniqueKeyGenerator)new HddSerialNumberUniqueKeyGenerator()).GetUniqueKey();
            
        }


        /// <summary>
        /// A missing key makes TryGetValue set the out value to null, so the method returns null
        /// rather than the initial empty string. A non-string value also yields null through the as
        /// cast.
        /// </summary>
        public string GetKeyValueData(string key)
        {
            object valueObject = string.Empty;
            this.productKeyDetailsMap.TryGetValue(key, out valueObject);
            return valueObject as string;
        }

        /// <summary>
        /// Builds &lt;common data&gt;\CompanyName\ProductName\licenses.txt, creating both folder
        /// levels, and migrates legacy license files. For example, CompanyA and ProductB give
        /// &lt;common data&gt;\CompanyA\ProductB\licenses.txt. The special-cased company uses a
        /// fixed subfolder and returns early. Only the general branch reaches the final lines that
        /// rebuild ActivationManager.LicenseManager for the new folder.
        /// </summary>
        private void SetWizTeachLicKeyFilePath(DallaZo.PartnerCustomization partnerCustomization)
        {
            wizTeachLicKeyFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (partnerCustomization.CompanyName == "Lorvator")
            {
                wizTeachLicKeyFileName = Path.Combine(wizTeachLicKeyFileName, @"Lorvator\LorvatorConnect\licenses.txt");

                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvator"))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvator");
                }
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvator\LorvatorConnect"))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Lorvator\LorvatorConnect");
                }
                // Runs after wizTeachLicKeyFileName is set, because the migration copies to that
                // exact path.
                MoveAverLicenseToLorvatorFolderIfNecessary(partnerCustomization);
                return;
            }
            else
            {
                wizTeachLicKeyFileName = Path.Combine(wizTeachLicKeyFileName, Path.Combine(partnerCustomization.CompanyName, Path.Combine(new string[] { partnerCustomization.ProductName, "licenses.txt" })));

                if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), partnerCustomization.CompanyName)))
                {
                    Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), partnerCustomization.CompanyName));
                }
                if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine(partnerCustomization.CompanyName, partnerCustomization.ProductName))))
                {
                    Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine(partnerCustomization.CompanyName, partnerCustomization.ProductName)));
                }
                MoveAverLicenseFromOldFolderIfNecessary(partnerCustomization);                
            }

            var folderName = Path.GetDirectoryName(wizTeachLicKeyFileName);
            // Rebuilds the shared license manager so that HasLicense, Validate and
            // GetLicenseWithProductKey read this partner's folder.
            ActivationManager.LicenseManager = LicenseManagerFactory.GetLicenseManager<LicenseFetcher, HddSerialNumberUniqueKeyGenerator>(folderName); 
        }

        public string GetLicensesFilePath()
        {
            return this.wizTeachLicKeyFileName;
        }

        /// <summary>
        /// For company names starting with the tested prefix, copies licenses.txt from an older
        /// top-level folder when no current file exists. The older folder is then deleted
        /// recursively, whether or not a copy happened. I/O exceptions are not caught and reach
        /// CheckKey's caller.
        /// </summary>
        private void MoveAverLicenseFromOldFolderIfNecessary(DallaZo.PartnerCustomization partnerCustomization)
        {
            if (partnerCustomization.CompanyName.ToLower().StartsWith("aver"))
            {
                var oldLicenseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"MyndShare");
                if (!File.Exists(this.wizTeachLicKeyFileName))
                {
                    var oldWizTeachLicKeyFileName = Path.Combine(oldLicenseFolder, @"licenses.txt");
                    if (File.Exists(oldWizTeachLicKeyFileName))
                    {
                        File.Copy(oldWizTeachLicKeyFileName, this.wizTeachLicKeyFileName);
                    }
                }

                if (Directory.Exists(oldLicenseFolder))
                {
                    Directory.Delete(oldLicenseFolder, true);
                }
            }
        }

        /// <summary>
        /// For one product name, and only while no licenses.txt exists at the current path, copies
        /// the first legacy file found from two old locations. Both legacy folders are then deleted
        /// even if nothing was copied. Exceptions are not caught.
        /// </summary>
        private void MoveAverLicenseToLorvatorFolderIfNecessary(DallaZo.PartnerCustomization partnerCustomization)
        {
            if (partnerCustomization.ProductName == "Oktopus" && !File.Exists(this.wizTeachLicKeyFileName))
            {
                var directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"AVer Information Inc\MyndShare");
                var oldLicenseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"MyndShare");
                var averLicensePath = Path.Combine(directoryPath, @"licenses.txt");
                if (!File.Exists(averLicensePath))
                {
                    averLicensePath = Path.Combine(oldLicenseFolder, @"licenses.txt");
                }

                if (File.Exists(averLicensePath))
                {
                    File.Copy(averLicensePath, this.wizTeachLicKeyFileName);
                }

                if (Directory.Exists(directoryPath))
                {
                    Directory.Delete(directoryPath, true);
                    var parentDirectoryPath = Path.GetDirectoryName(directoryPath);
                    // The parent folder is removed only when deleting the child left it empty.
                    if (Directory.EnumerateFileSystemEntries(parentDirectoryPath).Count() == 0)
                    {
                        Directory.Delete(parentDirectoryPath, true);
                    }
                }
                if (Directory.Exists(oldLicenseFolder))
                {
                    Directory.Delete(oldLicenseFolder, true);
                }
            }
        }

        /// <summary>
        /// Converts a license code from another licensing system through the online service.
        /// Product ID "MM" selects the mobile product and any other ID the studio product, with
        /// Trial added when requested. On Success it decrypts the returned code, records details,
        /// generates a serial, saves, and re-runs CheckKey without activation so the new license
        /// loads and events fire. An empty code does nothing, and service exceptions are swallowed.
        /// </summary>
        public void MigrateNalpeironLicenseToWellaroLorvatorLicense(string productID, string licenseCode, string computerID, int expireDaysLeft,
            bool isTrial, string licensedTo, bool isMimioStudioLite, bool allow3rdPartyHardware)
        {
            if(string.IsNullOrEmpty(licenseCode))
            {
                return;
            }
            bool isOK = true;
            BravaTor.DTO.OnlineActivationResult onlineActivationResult = null;
            string activationKey = string.Empty;
            try
            {
                var upgradeProduct = productID == "MM" ? Product.JalmeriaMobile : Product.JalmeriaStudio;
                if (isTrial)
                    upgradeProduct |= Product.Trial;
                onlineActivationResult = ActivationManager.OnlineActivation.MigrateNalpeironLicense(new BravaTor.DTO.MigrateNalpeironLicenseContext 
                {
                    Products = (ulong)upgradeProduct, 
                    NalpeironLicenseCode = licenseCode, 
                    ComputerID = computerID, 
                    ExpireDaysLeft = expireDaysLeft,
                    LicensedTo = licensedTo, 
                    IsJalmeriaStudioLite = isMimioStudioLite, 
                    Allow3rdPartyHardware = allow3rdPartyHardware
                }, ref activationKey);
            }
            catch (System.Exception)
            {
                isOK = false;
            }

            if (isOK && onlineActivationResult != null && onlineActivationResult.Status == ActivationStatus.Success)
            {
                try
                {
                    this.activationcode = ActivationManager.ActivationCodeInstance.DecryptActivationCode(new BravaTor.DTO.ActivationCode { ActivationCodeKey = onlineActivationResult.ActivationKey });
                }
                catch (DataException dx)
                {
                    isOK = false;
                    System.Diagnostics.Trace.WriteLine(dx); // License manager is throwing
                }

                if (isOK)
                {
                    SetProductKeyDetailsMapEntries(onlineActivationResult);
                    // The serial is generated from the activationKey returned through the ref
                    // parameter, not from onlineActivationResult.ActivationKey.
                    this.serialno = ActivationManager.SerialNumber.GenerateSerialNumber(activationKey);
                    SaveLicKey();
                    this.CheckKey(this.partnerCustomization, true);
                }
            }
        }

        /// <summary>
        /// Builds a tool list with IDs 1 to 32, all licensed, and raises TrialModeActivated.
        /// IsSuccessful is not changed. Errors are only traced.
        /// </summary>
        public void Command_ActivateTrialMode()
        {
            try
            {
                List<ToolClass> toolss = new List<ToolClass>();
                for (int i = 0; i < 32; i++)
                {
                    ToolClass TC = new ToolClass();
                    TC.ToolID = i + 1;
                    TC.Description = "no description";
                    TC.Licensed = true;
                    toolss.Add(TC);
                }
                this.lickeyv.Tools = productkey.CreateXmlForTools(toolss);
                DispatchLicenseEventForResult(LicenseEventType.TrialModeActivated);
            }
            catch (Exception ex)
            {
                string error_msg = "Error 11720: " + ex.ToString();
                Trace.WriteLine("Error 11720: " + ex.Message, error_msg, true);
            }
        }
        
        /// <summary>
        /// Marks the license successful with an empty tool list (count 0) and raises
        /// StudentModeStarted.
        /// </summary>
        public void StartStudentMode()
        {
            lickeyv.IsSuccessful = true;
            USB_createToolsAndStart(0);
            DispatchLicenseEventForResult(LicenseEventType.StudentModeStarted);
        }
        #region LicenseValidation

        /// <summary>
        /// Splits on commas and keeps entries that parse as uint; others are dropped silently. For
        /// example, "12, 7,x" gives 12 and 7, since the default integer style allows surrounding
        /// spaces and "x" fails to parse.
        /// </summary>
        public bool CheckContentLicense(string productCodes)
        {
            var array = productCodes.Split(new char[] {','});
            var lists = new List<uint>(array.Count());

            foreach (var text in array)
            {
                uint result;

                if (uint.TryParse(text, out result))
                {
                    lists.Add(result);
                }
            }

            return CheckContentLicense(lists);
        }

        /// <summary>
        /// A TeacherOnly license grants every code. Otherwise every code must be valid in the
        /// legacy shared license manager, and the first invalid one returns false. An empty list
        /// returns true.
        /// </summary>
        private bool CheckContentLicense(List<uint> docProductCodes)
        {
            if (BravaTor.Extensions.LicenseManager.HasLicense(ActivationManager.LicenseManager, Product.TeacherOnly) != null)
            {
                return true;
            }
            
            var oldLicenseManager = BravaTor.Legacy.LicenseManager.SharedLicenseManager;
            bool legacyIsValidLicense = true;
            foreach (var productCode in docProductCodes)
            {
                if (!oldLicenseManager.HasValidLicense(productCode.ToString()))
                {
                    legacyIsValidLicense = false;
                    break;
                }
            }
            return legacyIsValidLicense;
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Runs the login on a new thread. The field is cleared when that thread finishes, and a
        /// second call while one runs overwrites the reference.
        /// </summary>
        public void AttemptAutoLogin()
        {
            this.autoLoginThread = new Thread(new ThreadStart(DoAutoLogin));
            this.autoLoginThread.Start();
        }

        public void ShowLogin(System.Drawing.Point? p)
        {
            Interact.WebServices.Helpers.ShowAuthenticationDialogWithoutAutlogin(null, p, null);
        }

        public void LogOff()
        {
            Interact.WebServices.Helpers.DisconnectOnlineUser();
        }

        /// <summary>
        /// Acts only when auto-login is enabled and no user is authenticated. Missing credentials
        /// show a message and stop. A successful login stores the credentials and district, a
        /// rejected one shows a message, and a null result is ignored. A ThreadAbortException is
        /// swallowed, and the thread field is cleared in every case.
        /// </summary>
        private void DoAutoLogin()
        {
            try
            {
                if (GlobalDataManager.AutoLogin && !APOWSManager.IsAuthenticated)
                {
                    APOWSManager.IsNetworkEstablished = true;
                    APOWS.AuthenticateInfo authInfo = null;
                    Guid? districtOnlineID = null;

                    if((String.IsNullOrEmpty(GlobalDataManager.OnlineUsername)) || (String.IsNullOrEmpty(GlobalDataManager.OnlinePassword)))
                    {
                        MessageBox.Show("Username and password are required", "Missing Required Fields", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    
                    if (GlobalDataManager.HasDistrictInfo)
                    {
                        districtOnlineID = GlobalDataManager.DistrictOnlineID;
                    }
                    string username = GlobalDataManager.OnlineUsername;
                    string password = GlobalDataManager.OnlinePassword;
                    authInfo = Interact.WebServices.Helpers.AuthenticateUser(username, password, districtOnlineID);
                    
                    if (authInfo != null)
                    {
                        if (authInfo.Authenticated)
                        {
                            GlobalDataManager.SetAutoLogin(true, username, password);
                            GlobalDataManager.Username = username;
                            GlobalDataManager.Password = password;
                            APOWSManager.DistrictID = GlobalDataManager.DistrictOnlineID;
                        }
                        else
                        {
                            MessageBox.Show("Your username or password are invalid", "Authentication Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                this.autoLoginThread = null;
            }
        }

        /// <summary>
        /// Wrapped so that an exception from a license-event subscriber goes to ExceptionHandler
        /// instead of back into the online manager that raised the notification.
        /// </summary>
        private void APOWSManager_OnlineAuthentication()
        {
            try
            {
                lock (eventLockSyncObject)
                {
                    DispatchLicenseEventForResult(LicenseEventType.LogIn);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void APOWSManager_OnlineDisconnect()
        {
            try
            {
                lock (eventLockSyncObject)
                {
                    DispatchLicenseEventForResult(LicenseEventType.LogOut);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        #endregion
        public event LicenseEventHandler LicenseEvent;

        /// <summary>
        /// Public, so other code can raise license events through the same subscriber list; with no
        /// subscribers nothing happens.
        /// </summary>
        public void OnLicenseEvent(LicenseEventArgs lea)
        {
            if (LicenseEvent != null)
            {
                LicenseEvent(this, lea);
            }
        }

        /// <summary>
        /// Does nothing when the partner does not support presentation. Otherwise it creates a
        /// USBClass, hooks its attach and remove events, registers the device form for change
        /// notifications and scans the device table. A match starts the USB license and returns
        /// USBDeviceAttached. Setup errors are only traced, and each call creates a new USBClass
        /// with its own handlers.
        /// </summary>
        private LicenseEventType EnableUSBChecking()
        {
            LicenseEventType result = LicenseEventType.LicenseCheckResult;
            if (!partnerCustomization.SupportsPresentation)
            {
                return result;
            }

            Trace.WriteLine("Product key not found. Enabling USB checking");
            USBDeviceChecking = true;

            // Call USB Functions
            try
            {
                USBPort = new FlashBox.USBClass();
                USBDeviceProperties = new FlashBox.USBClass.DeviceProperties();
                USBPort.USBDeviceAttached += new FlashBox.USBClass.USBDeviceEventHandler(USBPort_USBDeviceAttached);
                USBPort.USBDeviceRemoved += new FlashBox.USBClass.USBDeviceEventHandler(USBPort_USBDeviceRemoved);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString(), false);
            }
            try
            {
                USBPort.RegisterForDeviceChange(true, usbDeviceForm);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString(), false);
            }

            USBDeviceConnected = USBTryDeviceConnection();

            if (USBDeviceConnected)
            {
                result = LicenseEventType.USBDeviceAttached;
                StartUSBLicense(lic_VIDPID);
            }
            else
            {
                Trace.WriteLine("USB license not available");
            }
            Trace.WriteLine("Exiting USB detection");
            return result;
        }
        /// <summary>
        /// Applies the partner code and tool count of the matched table entry to lickeyv and marks
        /// it successful.
        /// </summary>
        private void StartUSBLicense(int lic_VIDPID)
        {
            Trace.WriteLine("Found USB License: " + lic_VIDPID.ToString());
            lickeyv.PartnerCode = VidPids[lic_VIDPID].PartnerCode;
            lickeyv.IsSuccessful = true;
            USB_createToolsAndStart(VidPids[lic_VIDPID].ToolCount);
        }

        /// <summary>
        /// Builds tool IDs 1 to toolcount, all licensed; a count of 0 gives an empty list. Any
        /// error is swallowed and Tools keeps its previous value.
        /// </summary>
        private void USB_createToolsAndStart(int toolcount)
        {
            try
            {
                List<ToolClass> toolss = new List<ToolClass>();
                for (int i = 0; i < toolcount; i++)
                {
                    ToolClass TC = new ToolClass();
                    TC.ToolID = i + 1;
                    TC.Description = "no description";
                    TC.Licensed = true;
                    toolss.Add(TC);
                }
                this.lickeyv.Tools = productkey.CreateXmlForTools(toolss);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the window message to USBPort, which raises the attach or remove events. USBPort
        /// is assigned only in EnableUSBChecking.
        /// </summary>
        public void USBRemoved(ref Message m)
        {
            USBPort.ProcessWindowsMessage(ref m);
        }

        public void USBAttached(ref Message m)
        {
            USBPort.ProcessWindowsMessage(ref m);
        }

        /// <summary>
        /// Reacts only while a USB license is active and the specific device recorded in lic_VIDPID
        /// can no longer be found. Removal of any other device is ignored.
        /// </summary>
        private void USBPort_USBDeviceRemoved(object sender, FlashBox.USBClass.USBDeviceEventArgs e)
        {
            if (USBDeviceConnected && lickeyv.IsSuccessful && !USBTryDeviceConnection(lic_VIDPID))
            {
                USBDeviceConnected = false;
                lickeyv.IsSuccessful = false;
                DispatchLicenseEventForResult(LicenseEventType.USBDeviceRemoved);
            }
        }

        /// <summary>
        /// Reacts only when nothing is licensed. It rescans the whole table, which also updates
        /// lic_VIDPID before StartUSBLicense uses it.
        /// </summary>
        private void USBPort_USBDeviceAttached(object sender, FlashBox.USBClass.USBDeviceEventArgs e)
        {
            if (!USBDeviceConnected && !lickeyv.IsSuccessful)
            {
                if (USBTryDeviceConnection())
                {
                    StartUSBLicense(lic_VIDPID);
                    USBDeviceConnected = true;
                    lickeyv.IsSuccessful = true;
                    DispatchLicenseEventForResult(LicenseEventType.USBDeviceAttached);
                }
                else
                {
                    Trace.WriteLine("USB Attached - license not available");
                }
            }
        }

        private bool USBTryDeviceConnection()
        {
            return USBTryDeviceConnection(-1);
        }
        /// <summary>
        /// Index -1 scans the table in order and records the first match in lic_VIDPID. Any other
        /// index tests only that entry and leaves lic_VIDPID unchanged. For example, if entries 3
        /// and 5 are both present, the scan stores 3.
        /// </summary>
        private bool USBTryDeviceConnection(int arraypos)
        {
            if (arraypos == -1)
            {
                for (int i = 0; i < VidPids.Length; i++)
                {
                    if (FlashBox.USBClass.GetUSBDevice(VidPids[i].VendorID, VidPids[i].ProductID, ref USBDeviceProperties, false))
                    {
                        lic_VIDPID = i;
                        return true;
                    }
                }
            }
            else
            {
                if (FlashBox.USBClass.GetUSBDevice(VidPids[arraypos].VendorID, VidPids[arraypos].ProductID, ref USBDeviceProperties, false))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the serial, the activation code and the details XML to the license folder. When
        /// the activation code's topics include both the studio and mobile flags, the same entry is
        /// written to a sibling folder named for the mobile product. For example,
        /// &lt;data&gt;\CompanyA\ProductB\licenses.txt also writes into &lt;data&gt;\CompanyA\ plus
        /// that folder name.
        /// </summary>
        private void SaveLicKey()
        {
            var folderName = Path.GetDirectoryName(wizTeachLicKeyFileName);
            LicenseWriter writer = new LicenseWriter(folderName);
            writer.WriteLicense(this.serialno, activationcode.ActivationCodeKey, this.productKeyDetailsMap.ConvertToXML(), LicenseCipherKey);

            Product activationCodeTopic = (Product)activationcode.Topics;
            if (activationCodeTopic.HasFlag(Product.JalmeriaStudio) && activationCodeTopic.HasFlag(Product.JalmeriaMobile))
            {
                var licenseFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(wizTeachLicKeyFileName)), @"JalmeriaMobile");
                writer.LicenseFolderPath = licenseFolder;
                writer.WriteLicense(this.serialno, activationcode.ActivationCodeKey, this.productKeyDetailsMap.ConvertToXML(), LicenseCipherKey);
            }
        }

        /// <summary>
        /// Mirrors SaveLicKey's folder choice, but uses the Topics of the last decrypted activation
        /// code rather than those of the license being deleted.
        /// </summary>
        private void DeleteLicKey(BravaTor.DTO.SerialNumber serialNumber, string activationCodeKey)
        {
            var folderName = Path.GetDirectoryName(wizTeachLicKeyFileName);
            LicenseWriter writer = new LicenseWriter(folderName);
            writer.DeleteLicense(serialNumber, activationCodeKey, LicenseCipherKey);

            Product activationCodeTopic = (Product)activationcode.Topics;
            if (activationCodeTopic.HasFlag(Product.JalmeriaStudio) && activationCodeTopic.HasFlag(Product.JalmeriaMobile))
            {
                var licenseFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(wizTeachLicKeyFileName)), @"JalmeriaMobile");
                writer.LicenseFolderPath = licenseFolder;
                writer.DeleteLicense(serialNumber, activationCodeKey, LicenseCipherKey);
            }
        }

        /// <summary>
        /// Stored as an int in KeyInformation.OptionDate. VerifySystemClock treats Paid (1)
        /// differently from the other two.
        /// </summary>
        public enum DateOptionType
        {
            Paid = 1,
            ExpiryDate = 2,
            DayTrial = 3,
        }
        /// <summary>
        /// Values stored in ErrorMessageID and ExtendedErrorMessageID. 0 is CleanUp's default, and
        /// Command_ActivationCode maps IDs 28, 29, 44 and 17 to a product-key request.
        /// </summary>
        public enum ExtendedErrorMessageIDType
        {
            LIC_EXTENDED_ERR_ID_FAIL_OR_INVALID = 0,
            LIC_EXTENDED_ERR_ID_INVALID_PRODUCT_KEY = 17,
            LIC_EXTENDED_ERR_ID_LICENSE_KEY_WRONG_LENGTH = 18,
            LIC_EXTENDED_ERR_ID_SUCCESS = 19,
            LIC_EXTENDED_ERR_ID_ACTIVATION_CODE_CHECKSUM_ERROR = 20,
            LIC_EXTENDED_ERR_ID_ACTIVATION_CODE_WRONG_LENGTH = 21,
            LIC_EXTENDED_ERR_ID_CLOCK_CHANGED = 28,
            LIC_EXTENDED_ERR_ID_EXPIRED = 29,
            LIC_EXTENDED_ERR_ID_MAX_ACTIVATIONS_EXCEEDED = 43,
            LIC_EXTENDED_ERR_ID_DEACTIVATED = 44,
        }

        /// <summary>
        /// One recognised USB device. Vendor and product IDs are matched by GetUSBDevice, and the
        /// partner code and tool count are applied on a match.
        /// </summary>
        private struct USBLicense
        {
            public USBLicense(string pName, uint pVendorID, uint pProductID, int pPartnerCode, int pToolCount)
                : this()
            {
                Name = pName;
                VendorID = pVendorID;
                ProductID = pProductID;
                PartnerCode = pPartnerCode;
                ToolCount = pToolCount;
            }
            public string Name { get; set; }
            public uint VendorID { get; set; }
            public uint ProductID { get; set; }
            public int PartnerCode { get; set; }
            public int ToolCount { get; set; }
        }
        /// <summary>
        /// Searched in order by USBTryDeviceConnection, with the matching index stored in
        /// lic_VIDPID. Entry 0 also supplies the tool count for file licenses in VerifyKey, so
        /// reordering changes both behaviours.
        /// </summary>
        private USBLicense[] VidPids = 
        {
            new USBLicense("Lorvator HID", 7870, 2, (int)ProductKey.Partner.Lorvator, 32),
            new USBLicense("InFocus IN3914",1420,65451, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3916",1420,65452, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3924",1420,65422, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3924A",1420,65349, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3924D",1420,65350, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3926",1420,65421, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3926A",1420,65351, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("InFocus IN3926D",1420,65352, (int)ProductKey.Partner.Infocus, 32),
            new USBLicense("Optoma 1",1322,42154, (int)ProductKey.Partner.Optoma, 32),
            new USBLicense("Optoma 2",0,8192, (int)ProductKey.Partner.Optoma, 32),
            new USBLicense("Sanyo",7245,259, (int)ProductKey.Partner.Sanyo, 32),
            new USBLicense("Mevsa",1161,57343, (int)ProductKey.Partner.Mevsa, 32)
        };

        /// <summary>
        /// -1 until the full-table scan finds a device. It is used to index VidPids for the active
        /// USB license.
        /// </summary>
        private int lic_VIDPID = -1;

        private FlashBox.USBClass USBPort;
        private FlashBox.USBClass.DeviceProperties USBDeviceProperties;
        /// <summary>
        /// Set when a USB license starts and cleared when its device is removed; the attach and
        /// remove handlers test it.
        /// </summary>
        public bool USBDeviceConnected = false;
        public bool USBDeviceChecking = false;
        private USBDeviceForm usbDeviceForm;
        private Thread autoLoginThread;
        private object eventLockSyncObject;

        #region IDisposable Support

        private bool disposed = false;

        /// <summary>
        /// Closes the device form when its handle exists. The disposed flag makes later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.usbDeviceForm.IsHandleCreated)
                    {
                        this.usbDeviceForm.Close();
                    }
                }

                this.disposed = true;
            }
        }


        /// <summary>
        /// Disposes managed resources and tells the runtime no finalizer call is needed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
