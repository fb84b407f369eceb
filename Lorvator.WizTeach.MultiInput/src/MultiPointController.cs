using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Win32;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>
    /// MultiPoint mice: every mouse attached reports through raw input to the form on its own, and
    /// keeps its own position on the form from its relative moves.
    /// </summary>
    public class MultiPointController : IMessageFilter
    {
        public class Mouse
        {
            public IntPtr deviceHandle;
            public ushort state;
            public int x;
            public int y;
            public int z;
        }

        public class MouseEventArgs : EventArgs
        {
            public MouseEventArgs(Mouse mouse)
            {
                Mouse = mouse;
            }

            public Mouse Mouse { get; private set; }
        }

        public event EventHandler<MouseEventArgs> mouseMoved;
        public event EventHandler<MouseEventArgs> deviceRemoved;

        private readonly Form form;
        private readonly Dictionary<IntPtr, Mouse> mice = new Dictionary<IntPtr, Mouse>();

        public MultiPointController(Form form)
        {
            this.form = form;
            RawInput.RegisterRawInputDevices(form.Handle);
        }

        /// <summary>The mice attached now, each starting in the middle of the form.</summary>
        public List<Mouse> EnumerateDevices()
        {
            mice.Clear();
            foreach (IntPtr device in RawInput.GetRawInputDeviceList())
            {
                mice.Add(device, new Mouse { deviceHandle = device, x = form.Width / 2, y = form.Height / 2 });
            }
            return new List<Mouse>(mice.Values);
        }

        public int NumberOfDetectedDevices()
        {
            return mice.Count;
        }

        public void addmsgfilter()
        {
            Application.AddMessageFilter(this);
        }

        public void removemsgfilter()
        {
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// While multipoint runs, raw input met in the application's message loop is handled here
        /// and goes no further.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != RawInput.WM_INPUT)
            {
                return false;
            }
            ProcessMessage(m);
            return true;
        }

        public void ProcessMessage(Message message)
        {
            Mouse mouse;
            if (message.Msg == RawInput.WM_INPUT)
            {
                RawInput.RAWMOUSE raw;
                if (!RawInput.GetRawInputData(message.LParam, out raw))
                {
                    return;
                }
                if (!mice.TryGetValue(raw.hDevice, out mouse))
                {
                    mouse = new Mouse { deviceHandle = raw.hDevice, x = form.Width / 2, y = form.Height / 2 };
                    mice.Add(raw.hDevice, mouse);
                }
                mouse.x = Math.Max(0, Math.Min(form.Width - 1, mouse.x + raw.lLastX));
                mouse.y = Math.Max(0, Math.Min(form.Height - 1, mouse.y + raw.lLastY));
                mouse.state = raw.usButtonFlags;
                mouseMoved?.Invoke(this, new MouseEventArgs(mouse));
            }
            else if (message.Msg == RawInput.WM_INPUT_DEVICE_CHANGE && message.WParam.ToInt32() == RawInput.GIDC_REMOVAL
                && mice.TryGetValue(message.LParam, out mouse))
            {
                mice.Remove(message.LParam);
                deviceRemoved?.Invoke(this, new MouseEventArgs(mouse));
            }
        }
    }
}
