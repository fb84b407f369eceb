using System;

namespace Lorvator.Remotes
{
    /// <summary>
    /// Event data for device arrival and removal notifications
    /// </summary>
    /// 
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Used to specify wether or not the mini8 USB device has arrived or been removed
        /// </summary>
        public enum DeviceEventType
        {
            /// <summary>
            /// Indicates the bootloader hardware attached
            /// </summary>
            BootloaderArrived = 0, 
            /// <summary>
            /// Indicates the bootloader hardware removed
            /// </summary>
            BootloaderRemoved = 1,
            /// <summary>
            /// Indicates the received hardware has been attached
            /// </summary>
            HostArrived = 2,
            /// <summary>
            /// Indicates the received hardware has been  removed
            /// </summary>
            HostRemoved = 3,
            
            /// <summary>
            /// The tablet values follow the host values, so numeric codes 0 to 5 stay in a fixed
            /// order for consumers.
            /// </summary>
            TabletArrived = 4,

            TabletRemoved = 5
        }




        /// <summary>
        /// Defaults to BootloaderArrived (0) if Type is never set.
        /// </summary>
        private DeviceEventType type;

        /// <summary>
        /// Returns a value that indicates which device arrived or was removed
        /// </summary>
        public DeviceEventType Type { get { return type; } set { type = value; } }
    }

}
