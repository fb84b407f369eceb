using System.Collections.Generic;

namespace Lorvator.WizTeach.MultiInput
{
    public enum InputEventType
    {
        MouseDown,
        MouseMove,
        MouseUp,
        DeviceRemoved
    }

    /// <summary>
    /// One input from any device: the pen number MellaVia handed out, the position on
    /// MultiPointForm, Z (pressure or height) and the tilt (contact size for Elo touches).
    /// </summary>
    public class InputEventArgs
    {
        public InputEventType EventType { get; set; }
        public uint PenNumber { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double XTilt { get; set; }
        public double YTilt { get; set; }
    }

    public delegate void InputEventHandler(object sender, InputEventArgs args);

    public delegate void InputListEventHandler(object sender, List<InputEventArgs> args);

    /// <summary>
    /// Button states as the raw mouse input reports them (usButtonFlags): left down, left up, and
    /// no button change (a move).
    /// </summary>
    public static class Constants
    {
        public const ushort MouseDefault = 0x0000;
        public const ushort MouseBtnDown = 0x0001;
        public const ushort MouseBtnUp = 0x0002;
    }
}
