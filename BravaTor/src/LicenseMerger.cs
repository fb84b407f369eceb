using System;
using System.Collections.Generic;
using System.Linq;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
    /// <summary>
    /// Holds working state in fields that Merge clears each time, so one instance must not run
    /// Merge concurrently.
    /// </summary>
    public class LicenseMerger : ILicenseMerger
    {
        private readonly Dictionary<Product, License> _productLicenses;
        private readonly HashSet<License> _replacedLicenses;

        #region constructor

        public LicenseMerger()
        {
            _productLicenses = new Dictionary<Product, License>();
            _replacedLicenses = new HashSet<License>();
        }

        #endregion

        #region public interface

        /// <summary>
        /// Merges the license list and returns dictionary with products mapped by license.
        /// </summary>
        /// <param name="licenses">Licenses to merge.</param>
        /// <returns><see cref="Product"/> dictionary with license for specified key.</returns>
        public LicenseMergerResult Merge(IList<License> licenses)
        {
            var result = new LicenseMergerResult();

            // Clears the previous run; the returned ProductLicenses is this same dictionary, so an
            // earlier result changes when Merge runs again.
            _productLicenses.Clear();
            _replacedLicenses.Clear();

            // check each license
            foreach (var license in licenses)
            {
                // Licenses later in the list win: for products covered by several licenses, the
                // last one replaces earlier ones.
                var topic = (Product) license.ActivationCode.Topics;
                // check each topic in license
                foreach (Product val in Enum.GetValues(typeof(Product)).Cast<Product>())
                {
                    // A product counts as covered only when all of its bits are set; a zero-valued
                    // member, if any, matches every license.
                    if ((topic & val) == val)
                    {
                        if (!_productLicenses.ContainsKey(val))
                        {
                            _productLicenses.Add(val, license);
                        }
                        else
                        {
                            var currentLicense = _productLicenses[val];
                            // A license displaced by a later one is recorded as replaced, though
                            // it may still be valid for another product it alone covers.
                            if (!_replacedLicenses.Contains(currentLicense))
                            {
                                _replacedLicenses.Add(currentLicense);
                            }
                            // provided license is the one that is replacing the existing license
                            _productLicenses[val] = license;
                        }
                    }

                }
            }

            // populate product licences
            result.ProductLicenses = _productLicenses;

            // populate valid licenses
            result.ValidLicenses = new List<License>();
            foreach (var license in _productLicenses.Values)
            {
                // Deduplicates because one license covering several products appears once per
                // product in the dictionary.
                if (!result.ValidLicenses.Contains(license))
                {
                    result.ValidLicenses.Add(license);
                }
            }

            // populate replaced licenses
            result.ReplacedLicenses = _replacedLicenses.ToList();

            return result;
        }

        #endregion
    }
}
