/*
 * Builds and reads sixteen-byte serial numbers that embed a product key. GenerateSerialNumber
 * joins the cleaned product key with a unique key, prefixes a cipher id and a checksum, encrypts
 * the bytes and formats them. DecryptSerialNumber undoes that encryption, verifies the checksum,
 * splits out the product-key part and the unique part, and decodes the product-key part through
 * IProductKey, so a bad embedded key also fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BravaTor.Interfaces;
using DTO = BravaTor.DTO;

namespace BravaTor
{
    public class SerialNumber : ISerialNumber
    {
        private readonly ISerialNumberUniqueKeyGenerator _serialNumberUniqueKeyGenerator;
        private readonly IProductKeyFormatter _productKeyFormatter;
        private readonly ICipherResolver _cipherResolver;
        private readonly ICheckSum _checkSum;
        private readonly IEncryption _encryption;
        private readonly IProductKey _productKey;

        public SerialNumber(ISerialNumberUniqueKeyGenerator serialNumberUniqueKeyGenerator,
            IProductKeyFormatter productKeyFormatter,
            ICipherResolver cipherResolver,
            ICheckSum checkSum,
            IEncryption encryption,
            IProductKey productKey)
        {

            _serialNumberUniqueKeyGenerator = serialNumberUniqueKeyGenerator;
            _productKeyFormatter = productKeyFormatter;
            _cipherResolver = cipherResolver;
            _checkSum = checkSum;
            _encryption = encryption;
            _productKey = productKey;
        }

        public DTO.SerialNumber GenerateSerialNumber(string productKey)
        {
            // A null productKey throws from Trim, and an empty or whitespace-only key throws here.
            if (String.IsNullOrEmpty(productKey.Trim()))
            {
                throw new NullReferenceException("productKey");
            }

            var result = new DTO.SerialNumber { ProductKey = new DTO.ProductKey { EncryptedKey = productKey } };
            var serialNumberId = _serialNumberUniqueKeyGenerator.GetUniqueKey();

            serialNumberId = _productKeyFormatter.CleanKey(serialNumberId);
            productKey = _productKeyFormatter.CleanKey(productKey);

            // ConvertToBytes strips the space, so the bytes are the product key followed by the
            // unique key. An eight-byte key plus a 12-digit unique key gives 14 bytes, and the two
            // inserts below make the 16 that decryption requires.
            var convertedKeyString = string.Format("{0} {1}", productKey, serialNumberId);
            IList<byte> convertedKeyBytes = _productKeyFormatter.ConvertToBytes(convertedKeyString);

            //Get a random cipher
            DTO.CipherResolverResult cipherResults = _cipherResolver.GetRandomCipherForSerialNumberGeneration();

            //Insert the cipher bit at the beginning of the array
            convertedKeyBytes.Insert(0, cipherResults.Cipher);
            // Slot 1 stays zero while the checksum is computed, then receives the checksum.
            convertedKeyBytes.Insert(1, 0);
            byte checkSum = _checkSum.GenerateChecksum(convertedKeyBytes);
            convertedKeyBytes[1] = checkSum;

            IList<byte> encryptedKeyBytes = _encryption.Encrypt(convertedKeyBytes, cipherResults.CipherKey, cipherResults.CipherType);

            result.SerialNumberKey = _productKeyFormatter.ConvertToString(encryptedKeyBytes);
            result.SerialNumberUniqueKey = serialNumberId;

            return result;
        }

        public DTO.SerialNumber DecryptSerialNumber(DTO.SerialNumber context)
        {
            // Only SerialNumberKey comes from context and it is stored cleaned; ConvertToBytes
            // below cleans the original string itself.
            var result = new DTO.SerialNumber {SerialNumberKey = context.SerialNumberKey};
            result.SerialNumberKey = _productKeyFormatter.CleanKey(result.SerialNumberKey);

            IList<byte> serialNumberBytes = _productKeyFormatter.ConvertToBytes(context.SerialNumberKey);
            // Any byte count other than 16 is rejected before the cipher lookup.
            if (serialNumberBytes.Count != 16)
            {
                throw new NotSupportedException("Serial number is not supported or invalid");
            }

            var cypherId = serialNumberBytes[0];

            //Use the encrypted (cypher) id to get the unencrypted cypher details
            DTO.CipherResolverResult cipherResults = _cipherResolver.GetCipherForSerialNumberGeneration(cypherId);

            //Perform the actual decryption.
            var asciiBytes = new List<byte>();
            for (var i = 0; i < 16; i++)
            {
                asciiBytes.Add((byte)0);
            }
            for (var i = 0; i < 16; i++)
            {
                // Each byte moves back to its 1-based position CipherType[i] - 1.
                asciiBytes[cipherResults.CipherType[i] - 1] = serialNumberBytes[i];
            }
            for (var i = 0; i < 16; i++)
            {
                // RollBack255 must return 0..255, or Convert.ToByte throws OverflowException.
                asciiBytes[i] = Convert.ToByte(_checkSum.RollBack255((asciiBytes[i] - cipherResults.CipherKey[i])));
            }

            //For debugging
            result.DecryptedSerialNumberKey = _productKeyFormatter.ConvertToString(asciiBytes);

            // Fails before the embedded product key is decoded.
            bool checkSumIsMatch = _checkSum.CheckSumIsMatch(asciiBytes);
            if (!checkSumIsMatch)
            {
                throw new InvalidDataException("Checksum is invalid");
            }

            // Decrypted layout: byte 0 is the cipher id, byte 1 the checksum, bytes 2..9 the
            // product key and bytes 10..15 the unique key. The suByte0..2 variables still hold
            // product-key bytes.
            byte pkByte0 = asciiBytes[2];
            byte pkByte1 = asciiBytes[3];
            byte pkByte2 = asciiBytes[4];
            byte pkByte3 = asciiBytes[5];
            byte pkByte4 = asciiBytes[6];
            byte suByte0 = asciiBytes[7];
            byte suByte1 = asciiBytes[8];
            byte suByte2 = asciiBytes[9];
            byte suByte3 = asciiBytes[10];
            byte suByte4 = asciiBytes[11];
            byte suByte5 = asciiBytes[12];
            byte suByte6 = asciiBytes[13];
            byte suByte7 = asciiBytes[14];
            byte suByte8 = asciiBytes[15];

            // Rebuilds the product key as 16 unspaced hex digits taken from bytes 2..9.
            var pgString = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}",
                pkByte0.ToString("X2"),
                pkByte1.ToString("X2"),
                pkByte2.ToString("X2"),
                pkByte3.ToString("X2"),
                pkByte4.ToString("X2"),
                suByte0.ToString("X2"),
                suByte1.ToString("X2"),
                suByte2.ToString("X2"));
            // The last six bytes give the 12-digit unique key.
            result.SerialNumberUniqueKey = string.Format("{0}{1}{2}{3}{4}{5}",
                suByte3.ToString("X2"),
                suByte4.ToString("X2"),
                suByte5.ToString("X2"),
                suByte6.ToString("X2"),
                suByte7.ToString("X2"),
                suByte8.ToString("X2"));

            // DecryptProductKey checks the embedded key's own checksum and throws
            // InvalidDataException if it fails.
            result.ProductKey = _productKey.DecryptProductKey(pgString);

            // Regroups the unspaced hex into four blocks of four digits.
            result.ProductKey.EncryptedKey = _productKeyFormatter.AddSpacesToKey(result.ProductKey.EncryptedKey);
            IList<byte> bytes = _productKeyFormatter.ConvertToBytes(context.SerialNumberKey);
            // This checksum is read from the encrypted serial bytes, not from asciiBytes.
            result.CheckSum = _checkSum.GetCheckSum(bytes);

            return result;
        }
    }
}
