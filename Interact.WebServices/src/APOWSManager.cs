using System;
using System.Net;
using Interact.WebServices.APOWS;
using Lorvator.Utility;

namespace Interact.WebServices
{
    /// <summary>
    /// Delegate for the sign-in and sign-out events of APOWSManager.
    /// </summary>
    public delegate void OnlineAuthentication();

    /// <summary>
    /// Holds the online log-in state of the program and the one APOWS client that the parts
    /// share. The service address is ConnectSettings.ApoWSURL.
    /// </summary>
    public static class APOWSManager
    {
        private static ActionPointOnlineWebService mainWS;

        public static event OnlineAuthentication OnlineAuthentication;
        public static event OnlineAuthentication OnlineDisconnect;
        public static event OnlineAuthentication PremiumModeStatusUpdated;

        public static bool IsAuthenticated { get; private set; }
        public static bool IsNetworkEstablished { get; set; }
        public static string OnlineUsername { get; private set; }
        public static string OnlinePassword { get; private set; }
        public static Guid DistrictID { get; set; }

        /// <summary>
        /// The answer of the last successful sign-in. A failed sign-in leaves it as it was.
        /// </summary>
        public static AuthenticateInfo OnlineUserInformation { get; private set; }

        public static ActionPointOnlineWebService MainWS
        {
            get
            {
                if (mainWS == null)
                {
                    mainWS = new ActionPointOnlineWebService();
                    mainWS.Url = ConnectSettings.FromDefaultFile().ApoWSURL;
                    mainWS.CookieContainer = new CookieContainer();
                }
                return mainWS;
            }
        }

        internal static void OnOnlineAuthentication(string username, string password, Guid? districtID, AuthenticateInfo info)
        {
            OnlineUsername = username;
            OnlinePassword = password;
            OnlineUserInformation = info;
            DistrictID = info.AccountInformation.DistrictID ?? districtID ?? Guid.Empty;
            IsAuthenticated = true;
            if (OnlineAuthentication != null)
                OnlineAuthentication();
        }

        public static void OnOnlineDisconnect()
        {
            IsAuthenticated = false;
            OnlineUsername = null;
            OnlinePassword = null;
            OnlineUserInformation = null;
            if (OnlineDisconnect != null)
                OnlineDisconnect();
        }

        public static void OnPremiumModeStatusUpdated()
        {
            if (PremiumModeStatusUpdated != null)
                PremiumModeStatusUpdated();
        }
    }
}
