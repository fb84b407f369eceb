/*
 * Product key, serial number and client IP address sent together for online activation.
 */
namespace BravaTor.DTO
{
    public class OnlineActivationContext
    {
        public string ProductKey { get; set; }
        public string SerialNumber { get; set; }
        public string IpAddress { get; set; }
    }
}
