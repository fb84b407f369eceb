/*
 * Panel that follows the slide collection of an assigned SlideSet. Assigning SlideSet moves the
 * Changing and Changed subscriptions from the old set's Slides to the new one's, using handler
 * delegates built once in the constructor. The public SlidesChanged event is raised through
 * OnSlidesChanged, which subclasses may override.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// Summary description for SlidePanel.
    /// </summary>
    public class SlidePanel : Panel
    {
        private System.ComponentModel.Container components = null;
        public event EventHandler SlidesChanged;

        private EventHandler elementClickedDelegate;
        private CollectionChangeEventHandler slidesChangingDelegate;
        private CollectionChangeEventHandler slidesChangedDelegate;

        private SlideSet slideSet;

        protected virtual void OnSlidesChanged()
        {
            // With no subscribers the event field is null, so the event is invoked only when a
            // handler is attached.
            if (SlidesChanged != null)
            {
                SlidesChanged(this, EventArgs.Empty);
            }
        }

        public SlideSet SlideSet
        {
            get { return slideSet; }

            set
            {
                // Unregister from collection change notifications
                if (slideSet != null)
                {
                    // Detaching from the old set first stops its collection changes from reaching
                    // this panel after it is replaced. Reassigning the same set removes and then
                    // re-adds the handlers, which leaves exactly one subscription.
                    slideSet.Slides.Changing -= slidesChangingDelegate;
                    slideSet.Slides.Changed -= slidesChangedDelegate;
                }

                // Null is accepted and leaves the panel with no collection subscription.
                slideSet = value;

                // Register for collection change notifications
                if (slideSet != null)
                {
                    slideSet.Slides.Changing += slidesChangingDelegate;
                    slideSet.Slides.Changed += slidesChangedDelegate;
                }
            }
        }

        #region Constructors

        public SlidePanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Hook up delegates
            elementClickedDelegate = new EventHandler(elementClickedHandler);
            // These delegates must exist before SlideSet is assigned, because the setter adds and
            // removes exactly these instances. Creating them in the constructor ensures that.
            slidesChangingDelegate = new CollectionChangeEventHandler(SlidesChangingHandler);
            slidesChangedDelegate = new CollectionChangeEventHandler(SlidesChangedHandler);
        }

        #endregion

        #region Event Handlers

        public void elementClickedHandler(object sender, EventArgs e)
        {
        }

        public void SlidesChangingHandler(object sender, CollectionChangeEventArgs e)
        {
        }

        public void SlidesChangedHandler(object sender, CollectionChangeEventArgs e)
        {
        }

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
}

            base.Dispose(disposing);
        }

#endregion

      
        #region Private Methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

#endregion
    } // end public class SlidePanel : Panel
} // end namespace Interact.Design
