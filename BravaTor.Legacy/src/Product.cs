using System;

namespace BravaTor.Legacy
{
    /// <summary>
    /// A licence held by the LicenseManager, as ProductsList lists it: the key, the product code read
    /// from it, the product's name in products.qdt and the licence's expiry and sync dates.
    /// </summary>
    public class Product
    {
        public string Key { get; set; }
        public string ProdutCode { get; set; }
        public string Name { get; set; }
        public DateTime ExpDate { get; set; }
        public DateTime SyncDate { get; set; }
    }
}
