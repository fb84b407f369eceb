/*
 * Contract for encrypting an ActivationCode into a string, reading one back into its fields, and
 * re-encrypting with a recalculated checksum.
 */
using DTO = BravaTor.DTO;

namespace BravaTor.Interfaces
{
    public interface IActivationCode
    {
        string GenerateActivationCode(DTO.ActivationCode context);
        DTO.ActivationCode DecryptActivationCode(DTO.ActivationCode activationCode);
        string RecalculateChecksumAndEncryptActivationCode(DTO.ActivationCode decryptedActivationCode);
    }
}
