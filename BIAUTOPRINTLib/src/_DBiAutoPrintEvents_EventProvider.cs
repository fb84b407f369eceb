/*
 * Wraps a COM connection point container so that events can be reached through one of its
 * connection points. The constructor only stores the container. Init looks up the connection point
 * by a fixed interface GUID and creates the sink-helper list, so both of those fields stay null
 * until Init runs.
 */
namespace BIAUTOPRINTLib {
    internal sealed partial class _DBiAutoPrintEvents_EventProvider : _DBiAutoPrintEvents_Event, System.IDisposable {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The byte array builds the interface ID that FindConnectionPoint uses to pick the
            // event connection point.
            System.Guid g = new System.Guid(new byte[] {
                        178,
                        145,
                        130,
                        79,
                        42,
                        37,
                        43,
                        74,
                        157,
                        203,
                        13,
                        66,
                        115,
                        175,
                        151,
                        10});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public _DBiAutoPrintEvents_EventProvider(object container) {
            // A container that does not implement IConnectionPointContainer makes this cast throw
            // InvalidCastException.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose() {
            // Runs Finalize on this instance through reflection. The SuppressFinalize call that
            // follows keeps the garbage collector from running it a second time.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
