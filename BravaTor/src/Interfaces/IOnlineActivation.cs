using BravaTor.DTO;

namespace BravaTor.Interfaces
{
    /// <summary>
    /// Online Activation Interface
    /// </summary>
    public interface IOnlineActivation
    {
        /// <summary>
        /// Activates the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        OnlineActivationResult Activate(OnlineActivationContext context);

        /// <summary>
        /// Deactivates the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        OnlineDeactivateResult Deactivate(OnlineActivationContext context);

        /// <summary>
        /// Gets the activation status.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        OnlineActivationResult GetActivationStatus(OnlineActivationContext context);

        /// <summary>
        /// Upgrades the wt3 license.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="newProductKey">The new product key.</param>
        /// <returns></returns>
        OnlineActivationResult UpgradeWT3License(UpgradeWizTeach3LicenseContext context, ref string newProductKey);

        /// <summary>
        /// Migrates the nalpeiron license.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="newProductKey">The new product key.</param>
        /// <returns></returns>
        OnlineActivationResult MigrateNalpeironLicense(MigrateNalpeironLicenseContext context, ref string newProductKey);

        /// <summary>
        /// Unlike the upgrade and migration calls, this takes no ref key parameter. Whatever it
        /// produces reaches the caller only through the returned result, so callers must read the
        /// key from that result.
        /// </summary>
        OnlineCreateTrialProductKeyResult CreateTrialProductKey(OnlineCreateTrialProductKeyContext context);
    }
}
