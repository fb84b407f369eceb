/*
 * Online activation outcome: an ActivationStatus, the issued activation key, a message, and the
 * holder name and feature flags.
 */
namespace BravaTor.DTO
{
    public class OnlineActivationResult
    {
        public ActivationStatus Status { get; set; }
        public string ActivationKey { get; set; }
        public string Message { get; set; }
        public string LicensedTo { get; set; }
        public bool IsJalmeriaStudioLite { get; set; }
        public bool Allow3rdPartyHardware { get; set; }   
    }
}
