/*
 * Read-only license queries added to ILicenseManager, answered from its product map, its full
 * license list or its valid license list.
 */
using BravaTor.DTO;
using BravaTor.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BravaTor.Extensions
{
    public static class LicenseManager
    {
        /// <summary>
        /// Returns the license stored under exactly this Product value; when there is none,
        /// TryGetValue leaves the out value null.
        /// </summary>
        public static License HasLicense(this ILicenseManager licenseManager, Product product)
        {
            Dictionary<Product, License> productLicenses = licenseManager.GetProductLicenses();
            License exists;
            productLicenses.TryGetValue(product, out exists);
            return exists;
        }

        public static License GetLicenseWithProductKey(this ILicenseManager licenseManager, string productKey)
        {
             // Compares EncryptedKey by exact, case-sensitive equality, so spacing must agree. If
             // several licenses match, the last in GetAllLicenses order is returned; if none
             // match, null is returned.
             var licenses =licenseManager.GetAllLicenses().Where(l => l.ProductKey.EncryptedKey == productKey).ToList();
             return licenses.Any() ? licenses.Last() : null;
        }

        public static bool HasQvrLicense(this ILicenseManager licenseManager)
        {
            // A valid license counts when any Qvr tier flag or Blend is set; the negated
            // all-absent test equals an any-present test.
            List<License> allMyLicenses = licenseManager.GetValidLicenses().Where(l =>
                !((l.Products & Product.Qvr5) != Product.Qvr5 &&
                    (l.Products & Product.Qvr40) != Product.Qvr40 &&
                    (l.Products & Product.Qvr100) != Product.Qvr100 &&
                    (l.Products & Product.Qvr250) != Product.Qvr250 &&
                    (l.Products & Product.Qvr500) != Product.Qvr500 &&
                    (l.Products & Product.Qvr1000) != Product.Qvr1000 
                )
                ||
                (l.Products & Product.Blend) == Product.Blend
            ).ToList();

            if (allMyLicenses.Count == 0)
                return false;
            return true;

        }
    }
}
