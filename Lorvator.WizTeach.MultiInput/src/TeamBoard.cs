using System;
using System.Windows.Forms;
using TBMT;

namespace Lorvator.WizTeach.MultiInput
{
    /// <summary>
    /// TeamBoard styluses: while the board is open, every touch its driver reports is raised as
    /// TBMove, with the raw Z that ZCalMin..ZCalMax spans.
    /// </summary>
    public class TeamBoard
    {
        public class TBTouchEventArgs : EventArgs
        {
            public int Id { get; set; }
            public int ContactX { get; set; }
            public int ContactY { get; set; }
            public int RawZ { get; set; }
            public ushort State { get; set; }
        }

        public event EventHandler<TBTouchEventArgs> TBMove;

        private readonly Form form;

        public TeamBoard(Form form)
        {
            this.form = form;
        }

        public bool Enabled { get; private set; }
        public int ZCalMin { get; private set; }
        public int ZCalMax { get; private set; }

        public bool EnableTBMT()
        {
            Enabled = TBMTDriver.Open(OnTouch);
            ZCalMin = TBMTDriver.ZCalMin;
            ZCalMax = TBMTDriver.ZCalMax;
            return Enabled;
        }

        public void DisableTBMT()
        {
            TBMTDriver.Close();
            Enabled = false;
        }

        private void OnTouch(int id, int x, int y, int rawZ, ushort state)
        {
            TBMove?.Invoke(this, new TBTouchEventArgs { Id = id, ContactX = x, ContactY = y, RawZ = rawZ, State = state });
        }
    }

    /// <summary>What MellaVia remembers of one stylus between its TeamBoard events.</summary>
    public class TeamBoardEventData
    {
        public bool ZMouseDown { get; set; }
        public DateTime MouseDownTime { get; set; }
        public uint TBZMouseUpThreshold { get; set; }
        public string PrvFlashMsg { get; set; }
    }
}
