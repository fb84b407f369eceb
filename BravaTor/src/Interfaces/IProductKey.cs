namespace BravaTor.Interfaces
{
    using DTO;

    /// <summary>
    /// This generates a product key. It is more like a factory class for <see cref="BravaTor.DTO.ProductKey">Product Key DTO</see>
    /// This generates a <see cref="BravaTor.DTO.ProductKey">Product Key DTO</see>.
    /// </summary>
    public interface IProductKey
    {
        /// <summary>
        /// Generates the product key.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        string GenerateProductKey(ProductKey context);

        /// <summary>
        /// Decrypts the product key.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        ProductKey DecryptProductKey(string productKey);
    }
}
