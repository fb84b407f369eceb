/*
 * Parameters for creating a trial product key. PartnerId is a byte like ProductKey.PartnerCode,
 * and NumberActivations defaults to one while the other members keep their type defaults.
 */
namespace BravaTor.DTO
{
    public class OnlineCreateTrialProductKeyContext
    {
        public string Description { get; set; }
        public Product Products { get; set; }
        public int NumberActivations { get; set; }
        public byte PartnerId { get; set; }
        public int ExpirationDays { get; set; }
        public string UniqueValue { get; set; }

        public OnlineCreateTrialProductKeyContext()
        {
            NumberActivations = 1;
        }
    }
}
