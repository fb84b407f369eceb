/*
 * Supplies one fixed 12-digit hex unique key, identical on every call.
 */
using BravaTor.Interfaces;

namespace BravaTor
{
    public class WebSerialNumberUniqueKeyGenerator : ISerialNumberUniqueKeyGenerator
    {
        public string GetUniqueKey()
        {
            return "000011110000";
        }
    }
}
