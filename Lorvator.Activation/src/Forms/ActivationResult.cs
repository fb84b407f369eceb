/*
 * Outcomes a caller can receive from the activation dialog flow.
 */
namespace Lorvator.Activation.Forms
{
    public enum ActivationResult
    {
        Cancelled,
        ProcessedOnlineActivation,
        OnlineActivationFailed,
        Trial
    }
}
