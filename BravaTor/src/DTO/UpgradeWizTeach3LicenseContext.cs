/*
 * Input for upgrading an older license: its key and an email, as public fields.
 */
namespace BravaTor.DTO
{
    public class UpgradeWizTeach3LicenseContext
    {
        public string WT3Key;
        public string Email;
    }
}
