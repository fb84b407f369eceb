// Stands in for the Windows Media Player ActiveX (AxWMPLib / WMPLib), a renderer these machines
// lack: a plain control that takes the file, reports its open state and, for a still image, its
// size, stays stopped and plays nothing. Clicks and keys on it are raised as the player's events.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public class WMPControls
    {
        public void play() { }
        public void pause() { }
        public void stop() { }
    }

    public class WMPSettings
    {
        public int playCount = 1;
    }

    public class WMPMedia
    {
        public int imageSourceWidth;
        public int imageSourceHeight;
    }
}

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);
    public delegate void _WMPOCXEvents_MouseUpEventHandler(object sender, _WMPOCXEvents_MouseUpEvent e);
    public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);
    public delegate void _WMPOCXEvents_DoubleClickEventHandler(object sender, _WMPOCXEvents_DoubleClickEvent e);
    public delegate void _WMPOCXEvents_KeyDownEventHandler(object sender, _WMPOCXEvents_KeyDownEvent e);

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_PlayStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public int newState;
        public _WMPOCXEvents_OpenStateChangeEvent(int newState) { this.newState = newState; }
    }

    public class _WMPOCXEvents_ClickEvent
    {
        public short nButton;
        public int fX;
        public int fY;
        public _WMPOCXEvents_ClickEvent(short nButton, int fX, int fY) { this.nButton = nButton; this.fX = fX; this.fY = fY; }
    }

    public class _WMPOCXEvents_MouseUpEvent : _WMPOCXEvents_ClickEvent
    {
        public _WMPOCXEvents_MouseUpEvent(short nButton, int fX, int fY) : base(nButton, fX, fY) { }
    }

    public class _WMPOCXEvents_DoubleClickEvent : _WMPOCXEvents_ClickEvent
    {
        public _WMPOCXEvents_DoubleClickEvent(short nButton, int fX, int fY) : base(nButton, fX, fY) { }
    }

    public class _WMPOCXEvents_KeyDownEvent
    {
        public short nKeyCode;
        public _WMPOCXEvents_KeyDownEvent(short nKeyCode) { this.nKeyCode = nKeyCode; }
    }

    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private string url = "";

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;
        public event _WMPOCXEvents_MouseUpEventHandler MouseUpEvent;
        public event _WMPOCXEvents_ClickEventHandler ClickEvent;
        public event _WMPOCXEvents_DoubleClickEventHandler DoubleClickEvent;
        public event _WMPOCXEvents_KeyDownEventHandler KeyDownEvent;
        public event EventHandler StatusChange;

        public AxHost.State OcxState { get; set; }
        public WMPLib.WMPPlayState playState { get { return WMPLib.WMPPlayState.wmppsStopped; } }
        public WMPLib.WMPControls Ctlcontrols { get; } = new WMPLib.WMPControls();
        public WMPLib.WMPSettings settings { get; } = new WMPLib.WMPSettings();
        public WMPLib.WMPMedia currentMedia { get; private set; } = new WMPLib.WMPMedia();
        public string uiMode { get; set; } = "full";
        public bool stretchToFit { get; set; }
        public bool fullScreen { get; set; }
        public bool enableContextMenu { get; set; }

        /// <summary>
        /// Setting a file that exists opens it (open state 13); a still image reports its size.
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                currentMedia = new WMPLib.WMPMedia();
                if (!File.Exists(url))
                    return;
                try
                {
                    using (Image image = Image.FromFile(url))
                    {
                        currentMedia.imageSourceWidth = image.Width;
                        currentMedia.imageSourceHeight = image.Height;
                    }
                }
                catch (Exception)
                {
                    // Not a still: the size stays unknown, as no frame is decoded.
                }
                if (OpenStateChange != null)
                    OpenStateChange(this, new _WMPOCXEvents_OpenStateChangeEvent(13));
            }
        }

        public void close()
        {
            currentMedia = new WMPLib.WMPMedia();
        }

        public void BeginInit() { }
        public void EndInit() { }

        private static short ButtonNumber(MouseButtons button)
        {
            return (short)(button == MouseButtons.Left ? 1 : button == MouseButtons.Right ? 2 : 0);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ClickEvent != null)
                ClickEvent(this, new _WMPOCXEvents_ClickEvent(ButtonNumber(e.Button), e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (MouseUpEvent != null)
                MouseUpEvent(this, new _WMPOCXEvents_MouseUpEvent(ButtonNumber(e.Button), e.X, e.Y));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, new _WMPOCXEvents_DoubleClickEvent(ButtonNumber(e.Button), e.X, e.Y));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (KeyDownEvent != null)
                KeyDownEvent(this, new _WMPOCXEvents_KeyDownEvent((short)e.KeyValue));
        }
    }
}
