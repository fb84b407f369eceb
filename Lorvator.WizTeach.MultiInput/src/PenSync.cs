using System;
using System.Windows.Forms;
using Lorvator.WizTeach.MultiPoint;
using PenSyncDriver = global::PenSync.PenSyncDriver;

namespace Lorvator.WizTeach.MultiInput
{
    public class PenSyncEvent : EventArgs
    {
        public uint PenID { get; set; }
        public PenSyncEventType Type { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    /// <summary>
    /// PenSync pens: the receiver's driver announces pen events to the form with the message given
    /// to Enable; DecodeEvent reads them and raises MouseEvent for each.
    /// </summary>
    public class PenSync
    {
        public event EventHandler<PenSyncEvent> MouseEvent;

        private readonly Form form;
        private uint notifyMessage;

        public PenSync(Form form)
        {
            this.form = form;
        }

        public bool Enabled { get; private set; }

        public bool Enable(uint message)
        {
            notifyMessage = message;
            Enabled = PenSyncDriver.Register(form.Handle, (int)message);
            return Enabled;
        }

        public void Disable()
        {
            PenSyncDriver.Unregister();
            Enabled = false;
        }

        /// <summary>True when the message was the driver's notify message.</summary>
        public bool DecodeEvent(ref Message message)
        {
            if (!Enabled || message.Msg != (int)notifyMessage)
            {
                return false;
            }
            PenSyncDriver.PenEvent penEvent;
            while (PenSyncDriver.GetEvent(out penEvent))
            {
                MouseEvent?.Invoke(this, new PenSyncEvent { PenID = penEvent.PenID, Type = (PenSyncEventType)penEvent.Type, X = penEvent.X, Y = penEvent.Y });
            }
            return true;
        }
    }
}
