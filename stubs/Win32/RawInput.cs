// Stands in for user32's raw mouse input (GetRawInputDeviceList, RegisterRawInputDevices,
// GetRawInputData and the WM_INPUT / WM_INPUT_DEVICE_CHANGE messages), which these machines lack.
// It reports no mouse unless one is attached through it; the moves and clicks fed to an attached
// mouse reach the registered window as WM_INPUT, on that window's thread.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Win32
{
    public static class RawInput
    {
        public const int WM_INPUT_DEVICE_CHANGE = 0x00FE;
        public const int WM_INPUT = 0x00FF;
        public const int GIDC_ARRIVAL = 1;
        public const int GIDC_REMOVAL = 2;

        public struct RAWMOUSE
        {
            public IntPtr hDevice;
            public ushort usButtonFlags;
            public int lLastX;
            public int lLastY;
        }

        private static readonly List<IntPtr> mice = new List<IntPtr>();
        private static readonly Dictionary<IntPtr, RAWMOUSE> inputs = new Dictionary<IntPtr, RAWMOUSE>();
        private static IntPtr target = IntPtr.Zero;
        private static int nextHandle = 1;

        public static IntPtr[] GetRawInputDeviceList()
        {
            lock (mice)
                return mice.ToArray();
        }

        public static bool RegisterRawInputDevices(IntPtr hwndTarget)
        {
            target = hwndTarget;
            return true;
        }

        /// <summary>Reads (once) the input a WM_INPUT message's lParam names.</summary>
        public static bool GetRawInputData(IntPtr hRawInput, out RAWMOUSE data)
        {
            lock (mice)
            {
                if (!inputs.TryGetValue(hRawInput, out data))
                    return false;
                inputs.Remove(hRawInput);
                return true;
            }
        }

        public static IntPtr AttachMouse()
        {
            IntPtr device;
            lock (mice)
            {
                device = new IntPtr(nextHandle++);
                mice.Add(device);
            }
            WindowMessages.Post(target, WM_INPUT_DEVICE_CHANGE, new IntPtr(GIDC_ARRIVAL), device);
            return device;
        }

        public static void DetachMouse(IntPtr device)
        {
            lock (mice)
                mice.Remove(device);
            WindowMessages.Post(target, WM_INPUT_DEVICE_CHANGE, new IntPtr(GIDC_REMOVAL), device);
        }

        /// <summary>A relative move of an attached mouse, with its button flags (1 left down, 2 left up).</summary>
        public static void MoveMouse(IntPtr device, int dx, int dy, ushort buttonFlags)
        {
            IntPtr input;
            lock (mice)
            {
                input = new IntPtr(nextHandle++);
                inputs[input] = new RAWMOUSE { hDevice = device, usButtonFlags = buttonFlags, lLastX = dx, lLastY = dy };
            }
            WindowMessages.Post(target, WM_INPUT, IntPtr.Zero, input);
        }
    }
}
