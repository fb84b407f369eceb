/*
 * Finds serial ports whose device names start with "Lorvator", toggles a base through DeviceInfo,
 * and reads a host ID from a base over a serial port. GetHostID opens the port and sends a fixed
 * seven-byte request. It then waits up to four seconds for at least seven reply bytes and scans
 * them in pairs for a marker byte followed by a zero. The ID is built from the next three bytes,
 * and a timeout or exception yields 0, the same value as a zero ID.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
     
namespace Lorvator.Remotes
{
    /// <summary>
    /// ClassInterfaceType.None exposes the class to COM only through IRemoteBaseCOM, with no
    /// generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class RemoteBaseCOM : IRemoteBaseCOM
    {
        public ArrayList DetectBase()
        {
            // Enumerate the serial ports to find the bases
            ArrayList devices = new ArrayList();
            StringBuilder sb = new StringBuilder("");
            // Device index passed to EnumerateDevices; it starts at 0 and rises by one per call
            // whether or not the name matched.
            uint i = 0;
            int returnValue = 0;
            // iterate through the ports on the machine
            while (true)
            {
                // A return of -1 or -2 ends the scan; any other value is treated as a name written
                // into sb.
                returnValue = DeviceInfo.EnumerateDevices(i, "ports", sb);
                i++; // iterate to the next device
                // no more devices
                if (returnValue == -2 || returnValue == -1)
                {
                    break;
                }

                // Only names starting with "Lorvator" are kept, compared case-sensitively with the
                // current culture.
                if (sb.ToString().StartsWith("Lorvator"))
                {
                    // Base found
                    devices.Add(sb.ToString());
                }
            }
            // The list holds name strings and is empty when no port matches.
            return devices;
        }
        public void Toggle(string Port)
        {
            DeviceInfo.ToggleBase(Port);
        }
        /// <summary>
        /// This gets the RX Base HostID which is done to clear a board of 
        /// its configuration on startup
        /// </summary>
        public int GetHostID(string comPort)
        {
            int currentHostID = 0;
            SerialPort SerialPort = new SerialPort(comPort);
            try
            {
                if (!SerialPort.IsOpen)
                {
                    SerialPort.Open(false);
                }

                // Clearing both buffers drops stale bytes so the scan below reads only the reply
                // to this request.
                SerialPort.DiscardInBuffer();
                SerialPort.DiscardOutBuffer();
                byte[] stuff2 = new byte[7];
                stuff2[0] = 110;
                stuff2[1] = 0;
                stuff2[2] = 0;
                stuff2[3] = 0;
                stuff2[4] = 0;
                stuff2[5] = 0;
                stuff2[6] = 0;
                Monitor.Enter(SerialPort);
                SerialPort.Write(stuff2, 0, 7);
                Monitor.Exit(SerialPort);
                DateTime start = DateTime.Now;
                // Busy-waits on BytesToRead; after more than 4 seconds the port is closed and 0 is
                // returned.
                while (SerialPort.BytesToRead < 7)
                {
                    if ((DateTime.Now - start).TotalSeconds > 4)
                    {
                        Trace.WriteLine("GetHostID Timed out - returning 0");
                        SerialPort.Close();
                        return 0;
                    }
                }

                bool found = false;
                // Each pass consumes two bytes and discards a pair that does not match. Scanning
                // stops once fewer than seven bytes remain.
                while (!found && (SerialPort.BytesToRead >= 7))
                {
                    byte id = (byte)SerialPort.ReadByte();
                    int endMarker = SerialPort.ReadByte();
                    if ((id == 78) && (endMarker == 0))
                    {
                        // we have found it
                        byte[] id2 = new byte[4];
                        // Only the first three of these five bytes are used, in reverse order,
                        // with the top byte left 0. On a little-endian machine, reply bytes 0x01,
                        // 0x02, 0x03 give 0x010203, which is 66051.
                        stuff2 = SerialPort.Read(5);
                        id2[0] = stuff2[2];
                        id2[1] = stuff2[1];
                        id2[2] = stuff2[0];
                        currentHostID = BitConverter.ToInt32(id2, 0);
                        // A zero ID does not end the loop, so a later matching pair can still
                        // supply a nonzero one.
                        if (currentHostID != 0)
                        {
                            found = true;
                        }
                        else
                        {
                            Trace.WriteLine("Host physically returned 0 for HostID");
                        }
                    }
                }

                SerialPort.Close();
            }
            catch (Exception ex)
            {
                // Errors are only traced; the port is closed and 0 returned.
                Trace.WriteLine("HostID=0: " + ex.ToString());
                SerialPort.Close();

                return 0;
            }

            return currentHostID;
        }
    }
}
