using System;
using System.Data;
using System.IO;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
    /// <summary>
    /// Holds the ciphers of product keys (8 bytes), serial numbers and activation keys (16 bytes).
    /// Every cipher leaves byte 0 in place and unshifted, so an encrypted key starts with its cipher id.
    /// </summary>
    public class CipherResolver : ICipherResolver
    {
        private const int ProductKeyLength = 8;
        private const int SerialNumberLength = 16;
        private const int ActivationKeyLength = 16;

        private static readonly byte[] ProductKeyCiphers = { 0x1B, 0x36, 0x4D, 0x72, 0x95, 0xC8 };
        private static readonly byte[] SerialNumberCiphers = { 0x27, 0x5A, 0x83, 0xB4, 0xD9, 0xEE };
        private static readonly byte[] ActivationKeyCiphers = { 0x13, 0x44, 0x69, 0xA2, 0xCB, 0xF1 };
        private static readonly Random Random = new Random();

        public CipherResolverResult GetRandomCipherForProductKeyGeneration()
        {
            return GetRandomCipher(ProductKeyCiphers, ProductKeyLength);
        }

        public CipherResolverResult GetCipherForProductKeyGeneration(byte cypherId)
        {
            return GetCipher(ProductKeyCiphers, ProductKeyLength, cypherId);
        }

        public CipherResolverResult GetRandomCipherForSerialNumberGeneration()
        {
            return GetRandomCipher(SerialNumberCiphers, SerialNumberLength);
        }

        public CipherResolverResult GetCipherForSerialNumberGeneration(byte cypherId)
        {
            return GetCipher(SerialNumberCiphers, SerialNumberLength, cypherId);
        }

        public CipherResolverResult GetRandomCipherForActivationKeyGeneration()
        {
            return GetRandomCipher(ActivationKeyCiphers, ActivationKeyLength);
        }

        public CipherResolverResult GetCipherForActivationKeyGeneration(byte cypherId)
        {
            // An activation code's errors are DataExceptions (ActivationCode's own checks; its
            // callers, ActivationWizard and BelteTia, catch that), a product key's InvalidDataException.
            if (Array.IndexOf(ActivationKeyCiphers, cypherId) < 0)
            {
                throw new DataException("Cipher is not valid");
            }
            return BuildCipher(cypherId, ActivationKeyLength);
        }

        #region Private static methods

        private static CipherResolverResult GetRandomCipher(byte[] ciphers, int length)
        {
            return BuildCipher(ciphers[Random.Next(ciphers.Length)], length);
        }

        private static CipherResolverResult GetCipher(byte[] ciphers, int length, byte cypherId)
        {
            if (Array.IndexOf(ciphers, cypherId) < 0)
            {
                throw new InvalidDataException("Cipher is not valid");
            }
            return BuildCipher(cypherId, length);
        }

        private static CipherResolverResult BuildCipher(byte cipher, int length)
        {
            var cipherType = new byte[length];
            var cipherKey = new byte[length];
            // an odd step walks every position of an even length once, starting at position 1
            int step = 2 * (cipher % (length / 2)) + 1;
            for (int i = 0; i < length; i++)
            {
                cipherType[i] = (byte)(1 + i * step % length);
                cipherKey[i] = (byte)(i == 0 ? 0 : (cipher * 7 + i * 29) % 256);
            }
            return new CipherResolverResult { Cipher = cipher, CipherType = cipherType, CipherKey = cipherKey };
        }

        #endregion
    }
}
