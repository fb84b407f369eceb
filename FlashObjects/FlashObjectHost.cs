// Stand-in for the host of configurable Flash objects (.qdo), a Flash renderer these machines
// lack: it makes the Flash form the movie would run in and keeps the configuration data, but runs
// and draws nothing, so it reports no poster image, no data change and has no editor of its own.
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using f_in_box__lib;

namespace FlashObjects
{
    public delegate void FlashObjectHostEvent(object sender, XmlDocument data);

    public class FlashObjectHost
    {
        private Action<Bitmap> imageDrawComplete;
        private EventHandler dataReady;

        public event FlashObjectHostEvent DialogClosing;

        public string Data { get; set; }

        public bool HasUI
        {
            get { return false; }
        }

        public void ImageDrawComplete(Action<Bitmap> handler)
        {
            imageDrawComplete += handler;
        }

        public void DataReady(EventHandler handler)
        {
            dataReady += handler;
        }

        public object CreateFlashObject(Stream movie, Size size)
        {
            f_in_box__form form = new f_in_box__form();
            if (!size.IsEmpty)
                form.ClientSize = size;
            return form;
        }

        public void StartAnimation()
        {
        }

        /// <summary>
        /// Without a movie-side editor the edit ends at once, as cancelled.
        /// </summary>
        public void EditData()
        {
            if (DialogClosing != null)
                DialogClosing(this, null);
        }
    }
}
