/*
 * Result codes used by the online activation, trial-key and deactivation results; values start at
 * 1, so an unset status of 0 matches no member.
 */
namespace BravaTor.DTO
{
    public enum ActivationStatus
    {
        Success = 1,
        Failure = 2,
        ExceededMax = 3,
        NotValid = 4,
        Expired = 5,
        Deactivated = 6
    }
}
