/*
 * Provides custom tool strip menu pieces for WinForms. A font-sample item paints a caption naming
 * its font. A system renderer adds a gradient, a centred background image and a focus rectangle,
 * but only for ToolStripMenuItemImage items. That image item paints its image at a 24-pixel indent
 * and can add a coloured size ball. Its height sits in a field that the constructors set before
 * InitMembers applies it, and both DefaultSize and GetPreferredSize read that field, so layout
 * keeps the chosen height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Interact.Windows.SystemLayer;


namespace Interact.Design
{
    public class ToolStripMenuItemFontSample : ToolStripMenuItem
    {
        /// <summary>
        /// Copies the family and style but forces a 14-point size for display, while the caption
        /// keeps the original point size: a 9-point Arial font gives the text "Arial(9)" drawn at
        /// 14 points.
        /// </summary>
        public ToolStripMenuItemFontSample(Font font, Color foreColor) : base() 
        {
            this.Font = new Font(font.FontFamily, 14.0f, font.Style);
            this.ForeColor = foreColor;
            this.Text = this.Font.FontFamily.Name.ToString() + "(" + font.SizeInPoints.ToString() + ")";
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
        {
            // Fixed at 450 pixels wide whatever the constraint, and as tall as the 14-point font's
            // line height.
            return new System.Drawing.Size(450, this.Font.Height);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Color highlightBrush = SystemColors.Highlight;
            Color highlightTextBrush = SystemColors.HighlightText;
            Color backgroundBrush = SystemColors.Window;
            Color textBrush = this.ForeColor;

            // Arial 10 is used to measure the caption and to draw the readable caption for symbol
            // fonts; it is disposed when the paint ends.
            using (Font f = new Font("Arial", 10f))
            {
                // Measure text width
                SizeF size = e.Graphics.MeasureString(this.Text, f);
                int width = (int)size.Width;

                // Compute rectangle for character text.
                Rectangle rc = this.ContentRectangle;
                Rectangle characterRectangle = rc;
                // Width becomes Left plus the measured width, so the right edge lands at twice
                // Left plus width: with content starting at X=2 and 80 measured, the rectangle
                // spans 2 to 84 and rc starts at 84.
                characterRectangle.Width = characterRectangle.Left + width;
                rc.X = characterRectangle.Right;

                bool isSymbol = Fonts.IsSymbolFont(this.Font);

                Color backColor;
                Color foreColor;
                // Selected items use the system highlight colours; other items use the window
                // colour with the item's own fore colour.
                if (this.Selected)
                {
                    backColor = highlightBrush;
                    foreColor = highlightTextBrush;
                }
                else
                {
                    backColor = backgroundBrush;
                    foreColor = textBrush;
                }

                // If the background is too close to the text colour, pick a contrasting background.
                const int THRESHOLD = 25;
                // Counts as too close only when all three channels differ by less than 25: white
                // text (255,255,255) on (240,240,240) differs by 15 in each channel and triggers
                // the swap.
                if ((Math.Abs(backColor.R - foreColor.R) < THRESHOLD) && (Math.Abs(backColor.G - foreColor.G) < THRESHOLD) && (Math.Abs(backColor.B - foreColor.B) < THRESHOLD))
                {
                    // PapayaWhip is tried first. If the background already is PapayaWhip, ~ flips
                    // every ARGB bit of the text colour, and FromArgb(alpha, color) then restores
                    // the text's alpha.
                    if (backColor != Color.PapayaWhip)
                    {
                        backColor = Color.PapayaWhip;
                    }
                    else
                    {
                        backColor = Color.FromArgb(~foreColor.ToArgb());
                        backColor = Color.FromArgb(foreColor.A, backColor);
                    }
                }

                {
                    using (SolidBrush bgBrush = new SolidBrush(backColor))
                    {
                        // Fills the whole content rectangle, not only the text area.
                        e.Graphics.FillRectangle(bgBrush, this.ContentRectangle);
                    }
                }

                // Symbol fonts draw the caption twice: first in Arial over the whole content area,
                // then in the symbol font starting just right of the measured Arial text.
                if (isSymbol)
                {
                    TextRenderer.DrawText(e.Graphics, this.Text, f, this.ContentRectangle, foreColor, TextFormatFlags.VerticalCenter);                    
                    TextRenderer.DrawText(e.Graphics, this.Text, this.Font, rc, foreColor, TextFormatFlags.VerticalCenter);                    
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ContentRectangle, foreColor, TextFormatFlags.VerticalCenter);                    
                }

            }

        }
    }

    class ImageItemRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// The base draws the image first; for image items e.Image is then drawn again, unscaled,
        /// at the image rectangle's top-left corner.
        /// </summary>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            base.OnRenderItemImage(e);

            ToolStripMenuItemImage image = e.Item as ToolStripMenuItemImage;

            if (image != null)
            {
                e.Graphics.DrawImage(e.Image, e.ImageRectangle.X, e.ImageRectangle.Y);
            }

        }


        /// <summary>
        /// Starts from the system background, then for image items adds, in order, a gradient when
        /// on a drop-down or in overflow, a centred background image, and a focus rectangle while
        /// selected; each later step paints over the earlier ones.
        /// </summary>
        protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderItemBackground(e);

            ToolStripMenuItemImage image = e.Item as ToolStripMenuItemImage;

            if (image != null)
            {
                if (image.Placement == ToolStripItemPlacement.Overflow || image.IsOnDropDown)
                {
                    // A horizontal gradient (angle 0) from Salmon to DarkRed across the content
                    // rectangle.
                    using (LinearGradientBrush b = new LinearGradientBrush(image.ContentRectangle, Color.Salmon, Color.DarkRed, 0.0f, false))
                    {
                        e.Graphics.FillRectangle(b, image.ContentRectangle);
                    }
                }

                if (image.BackgroundImageLayout == ImageLayout.Center)
                {
                    Rectangle rectangle = image.ContentRectangle;
                    Image img = image.BackgroundImage;

                    // The offsets come from sizes only and are not added to the rectangle's X or
                    // Y: a 100x30 area with a 16x16 image gives left 42 and top 7, and a larger
                    // image gives negative offsets.
                    int left = (rectangle.Width - img.Width) / 2;
                    int top = (rectangle.Height - img.Height) / 2;

                    // Unselected items show the background image greyed by DrawImageDisabled
                    // against the item's BackColor.
                    if (image.Selected)
                    {
                        e.Graphics.DrawImage(img, left, top);
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(e.Graphics, img, left, top, image.BackColor);
                    }
                }

                // We "Force" the focus rectangle drawing from the base class
                if (image.Selected)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, image.ContentRectangle);
                    
                } 
            }  
        }

    }
    /// <summary>
    ///     This component can render itself with an image, a text label,
    ///     and a symbol.
    ///     
    ///     When the SizeBall is shown, the symbol is not shown.  And vice versa.
    /// </summary>
    public class ToolStripMenuItemImage : ToolStripMenuItem
    {
        /// <summary>
        /// OnPaint draws this image and reads its Width and Height on every paint, so it must be
        /// set.
        /// </summary>
        private Image image;
        public Image CustomImage
        {
            get { return image; }
        }
        /// <summary>
        /// The custom SizeBallDiameter (also corresponding the the line width).
        /// Positive value is drawn.  Negative value is not drawn.
        /// </summary>
        private int sizeBallDiameter = -1;
        public int SizeBallDiameter
        {
            get { return sizeBallDiameter; }
            set { sizeBallDiameter = value; }
        }

        private Color sizeBallColor = Color.Black;
        public Color SizeBallColor
        {
            get { return sizeBallColor; }
            set { sizeBallColor = value; }
        }

        private Color imageBackgroundColor = Color.White;
        public Color ImageBackgroundColor
        {
            get { return imageBackgroundColor; }
            set { imageBackgroundColor = value; }
        }

        /// <summary>
        /// Only the (Image, int) constructor changes it, and it does so before calling InitMembers
        /// so the new height is applied.
        /// </summary>
        private int preferredHeight = 30; //default height value

        /// <summary>
        /// This ctor is used when there is no need for SizeBallDiameter
        /// </summary>
        /// <param name="anImage">The image to be displayed</param>
        public ToolStripMenuItemImage(Image anImage)
        {
            // Set to Black as default
            this.InitMembers(anImage, -1, Color.Black);
        }

        public ToolStripMenuItemImage(Image anImage, int height)
        {
            preferredHeight = height;
            this.InitMembers(anImage, -1, Color.Black);
        }

        /// <summary>
        /// This ctor is used when you need a SizeBall with the image
        /// </summary>
        /// <param name="anImage"></param>
        /// <param name="SizeBallDiameter"></param>
        /// <param name="SizeBallColor"></param>
        public ToolStripMenuItemImage(Image anImage, int SizeBallDiameter, Color SizeBallColor)
        {
            this.InitMembers(anImage, SizeBallDiameter, SizeBallColor);
        }

        /// <summary>
        /// Applies preferredHeight three ways in turn: through Height, through Size with the
        /// current width kept, and through SetBounds with a copy of Bounds whose height is
        /// replaced.
        /// </summary>
        private void InitMembers(Image anImage, int sizeBallDiameter, Color sizeBallColor)
        {
            this.image = anImage;
            this.sizeBallDiameter = sizeBallDiameter;
            this.sizeBallColor = sizeBallColor;

            this.ShowShortcutKeys = false;
            this.Height = preferredHeight;
            this.Size = new Size(this.Width, preferredHeight);
            Rectangle r = this.Bounds;
            r.Height = preferredHeight;
            this.SetBounds(r);
        }

        protected override Size DefaultSize
        {
            get
            {
                // Default width is 153; the height follows preferredHeight, which the field
                // initialiser sets to 30 before any constructor body runs.
                return new Size(153, preferredHeight);
            }
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            // Ignores the constraint and keeps the current width with the stored height.
            return new Size(this.Width, preferredHeight);
        }

        /// <summary>
        ///     DrawImage the image in a specific location (24, x) so that it will
        ///     be aligned exactly the same with the size ball.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Selected items get light blue over the content rectangle. Otherwise the item splits
            // at x=24: the left 24-pixel strip takes BackColor and everything from x=24 rightward
            // takes imageBackgroundColor.
            if (this.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.LightBlue),
                    this.ContentRectangle);
            }
            else
            {
                Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
                r.X = 24;

                e.Graphics.FillRectangle(
                    new SolidBrush(imageBackgroundColor), r);

                r.X = 0;
                r.Width = 24;
                e.Graphics.FillRectangle(
                    new SolidBrush(this.BackColor), r);
            }
            
            if (this.Enabled)
            {
                // The image's left edge sits at 24, centred vertically: a height of 30 with a
                // 16-pixel image gives y=7.
                e.Graphics.DrawImage(image, 24,
                (this.Height - image.Height) / 2);
            }
            else
            {
                ControlPaint.DrawImageDisabled(e.Graphics, image,
                    24,
                    (this.Height - image.Height) / 2,
                    this.BackColor);
            }


            if (sizeBallDiameter > 0)
            {
                // The drawn ball is capped at 25 pixels, but the stored diameter is not changed,
                // and larger values are written as text inside the ball below.
                int diameter = sizeBallDiameter;

                if (diameter > 25)
                    diameter = 25;

                Rectangle ellipseRect = this.ContentRectangle;
                // Places the ball right of the image, centred in a 25-pixel slot: image width 16
                // and diameter 10 give X = 24 + 7 + 16 = 47.
                ellipseRect.X = 24 + (25 - diameter) / 2 + image.Width;
                ellipseRect.Y += (this.ContentRectangle.Height - diameter) / 2;
                ellipseRect.Height = diameter;
                ellipseRect.Width = diameter;

                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;

                // Draw a border 
                Color sbc = Color.FromArgb(255, sizeBallColor.R, sizeBallColor.G, sizeBallColor.B);
                // Alpha is forced to 255 before the comparison, so a white ball of any alpha gets
                // a 2-pixel black outline drawn before the fill.
                if (sbc.ToArgb() == Color.White.ToArgb())
                {
                    Pen borderPen = new Pen(Color.Black, 2);
                    e.Graphics.DrawEllipse(borderPen, ellipseRect);
                    borderPen.Dispose();
                }
                // Draw ellipse 
                Brush brush = new SolidBrush(sizeBallColor);
                e.Graphics.FillEllipse(brush, ellipseRect);
                brush.Dispose();

                // Write the size value 
                if (sizeBallDiameter > 25)
                {
                    // Only diameters over 25, the ones drawn capped, get their number written: 40
                    // is drawn as a 25-pixel ball labelled "40".
                    Font formatFont = new Font("Arial", 10);
                    try
                    {
                        string formatString = sizeBallDiameter.ToString();
                        SizeF formatRect = e.Graphics.MeasureString(formatString, formatFont);
                        // Centres the measured text in the ball, rounding each offset and size by
                        // adding 0.5 before the int cast.
                        Rectangle formatrectFormatCenter = new Rectangle(
                        ellipseRect.Left + (int)((ellipseRect.Width - formatRect.Width) / 2.0 + 0.5),
                        ellipseRect.Top + (int)((ellipseRect.Height - formatRect.Height) / 2.0 + 0.5),
                        (int)(formatRect.Width + 0.5),
                        (int)(formatRect.Height + 0.5));

                        
                        // The text colour is the bitwise inverse of the ball's ARGB with alpha
                        // forced to 255, so a black ball gives white digits.
                        Color fntColor = Color.FromArgb(255, Color.FromArgb(~this.sizeBallColor.ToArgb()));
                        Brush formatBrush = new SolidBrush(fntColor);
                        
                        // The nested finally blocks dispose the brush and the font even when
                        // drawing throws.
                        try
                        {
                            e.Graphics.DrawString(formatString, formatFont, formatBrush,
                                formatrectFormatCenter.Location);
                        }
                        finally
                        {
                            if (formatBrush != null)
                                formatBrush.Dispose();
                        }
                    }
                    finally
                    {
                        if (formatFont != null)
                            formatFont.Dispose();
                    }
                }
            }

            // Selected items finish with a one-pixel black outline over the content rectangle,
            // drawn after the image and the ball.
            if (this.Selected)
                e.Graphics.DrawRectangle(new Pen(Color.Black), this.ContentRectangle);
        }
    }
}
