using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
    public class ActivationCode : IActivationCode
    {
        #region Private fields and constants

        private readonly ICipherResolver _cipherResolver;
        private readonly IProductKeyFormatter _productKeyFormatter;
        private readonly ICheckSum _checkSum;
        private readonly IEncryption _encryption;
        private const int CipherMonth = 35;
        private const int CipherYear = 3001;
        private readonly Random _random;

        #endregion

        public ActivationCode(ICipherResolver cipherResolver, IProductKeyFormatter productKeyFormatter, ICheckSum checkSum, IEncryption encryption)
        {
            _cipherResolver = cipherResolver;
            _productKeyFormatter = productKeyFormatter;
            _checkSum = checkSum;
            _encryption = encryption;
            _random = new Random();
        }


        public string GenerateActivationCode(DTO.ActivationCode context)
        {
            if (context == null || context.SerialNumber == null || string.IsNullOrEmpty(context.SerialNumber.SerialNumberKey.Trim()))
            {
                throw new NullReferenceException("Serial number is missing.");
            }

            var bytes = new List<byte>();

            CipherResolverResult kvpCipherKey = _cipherResolver.GetRandomCipherForActivationKeyGeneration();
            bytes.Add(kvpCipherKey.Cipher);

            //reserve spot for checksum later
            bytes.Add(0);

            //add serialnumber
            IList<byte> serialNumber = _productKeyFormatter.ConvertToBytes(context.SerialNumber.SerialNumberKey);

            //Prepare Checksum bytes and add to array 
            byte checkSumByte = _checkSum.GetCheckSum(serialNumber);
            bytes.Add(checkSumByte);

            //Prepare Tools bytes
            var toolsHex = context.Tools.ToString("X8");
            IList<byte> toolBytes = _productKeyFormatter.ConvertToBytes(toolsHex);
            for (int i = 0; i < 4; i++)
            {
                bytes.Add(toolBytes[i]);
            }

            //Prepare Topics
            var topicsHex = context.Topics.ToString("X10");
            IList<byte> topicBytes = _productKeyFormatter.ConvertToBytes(topicsHex);
            for (int i = 0; i < 5; i++)
            {
                bytes.Add(topicBytes[i]);
            }

            //Prepare DateExpired
            var expireHex = ConvertToDateSerialHex(context.ExpireDate);
            string expireHexByte1 = expireHex.Substring(0, 2);
            string expireHexByte2 = expireHex.Substring(2, 2);
            string expireHexByte3 = expireHex.Substring(4, 2);

            bytes.Add(Convert.ToByte(Int32.Parse(expireHexByte1, NumberStyles.HexNumber)));
            bytes.Add(Convert.ToByte(Int32.Parse(expireHexByte2, NumberStyles.HexNumber)));
            bytes.Add(Convert.ToByte(Int32.Parse(expireHexByte3, NumberStyles.HexNumber)));
            bytes.Add(Convert.ToByte(_random.Next(256)));

            // Final re-calculation of checksum
            byte calculatedCheckSum = _checkSum.GenerateChecksum(bytes);
            bytes[1] = calculatedCheckSum;

            //Encrypt activation code
            IList<byte> encryptedBytes = _encryption.Encrypt(bytes, kvpCipherKey.CipherKey, kvpCipherKey.CipherType);
            return _productKeyFormatter.ConvertToString(encryptedBytes);
        }


        public string RecalculateChecksumAndEncryptActivationCode(DTO.ActivationCode decryptedActivationCode)
        {
            if (decryptedActivationCode == null || string.IsNullOrEmpty(decryptedActivationCode.DecryptedActivationCodeKey.Trim()))
            {
                throw new NullReferenceException("Decrypted activation code is missing.");
            }

            IList<byte> bytes = _productKeyFormatter.ConvertToBytes(decryptedActivationCode.DecryptedActivationCodeKey);

            if (bytes.Count != 16)
            {
                throw new DataException("Decrypted activation key is invalid.");
            }

            //Generate final checksum
            byte calculatedCheckSum = _checkSum.GenerateChecksum(bytes);
            //set generated checksum to bytes
            bytes[1] = calculatedCheckSum;


            //Obtain cipher for this key
            byte cipherNumber = bytes[0];
            CipherResolverResult cipherResolverResult = _cipherResolver.GetCipherForActivationKeyGeneration(cipherNumber);

            //Encrypt bytes for this key
            IList<byte> encryptedBytes = _encryption.Encrypt(bytes, cipherResolverResult.CipherKey, cipherResolverResult.CipherType);

            //Convert bytes to Activation Key
            return _productKeyFormatter.ConvertToString(encryptedBytes);
        }


        public DTO.ActivationCode DecryptActivationCode(DTO.ActivationCode activationCode)
        {
            IList<byte> cipherBytes = _productKeyFormatter.ConvertToBytes(activationCode.ActivationCodeKey);

            if (cipherBytes.Count != 16)
            {
                throw new DataException("Activation key is invalid.");
            }

            // Cipher #
            byte cipherKey = cipherBytes[0];

            // obtain cipher to unscramble bytes
            CipherResolverResult cipherResolverResult = _cipherResolver.GetCipherForActivationKeyGeneration(cipherKey);

            //reorder bytes
            List<byte> unscrambledBytes = new List<byte>();
            for (int i = 0; i < 16; i++)
            {
                unscrambledBytes.Add(0);
            }

            for (int i = 0; i < 16; i++)
            {
                unscrambledBytes[cipherResolverResult.CipherType[i] - 1] = cipherBytes[i];
            }
            //remove cipherkey
            for (int i = 0; i < 16; i++)
            {
                unscrambledBytes[i] = Convert.ToByte(_checkSum.RollBack255(unscrambledBytes[i] - cipherResolverResult.CipherKey[i]));
            }

            activationCode.DecryptedActivationCodeKey = _productKeyFormatter.ConvertToString(unscrambledBytes);

            // Test whether the checksum is OK
            bool checkSumIsMatch = _checkSum.CheckSumIsMatch(unscrambledBytes);
            if (!checkSumIsMatch)
            {
                throw new DataException("Checksum not valid");
            }
            //Get serial checksum
            activationCode.SerialNumberChecksum = unscrambledBytes[2];
            //Get Tools
            var tools = string.Format("{0}{1}{2}{3}",
                unscrambledBytes[3].ToString("X2"),
                unscrambledBytes[4].ToString("X2"),
                unscrambledBytes[5].ToString("X2"),
                unscrambledBytes[6].ToString("X2")
                );
            activationCode.Tools = Int64.Parse(tools, NumberStyles.HexNumber);

            //Get Topics
            var topics = string.Format("{0}{1}{2}{3}{4}",
                unscrambledBytes[7].ToString("X2"),
                unscrambledBytes[8].ToString("X2"),
                unscrambledBytes[9].ToString("X2"),
                unscrambledBytes[10].ToString("X2"),
                unscrambledBytes[11].ToString("X2"));
            activationCode.Topics = Int64.Parse(topics, NumberStyles.HexNumber);

            //Get Expiry Date
            activationCode.ExpireDate = ConvertFromDateSerialToDate(unscrambledBytes[12], unscrambledBytes[13], unscrambledBytes[14]);

            //Get Unused
            activationCode.Unused = unscrambledBytes[15];

            return activationCode;
        }
        #region Private static methods for private functions

        private static string ConvertToDateSerialHex(DateTime pDate)
        {
            int day = pDate.Day;
            int month = pDate.Month * CipherMonth;
            int year = pDate.Year * CipherYear;
            int result = year + month + day;

            string resultFinal = result.ToString("X6");
            return resultFinal;
        }

        private static DateTime ConvertFromDateSerialToDate(byte pSerial1, byte pSerial2, byte pSerial3)
        {
            string p1 = pSerial1.ToString("X2");
            string p2 = pSerial2.ToString("X2");
            string p3 = pSerial3.ToString("X2");

            string s = p1 + p2 + p3;
            long d = Convert.ToInt64(Int32.Parse(s, NumberStyles.HexNumber));
            double r1 = Convert.ToDouble(d) / Convert.ToDouble(CipherYear);
            int year = Convert.ToInt32(Math.Floor(r1));

            //d2: total day minus year day
            double r2 = ((d) - Convert.ToInt64(year * CipherYear)) / Convert.ToDouble(CipherMonth);
            int month = Convert.ToInt32(Math.Floor(r2));

            double d3 = d - Convert.ToInt64(year * CipherYear) - Convert.ToInt64(month * CipherMonth);
            int day = Convert.ToInt32(d3);

            string monthString = "";
            switch (month)
            {
                case 1: monthString = "Jan"; break;
                case 2: monthString = "Feb"; break;
                case 3: monthString = "Mar"; break;
                case 4: monthString = "Apr"; break;
                case 5: monthString = "May"; break;
                case 6: monthString = "Jun"; break;
                case 7: monthString = "Jul"; break;
                case 8: monthString = "Aug"; break;
                case 9: monthString = "Sep"; break;
                case 10: monthString = "Oct"; break;
                case 11: monthString = "Nov"; break;
                case 12: monthString = "Dec"; break;
            }

            string dateString = String.Format("{0} {1} {2}", day.ToString(CultureInfo.InvariantCulture), monthString, year);
            DateTime dt = Convert.ToDateTime(dateString, CultureInfo.InvariantCulture);
            return dt;
        } 
        #endregion
    }
}
