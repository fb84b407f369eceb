/*
 * Encrypts key bytes with a cipher key and byte ordering; the decrypting classes reverse this
 * inline.
 */
using System.Collections.Generic;

namespace BravaTor.Interfaces
{
    public interface IEncryption
    {
        IList<byte> Encrypt(IList<byte> keyBytes, IList<byte> cipherKey, IList<byte> cipherType);
    }
}
