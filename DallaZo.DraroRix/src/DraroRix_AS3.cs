using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Lorvator.WizTeach.Licensing;

namespace DallaZo
{
    /// <summary>
    /// This is the class exposed to AIR to handle Lorvator licensing operations.
    /// </summary>
    public partial class DraroRix:IDisposable
    {
        public BelteTia belteTia;

        private void ReleaseWrapper()
        {
            // The field is public and may have been set to null from outside, so Dispose must
            // tolerate a missing wrapper.
            if (belteTia != null)
                belteTia.Dispose();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DraroRix()
        {
            belteTia = new BelteTia();
            // The handler is attached once per instance, so every licensing event from this
            // wrapper reaches the host through belteTia_LicenseEvent.
            belteTia.LicenseEvent += belteTia_LicenseEvent;
        }

        /// <summary>
        /// Callback to check license key. This method must be called during startup only once after the constructor has been instantiated.
        /// </summary>
        /// <param name="partnerID">Parter ID</param>
        /// <param name="companyName">Limit the name to 50 characters</param>
        /// <param name="productName">Limit the name to 50 characters</param>
        /// <param name="supportsPresentation">True if the application supports WizPresentation studio go all the way. False if
        /// the application only supports clicker.</param>
        /// <param name="appID">Limit to 8 characters</param>
        /// <returns></returns>
        public KeyInformation CheckKey(uint partnerID, string companyName, string productName, [MarshalAs(UnmanagedType.U1)] bool supportsPresentation, string appID)
        {
            PartnerCustomization partnerCustomization = new PartnerCustomization();
            // In the default unchecked context this cast keeps the bits. A partnerID above
            // 2147483647 becomes negative, e.g. 4294967295 becomes -1.
            partnerCustomization.PartnerID = (int)partnerID;
            partnerCustomization.CompanyName = companyName;
            partnerCustomization.ProductName = productName;
            partnerCustomization.SupportsPresentation = supportsPresentation;
            partnerCustomization.AppID = appID;

            // The returned KeyInformation is passed straight through to the host without checks.
            KeyInformation keyInfo = belteTia.CheckKey(partnerCustomization, false);
            return keyInfo;
        }

        /// <summary>
        /// Create a trial product key using network bios name and win xp machine serial number and activate
        /// </summary>
        /// <returns>True if trial mode successfuly activated else false</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CreateTrialProductKeyAndActivate()
        {
            bool result = belteTia.CreateTrialProductKeyAndActivate();
            return result;
        }

        /// <summary>
        /// Gets the licenses file path. Call after CheckKey() to insure that belteTia.SerialNumberWrapper isn't null
        /// </summary>
        /// <returns></returns>
        public string GetLicensesFilePath()
        {
            string path = belteTia.GetLicensesFilePath();
            return path;
        }

        /// <summary>
        /// Check the product key. Connects to the Lorvator server so may throw QServerCommunicationExceptions.
        /// Sends a LicenseEvent "productKey" when finished.
        /// </summary>
        /// <param name="productKey"></param>
        public void CheckProductKey(string productKey)
        {
            belteTia.CheckProductKey(productKey);
        }

        /// <summary>
        /// Check an activation code.  Use a GUID if this is the first time the SN has made the request.
        /// Use an exsisting activation code otherwise. Connects to the Lorvator server so may
        /// throw QServerCommunicationExceptions. Sends a LicenseEvent "activationCode" when finished.
        /// </summary>
        /// <param name="activationCode"></param>
        public void CheckActivationCode(string activationCode)
        {
            belteTia.CheckActivationCode(activationCode);
        }

        /// <summary>
        /// Return a product key to the pool to be used by another client. Connects to the Lorvator server so may
        /// throw QServerCommunicationExceptions. Sends a LicenseEvent "returnProductKey" when finished.
        /// </summary>
        /// <param name="productKey">The product key to return</param>
        public void ReturnProductKeyActivation(string productKey)
        {
            belteTia.ReturnProductKeyActivation(productKey);
        }

        /// <summary>
        /// Activate trial mode for this session (3 day limit)
        /// </summary>
        public void ActivateTrialMode()
        {
            belteTia.Command_ActivateTrialMode();
        }

        /// <summary>
        /// Unlocks licensing wrapper for student use
        /// </summary>
        public void StartStudentMode()
        {
            belteTia.StartStudentMode();
        }

        /// <summary>
        /// Check to see if the licensing wrapper is unlocked based on the current state of its internal checks.  Use if you
        /// want a status update without all the registration checking of CheckKey
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool CheckContentLicense(string productCodes)
        {
            return belteTia.CheckContentLicense(productCodes);
        }

        public void AttemptAutoLogin()
        {
            belteTia.AttemptAutoLogin();
        }

        public void ShowLogin(Point? p)
        {
            belteTia.ShowLogin(p);
        }

        public void LogOff()
        {
            belteTia.LogOff();
        }

        /// <summary>
        /// This is read from the wrapper on every access. It reflects the wrapper's current state,
        /// which may differ from what CheckKey returned earlier.
        /// </summary>
        public KeyInformation KeyInfo
        {
            get
            {
                return belteTia.KeyInformation;
            }
        }

        /// <summary>
        /// Each wrapper event type is turned into a fixed string sent under the name
        /// "licenseEvent". Any type not listed here is dropped without notice. The host matches
        /// these exact strings, so renaming one (such as "studentModeStarted" for
        /// StudentModeStarted) breaks the host's handling of it.
        /// </summary>
        public void belteTia_LicenseEvent(object sender, LicenseEventArgs args)
        {
            if (args.Type == LicenseEventType.LicenseCheckResult)
            {
                SendLicenseEventToFlash("licenseEvent", "result");
            }
            else if (args.Type == LicenseEventType.RequestProductKey)
            {
                SendLicenseEventToFlash("licenseEvent", "productKey");
            }
            else if (args.Type == LicenseEventType.RequestActivationCode)
            {
                // The host receives this event as "activationCode;sn=" followed by the serial
                // number key, so it should split on the ';' and the '=' to get the key. The key is
                // read when the event fires, not when CheckActivationCode was called.
                string sn = belteTia.SerialNumberWrapper.SerialNumberKey;
                SendLicenseEventToFlash("licenseEvent", "activationCode;sn=" + sn);
            }
            else if (args.Type == LicenseEventType.USBDeviceAttached)
            {
                SendLicenseEventToFlash("licenseEvent", "usbDeviceAttached");
            }
            else if (args.Type == LicenseEventType.USBDeviceRemoved)
            {
                SendLicenseEventToFlash("licenseEvent", "usbDeviceRemoved");
            }
            else if (args.Type == LicenseEventType.TrialModeActivated)
            {
                SendLicenseEventToFlash("licenseEvent", "trialModeActivated");
            }
            else if (args.Type == LicenseEventType.StudentModeStarted)
            {
                SendLicenseEventToFlash("licenseEvent", "studentModeStarted");
            }
            else if (args.Type == LicenseEventType.LogIn)
            {
                SendLicenseEventToFlash("licenseEvent", "logIn");
            }
            else if (args.Type == LicenseEventType.LogOut)
            {
                SendLicenseEventToFlash("licenseEvent", "logOut");
            }
        }

        //we don't deal with unmanaged resources so new up an inexpensive dispose method for code analysis to call for us
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // All cleanup here is managed. With disposing false, as from a finalizer, the wrapper
            // is left alone, because it may already have been collected.
            if (disposing)
            {
                ReleaseWrapper();
            }
        }

        //stub for calling custom dispose method
        public void Dispose()
        {
            this.Dispose(true);
            // This class has no finalizer, so this call only matters for a derived class that adds
            // one. It keeps that finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
