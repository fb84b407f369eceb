/*
 * Checks whether the system clock has been moved back before the last time stored in the registry,
 * and records the verdict on a KeyInformation. IsBackDateChanged builds a text timestamp from the
 * current time, raised to a fixed floor date if the clock is earlier. It reads and decrypts the
 * stored timestamp from the Lessons value, creating the key and value on first use. It then
 * compares the two with one hour of tolerance. When the clock has not gone back, it rewrites
 * Lessons with the current time and writes several other encrypted values with it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;
using Lorvator.WizTeach.Logging;
using Lorvator.Activation.Services;

namespace Lorvator.WizTeach.Licensing
{
   /// <summary>
   /// Compares the system clock with the last date stored, encrypted, in the Lessons value under
   /// HKCU\Software\Lorvator\WizTeach. The result is recorded on the KeyInformation it is given.
   /// </summary>
   public class BackDate
    {
        private string sCurrentDate = String.Empty;
        /// <summary>
        /// Holds the decrypted last recorded timestamp; because it is a field, it keeps its value
        /// from an earlier call on the same instance if a later read fails.
        /// </summary>
        private string sMrJones = String.Empty;
        private const string _root = "Software\\Lorvator\\WizTeach";
        private Microsoft.Win32.RegistryKey key;
        private System.Random RandNum = new System.Random();
        private Blueguard blueguard = new Blueguard();
        

        /// <summary>
        /// Changes the KeyInformation passed in and also returns that same object.
        /// </summary>
        public KeyInformation IsBackDateChanged(KeyInformation keyv)
        {
            //Determines if the system date has been set back before the last recorded date
            bool bBackDateChanged = true;
            // A clock on or before this floor date is treated as the floor itself, so any earlier
            // clock gives the same timestamp.
            DateTime dtFix = Convert.ToDateTime("1 Jun 2009", DateTimeFormatInfo.InvariantInfo);
            DateTime dtMySystemDate = System.DateTime.Now;
            if (dtFix >= dtMySystemDate)
            {
                dtMySystemDate = dtFix;
            }

            // Builds the day, three-letter month, year and 12-hour time with AM/PM, all in the
            // invariant culture, so DateTime.Parse can read the stored text back later.
            sCurrentDate = dtMySystemDate.Day.ToString(DateTimeFormatInfo.InvariantInfo) + " " +
                dtMySystemDate.ToString("MMM", DateTimeFormatInfo.InvariantInfo) + " " +
                dtMySystemDate.Year.ToString(DateTimeFormatInfo.InvariantInfo) + " " +
                dtMySystemDate.ToString("h:mm:ss tt", DateTimeFormatInfo.InvariantInfo);

            Trace.WriteLine("Expiry date detected: " +  keyv.ExpiryDate);
            Trace.WriteLine("Current Date: " + dtMySystemDate);
            Trace.WriteLine("Converted Date: " + sCurrentDate);
            try
            {
                //Read the last recorded date from the registry
                System.Security.Permissions.RegistryPermission regkv = new System.Security.Permissions.RegistryPermission(System.Security.Permissions.RegistryPermissionAccess.AllAccess, _root);
                regkv.Demand();
                // OpenSubKey with one argument opens the key read-only; the key is only created,
                // with Lessons set to the current time, when it does not exist yet.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_root);
                if (key == null)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_root);

                    if (key != null)
                    {
                        key.SetValue("Lessons", this.blueguard.EncryptString(sCurrentDate, "REPLACE_WITH_ENCRYPTION_KEY"));
                    }
                }

                // If Lessons is missing, the default is the encrypted current time, so the last
                // recorded time equals now and the check passes.
                sMrJones = this.blueguard.DecryptString((string)key.GetValue("Lessons",
                    blueguard.EncryptString(sCurrentDate, "REPLACE_WITH_ENCRYPTION_KEY")),
                    "REPLACE_WITH_ENCRYPTION_KEY");
            }
            catch (Exception ex)
            {
                // The exception is only traced, and sMrJones keeps whatever it held before.
                Trace.WriteLine("There was a problem with the DateTime conversion");
            }

            // A decrypted value equal to this fixed string is always treated as backdated.
            if (sMrJones == "hackerwhatareyoudoing?")
            {
                bBackDateChanged = true;
            }
            else
            {
                DateTime dtBackDateChanged = DateTime.Parse(sMrJones, DateTimeFormatInfo.InvariantInfo);
                // One hour of tolerance: if the stored time is 10:30, a clock at 9:45 passes
                // because it is after 9:30, while a clock at 9:15 is flagged.
                DateTime sMrJonesPlusTime = dtBackDateChanged.AddHours(-1);

                //The current date is not earlier than the last recorded date (less one hour), so no backdating
                if (dtMySystemDate >= sMrJonesPlusTime)
                {
                    bBackDateChanged = false;
                    try
                    {
                        key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_root);
                        if (key != null)
                        {
                            key.SetValue("Contents", this.blueguard.EncryptString("£NotTrueValueHereJustapieceofjunkinthere!#£:;23£$$%£3£££$£$£122348931{}", "REPLACE_WITH_ENCRYPTION_KEY"));
                            key.SetValue("Subjects", this.blueguard.EncryptString("132*(No34545555567788h444ing33999534", "REPLACE_WITH_ENCRYPTION_KEY"));
                            key.SetValue("Topics", this.blueguard.EncryptString("1245*(No345345tT633rhinginthereueVa34534", "REPLACE_WITH_ENCRYPTION_KEY"));
                            // The current time replaces the stored one, so the next call compares
                            // against this run.
                            key.SetValue("Lessons", this.blueguard.EncryptString(sCurrentDate, "REPLACE_WITH_ENCRYPTION_KEY"));
                            // Next(8192) adds a number from 0 to 8191, so these values change on
                            // every successful run.
                            key.SetValue("PosX", this.blueguard.EncryptString("%^%&%^&scramble123$%^$%" + RandNum.Next(8192).ToString() + "$%5$%^%", "REPLACE_WITH_ENCRYPTION_KEY"));
                            key.SetValue("PosY", this.blueguard.EncryptString("$&anyvaluehere" + RandNum.Next(8192).ToString() + "23%^4!", "REPLACE_WITH_ENCRYPTION_KEY"));
                            key.SetValue("SizeX", this.blueguard.EncryptString("youwillnotfindme£$%^&2323" + RandNum.Next(8192).ToString(), "REPLACE_WITH_ENCRYPTION_KEY"));
                            key.SetValue("SizeY", this.blueguard.EncryptString("pieceofjunkddswsqweqweinthre!#£:;23348931{34" + RandNum.Next(8192).ToString() + "45345}", "REPLACE_WITH_ENCRYPTION_KEY"));
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    bBackDateChanged = true;
                }
            }

            // The decrypted value is recorded whether or not backdating was found.
            keyv.BackDate_LastRecorded = sMrJones;

            if (bBackDateChanged)
            {
                keyv.IsBackDateChanged = true;
                // ErrorMessageID and ErrorMessage are set only when backdating is found; otherwise
                // they are left as they were.
                keyv.ErrorMessageID = 28;
                keyv.ErrorMessage = "BackDate Change Detected!";
            }
            else
            {
                keyv.IsBackDateChanged = false;
            }                    
            return keyv;
        }
    }
}
