using System;
using System.Collections.Generic;
using System.Data;
using BravaTor.Interfaces;

namespace BravaTor
{
    public class CheckSum : ICheckSum
    {
        public byte GenerateChecksum(IList<byte> keyBytes)
        {
            int checkSum = 0;
            for (int i = 0; i < keyBytes.Count; i++)
            {
                if (i != 1)
                {
                    checkSum = RollOver255(checkSum + keyBytes[i]);
                }
            }
            return Convert.ToByte(checkSum);
        }

        public int RollOver255(int pSum)
        {
            if (pSum > 255) pSum -= 256;
            return pSum;
        }

        public int RollBack255(int pSum)
        {
            if (pSum < 0) pSum = 256 + pSum;
            return pSum;
        }

        public bool CheckSumIsMatch(IList<byte> keyBytes)
        {
            bool match = false;
            int sum = 0;

            for (int i = 0; i < keyBytes.Count; i++)
            {
                if (i != 1) sum = RollOver255(sum + keyBytes[i]);
            }

            if (Convert.ToByte(sum) == keyBytes[1])
            {
                match = true;
            }
            return match;
        }

        public byte GetCheckSum(IList<byte> keyBytes)
        {
            if (keyBytes == null || keyBytes.Count < 2)
            {
                throw new DataException("keyBytes are invalid");
            }

            return keyBytes[1];
        }
    }
}
