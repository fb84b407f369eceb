// Stands in for f_in_box (not served), the Flash player in a form, a renderer these machines lack:
// a plain form that takes the movie and its settings, stays stopped at frame 0 and plays nothing;
// its bitmap is the blank form.
using System.Drawing;
using System.Windows.Forms;

namespace f_in_box__lib
{
    public class f_in_box__form : Form
    {
        public enum ReadyState
        {
        }

        public delegate void OnFlashCallEventHandler(object sender, string request);
        public delegate void OnFSCommandEventHandler(object sender, string command, string args);
        public delegate void OnProgressEventHandler(object sender, int percentDone);
        public delegate void OnReadyStateChangeEventHandler(object sender, ReadyState state);

        public event OnFlashCallEventHandler OnFlashCall;
        public event OnFSCommandEventHandler OnFSCommand;
        public event OnProgressEventHandler OnProgress;
        public event OnReadyStateChangeEventHandler OnReadyStateChange;

        public f_in_box__form()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
        }

        public string Context { get; set; }
        public string FlashProperty_Movie { get; set; } = "";
        public string FlashProperty_Scale { get; set; }
        public string FlashProperty_WMode { get; set; }
        public bool FlashProperty_Loop { get; set; }
        public bool FlashProperty_Menu { get; set; }

        public bool FlashProperty_Playing
        {
            get { return false; }
            set { }
        }

        public void FlashMethod_LoadMovie(int layer, string url)
        {
            if (layer == 0)
                FlashProperty_Movie = url;
        }

        public void FlashMethod_Play() { }
        public void FlashMethod_Stop() { }
        public void FlashMethod_StopPlay() { }
        public void FlashMethod_Rewind() { }

        public bool FlashMethod_IsPlaying()
        {
            return false;
        }

        /// <summary>
        /// Properties of a movie clip by number (4 the current frame, 5 the total frames); with
        /// nothing played every one reads 0.
        /// </summary>
        public double FlashMethod_TGetPropertyAsNumber(string target, int property)
        {
            return 0;
        }

        public Bitmap GetBitmap()
        {
            Bitmap bitmap = new Bitmap(System.Math.Max(1, ClientSize.Width), System.Math.Max(1, ClientSize.Height));
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(BackColor);
            return bitmap;
        }
    }
}
