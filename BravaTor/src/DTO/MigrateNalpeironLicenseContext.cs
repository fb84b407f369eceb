/*
 * Input for migrating a license: a raw ulong product mask, the old code, a machine id, days left
 * and holder flags, all as public fields.
 */
namespace BravaTor.DTO
{
    public class MigrateNalpeironLicenseContext
    {   
        public ulong Products;
        public string NalpeironLicenseCode;
        public string ComputerID;
        public int ExpireDaysLeft;

        public string LicensedTo;
        public bool IsJalmeriaStudioLite;
        public bool Allow3rdPartyHardware;
    }
}
