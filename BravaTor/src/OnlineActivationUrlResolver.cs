/*
 * Supplies the base URL for OnlineActivation's REST calls; Resolve returns one fixed address.
 */
using BravaTor.Interfaces;

namespace BravaTor
{
    public class OnlineActivationUrlResolver : IOnlineActivationUrlResolver
    {       
        public string Resolve()
        {
          return "https://test.services.licensing.example/api";
        
        }
    }
}
