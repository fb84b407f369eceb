/*
 * Validation outcome as a flag, plus a ValidateStatus that gives the reason.
 */
namespace BravaTor.DTO
{
    public class ValidateResult
    {
        public bool IsValid { get; set; }
        public ValidateStatus Status { get; set; }
    }
}
