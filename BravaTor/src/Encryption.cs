using System.Collections.Generic;
using BravaTor.Interfaces;

namespace BravaTor
{
    /// <summary>
    /// Adds each byte's cipher key byte and moves the bytes to the order the cipher type gives;
    /// ProductKey, SerialNumber and ActivationCode undo both steps when they decrypt.
    /// </summary>
    public class Encryption : IEncryption
    {
        public IList<byte> Encrypt(IList<byte> keyBytes, IList<byte> cipherKey, IList<byte> cipherType)
        {
            var encryptedBytes = new List<byte>();
            for (int i = 0; i < keyBytes.Count; i++)
            {
                int position = cipherType[i] - 1;
                encryptedBytes.Add((byte)((keyBytes[position] + cipherKey[position]) % 256));
            }
            return encryptedBytes;
        }
    }
}
