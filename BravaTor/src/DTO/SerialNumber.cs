/*
 * Serial number data: the encrypted key, its decrypted form, the embedded product key, the unique
 * part and a checksum byte.
 */
namespace BravaTor.DTO
{
    public class SerialNumber
    {
        public ProductKey ProductKey { get; set; }
        public string SerialNumberKey { get; set; }
        public string DecryptedSerialNumberKey { get; set; } //For debugging
        public string SerialNumberUniqueKey { get; set; }
        public byte CheckSum { get; set; }
    }
}
