// Stands in for the PenSync pen receiver's driver, which these machines lack. No receiver is
// attached unless one is attached through it; the pen events fed to an attached receiver are
// queued and announced to the registered window with its notify message, where the client reads
// them back one by one.
using System;
using System.Collections.Generic;
using Win32;

namespace PenSync
{
    public static class PenSyncDriver
    {
        public struct PenEvent
        {
            public uint PenID;
            public int Type;
            public int X;
            public int Y;
        }

        public const int PensyncEventReceived = 1;

        private static readonly Queue<PenEvent> events = new Queue<PenEvent>();
        private static IntPtr window = IntPtr.Zero;
        private static int notifyMessage;

        public static bool Attached { get; set; }

        public static bool Register(IntPtr hWnd, int message)
        {
            if (!Attached)
                return false;
            window = hWnd;
            notifyMessage = message;
            return true;
        }

        public static void Unregister()
        {
            window = IntPtr.Zero;
            lock (events)
                events.Clear();
        }

        public static bool GetEvent(out PenEvent penEvent)
        {
            lock (events)
            {
                penEvent = events.Count > 0 ? events.Dequeue() : new PenEvent();
                return penEvent.Type != 0;
            }
        }

        /// <summary>A pen event (its PenSyncEventType value) at (x, y), for the registered window.</summary>
        public static void Feed(uint penID, int type, int x, int y)
        {
            if (window == IntPtr.Zero)
                return;
            lock (events)
                events.Enqueue(new PenEvent { PenID = penID, Type = type, X = x, Y = y });
            WindowMessages.Post(window, notifyMessage, new IntPtr(PensyncEventReceived), IntPtr.Zero);
        }
    }
}
