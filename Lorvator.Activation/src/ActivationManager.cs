/*
 * Holds process-wide licensing services, built once by the static constructor from factory calls
 * and exposed as static members that the activation form and the license services call through.
 * ActivateProductKey puts a product key and a serial number's key string into an online activation
 * context and returns whatever the online activation service reports.
 */
using BravaTor;
using BravaTor.DTO;
using BravaTor.Interfaces;
using Lorvator.Activation.Services;

namespace Lorvator.Activation
{
    public class ActivationManager
    {
        #region Static Factories
        private static ILicenseManager licenseManager;
        public static readonly IOnlineActivation OnlineActivation;
        public static readonly ISerialNumber SerialNumber;
        public static readonly IProductKey ProductKey;
        public static readonly IActivationCode ActivationCodeInstance;

        /// <summary>
        /// Runs before any static member is first used, so ActivationManager.SerialNumber is
        /// already set when the form, LicenseFetcher or LicenseWriter reach it; the license manager
        /// is created with an empty string argument.
        /// </summary>
        static ActivationManager()
        {
            LicenseManager = LicenseManagerFactory.GetLicenseManager<LicenseFetcher, HddSerialNumberUniqueKeyGenerator>("");
            OnlineActivation = LicenseManagerFactory.GetOnlineActivationInstance<ActivationUrlResolver>();
            SerialNumber = LicenseManagerFactory.GetSerialNumberInstance<HddSerialNumberUniqueKeyGenerator>();
            ProductKey = LicenseManagerFactory.GetProductKeyInstance();
            ActivationCodeInstance = LicenseManagerFactory.GetActivationCodeInstance();
        }

        public static ILicenseManager LicenseManager
        {
            get { return licenseManager; }
            set { licenseManager = value; }
        } 
        #endregion


        /// <summary>
        /// serialNumber must not be null, and only its SerialNumberKey string is sent along with
        /// the product key.
        /// </summary>
        public static BravaTor.DTO.OnlineActivationResult ActivateProductKey(string productKey, BravaTor.DTO.SerialNumber serialNumber)
        {
            BravaTor.DTO.OnlineActivationResult result = OnlineActivation.Activate(new BravaTor.DTO.OnlineActivationContext()
            {
                ProductKey = productKey,
                SerialNumber = serialNumber.SerialNumberKey
            });

            return result;
        }

    }
}
