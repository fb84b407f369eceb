using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DallaZo;
using EloHidExd;
using Lorvator.WizTeach.MultiInput;
using Lorvator.WizTeach.MultiPoint;
using PenSync;
using TBMT;
using Xunit;

namespace Tests.WizTeachMultiInput
{
    public class MultiInputTests
    {
        // Suspend disables the devices a second later: wait for it, so that no device polls a disposed form.
        const int SuspendDelay = 1200;

        static void Pump(Func<bool> done, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
                Application.DoEvents();
        }

        [Fact]
        public void TwoPensReachTheHostAsInputEventsAndALiftedPenEndsItsStroke()
        {
            var events = new List<string>();
            PenSyncDriver.Attached = true;
            using (var ane = new MultiInputANE())
            {
                ane.EventToFlash = (name, data) => events.Add(name + ":" + data);
                ane.Init();
                ane.Start();

                PenSyncDriver.Feed(7, (int)PenSyncEventType.PensyncEventPenLDown, 10, 20);
                PenSyncDriver.Feed(9, (int)PenSyncEventType.PensyncEventPenLDown, 300, 40);
                PenSyncDriver.Feed(7, (int)PenSyncEventType.PensyncEventPenMove, 12, 22);
                PenSyncDriver.Feed(7, (int)PenSyncEventType.PensyncEventPenLUp, 12, 22);
                Pump(() => events.Count == 4);
                ane.Suspend();
                Pump(() => false, SuspendDelay);
            }
            PenSyncDriver.Attached = false;

            Assert.Equal(new[]
            {
                "inputEvent:inputType=MouseDown;penNumber=0;x=10;y=20;z=0;xTilt=0;yTilt=0",
                "inputEvent:inputType=MouseDown;penNumber=1;x=300;y=40;z=0;xTilt=0;yTilt=0",
                "inputEvent:inputType=MouseMove;penNumber=0;x=12;y=22;z=0;xTilt=0;yTilt=0",
                "inputEvent:inputType=MouseUp;penNumber=0;x=12;y=22;z=0;xTilt=0;yTilt=0",
            }, events);
        }

        // The stylus table outlives an instance, and each instance numbers its own pens from 0.
        [Fact]
        public void ASecondMellaViaGivesAStylusTheFirstOneSawAPenNumber()
        {
            var pens = new List<uint>();
            TBMTDriver.Attach(0, 100);
            for (int i = 1; i <= 2; i++)
                using (var mellaVia = new MellaVia())
                {
                    mellaVia.InputEvent += (sender, args) => pens.Add(args.PenNumber);
                    mellaVia.Init();
                    mellaVia.Start();
                    TBMTDriver.Touch(0, 20000 * i, 20000, 10, 0);
                    mellaVia.Suspend();
                    Pump(() => false, SuspendDelay);
                }

            Assert.Equal(new uint[] { 0, 0 }, pens);
        }

        [Fact]
        public void MonitorChangeMovesTheMultiPointFormToThatScreen()
        {
            using (var mellaVia = new MellaVia())
            {
                mellaVia.Init();
                var form = (Form)typeof(MellaVia).GetField("multiPointForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mellaVia);
                form.Bounds = new Rectangle(5, 5, 50, 50);

                mellaVia.MonitorChanged(0);

                Assert.Equal(Screen.AllScreens[0].Bounds, form.Bounds);
            }
        }

        // A monitor change while suspended leaves the mouse handlers to the next Start, so a move is raised once.
        [Fact]
        public void AMonitorChangeWhileSuspendedRaisesEachMouseMoveOnceAfterStart()
        {
            int moves = 0;
            IntPtr mouse = Win32.RawInput.AttachMouse();
            using (var mellaVia = new MellaVia())
            {
                mellaVia.InputEvent += (sender, args) => moves++;
                mellaVia.Init();
                mellaVia.Start();
                mellaVia.Suspend();
                Pump(() => false, SuspendDelay);
                mellaVia.MonitorChanged(0);
                mellaVia.Start();

                Win32.RawInput.MoveMouse(mouse, 1, 1, 0);
                Pump(() => moves > 1, 1000);
                mellaVia.Suspend();
                Pump(() => false, SuspendDelay);
            }
            Win32.RawInput.DetachMouse(mouse);

            Assert.Equal(1, moves);
        }

        // Pen numbers come from one counter for all devices: an Elo pen after ten others is pen 10.
        [Fact]
        public void EloPenAfterTenOtherPensGetsItsOwnPoint()
        {
            var lists = new List<List<InputEventArgs>>();
            int penEvents = 0;
            PenSyncDriver.Attached = true;
            EloHid.Attach("HID#ELO_PEN", "Elo pen", "E276827", "10", "1.0", 73);
            using (var mellaVia = new MellaVia())
            {
                mellaVia.InputListEvent += (sender, args) => lists.Add(args);
                mellaVia.InputEvent += (sender, args) => penEvents++;
                mellaVia.Init();
                mellaVia.Start();
                Pump(() => EloHid.Mode == 0);
                for (uint pen = 0; pen < 10; pen++)
                    PenSyncDriver.Feed(pen, (int)PenSyncEventType.PensyncEventPenLDown, 1, 1);
                Pump(() => penEvents == 10);

                var point = new EloHidExdApi.PEN_POINT { PenID = 1, State = 1, CX = 100, CY = 200, Pressure = 50 };
                var record = new byte[Marshal.SizeOf(point)];
                var pin = GCHandle.Alloc(record, GCHandleType.Pinned);
                Marshal.StructureToPtr(point, pin.AddrOfPinnedObject(), false);
                pin.Free();
                EloHid.SendPointers(2, 1, record);
                Pump(() => lists.Count > 0);
                mellaVia.Suspend();
                Pump(() => false, SuspendDelay);
            }
            EloHid.Detach();
            PenSyncDriver.Attached = false;

            var down = Assert.Single(Assert.Single(lists));
            Assert.Equal(InputEventType.MouseDown, down.EventType);
            Assert.Equal(10u, down.PenNumber);
            Assert.Equal(new[] { 100.0, 200.0, 50.0 }, new[] { down.X, down.Y, down.Z });
        }
    }
}
