/*
 * Wraps a single activation key string as one request object.
 */
namespace BravaTor.DTO
{
    public class ActivationKeyContext
    {
        public string ActivationKey { get; set; }
    }
}
