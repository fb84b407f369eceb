namespace Interact.Windows.SystemLayer
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Character and paragraph formatting of a RichTextBox selection, its scrolling and its drawing
    /// onto a Graphics. Works through the RichTextBox's own properties so it runs where the rich edit
    /// messages do not (Mono).
    /// </summary>
    public static class RichEditControl
    {
        // Paragraph numbering styles (PFN_* of the rich edit control).
        public const int BULLET_NONE = 0;
        public const int BULLET_INTERACT = 1;
        public const int BULLET_ARABIC = 2;
        public const int BULLET_ALPHA_LOWER = 3;
        public const int BULLET_ALPHA_UPPER = 4;
        public const int BULLET_ROMAN_LOWER = 5;
        public const int BULLET_ROMAN_UPPER = 6;

        private const int WM_USER = 0x400;
        private const int EM_SETTYPOGRAPHYOPTIONS = WM_USER + 202;
        private const int TO_ADVANCEDTYPOGRAPHY = 1;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static void EnableAdvancedTypography(RichTextBox rtb)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SendMessage(rtb.Handle, EM_SETTYPOGRAPHYOPTIONS, (IntPtr)TO_ADVANCEDTYPOGRAPHY, (IntPtr)TO_ADVANCEDTYPOGRAPHY);
        }

        public static void SetSelection(RichTextBox rtb, int start, int length)
        {
            rtb.Select(start, length);
        }

        /// <summary>Bullets the paragraphs of the selection; numbered styles start at startIndex.</summary>
        public static void SetBulletType(RichTextBox rtb, int bulletType, int startIndex)
        {
            rtb.SelectionBullet = bulletType != BULLET_NONE;
        }

        public static int SelectionBulletType(RichTextBox rtb)
        {
            return rtb.SelectionBullet ? BULLET_INTERACT : BULLET_NONE;
        }

        public static void SetBold(RichTextBox rtb, bool bold)
        {
            ChangeFont(rtb, f => new Font(f, bold ? f.Style | FontStyle.Bold : f.Style & ~FontStyle.Bold));
        }

        public static void SetItalic(RichTextBox rtb, bool italic)
        {
            ChangeFont(rtb, f => new Font(f, italic ? f.Style | FontStyle.Italic : f.Style & ~FontStyle.Italic));
        }

        public static void SetUnderline(RichTextBox rtb, bool underline)
        {
            ChangeFont(rtb, f => new Font(f, underline ? f.Style | FontStyle.Underline : f.Style & ~FontStyle.Underline));
        }

        public static void SetStyle(RichTextBox rtb, FontStyle style)
        {
            ChangeFont(rtb, f => new Font(f, style));
        }

        /// <summary>Size in twips (points * 20).</summary>
        public static void SetFontSize(RichTextBox rtb, int twips)
        {
            ChangeFont(rtb, f => new Font(f.FontFamily, twips / 20f, f.Style));
        }

        public static void SetFaceName(RichTextBox rtb, string faceName)
        {
            ChangeFont(rtb, f => new Font(faceName, f.Size, f.Style));
        }

        /// <summary>Hidden text (a link's target kept beside its visible text).</summary>
        public static void SetSelectionHidden(RichTextBox rtb, bool hidden)
        {
            string rtf = rtb.SelectedRtf;
            int body = rtf.LastIndexOf('}', rtf.Length - 2) + 1;
            rtf = rtf.Substring(0, body) + (hidden ? "\\v " : "\\v0 ") + rtf.Substring(body);
            rtb.SelectedRtf = rtf;
        }

        public static void SuperScript(RichTextBox rtb)
        {
            Font f = rtb.SelectionFont ?? rtb.Font;
            rtb.SelectionCharOffset = (int)Math.Round(f.Size / 2);
        }

        public static void SubScript(RichTextBox rtb)
        {
            Font f = rtb.SelectionFont ?? rtb.Font;
            rtb.SelectionCharOffset = -(int)Math.Round(f.Size / 2);
        }

        public static void NormalScript(RichTextBox rtb)
        {
            rtb.SelectionCharOffset = 0;
        }

        public static bool SelectionIsSuperscript(RichTextBox rtb)
        {
            return rtb.SelectionCharOffset > 0;
        }

        public static bool SelectionIsSubscript(RichTextBox rtb)
        {
            return rtb.SelectionCharOffset < 0;
        }

        public static NativeStructs.TEXTMETRIC GetTextMetrics(Graphics g, Font font)
        {
            FontFamily ff = font.FontFamily;
            float em = ff.GetEmHeight(font.Style);
            float pixels = font.SizeInPoints * g.DpiY / 72f;
            NativeStructs.TEXTMETRIC tm = new NativeStructs.TEXTMETRIC();
            tm.tmAscent = (int)Math.Round(pixels * ff.GetCellAscent(font.Style) / em);
            tm.tmDescent = (int)Math.Round(pixels * ff.GetCellDescent(font.Style) / em);
            tm.tmHeight = tm.tmAscent + tm.tmDescent;
            return tm;
        }

        /// <summary>The content's offset: how far the control is scrolled.</summary>
        public static Point GetScrollPos(RichTextBox rtb)
        {
            Point p = rtb.GetPositionFromCharIndex(0);
            return new Point(-p.X, -p.Y);
        }

        public static void SetScrollPos(RichTextBox rtb, Point pos)
        {
            Point cur = GetScrollPos(rtb);
            int start = rtb.SelectionStart, length = rtb.SelectionLength;
            int i = rtb.GetCharIndexFromPosition(new Point(0, pos.Y - cur.Y));
            rtb.Select(i, 0);
            rtb.ScrollToCaret();
            rtb.Select(start, length);
        }

        public static void SetVScrollVisible(RichTextBox rtb, bool visible)
        {
            rtb.ScrollBars = visible ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None;
        }

        /// <summary>Draws the control's text into bounds of g, over what is already there.</summary>
        public static void Draw(RichTextBox rtb, Graphics g, Rectangle bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            using (Bitmap b = new Bitmap(bounds.Width, bounds.Height))
            {
                rtb.DrawToBitmap(b, new Rectangle(0, 0, bounds.Width, bounds.Height));
                b.MakeTransparent(rtb.BackColor);
                g.DrawImage(b, bounds);
            }
        }

        // Applies change to the font of each run of the selection (a mixed selection has no one font).
        private static void ChangeFont(RichTextBox rtb, Func<Font, Font> change)
        {
            int start = rtb.SelectionStart, length = rtb.SelectionLength;
            if (length == 0 || rtb.SelectionFont != null)
            {
                rtb.SelectionFont = change(rtb.SelectionFont ?? rtb.Font);
                return;
            }
            for (int i = start; i < start + length; i++)
            {
                rtb.Select(i, 1);
                rtb.SelectionFont = change(rtb.SelectionFont ?? rtb.Font);
            }
            rtb.Select(start, length);
        }
    }
}
