/*
 * Groups licenses into valid and replaced lists, plus a lookup from Product to license.
 */
using System.Collections.Generic;

namespace BravaTor.DTO
{
    public class LicenseMergerResult
    {
        public IList<License> ValidLicenses {get; set;}
        public IList<License> ReplacedLicenses {get; set;}
        public Dictionary<Product, License> ProductLicenses {get; set;}
    }
}
