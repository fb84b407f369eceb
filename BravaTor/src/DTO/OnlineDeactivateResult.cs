/*
 * Holds only the ActivationStatus of a deactivation.
 */
namespace BravaTor.DTO
{
    public class OnlineDeactivateResult
    {
        public ActivationStatus Status { get; set; }
    }
}
