/*
 * Cipher id, byte ordering and key offsets from ICipherResolver, used to encrypt or decrypt a key.
 */
namespace BravaTor.DTO
{
    public class CipherResolverResult
    {
        public byte Cipher { get; set; }
        public byte[] CipherType { get; set; }
        public byte[] CipherKey { get; set; }
    }
}
