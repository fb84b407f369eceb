using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design.Base
{
    /// <summary>
    /// Renders queued thumbnails one at a time on the owner control's thread and hands each
    /// picture to the callback given with its request. A provider queued again replaces its
    /// pending request.
    /// </summary>
    public class ThumbnailManager : IDisposable
    {
        private class Request
        {
            public IThumbnailProvider Provider;
            public int MaxEdgeLength;
            public EventHandler<EventArgs<Pair<IThumbnailProvider, Image>>> Callback;
        }

        private Control owner;
        private List<Request> queue = new List<Request>();
        private bool disposed;

        public ThumbnailManager(Control owner)
        {
            this.owner = owner;
        }

        public void QueueThumbnailUpdate(IThumbnailProvider provider, int maxEdgeLength, EventHandler<EventArgs<Pair<IThumbnailProvider, Image>>> callback)
        {
            if (disposed)
                return;
            RemoveFromQueue(provider);
            Request request = new Request();
            request.Provider = provider;
            request.MaxEdgeLength = maxEdgeLength;
            request.Callback = callback;
            queue.Add(request);
            if (queue.Count == 1)
            {
                if (owner.IsHandleCreated)
                    owner.BeginInvoke(new MethodInvoker(ProcessQueue));
                else
                    ProcessQueue();
            }
        }

        public void RemoveFromQueue(IThumbnailProvider provider)
        {
            queue.RemoveAll(delegate(Request r) { return r.Provider == provider; });
        }

        private void ProcessQueue()
        {
            while (!disposed && queue.Count > 0)
            {
                Request request = queue[0];
                queue.RemoveAt(0);
                Image image = request.Provider.RenderThumbnail(request.MaxEdgeLength);
                request.Callback(this, new EventArgs<Pair<IThumbnailProvider, Image>>(new Pair<IThumbnailProvider, Image>(request.Provider, image)));
            }
        }

        public void Dispose()
        {
            disposed = true;
            queue.Clear();
        }
    }
}
