using System;
using System.Windows.Forms;
using Win32;

namespace Lorvator.WizTeach.MultiInput
{
    public enum OntecEPenEventType
    {
        OntecEventPenPress,
        OntecEventMouseDown,
        OntecEventMouseUp
    }

    public class OntecEPenEvent : EventArgs
    {
        public OntecEPenEventType EventType { get; set; }
        public uint OntecEPenID { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>
    /// Ontec ePens write as the mouse: their mouse messages carry the pen signature and the pen's
    /// id in the message extra information. Those are raised as EPenEvent; other messages are left.
    /// </summary>
    public class OntecEPen
    {
        public event EventHandler<OntecEPenEvent> EPenEvent;

        private const long PenSignatureMask = 0xFFFFFF00;
        private const long PenSignature = 0xFF515700;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        public void ProcessMessage(Message message)
        {
            long extraInfo = WindowMessages.GetMessageExtraInfo().ToInt64() & 0xFFFFFFFF;
            if ((extraInfo & PenSignatureMask) != PenSignature)
            {
                return;
            }
            OntecEPenEventType type;
            switch (message.Msg)
            {
                case WM_LBUTTONDOWN:
                    type = OntecEPenEventType.OntecEventMouseDown;
                    break;
                case WM_LBUTTONUP:
                    type = OntecEPenEventType.OntecEventMouseUp;
                    break;
                case WM_MOUSEMOVE:
                    type = OntecEPenEventType.OntecEventPenPress;
                    break;
                default:
                    return;
            }
            int lParam = message.LParam.ToInt32();
            EPenEvent?.Invoke(this, new OntecEPenEvent { EventType = type, OntecEPenID = (uint)(extraInfo & 0x7F), X = (short)(lParam & 0xFFFF), Y = (short)(lParam >> 16) });
        }
    }
}
