/*
 * Checksum operations used by key generation and decryption: generating one, verifying decrypted
 * bytes and reading the stored byte.
 */
using System.Collections.Generic;

namespace BravaTor.Interfaces
{
    public interface ICheckSum
    {
        byte GenerateChecksum(IList<byte> keyBytes);
        int RollOver255(int pSum);
        int RollBack255(int pSum);
        bool CheckSumIsMatch(IList<byte> keyBytes);
        byte GetCheckSum(IList<byte> keyBytes);
    }
}
