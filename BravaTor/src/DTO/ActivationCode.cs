/*
 * Holds the fields of an activation code in encrypted and decrypted form, tied to the serial
 * number it belongs to.
 */
using System;

namespace BravaTor.DTO
{
    public class ActivationCode
    {
        public SerialNumber SerialNumber { get; set; }
        public string ActivationCodeKey { get; set; }
        public long Tools { get; set; }
        public long Topics { get; set; }
        public DateTime ExpireDate { get; set; }
        public string DecryptedActivationCodeKey { get; set; } //For debugging
        public byte Unused { get; set; }
        public byte SerialNumberChecksum { get; set; }

        /// <summary>
        /// Records no expiry as a fixed far-future date, because ExpireDate is a non-nullable
        /// DateTime.
        /// </summary>
        public void SetAsNeverExpires()
        {
            ExpireDate = new DateTime(2042, 1, 1);
        }
    }
}
