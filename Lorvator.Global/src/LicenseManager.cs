/*
 * Decides whether the application runs in basic mode or premium-B mode by checking two license
 * sources, and writes the result into the shared GlobalDataManager flags. A license from the
 * activation manager for the 2010 premium product sets both flags at once. Otherwise the legacy
 * shared license manager is queried for the codes "100", "99", "22" and "14". When an online
 * refresh was requested and an expiry date was found, the user is told how many days remain or
 * that the service has ended. Any exception is passed to ExceptionHandler instead of propagating
 * to the caller.
 */
using System;
using BravaTor;
using BravaTor.Extensions;
using Lorvator.Utility;
using Lorvator.Activation;

namespace Lorvator.Global
{
    public class LicenseManager
    {
        /// <summary>
        /// Reads SharedLicenseManager again on every access, so callers get the current shared
        /// instance, which may be null.
        /// </summary>
        public static BravaTor.Legacy.LicenseManager Manager
        {
            get { return BravaTor.Legacy.LicenseManager.SharedLicenseManager; }
        }

        /// <summary>
        /// getOnlineLicenses triggers a refresh from the online service, and it is also the only
        /// condition under which the expiry message can appear.
        /// </summary>
        public static void ValidatePremiumModes(bool getOnlineLicenses)
        {
            try
            {
                // A non-null result from HasLicense counts as owning seats. In that case the
                // legacy manager is never consulted and no message is shown.
                bool HasPremium2010Seats=ActivationManager.LicenseManager.HasLicense(BravaTor.DTO.Product.QCreatePremium_2010) != null;

                if (HasPremium2010Seats == true)
                {
                    GlobalDataManager.BasicMode = false;
                    GlobalDataManager.PremiumModeB = true;
                }
                else if (LicenseManager.Manager != null)
                {
                    bool overRide = false;
                    // One-second placeholder. It is read only when overRide is set, and setting
                    // overRide also replaces it with a real remaining time.
                    TimeSpan ts = new TimeSpan(0, 0, 1);
                    if (getOnlineLicenses) LicenseManager.Manager.GetOnlineLicenses();
                    if (LicenseManager.Manager.HasLicense("100") || LicenseManager.Manager.HasLicense("22") || LicenseManager.Manager.HasLicense("14"))
                    {
                        GlobalDataManager.BasicMode = false;
                        DateTime? expireDate = LicenseManager.Manager.GetLicenseExpireDate("100");
                        if (expireDate != null && expireDate.HasValue)
                        {
                            TimeSpan curts = expireDate.Value.Subtract(DateTime.Now);
                            ts = curts;
                            overRide = true;
                        }
                    }
                    else
                        GlobalDataManager.BasicMode = true;

                    // Cleared before the second check so that a premium-B flag from an earlier
                    // call does not survive after its license is gone.
                    GlobalDataManager.PremiumModeB = false;
                    if (GlobalDataManager.BasicMode == false)
                    {
                        if (LicenseManager.Manager.HasLicense("99") || LicenseManager.Manager.HasLicense("22") || LicenseManager.Manager.HasLicense("14"))
                        {
                            GlobalDataManager.PremiumModeB = true;
                            DateTime? expireDate = LicenseManager.Manager.GetLicenseExpireDate("99");
                            DateTime? expireDate_13 = LicenseManager.Manager.GetLicenseExpireDate("22");

                            DateTime? expireDate_2010 = LicenseManager.Manager.GetLicenseExpireDate("14");
                            // The latest of the three expiry dates wins and sets ts, replacing any
                            // time taken from "100". For example, "99" expiring in 5 days and "14"
                            // in 40 days gives 40 days, so no message.
                            if (expireDate != null && expireDate.HasValue)
                            {
                                TimeSpan curts = expireDate.Value.Subtract(DateTime.Now);
                                ts = curts;
                                overRide = true;
                            }

                            if (expireDate_13 != null && expireDate_13.HasValue)
                            {
                                if (expireDate == null || !expireDate.HasValue || expireDate_13.Value>expireDate.Value)
                                {
                                    expireDate = expireDate_13;
                                    TimeSpan curts = expireDate.Value.Subtract(DateTime.Now);
                                    ts = curts;
                                    overRide = true;
                                }
                            }

                            if (expireDate_2010 != null && expireDate_2010.HasValue)
                            {
                                if (expireDate == null || !expireDate.HasValue || expireDate_2010.Value > expireDate.Value)
                                {
                                    expireDate = expireDate_2010;
                                    TimeSpan curts = expireDate.Value.Subtract(DateTime.Now);
                                    ts = curts;
                                    overRide = true;
                                }
                            }
                        }
                    }
                        // The else pairs with the Days > 0 test. With 12 days left the countdown
                        // is shown, with 0 or a negative count the expired notice is shown, and
                        // with more than 30 days nothing is shown.
                        if (overRide && getOnlineLicenses)
                            if (ts.Days <= 30)
                                if (ts.Days > 0)
                                    System.Windows.Forms.MessageBox.Show(string.Format("You have {0} days until your premium service expires.", ts.Days<0?0:ts.Days), "Lorvator Premium Expiration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                                else
                                    System.Windows.Forms.MessageBox.Show(string.Format("Your premium service has expired."), "Lorvator Premium Expiration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    
                }
            }
            catch (Exception Ex)
            { ExceptionHandler.HandleException(Ex); }
        }
    }
}
