namespace BravaTor.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// ProductKey Formatter
    /// </summary>
    public interface IProductKeyFormatter
    {
        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <param name="keyBytes">The key bytes.</param>
        /// <returns></returns>
        string ConvertToString(IList<byte> keyBytes);

        /// <summary>
        /// Converts to bytes.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        IList<byte> ConvertToBytes(string productKey);

        /// <summary>
        /// Cleans the key.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        string CleanKey(string productKey);

        /// <summary>
        /// Adds the spaces to key.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        string AddSpacesToKey(string productKey);
    }
}
