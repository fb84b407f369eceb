using System;

namespace Lorvator.Remotes
{
    /// <summary>
    /// Carries the bytes received since the last pulse, along with the handle used to signal back
    /// to the monitor thread.
    /// </summary>
    internal class SerialEventArgs : EventArgs
    {
        private byte[] buffer;
        /// <summary>
        /// The monitor thread and the event consumer communicate through this handle, so both sides
        /// must use the same instance.
        /// </summary>
        private System.Threading.ManualResetEvent waitHandle;

        /// <summary>
        /// Gets or sets the wait handle used to communicate between threads.
        /// </summary>
        public System.Threading.ManualResetEvent WaitHandle { get { return waitHandle; } set { waitHandle = value; } }

        /// <summary>
        /// Gets the buffer (byte array) the serial monitor parsed while
        /// receiving serial data.  If a SerialEvent event pulse is sent
        /// to the monitor thread, this array will contain the bytes received
        /// since the monitor was either started, or a previous SerialEvent
        /// pulse was sent.
        /// <remarks>
        /// IMPORTANT!!! If you are implementing your
        /// own protocol in order to have the ability to send
        /// multiple async messages (read the bytes as an event,
        /// parse, pulse, repeat), this buffer also contains the
        /// inter-command buffer remnants.  You should check to make
        /// sure that what is in the buffer is adequate to parse
        /// a signal from the host
        /// </remarks>
        /// </summary>
        public byte[] Buffer { get { return buffer; } set { buffer = value; } }

        
    }


    /// <summary>
    /// One recorded teacher key command together with the time it was received.
    /// </summary>
    internal class TeacherResponse
    {
        public long TimeStamp;
        public KeyPress Command;
    }
    
}
