// Stands in for the native device enumerator the serial bases are found with: it lists the
// serial ports this machine has, so a receiver on a serial port would be named here.
using System;
using System.Text;

namespace Lorvator.Remotes
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Puts the name of device number index of the class into name: 0 when there is one, -2
        /// past the last, -1 for a class other than "ports".
        /// </summary>
        public static int EnumerateDevices(uint index, string deviceClass, StringBuilder name)
        {
            if (deviceClass != "ports")
                return -1;
            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            if (index >= ports.Length)
                return -2;
            name.Length = 0;
            name.Append("Serial Port (" + ports[index] + ")");
            return 0;
        }

        /// <summary>
        /// No serial base is attached here, so no port can be switched: returns -1.
        /// </summary>
        public static int ToggleBase(string port)
        {
            return -1;
        }
    }
}
