// Stands in for the driver's Message Capture ActiveX, which these machines lack. The suite only
// creates it; nothing subscribes to its events, so it raises none.
namespace MisaRex
{
    public class CydeFenClass : CydeFen
    {
    }
}
