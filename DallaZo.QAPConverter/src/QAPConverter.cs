/*
 * Measures RTF content line by line, using a hidden, borderless RichTextBox to produce a list of
 * TextLineInfo entries. GetLineInformation builds the box sized to the given area and walks its
 * characters to find where each displayed line begins. It derives each line's pixel height from
 * the Y positions of consecutive line starts. The font size comes from the largest \fs value in
 * the line's RTF, and the last line's bottom comes from the content rectangle reported by the
 * box's resize event. GDI text metrics for the first character supply the internal and external
 * leading stored on the first entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;

namespace DallaZo
{
    public class QAPConverter
    {
         #region Native methods


        /// <summary>
        /// Selects a GDI object into a device context and returns the previously selected object,
        /// so that object can be restored later.
        /// </summary>
        [DllImport("Gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("Gdi32.dll", SetLastError = true)]
        public static extern bool DeleteObject(IntPtr hObject);
        
        /// <summary>
        /// Managed mirror of the GDI TEXTMETRIC structure, filled by GetTextMetrics; the field
        /// order must match the native layout.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
        }

        /// <summary>
        /// Binds to the wide-character GetTextMetrics export, whose character fields are 16-bit and
        /// match the char fields of TEXTMETRIC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Unicode)]
        public static extern bool GetTextMetrics(IntPtr hdc, out TEXTMETRIC lptm);
        #endregion

        static double lineHeightPercentage;
        public static double LineHeightPercentage
        {
            get { return lineHeightPercentage; }
            set { lineHeightPercentage = value; }
        }

        static int internalLeading;
        public static int InternalLeading
        {
            get { return internalLeading; }
            set { internalLeading = value; }
        }

        static int externalLeading;
        public static int ExternalLeading
        {
            get { return externalLeading; }
            set { externalLeading = value; }
        }

        public static int TotalLeading
        {
            get { return internalLeading + externalLeading; }
        }

        static double maxFontSize;
        public static double MaxFontSize
        {
            get { return maxFontSize; }
            set { maxFontSize = value; }
        }

        static int lineHeight;
        public static int LineHeight
        {
            get { return lineHeight; }
            set { lineHeight = value; }
        }

        /// <summary>
        /// Only the leading values are written back to the caller; the list returned carries the
        /// per-line heights and font sizes.
        /// </summary>
        public static List<TextLineInfo> GetLineInformation(string rtf, Size size, ref int lineHeight, ref int internalLeading, ref int externalLeading, ref double maxFontSize)
        {
            int il = 0, el = 0;
            List<TextLineInfo> textLineInfos = GetLineHeights(rtf, size, ref il, ref el);
            internalLeading = il;
            externalLeading = el;
            return textLineInfos;
        }

		/// <summary>
		/// Sizes the control to the target area before measuring, so wrapping and line positions
		/// reflect that width.
		/// </summary>
		private static List<TextLineInfo> GetLineHeights(string rtf, Size size, ref int internalLeading, ref int externalLeading)
        {
            List<TextLineInfo> TextLineInfos = null;
            using (RichTextBox textControl = CreateTextControl(rtf))
            {
                textControl.Bounds = new Rectangle(new Point(0, 0), size );
                
                TextLineInfos = GetLineHeights(textControl);
                //
                // Get internal and external leading for the text control
                //
                textControl.SelectionStart = 0;
                textControl.SelectionLength = 0;
                using (Font font = textControl.SelectionFont)
                {
                    using (Graphics graphics = textControl.CreateGraphics())
                    {
                        TEXTMETRIC textMetric = GetTextMetrics(graphics, font);
                        // Leading is stored only on the first entry; it is skipped when there are
                        // no lines.
                        if (TextLineInfos.Count > 0)
                        {
                            TextLineInfos[0].InternalLeading = textMetric.tmInternalLeading;
                            TextLineInfos[0].ExternalLeading = textMetric.tmExternalLeading;
                        }
                    }
                }
                return TextLineInfos;
            }
        }

        /// <summary>
        /// The caller owns the returned control and must dispose it, as GetLineHeights does with
        /// its using block.
        /// </summary>
        public static RichTextBox CreateTextControl(string rtf)
        {
            //
            // Create and initialize a copy of RichTextBox for measurements
            //
            RichTextBox textControl = new RichTextBox();
                // initialize text box properties
                //
                InitRichTextBoxProperties(textControl);

            //
            // Handle the resize event
            //
            textControl.ContentsResized += new ContentsResizedEventHandler(textControl_ContentsResized);

                textControl.Rtf = rtf;

            //
            // Set border style
            //
            textControl.BorderStyle = BorderStyle.None;

            return textControl;
        }

        /// <summary>
        /// Shared by every measurement: the last rectangle reported by any measuring control, read
        /// as the bottom of the final line.
        /// </summary>
        private static Rectangle contentRect = new Rectangle();
        private static void textControl_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            contentRect = e.NewRectangle;
        }

        private static void InitRichTextBoxProperties(RichTextBox rtbCopy)
        {
            rtbCopy.ScrollBars = RichTextBoxScrollBars.None;
            rtbCopy.AutoSize = true; // to get the needed height
            rtbCopy.DetectUrls = false; // so that colors don't screw up the lineheight per token calculations
        }

		/// <summary>
		/// Line indices come from GetLineFromCharIndex, so wrapped display lines count separately.
		/// When the index changes, the previous line is closed using the difference between Y
		/// positions. For example, lines starting at Y 0, 20 and 40 with a content height of 60
		/// give three lines of 20 pixels each. Empty text still yields one entry, measured from 0
		/// to contentRect.Height.
		/// </summary>
		private static List<TextLineInfo> GetLineHeights(RichTextBox rtb)
		{
			List<TextLineInfo> TextLineInfos = new List<TextLineInfo>();

			if (rtb == null) {
				return TextLineInfos;
			}

			//
			// Split up the text into lines
			// this is used to associate the chars to lines, which in turns give the height for the line
			//
			int iChar = 0, iLine, iLastLine = 0;
			int contentText_Length = rtb.Text.Length;
			int prvLineStartCharPos = 0, prvLineYPos = 0;
			for (iChar = 0; iChar < contentText_Length; iChar++) {
				// dont check lineheight here, since strings could have wrappings
				iLine = rtb.GetLineFromCharIndex(iChar);
				if (iLine != iLastLine) {
					if (iLine > 0) {
						int lineYPos = rtb.GetPositionFromCharIndex(iChar).Y;
						AddTextLineInfo(rtb, TextLineInfos, iChar, prvLineStartCharPos, prvLineYPos, lineYPos);
						prvLineYPos = lineYPos;
						prvLineStartCharPos = iChar;
					}
					iLastLine = iLine;
				}
			}
            // The final line has no following line start, so its bottom is taken from the content
            // rectangle.
            AddTextLineInfo(rtb, TextLineInfos, iChar, prvLineStartCharPos, prvLineYPos, contentRect.Height);

            return TextLineInfos;
        }

        /// <summary>
        /// Only the first two entries get a font size and percentage; later entries keep only their
        /// height and character count.
        /// </summary>
        private static void AddTextLineInfo(RichTextBox rtb, List<TextLineInfo> TextLineInfos, int iChar, int prvLineStartCharPos, int prvLineYPos, int lineYPos)
        {
            TextLineInfo info = new TextLineInfo();
            TextLineInfos.Add(info);
            info.LineHeight = lineYPos - prvLineYPos;

            info.LineLength = iChar - prvLineStartCharPos;

            if (TextLineInfos.Count == 1)
            {
                rtb.SelectionStart = prvLineStartCharPos;
                rtb.SelectionLength = info.LineLength;
                
                // Finds the largest \fs value in the line's own RTF. For example, \fs24 gives 24
                // half-points, which is 12 points, then 12 × 96 / 72 = 16 pixels. A 20-pixel line
                // then gets a percentage of 20 / 16 × 100 = 125.
                double fontSizeInPixels = GetMaxTokenValueInString(rtb.SelectedRtf, "\\fs");
                if (fontSizeInPixels == 0)
                {
                    // esp/qws and exp file measurements were done with the tab stuff removed so for now just
                    //  grab the font size off the whole string if selected is 0
                    fontSizeInPixels = GetMaxTokenValueInString(rtb.Rtf, "\\fs");
                }
                fontSizeInPixels = fontSizeInPixels / 2; // convert half-points to points
                fontSizeInPixels = fontSizeInPixels * 96.0 / 72.0; // convert points to pixels

                info.MaxFontSize = fontSizeInPixels;

                // The division is done in floating point because MaxFontSize is a double, so
                // fractional percentages are kept.
                info.LineHeightPercentage = (info.LineHeight / info.MaxFontSize) * 100.0;
            }

            // When the second line is shorter than the first, the first line's percentage is
            // replaced by a pooled ratio. For example, heights 24 and 20 with font sizes 16 and 16
            // give (24 + 20) / (16 + 16) × 100 = 137.5.
            if (TextLineInfos.Count == 2 && info.LineHeight < TextLineInfos[0].LineHeight)
            {
                rtb.SelectionStart = prvLineStartCharPos;
                rtb.SelectionLength = iChar - prvLineStartCharPos;
                
                double fontSizeInPixels = GetMaxTokenValueInString(rtb.SelectedRtf, "\\fs");
                
                if (fontSizeInPixels == 0)
                {
                    // esp/qws and exp file measurements were done with the tab stuff removed so for now just
                    //  grab the font size off the whole string if selected is 0
                    fontSizeInPixels = GetMaxTokenValueInString(rtb.Rtf, "\\fs");
                }
                fontSizeInPixels = fontSizeInPixels / 2; // convert half-points to points
                fontSizeInPixels = fontSizeInPixels * 96.0 / 72.0; // convert points to pixels
                
                info.MaxFontSize = fontSizeInPixels;

                info.LineHeightPercentage = (info.LineHeight / info.MaxFontSize) * 100.0;

                double prevLineHeightPercentage = ((TextLineInfos[0].LineHeight + TextLineInfos[1].LineHeight) / (TextLineInfos[0].MaxFontSize + TextLineInfos[1].MaxFontSize)) * 100.0;
                TextLineInfos[0].LineHeightPercentage = prevLineHeightPercentage;
            }
        }

        /// <summary>
        /// Scans every occurrence of the token and returns the largest integer that follows it, or
        /// 0 if none parses. Each value is capped at 3276.
        /// </summary>
        public static int GetMaxTokenValueInString(string rtfData, string token)
        {
            int value = 0;
            int index = rtfData.IndexOf(token);
            while (index != -1)
            {
                // The offset of 3 equals the length of the three-character token "\fs".
                int valStart = index + 3;
                int valEnd = rtfData.IndexOfAny(" \\{}".ToCharArray(), valStart);
                string subString = rtfData.Substring(valStart, valEnd - valStart);
                if (subString.Length > 0)
                {
                    // Skips matches that are not followed by a number, such as longer control
                    // words that start with the token.
                    if (char.IsDigit(subString[0]) || subString[0] == '-')
                    {
                        try
                        {
                            int returnValue = Convert.ToInt32(subString);
                            if (returnValue > 3276)
                            {
                                returnValue = 3276;
                            }
                            if (returnValue > value)
                            {
                                value = returnValue;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                // Resumes the search just past the parsed value, so each occurrence is examined
                // once.
                valEnd = valStart + subString.Length;
                index = rtfData.IndexOf(token, valEnd);
            }
            return value;
        }

        /// <summary>
        /// The temporary HFONT is selected only while the metrics are read. The old object is
        /// reselected before the font is deleted, because GDI does not free a font that is still
        /// selected. The finally block deletes the font and releases the HDC even if the read
        /// fails.
        /// </summary>
        public static TEXTMETRIC GetTextMetrics(Graphics graphics, Font font)
        {
            IntPtr hdc = graphics.GetHdc();
            TEXTMETRIC textMetric;
            IntPtr hFontTemp = font.ToHfont();
            try
            {
                IntPtr hOld = SelectObject(hdc, hFontTemp);
                GetTextMetrics(hdc, out textMetric);
                SelectObject(hdc, hOld);
            }
            finally
            {
                DeleteObject(hFontTemp);
                graphics.ReleaseHdc(hdc);
            }
            return textMetric;

        }
    }
}
