/*
 * Pairs a COM port with a session ID, displayed by port only.
 */
namespace Lorvator.ActionPoint.Forms{
    public struct RemoteHost{
        public string ComPort;
        public int SessionID;
        public override string ToString(){
            return this.ComPort;
        }
    }
}
