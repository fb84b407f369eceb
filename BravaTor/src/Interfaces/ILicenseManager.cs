using BravaTor.DTO;

namespace BravaTor.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface retrieves the list of licenses the application can offer,
    /// and validates a context against these same licenses.
    /// </summary>
    public interface ILicenseManager
    {
        IList<License> GetValidLicenses();

        /// <summary>
        /// Keyed by product, so the map holds at most one license per product.
        /// </summary>
        Dictionary<Product, License> GetProductLicenses();
        
        IList<License> GetAllLicenses();

        ValidateResult Validate(ValidateContext context);
    }
}
