/*
 * Reasons a validation can report; Unknown is the zero default for an unset status.
 */
namespace BravaTor.DTO
{
    public enum ValidateStatus
    {
        Unknown = 0,
        Valid = 1,
        SerialNumberCheckSumNoMatch = 2,
        ProductKeyNoMatch = 3,
        MissingData = 4
    }
}
