/*
 * Connects a MellaVia multi-input object to the AS3 side. The constructor creates the object and
 * subscribes both input handlers. The public methods pass lifecycle and device queries straight
 * through to it. Each input event is flattened into a semicolon-separated key=value string and
 * sent with SendEventToFlash, and batched events join their records with commas. Dispose(true)
 * disposes the MellaVia instance through AS3_DallaZoMIT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
//{{LORVATOR_ADDED_START}}
using Lorvator.WizTeach.MultiInput;
//{{LORVATOR_ADDED_END}}
using DallaZo;

namespace DallaZo
{
    public partial class MultiInputANE : IDisposable 
    {
        //{{LORVATOR_ADDED_START}}
        public MellaVia mellaVia;
        //{{LORVATOR_ADDED_END}}

        public MultiInputANE()
        {
            //{{LORVATOR_ADDED_START}}
            mellaVia = new MellaVia();
            // Handlers are attached only here, so every later Init, Start and Suspend cycle
            // reports through these same two methods.
            mellaVia.InputEvent += new InputEventHandler(mellaVia_InputEvent);
            mellaVia.InputListEvent += new InputListEventHandler(mellaVia_InputListEvent);
            //{{LORVATOR_ADDED_END}}
        }

        /// <summary>
        /// {{LORVATOR_MODIFIED}} AS3 native dll exit dependancy
        /// </summary>
        private void AS3_DallaZoMIT()
        {
            //{{LORVATOR_ADDED_START}}
            if (mellaVia != null)
            {
                ((IDisposable)mellaVia).Dispose();
            }
            //{{LORVATOR_ADDED_END}}
        }

        //{{LORVATOR_ADDED_START}}
        public void Init()
        {
            mellaVia.Init();
        }

        public void Start()
        {
            mellaVia.Start();
        }

        public void Suspend()
        {
            mellaVia.Suspend();
        }

        public int NumberOfDetectedMouseDevices()
        {
            return mellaVia.NumberOfDetectedMouseDevices();
        }

        public void MonitorChanged(uint monitorID)
        {
            // The uint ID is cast to int, so in an unchecked context a value above int.MaxValue
            // wraps: 4294967295 becomes -1.
            mellaVia.MonitorChanged((int)monitorID);
        }

        public void mellaVia_InputEvent(object sender, InputEventArgs args)
        {
            // Casting to InputEventType makes the concatenation print the enum name rather than
            // its number, for example
            // "inputType=<name>;penNumber=1;x=10;y=20;z=0;xTilt=0;yTilt=0".
            SendEventToFlash(
                            "inputEvent",
                            "inputType=" + (Lorvator.WizTeach.MultiInput.InputEventType)args.EventType +
                            ";penNumber=" + args.PenNumber +
                            ";x=" + args.X +
                            ";y=" + args.Y +
                            ";z=" + args.Z +
                            ";xTilt=" + args.XTilt +
                            ";yTilt=" + args.YTilt
                     );
        }

        public void mellaVia_InputListEvent(object sender, List<InputEventArgs> args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (InputEventArgs arg in args)
            {
                // The comma goes before every record but the first, so three events give "a,b,c"
                // and an empty list sends an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(
                            "inputType=" + (Lorvator.WizTeach.MultiInput.InputEventType)arg.EventType +
                            ";penNumber=" + arg.PenNumber +
                            ";x=" + arg.X +
                            ";y=" + arg.Y +
                            ";z=" + arg.Z +
                            ";xTilt=" + arg.XTilt +
                            ";yTilt=" + arg.YTilt
                         );
            }
            SendEventToFlash(
                            "inputListEvent",
                            sb.ToString()
                        );
        }
        //{{LORVATOR_ADDED_END}}

        #region IDisposable Members

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // MellaVia is released only on the explicit Dispose path, and nothing is done when
            // disposing is false.
            if (disposing)
                AS3_DallaZoMIT();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
