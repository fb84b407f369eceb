// Stands in for Elo's HID touch and pen library (the vendor DLL behind EloHidExdApi), which these
// machines lack. It reports no Elo controller unless one is attached through it. An attached
// controller can be opened; its removal is posted to the window registered for it, and the pen or
// touch points fed to it (raw pointer records, as the library hands them out) go to the
// registered pointer callback.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Win32;

namespace EloHidExd
{
    public delegate bool EnumHidCallback(IntPtr context, string deviceName, string product, uint inLength, uint outLength);

    public delegate void PointerCallback(IntPtr context, string deviceName, int pointerType, int count, IntPtr pointers);

    public static class EloHid
    {
        private class Controller
        {
            public string Name, Product, Model, DevType, Version;
            public int ControllerType;
            public bool Open;
            public int Mode;
        }

        private static Controller attached;
        private static readonly Dictionary<IntPtr, KeyValuePair<IntPtr, uint>> removeNotifications = new Dictionary<IntPtr, KeyValuePair<IntPtr, uint>>();
        private static readonly Dictionary<IntPtr, KeyValuePair<IntPtr, PointerCallback>> pointerCallbacks = new Dictionary<IntPtr, KeyValuePair<IntPtr, PointerCallback>>();
        private static int nextHandle = 1;
        private static readonly IntPtr deviceHandle = new IntPtr(0x4E10);

        public static void Attach(string name, string product, string model, string devType, string version, int controllerType)
        {
            attached = new Controller { Name = name, Product = product, Model = model, DevType = devType, Version = version, ControllerType = controllerType };
        }

        /// <summary>Unplugs the controller: every window registered for its removal is told.</summary>
        public static void Detach()
        {
            attached = null;
            foreach (KeyValuePair<IntPtr, uint> target in new List<KeyValuePair<IntPtr, uint>>(removeNotifications.Values))
                WindowMessages.Post(target.Key, (int)target.Value, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>The mode last written with EX5960SoftRestart (-1 when the controller is not open).</summary>
        public static int Mode
        {
            get { return attached != null && attached.Open ? attached.Mode : -1; }
        }

        /// <summary>Hands count raw pointer records (pointerType 1 touch, 2 pen) to every registered pointer callback.</summary>
        public static void SendPointers(int pointerType, int count, byte[] records)
        {
            if (attached == null || !attached.Open)
                return;
            GCHandle pin = GCHandle.Alloc(records, GCHandleType.Pinned);
            try
            {
                foreach (KeyValuePair<IntPtr, PointerCallback> callback in new List<KeyValuePair<IntPtr, PointerCallback>>(pointerCallbacks.Values))
                    callback.Value(callback.Key, attached.Name, pointerType, count, pin.AddrOfPinnedObject());
            }
            finally
            {
                pin.Free();
            }
        }

        public static void EnumerateHidDevices(IntPtr context, EnumHidCallback callback)
        {
            if (attached != null)
                callback(context, attached.Name, attached.Product, 64u, 64u);
        }

        public static IntPtr OpenHIDDevice(string deviceName)
        {
            if (attached == null || deviceName == null || String.Compare(deviceName.TrimEnd('\0'), attached.Name, true) != 0)
                return IntPtr.Zero;
            attached.Open = true;
            return deviceHandle;
        }

        public static void CloseHIDDevice(IntPtr device)
        {
            if (attached != null && device == deviceHandle)
                attached.Open = false;
            removeNotifications.Clear();
        }

        public static void GetDevModelName(IntPtr device, StringBuilder name)
        {
            if (attached != null && device == deviceHandle)
                name.Append(attached.Model);
        }

        public static void GetDevTypeName(IntPtr device, StringBuilder name)
        {
            if (attached != null && device == deviceHandle)
                name.Append(attached.DevType);
        }

        public static void GetDevVersionName(IntPtr device, StringBuilder name)
        {
            if (attached != null && device == deviceHandle)
                name.Append(attached.Version);
        }

        public static int CheckControllerType(IntPtr device)
        {
            return attached != null && device == deviceHandle ? attached.ControllerType : 0;
        }

        /// <summary>Controllers of the P80 and H84 firmware families (types 80 and 84) report 16384 points per axis.</summary>
        public static bool IsP80H84SeriesFW(int controllerType)
        {
            return controllerType == 80 || controllerType == 84;
        }

        public static void EX5960SoftRestart(IntPtr device, int mode)
        {
            if (attached != null && device == deviceHandle)
                attached.Mode = mode;
        }

        public static IntPtr RegisterDeviceRemoveMsg(IntPtr device, IntPtr hWnd, uint message)
        {
            IntPtr token = new IntPtr(nextHandle++);
            removeNotifications[token] = new KeyValuePair<IntPtr, uint>(hWnd, message);
            return token;
        }

        public static void UnRegisterHookCmd(IntPtr device, IntPtr token)
        {
            removeNotifications.Remove(token);
        }

        public static IntPtr RegisterEETIPointerWnd(IntPtr context, PointerCallback callback, IntPtr reserved)
        {
            IntPtr token = new IntPtr(nextHandle++);
            pointerCallbacks[token] = new KeyValuePair<IntPtr, PointerCallback>(context, callback);
            return token;
        }

        public static void UnRegisterEETIPointer(IntPtr token)
        {
            pointerCallbacks.Remove(token);
        }
    }
}
