/*
 * Supplies cipher details for each key kind. The random methods pick a cipher for generation, and
 * the id methods look up the cipher whose id is read from byte 0 of an encrypted key, so that key
 * can be decrypted.
 */
using DTO = BravaTor.DTO;

namespace BravaTor.Interfaces
{
    public interface ICipherResolver
    {
        //Product Keys
        DTO.CipherResolverResult GetRandomCipherForProductKeyGeneration();
        DTO.CipherResolverResult GetCipherForProductKeyGeneration(byte cypherId);
        
        //Serial Numbers
        DTO.CipherResolverResult GetRandomCipherForSerialNumberGeneration();
        DTO.CipherResolverResult GetCipherForSerialNumberGeneration(byte cypherId);
 
        //Activation Key
        DTO.CipherResolverResult GetRandomCipherForActivationKeyGeneration();
        DTO.CipherResolverResult GetCipherForActivationKeyGeneration(byte cypherId);
    }
}
