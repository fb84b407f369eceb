/*
 * Builds and reads eight-byte product keys. GenerateProductKey lays out a cipher id, a checksum
 * slot, the partner code, four bytes of Unique and a salt, then checksums, encrypts with a random
 * cipher and formats the bytes as hex. DecryptProductKey looks up the cipher from the first byte,
 * undoes the byte ordering and key offsets, verifies the checksum and unpacks the fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BravaTor.Interfaces;
using DTO = BravaTor.DTO;

namespace BravaTor
{
    public class ProductKey : IProductKey
    {
        private static readonly Random Random;
        private readonly ICipherResolver _cipherResolver;
        private readonly IProductKeyFormatter _productKeyFormatter;
        private readonly ICheckSum _checkSum;
        private readonly IEncryption _encryption;

        static ProductKey()
        {
            Random = new Random();
        }

        public ProductKey(ICipherResolver cipherResolver, IProductKeyFormatter productKeyFormatter, ICheckSum checkSum, IEncryption encryption)
        {
            _cipherResolver = cipherResolver;
            _productKeyFormatter = productKeyFormatter;
            _checkSum = checkSum;
            _encryption = encryption;
        }

        public string GenerateProductKey(DTO.ProductKey context)
        {
            if (context == null)
            {
                throw new NullReferenceException("context");
            }


            var cipherResults = _cipherResolver.GetRandomCipherForProductKeyGeneration();
            var keyIds = context.PartnerCode;
            var prodId = context.Unique;

            // Random.Next excludes its upper bound, so the salt is 0..254.
            byte salt = Convert.ToByte(Random.Next(0, 255));
            byte unusedByte = 0; //For now this is zero, but it is for a feature in flux

            // Produces eight hex digits, big-endian: 0x12345678 splits below into bytes 0x12,
            // 0x34, 0x56 and 0x78. A value above 0xFFFFFFFF gives more digits, and only the first
            // eight are used.
            var tmpProdId = prodId.ToString("X8");
            //Pluck out each of the bytes to be manipuated (encrypt) and inserted in to the key.
            byte byte1 = Convert.ToByte(Int32.Parse(tmpProdId.Substring(0, 2), System.Globalization.NumberStyles.HexNumber));
            byte byte2 = Convert.ToByte(Int32.Parse(tmpProdId.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));
            byte byte3 = Convert.ToByte(Int32.Parse(tmpProdId.Substring(4, 2), System.Globalization.NumberStyles.HexNumber));
            byte byte4 = Convert.ToByte(Int32.Parse(tmpProdId.Substring(6, 2), System.Globalization.NumberStyles.HexNumber));

            
            // Index 1 stays zero while the checksum is computed, then receives the checksum.
            var keyBytes = new List<byte> { cipherResults.Cipher, unusedByte, keyIds, byte1, byte2, byte3, byte4, salt };
            
            unusedByte = _checkSum.GenerateChecksum(keyBytes);
            keyBytes[1] = unusedByte;

            IList<byte> encryptedKey = _encryption.Encrypt(keyBytes, cipherResults.CipherKey, cipherResults.CipherType);
            return _productKeyFormatter.ConvertToString(encryptedKey);
        }

        public DTO.ProductKey DecryptProductKey(string productKey)
        {
            // A key that cleans to a single character yields no bytes and returns a result with
            // only EncryptedKey set.
            var result = new DTO.ProductKey { EncryptedKey = productKey };
            IList<byte> productKeyBytes = _productKeyFormatter.ConvertToBytes(productKey);
            if (productKeyBytes.Count > 0)
            {
                // The still-encrypted byte 0 is passed to the resolver as the cipher id.
                var cypherId = productKeyBytes[0];

                //Use the encrypted (cypher) id to get the unencrypted cypher details
                DTO.CipherResolverResult cipherResults = _cipherResolver.GetCipherForProductKeyGeneration(cypherId);

                //Perform the actual decryption.
                var asciiBytes = new List<byte>();
                // Exactly eight bytes are processed: a shorter input throws on indexing, and any
                // extra bytes are ignored.
                for (var i = 0; i < 8; i++)
                {
                    asciiBytes.Add((byte)0);
                }
                for (var i = 0; i < 8; i++)
                {
                    // CipherType holds 1-based positions, so byte i moves back to position
                    // CipherType[i] - 1.
                    asciiBytes[cipherResults.CipherType[i] - 1] = productKeyBytes[i];
                }
                for (var i = 0; i < 8; i++)
                {
                    // The subtraction can go negative, and RollBack255 must return 0..255, or
                    // Convert.ToByte throws OverflowException.
                    asciiBytes[i] = Convert.ToByte(_checkSum.RollBack255((asciiBytes[i] - cipherResults.CipherKey[i])));
                }

                result.DecryptedKey = _productKeyFormatter.ConvertToString(asciiBytes); //For debugging

                bool checkSumIsMatch = _checkSum.CheckSumIsMatch(asciiBytes);
                if (!checkSumIsMatch)
                {
                    throw new InvalidDataException("Checksum does not match");
                }

                // Mirrors the generation layout: byte 2 is the partner code, bytes 3..6 are Unique
                // in big-endian order, and byte 7 is the salt.
                result.PartnerCode = asciiBytes[2];

                //Join the bytes together for product id conversion
                byte temp1 = asciiBytes[3];
                byte temp2 = asciiBytes[4];
                byte temp3 = asciiBytes[5];
                byte temp4 = asciiBytes[6];
                result.NotUsed = asciiBytes[7];


                //Convert the product id values back in to a long
                string str1 = temp1.ToString("X2");
                string str2 = temp2.ToString("X2");
                string str3 = temp3.ToString("X2");
                string str4 = temp4.ToString("X2");


                string prodIdString = str1 + str2 + str3 + str4;
                // Int32.Parse reads the eight digits as a signed value, so "FFFFFFFF" gives -1;
                // only 0..0x7FFFFFFF round-trip unchanged.
                result.Unique = Convert.ToInt64(Int32.Parse(prodIdString, System.Globalization.NumberStyles.HexNumber));
            }

            return result;
        }
    }
}
