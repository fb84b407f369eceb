// Stands in for Keyoti RapidSpell (not served): the as-you-type spell-checking rich text box,
// here a plain RichTextBox that checks no spelling; its three character-position members are
// computed from the RichTextBox itself.
using System.Drawing;
using System.Windows.Forms;

namespace Keyoti.RapidSpell
{
    public class AYTRichTextBox : RichTextBox
    {
        public Point GetPosFromCharIndex(int charIndex)
        {
            return GetPositionFromCharIndex(charIndex);
        }

        public int GetCharIndexFromPos(Point point)
        {
            return GetCharIndexFromPosition(point);
        }

        /// <summary>
        /// Pixels from the top of the character's line to its baseline: the ascent of the box's
        /// font.
        /// </summary>
        public int GetBaselineOffsetAtCharIndex(int charIndex)
        {
            FontFamily family = Font.FontFamily;
            return Font.Height * family.GetCellAscent(Font.Style) / family.GetLineSpacing(Font.Style);
        }
    }
}
