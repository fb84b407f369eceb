namespace BravaTor.Interfaces
{
    using DTO;

    /// <summary>
    /// serial number interface.
    /// </summary>
    public interface ISerialNumber
    {
        /// <summary>
        /// Generates the serial number.
        /// </summary>
        /// <param name="productKey">The product key.</param>
        /// <returns></returns>
        SerialNumber GenerateSerialNumber(string productKey);

        /// <summary>
        /// Decrypts the serial number.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        SerialNumber DecryptSerialNumber(SerialNumber context);
    }
}
