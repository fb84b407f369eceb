// Stands in for the QuickTime ActiveX (AxQTOControlLib / QTOControlLib / QTOLibrary), a renderer
// these machines lack: a plain control that takes the file as a movie that reports, for a still
// image, its size, stays at rate 0 and plays nothing. Clicks on it are raised as the control's
// mouse events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QTOControlLib
{
    public enum QTSizingModeEnum
    {
        qtControlFitsMovie,
        qtMovieFitsControl
    }
}

namespace QTOLibrary
{
    public enum QTEventClassesEnum
    {
        qtEventClassStateChange
    }

    public enum QTEventIDsEnum
    {
        qtEventMovieDidEnd = 1835363940
    }

    public class QTEventListeners
    {
        private readonly List<QTEventIDsEnum> listeners = new List<QTEventIDsEnum>();

        public int Count { get { return listeners.Count; } }

        public void Add(QTEventClassesEnum eventClass, QTEventIDsEnum eventID, object phase, object refCon)
        {
            listeners.Add(eventID);
        }

        public void RemoveAll()
        {
            listeners.Clear();
        }
    }

    public interface IQTMovie
    {
        float Rate { get; }
        bool Loop { get; set; }
        int Width { get; }
        int Height { get; }
        int PosterTime { get; }
        QTEventListeners EventListeners { get; }
        void Play(double rate);
        void Pause();
        void Stop();
        void CopyFrame(int time);
        void Disconnect();
    }

    public class QTMovie : IQTMovie
    {
        public QTMovie(Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public float Rate { get { return 0f; } }
        public bool Loop { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int PosterTime { get { return 0; } }
        public QTEventListeners EventListeners { get; } = new QTEventListeners();
        public void Play(double rate) { }
        public void Pause() { }
        public void Stop() { }
        public void CopyFrame(int time) { }
        public void Disconnect() { }
    }

    public interface QTUtils
    {
        int QTErrorFromErrorCode(int errorCode);
    }

    public class QTUtilsClass : QTUtils
    {
        public int QTErrorFromErrorCode(int errorCode)
        {
            return errorCode;
        }
    }
}

namespace AxQTOControlLib
{
    public delegate void _IQTControlEvents_MouseDownEventHandler(object sender, _IQTControlEvents_MouseDownEvent e);
    public delegate void _IQTControlEvents_MouseUpEventHandler(object sender, _IQTControlEvents_MouseUpEvent e);
    public delegate void _IQTControlEvents_StatusUpdateEventHandler(object sender, _IQTControlEvents_StatusUpdateEvent e);
    public delegate void _IQTControlEvents_QTEventEventHandler(object sender, _IQTControlEvents_QTEventEvent e);

    public class _IQTControlEvents_MouseDownEvent
    {
        public short button;
        public float x;
        public float y;
        public _IQTControlEvents_MouseDownEvent(short button, float x, float y) { this.button = button; this.x = x; this.y = y; }
    }

    public class _IQTControlEvents_MouseUpEvent : _IQTControlEvents_MouseDownEvent
    {
        public _IQTControlEvents_MouseUpEvent(short button, float x, float y) : base(button, x, y) { }
    }

    public class _IQTControlEvents_StatusUpdateEvent
    {
        public int statusCodeType;
        public int statusCode;
    }

    public class _IQTControlEvents_QTEventEvent
    {
        public int eventID;
    }

    public class AxQTControl : Control, ISupportInitialize
    {
        private string url = "";

        public event _IQTControlEvents_MouseDownEventHandler MouseDownEvent;
        public event _IQTControlEvents_MouseUpEventHandler MouseUpEvent;
        public event _IQTControlEvents_StatusUpdateEventHandler StatusUpdate;
        public event _IQTControlEvents_QTEventEventHandler QTEvent;

        public AxHost.State OcxState { get; set; }
        public bool FullScreen { get; set; }
        public bool MovieControllerVisible { get; set; }
        public int ErrorHandling { get; set; }
        public QTOControlLib.QTSizingModeEnum Sizing { get; set; }
        public QTOLibrary.QTMovie Movie { get; private set; }

        /// <summary>
        /// A file that exists becomes the movie; a still image gives its size. An empty or
        /// missing file leaves no movie.
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                Movie = null;
                if (!File.Exists(url))
                    return;
                Size size = Size.Empty;
                try
                {
                    using (Image image = Image.FromFile(url))
                        size = image.Size;
                }
                catch (Exception)
                {
                    // Not a still: the size stays unknown, as no frame is decoded.
                }
                Movie = new QTOLibrary.QTMovie(size);
            }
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
            if (MouseDownEvent != null)
                MouseDownEvent(this, new _IQTControlEvents_MouseDownEvent(ButtonNumber(e.Button), e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (MouseUpEvent != null)
                MouseUpEvent(this, new _IQTControlEvents_MouseUpEvent(ButtonNumber(e.Button), e.X, e.Y));
        }
    }
}
