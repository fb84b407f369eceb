using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using EloHidExd;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>
    /// The Elo/EETI controller library as EloEttiTouchPens and MellaVia use it: its records, the
    /// state bits of its points, and its calls.
    /// </summary>
    public static class EloHidExdApi
    {
        public delegate bool ENUM_HID_CALLBACK(IntPtr hHidDevice, string szDeviceName, string szProduct, uint ulInLength, uint ulOutLength);

        public delegate void POINTER_CALLBACK(IntPtr pContext, string pDevName, int PointerType, int NumsOfPointers, IntPtr pPointerInputBuffer);

        public struct HID_DEVICE_INFO
        {
            public string strDeviceName;
            public uint m_ulInLength;
            public uint m_ulOutLength;
        }

        public class MY_HID_DEVICE
        {
            public IntPtr m_hDeviceHandle = IntPtr.Zero;
            public HID_DEVICE_INFO m_HIDDeviceInfo;
            public string m_szModel = string.Empty;
            public string m_szDevType = string.Empty;
            public string m_szDevVersion = string.Empty;
        }

        /// <summary>One point MellaVia follows: whether it is down, where, and its events not yet sent.</summary>
        public class MY_POINT_PACKET
        {
            public char bValid;
            public Point Point;
            public List<InputEventArgs> queuedEvents = new List<InputEventArgs>();
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MT_CONTACT
        {
            public int ContactID;
            public int State;
            public int CX;
            public int CY;
            public int CZ;

            /// <summary>The same contact, in the same state, at the same place.</summary>
            public static bool LocationEqual(MT_CONTACT a, MT_CONTACT b)
            {
                return a.ContactID == b.ContactID && a.State == b.State && a.CX == b.CX && a.CY == b.CY;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MT_REPORT
        {
            public int NumsOfContacts;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public MT_CONTACT[] Contact;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct VENDOR_BUFFER
        {
            public MT_REPORT MTReport;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MTOUCH_POINT
        {
            public uint ContactID;
            public int State;
            public int CX;
            public int CY;
            public int CZ;
            public int Width;
            public int Height;

            public static bool LocationEqual(MTOUCH_POINT a, MTOUCH_POINT b)
            {
                return a.ContactID == b.ContactID && a.State == b.State && a.CX == b.CX && a.CY == b.CY;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PEN_POINT
        {
            public uint PenID;
            public int State;
            public int CX;
            public int CY;
            public int Pressure;
            public int xTilt;
            public int yTilt;

            public static bool LocationEqual(PEN_POINT a, PEN_POINT b)
            {
                return a.PenID == b.PenID && a.State == b.State && a.CX == b.CX && a.CY == b.CY;
            }
        }

        // State bits: a touch's bit 0 is down; a pen's bits are tip, barrel, eraser, in range.
        public static int GET_TOUCH_DOWN_INFO(int state) { return state & 0x01; }
        public static int GET_PEN_TIP_INFO(int state) { return state & 0x01; }
        public static int GET_PEN_BARREL_INFO(int state) { return (state >> 1) & 0x01; }
        public static int GET_PEN_ERASER_INFO(int state) { return (state >> 2) & 0x01; }
        public static int GET_PEN_INRANGE_INFO(int state) { return (state >> 3) & 0x01; }

        public static void EnumerateHidDevices(IntPtr context, ENUM_HID_CALLBACK callback)
        {
            EloHid.EnumerateHidDevices(context, new EnumHidCallback(callback));
        }

        public static IntPtr OpenHIDDevice(HID_DEVICE_INFO info) { return EloHid.OpenHIDDevice(info.strDeviceName); }
        public static void CloseHIDDevice(IntPtr device) { EloHid.CloseHIDDevice(device); }
        public static void GetDevModelName(IntPtr device, StringBuilder name) { EloHid.GetDevModelName(device, name); }
        public static void GetDevTypeName(IntPtr device, StringBuilder name) { EloHid.GetDevTypeName(device, name); }
        public static void GetDevVersionName(IntPtr device, StringBuilder name) { EloHid.GetDevVersionName(device, name); }
        public static int CheckControllerType(IntPtr device, HID_DEVICE_INFO info) { return EloHid.CheckControllerType(device); }
        public static bool IsP80H84SeriesFW(int controllerType) { return EloHid.IsP80H84SeriesFW(controllerType); }
        public static void EX5960SoftRestart(IntPtr device, int mode) { EloHid.EX5960SoftRestart(device, mode); }
        public static IntPtr RegisterDeviceRemoveMsg(IntPtr device, IntPtr hWnd, uint message) { return EloHid.RegisterDeviceRemoveMsg(device, hWnd, message); }
        public static void UnRegisterHookCmd(IntPtr device, IntPtr hook) { EloHid.UnRegisterHookCmd(device, hook); }
        public static void UnRegisterEETIPointer(IntPtr hook) { EloHid.UnRegisterEETIPointer(hook); }

        public static IntPtr RegisterEETIPointerWnd(IntPtr context, POINTER_CALLBACK callback, IntPtr reserved)
        {
            return EloHid.RegisterEETIPointerWnd(context, new PointerCallback(callback), reserved);
        }
    }
}
