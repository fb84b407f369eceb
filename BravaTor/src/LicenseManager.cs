/*
 * Reads license code pairs from an injected fetcher, decrypts each pair into a License, and passes
 * the list to a merger that picks the valid licenses and the license that covers each product. The
 * three public getters each run this whole load again, so each call fetches and decrypts
 * everything anew. Validate works on its own: it checks one activation key and serial number
 * against each other, and optionally against a product key, without using the fetcher. Decryption,
 * checksums and key cleaning are done by the injected interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
    public class LicenseManager : ILicenseManager
    {
        private readonly ILicenseFetcher _licenseFetcher;
        private readonly IActivationCode _activationCode;
        private readonly IProductKey _productKey;
        private readonly ILicenseMerger _licenseMerger;
        private readonly ISerialNumber _serialNumber;
        private readonly IProductKeyFormatter _productKeyFormatter;

        /// <summary>
        /// Expiry date that marks a license as never expiring; ProcessLicenseCode compares only its
        /// year, month and day, so the time of day is ignored.
        /// </summary>
        private readonly DateTime _neverExpiresDate = new DateTime(2042, 1, 1);

        #region constructor

        public LicenseManager(ILicenseFetcher licenseFetcher, IActivationCode activationCode, IProductKey productKey, ILicenseMerger licenseMerger, 
            ISerialNumber serialNumber, IProductKeyFormatter productKeyFormatter)
        {
            _licenseFetcher = licenseFetcher;
            _activationCode = activationCode;
            _productKey = productKey;
            _licenseMerger = licenseMerger;
            _serialNumber = serialNumber;
            _productKeyFormatter = productKeyFormatter;
        }

        #endregion

        #region public interface

        /// <summary>
        /// Gets the list of valid licenses on user system.
        /// </summary>
        /// <returns>List of valid licenses. If there is no valid licenses returns emtpy list.</returns>
        public IList<License> GetValidLicenses()
        {
            // Each getter does a full fetch, decrypt and merge through LoadLicenses; no result is
            // cached between calls.
            return LoadLicenses().ValidLicenses;
        }

        /// <summary>
        /// Gets the dictionary of licenses that can be mapped to products.
        /// </summary>
        /// <returns>Dictionary of licenses to map to products. If there is no licenses to map returns empty dictionary.</returns>
        public Dictionary<Product, License> GetProductLicenses()
        {
            return LoadLicenses().ProductLicenses;
        }

        /// <summary>
        /// Gets the list of all valid and invalid licenses.
        /// </summary>
        /// <returns>List of all licenses. If there is no licenses returns empty list.</returns>
        public IList<License> GetAllLicenses()
        {
            return LoadLicenses().AllLicenses;
        }

        /// <summary>
        /// Validates the key specified in <see cref="context"/> procesed throuw provided validation parameters.
        /// </summary>
        /// <param name="context"><see cref="ValidateContext"/> class that contains all the necessary data for validation.</param>
        /// <returns>Returns <see cref="ValidateResult"/> class that describes the validation result.</returns>
        public ValidateResult Validate(ValidateContext context)
        {
            // do basic check.
            if (context == null || string.IsNullOrEmpty(context.ActivationKey.Trim()) || string.IsNullOrEmpty(context.SerialNumber.Trim()))
            {
                // Keys that are only whitespace count as missing because they are trimmed first;
                // the two keys themselves must be non-null for Trim to run.
                return new ValidateResult() {IsValid = false, Status = ValidateStatus.MissingData};
            }

            // decrypt keys first
            var ack = _activationCode.DecryptActivationCode(new DTO.ActivationCode() {ActivationCodeKey = context.ActivationKey});
            var sn = _serialNumber.DecryptSerialNumber(new DTO.SerialNumber() {SerialNumberKey = context.SerialNumber});

            // compare checjksum of serialnumber and activationcode
            if (ack.SerialNumberChecksum != sn.CheckSum)
            {
                // The activation code carries the checksum of its serial number; if it differs
                // from the checksum decrypted from the given serial number, the pair is rejected
                // before any product key is looked at.
                return new ValidateResult() { IsValid = false, Status = ValidateStatus.SerialNumberCheckSumNoMatch };
            }

            // compare product key if one provided
            if (context.ProductKey != null && !string.IsNullOrEmpty(context.ProductKey.Trim()))
            {
                // Both keys go through CleanKey and are then compared ordinally ignoring case, so
                // for example "abcd" and "ABCD" match.
                var lhs = _productKeyFormatter.CleanKey(context.ProductKey);
                var rhs = _productKeyFormatter.CleanKey(sn.ProductKey.EncryptedKey);
                if (string.Compare(lhs, rhs, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return new ValidateResult() { IsValid = false, Status = ValidateStatus.ProductKeyNoMatch };
                }
            }

            // When no product key is given, that comparison is skipped, so a matching activation
            // key and serial number alone give Valid.
            return new ValidateResult() {IsValid = true, Status = ValidateStatus.Valid};
        }

        #endregion

        #region private helper methods

        private LicenseFetchResult LoadLicenses()
        {
            // All three collections start empty, so a null result from the fetcher gives empty
            // collections rather than null.
            var result = new LicenseFetchResult();
            var licenseCodesList = _licenseFetcher.GetLicenses();
            if (licenseCodesList != null)
            {
                var licenses = new List<License>();
                // An invalid code makes ProcessLicenseCode throw, and the exception leaves this
                // method, so no partial list is returned.
                licenseCodesList.ToList().ForEach(lc => licenses.Add(ProcessLicenseCode(lc)));
                var mergerResult = MergeLicenses(licenses);
                // AllLicenses keeps every decrypted license, including ones the merger replaced;
                // the other two collections come from the merger.
                result.AllLicenses = licenses;
                result.ValidLicenses = mergerResult.ValidLicenses;
                result.ProductLicenses = mergerResult.ProductLicenses;
            }

            return result;
        }

        /// <summary>
        /// Decrypts the activation code, the serial number and then the product key, and each
        /// missing piece raises InvalidDataException. The serial number must come before the
        /// product key because the encrypted product key is read from it.
        /// </summary>
        private License ProcessLicenseCode(LicenseCodes licenseCodes)
        {
            if (licenseCodes == null || string.IsNullOrEmpty(licenseCodes.ActivationCode.Trim()) || string.IsNullOrEmpty(licenseCodes.SerialNumber.Trim()))
            {
                throw new InvalidDataException("LicenseCode is invalid.");
            }

            var ack = _activationCode.DecryptActivationCode(new DTO.ActivationCode() { ActivationCodeKey = licenseCodes.ActivationCode });
            if (ack == null)
            {
                throw new InvalidDataException("Activation code is invalid.");
            }
            var sn = _serialNumber.DecryptSerialNumber(new DTO.SerialNumber() { SerialNumberKey = licenseCodes.SerialNumber });
            if (sn == null)
            {
                throw new InvalidDataException("Serial number is invalid.");
            }

            // Attaches the decrypted serial number to the activation code, so the License holds
            // both through ActivationCode.
            ack.SerialNumber = sn;
            var pk = _productKey.DecryptProductKey(sn.ProductKey.EncryptedKey);
            if (pk == null)
            {
                throw new InvalidDataException("Product key is invalid.");
            }

            // The activation code's Topics value is cast to the Product enum to give the licensed
            // products, the same cast the merger uses.
            var license = new License() {ActivationCode = ack, ProductKey = pk, ExpireDate = ack.ExpireDate, Products = (Product) ack.Topics};

            // check if never expires
            if (license.ExpireDate != null && license.ExpireDate.Value.Month == _neverExpiresDate.Month && license.ExpireDate.Value.Year == _neverExpiresDate.Year && license.ExpireDate.Value.Day == _neverExpiresDate.Day)
            {
                // On a match the expiry date becomes null and NeverExpires is set, so callers
                // check NeverExpires rather than the date.
                license.NeverExpires = true;
                license.ExpireDate = null;
            } if (!string.IsNullOrEmpty(licenseCodes.ProductKeyDetails))
            {
                // Product key details load whether or not the expiry check matched; null or empty
                // details are skipped.
                license.ProductKeyDetails.LoadProductKeyDetailsMapFromXML(licenseCodes.ProductKeyDetails);
            }
            return license;
        }

        private LicenseMergerResult MergeLicenses(IList<License> licenses)
        {
            return _licenseMerger.Merge(licenses);
        }

        #endregion

        /// <summary>
        /// Holds the three collections the public getters return; the constructor gives each an
        /// empty collection.
        /// </summary>
        private class LicenseFetchResult
        {
            #region properties

            public IList<License> AllLicenses { get; set; }
            public IList<License> ValidLicenses { get; set; }
            public Dictionary<Product, License> ProductLicenses { get; set; }

            #endregion

            #region constructor

            public LicenseFetchResult()
            {
                AllLicenses = new List<License>();
                ValidLicenses = new List<License>();
                ProductLicenses = new Dictionary<Product, License>();
            }

            #endregion
        }
    }
}
