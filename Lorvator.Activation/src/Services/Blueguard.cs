/*
 * Encrypts and decrypts strings with DES, using one fixed key that also serves as the IV, with
 * text carried as UTF-8 and ciphertext as Base64; LicenseFetcher and LicenseWriter use it for
 * every line of the license file. Both methods do nothing unless the second argument equals a
 * fixed string: EncryptString then returns an empty string and DecryptString a fixed sentinel
 * string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lorvator.Activation.Services
{
    public class Blueguard
    {
        private byte[] Key = new Byte[8] { 1, 2, 3, 4, 5, 6, 7, 8 };
        private SymmetricAlgorithm mCSP;

        public string EncryptString( string pValue, string pCheckSum )
        {
            // tamper checking
            if ( pCheckSum != "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=" )
            {
                return "";
            }

            mCSP = new DESCryptoServiceProvider();
            mCSP.Key = Key;
            mCSP.IV = Key;

            ICryptoTransform ct = mCSP.CreateEncryptor( mCSP.Key, mCSP.IV );

            byte[] byt = Encoding.UTF8.GetBytes( pValue );

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream( ms, ct, CryptoStreamMode.Write );

            cs.Write( byt, 0, byt.Length );
            cs.FlushFinalBlock();

            cs.Close();

            return Convert.ToBase64String( ms.ToArray() );
        }

        /// <summary>
        /// Any decoding or decryption error, such as input that is not Base64 or has bad padding,
        /// is swallowed and returns the same sentinel as a wrong check value, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        public string DecryptString( string pValue, string pCheckSum )
        {
            string lStr;
            string lNullResult = "hackerwhatareyoudoing?";

            // tamper checking
            if ( pCheckSum != "gix/abOZIWMyO95sbCkR9CsqVK/puv53czJs0Tm+Uc4=" )
            {
                return lNullResult;
            }

            lStr = lNullResult;

            try
            {

                mCSP = new DESCryptoServiceProvider();
                mCSP.Key = Key;
                mCSP.IV = Key;
                ICryptoTransform ct = mCSP.CreateDecryptor( mCSP.Key, mCSP.IV );

                byte[] byt = Convert.FromBase64String( pValue );
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream( ms, ct, CryptoStreamMode.Write );

                cs.Write( byt, 0, byt.Length );

                cs.FlushFinalBlock();

                cs.Close();

                lStr = Encoding.UTF8.GetString( ms.ToArray() );
            }
            catch { }

            return lStr;
        }
    }
}
