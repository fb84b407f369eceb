/*
 * Declares a one-method contract that returns a key string and takes no input.
 */
namespace BravaTor.Interfaces
{
    public interface ISerialNumberUniqueKeyGenerator
    {
        string GetUniqueKey();
    }
}
