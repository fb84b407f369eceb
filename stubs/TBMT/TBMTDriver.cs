// Stands in for the TeamBoard multi-touch driver, which these machines lack. No board is attached
// unless one is attached through it (with its Z calibration); the touches fed to an attached board
// go to the client that opened it.
using System;

namespace TBMT
{
    public delegate void TouchCallback(int id, int x, int y, int rawZ, ushort state);

    public static class TBMTDriver
    {
        private static TouchCallback client;

        public static bool Attached { get; private set; }
        public static int ZCalMin { get; private set; }
        public static int ZCalMax { get; private set; }

        public static void Attach(int zCalMin, int zCalMax)
        {
            ZCalMin = zCalMin;
            ZCalMax = zCalMax;
            Attached = true;
        }

        public static bool Open(TouchCallback onTouch)
        {
            if (!Attached)
                return false;
            client = onTouch;
            return true;
        }

        public static void Close()
        {
            client = null;
        }

        public static void Touch(int id, int x, int y, int rawZ, ushort state)
        {
            client?.Invoke(id, x, y, rawZ, state);
        }
    }
}
