/*
 * Arranges a list of picture boxes in a scrolling panel. They go in one column when the parent is
 * taller than it is wide, and in one row otherwise, with an 8-pixel gap before each item.
 * Positions are recomputed on every layout, scroll and mouse-wheel event, offset by the current
 * scroll position, and the scrollable extent is reset to fit the whole strip. Nothing is placed
 * while the panel has no parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Interact.Design;
using Interact.Windows.SystemLayer;

namespace Interact.Design.Styles
{
    public class PanelWithLayout: PanelEx
    {
        /// <summary>
        /// Holds the list passed to the constructor, not a copy of it.
        /// </summary>
        List<PictureBox> controls;

        private const int widthClearence = 8;
        private const int heightClearence = 8;

        public PanelWithLayout(List<PictureBox> controls)
        {
            this.controls = controls;
            // One scroll-arrow step moves by one preview height plus one gap.
            this.VerticalScroll.SmallChange = Utility.PREVIEW_HEIGHT + Convert.ToInt32(heightClearence);
        }

        public int WidthClearence
        {
            get { return widthClearence; }
        }

        public int HeightClearence
        {
            get { return heightClearence; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            PositionControls();
            base.OnLayout(levent);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // Base handling runs first so that the repositioning reads the updated scroll
            // position.
            base.OnScroll(se);
            PositionControls();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            PositionControls();
        }

        private void PositionControls()
        {
            this.SuspendLayout();

            if (Parent != null)
            {
                if (Parent.Height > Parent.Width)
                {
                    // Example: with scroll offset 50 and two boxes 100 high, the tops are -42 and
                    // 66 and currentHeight ends at 166; adding the 50 back gives 216, the full
                    // column height whatever the scroll.
                    Point shift = ScrollPosition;
                    int currentHeight = -shift.Y;

                    foreach (Control control in controls)
                    {
                        // Positions are assigned only when they differ, so boxes already in place
                        // are not moved again.
                        if (control.Left != widthClearence) control.Left = widthClearence;

                        if (control.Top != currentHeight + heightClearence) control.Top = currentHeight + heightClearence;

                        currentHeight += control.Height + heightClearence;
                    }

                    AutoScrollMinSize = new Size(AutoScrollMinSize.Width, currentHeight + this.ScrollPosition.Y);
                }
                else
                {
                    Point shift = ScrollPosition;
                    int currentWidth = -shift.X;

                    foreach (Control control in controls)
                    {
                        if (control.Top != heightClearence) control.Top = heightClearence;

                        if (control.Left != currentWidth + widthClearence) control.Left = currentWidth + widthClearence;

                        currentWidth += control.Width + widthClearence;
                    }

                    AutoScrollMinSize = new Size(currentWidth + this.ScrollPosition.X, AutoScrollMinSize.Height);
                }

            }
            this.ResumeLayout();
        }
    }
}
