/*
 * Keeps a slide's text object as RTF, edits it in a rich text box that is added over the
 * workspace, and draws it, when not editing, from a scaled copy fitted to the recorded characters
 * per display line. The rtf field holds the stored text; while a live control exists it holds the
 * current text, and the RTF property reads from the control and writes both. Native list bullets
 * are set through RichEditControl, while typed labels such as "a)", "iv." or "3." are detected,
 * classed as one type and turned into numbers. Document and web links are embedded in the text as
 * a hidden "##", the visible link text and hidden XML; GetLinks reads them back into
 * ExternalDocumentLinks, and RemoveLinks strips them before saving or splitting bullets. Editing
 * runs from BeginEdit, which removes rotation and disables history, to EndEdit, which restores
 * both and stores the control's RTF. Serialize and Deserialize write and read XML, with font,
 * indent and tab sizes scaled for storage.
 */
namespace Interact.Design.ScreenObjects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using Interact.Design.ScreenObjects.Links;
    using Interact.Windows.SystemLayer;
    using Lorvator.Utility;
    using Lorvator.Utility.LorvatorExtensions;

    /// <summary>
    /// Summary description for ScreenObjectText.
    /// </summary>
    [Serializable()]
    public class ScreenObjectText : ScreenObject
    {
        #region Public Methods for Manual Plain Text Bullet Handling

        /// <summary>
        /// Deletes a typed label at the start of each line. The label expected on line i numbers
        /// startNumber + i, so a line without it still uses up a number.
        /// </summary>
        private void RemoveManualBullets(RichTextBox rtb, BulletType bulletType, int startNumber)
        {
            int lineStartIndex = 0;
            for (int i = 0; i < rtb.Lines.Length; i++)
            {
                string bulletText = GetBulletTextForType(bulletType, startNumber + i);
                if (rtb.Lines[i].StartsWith(bulletText))
                {
                    // Selecting the label's span and assigning an empty SelectedText deletes just
                    // those characters and leaves the rest of the line and its formatting in
                    // place.
                    rtb.SelectionStart = lineStartIndex;
                    rtb.SelectionLength = bulletText.Length;
                    rtb.SelectedText = "";
                }
                // The +1 steps over the '\n' the control uses between lines, which keeps
                // lineStartIndex a character offset.
                lineStartIndex += rtb.Lines[i].Length + 1;
            }
        }

        /// <summary>
        /// Builds the label that prefixes a numbered line. Alpha labels end in ") " and all others
        /// in ". ". For example, AlphaUpper 3 gives "C) " and RomanLower 4 gives "iv. ".
        /// </summary>
        private string GetBulletTextForType(BulletType nBulletType, int nbr)
        {
            string bulletText = string.Empty;
            StringBuilder stringBytes = new StringBuilder();
            // Types with no branch below, such as Hollow, append nothing, so their label is just
            // ". ".
            if (nBulletType == BulletType.AlphaUpper)
                AlphaFormat(stringBytes, nbr, true);
            else if (nBulletType == BulletType.AlphaLower)
                AlphaFormat(stringBytes, nbr, false);
            else if (nBulletType == BulletType.RomanUpper)
                romanize(stringBytes, nbr, true);
            else if (nBulletType == BulletType.RomanLower)
                romanize(stringBytes, nbr, false);
            else if (nBulletType == BulletType.Number)
                stringBytes.Append(nbr.ToString());
            else if (nBulletType == BulletType.Custom)
                stringBytes.AppendFormat("{0}", (char)('A' + nbr - 1));

            // Custom turns its number into one uppercase letter counted from A, so 3 gives "C" and
            // the label "C. ". Unlike the two Alpha types, it takes the period ending.
            bulletText += stringBytes.ToString();
            if (nBulletType == BulletType.AlphaUpper || nBulletType == BulletType.AlphaLower)
                bulletText += ") ";
            else
                bulletText += ". ";
            return bulletText;
        }

        /// <summary>
        /// Numbering repeats one letter rather than counting in base 26. 1 gives "A", 26 gives "Z",
        /// 27 gives "AA" and 28 gives "BB".
        /// </summary>
        private void AlphaFormat(StringBuilder stringBytes, int nbr, bool upper)
        {
            // repeatCount counts the full passes of 26 that come before nbr. For 53, (53 - 1) / 26
            // = 2 and (53 - 1) % 26 = 0, so 'A' is written three times, giving "AAA".
            int repeatCount = (nbr - 1) / 26;
            char letter = (char)((upper ? 'A' : 'a') + (nbr - 1) % 26);
            for (int i = 0; i < repeatCount + 1; i++)
            {
                stringBytes.Append(letter);
            }
        }

        /// <summary>
        /// Reads letters as base-26 digits with A = 1. "C" gives 3 and "AB" gives 1×26 + 2 = 28. An
        /// empty string gives 0.
        /// </summary>
        public static int ParseAlpha(string alphaString)
        {
            // Upper-casing first makes "ab" and "AB" both give 28, so the case of a typed label
            // does not change its value.
            alphaString = alphaString.ToUpper();
            int value = 0;
            int multiplier = 1;
            // The loop runs from the last character to the first, so the rightmost letter has
            // place value 1, the next one 26, then 676.
            for (int i = alphaString.Length - 1; i >= 0; i--)
            {
                int digit = alphaString[i] - 'A' + 1;
                value += multiplier * digit;
                multiplier *= 26;
            }
            return value;
        }

        /// <summary>
        /// Builds from the lowest digit up, inserting each higher place in front. For example, 1994
        /// gives "MCMXCIV". A fifth digit or more adds "!". Zero or negative values leave the
        /// builder empty.
        /// </summary>
        private void romanize(StringBuilder stringBytes, int val, bool upper)
        {
            // Each table gives the numerals for one decimal place, indexed by the digit 0 to 9.
            // Index 0 is empty, so a zero digit, as in the tens of 1904, adds nothing at that
            // place.
            string[] ones = { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" };
            string[] tens = { "", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC" };
            string[] hundreds = { "", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM" };

            int digitPosition = 1;
            // Clears anything the caller had already appended.
            stringBytes.Length = 0;
            // Each pass takes the lowest remaining decimal digit, and digitPosition tells its
            // place. For 1994 the digits come out 4, 9, 9, 1, and the builder grows "IV", "XCIV",
            // "CMXCIV", then "MCMXCIV".
            for (; val > 0; digitPosition++)
            {
                // val - 10 * quotient is the remainder, so for 1994 the first pass gives digit 4
                // and leaves 199 for the next.
                int quotient = val / 10;
                int digit = val - 10 * quotient;
                val = quotient;

                if (digitPosition == 1)
                {
                    stringBytes.Append(ones[digit]);
                }
                else if (digitPosition == 2)
                {
                    stringBytes.Insert(0, tens[digit]);
                }
                else if (digitPosition == 3)
                {
                    stringBytes.Insert(0, hundreds[digit]);
                }
                else if (digitPosition == 4)
                {
                    // Thousands have no table: one M is put in front for each unit, so 3000 gives
                    // "MMM" and 9000 gives nine Ms.
                    while (digit-- > 0)
                        stringBytes.Insert(0, "M");
                }
                else
                {
                    stringBytes.Insert(0, "!");
                }
            }
            // Lowercasing rebuilds the content inside the same builder, so the caller reads the
            // final result from the builder it passed in.
            if (!upper)
            {
                string lower = stringBytes.ToString().ToLower();
                stringBytes.Length = 0;
                stringBytes.Append(lower);
            }
        }

        /// <summary>
        /// Counts thousands as the number of characters before the last M, moving back two when
        /// that M is part of "CM". The rest is matched hundreds, then tens, then ones. For example,
        /// "MCMXCIV" gives 1000 + 900 + 90 + 4 = 1994.
        /// </summary>
        public static int ParseRoman(string romanString)
        {
            // Upper-casing lets "mcmxciv" and "MCMXCIV" parse the same way.
            romanString = romanString.ToUpper();
            int value = 0;
            int lastThousandIndex = romanString.LastIndexOfAny(new char[] { 'M' });
            if (lastThousandIndex != -1)
            {
                // A C just before the last M means that M belongs to CM (900), so the thousands
                // part ends two characters earlier. For "MCMXCIV" the last M is at 2, the cut
                // moves to 0, and the thousands part is "M".
                if (lastThousandIndex > 0 && romanString[lastThousandIndex - 1] == 'C')
                    lastThousandIndex -= 2;
                // If the only M is in a leading "CM", the index becomes -1 and the thousands part
                // is empty, so "CM" adds nothing here and 900 in the loop below.
                string thousands = romanString.Substring(0, lastThousandIndex + 1);
                // When M is the last character, the string is kept whole. No rule below starts
                // with M, so "MM" still gives 2000 and the rest adds nothing.
                if (romanString.Length > lastThousandIndex + 1)
                    romanString = romanString.Substring(lastThousandIndex + 1);
                // Every character in the thousands part counts 1000, so "MMM" adds 3000.
                value += 1000 * thousands.Length;
            }

            // Rows are hundreds, tens and ones; the three columns hold the symbols for one, five
            // and ten units of that place.
            string[,] numerals = new string[3, 3];
            numerals[0, 0] = "C";
            numerals[0, 1] = "D";
            numerals[0, 2] = "M";
            numerals[1, 0] = "X";
            numerals[1, 1] = "L";
            numerals[1, 2] = "C";
            numerals[2, 0] = "I";
            numerals[2, 1] = "V";
            numerals[2, 2] = "X";

            // placeValue drops by a factor of 10 per row: 100, then 10, then 1.
            int placeValue = 100;
            for (int i = 0; i < numerals.GetLength(0); i++)
            {
                string one = numerals[i, 0];
                string five = numerals[i, 1];
                string ten = numerals[i, 2];
                // Patterns are tried so that the longer forms win: nine and four before three, two
                // and one, and eight, seven and six before five. This keeps "IX" from being read
                // as 1 followed by a stray X. At most one pattern is consumed per place.
                if (romanString.StartsWith(one + ten))
                {
                    value += placeValue * 9;
                    romanString = romanString.Substring(2);
                }
                else if (romanString.StartsWith(one + five))
                {
                    value += placeValue * 4;
                    romanString = romanString.Substring(2);
                }
                else if (romanString.StartsWith(one + one + one))
                {
                    value += placeValue * 3;
                    romanString = romanString.Substring(3);
                }
                else if (romanString.StartsWith(one + one))
                {
                    value += placeValue * 2;
                    romanString = romanString.Substring(2);
                }
                else if (romanString.StartsWith(one))
                {
                    value += placeValue;
                    romanString = romanString.Substring(1);
                }
                else if (romanString.StartsWith(five + one + one + one))
                {
                    value += placeValue * 8;
                    romanString = romanString.Substring(4);
                }
                else if (romanString.StartsWith(five + one + one))
                {
                    value += placeValue * 7;
                    romanString = romanString.Substring(3);
                }
                else if (romanString.StartsWith(five + one))
                {
                    value += placeValue * 6;
                    romanString = romanString.Substring(2);
                }
                else if (romanString.StartsWith(five))
                {
                    value += placeValue * 5;
                    romanString = romanString.Substring(1);
                }
                // Stops once every character is used. Characters no rule matches are ignored.
                if (romanString.Length == 0)
                    break;
                // Leftover characters are tried at the next smaller place. In "MCMXCIV", after
                // "CM" the tens row reads "XC" and the ones row "IV", which empties the string and
                // ends the loop.
                placeValue /= 10;
            }
            return value;
        }

        /// <summary>
        /// Reads the raw RTF, including any link tags, and is true as soon as one label yields a
        /// nonzero number.
        /// </summary>
        public bool HasManualBullets
        {
            get
            {
                // The labels come from every line of the stored RTF, possibly several per line
                // when a line holds tab-separated items.
                List<string> potentialBullets = GetPotentialBulletTexts();
                BulletType potentialType = GetPotentialBulletType(potentialBullets);
                // Custom here means no single type fits every label, or there are no labels, and
                // the text then counts as having no typed bullets.
                if (potentialType == BulletType.Custom)
                    return false;
                // A label whose value is 0, such as "0.", does not count as a bullet.
                for (int i = 0; i < potentialBullets.Count; i++)
                {
                    if (GetBulletNumber(potentialBullets[i], potentialType) != 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Splits one line into the labels it holds. A label is text up to the first ')' or '.'
        /// within the first 11 characters, and the earlier of the two wins. After a label, a tab
        /// (or a double space after it) marks where the next label may start.
        /// </summary>
        private List<string> GetPotentialBulletTexts(string potBullet)
        {
            List<string> bulletTexts = new List<string>();
            bool searching = true;
            // For example, "a) one\tb) two" first gives "a)". The rest, " one\tb) two", is cut at
            // the tab and trimmed to "b) two", which gives "b)". No tab is left, so the loop ends
            // with ["a)", "b)"].
            while (searching)
            {
                string bulletText = string.Empty;
                int parenIndex = potBullet.IndexOf(")");
                // A ')' at index 11 or later is treated as text, so a label has at most 11
                // characters including its mark. Any text before the mark counts, so "Note. x"
                // yields "Note."; the type checks later reject most such labels.
                if (parenIndex != -1 && parenIndex < 11)
                    bulletText = potBullet.Substring(0, parenIndex + 1);
                int periodIndex = potBullet.IndexOf(".");
                if (periodIndex != -1 && periodIndex < 11)
                {
                    if (parenIndex == -1 || periodIndex < parenIndex)
                        bulletText = potBullet.Substring(0, periodIndex + 1);
                }
                if (bulletText.Length > 0)
                    bulletTexts.Add(bulletText);

                // If no label was found, nothing is cut. The loop still moves on to the next tab,
                // or ends.
                potBullet = potBullet.Substring(bulletText.Length);
                int tabIndex = potBullet.IndexOf('\t');
                int spaceIndex = potBullet.IndexOf("  ");
                // With no tab, nextIndex stays -1 and a double space can never be below it, so
                // only a tab lets the scan go on; a double space is used only when it comes before
                // a later tab.
                int nextIndex = -1;
                if (tabIndex != -1)
                    nextIndex = tabIndex;
                if (spaceIndex != -1 && spaceIndex < nextIndex)
                    nextIndex = spaceIndex;
                if (nextIndex == -1)
                {
                    searching = false;
                }
                else
                {
                    // The cut is followed by Trim, so each pass drops at least the separator. That
                    // guarantees the loop ends.
                    potBullet = potBullet.Substring(nextIndex);
                    potBullet = potBullet.Trim();
                }
            }
            return bulletTexts;
        }

        /// <summary>
        /// Joins each labelled line with the unlabelled non-blank lines after it, up to the next
        /// labelled line. Blank lines are skipped. The joined text is then split into one entry per
        /// item.
        /// </summary>
        private List<string> GetPotentialBulletLines()
        {
            List<string> bulletLines = new List<string>();
            // The work is done on a throwaway copy so the live control's text and selection are
            // untouched; the using block disposes the copy.
            using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
            {
                string rtfText = rtf;
                // Links are stripped from a local copy of the stored RTF first, so hidden tag text
                // neither shows up in the lines nor gets joined into items.
                RemoveLinks(ref rtfText);
                rtbCopy.Rtf = rtfText;
                for (int i = 0; i < rtbCopy.Lines.Length; i++)
                {
                    // Lines are trimmed, so indentation before a label does not stop it from being
                    // found.
                    string line = rtbCopy.Lines[i].Trim();
                    List<string> bulletTexts = GetPotentialBulletTexts(line);
                    if (bulletTexts.Count > 0)
                    {
                        // The outer index is stepped past the labelled line here and set again
                        // after the join loop below.
                        i = i + 1;
                        int nextLine = i;
                        // For example, lines "1. a", "more", "" and "2. b" give "1. a more": the
                        // blank line is passed over, and "2. b" stops the join and becomes the
                        // next item.
                        while (nextLine < rtbCopy.Lines.Length)
                        {
                            string nextText = rtbCopy.Lines[nextLine].Trim();
                            if (nextText.Length == 0)
                            {
                                nextLine++;
                            }
                            else
                            {
                                // A continuation line that itself holds a ')' or '.' within its
                                // first 11 characters is taken as a new label and ends the join.
                                bulletTexts = GetPotentialBulletTexts(nextText);
                                if (bulletTexts.Count != 0)
                                    break;
                                line = line + " " + nextText;
                                nextLine++;
                            }
                        }
                        // Moves the outer loop to the last line consumed, so continuation lines
                        // are not read again.
                        i = nextLine - 1;
                        // The joined text may still hold several items separated by tabs or double
                        // spaces; the overload below splits it into one entry per item.
                        bulletTexts = GetPotentialBulletLines(line);
                        bulletLines.AddRange(bulletTexts);
                    }
                }
            }
            return bulletLines;
        }

        /// <summary>
        /// Splits a joined line at tabs or double spaces that come after the label and its
        /// following spaces. Each piece keeps its label. A line with no separator is returned
        /// whole.
        /// </summary>
        private List<string> GetPotentialBulletLines(string potBullet)
        {
            List<string> bulletLines = new List<string>();
            bool searching = true;
            while (searching)
            {
                string bulletText = string.Empty;
                int parenIndex = potBullet.IndexOf(")");
                if (parenIndex != -1 && parenIndex < 11)
                    bulletText = potBullet.Substring(0, parenIndex + 1);
                int periodIndex = potBullet.IndexOf(".");
                if (periodIndex != -1 && periodIndex < 11)
                {
                    if (parenIndex == -1 || periodIndex < parenIndex)
                        bulletText = potBullet.Substring(0, periodIndex + 1);
                }

                // The separator search starts after the label and the spaces following it, so the
                // gap right after "1." does not split the item. For "1.  first\t2. second" the
                // search starts at 4, finds the tab at 9, and yields "1.  first" and then "2.
                // second".
                int textStart = bulletText.Length;
                while (textStart < potBullet.Length && char.IsWhiteSpace(potBullet[textStart]))
                    textStart++;

                int tabIndex = potBullet.IndexOf('\t', textStart);
                int spaceIndex = potBullet.IndexOf("  ", textStart);
                int nextIndex = -1;
                if (tabIndex != -1)
                    nextIndex = tabIndex;
                if (spaceIndex != -1)
                {
                    if (nextIndex == -1 || spaceIndex < nextIndex)
                        nextIndex = spaceIndex;
                }
                // Input arrives trimmed and each remainder is trimmed, so a separator never sits
                // at index 0; each pass shortens the text and the loop ends.
                if (nextIndex == -1)
                {
                    searching = false;
                    bulletLines.Add(potBullet);
                }
                else
                {
                    bulletLines.Add(potBullet.Substring(0, nextIndex));
                    potBullet = potBullet.Substring(nextIndex);
                    potBullet = potBullet.Trim();
                }
            }
            return bulletLines;
        }

        /// <summary>
        /// Collects the labels of every line of the stored rtf field on a fresh copy. Unlike
        /// GetPotentialBulletLines it does not strip links first, and it reads the field, which can
        /// lag behind the live control while editing.
        /// </summary>
        private List<string> GetPotentialBulletTexts()
        {
            List<string> bulletTexts = new List<string>();
            using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
            {
                rtbCopy.Rtf = rtf;
                foreach (string line in rtbCopy.Lines)
                {
                    List<string> lineBullets = GetPotentialBulletTexts(line);
                    if (lineBullets.Count > 0)
                        bulletTexts.AddRange(lineBullets);
                }
            }
            return bulletTexts;
        }

        /// <summary>
        /// Lists the lines that do not begin with a label of the type this text seems to use, with
        /// whitespace collapsed. With stopOnBullet, it stops at the first valid labelled line,
        /// giving only the text before the list.
        /// </summary>
        private List<string> GetNonBulletLines(bool stopOnBullet)
        {
            // The expected type is found from all labels of the stored text before any single line
            // is tested.
            List<string> potentialBullets = GetPotentialBulletTexts();
            BulletType potentialType = GetPotentialBulletType(potentialBullets);
            List<string> nonBulletLines = new List<string>();
            using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
            {
                string rtfText = rtf;
                // Links are removed from a local copy of the RTF so tag text is not read as line
                // content.
                RemoveLinks(ref rtfText);
                rtbCopy.Rtf = rtfText;
                foreach (string line in rtbCopy.Lines)
                {
                    StringBuilder collapsed = new StringBuilder(line.Trim());
                    int whitespaceEnd = -1;
                    // Scans backwards and replaces a whitespace run with one space when it is
                    // longer than one character or is not a plain space. For example, "a\t\tb"
                    // becomes "a b".
                    for (int i = collapsed.Length - 1; i >= 0; i--)
                    {
                        if (char.IsWhiteSpace(collapsed[i]))
                        {
                            if (whitespaceEnd == -1)
                                whitespaceEnd = i;
                        }
                        else if (whitespaceEnd != -1)
                        {
                            int whitespaceLength = whitespaceEnd - i;
                            if (whitespaceLength > 1 || collapsed[whitespaceEnd] != ' ')
                            {
                                // Scanning from the end means a replacement never shifts the
                                // positions still to be visited. Remove and then Insert at i + 1
                                // put one space where the run was.
                                collapsed.Remove(i + 1, whitespaceEnd - i);
                                collapsed.Insert(i + 1, ' ');
                            }
                            whitespaceEnd = -1;
                        }
                    }
                    // Validity is judged from the line's first label only, because
                    // IsValidBulletLineForBulletType cuts the line at its first mark.
                    List<string> bulletTexts = GetPotentialBulletTexts(collapsed.ToString());
                    if (bulletTexts.Count == 0)
                        nonBulletLines.Add(collapsed.ToString());
                    else if (!IsValidBulletLineForBulletType(collapsed.ToString(), potentialType))
                        nonBulletLines.Add(collapsed.ToString());
                    else if (stopOnBullet)
                        break;
                }
            }
            return nonBulletLines;
        }

        /// <summary>
        /// Removes each label's ')' or '.' and then tries Alpha, Number and Roman in that order.
        /// The order matters: "i" and "v" pass as Alpha, so Roman is chosen only when some label is
        /// three or more characters or not alphabetic. Custom means no type fits every label.
        /// </summary>
        private BulletType GetPotentialBulletType(List<string> potBulletTexts)
        {
            // With no labels at all the type is Custom, which callers treat as no typed list.
            if (potBulletTexts.Count == 0)
                return BulletType.Custom;

            List<string> bulletLabels = new List<string>();
            // Each label is cut at its earlier mark within the first 11 characters, so "a)"
            // becomes "a" and "12." becomes "12"; text without such a mark is kept whole.
            foreach (string bulletText in potBulletTexts)
            {
                string label = bulletText;
                int parenIndex = bulletText.IndexOf(")");
                if (parenIndex != -1 && parenIndex < 11)
                    label = bulletText.Substring(0, parenIndex);
                int periodIndex = bulletText.IndexOf(".");
                if (periodIndex != -1 && periodIndex < 11)
                {
                    if (parenIndex == -1 || periodIndex < parenIndex)
                        label = bulletText.Substring(0, periodIndex);
                }
                bulletLabels.Add(label);
            }
            potBulletTexts = bulletLabels;

            // For example, "a)", "b)" give AlphaLower; "1.", "2." give Number; "i.", "ii.", "iii."
            // fail Alpha on the three-letter label and give RomanLower; "a)", "1." fit none and
            // give Custom.
            BulletType potentialType = GetPotentialAlphaBulletType(potBulletTexts);
            if (potentialType == BulletType.Custom)
                potentialType = GetPotentialDecimalBulletType(potBulletTexts);
            if (potentialType == BulletType.Custom)
                potentialType = GetPotentialRomanBulletType(potBulletTexts);
            return potentialType;
        }

        private BulletType GetPotentialBulletType(string text, BulletType bulletType)
        {
            // Recomputes the type from all labels of the stored text, the same way
            // HasManualBullets does.
            List<string> potentialBullets = GetPotentialBulletTexts();
            return GetPotentialBulletType(potentialBullets);
        }

        private bool IsValidBulletLineForBulletType(string potBulletText, BulletType bulletType)
        {
            if (bulletType == BulletType.Custom)
                return false;
            // Without a ')' or '.' in the first 11 characters, the whole line is tested as the
            // label, which can only pass for short alphabetic text, digit strings or Roman
            // letters.
            string label = potBulletText;
            int parenIndex = potBulletText.IndexOf(")");
            if (parenIndex != -1 && parenIndex < 11)
                label = potBulletText.Substring(0, parenIndex);
            int periodIndex = potBulletText.IndexOf(".");
            if (periodIndex != -1 && periodIndex < 11)
            {
                if (parenIndex == -1 || periodIndex < parenIndex)
                    label = potBulletText.Substring(0, periodIndex);
            }
            return IsValidBulletTextForBulletType(label, bulletType);
        }

        private bool IsValidBulletTextForBulletType(string potBulletText, BulletType bulletType)
        {
            if (bulletType == BulletType.Custom)
                return false;
            // The Roman check ignores case, and the Alpha check only needs one case, so "a" is
            // valid for AlphaUpper and "IV" for RomanLower. Hollow and other types without a text
            // check fall through to the last line and give false.
            if (bulletType == BulletType.RomanLower || bulletType == BulletType.RomanUpper)
                return IsValidRomanBullet(potBulletText);
            if (bulletType == BulletType.AlphaLower || bulletType == BulletType.AlphaUpper)
                return IsValidAlphaBullet(potBulletText);
            return bulletType == BulletType.Number && IsValidDecimalBullet(potBulletText);
        }

        /// <summary>
        /// A label counts as Roman when every character is one of ivxlcdm, in either case. Order is
        /// not checked. Any uppercase character makes the type RomanUpper.
        /// </summary>
        private BulletType GetPotentialRomanBulletType(List<string> potBulletTexts)
        {
            if (potBulletTexts.Count == 0)
                return BulletType.Custom;

            bool isRoman = true;
            bool isLower = true;
            string romanChars = "ivxlcdm";
            foreach (string label in potBulletTexts)
            {
                // An empty label, as from a line that is just ")", makes the whole set non-Roman.
                if (label.Length == 0)
                {
                    isRoman = false;
                    break;
                }
                foreach (char c in label)
                {
                    // The first test is case-insensitive and rejects any letter outside ivxlcdm;
                    // the second fails only for uppercase letters, which turns the whole set
                    // upper.
                    if (romanChars.IndexOf(char.ToLower(c)) == -1)
                    {
                        isRoman = false;
                        break;
                    }
                    if (romanChars.IndexOf(c) == -1)
                        isLower = false;
                }
                if (!isRoman)
                    break;
            }
            if (isRoman)
            {
                if (isLower)
                    return BulletType.RomanLower;
                return BulletType.RomanUpper;
            }
            return BulletType.Custom;
        }

        private bool IsValidRomanBullet(string potBulletText)
        {
            if (potBulletText.Length == 0)
                return false;
            bool isRoman = true;
            string romanChars = "ivxlcdm";
            // Order and repetition are not checked, so "MMXX" and "iiv" both pass.
            foreach (char c in potBulletText)
            {
                if (romanChars.IndexOf(char.ToLower(c)) == -1)
                {
                    isRoman = false;
                    break;
                }
            }
            return isRoman;
        }

        private BulletType GetPotentialAlphaBulletType(List<string> potBulletTexts)
        {
            if (potBulletTexts.Count == 0)
                return BulletType.Custom;

            bool isAlpha = true;
            bool isLower = true;
            foreach (string label in potBulletTexts)
            {
                // Alpha labels have one or two letters, all in the same case. Any uppercase label
                // makes the whole type AlphaUpper.
                if (label.Length == 0 || label.Length > 2)
                {
                    isAlpha = false;
                    break;
                }
                // Mixed case fails: for "Ab", neither ToLower nor ToUpper gives the label back. A
                // label with a digit, such as "1a", passes this test and fails the letter check
                // below.
                if (label.ToLower() != label && label.ToUpper() != label)
                {
                    isAlpha = false;
                    break;
                }
                // char.IsLetter accepts letters from any script, not only A to Z.
                foreach (char c in label)
                {
                    if (!char.IsLetter(c))
                    {
                        isAlpha = false;
                        break;
                    }
                    // Any letter that is not lowercase makes the set upper, so "a", "B" gives
                    // AlphaUpper.
                    if (!char.IsLower(c))
                        isLower = false;
                }
                if (!isAlpha)
                    break;
            }
            if (isAlpha)
            {
                if (isLower)
                    return BulletType.AlphaLower;
                return BulletType.AlphaUpper;
            }
            return BulletType.Custom;
        }

        /// <summary>
        /// Single-label form of GetPotentialAlphaBulletType without the case result: one or two
        /// letters, all in one case.
        /// </summary>
        private bool IsValidAlphaBullet(string potBulletText)
        {
            if (potBulletText.Length == 0 || potBulletText.Length > 2)
                return false;
            if (potBulletText.ToLower() != potBulletText && potBulletText.ToUpper() != potBulletText)
                return false;
            bool isAlpha = true;
            foreach (char c in potBulletText)
            {
                if (!char.IsLetter(c))
                {
                    isAlpha = false;
                    break;
                }
            }
            return isAlpha;
        }

        private BulletType GetPotentialDecimalBulletType(List<string> potBulletTexts)
        {
            if (potBulletTexts.Count == 0)
                return BulletType.Custom;

            bool isDecimal = true;
            foreach (string label in potBulletTexts)
            {
                if (label.Length == 0)
                {
                    isDecimal = false;
                    break;
                }
                foreach (char c in label)
                {
                    // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                    if (!char.IsDigit(c))
                    {
                        isDecimal = false;
                        break;
                    }
                }
                if (!isDecimal)
                    break;
            }
            if (isDecimal)
                return BulletType.Number;
            return BulletType.Custom;
        }

        /// <summary>
        /// Single-label form of GetPotentialDecimalBulletType: nonempty and all digits.
        /// </summary>
        private bool IsValidDecimalBullet(string potBulletText)
        {
            if (potBulletText.Length == 0)
                return false;
            bool isDecimal = true;
            foreach (char c in potBulletText)
            {
                if (!char.IsDigit(c))
                {
                    isDecimal = false;
                    break;
                }
            }
            return isDecimal;
        }

        /// <summary>
        /// Returns the value of a label such as "12." or "C)". The result is 0 for empty text, for
        /// Custom, or for a number that does not parse. Callers treat 0 as "not a bullet".
        /// </summary>
        public static int GetBulletNumber(string potBulletText, BulletType potBulletType)
        {
            if (potBulletText.Length == 0 || potBulletType == BulletType.Custom)
                return 0;

            // The text is cut at its earlier mark within the first 11 characters, as elsewhere, so
            // "12." becomes "12" and "C)" becomes "C". With no mark there, the whole text is
            // parsed.
            int parenIndex = potBulletText.IndexOf(")");
            if (parenIndex != -1 && parenIndex < 11)
                potBulletText = potBulletText.Substring(0, parenIndex);
            int periodIndex = potBulletText.IndexOf(".");
            if (periodIndex != -1 && periodIndex < 11)
            {
                if (parenIndex == -1 || periodIndex < parenIndex)
                    potBulletText = potBulletText.Substring(0, periodIndex);
            }

            // Types with no parser below, such as Hollow, leave the value at 0.
            int number = 0;
            // The type decides how the same text reads: "c" is 3 as AlphaLower and 100 as
            // RomanLower, because ParseRoman matches the single C at the hundreds place.
            if (potBulletType == BulletType.Number)
                int.TryParse(potBulletText, out number);
            else if (potBulletType == BulletType.AlphaLower || potBulletType == BulletType.AlphaUpper)
                number = ParseAlpha(potBulletText);
            else if (potBulletType == BulletType.RomanLower || potBulletType == BulletType.RomanUpper)
                number = ParseRoman(potBulletText);
            return number;
        }

        /// <summary>
        /// Rebuilds each native bullet as plain text with a typed label. Labels count from
        /// BulletStartIndex + 1.
        /// </summary>
        public List<string> GetPlainTextBullets()
        {
            List<string> plainBullets = new List<string>();
            // GetRtfBullets returns one RTF piece per native bullet item with links removed; only
            // each piece's plain text is used below.
            List<string> rtfBullets = GetRtfBullets();
            using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
            {
                int bulletNumber = BulletStartIndex;
                foreach (string bulletRtf in rtfBullets)
                {
                    // The label uses the object's own bulletType, not a type detected from the
                    // text. With a start index of 0 and Number, the items read "1. ...", "2. ..."
                    // and so on.
                    string bulletText = GetBulletTextForType(bulletType, bulletNumber + 1);
                    rtbCopy.Rtf = bulletRtf;
                    // Loading each piece into the same copy replaces its earlier content, so one
                    // control serves every item.
                    plainBullets.Add(bulletText + rtbCopy.Text);
                    bulletNumber++;
                }
            }
            return plainBullets;
        }

        /// <summary>
        /// Keeps only lines whose label yields a number. They are sorted by the detected type's
        /// order rather than by position in the text.
        /// </summary>
        public List<string> GetManualPlainTextBullets()
        {
            List<string> potentialLines = GetPotentialBulletLines();
            // The type is detected from whole lines; GetPotentialBulletType cuts each at its first
            // mark.
            BulletType potentialType = GetPotentialBulletType(potentialLines);
            List<string> bullets = new List<string>();
            // If the lines mix label kinds, the type is Custom, GetBulletNumber gives 0 for every
            // line, and the result is empty.
            foreach (string line in potentialLines)
            {
                if (GetBulletNumber(line, potentialType) != 0)
                    bullets.Add(line);
            }
            // The comparer is built for the detected type so it can order labels of that kind.
            ManualBulletStringComparer comparer = new ManualBulletStringComparer(potentialType);
            bullets.Sort(comparer);
            return bullets;
        }

        public List<string> GetManualPlainTextBulletTexts()
        {
            List<string> bulletTexts = new List<string>();
            // Same filter as GetManualPlainTextBullets but on the labels alone, taken line by line
            // and kept in text order without sorting.
            List<string> potentialBullets = GetPotentialBulletTexts();
            BulletType potentialType = GetPotentialBulletType(potentialBullets);
            foreach (string bulletText in potentialBullets)
            {
                if (GetBulletNumber(bulletText, potentialType) != 0)
                    bulletTexts.Add(bulletText);
            }
            return bulletTexts;
        }

        /// <summary>
        /// Returns the first nonzero label value, or 0 when no label is found.
        /// </summary>
        public int GetBulletStart()
        {
            int bulletStart = 0;
            List<string> potentialBullets = GetPotentialBulletTexts();
            // For example, labels "c)" and "d)" give AlphaLower and a start of 3.
            BulletType potentialType = GetPotentialBulletType(potentialBullets);
            foreach (string bulletText in potentialBullets)
            {
                bulletStart = GetBulletNumber(bulletText, potentialType);
                if (bulletStart != 0)
                    break;
            }
            return bulletStart;
        }

        public string GetManualNonBulletPlainText()
        {
            StringBuilder plainText = new StringBuilder();
            List<string> nonBulletLines = GetNonBulletLines(true);
            // Only lines before the first valid bullet line are collected, so this is the text
            // that leads into the list.
            foreach (string line in nonBulletLines)
            {
                // No separator is written until some text exists, so leading blank lines vanish;
                // blank lines after that each add a line break.
                if (plainText.Length != 0)
                    plainText.Append("\r\n");
                plainText.Append(line);
            }
            return plainText.ToString();
        }
       
        #region RichEditControl bullet type to ScreenObjectText bullet type conversions

        /// <summary>
        /// Values not listed here, including none, map to Custom.
        /// </summary>
        public static BulletType RichEditControlBulletToInteractBulletType(int richEditBulletType)
        {
            // BULLET_NONE has no case and falls to default, so it maps to Custom, matching the
            // reverse mapping below.
            switch (richEditBulletType)
            {
                case RichEditControl.BULLET_INTERACT:
                    return BulletType.Hollow;
                case RichEditControl.BULLET_ARABIC:
                    return BulletType.Number;
                case RichEditControl.BULLET_ALPHA_LOWER:
                    return BulletType.AlphaLower;
                case RichEditControl.BULLET_ALPHA_UPPER:
                    return BulletType.AlphaUpper;
                case RichEditControl.BULLET_ROMAN_LOWER:
                    return BulletType.RomanLower;
                case RichEditControl.BULLET_ROMAN_UPPER:
                    return BulletType.RomanUpper;
                default:
                    return BulletType.Custom;
            }
        }

        /// <summary>
        /// Unknown types fall back to the hollow bullet.
        /// </summary>
        public static int InteractBulletToRichEditBulletType(BulletType richEditBulletType)
        {
            switch (richEditBulletType)
            {
                // Custom is the no-bullet value, so callers that clear bullets pass Custom here.
                case BulletType.Custom:
                    return RichEditControl.BULLET_NONE;
                case BulletType.Hollow:
                    return RichEditControl.BULLET_INTERACT;
                case BulletType.Number:
                    return RichEditControl.BULLET_ARABIC;
                case BulletType.AlphaLower:
                    return RichEditControl.BULLET_ALPHA_LOWER;
                case BulletType.AlphaUpper:
                    return RichEditControl.BULLET_ALPHA_UPPER;
                case BulletType.RomanLower:
                    return RichEditControl.BULLET_ROMAN_LOWER;
                case BulletType.RomanUpper:
                    return RichEditControl.BULLET_ROMAN_UPPER;
                default:
                    return RichEditControl.BULLET_INTERACT;
            }
        }

        #endregion
        #endregion
        #region RTF
        // This is the basic RTF text stored in this object.
        private string rtf = "";

        /// <summary>
        /// Returns the text as RTF in Arial 72 pt, optionally centred.
        /// </summary>
        public string CreateRichTextFromText(string text, bool center)
        {
            // A throwaway copy does the formatting, so the live control is not touched.
            string rtf = string.Empty;
            using (RichTextBox rtb = CreateTextControlCopy())
            {
                rtb.Text = text;
                // The class's SelectAll reaches past the last character to the final paragraph
                // mark, so the centring applies to the last line too.
                this.SelectAll(rtb);
                rtb.SelectionFont = new Font("Arial", 72.0F, FontStyle.Regular);
                if(center)
                { rtb.SelectionAlignment = HorizontalAlignment.Center; }
                this.DeselectAll(rtb);
                rtf = rtb.Rtf;
            }
            return rtf;
        }

        #endregion

        #region Bullet

        // The bullet characters embedded in the text
        private BulletType bulletType = BulletType.Custom;

        #endregion
        #region Width adjustment globals

        /// <summary>
        /// Characters per display line from the last measurement, such as [10, 7]. Saved as
        /// LineLengths and used by AdjustWidth to reproduce the same wrapping at other widths and
        /// zooms.
        /// </summary>
        private List<int> m_lineWidths = new List<int>();
        /// <summary>
        /// Set once DoInitialWidthAdjustment has fitted the edit control, so that fit happens once;
        /// copied by SetPropertiesToClone.
        /// </summary>
        private bool widthAdjusted = false;
        #endregion

        #region Fields

        /// <summary>
        /// Drawn to the left of each marked answer bullet; its measured width also widens
        /// SelectionDeviceBounds.
        /// </summary>
        private const string CORRECT_ANSWER_MARKER = "*";

        /// <summary>
        /// Cleared by the RTF setter and by EndEdit, and set again by EndEdit when the control
        /// still reports unsaved edits.
        /// </summary>
        private bool m_textModified = false;
        private System.Windows.Forms.BorderStyle borderStyle;
        protected System.Drawing.Color color;
        protected System.Drawing.Font font;
        /// <summary>
        /// Every SetBulletType call numbers from this value plus 1, so 0 starts lists at 1, A or i.
        /// </summary>
        private int m_nBulletStartIndex = 0;
        /// <summary>
        /// Raw flag; IsEmptyTemplate combines it with IsTemplate and the non-dynamic check.
        /// </summary>
        private bool m_bEmptyTemplate = false;
        /// <summary>
        /// ID for the next link made by CreateLinkHandler; GetLinks sets it again whenever it
        /// parses a link.
        /// </summary>
        private int nextLinkID = 0;
        /// <summary>
        /// Hold values typed into the property grid's selection entries until
        /// propertyGrid1_PropertyValueChanged applies them to the selection.
        /// </summary>
        private System.Drawing.Color dummySelectionColor;
        private System.Drawing.Font dummySelectionFont;
        /// <summary>
        /// Holds the rotation while it is set to 0 for editing or for the scrollable presentation
        /// copy; EndEdit, FinishEndEdit and HidePresentationControl put it back.
        /// </summary>
        private float prvRotation = 0;
        /// <summary>
        /// Static, so it is shared by every instance and by both VScroll handlers.
        /// </summary>
        private static bool inVScroll = false;

        protected System.Drawing.Point location = new System.Drawing.Point(0, 0);
        /// <summary>
        /// Set to the number of Bullet elements read by Deserialize.
        /// </summary>
        private int m_nBullets = 1;
        /// <summary>
        /// Written as the EndMark attribute of Bullets and read back on load.
        /// </summary>
        private string m_endMark = ")";
        /// <summary>
        /// There is one flag per answer bullet. BitArray.Set throws for an index of 6 or more.
        /// </summary>
        private BitArray m_pMarkedBullets = new BitArray(6);
        /// <summary>
        /// Decides bullet handling, answer marks, and the behaviour of the dynamic types that fill
        /// their text from the state and document.
        /// </summary>
        private TextSubType templateType = TextSubType.Body1;
        /// <summary>
        /// Any nonempty value makes the object a template, and the text goes back to it when
        /// editing leaves the object blank.
        /// </summary>
        private string m_placeholderText = "";
        /// <summary>
        /// Starts and lengths count characters in the control text, including the hidden tag
        /// characters of earlier links; Serialize writes them tag-free.
        /// </summary>
        private List<TextExternalDocumentLink> externalDocumentLinks = new List<TextExternalDocumentLink>();
        /// <summary>
        /// Shows link names while the pointer hovers on a link; disposed by the finalizer.
        /// </summary>
        private ToolTip linkToolTip = new ToolTip();
        private DateTime toolTipStart = DateTime.Now.Subtract(new TimeSpan(0, 0, 2));

        private delegate void SingleArgMethod(object arg);

        #endregion

        #region Properties

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set 
            { base.IsSelected =  value;
              // Selecting or deselecting drops only the selected span and keeps the caret where it
              // was.
              this.SelectionLength = 0;
            }
        }

        [Browsable(false)]
        public BorderStyle BorderStyle
        {
            set
            {
                // The value is kept even with no control, so CreateTextControl can apply it to a
                // new one.
                borderStyle = value;
                if (m_editTextControl != null)
                    m_editTextControl.BorderStyle = value;
            }

            get
            {
                return borderStyle;
            }
        }

        [Browsable(false)]
        public BulletType BulletType
        {
            get { return bulletType; }
            set { bulletType = value; }
        }

        [Browsable(false)]
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                if (m_editTextControl != null)
                {
                    ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
                }
            }
        }

        [Browsable(false)]
        public Font Font
        {
            get
            {
                return font;
            }

            set
            {
                font = value;

                if (m_editTextControl != null)
                {
                    ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
                }
            }
        }

        /// <summary>
        /// A width change makes the cached paint control and the line widths stale, so both are
        /// rebuilt. A move only moves the paint control.
        /// </summary>
        [Browsable(false)]
        public override RectangleF Bounds
        {
            get
            {
                return base.Bounds;
            }
            set
            {
                // Compared before base.Bounds changes, since afterwards both widths are equal.
                bool fAdjustUnscaledLineLengths = (this.Bounds.Width != value.Width);
                
                base.Bounds = value;

                if (m_editTextControl != null)
                {
                    ScaleFactor sf = ScaleFactor.OneToOne;
                    // Without a workspace the control is placed at the logical bounds, rounded, at
                    // 1:1.
                    if (ScreenObject.Workspace != null)
                    {
                        sf = ScreenObject.Workspace.ContentAreaScaleFactor;
                    }
                    // Flags the control to recompute its height for the new size.
                    if (TextControl != null)
                        TextControl.UpdateHeightNeeded = true;
                    if (ScreenObject.Workspace != null)
                    {
                        // The workspace converts the logical rectangle to device pixels at the
                        // current zoom.
                        m_editTextControl.Bounds = ScreenObject.Workspace.RectangleToDevice(value);
                    }
                    else
                    {
                        m_editTextControl.Bounds = Rectangle.Round(value);
                    }
                }

                if (fAdjustUnscaledLineLengths)
                {
                    // Disposing the cached copy makes Draw build and fit a fresh one at the next
                    // paint; the widths are then measured again at the new width.
                    this.DisposePaintTextControl();
                    this.UpdateLineWidths();
                }
                else
                {
                    // Without a width change the cached copy's wrapping still holds, so it only
                    // needs to follow the control.
                    if (this.m_paintTextControl != null)
                        this.m_paintTextControl.Location = this.m_editTextControl.Location;
                }
               
            }
        }

        public void DisposePaintTextControl()
        {
            // Draw rebuilds the copy on its next call when this field is null.
            if (m_paintTextControl == null)
                return;
            m_paintTextControl.Dispose();
            m_paintTextControl  = null;

        }
        /// <summary>
        /// With answer marks present, the area grows to the left by the width of the mark drawn
        /// before the first line.
        /// </summary>
        public override Rectangle SelectionDeviceBounds
        {
            get
            {
                Rectangle bounds = base.SelectionDeviceBounds;

                //
                // If we have manual answer marks, adjust the device bounds
                // to incorporate the space needed to paint the mark characters
                //
                if (HasHanswerMark() && m_editTextControl != null)
                {
                    // 1:1 is used when there is no workspace or no document view.
                    ScaleFactor scaleFactor = ScaleFactor.OneToOne;                    
                    if (ScreenObject.Workspace != null && ScreenObject.Workspace.DocumentView != null)
                    {
                        scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;                        
                    }
                    
                    using (Graphics g = m_editTextControl.CreateGraphics())
                    {
                        // SelectionFont is null when the selection mixes fonts; the control's own
                        // font is used then.
                        Font font = m_editTextControl.SelectionFont;

                        if (font == null)
                            font = m_editTextControl.Font;

                        // The mark is measured at the zoomed size, so at 50% a 24 pt font measures
                        // it at 12 pt.
                        float sizeInPoints = scaleFactor.ScaleScalar(font.Size);
                        using (Font displayfont = new Font(font.FontFamily, sizeInPoints, font.Style))
                        {
                            // The bounds grow to the left by the mark width and keep their right
                            // edge.
                            int widthInPixels = GetWidthPixels(CORRECT_ANSWER_MARKER, g, displayfont);
                            bounds.X -= widthInPixels;
                            bounds.Width += widthInPixels;
                        }
                    }
                }                

                return bounds;
            }
        }

        /// <summary>
        /// Marks count only for AnswerChoices text.
        /// </summary>
        private bool HasHanswerMark()
        {
            if (templateType != TextSubType.AnswerChoices)
                return false;

            // Any set flag in the array counts.
            for(int i=0;i<m_pMarkedBullets.Count;i++)
            {
                if (m_pMarkedBullets[i])
                    return true;
            }

            return false;
        }
        // See Position class
        [Browsable(false)]
        public override Position Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;

                // The control follows the object's position in device coordinates, and the cached
                // paint copy follows the control.
                if (m_editTextControl != null)
                    m_editTextControl.Location =
                        ScreenObject.Workspace.PointToDevice(
                        position.ToPoint());

                if (m_paintTextControl != null)
                    m_paintTextControl.Location = m_editTextControl.Location;
            }
        }

        /// <summary>
        /// While a control exists, the control's RTF is the current text and the stored field can
        /// lag behind it.
        /// </summary>
        [Browsable(false)]
        public string RTF
        {
            get
            {
                if (m_editTextControl != null)
                    return m_editTextControl.Rtf;
                return rtf;
            }
            set
            {
                // The field is written even while a control exists, so both agree right after a
                // set.
                rtf = value;

                if (this.m_editTextControl != null)
                {
                    // Loading RTF sets the modified flags on the control. They are cleared here so
                    // a plain load is not taken for a user edit.
                    this.m_editTextControl.Rtf = value;
                    // The new RTF may change bullets or fonts, so the hanging indent is recomputed
                    // before the modified flags are cleared.
                    this.SetBulletIndent();
                    this.m_textModified = false;
                    this.m_editTextControl.TextModified = false;
                }
            }
        }
        /// <summary>
        /// Get/Set placeholder text.  This is required for the slide object to show 
        /// the text appropriately in the outline view
        /// </summary>
        [Browsable(false)]
        public string PlaceholderText
        {
            get { return m_placeholderText; }
            set { m_placeholderText = value; }
        }

        public string FixedText
        {
            get;
            set;
        }

        private bool m_scrollable = false;
        /// <summary>
        /// Get/set if the text area will allow scrolling.
        /// </summary>
        public bool Scrollable
        {
            get { return m_scrollable; }
            set 
            { 
                // The flag is kept for controls made later by CreateTextControl and
                // CreateTextControlCopy.
                m_scrollable = value;
                if (m_editTextControl != null)
                {
                    if (value)
                    {
                        m_editTextControl.ScrollBars = RichTextBoxScrollBars.Vertical;
                    }
                    else
                    {
                        m_editTextControl.ScrollBars = RichTextBoxScrollBars.None;
                    }
                }
            }
        }
        [Browsable(false)]
        public bool IsTemplate
        {
            // Having placeholder text is what makes the object a template.
            get { return m_placeholderText.Length > 0; }
        }
        public bool IsEmptyTemplate
        {
            // Dynamic types never count as empty templates, even with the flag set, so Paint gives
            // them no dashed outline.
            get { return (IsTemplate && m_bEmptyTemplate && !IsDynamicTextSubType()); }
            set { m_bEmptyTemplate = value; }
        }

        // Whether or not the user can modify a text object
        private bool readOnly = false;
        [Browsable(false)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                if (m_editTextControl != null)
                {
                    m_editTextControl.ReadOnly = value;
                }
            }
        }

        [Browsable(false)]
        public HorizontalAlignment SelectionAlignment
        {
            get
            {
                // Left is reported when no control exists; setting then does nothing.
                if (m_editTextControl != null)
                    return m_editTextControl.SelectionAlignment;
                return HorizontalAlignment.Left;
            }

            set
            {
                if (m_editTextControl != null)
                    m_editTextControl.SelectionAlignment = value;
            }
        }

        [Browsable(false)]
        public TextAlignment TextAlignment
        {
            set
            {
                // Other TextAlignment values leave the alignment unchanged.
                if (value == TextAlignment.Left)
                    SelectionAlignment = HorizontalAlignment.Left;
                else if (value == TextAlignment.Center)
                    SelectionAlignment = HorizontalAlignment.Center;
                else if (value == TextAlignment.Right)
                    SelectionAlignment = HorizontalAlignment.Right;
            }
        }

        [Browsable(false)]
        public Color SelectionColor
        {
            get { return m_editTextControl.SelectionColor; }
            set
            {
                // The colour is also kept in the color field, which CreateTextControl passes to a
                // new control.
                color = value;

                if (m_editTextControl != null)
                    m_editTextControl.SelectionColor = value;
            }
        }

        [DisplayName("Selection Font Color")]
        [Category("Properties")]
        public Color DummySelectionColor
        {
            // Reading shows the live selection colour; writing only stores the value until
            // propertyGrid1_PropertyValueChanged applies it.
            get { return m_editTextControl.SelectionColor; }
            set {
                dummySelectionColor = value; 
            }
        }


        [Browsable(false)]
        public Font SelectionFont
        {
            get
            {
                return m_editTextControl.SelectionFont;
            }
            set
            {
                // The font is also kept in the font field.
                font = value;

                if (m_editTextControl != null)
                    m_editTextControl.SelectionFont = value;
            }
        }
        [DisplayName("Selection Font")]
        [Category("Style")]
        public Font DummySelectionFont
        {
            // Reading shows the live selection font; writing only stores the value for
            // propertyGrid1_PropertyValueChanged.
            get
            {
                return m_editTextControl.SelectionFont;
            }
            set
            {
                dummySelectionFont = value;
            }
        }
        [Browsable(false)]
        public int SelectionStart
        {
            get
            {
                return m_editTextControl.SelectionStart;
            }

            set
            {
                if (m_editTextControl != null)
                    m_editTextControl.SelectionStart = value;
            }
        }
        [Browsable(false)]
        public int SelectionLength
        {
            get
            {
                return m_editTextControl.SelectionLength;
            }
            set
            {
                if (m_editTextControl != null)
                    m_editTextControl.SelectionLength = value;
            }
        }
        [Browsable(false)]
        public List<int> LineWidths
        {
            get
            {
                // The same list object is handed out and taken in, not a copy, so changing it
                // changes the saved widths.
                return m_lineWidths;
            }

            set
            {
                m_lineWidths = value;
            }
        }

        [Browsable(false)]
        public override ObjectSize ObjectSize
        {
            get
            {
                return base.ObjectSize;
            }

            set
            {
                base.ObjectSize = value;
                if (m_editTextControl != null)
                {
                    ScaleFactor scaleFactor = ScreenObject.Workspace.ContentAreaScaleFactor;
                    // The control size is the logical size scaled by the current zoom and rounded.
                    m_editTextControl.Size = Size.Round(scaleFactor.ScaleSize(base.ObjectSize.ToSize()));
                }
            }
        }

        [Browsable(false)]
        public System.Drawing.Point Loaction
        {
            get { return location; }
            set
            {
                    // Stores the point and moves the control to its device position; the tracker
                    // knobs follow.
                    location = value;
                if (m_editTextControl != null)
                {
                    
                    m_editTextControl.Location = ScreenObject.Workspace.PointToDevice(location);
                }
                if (m_tracker != null)
                {
                    m_tracker.RepositionKnobs();
                }
            }
        }

        /// <summary>
        /// Switching to InfoBullets or AnswerChoices puts native bullets on every line.
        /// AnswerChoices first removes labels typed by hand so each line does not end up with two
        /// labels. Any other type removes bullets and the hanging indent.
        /// </summary>
        [Browsable(false)]
        public TextSubType TemplateType
        {
            get { return templateType; }
            set 
            { 
                // Changing and changed notifications frame the whole update.
                OnScreenObjectChanging();
                templateType = value;

                if (m_editTextControl != null)
                {
                    // The selection is saved because the bullet steps below select all text.
                    int selStart = m_editTextControl.SelectionStart;
                    int selLength = m_editTextControl.SelectionLength;
                    Rectangle oldBounds = this.SelectionDeviceBounds;

                    LorvatorRichTextBox rtb = m_editTextControl;
                    rtb.Invalidate();
                    rtb.SelectAll();
                    if (templateType == TextSubType.InfoBullets ||
                        templateType == TextSubType.AnswerChoices)
                    {
                        if (templateType == TextSubType.InfoBullets)
                        {
                            // InfoBullets keeps any type already chosen; only Custom, meaning
                            // none, becomes the hollow bullet.
                            if (bulletType == BulletType.Custom)
                            {
                                bulletType = BulletType.Hollow;
                            }

                            // Native bullets go on every selected line, numbered from the start
                            // index plus 1.
                            RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(bulletType),
                                this.m_nBulletStartIndex + 1);
                        }
                        else
                        {
                            // Answer choices need a text label, so Custom and graphical bullets
                            // become A, B, C.
                            if (bulletType == BulletType.Custom || TextConfigWidget.IsGraphicalBullet(bulletType))
                            {
                                bulletType = BulletType.AlphaUpper;
                            }

                            // Labels are expected in the same numbering the native bullets will
                            // show, so with AlphaUpper and a start index of 0 a typed "A) " on the
                            // first line is removed before "A)" is drawn natively.
                            RemoveManualBullets(rtb, bulletType, this.m_nBulletStartIndex + 1);

                            // Removing labels changed the text length, so everything is selected
                            // again.
                            rtb.SelectAll();
                            RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(bulletType),
                                this.m_nBulletStartIndex + 1);
                        }

                    }
                    else
                    {
                        RichEditControl.SetBulletType(rtb, RichEditControl.BULLET_NONE, this.m_nBulletStartIndex + 1);
                        // With no bullets left there is nothing to hang from, so the indent goes
                        // to 0.
                        rtb.SelectionHangingIndent = 0;
                    }

                    rtb.DeselectAll();
                    SetBulletIndent();
                    // Storing through RTF reloads the control, recomputes the indent again and
                    // clears the modified flags.
                    RTF = rtb.Rtf;

                    // Dynamic types rewrite their text from the current state and become
                    // scrollable; StateTitle stays editable.
                    if (IsDynamicTextSubType())
                    {
                        m_editTextControl.SelectionStart = selStart;
                        m_editTextControl.SelectionLength = selLength;
                        SwitchToDynamicTemplateType();
                    }
                    else
                    {
                        // Other types go back to editable, non-scrolling text.
                        ReadOnly = false;
                        Scrollable = false;
                    }

                    Rectangle newBounds = this.SelectionDeviceBounds;
                    // The union covers the area before and after, so a mark that moved or
                    // disappeared is repainted.
                    Rectangle invalidationRect = Rectangle.Union(oldBounds, newBounds);

                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidationRect);                    
                    rtb.Invalidate();
                    m_editTextControl.Focus();
                    // Dynamic types restore the selection before SwitchToDynamicTemplateType,
                    // which sets it itself as it rewrites the text. Other types restore it after
                    // focusing.
                    if (!IsDynamicTextSubType())
                    {
                        m_editTextControl.SelectionStart = selStart;
                        m_editTextControl.SelectionLength = selLength;
                    }
                }
                // Widths are measured again after the bullet change; without a control this does
                // nothing.
                UpdateLineWidths();
                
                OnScreenObjectChanged(); 
            }
        }

        [Browsable(false)]
        public string Text
        {
            get
            {
                // Without a control the text is rebuilt from the stored RTF; setting then does
                // nothing.
                if (m_editTextControl == null)
                    return PlainText;
                return m_editTextControl.Text;
            }
            set
            {
                if (m_editTextControl != null)
                    m_editTextControl.Text = value;
            }
        }

        [Browsable(false)]
        public string SelectedText
        {
            get
            {
                if (m_editTextControl == null)
                    return "";
                return m_editTextControl.SelectedText;
            }
            set
            {
                if (m_editTextControl != null)
                    m_editTextControl.SelectedText = value;
            }
        }

        [Browsable(false)]
        public string PlainText
        {
            get
            {
                // A throwaway copy renders the stored RTF so the text matches what a control would
                // show.
                if (m_editTextControl != null)
                    return m_editTextControl.Text;

                string plainText;
                using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
                {
                    rtbCopy.Rtf = rtf;
                    plainText = rtbCopy.Text;
                }
                return plainText;
            }
        }

        [Browsable(false)]
        public LorvatorRichTextBox TextControl
        {
            get { return m_editTextControl; }
            set { m_editTextControl = value; }
        }

        [Browsable(false)]
        protected bool TextModified
        {
            get { return m_textModified; }
            set { m_textModified = value; }
        }

        [Browsable(false)]
        public int BulletsCapacity
        {
            get { return m_nBullets; }
            set { m_nBullets = value; }
        }

        [Browsable(false)]
        public int BulletStartIndex
        {
            get { return m_nBulletStartIndex; }
            set { m_nBulletStartIndex = value; }
        }

        [Browsable(false)]
        public string EndMark
        {
            get { return m_endMark; }
            set { m_endMark = value; }
        }

        public List<TextExternalDocumentLink> ExternalDocumentLinks
        {
            get { return externalDocumentLinks; }
            set { externalDocumentLinks = value; }
        }

        #endregion Properties

 
        #region Construction and Initialization

        // Construct unusable text object (needs initialization and RTF setting)
        public ScreenObjectText()
        {
        }

        // Construct a non-template text object
        public ScreenObjectText(string rtf)
        {
            // Plain text is compatible as is with RTF text
            this.rtf = rtf;
        }

        // Destructor
        ~ScreenObjectText()
        {
            this.linkToolTip.Dispose();
        }

        // Clone this object and return a copy
        public override object Clone()
        {
            ScreenObjectText screenObject = new ScreenObjectText();
            SetPropertiesToClone(screenObject);
            return screenObject;
        }

        /// <summary>
        /// The line widths, mark flags and links are copied, so the clone shares no list with this
        /// object.
        /// </summary>
        protected override void SetPropertiesToClone(ScreenObject screenObject)
        {
            base.SetPropertiesToClone(screenObject);

            // The copy is marked as initializing while its fields are filled and unmarked at the
            // end.
            screenObject.Initializing = true;

            ScreenObjectText text = (ScreenObjectText)screenObject;

            text.rtf = this.rtf;
            text.borderStyle = this.borderStyle;
            text.bulletType = bulletType;
            text.color = this.color;
            text.font = this.font;
            text.m_lineWidths = new List<int>(this.m_lineWidths);
            text.widthAdjusted = this.widthAdjusted;
            text.location = this.location;
            // The copy has no control yet, so these setters only store the values.
            text.Position = Position;
            text.ObjectSize = ObjectSize;
            text.m_nBullets = m_nBullets;
            text.m_nBulletStartIndex = this.m_nBulletStartIndex;
            text.m_endMark = this.m_endMark;
            text.templateType = this.templateType;
            text.m_bEmptyTemplate = this.m_bEmptyTemplate;
            text.PlaceholderText = this.PlaceholderText;
            text.m_pMarkedBullets = new BitArray(this.m_pMarkedBullets);
            text.readOnly = this.readOnly;
            text.m_scrollable = this.m_scrollable;

            foreach (TextExternalDocumentLink link in this.externalDocumentLinks)
                text.externalDocumentLinks.Add((TextExternalDocumentLink)link.Clone());

            screenObject.Initializing = false;
        }

        protected override void CreateTracker()
        {
            m_tracker = new ScreenObjectTextTracker(this);
        }

        // Draw the container editor
        public override void Paint(PaintEventArgs e)
        {

            #region Render text horizontally, when vertical,
            // The graphics state is saved and restored at the end, so the object's transform does
            // not carry into later painting.
            GraphicsState g = e.Graphics.Save();
            e.Graphics.Transform = Transform;
            

            // An empty template shows a dashed outline unless it is selected, when the tracker is
            // drawn instead.
            if (IsEmptyTemplate && !IsSelected)
            {
                using (Pen p = new Pen(Color.Black))
                {
                    p.DashStyle = DashStyle.Custom;
                    p.DashPattern = new float[] { 4, 4 };
                    var thisDeviceBounds = this.DeviceBounds;

                    // Shrinking by one keeps the pen's right and bottom edges inside the bounds.
                    thisDeviceBounds.Width -= 1;
                    thisDeviceBounds.Height -= 1;

                    e.Graphics.RenderingOrigin = new System.Drawing.Point
                        (thisDeviceBounds.Left,thisDeviceBounds.Top);
                    e.Graphics.DrawRectangle(p, thisDeviceBounds);
                }
            }
            // Parent is null when not editing, and then the static copy is drawn. While editing,
            // the control sits on the container and paints itself.
            if (m_editTextControl != null && m_editTextControl.Parent == null)
            {
                // A shown presentation copy also paints itself, so the static drawing is skipped
                // then.
                if (m_presentationScrollableControl == null ||
                    m_presentationScrollableControl.Parent == null)
                {
                    Rectangle r = m_editTextControl.Bounds;
                    // Allows up to 20 extra pixels so a line cut at the bottom edge is still
                    // drawn.
                    int visHeight = GetVisibleHeight(m_editTextControl, 20);
                    r.Height = visHeight;
                    // Draw uses a cached, scaled copy; the zoom factor decides its scale when it
                    // is built.
                    Draw(e.Graphics, r, m_editTextControl.ZoomFactor);
                }

            }
            #endregion
            #region tracker
            // The tracker is drawn only while selected.
            if (IsSelected)
                m_tracker.Draw(e.Graphics);
            #endregion

            // Answer marks are drawn in every case, offset by the content area's position.
            this.PaintAnswerMarks(
                m_editTextControl, 
                e.Graphics, 
                ScreenObject.Workspace.ContentAreaScaleFactor,
                ScreenObject.Workspace.ContentAreaClientRectangle.Location);
            e.Graphics.Restore(g);
        }

        /// <summary>
        /// Steps down one pixel at a time from the control's bottom until the character under the
        /// point changes, for at most maxIncrease steps. It returns the height found.
        /// </summary>
        private static int GetVisibleHeight(LorvatorRichTextBox rtb, int maxIncrease)
        {
            int height = rtb.Bounds.Height;
            Point ret = new Point(0, height);
            int curIndex = rtb.GetCharIndexFromPos(ret);
            // With a positive maxIncrease the result is always above the control height: for a
            // 100-pixel box and 20, it lies between 101 and 120.
            while (ret.Y < height + maxIncrease)
            {
                ret.Y += 1;
                int index = rtb.GetCharIndexFromPos(ret);
                if (index != curIndex)
                    break;
            }
            return ret.Y;

        }

        /// <summary>
        /// Draws the answer mark to the left of each marked bullet, at the bullet's hanging indent
        /// (or its measured indent) plus the mark width. It uses the font and colour of the
        /// bullet's first character, scaled to the zoom.
        /// </summary>
        private void PaintAnswerMarks(RichTextBox rtb, Graphics g, ScaleFactor sf, PointF drawingOffset)
        {
            // Count is the array length, fixed at 6 here, not the number of marked bullets.
            if (m_pMarkedBullets.Count == 0 || rtb == null)
                return;

            #region Paint Answer Marks

            for (int i = 0; i < m_pMarkedBullets.Count; i++)
            {
                if (!m_pMarkedBullets[i])
                    continue;

                // Flag i stands for bullet i, counted from 0.
                int charIndex = 0;
                if (templateType == TextSubType.AnswerChoices)
                {
                    // Other text types put every mark at character 0.
                    charIndex = GetBulletCharIndex(i);
                }
                Point p = rtb.GetPositionFromCharIndex(charIndex);
                // SetBulletIndent gives every line one hanging indent, so the selection's value
                // stands for all lines; with none, the bullet's own start is measured.
                if (rtb.SelectionHangingIndent > 0)
                {
                    p.X -= sf.ScaleScalar(rtb.SelectionHangingIndent);
                }
                else
                {
                    // GetBulletIndent measures on a fresh copy, so this control's layout is not
                    // changed.
                    p.X -= sf.ScaleScalar(GetBulletIndent(i));
                }

                RectangleF r = Bounds;
                if (sf.Ratio != 1.0)
                    r = sf.ScaleRectangle(Bounds);

                // Adding the scaled object location, rounded half up, and then the drawing offset
                // turns the control-relative point into drawing coordinates.
                PointF pos = r.Location;
                p.Offset(new Point((int)(pos.X + 0.5),
                    (int)(r.Location.Y + 0.5)));
                p.Offset(Point.Round(drawingOffset));
                Font font = null;
                Color markColor;
                // A copy is loaded with the same RTF, so reading the font and colour at charIndex
                // leaves rtb's selection alone.
                using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
                {
                    if (m_editTextControl != null)
                    {
                        rtbCopy.ForeColor = m_editTextControl.ForeColor;
                    }
                    rtbCopy.Rtf = rtb.Rtf;
                    rtbCopy.SelectionStart = charIndex;
                    font = rtbCopy.SelectionFont;
                    markColor = rtbCopy.SelectionColor;
                }
                if (font == null)
                    font = rtb.Font;

                // The font size is scaled to the zoom, as in SelectionDeviceBounds, so the mark
                // matches the displayed text.
                float sizeInPoints = sf.ScaleScalar(font.Size);
                using (Font displayfont = new Font(font.FontFamily, sizeInPoints, font.Style))
                {
                    int markWidth = GetWidthPixels(CORRECT_ANSWER_MARKER, g, displayfont);
                    // Moving left by the mark's width makes the mark end where the indent begins.
                    p.X -= markWidth;

                    using (SolidBrush sb = new SolidBrush(markColor))
                    {
                        g.DrawString(CORRECT_ANSWER_MARKER, displayfont, sb, p, StringFormat.GenericTypographic);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Measures with antialiasing and typographic layout, matching how the mark is drawn, and
        /// rounds half up.
        /// </summary>
        private int GetWidthPixels(string markChar, Graphics g, Font font)
        {
            // The hint is set on the caller's Graphics and stays set for its later drawing.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // Int32.MaxValue as the width keeps the text on one line.
            SizeF s1 = g.MeasureString(markChar, font,
                Int32.MaxValue, StringFormat.GenericTypographic);
            // Rounding is half up: 7.5 pixels gives 8, and 7.4 gives 7.
            Size sz1 = new Size((int)(s1.Width + 0.5), (int)(s1.Height + 0.5));
            return sz1.Width;
        }
        // Construct the control

        public override void InitializeControlProperties()
        {
            // Assigning RTF from the field pushes the stored text into the control and sets the
            // indent; links are then embedded again when the text lacks their tags.
            this.RTF = this.rtf;
            RecreateLinks();
            // Reassigning the border style pushes it to the control.
            this.BorderStyle = this.borderStyle;
        }
        public override Control ScreenObjectControl
        {
            get
            {
                return m_editTextControl;
            }
        }

        public override void DisposeObjectcontrol()
        {
            base.DisposeObjectcontrol();
            if (m_editTextControl != null)
            {
                // Handlers are detached before disposing, so the control no longer calls into this
                // object.
                m_editTextControl.LostFocus -= ScreenObjectRichTextBox_LostFocus;
                m_editTextControl.Leave -= m_textControl_Leave;
                m_editTextControl.LocationChanged -= m_textControl_LocationChanged;
                m_editTextControl.MouseDown -= m_textControl_MouseDown;
                m_editTextControl.MouseMove -= m_textControl_MouseMove;
                m_editTextControl.MouseUp -= m_textControl_MouseUp;
                m_editTextControl.KeyUp -= m_textControl_KeyUp;
                m_editTextControl.VScroll -= m_editTextControl_VScroll;
                m_editTextControl.Dispose();
                m_editTextControl = null;
            }
        }
        public override void CreateScreenObjectcontrol()
        {
            this.CreateTextControl();
        }
        public override void UpdateScreenObjectProperties()
        {

            if (TextControl != null)
            {
                // The control's zoom follows the workspace's content scale.
                if (ScreenObject.Workspace != null)
                    TextControl.ZoomFactor = (float)ScreenObject.Workspace.ContentAreaScaleFactor.Ratio;
            }
            base.UpdateScreenObjectProperties();
        }

        // Construct the text editor control
        public void CreateTextControl()
        {
            m_editTextControl = new LorvatorRichTextBox(Color);
            InitRichTextBoxProperties(m_editTextControl);
            m_editTextControl.ReadOnly = ReadOnly;
            m_editTextControl.ScrollBars = (Scrollable ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None);

            // This must follow control creation: assigning RTF loads the stored text into the new
            // control, sets the indent and clears the modified flags.
            RTF = rtf;

            // Reassigning the property pushes the stored border style to the new control.
            BorderStyle = borderStyle;

            m_editTextControl.LostFocus += ScreenObjectRichTextBox_LostFocus;
            m_editTextControl.Leave += m_textControl_Leave;
            m_editTextControl.LocationChanged += m_textControl_LocationChanged;
            m_editTextControl.MouseDown += m_textControl_MouseDown;
            m_editTextControl.MouseMove += m_textControl_MouseMove;
            m_editTextControl.MouseUp += m_textControl_MouseUp;
            m_editTextControl.KeyUp += m_textControl_KeyUp;

            // The back reference lets the control reach this object.
            m_editTextControl.ScreenObject = this;
            // The strip is rebuilt on every Opening. The one placeholder item keeps the strip from
            // being empty, so it still opens and raises Opening.
            m_editTextControl.ContextMenuStrip = new ContextMenuStrip();
            m_editTextControl.Disposed += delegate
                {
                    m_editTextControl.ContextMenuStrip.Dispose();
                };
            m_editTextControl.ContextMenuStrip.Items.Add("placeholder");
            m_editTextControl.ContextMenuStrip.Opening += ContextMenuStrip_Opening;

            m_editTextControl.LinkClicked += m_editTextControl_LinkClicked;
            m_editTextControl.VScroll += new EventHandler(m_editTextControl_VScroll);

            // The background is chosen against the slide colour so the text stays visible on it.
            SetBackgroundColor(m_editTextControl);
            
        }
        private void RecreateLinks()
        {
            // Tags are already embedded in the text, so recreating them would insert them twice.
            if (externalDocumentLinks.Count == 0 || Text.Contains(@"<Link ID="""))
                return;

            // The selection is saved because CreateLink works on the current selection.
            int selStart = this.m_editTextControl.SelectionStart;
            int length = this.m_editTextControl.SelectionLength;

            // Each link added earlier puts "##" and its XML into the text ahead of later links.
            // Later links are therefore shifted by 2 plus that XML length. For example, after a
            // 40-character tag the next link starts 42 characters later.
            int i, offset = 0;
            for (i = 0; i < externalDocumentLinks.Count; i++)
            {
                TextExternalDocumentLink link = externalDocumentLinks[i];
                // Saved starts are tag-free, so adding the running offset turns each into its
                // place in text that already holds earlier tags.
                m_editTextControl.SelectionStart = link.Start + offset;
                m_editTextControl.SelectionLength = link.Length;
                CreateLink(m_editTextControl, link.XmlString);
                offset += 2 + link.XmlString.Length;
            }
            m_editTextControl.SelectionStart = selStart;
            m_editTextControl.SelectionLength = length;
            // GetLinks rebuilds the list from the tagged text, with starts in tagged positions.
            GetLinks();
            // Storing the control's RTF keeps the embedded tags and clears the modified flags.
            RTF = m_editTextControl.Rtf;
        }
        /// <summary>
        /// When the text colour is within 25 of the slide background on each of R, G and B, the box
        /// uses the inverted text colour with the text's alpha. For example, text (250,250,250) on
        /// white gives a (5,5,5) box.
        /// </summary>
        private void SetBackgroundColor(RichTextBox rtbCopy)
        {
            if (ScreenObject.Workspace != null)
            {
                if ((ScreenObject.Workspace.Slide != null))
                {
                    // Selecting the first character lets SelectionColor report its colour.
                    rtbCopy.SelectionStart = 0;
                    rtbCopy.SelectionLength = 1;
                    Color slideBackColor = ScreenObject.Workspace.Slide.BackColor;
                    // Mono's RichTextBox has no selection colour while it holds no text: the box's
                    // own colour stands for it there.
                    Color selectionColor = rtbCopy.TextLength > 0 ? rtbCopy.SelectionColor : rtbCopy.ForeColor;
                    if ((Math.Abs(slideBackColor.R - selectionColor.R) < 25) && 
                        (Math.Abs(slideBackColor.G - selectionColor.G) < 25) &&
                        (Math.Abs(slideBackColor.B - selectionColor.B) < 25))
                    {
                        // ~ flips every bit of the ARGB value, inverting R, G and B and also
                        // alpha; the next line puts back the text's alpha.
                        slideBackColor = Color.FromArgb(~selectionColor.ToArgb());
                        slideBackColor = Color.FromArgb(selectionColor.A, slideBackColor);
                    }
                    // The selection is collapsed, which leaves the caret at 0.
                    rtbCopy.SelectionLength = 0;
                    rtbCopy.BackColor = slideBackColor;
                }
            }
        }

        void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Items are rebuilt on each opening, so the enabled states reflect the current
            // selection and link.
            m_editTextControl.ContextMenuStrip.Items.Clear();
            AddAdditionalContextMenuStripItems(m_editTextControl.ContextMenuStrip);
        }

        void m_textControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Binds the property grid to this object on each click.
            ScreenObject.Workspace.bindingPropertyGrid(this);
        }

        /// <summary>
        /// Converts the point from text box coordinates through screen and container coordinates
        /// into logical coordinates, so the base handler sees the same units as clicks outside the
        /// box.
        /// </summary>
        void m_textControl_MouseMove(object sender, MouseEventArgs e)
        {
            Point mouseLoc = new Point(e.X, e.Y);
            Point screenMousePosition = TextControl.PointToScreen(mouseLoc);
            Point containerPoint = ScreenObject.Workspace.ScreenObjectsContainer.PointToClient(screenMousePosition);
            Point controlPosition = ScreenObject.Workspace.PointToLogical(containerPoint);
            this.OnMouseMove(sender, new MouseEventArgs(e.Button, e.Clicks, controlPosition.X, controlPosition.Y, e.Delta));
        }

        void m_textControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Same conversion as in MouseMove, so OnMouseUp gets logical coordinates and can open
            // a link under the pointer.
            Point mouseLoc = new Point(e.X, e.Y);
            Point screenMousePosition = TextControl.PointToScreen(mouseLoc);
            Point containerPoint = ScreenObject.Workspace.ScreenObjectsContainer.PointToClient(screenMousePosition);
            Point controlPosition = ScreenObject.Workspace.PointToLogical(containerPoint);
            this.OnMouseUp(sender, new MouseEventArgs(e.Button, e.Clicks, controlPosition.X, controlPosition.Y, e.Delta));
        }

        private void m_textControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Binds the property grid to this object again after each key.
            ScreenObject.Workspace.bindingPropertyGrid(this);
        }

        // Create a copy of the text control with the proper font and color used for
        // text editing, and printing
        public LorvatorRichTextBox CreateTextControlCopy()
        {
            // Each call returns a new, unparented control with no text; the caller sets Rtf and
            // disposes it, as the using blocks here do.
            LorvatorRichTextBox rtbCopy = new LorvatorRichTextBox(Color);
            InitRichTextBoxProperties(rtbCopy);
            rtbCopy.ReadOnly = ReadOnly;
            rtbCopy.ScrollBars = (Scrollable ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None);
            // The border follows the live control when there is one.
            if (m_editTextControl != null)
            {
                rtbCopy.BorderStyle = m_editTextControl.BorderStyle;
            }
            else
            {
                rtbCopy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            }
            return rtbCopy;
        }
        public TransparentLorvatorRichTextBox CreateTransparentTextControlCopy()
        {
            // Same settings as CreateTextControlCopy, on the TransparentLorvatorRichTextBox type
            // that Draw and DrawToGraphics use.
            TransparentLorvatorRichTextBox rtbCopy = new TransparentLorvatorRichTextBox(Color);
            InitRichTextBoxProperties(rtbCopy);
            rtbCopy.ReadOnly = ReadOnly;
            rtbCopy.ScrollBars = (Scrollable ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.None);
            if (m_editTextControl != null)
            {
                rtbCopy.BorderStyle = m_editTextControl.BorderStyle;
            }
            else
            {
                rtbCopy.BorderStyle = System.Windows.Forms.BorderStyle.None;
            }
            return rtbCopy;
        }
        static void InitRichTextBoxProperties(RichTextBox rtbCopy)
        {
            // Shared settings for the edit control and all copies, so the copies lay text out as
            // the editor does.
            rtbCopy.Multiline = true;
            rtbCopy.WordWrap = true;
            rtbCopy.AcceptsTab = true;
            rtbCopy.ScrollBars = RichTextBoxScrollBars.None;
            // DetectUrls is off, so typed addresses do not become native links; links come only
            // from the hidden tag layout.
            rtbCopy.DetectUrls = false;
            rtbCopy.AutoWordSelection = false;
            rtbCopy.HideSelection = true;
            rtbCopy.AutoSize = true;
        }
        public override DocumentWorkspace DocumentWorkspace
        {
            get
            {
                return base.DocumentWorkspace;
            }
            set
            {
                base.DocumentWorkspace = value;
                if (documentWorkspace != null)
                {
                    // The user's colour from the colours form becomes the object's colour, and
                    // also the control's default fore colour when one exists.
                    this.SelectionColor = documentWorkspace.colorsForm.UserForeColor.ToColor();
                    if (m_editTextControl != null)
                    {
                        m_editTextControl.ForeColor = documentWorkspace.colorsForm.UserForeColor.ToColor();
                    }
                }
            }
        }

        
        private void m_textControl_TextChanged(object sender, EventArgs e)
        {
                m_textModified = true;
        }
        #endregion Construction



        #region Event Handlers

        protected override void ShowContextMenuItems(Point pt)
        {
            // While editing, with the control on the container, the control's own strip handles
            // right clicks, so the object menu is not shown.
            if (m_editTextControl != null && m_editTextControl.Parent != null)
                return;
            base.ShowContextMenuItems(pt);
        }

        public override void AddAdditionalContextMenuItems(ContextMenuStrip contextMenu)
        {
            // A separator follows the common items only when there are any.
            AddCommonMenuItems(contextMenu);
            if (contextMenu.Items.Count > 0)
            {
                contextMenu.Items.Add(new ToolStripSeparator());
            }
            contextMenu.Items.Add("&Properties", null, new EventHandler(PropertiesHandler));
            contextMenu.Items.Add(new ToolStripSeparator());

            if (!IsTemplate)
            {
                contextMenu.Items.Add("&Convert to template", null, new EventHandler(MakeTemplateHandler));
            }
            else
            {
                contextMenu.Items.Add("&Convert to normal text object", null, new EventHandler(MakeTemplateHandler));
            }
            // Answer choices get a submenu for the slide set's answer mark option.
            if (this.templateType == TextSubType.AnswerChoices)
            {
                ToolStripMenuItem amMenuItem = null,amMnuItemNone=null,amMnuItemAsterisk=null;
                contextMenu.Items.Add(amMenuItem = new ToolStripMenuItem("Answer Mark"));
                amMenuItem.DropDownOpening += new EventHandler(am_DropDownOpening);
                amMenuItem.DropDownItems.Add(amMnuItemNone = 
                    new ToolStripMenuItem("None", null, 
                    new EventHandler(SetAnswerMarkToNone)));
                amMenuItem.DropDownItems.Add(amMnuItemAsterisk =
                    new ToolStripMenuItem("Use Asterisk", null,
                    new EventHandler(SetAnswerMarkToAsterisk)));
                // Names equal the texts, so am_DropDownOpening can find the items by key.
                amMnuItemNone.Name = amMnuItemNone.Text;
                amMnuItemAsterisk.Name = amMnuItemAsterisk.Text;
            }

        }

        //
        // Additional Menu Items which show up in a strip
        //
        public override void AddAdditionalContextMenuStripItems(ContextMenuStrip cms)
        {
            base.AddAdditionalContextMenuStripItems(cms);
            // A separator is added only after a non-separator item, which avoids doubled lines.
            if (cms.Items.Count > 0 && !(cms.Items[cms.Items.Count - 1] is ToolStripSeparator))
            {
                cms.Items.Add(new ToolStripSeparator());
            }

            ToolStripMenuItem cutMenuItem = new ToolStripMenuItem("Cu&t", null, new EventHandler(cutHandler), Keys.X | Keys.Control);
            ToolStripMenuItem copyMenuItem = new ToolStripMenuItem("&Copy", null, new EventHandler(copyHandler), Keys.C | Keys.Control);
            ToolStripMenuItem pasteMenuItem = new ToolStripMenuItem("&Paste", null, new EventHandler(pasteHandler), Keys.V | Keys.Control);
            ToolStripMenuItem clearMenuItem = new ToolStripMenuItem("&Delete", null, new EventHandler(clearHandler), Keys.Delete);
            ToolStripMenuItem selectAllMenuItem = new ToolStripMenuItem("Select &All", null, new EventHandler(selectAllHandler), Keys.A | Keys.Control);
            
            cms.Items.Add(cutMenuItem);
            cms.Items.Add(copyMenuItem);
            cms.Items.Add(pasteMenuItem);
            cms.Items.Add(clearMenuItem);
            cms.Items.Add(selectAllMenuItem);

            // Cut, copy and delete need a selection.
            bool selectionExists = m_editTextControl.SelectionLength > 0;
            copyMenuItem.Enabled = selectionExists;
            cutMenuItem.Enabled = selectionExists;
            clearMenuItem.Enabled = selectionExists;

            if (m_editTextControl.CanPaste(DataFormats.GetFormat(DataFormats.Text)) ||
                m_editTextControl.CanPaste(DataFormats.GetFormat(DataFormats.Rtf)))
                pasteMenuItem.Enabled = true;


            if (cms.Items.Count > 0 && !(cms.Items[cms.Items.Count - 1] is ToolStripSeparator))
            {
                cms.Items.Add(new ToolStripSeparator());
            }

            ToolStripMenuItem propertiesMenuItem = new ToolStripMenuItem("&Properties", null, new EventHandler(PropertiesHandler));
            cms.Items.Add(propertiesMenuItem);

            cms.Items.Add(new ToolStripSeparator());

            if (!IsTemplate)
            {
                cms.Items.Add(new ToolStripMenuItem("&Convert to template", null, new EventHandler(MakeTemplateHandler)));
            }
            else
            {
                cms.Items.Add(new ToolStripMenuItem("&Convert to normal text object", null, new EventHandler(MakeTemplateHandler)));
            }

            if (this.templateType == TextSubType.AnswerChoices)
            {
                ToolStripMenuItem amMenuItem = null, amMnuItemNone = null, amMnuItemAsterisk = null;
                cms.Items.Add(amMenuItem = new ToolStripMenuItem("Answer Mark"));
                amMenuItem.DropDownOpening += new EventHandler(am_DropDownOpening);
                amMenuItem.DropDownItems.Add(amMnuItemNone =
                    new ToolStripMenuItem("None", null,
                    new EventHandler(SetAnswerMarkToNone)));
                amMenuItem.DropDownItems.Add(amMnuItemAsterisk =
                    new ToolStripMenuItem("Use Asterisk", null,
                    new EventHandler(SetAnswerMarkToAsterisk)));
                amMnuItemNone.Name = amMnuItemNone.Text;
                amMnuItemAsterisk.Name = amMnuItemAsterisk.Text;
            }

            if (cms.Items.Count > 0 && !(cms.Items[cms.Items.Count - 1] is ToolStripSeparator))
            {
                cms.Items.Add(new ToolStripSeparator());
            }

            // A caret or selection touching a link offers Edit and Remove instead of Create.
            TextExternalDocumentLink link = GetSelectedLink();
            if (link == null)
            {
                ToolStripMenuItem createMenuItem = new ToolStripMenuItem("Create &Link...", null, new EventHandler(CreateLinkHandler));
                cms.Items.Add(createMenuItem);
                // Creating a link needs selected text.
                if (SelectionLength == 0)
                {
                    createMenuItem.Enabled = false;
                }
            }
            else
            {
                cms.Items.Add(new ToolStripMenuItem("Edit &Link...", null, new EventHandler(CreateLinkHandler)));
                cms.Items.Add(new ToolStripMenuItem("&Remove Link", null, new EventHandler(RemoveLinkHandler)));
            }
        }

        void cutHandler(object sender, EventArgs e)
        {
            m_editTextControl.Cut();
        }

        void copyHandler(object sender, EventArgs e)
        {
            m_editTextControl.Copy();
        }

        void pasteHandler(object sender, EventArgs e)
        {
            DoPaste();
        }

        // This needs to be done manually in order to support the scaled
        // rtf content which has been reduced by the zoom ratio
        public void DoPaste()
        {
            RichTextBox rtb = m_editTextControl;
            // Collapsing the selection before reading SelectionFont gives the font at the caret,
            // which is not null even when the selection mixes fonts; the selection is then
            // restored.
            int currSelLength = rtb.SelectionLength;
            rtb.SelectionLength = 0;
            Font currFont = rtb.SelectionFont;
            rtb.SelectionLength = currSelLength;
            // selEnd starts as the end of the replaced selection and is moved to the caret after
            // insertion.
            int selStart = rtb.SelectionStart;
            int selEnd = selStart + rtb.SelectionLength;
            bool colorAndUnderlineLink = false;
            foreach (TextExternalDocumentLink link in this.ExternalDocumentLinks)
            {
                // A paste at or next to a link range takes the link colour and underline.
                if (link.CharRange.Start <= rtb.SelectionStart &&
                   link.CharRange.Start + link.CharRange.Length >= rtb.SelectionStart)
                {
                    colorAndUnderlineLink = true;
                }
            }
            if (Clipboard.ContainsData(DataFormats.Rtf))
            {
                TextSubType subType = TemplateType;
                // Bullets are removed before the paste so pasted paragraphs do not take on bullet
                // numbering. They are put back once trailing whitespace is trimmed.
                bool clearBullets = TemplateType == TextSubType.InfoBullets || TemplateType == TextSubType.AnswerChoices;
                if (clearBullets)
                {
                    rtb.SelectAll();
                    RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(BulletType.Custom), this.m_nBulletStartIndex + 1);
                    // The original selection is restored, so the paste replaces what the user had
                    // selected.
                    rtb.SelectionStart = selStart;
                    rtb.SelectionLength = currSelLength;
                }


                // For example, with a 12 pt caret font and a largest \fs48 (24 pt), the factor is
                // 0.5, so \fs48 becomes \fs24 and \fs24 becomes \fs12; indents and tab stops scale
                // the same way.
                string rtfString = (string)Clipboard.GetData(DataFormats.Rtf);
                // RTF font sizes are in half points, so the value is halved to get points.
                int maxFont = GetLargestFontInRTFString(rtfString)/2;
                scaleRTFFontsInString(ref rtfString, currFont.Size / maxFont);
                // Assigning SelectedRtf replaces the selection and leaves the caret after the
                // inserted text.
                rtb.SelectedRtf = rtfString;
                selEnd = rtb.SelectionStart;

                #region Remove Trailing Whitespace
                if (clearBullets)
                {
                    // Only whitespace at the very end of the whole text is removed, not any inside
                    // it.
                    string text = Text;
                    string trimText = text.TrimEnd();

                    int whitespaceLength = text.Length - trimText.Length;
                    if (whitespaceLength > 0)
                    {
                        rtb.SelectionStart = text.Length - whitespaceLength;
                        rtb.SelectionLength = whitespaceLength;
                        rtb.SelectedText = "";
                    }
                    // subType was read before the paste. InfoBullets simply applies its bullets
                    // again; answer choices first drop typed labels, as the TemplateType setter
                    // does.
                    if (subType == TextSubType.InfoBullets)
                    {
                        rtb.SelectAll();
                        RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(bulletType), m_nBulletStartIndex + 1);
                    }
                    else
                    {
                        RemoveManualBullets(rtb, bulletType, m_nBulletStartIndex + 1);

                        rtb.SelectAll();
                        RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(bulletType), m_nBulletStartIndex + 1);
                    }

                }
                #endregion
            }
            else
            {
                // Plain text takes the formatting at the insertion point.
                rtb.SelectedText = (string)Clipboard.GetData(DataFormats.Text);
                selEnd = rtb.SelectionStart;
            }
            // The pasted span is selected, so the link colouring below covers exactly what was
            // inserted.
            rtb.SelectionStart = selStart;
            rtb.SelectionLength = selEnd - selStart;
            if (colorAndUnderlineLink)
            {
                // The same colour CreateLink gives visible link text.
                rtb.SelectionColor = System.Drawing.Color.FromArgb(0,102,204);
                RichEditControl.SetUnderline(rtb, true);
            }
        }

        void clearHandler(object sender, EventArgs e)
        {
            m_editTextControl.SelectedText = "";
        }

        void selectAllHandler(object sender, EventArgs e)
        {

            SelectAll();
        }

        private void FontSizeChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoFontSizeChanged);
        }
        private void DoFontSizeChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            float fontSize = widget.FontSize;

            // Parent is set only while editing; then a nonempty selection is changed alone, and
            // otherwise the whole text is.
            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                // The size is cast to int before multiplying by 20, so 10.5 pt becomes 200.
                RichEditControl.SetFontSize(m_editTextControl, (int)fontSize * 20);
            }
            else
            {
                int selectionLength = SelectionLength;
                if (SelectionLength == 0)
                {
                    // With no selection the whole text, including the final paragraph mark, is
                    // changed.
                    SelectAll();
                }
                // Whole-text changes with no selection would otherwise not be seen as edits.
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally

                RichEditControl.SetFontSize(m_editTextControl, (int)fontSize * 20);

                // Only a selection this method made is removed; DeselectAll leaves the caret at 0.
                if (selectionLength == 0)
                {
                    DeselectAll();
                }
            }
        }

        private void FontStyleChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoFontStyleChanged);
        }

        private void DoFontStyleChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            FontStyle fontStyle = widget.FontStyle;

            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                RichEditControl.SetStyle(m_editTextControl, fontStyle);
            }
            else
            {
                // Unlike the size change, this branch selects all even when a selection exists but
                // the control is not on the container.
                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally

                RichEditControl.SetStyle(m_editTextControl, fontStyle);

                DeselectAll();
            }

            // StyleModified is set whichever branch ran.
            StyleModified = true;
        }

        private void BoldStyleChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoBoldStyleChanged);
        }
        private void DoBoldStyleChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            bool bold = ((widget.FontStyle & FontStyle.Bold) == FontStyle.Bold);

            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                RichEditControl.SetBold(m_editTextControl, bold);
            }
            else
            {
                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally
                RichEditControl.SetBold(m_editTextControl, bold);
                DeselectAll();
            }

            StyleModified = true;
        }

        private void TextConfigWidgetChangeHandler(MethodInvoker method)
        {
            TextConfigWidgetChangeHandler(method, null);
        }

        /// <summary>
        /// Runs a formatting change on the edit control, saves the RTF and line widths, and
        /// repaints the union of the area before and after. With a single selected object and the
        /// box not focused, it also reopens editing on the same selection.
        /// </summary>
        private void TextConfigWidgetChangeHandler(Delegate method, object[] arguments)
        {
            if (m_editTextControl == null)
                return;
            // Editing reopens below only when this is the slide's one selected object.
            bool deselect = ScreenObject.Workspace.Slide.SelectedObjects.Count == 1;
            // The region before the change is kept, and disposed at the end of the using.
            using (Region invalUnion = SelectionRegion)
            {
                m_editTextControl.MakeSureBulletsSelected();
                // DynamicInvoke runs the change; arguments is null for the parameterless Do...
                // methods.
                method.DynamicInvoke(arguments);
                // The result is stored and the widths measured, since the change may rewrap the
                // text.
                RTF = TextControl.Rtf;
                UpdateLineWidths();
                m_editTextControl.Invalidate();
                if (deselect && !m_editTextControl.Focused)
                    this.BeginEdit(this.SelectionStart, this.SelectionLength);

                using (Region invalInter = SelectionRegion)
                {
                    invalInter.Union(invalUnion);
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalInter);
                }
                m_editTextControl.MakeSureBulletsSelected();
            }
        }

        private void ItalicStyleChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoItalicStyleChanged);
        }
        private void DoItalicStyleChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            bool italic = ((widget.FontStyle & FontStyle.Italic) == FontStyle.Italic);

            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                RichEditControl.SetItalic(m_editTextControl, italic);
            }
            else
            {
                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally

                RichEditControl.SetItalic(m_editTextControl, italic);

                DeselectAll();
            }

            StyleModified = true;
        }

        private void UnderlineStyleChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoUnderlineStyleChanged);
        }
        private void DoUnderlineStyleChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            bool underline = ((widget.FontStyle & FontStyle.Underline) == FontStyle.Underline);

            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                DoUnderline(underline);
            }
            else
            {
                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally
                DoUnderline(underline);
                DeselectAll();
            }

            StyleModified = true;
        }

        /// <summary>
        /// Underlines the selection except the hidden "##" before each link through the end of its
        /// XML, so tag text is never formatted. Each run of marked characters is applied
        /// separately.
        /// </summary>
        private void DoUnderline(bool set)
        {
            int selectStart = this.SelectionStart;
            int selectLength = this.SelectionLength;
            // One bit per character of the text, set below for the selected range.
            BitArray a = new BitArray(this.Text.Length);
            for (int i = this.SelectionStart; i < this.SelectionStart + this.SelectionLength; i++)
            {
                a.Set(i, true);
            }
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                // Each link covers 2 characters before Start for the hidden "##", then the visible
                // text and the hidden XML. For Start 10, Length 5 and a 40-character XML, bits 8
                // through 54 are cleared.
                for (int i = link.Start - 2; i < link.Start + link.Length + link.XmlString.Length; i++)
                {
                    a.Set(i, false);
                }
            }
            int start = -1;
            for (int i = 0; i < a.Length; i++)
            {
                // The last character closes any open run, and the run includes it when that
                // character is marked.
                if (a.Get(i) && i != a.Length - 1)
                {
                    if (start == -1)
                        start = i;
                }
                else if (start != -1)
                {
                    if (i == a.Length - 1 && a.Get(i))
                        i++;

                    // For example, marks on 3 through 7 open a run at 3; at 8 the run closes with
                    // SetSelection(3, 5), and the underline is applied to those five characters.
                    RichEditControl.SetSelection(m_editTextControl, start, i - start);
                    RichEditControl.SetUnderline(m_editTextControl, set);
                    start = -1;
                }
            }

            // A whole-text selection is widened by one to include the final paragraph mark, as
            // SelectAll does.
            if (selectLength == this.Text.Length)
                selectLength++;
            // The original selection is restored after the runs.
            RichEditControl.SetSelection(m_editTextControl, selectStart, selectLength);
        }

        private void FontFaceChangedHandler(object sender, EventArgs e)
        {
            TextConfigWidgetChangeHandler(DoFontFaceChanged);
        }
        private void DoFontFaceChanged()
        {
            TextConfigWidget widget = ScreenObject.Workspace.textConfigWidget;
            string fontFamily = widget.FontFamily.Name;

            // Same split as the other Do... methods: the selection alone while editing, otherwise
            // the whole text.
            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                RichEditControl.SetFaceName(m_editTextControl, fontFamily);
            }
            else
            {

                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally
                RichEditControl.SetFaceName(m_editTextControl, fontFamily);
                DeselectAll();
            }

            StyleModified = true;
        }

        private void FontChangedHandler(object sender, EventArgs e)
        {
            // Only a selected object reacts to the widget.
            if (!this.IsSelected)
                return;
            // Bounds before the change are kept for repainting.
            Rectangle oldBounds = this.SelectionDeviceBounds;

            OnScreenObjectChanging();

            TextConfigWidget widget = (TextConfigWidget)sender;
            // Style counts as changed when family or style differ from the selection; a size-only
            // change does not set StyleModified.
            bool styleChanged = (SelectionFont == null || widget.FontFamily != SelectionFont.FontFamily || widget.FontStyle != SelectionFont.Style);

            Font controlFont = new Font(widget.FontFamily, widget.FontSize, widget.FontStyle);

            if (this.SelectionLength > 0 && this.TextControl.Parent != null)
            {
                SelectionFont = controlFont;
            }
            else
            {
                SelectAll();
                m_editTextControl.TextModified = true;  // because selection doesn't allow this call to happen normally
                SelectionFont = controlFont;
                DeselectAll();
            }

            // The new font may change bullet widths, so the hanging indent is recomputed.
            SetBulletIndent();
            if (styleChanged)
                StyleModified = true;
            UpdateLineWidths();

            RTF = m_editTextControl.Rtf;
            OnScreenObjectChanged();

            Rectangle newBounds = this.SelectionDeviceBounds;
            Rectangle invalidationRect = Rectangle.Union(oldBounds, newBounds);

            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidationRect);

            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        /// <summary>
        /// Only left-aligned text (judged at the caret of a fresh copy) gets a hanging indent. It
        /// is measured on a copy sized to the object so the live selection is not disturbed, then
        /// applied to all text with the selection restored.
        /// </summary>
        private void SetBulletIndent()
        {
            using (RichTextBox rtbCopy = CreateTextControlCopy())
            {
                string rtf;
                if (m_editTextControl != null)
                {
                    rtf = (string)m_editTextControl.Rtf.Clone();
                }
                else
                {
                    rtf = this.rtf;
                }
                rtbCopy.Rtf = rtf;
                if (rtbCopy.SelectionAlignment == HorizontalAlignment.Left)
                {
                    // Sizing the copy to the object makes it wrap as the object does.
                    rtbCopy.Bounds = this.IntBounds;
                    SetBulletIndent(rtbCopy);
                    if (m_editTextControl != null)
                    {
                        int selStart = m_editTextControl.SelectionStart;
                        int selLength = m_editTextControl.SelectionLength;
                        // The class's SelectAll reaches the final paragraph mark, so the indent
                        // reaches the last line.
                        SelectAll();
                        m_editTextControl.SelectionHangingIndent = rtbCopy.SelectionHangingIndent;
                        DeselectAll();
                        m_editTextControl.SelectionStart = selStart;
                        m_editTextControl.SelectionLength = selLength;
                    }
                }

            }

        }

        /// <summary>
        /// Sets the hanging indent to the largest x of any line start after resetting it to 0. This
        /// lines wrapped text up with the widest bullet. Nothing changes for Custom or when no line
        /// has a bullet.
        /// </summary>
        private void SetBulletIndent(RichTextBox rtb)
        {
            if (rtb == null)
                return;

            if (bulletType == BulletType.Custom || !HasBullets(rtb))
                return;

            SelectAll(rtb);
            // Clearing the indent first lets each line's first character show where its bullet
            // ends.
            rtb.SelectionHangingIndent = 0;
            DeselectAll(rtb);

            int lineStartIndex = 0;
            int currentIndent = 0;

            foreach (string trimmedText in rtb.Lines)
            {
                rtb.SelectionStart = lineStartIndex;
                rtb.SelectionLength = trimmedText.Length;

                // For example, lines whose first characters sit at x 18, 18 and 24 give an indent
                // of 24.
                int newPosX = rtb.GetPositionFromCharIndex(lineStartIndex).X;
                if (newPosX > currentIndent)
                    currentIndent = newPosX;
                // The +1 steps over the line break.
                lineStartIndex += trimmedText.Length + 1;
            }

            SelectAll(rtb);
            rtb.SelectionHangingIndent = currentIndent;
            DeselectAll(rtb);
        }

        private int GetBulletIndent(int iBlt)
        {
            using (RichTextBox rtbCopy = CreateTextControlCopy())
            {
                string rtf;
                if (m_editTextControl != null)
                {
                    rtf = (string)m_editTextControl.Rtf.Clone();
                }
                else
                {
                    rtf = this.rtf;
                }
                rtbCopy.Rtf = rtf;
                // Sizing the copy to the object makes it wrap as the object does.
                rtbCopy.Bounds = this.IntBounds;
                int indent = GetBulletIndent(rtbCopy, iBlt);
                return indent;
            }
        }

        /// <summary>
        /// Gives the x of line iBlt's first character, laid out left-aligned with no hanging
        /// indent. It returns 0 when the line does not exist or there are no bullets.
        /// </summary>
        private int GetBulletIndent(RichTextBox rtb, int iBlt)
        {
            if (rtb == null)
                return 0;

            if (bulletType == BulletType.Custom || !HasBullets(rtb))
                return 0;

            SelectAll(rtb);
            rtb.SelectionHangingIndent = 0;
            // These changes affect only the copy passed in, which GetBulletIndent(int) makes
            // fresh.
            rtb.SelectionAlignment = HorizontalAlignment.Left;
            DeselectAll(rtb);

            int lineStartIndex = 0;
            int newPosX = 0;
            int idx = 0;
            foreach (string trimmedText in rtb.Lines)
            {
                if (idx == iBlt)
                {
                    rtb.SelectionStart = lineStartIndex;
                    rtb.SelectionLength = trimmedText.Length;

                    newPosX = rtb.GetPositionFromCharIndex(lineStartIndex).X;
                    break;
                }
                lineStartIndex += trimmedText.Length + 1;
                ++idx;
            }

            return newPosX;
        }

        /// <summary>
        /// Checks the bullet at each line start and restores the selection afterwards.
        /// </summary>
        private bool HasBullets(RichTextBox rtb)
        {
            int selectionStartPos = rtb.SelectionStart;
            int selectionLength = rtb.SelectionLength;
            // Collapsing the selection makes each caret move below report the bullet of one
            // paragraph.
            rtb.SelectionLength = 0;

            int lineStartIndex = 0;
            bool bulletsFound = false;
            foreach (string trimmedText in rtb.Lines)
            {
                rtb.SelectionStart = lineStartIndex;
                // Native values with no mapping become Custom and count as no bullet.
                if (RichEditControlBulletToInteractBulletType(RichEditControl.SelectionBulletType(rtb)) != BulletType.Custom)
                {
                    bulletsFound = true;
                    break;
                }
                lineStartIndex += trimmedText.Length + 1;
            }
            rtb.SelectionStart = selectionStartPos;
            rtb.SelectionLength = selectionLength;
            return bulletsFound;
        }

        public void OnFontFaceChanged()
        {
            // These On... methods run the handlers as if the workspace's text widget had raised
            // them.
            FontFaceChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnFontSizeChanged()
        {
            FontSizeChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnFontStyleChanged()
        {
            FontStyleChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnBoldStyleChanged()
        {
            BoldStyleChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnItalicStyleChanged()
        {
            ItalicStyleChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnUnderlineStyleChanged()
        {
            UnderlineStyleChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }
        public void OnFontChanged()
        {
            FontChangedHandler(ScreenObject.Workspace.textConfigWidget, new EventArgs());
        }

        public void DoTextAlignmentChanged(TextAlignment newTextAlignment)
        {
            if (m_editTextControl == null)
                return;
            // Focus is remembered so it can be given back after the change.
            bool focused = m_editTextControl.Focused;
            using (Region invalUnion = SelectionRegion)
            {
                int selLength = m_editTextControl.SelectionLength;

                // When not editing and nothing is selected, the whole text is aligned.
                if (selLength == 0 &&
                    (m_editTextControl != null && m_editTextControl.Parent == null))
                    m_editTextControl.SelectAll();
                TextAlignment = newTextAlignment;
                // The result is stored, which also recomputes the indent.
                RTF = TextControl.Rtf;
                m_editTextControl.Invalidate();
                if (focused)
                    m_editTextControl.Focus();

                if (selLength == 0 &&
                    (m_editTextControl != null && m_editTextControl.Parent == null))
                    m_editTextControl.DeselectAll();

                // The union of the regions before and after is repainted.
                using (Region invalInter = SelectionRegion)
                {
                    invalInter.Union(invalUnion);
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalInter);
                }
            }
        }

        public void DoTextColorChanged(Color newColor)
        {
            if (m_editTextControl == null)
                return;

            OnScreenObjectChanging();

            // Setting SelectionColor also keeps the colour in the color field.
            SelectionColor = newColor;
            StyleModified = true;
            RTF = m_editTextControl.Rtf;
            OnScreenObjectChanged();
            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        // Override OnMouseDown so that mouse cursor hops to text caret
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
                // Locked objects do not enter editing.
                if (!Locked)
                {
                    Point logPoint = new Point(e.X, e.Y);
                    // The logical point becomes a device point on the surface.
                    System.Drawing.Point mousePoint = ScreenObject.Workspace.PointToDevice(logPoint);
                    // Clicks on rotated text are mapped back through the inverse transform,
                    // because editing shows the text unrotated.
                    if (rotation != 0)
                    {
                        PointF pf0 = new PointF((float)mousePoint.X, (float)mousePoint.Y);
                        PointF[] pArr0 = new PointF[]{pf0};
                        TransformInvert.TransformPoints(pArr0);
                        Point[] p0 = Utility.RoundPoints(pArr0);
                        mousePoint = p0[0];
                    }

                    // BeginEdit removes rotation and places the control, so the click is mapped to
                    // the now-upright text.
                    this.BeginEdit();
                    LorvatorRichTextBox rtb = this.TextControl;
                    // Surface coordinates go to the screen and then into the control's client
                    // coordinates.
                    Point p1d = ScreenObject.Workspace.DocumentView.surfaceBox.PointToScreen(mousePoint);
                    Point p2d = rtb.PointToClient(p1d);
                    // The character nearest the click becomes the caret.
                    rtb.SelectionStart = rtb.GetCharIndexFromPosition(p2d);
                    Font font = null;

                    // Reading the clicked character's font from a copy leaves the control's
                    // selection alone.
                    using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
                    {
                        rtbCopy.Rtf = RTF;
                        rtbCopy.SelectionStart = rtb.SelectionStart;
                        rtbCopy.SelectionLength = 1;

                        font = rtbCopy.SelectionFont;
                    }


                    System.Drawing.Point r = rtb.GetPosFromCharIndex(rtb.SelectionStart);
                    string c = rtb.Text.Substring(rtb.SelectionStart, 1);
                    float fwidth = 0;
                    using (Graphics g = rtb.CreateGraphics())
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        // The clicked character's width is measured with the same antialiased,
                        // typographic settings used for answer marks.
                        fwidth = g.MeasureString(c, font, r, StringFormat.GenericTypographic).Width;
                    }

                    // The caret goes after the clicked character when the click lands past its
                    // zoomed midpoint.
                    fwidth *= rtb.ZoomFactor;
                    // For example, a character at x 100 with a zoomed width of 10 moves the caret
                    // after it for clicks past x 105.
                    if (p2d.X > r.X + (fwidth / 2))
                        rtb.SelectionStart = rtb.SelectionStart + 1;


                    // Editing removed the rotation, so the cursor is moved to the caret near where
                    // the unrotated text now is.
                    if (prvRotation != 0)
                    {
                        // The I-beam hot spot is used to place the pointer over the new caret.
                        Point hp = Cursors.IBeam.HotSpot;
                        p1d.X += 2;
                        p1d.Y -= (hp.Y - 2);
                        System.Windows.Forms.Cursor.Position = p1d;
                    }

                    #region  Overwrite selection. Previously selected text is removed
                    // An empty template selects all, so typing replaces the placeholder.
                    if (IsEmptyTemplate)
                        this.m_editTextControl.SelectAll();

                    // Set cursor selection to entire text for template texts
                    else if (!IsTemplate && this.Text == "Type Here")
                    {
                        this.m_editTextControl.SelectAll();
                    }
                    #endregion

                    ScreenObject.Workspace.bindingPropertyGrid(this);
                    
                }

        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);            
            // With no workspace or container there is no link feedback.
            if (ScreenObject.Workspace == null ||
                    ScreenObject.Workspace.ScreenObjectsContainer == null)
                return;
            
            TextExternalDocumentLink link = GetLink(new System.Drawing.Point(e.X, e.Y));


            if (link != null)
            {
                if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && Locked
                    || (Control.ModifierKeys & Keys.Control) != 0)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
                }
                // Only the Seconds part of the span is compared. The tooltip shows at most once
                // every three seconds while the pointer stays on a link. The initial value lies
                // two seconds back.
                TimeSpan difference = System.DateTime.Now.Subtract(toolTipStart);
                if (link != null && difference.Seconds > 2)
                {
                    if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Hand && Locked
                        || (Control.ModifierKeys & Keys.Control) != 0)
                    {
                        ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Hand;
                    }

                    Point pt = this.TextControl.GetPosFromCharIndex(link.Start + link.Length / 2);
                    Control ctrl = null;
                    if (TextControl.Focused)
                    {
                        ctrl = TextControl;
                    }
                    else
                    {
                        pt = Point.Add(
                            pt,
                            new Size(
                            DeviceBounds.Location.X,
                            DeviceBounds.Location.Y));
                        ctrl = ScreenObject.Workspace.ScreenObjectsContainer;
                        if (!ScreenObject.Workspace.ScreenObjectsContainer.Focused)
                        {
                            ScreenObject.Workspace.ScreenObjectsContainer.Focus();
                        }
                    }
                    string closingText = null;
                    if (Locked)
                        closingText = " (Click to open.)";
                    else
                        closingText = " (Control click to open.)";
                    if (!string.IsNullOrEmpty(link.FriendlyName))
                        linkToolTip.Show("Link: " + link.FriendlyName + closingText, ctrl, pt, 2000);
                    else
                        linkToolTip.Show("Link: " + link.MD5Name + closingText, ctrl, pt, 2000);
                    toolTipStart = System.DateTime.Now;
                }
            }
            else if (ScreenObject.Workspace.ScreenObjectsContainer.Cursor != Cursors.Default)
            {
                ScreenObject.Workspace.ScreenObjectsContainer.Cursor = Cursors.Default;
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            if (e.Button == MouseButtons.Left)
            {
                if (Locked || (Control.ModifierKeys & Keys.Control) != 0)
                {
                    ExternalDocumentLink link = GetLink(new System.Drawing.Point(e.X, e.Y));

                    if (link != null)
                    {
                        OpenLink(link);
                    }
                }
            }
        }
        /// <summary>
        /// Web links open only as http or https. Document links open the file stored by the media
        /// manager. If the started process is the only one with its name, it gets up to 5 seconds
        /// to go idle and is then brought to the front.
        /// </summary>
        private void OpenLink(ExternalDocumentLink link)
        {
            if (link == null)
                return;

            Process process = null;
            if (link.LinkType == ExternalDocumentLinkType.URL)
            {
                Uri webAddress;
                if (!TryGetWebAddress(link.Reference, out webAddress))
                {
                    MessageBox.Show("The web site '" + link.Reference + "' could not be opened.");
                }
                else
                {
                    try
                    {
                        process = System.Diagnostics.Process.Start(webAddress.AbsoluteUri);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("The web site '" + link.Reference + "' could not be opened. Reason: " + ex.Message);
                    }
                }
            }
            else
            {
                Lorvator.Media.MediaEntry entry = MediaManager.SharedInstance[link.Reference];
                if (entry != null)
                {
                    string path = MediaManager.SharedInstance.MediaPathForFileName(entry.FullName);
                    if (File.Exists(path))
                    {
                        try
                        {
                            process = System.Diagnostics.Process.Start(path);
                        }
                        catch (System.ComponentModel.Win32Exception ex)
                        {
                            if (ex.NativeErrorCode == -2147221003)
                            {
                                MessageBox.Show("No application could be found to open this document.");
                            }
                            else
                            {
                                MessageBox.Show(ex.Message, "Could not open the document");
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("The linked document no longer exists.");
                    }
                }
            }
            if (process != null)
            {
                try
                {
                    Process[] runningProcesses = Process.GetProcessesByName(process.ProcessName);
                    if (runningProcesses.Length <= 1)
                    {
                        process.WaitForInputIdle(5000);
                        Lorvator.Utility.WIN32Helpers.BringWindowToFront(process.MainWindowHandle);
                    }
                    foreach (Process runningProcess in runningProcesses)
                    {
                        runningProcess.Dispose();
                    }
                }
                catch (InvalidOperationException)
                {
                    // The viewer has already exited, e.g. after handing the document to a running
                    // instance, so it has no window to bring to the front.
                }
            }
        }
        private static bool TryGetWebAddress(string reference, out Uri address)
        {
            address = null;
            if (string.IsNullOrEmpty(reference))
                return false;
            string text = reference.Trim();
            if (!Uri.TryCreate(text, UriKind.Absolute, out address) &&
                !Uri.TryCreate("http://" + text, UriKind.Absolute, out address))
                return false;
            return address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps;
        }

        private List<TextExternalDocumentLink> GetLinks()
        {
            if (!RTF.Contains(@"<Link ID="""))
            {
                this.ExternalDocumentLinks = new List<TextExternalDocumentLink>();
                return this.ExternalDocumentLinks;
            }
            using (LorvatorRichTextBox rtf1 = this.CreateTextControlCopy())
            {
                rtf1.Rtf = RTF;
                #region Create and index all non-link characters
                int i = 0;
                rtf1.SelectionStart = 0;
                rtf1.SelectionLength = 1;

                int currLinkStart = -1;
                this.ExternalDocumentLinks = new List<TextExternalDocumentLink>();
                while (i < rtf1.Text.Length)
                {
                    #region Eat tabs and whitespace
                    if (rtf1.Text[i] == '\t' || rtf1.Text[i] == '\n')
                    {
                        i++;
                        continue;
                    }
                    #endregion
                    #region New Character Processing

                    // Link tags are stored as hidden text, and a caret placed inside hidden text
                    // does not stay at i. A mismatch therefore marks a hidden run. The first jump
                    // passes the hidden "##" that opens a link, and the next jump passes the
                    // hidden XML that closes it.
                    rtf1.SelectionStart = i;
                    if (rtf1.SelectionStart != i)
                    {
                        if (currLinkStart == -1)
                        {
                            currLinkStart = rtf1.SelectionStart;
                            i = rtf1.SelectionStart - 1;
                            rtf1.SelectionLength = 1;
                        }
                        else
                        {
                            // The visible link text lies between currLinkStart and i. Its length
                            // is how far the scan walked before reaching the hidden XML.
                            int currLinkLength = i - currLinkStart;
                            string endOfTag = "/>##";
                            // If "/>##" lies in the skipped run, another link's "##" follows the
                            // XML directly. Those two characters are then cut from this link's
                            // XML, and the next link is treated as already started.
                            int linkEnd = rtf1.Text.LastIndexOf(endOfTag, rtf1.SelectionStart, rtf1.SelectionStart - i);
                            bool isAlreadyClosed = !(linkEnd == -1); 
                            string linkXmlText;

                            if (!isAlreadyClosed)
                            {
                                linkXmlText = rtf1.Text.Substring(i, rtf1.SelectionStart - i);
                            }
                            else
                            {
                                linkXmlText = rtf1.Text.Substring(i, rtf1.SelectionStart - 2 - i);
                            }

                            TextExternalDocumentLink newLink = new TextExternalDocumentLink();
                            XmlDocument d = new XmlDocument();
                            d.LoadXml(linkXmlText);
                            XmlElement e = d["Link"];
                            // maximumID is reset for each link, so nextLinkID ends up one past the
                            // ID of the last link parsed, not one past the highest ID.
                            int maximumID = 0;
                            if (e != null)
                            {
                                newLink.Deserialize(e);
                                if (newLink.ID > maximumID)  // This attribute is used to match up ranges 
                                    maximumID = newLink.ID;  // later on, we can change it without side effects
                                newLink.Start = currLinkStart;
                                newLink.Length = currLinkLength;
                                this.ExternalDocumentLinks.Add(newLink);
                            }
                            nextLinkID = maximumID + 1;
                            i = rtf1.SelectionStart - 1;
                            rtf1.SelectionLength = 1;
                            if (isAlreadyClosed)
                            {
                                currLinkStart = rtf1.SelectionStart;
                            }
                            else
                            {
                                currLinkStart = -1;
                            }

                        }
                    }
                    #endregion
                    ++i;
                }
                #endregion
            }
            return this.ExternalDocumentLinks;
        }

        
        /// <summary>
        /// Remove links with no text, by checking if in the RTF we have the link 
        /// tag followed by the closing tag.
        /// </summary>
        private void RemoveEmptyLinks()
        {
            string rtf = m_editTextControl.Rtf;
            string findString = @"##<Link ID=""";
            int index = -1;
            // Every pass removes the "##<Link ID=" it found, so the loop ends once no tag start
            // remains.
            while ((index = rtf.IndexOf(findString)) != -1)
            {
                string closingTagString = @"/>##";
                int closingIndex = rtf.IndexOf(closingTagString, index); //find # after link end 
                // When "/>##" follows, only the span from the tag start through "/>" is cut.
                // Otherwise the \v before the tag and the \v0 after it are removed as well.
                bool emptyLink = !(closingIndex == -1); 
                if (!emptyLink)
                {
                    string findString2 = @"\v";
                    int beginningIndex = rtf.LastIndexOf(findString2, index);
                    if (rtf[beginningIndex + 2] == ' ')
                    {
                        findString2 = @"\v ";
                    }
                    rtf = rtf.Remove(beginningIndex, findString2.Length);
                    index -= findString2.Length;

                    string findString3 = @"/>";
                    int closingTagIndex = rtf.IndexOf(findString3, index + 2);
                    closingTagIndex += 2;
                    rtf = rtf.Remove(index, closingTagIndex - index);

                    string findString4 = @"\v0";
                    int formattingZeroEnd = rtf.IndexOf(findString4, index);
                    int formattingZeroLength = findString4.Length;
                    if (index == formattingZeroEnd && rtf[formattingZeroEnd + 3] == ' ')
                    {
                        formattingZeroLength++;
                    }
                    rtf = rtf.Remove(formattingZeroEnd, formattingZeroLength);
                }
                else
                {
                    int linkLength = closingIndex + 2;
                    rtf = rtf.Remove(index, linkLength - index);
                }
            }
            if(m_editTextControl.Rtf.Length != rtf.Length)
                TextControl.Rtf = rtf;
        }
        private TextExternalDocumentLink GetLink(System.Drawing.Point controlPt)
        {
            System.Drawing.Point pt = ScreenObject.Workspace.PointToDevice(controlPt);
            System.Drawing.Point location = System.Drawing.Point.Subtract(pt, new Size(this.TextControl.Bounds.Location.X,
                                     this.TextControl.Bounds.Location.Y));
            int i = this.TextControl.GetCharIndexFromPosition(location);
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                // The range includes the character just after the link's end.
                if (link.CharRange.Start <= i && link.CharRange.Start + link.CharRange.Length >= i)
                {
                    return link;
                }
            }
            return null;
        }

        private TextExternalDocumentLink GetSelectedLink()
        {
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                int linkStart = link.CharRange.Start;
                int linkEnd = link.CharRange.Start + link.CharRange.Length;
                // The selection end is inclusive. With nothing selected it lies one before the
                // caret, so only a caret inside the link matches.
                int selectionEnd = SelectionStart + SelectionLength - 1;
                if (        (SelectionStart >= linkStart && SelectionStart < linkEnd)
                        ||  (selectionEnd >= linkStart && selectionEnd < linkEnd))
                {
                    return link;
                }
            }
            return null;
        }

     
        public void CreateLinkHandler(object sender, EventArgs e)
        {
            // The menu item's text tells creating a link apart from editing one. A new link may
            // not overlap an existing link range.
            if (sender.ToString() == "Create &Link...")
            {
                GetLinks();

                foreach (TextExternalDocumentLink link in ExternalDocumentLinks)
                {
                    int overlapStart = link.Start > this.TextControl.SelectionStart ? link.Start :
                                        this.TextControl.SelectionStart;
                    int overlapEnd = ((link.Start + link.Length < this.TextControl.SelectionStart +
                                        this.TextControl.SelectionLength) ? link.Start + link.Length :
                                        this.TextControl.SelectionStart + this.TextControl.SelectionLength);
                    int overlapping = overlapEnd - overlapStart;
                    if (overlapping > 0)
                    {
                        MessageBox.Show("Overlapping links are not allowed.");
                        return;
                    }
                }
            }
            TextExternalDocumentLink tedLink = GetSelectedLink();

            using (CreateLinkForm linkForm = new CreateLinkForm(tedLink))
            {
                if (linkForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ExternalDocumentLink newLink = linkForm.Link;
                    if (newLink.LinkType == ExternalDocumentLinkType.Document ||
                        newLink.LinkType == ExternalDocumentLinkType.Path)
                    {
                        string currentActivityID = ((MainForm)ScreenObject.Workspace.FindForm()).InteractDocument.ID;
                        bool save = false;
                        // A file given by path is copied into the media manager, and the link then
                        // refers to the stored file name without extension. EndEdit adds one
                        // activity reference for each document link, so the reference taken here
                        // keeps that count balanced.
                        if (newLink.LinkType == ExternalDocumentLinkType.Path)
                        {
                            string filePath = MediaManager.SharedInstance.AddImage(newLink.Reference, currentActivityID);
                            if (filePath == null)
                            {
                                MessageBox.Show("The document could not be added to the media manager.");
                                return;
                            }                            
                            newLink.LinkType = ExternalDocumentLinkType.Document;
                            newLink.Reference = Path.GetFileNameWithoutExtension(filePath);
                            MediaManager.SharedInstance.RemoveFirstInstanceOfActivityIDForMedia
                                (currentActivityID, newLink.Reference);
                            save = true;
                        }
                        if (save)
                        {
                            MediaManager.SharedInstance.Save();
                        }
                    }

                    OnScreenObjectChanging();

                    TextExternalDocumentLink link = new TextExternalDocumentLink(newLink);
                    if (tedLink == null)
                    {
                        link.ID = this.nextLinkID++;
                        CreateLink(m_editTextControl, link.XmlString);
                    }
                    else
                    {
                        link.ID = tedLink.ID;
                        ReplaceLinkXML(tedLink, link.XmlString);
                    }
                    GetLinks();
                    this.RTF = TextControl.Rtf;

                    OnScreenObjectChanged();
                }
            }
        }



        /// <summary>
        /// Wraps the selection as hidden "##", then the visible text in link blue with underline,
        /// then the hidden link XML. GetLinks and RemoveLink both depend on this exact layout.
        /// </summary>
        public static void CreateLink(RichTextBox rtb, string link)
        {
            RichTextBox copyTextBox = new RichTextBox();
            copyTextBox.Rtf = rtb.SelectedRtf;
            int selStart = rtb.SelectionStart;
            int selLength = rtb.SelectionLength;
            // A trailing paragraph mark is left outside the link so the tag does not straddle a
            // line break.
            if (rtb.Text[selStart +selLength - 1] == '\n')
            {
                selLength--;
                rtb.SelectionLength = selLength;
            }

            copyTextBox.SelectionLength = 0;
            copyTextBox.SelectedText = "##";

            copyTextBox.SelectionStart = selLength + 2;
            copyTextBox.SelectionLength = 0;
            copyTextBox.SelectedText = link;

            copyTextBox.SelectionStart = 2;
            copyTextBox.SelectionLength = selLength;
            copyTextBox.SelectionColor = Color.FromArgb(0, 102, 204);
            RichEditControl.SetUnderline(copyTextBox, true);

            copyTextBox.SelectionStart = 0;
            copyTextBox.SelectionLength = 2;
            RichEditControl.SetSelectionHidden(copyTextBox, true);

            copyTextBox.SelectionStart = selLength + 2;
            copyTextBox.SelectionLength = link.Length;
            RichEditControl.SetSelectionHidden(copyTextBox, true);

            StringBuilder rtfString = new StringBuilder(copyTextBox.Rtf);
            // The copy's RTF ends with a paragraph mark. Dropping the last "\par" stops the
            // replacement from adding a new line.
            int parIndex = copyTextBox.Rtf.LastIndexOf(@"\par");
            rtfString.Remove(parIndex, 4);
            rtb.SelectedRtf = rtfString.ToString();

        }

        public void RemoveLinkHandler(object sender, EventArgs e)
        {
            TextExternalDocumentLink tedl = GetSelectedLink();
            OnScreenObjectChanging();
            externalDocumentLinks.Remove(tedl);
            RemoveLink(tedl);
            RTF = TextControl.Rtf;

            OnScreenObjectChanged();
        }

        private void RemoveLink(TextExternalDocumentLink link)
        {
            string linkText = this.RTF;
            RemoveLink(ref linkText, link);
            TextControl.Rtf = linkText;
        }

        private bool HasLinks()
        {
            if (externalDocumentLinks.Count == 0)
                return false;
            string linkXml = externalDocumentLinks[0].XmlString;
            if (!(RTF.Contains(linkXml)))
                return false;
            return true;
        }

        /// <summary>
        /// Strips the link's hidden XML and "##", the \v/\v0 hidden toggles around them, and the
        /// link colour and underline. Visible text keeps its place. Every removal moves indexOfLink
        /// back by the length removed so later searches stay aligned.
        /// </summary>
        private void RemoveLink(ref string rtfString, TextExternalDocumentLink link)
        {
            string linkXml = link.XmlString;
            int indexOfLink = rtfString.IndexOf(linkXml);
            if (indexOfLink == -1)
                return;

            string endingTag = "/>##";
            int startOfTag = rtfString.LastIndexOf(endingTag, indexOfLink);
            string findString2 = "\\v0";
            int oldZero = rtfString.LastIndexOf(findString2, indexOfLink);

            string findString = "\\v";
            int lastVInd = rtfString.LastIndexOf(findString, oldZero);
            // The tag counts as directly preceded by another link when a "/>##" lies after the
            // nearest "\v". In that case the shared hidden run is kept.
            bool isTemplate = startOfTag != -1 && startOfTag > lastVInd;
            // A '#' right after the XML means the next link's "##" follows in the same hidden run.
            // The trailing "\v0" is then left for that link.
            bool hasUnderline = rtfString[indexOfLink + link.XmlString.Length] == '#';
            int underlineIndex = rtfString.LastIndexOf("\\ul", oldZero);

            if (!isTemplate)
            {
                rtfString = rtfString.Remove(oldZero, findString2.Length);
                indexOfLink -= findString2.Length;
            }
            string findString5;
            if (!isTemplate)
                findString5 = " ##\\cf";
            else
                findString5 = "##\\cf";
            int spaceCharArea = rtfString.LastIndexOf(findString5, oldZero);
            if (spaceCharArea == -1)
            {
                if (!isTemplate)
                    findString5 = " ##";
                else
                    findString5 = "##";
                spaceCharArea = rtfString.LastIndexOf(findString5, oldZero);
            }

            int afterSpaceCharArea = rtfString.IndexOf(@"\", spaceCharArea + findString5.Length);
            if (underlineIndex > lastVInd)
            {
                rtfString = rtfString.Remove(underlineIndex, 3);
                indexOfLink -= 3;
            }

            rtfString = rtfString.Remove(spaceCharArea,
                            afterSpaceCharArea - spaceCharArea);

            int closingTagLength = afterSpaceCharArea - spaceCharArea;

            indexOfLink -= closingTagLength;
            if (!isTemplate)
            {
                lastVInd = rtfString.LastIndexOf(findString, spaceCharArea);
                int firstBlank = rtfString.LastIndexOfAny(new char[] { ' ', '\r', '\n', '\\' }, lastVInd - 1);
                bool isNeedToPreserveSlash = (rtfString[firstBlank] == '\\' && rtfString[firstBlank - 1] != '\\');

                findString = "\\v";
                
                if (rtfString[lastVInd + 2] == ' ' && !isNeedToPreserveSlash)
                {
                    findString = "\\v ";
                }
                rtfString = rtfString.Remove(lastVInd, findString.Length);
                indexOfLink -= findString.Length;
                spaceCharArea -= findString.Length;
            }
            #region Underline
            string findStringUnderline = @"\ulnone";
            int undOffIndex = rtfString.LastIndexOf(findStringUnderline, indexOfLink);

            string findStringColor = @"\cf";
            int colorOnIndex = rtfString.LastIndexOf(findStringColor, indexOfLink);

            if (undOffIndex > lastVInd && colorOnIndex > lastVInd)
            {
                rtfString = rtfString.Remove(colorOnIndex, undOffIndex + findStringUnderline.Length - colorOnIndex);
                indexOfLink -= (undOffIndex + findStringUnderline.Length - colorOnIndex);
            }
            else if (undOffIndex > lastVInd)
            {
                rtfString = rtfString.Remove(undOffIndex, findStringUnderline.Length);
                indexOfLink -= findStringUnderline.Length;
            }

            #endregion
            if (!hasUnderline)
            {
                #region Removal of leftover formatting data \v0 )
                findString = "\\v";
                oldZero = rtfString.LastIndexOf(findString, indexOfLink);
                int afterZero = oldZero + findString.Length;
                int firstBlank = rtfString.LastIndexOfAny(new char[] { ' ', '\r', '\n', '\\' }, oldZero - 1);
                bool isNeedToPreserveSlash = (rtfString[firstBlank] == '\\' && rtfString[firstBlank - 1] != '\\');
                if (rtfString[afterZero] == ' ' && !isNeedToPreserveSlash)
                    afterZero++;

                rtfString = rtfString.Remove(oldZero, afterZero - oldZero);

                indexOfLink -= afterZero - oldZero;
            #endregion
            }
            indexOfLink = rtfString.IndexOf(linkXml, indexOfLink);
            rtfString = rtfString.Remove(indexOfLink, linkXml.Length);


            if (!hasUnderline)
            {
                oldZero = rtfString.IndexOf(findString2, indexOfLink);
                int endOfZero = oldZero + 3;
                if (indexOfLink == oldZero && rtfString[oldZero + 3] == ' ')
                    endOfZero++;
                rtfString = rtfString.Remove(oldZero, endOfZero - oldZero);
            }
        }

        private void RemoveLinks(ref string rtfString)
        {
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                RemoveLink(ref rtfString, link);
            }
        }

        private void RemoveLinks()
        {
            string rtfString = this.RTF;
            this.RemoveLinks(ref rtfString);
            TextControl.Rtf = rtfString;

        }
        private void ReplaceLinkReference(TextExternalDocumentLink link, string newReference)
        {
            string rtfString = this.RTF;
            string linkXml = link.XmlString;
            int indexOfLink = rtfString.IndexOf(linkXml);
            if (indexOfLink == -1)
                return;
            string target = "Reference=\"";
            int indexOfReference = rtfString.IndexOf(target, Math.Max(indexOfLink, 0));
            indexOfReference += target.Length;
            int end = rtfString.IndexOf("\"", indexOfReference);
            rtfString = rtfString.Remove(indexOfReference, end - indexOfReference);
            rtfString = rtfString.Insert(indexOfReference, newReference);
            if (TextControl == null)
            {
                this.rtf = rtfString;
            }
            else
            {
                TextControl.Rtf = rtfString;
            }
        }

        private void ReplaceLinkXML(TextExternalDocumentLink link, string newLinkXML)
        {
            string rtfString = this.RTF;
            rtfString = rtfString.Replace(link.XmlString, newLinkXML);
            if (TextControl == null)
            {
                this.rtf = rtfString;
            }
            else
            {
                TextControl.Rtf = rtfString;
            }
        }
        /// <summary>
        /// BeginEdit removes these references and EndEdit adds them back, keeping the media
        /// manager's counts from doubling across edit sessions.
        /// </summary>
        private void RemoveLinkedMediaFromMediaManager()
        {
            bool save = false;
            string currentActivityID = ((MainForm)ScreenObject.Workspace.FindForm()).InteractDocument.ID;
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                if (link.LinkType == ExternalDocumentLinkType.Document && link.Reference.Length > 0)
                {
                    MediaManager.SharedInstance.RemoveFirstInstanceOfActivityIDForMedia(currentActivityID, link.Reference);
                    save = true;
                }
            }
            if (save)
            {
                MediaManager.SharedInstance.Save();
            }
        }
        private void AddLinkedMediaToMediaManager()
        {
            bool save = false;
            string currentActivityID = ((MainForm)ScreenObject.Workspace.FindForm()).InteractDocument.ID;
            foreach (TextExternalDocumentLink link in externalDocumentLinks)
            {
                if (link.LinkType == ExternalDocumentLinkType.Document && link.Reference.Length > 0)
                {
                    MediaManager.SharedInstance.AddMediaReference(link.Reference, currentActivityID);
                    save = true;
                }
            }
            if (save)
            {
                MediaManager.SharedInstance.Save();
            }
        }

        public int ReplaceReference(string oldMD5, string newMD5)
        {
            int t = 0;
            foreach (TextExternalDocumentLink link in ExternalDocumentLinks)
            {
                if (link.Reference == oldMD5)
                {
                    ReplaceLinkReference(link, newMD5);
                    link.Reference = newMD5;
                    t++;
                }
            }
            return t;
        }

        /// <summary>
        /// The key is the file name with its extension. The MD5 and extension are split from it
        /// when an entry is first created.
        /// </summary>
        public override void GetMediaItems(Dictionary<string, Lorvator.Media.MediaEntry> fileNames, string activityID, bool includeMediaItems)
        {
            if (ExternalDocumentLinks.Count == 0)
                return;

            Lorvator.Media.MediaEntry mediaObject = null;
            string key;
            foreach (TextExternalDocumentLink link in ExternalDocumentLinks)
            {
                if ((key = link.MD5Name) == null)
                    continue;

                mediaObject = null;
                fileNames.TryGetValue(key, out mediaObject);

                if (mediaObject == null)
                {
                    mediaObject = new Lorvator.Media.MediaEntry();
                    mediaObject.Md5 = Path.GetFileNameWithoutExtension(key);
                    mediaObject.Extension = Path.GetExtension(key);
                    mediaObject.FriendlyName = link.FriendlyName;
                    fileNames[key] = mediaObject;
                }
                mediaObject.AddActivityReference(activityID);
            }

        }

        public override void GetLinkedItems(Dictionary<string, ExternalDocumentLink> links)
        {
            if (ExternalDocumentLinks.Count == 0)
                return;

            ExternalDocumentLink existingLink = null;
            foreach (TextExternalDocumentLink link in ExternalDocumentLinks)
            {
                existingLink = null;
                links.TryGetValue(link.Reference, out existingLink);

                if (existingLink == null)
                {
                    links[link.Reference] = (ExternalDocumentLink)link.Clone();
                }
            }
        }

        private void m_editTextControl_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.Left)
            {
                if (Locked || (Control.ModifierKeys & Keys.Control) != 0)
                {
                    GetLinks();
                    System.Drawing.Point mousePos = ScreenObject.Workspace.DocumentView.ScreenToDocument(Control.MousePosition);
                    ExternalDocumentLink link = GetLink(mousePos);
                    if (link != null)
                    {
                        OpenLink(link);
                    }
                }
            }
        }

        protected override void ScreenObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (!IsSelected)
            {
                return;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ScreenObject.Workspace.Deselect();
            }
        }

        /// <summary>
        /// The text stays unrotated while editing and the angle is kept in prvRotation. The base
        /// handler sees the saved angle with the tracker detached, and the result is stored back
        /// the same way.
        /// </summary>
        protected override void RotationHandler(object sender, EventArgs e)
        {
            rotation = prvRotation;
            ScreenObjectTracker tracker = m_tracker;
            m_tracker = null;
            ScreenObject.Workspace.SuspendSlideSetControlUpdate = true;
            base.RotationHandler(sender, e);
            prvRotation = rotation;
            rotation = 0;
            m_tracker = tracker;
            UpdateTransform();
            ScreenObject.Workspace.SuspendSlideSetControlUpdate = false;
        }

        protected override void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            base.propertyGrid1_PropertyValueChanged(s, e);
            if (ScreenObject.Workspace.propertyGrid1.SelectedObject is ScreenObjectText && IsSelected)
            {
                if (e.ChangedItem.Label == "Selection Font")
                {
                    OnScreenObjectChanging();
                    SelectionFont = dummySelectionFont;
                    bool styleChanged = (SelectionFont == null || dummySelectionFont.FontFamily != SelectionFont.FontFamily || dummySelectionFont.Style != SelectionFont.Style);
                    StyleModified = styleChanged;
                    UpdateLineWidths();
                    RTF = m_editTextControl.Rtf;
                    OnScreenObjectChanged();
                }
                if (e.ChangedItem.Label == "Selection Font Color")
                {
                    OnScreenObjectChanging();
                    SelectionColor = dummySelectionColor;
                    StyleModified = true;
                    RTF = m_editTextControl.Rtf;
                    OnScreenObjectChanged();
                }
            }
        }

        /// <summary>
        /// Converting to a template uses the current trimmed text as the placeholder. Converting
        /// back also turns dynamic types into plain ones: Standards becomes Body1 and the others
        /// become Heading.
        /// </summary>
        public void MakeTemplateHandler(object sender, EventArgs e)
        {
            if (!IsTemplate)
            {
                PlaceholderText = Text.Trim();
                m_bEmptyTemplate = true;
            }
            else
            {
                PlaceholderText = "";
                m_bEmptyTemplate = false;
                if (IsDynamicTextSubType())
                {
                    ReadOnly = false;
                    Scrollable = false;
                    if (templateType == TextSubType.StandardsPlaceholder)
                        templateType = TextSubType.Body1;
                    else
                        templateType = TextSubType.Heading;
                }
            }
            if (m_tracker != null)
            {
                m_tracker.RepositionKnobs();
            }
            Rectangle bounds = SelectionDeviceBounds;
            ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(bounds);
        }

        private void am_Popup(object sender, EventArgs e)
        {
            MenuItem amMenuItem = sender as MenuItem;
            MenuItem noneMenuItem = amMenuItem.MenuItems["None"];
            MenuItem asteriskMenuItem = amMenuItem.MenuItems["Use Asterisk"];
            if (noneMenuItem != null)
            {
                noneMenuItem.Checked = ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.DoNothing;
            }
            if (asteriskMenuItem != null)
            {
                asteriskMenuItem.Checked = ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.MarkChar;
            }
        }

        private void am_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem amMenuItem = sender as ToolStripMenuItem;
            ToolStripMenuItem noneMenuItem = (ToolStripMenuItem)amMenuItem.DropDownItems["None"];
            ToolStripMenuItem asteriskMenuItem = (ToolStripMenuItem)amMenuItem.DropDownItems["Use Asterisk"];
            if (noneMenuItem != null)
            {
                noneMenuItem.Checked = ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.DoNothing;
            }
            if (asteriskMenuItem != null)
            {
                asteriskMenuItem.Checked = ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.MarkChar;
            }
        }

        public void SetAnswerMarkToNone(object sender, EventArgs e)
        {
            if (ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.DoNothing)
                return;
            ScreenObject.Workspace.InteractDocument.Dirty = true;
            ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption = AnswerMarkOption.DoNothing;
            ScreenObject.Workspace.Slide.SlideSet.ClearAnswerMarks();
            ((MainForm)ScreenObject.Workspace.TopLevelControl).UpdateAnswerBulletPreviews();
        }

        public void SetAnswerMarkToAsterisk(object sender, EventArgs e)
        {
            if (ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption == AnswerMarkOption.MarkChar)
                return;
            ScreenObject.Workspace.InteractDocument.Dirty = true;
            ScreenObject.Workspace.Slide.SlideSet.AnswerMarkOption = AnswerMarkOption.MarkChar;
            ScreenObject.Workspace.Slide.SlideSet.UpdateAnswerBullets();
            ((MainForm)ScreenObject.Workspace.TopLevelControl).UpdateAnswerBulletPreviews();
        }

        public void PropertiesHandler(object sender, EventArgs e)
        {
            ((MainForm)ScreenObject.Workspace.TopLevelControl).ShowObjectProperties(this);
        }

        public void DoChangeBullet(BulletType newBulletType)
        {
            if (m_editTextControl == null)
                return;
            bool focused = m_editTextControl.Focused;
            using (Region invalUnion = SelectionRegion)
            {
                var rtb = m_editTextControl;
                rtb.Invalidate();
                int currSelectionLength = rtb.SelectionLength;

                if (currSelectionLength == 0)
                {
                    rtb.SelectAll();
                }
                RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(newBulletType),
                        this.m_nBulletStartIndex + 1);
                this.bulletType = newBulletType;

                if (currSelectionLength == 0)
                {
                    rtb.DeselectAll();
                }

                RTF = TextControl.Rtf;
                rtb.Invalidate();
                UpdateLineWidths();

                m_editTextControl.Invalidate();
                if (focused)
                    m_editTextControl.Focus();

                using (Region invalInter = SelectionRegion)
                {
                    invalInter.Union(invalUnion);
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalInter);
                }
            }
        }

        public void UpdateBullets()
        {
            // Should never get called for a non answer text.... only for an answer text
            if (templateType != TextSubType.AnswerChoices)
                return;

            
            Rectangle oldBounds = this.SelectionDeviceBounds;


            var rtb = m_editTextControl;
            rtb.Invalidate();
            int selStart = rtb.SelectionStart;
            int selLength = rtb.SelectionLength;

            rtb.SelectAll();
            RichEditControl.SetBulletType(rtb, InteractBulletToRichEditBulletType(bulletType),
                    this.m_nBulletStartIndex + 1);

            rtb.DeselectAll();
            SetBulletIndent();
            rtb.Invalidate();
            rtb.SelectionStart = selStart;
            rtb.SelectionLength = selLength;
            Rectangle newBounds = this.SelectionDeviceBounds;
            Rectangle invalidationRect = Rectangle.Union(oldBounds, newBounds);

            if (ScreenObject.Workspace != null &&
                ScreenObject.Workspace.ScreenObjectsContainer != null)
            {
                ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidationRect);
            }
        }

        public void RemoveBullet()
        {
            bulletType = BulletType.Custom;

            if (m_editTextControl == null)
                return;


            OnScreenObjectChanging();

            RichTextBox rtb = m_editTextControl;
            rtb.Invalidate();
            int currSelectionLength = rtb.SelectionLength;

            if (currSelectionLength == 0)
            {
                rtb.SelectAll();
            }
            RichEditControl.SetBulletType(rtb, RichEditControl.BULLET_NONE, this.m_nBulletStartIndex + 1);
            rtb.SelectionHangingIndent = 0;
            if (currSelectionLength == 0)
            {
                rtb.DeselectAll();
            }

            rtb.Invalidate();
            RTF = TextControl.Rtf;
            UpdateLineWidths();

            OnScreenObjectChanged();

            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        public void MarkBullet(int iBlt)
        {
            this.m_pMarkedBullets.Set(iBlt, true);
        }

        public void ClearAnswerMark()
        {
            this.m_pMarkedBullets.SetAll(false);
        }

        /// <summary>
        /// Scrolling moves focus briefly, and that must not end editing.
        /// </summary>
        private void m_textControl_Leave(object sender, EventArgs e)
        {
            if (inVScroll || this.m_editTextControl.IsThumbTracking)
            {
                return;
            }
            if (ScreenObject.Workspace.Widgets.TextConfigWidget.ContainsFocus)
            {
                this.EndEditWithoutRemovingSelection();
            }
            else
            {
                this.EndEdit();
            }
        }

        private void ScreenObjectRichTextBox_LostFocus(object sender, EventArgs e)
        {
            ScreenObject.Workspace.propertyGrid1.SelectedObject = null;
        }

        private void ScreenObjectRichTextBox_TextChanged(object sender, EventArgs e)
        {
            m_textModified = true;
            OnScreenObjectChanging();
            RTF = ((RichTextBox)sender).Rtf;
            OnScreenObjectChanged();
        }

        void m_textControl_LocationChanged(object sender, EventArgs e)
        {
            if (m_paintTextControl != null)
                m_paintTextControl.Location = m_editTextControl.Location;
        }

        #endregion Event Handlers

        /// <summary>
        /// The static inVScroll flag blocks re-entry across all instances. Hiding and showing the
        /// scroll bar at the same position makes it repaint during thumb drags.
        /// </summary>
        private void m_editTextControl_VScroll(object sender, EventArgs e)
        {
            // if no thumb tracking, then context menu item scrolling was the culprit and not
            // user mouse scrolling
            if (!m_editTextControl.IsThumbTracking)
                return;

            if (inVScroll)
                return;
            inVScroll = true;
            Point scrollPos = RichEditControl.GetScrollPos(m_editTextControl);
            RichEditControl.SetVScrollVisible(m_editTextControl, false);
            RichEditControl.SetVScrollVisible(m_editTextControl, true);
            RichEditControl.SetScrollPos(m_editTextControl, scrollPos);
            inVScroll = false;
        }
        #region Public Methods

        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool GetScrollRange(IntPtr hWnd, int nBar, out int lpMinPos, out int lpMaxPos);

        const int SB_VERT = 1;
        const int EM_SETSCROLLPOS = 1246;
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, System.Drawing.Point lParam);


        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, POINT lParam);

        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x;
            public int y;

            public POINT()
            {
            }

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        public void DoBorderStyleChanged(BorderStyle newStyle)
        {
            if (m_editTextControl == null)
                return;

            OnScreenObjectChanging();

            this.BorderStyle = newStyle;
            documentWorkspace.Update();
            RTF = TextControl.Rtf;
            OnScreenObjectChanged();
            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        public void SuperScript()
        {
            if (m_editTextControl == null)
                return;
            RichTextBox rtb = m_editTextControl;
            RichEditControl.SuperScript(rtb);
            RTF = TextControl.Rtf;
            UpdateLineWidths();
            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        /// <summary>
        /// The selection is rendered at half size, raised so its ascent lines up with the ascent of
        /// the full-size font.
        /// </summary>
        public void SuperScriptManual(RichTextBox rtb)
        {
            if (rtb.SelectionFont == null)
                return;
            ChangeSelectionScriptToNormal(rtb);
            using (Font f = rtb.SelectionFont)
            {
                using (Font f2 = new Font(f.FontFamily, f.Size / 2, f.Style))
                {
                    using (Graphics g = rtb.CreateGraphics())
                    {
                        NativeStructs.TEXTMETRIC regMetric = RichEditControl.GetTextMetrics(g, f);
                        NativeStructs.TEXTMETRIC supMetric = RichEditControl.GetTextMetrics(g, f2);

                        int superOffset = regMetric.tmAscent - supMetric.tmAscent;
                        rtb.SelectionFont = f2;
                        rtb.SelectionCharOffset = superOffset;
                    }
                }
            }
        }

        public void SubScript()
        {
            if (m_editTextControl == null)
                return;
            RichTextBox rtb = m_editTextControl;
            RichEditControl.SubScript(rtb);
            RTF = TextControl.Rtf;
            UpdateLineWidths();
            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        public void SubScriptManual(RichTextBox rtb)
        {
            if (rtb.SelectionFont == null)
                return;
            // don't double change
            ChangeSelectionScriptToNormal(rtb);
            using (Font f = rtb.SelectionFont)
            {
                using (Font f2 = new Font(f.FontFamily, f.Size / 2, f.Style))
                {
                    using (Graphics g = rtb.CreateGraphics())
                    {
                        NativeStructs.TEXTMETRIC supMetric = RichEditControl.GetTextMetrics(g, f2);

                        // The text is lowered by one fifth of the half-size font's ascent.
                        int subOffset = -supMetric.tmAscent / 5;
                        rtb.SelectionFont = f2;
                        rtb.SelectionCharOffset = subOffset;
                    }
                }
            }
        }

        public void NormalScript()
        {
            if (m_editTextControl == null)
                return;
            RichTextBox rtb = m_editTextControl;
            RichEditControl.NormalScript(rtb);
            RTF = TextControl.Rtf;
            UpdateLineWidths();
            m_editTextControl.Invalidate();
            m_editTextControl.Focus();
        }

        public void NormalScriptManual(RichTextBox rtb)
        {
            ChangeSelectionScriptToNormal(rtb);
        }

        /// <summary>
        /// Raised or lowered characters go back to double size with no offset, the reverse of the
        /// manual super- and subscript.
        /// </summary>
        private void ChangeSelectionScriptToNormal(RichTextBox rtb)
        {
            int selStart = rtb.SelectionStart;
            int selLength = rtb.SelectionLength;
            for (int i = selStart; i < selStart + selLength; i++)
            {
                rtb.SelectionStart = i;
                rtb.SelectionLength = 1;
                if (rtb.SelectionCharOffset != 0)
                {
                    Font f = rtb.SelectionFont;
                    using (Font bigFont = new Font(f.FontFamily, f.Size * 2, f.Style))
                    {
                        rtb.SelectionFont = bigFont;
                    }
                    rtb.SelectionCharOffset = 0;
                }
            }
            rtb.SelectionStart = selStart;
            rtb.SelectionLength = selLength;
            UpdateLineWidths();
        }

        /// <summary>
        /// Native super- and subscript are turned into an explicit size and offset for each
        /// character.
        /// </summary>
        public void ReplaceSuperSubWithFontSize()
        {
            // can only call this function after having observed a change... otherwise it will 
            // look like a change happened
            if (RTF.IndexOf("\\super") == -1 && RTF.IndexOf("\\sub") == -1)
                return;
            using (RichTextBox rtbCopy = CreateTextControlCopy())
            {
                rtbCopy.Rtf = RTF;
                int i=0;
                rtbCopy.SelectionLength = 1;
                for (i = 0; i < rtbCopy.Text.Length; i++)
                {
                    rtbCopy.SelectionStart = i;
                    bool super = RichEditControl.SelectionIsSuperscript(rtbCopy);
                    bool sub = RichEditControl.SelectionIsSubscript(rtbCopy);
                    if (super || sub)
                    {
                        RichEditControl.NormalScript(rtbCopy);
                        if(super)
                            SuperScriptManual(rtbCopy);
                        else
                            SubScriptManual(rtbCopy);
                    }
                }
                RTF = rtbCopy.Rtf;
            }
        }

        #region Serialization

        public override int Serialize(XmlWriter w)
        {
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "Text");
            w.WriteAttributeString("Subtype", templateType.ToString());
            w.WriteAttributeString("BulletType", bulletType.ToString());
            WriteStyleModified(w);

            Position savePosition = (Position)position.Clone();
            ObjectSize saveSize = (ObjectSize)objectSize.Clone();
            savePosition.ScaleSave();
            saveSize.ScaleSave();
            savePosition.Serialize(w);
            saveSize.Serialize(w);
            w.WriteElementString("Rotation", rotation.ToString());

            StringBuilder lineLengths = new StringBuilder();
            for (int i = 0; i < m_lineWidths.Count; i++)
            {
                if (i > 0)
                    lineLengths.Append(",");
                lineLengths.Append(m_lineWidths[i].ToString());
            }
            w.WriteElementString("LineLengths", lineLengths.ToString());

            string rtfText = RTF;
            RemoveLinks(ref rtfText);
            if (rtfText.EndsWith("\0"))
                rtfText = rtfText.Substring(0, rtfText.Length - 1);
            InsertFirstFont(ref rtfText);
            scaleRTFFontsInString(ref rtfText, Utility.SCALE_RATIO_SAVE);

            if (templateType != TextSubType.AnswerChoices && templateType != TextSubType.InfoBullets)
            {
                w.WriteElementString("Text", rtfText);
            }
            else
            {
                w.WriteElementString("Text", rtfText);
                w.WriteStartElement("Bullets");
                w.WriteAttributeString("BulletType", bulletType.ToString());
                w.WriteAttributeString("StartIndex", BulletStartIndex.ToString());
                w.WriteAttributeString("EndMark", EndMark.ToString());
                List<string> bullets = GetRtfBullets();
                foreach (string bullet in bullets)
                {
                    string bulletRtf = bullet;
                    InsertFirstFont(ref bulletRtf);
                    w.WriteElementString("Bullet", bulletRtf);
                }
                w.WriteEndElement();

                w.WriteStartElement("Segments");
                w.WriteStartElement("Segment");
                w.WriteAttributeString("X", savePosition.X.ToString());
                w.WriteAttributeString("Y", savePosition.Y.ToString());
                w.WriteAttributeString("Width", saveSize.Width.ToString());
                w.WriteAttributeString("Height", saveSize.Height.ToString());
                w.WriteEndElement();
                w.WriteEndElement();
            }

            rtfText = PlaceholderText;
            if (rtfText.EndsWith("\0"))
                rtfText = rtfText.Substring(0, rtfText.Length - 1);
            InsertFirstFont(ref rtfText);
            scaleRTFFontsInString(ref rtfText, Utility.SCALE_RATIO_SAVE);
            w.WriteStartElement("PlaceholderText");
            w.WriteAttributeString("Empty", m_bEmptyTemplate.ToString());
            w.WriteString(rtfText);
            w.WriteEndElement();

            shadow.Serialize(w);

            // In memory, link starts count the hidden "##" and XML of every earlier link. They are
            // saved tag-free by subtracting 2 plus the earlier XML lengths, then put back. For
            // example, with 40-character tags, starts 10 and 60 are saved as 8 and 16.
            if (externalDocumentLinks.Count > 0)
            {
                w.WriteStartElement("Links");
                // If the tags are not in the RTF, the starts are already tag-free and are written
                // unchanged.
                bool hasLinks = HasLinks();
                int offset = 2;
                foreach (TextExternalDocumentLink link in externalDocumentLinks)
                {
                    if (hasLinks)
                        link.Start -= offset;
                    link.SerializeWithRange(w);
                    if (hasLinks)
                    {
                        link.Start += offset;
                        offset += link.XmlString.Length + 2;
                    }
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            return 0;
        }

        public List<string> GetRtfBullets()
        {
            List<string> bullets = new List<string>();
            using (RichTextBox rtb = new RichTextBox())
            {
                string rtfText = RTF;
                RemoveLinks(ref rtfText);
                rtb.Rtf = rtfText;
                List<int> bulletLengths = GetBulletLengths(rtb);
                rtb.SelectAll();
                rtb.SelectionBullet = false;
                rtb.DeselectAll();
                int bulletStart = 0;
                foreach (int bulletLength in bulletLengths)
                {
                    rtb.SelectionStart = bulletStart;
                    // The -1 leaves the item's line break out of its RTF.
                    rtb.SelectionLength = bulletLength - 1;
                    bullets.Add(rtb.SelectedRtf);
                    bulletStart += bulletLength;
                }
                for (int i = 0; i < bullets.Count; i++)
                {
                    string bullet = bullets[i];
                    if (bullet.EndsWith("\0"))
                        bullet = bullet.Substring(0, bullet.Length - 1);
                    InsertFirstFont(ref bullet);
                    scaleRTFFontsInString(ref bullet, Utility.SCALE_RATIO_SAVE);
                    bullets[i] = bullet;
                }
            }
            return bullets;
        }

        /// <summary>
        /// With the hanging indent cleared, a line starting more than 1 pixel in has a bullet and
        /// begins a new item. Other lines are appended to the item before them. Each length
        /// includes +1 for the line break.
        /// </summary>
        public List<int> GetBulletLengths(RichTextBox trtb)
        {
            SelectAll(trtb);
            trtb.SelectionHangingIndent = 0;
            DeselectAll(trtb);
            List<int> bulletLengths = new List<int>();
            int lineStartIndex = 0;
            foreach (string line in trtb.Lines)
            {
                int posX = trtb.GetPositionFromCharIndex(lineStartIndex).X;
                if (posX > 1)
                    bulletLengths.Add(line.Length + 1);
                else if (bulletLengths.Count != 0)
                    bulletLengths[bulletLengths.Count - 1] = bulletLengths[bulletLengths.Count - 1] + line.Length + 1;
                lineStartIndex += line.Length + 1;
            }
            RichEditControl.SetSelection(trtb, trtb.SelectionStart, trtb.TextLength - trtb.SelectionStart + 1);
            return bulletLengths;
        }

        /// <summary>
        /// Counts bullet lines and returns the offset just after the iBlt-th one, which is where
        /// bullet iBlt (counted from 0) starts.
        /// </summary>
        private int GetBulletCharIndex(int iBltToFind)
        {
            if (iBltToFind == 0)
                return 0;

            int charIndex = 0;
            using (RichTextBox rtb = new RichTextBox())
            {
                rtb.Rtf = RTF;
                SelectAll(rtb);
                rtb.SelectionHangingIndent = 0;
                int bulletCount = 0;
                foreach (string line in rtb.Lines)
                {
                    int posX = rtb.GetPositionFromCharIndex(charIndex).X;
                    if (posX > 1)
                        bulletCount++;
                    charIndex += line.Length + 1;
                    if (bulletCount == iBltToFind)
                        break;
                }
            }
            return charIndex;
        }

        /// <summary>
        /// Loads attributes, position, size, text, line widths, bullets, placeholder, shadow and
        /// links. It returns false when position or size is missing, or when there is neither
        /// placeholder text nor saved line widths.
        /// </summary>
        public override bool Deserialize(XmlNode ScreenObjectNode)
        {
            ReadStyleModified(ScreenObjectNode);
            XmlAttributeCollection attributes = ScreenObjectNode.Attributes;
            XmlAttribute attribute = attributes["Subtype"];
            if (attribute != null)
            {
                templateType = (TextSubType)Enum.Parse(typeof(TextSubType), attribute.InnerText);
                // Only StateTitle stays editable among the dynamic types. All of them scroll.
                if (IsDynamicTextSubType())
                {
                    ReadOnly = templateType != TextSubType.StateTitle;
                    Scrollable = true;
                }
            }
            attribute = attributes["BulletType"];
            if (attribute != null)
            {
                bulletType = (BulletType)Enum.Parse(typeof(BulletType), attribute.InnerText);
            }

            XmlElement positionElement = ScreenObjectNode["Position"];
            if (positionElement == null)
                return false;
            if (!position.Deserialize(positionElement))
                return false;
            position.ScaleLoad();

            XmlElement sizeElement = ScreenObjectNode["Size"];
            if (sizeElement == null)
                return false;
            if (!objectSize.Deserialize(sizeElement))
                return false;
            objectSize.ScaleLoad();

            XmlElement rotationElement = ScreenObjectNode["Rotation"];
            if (rotationElement != null)
                float.TryParse(rotationElement.InnerText, out rotation);

            XmlElement textElement = ScreenObjectNode["Text"];
            if (textElement != null)
                rtf = textElement.InnerText;
            scaleRTFFontsInString(ref rtf, Utility.SCALE_RATIO_LOAD);
            GetLinks();
            InsertPar(ref rtf);

            XmlElement lineLengthsElement = ScreenObjectNode["LineLengths"];
            if (lineLengthsElement != null && lineLengthsElement.InnerText.Length > 0)
            {
                string[] lineLengths = lineLengthsElement.InnerText.Split(new char[] { ',' });
                m_lineWidths.Clear();
                for (int i = 0; i < lineLengths.Length; i++)
                {
                    if (lineLengths[i].Length != 0)
                    {
                        try
                        {
                            m_lineWidths.Add(Convert.ToInt32(lineLengths[i]));
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }
                    }
                }
            }

            XmlElement bulletsElement = ScreenObjectNode["Bullets"];
            if (bulletsElement != null && bulletsElement.ChildNodes.Count > 0)
            {
                XmlAttributeCollection bulletAttributes = bulletsElement.Attributes;
                attribute = bulletAttributes["BulletType"];
                if (attribute != null)
                    bulletType = (BulletType)Enum.Parse(typeof(BulletType), attribute.InnerText);
                attribute = bulletAttributes["StartIndex"];
                if (attribute != null)
                    m_nBulletStartIndex = int.Parse(attribute.InnerText);
                attribute = bulletAttributes["EndMark"];
                if (attribute != null)
                    m_endMark = attribute.Value;

                XmlNodeList bulletNodes = bulletsElement.ChildNodes;
                List<string> bulletRtfs = new List<string>(bulletNodes.Count);
                foreach (XmlNode bulletNode in bulletNodes)
                {
                    string bulletRtf = bulletNode.InnerText;
                    scaleRTFFontsInString(ref bulletRtf, Utility.SCALE_RATIO_LOAD);
                    bulletRtfs.Add(bulletRtf);
                }
                m_nBullets = bulletRtfs.Count;
                SetBullets(bulletRtfs);
            }

            XmlElement placeholderElement = ScreenObjectNode["PlaceholderText"];
            if (placeholderElement != null)
            {
                m_placeholderText = placeholderElement.InnerText;
                scaleRTFFontsInString(ref m_placeholderText, Utility.SCALE_RATIO_LOAD);
                XmlAttribute emptyAttribute = placeholderElement.Attributes["Empty"];
                if (emptyAttribute != null)
                    bool.TryParse(emptyAttribute.Value, out m_bEmptyTemplate);
            }

            XmlElement shadowElement = ScreenObjectNode["Shadow"];
            if (shadowElement != null && !shadow.Deserialize(shadowElement))
                return false;

            XmlElement linksElement = ScreenObjectNode["Links"];
            if (linksElement != null)
            {
                foreach (XmlElement linkElement in linksElement.ChildNodes)
                {
                    TextExternalDocumentLink link = new TextExternalDocumentLink();
                    if (!link.Deserialize(linkElement))
                        return false;
                    externalDocumentLinks.Add(link);
                }
                externalDocumentLinks.Sort();
                // After sorting, a second link with ID 0 means IDs were never assigned, so they
                // are renumbered from 0.
                if (externalDocumentLinks.Count > 1 && externalDocumentLinks[1].ID == 0)
                {
                    int linkID = 0;
                    foreach (TextExternalDocumentLink link in externalDocumentLinks)
                    {
                        link.ID = linkID++;
                    }
                }
            }

            if (m_placeholderText.Length == 0 && m_lineWidths.Count == 0)
                return false;

            UpdateTransform();
            return true;
        }

        /// <summary>
        /// Joins the items into one control with a paragraph break between them and then puts
        /// bullets on all lines. The first item sets the base RTF, and later items are inserted at
        /// the end.
        /// </summary>
        public void SetBullets(List<string> bulletRTFs)
        {
            Rectangle oldBounds = SelectionDeviceBounds;
            using (LorvatorRichTextBox rtbCopy = CreateTextControlCopy())
            {
                rtbCopy.BorderStyle = System.Windows.Forms.BorderStyle.None;
                int insertIndex = 0;
                for (int i = 0; i < bulletRTFs.Count; i++)
                {
                    string bulletRtf = bulletRTFs[i];
                    if (i < bulletRTFs.Count - 1)
                        InsertPar(ref bulletRtf);
                    if (i > 0)
                    {
                        if (i == bulletRTFs.Count - 1)
                            RemoveParagraphEnding(ref bulletRtf);
                        rtbCopy.SelectionStart = insertIndex;
                        rtbCopy.SelectedRtf = bulletRtf;
                    }
                    else
                    {
                        rtbCopy.Rtf = bulletRtf;
                        if (bulletRTFs.Count > 1)
                        {
                            rtbCopy.SelectionStart = rtbCopy.Text.Length + 1;
                            rtbCopy.SelectionLength = 0;
                            rtbCopy.SelectedText = "\r\n";
                        }
                    }
                    insertIndex = rtbCopy.Text.Length + 1;
                }
                rtbCopy.SelectAll();
                RichEditControl.SetBulletType(rtbCopy, InteractBulletToRichEditBulletType(bulletType), m_nBulletStartIndex + 1);
                rtbCopy.DeselectAll();
                RTF = rtbCopy.Rtf;
            }
            Rectangle newBounds = SelectionDeviceBounds;
            Rectangle invalidationRect = Rectangle.Union(oldBounds, newBounds);
            if (ScreenObject.Workspace != null && ScreenObject.Workspace.ScreenObjectsContainer != null)
            {
                ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidationRect);
            }
        }

        #endregion

        /// <summary>
        /// Adds "\fN" for the default font before the first numeric "\fs" unless a font word
        /// directly precedes it. This lets each piece keep its font when it is taken on its own.
        /// </summary>
        public static void InsertFirstFont(ref string rtfData)
        {
            int fontFaceSelection = GetDefaultFontNumber(rtfData);
            bool fontFound = false;
            int fontSizeSearchStart = rtfData.IndexOf(@"\fs");
            while (!fontFound && fontSizeSearchStart != -1)
            {
                int fontSizeStart = fontSizeSearchStart + 3;//@"\fs".Length;
                int fontSizeEnd = rtfData.IndexOfAny(" \\{".ToCharArray(), fontSizeStart);
                string fontSizeString = rtfData.Substring(fontSizeStart, fontSizeEnd - fontSizeStart);
                if (char.IsDigit(fontSizeString[0]))
                {
                    fontFound = true;
                    int i = fontSizeSearchStart - 1;
                    for (; i >= 0; i--)
                        if (rtfData[i] == '\\')
                            break;
                    bool fontChanged = false;
                    if (i != -1)
                    {
                        string sub = rtfData.Substring(i, fontSizeSearchStart - i);
                        if (sub.Length > 2)
                        {
                            if (sub[1] == 'f' && char.IsDigit(sub[2]))
                            {
                                fontChanged = true;
                            }
                        }
                    }
                    if (!fontChanged)
                        rtfData = rtfData.Insert(fontSizeSearchStart, @"\f" + fontFaceSelection);
                }
                else
                {
                    fontSizeEnd = fontSizeStart + fontSizeString.Length + 1; //1 for space character
                    fontSizeSearchStart = rtfData.IndexOf(@"\fs", fontSizeEnd);
                }
            }
        }

        /// <summary>
        /// Drops the "\par", with or without a trailing line break, that comes just before the
        /// final brace.
        /// </summary>
        private void RemoveParagraphEnding(ref string rtfText)
        {
            int lastCurlyBraceIndex = rtfText.LastIndexOf("}");
            if (lastCurlyBraceIndex == -1)
                return;
            string thisRemoveParString = rtfText.Substring(lastCurlyBraceIndex - 6, 6);
            string otherRemoveParString = rtfText.Substring(lastCurlyBraceIndex - 4, 4);
            if (thisRemoveParString == "\\par\r\n")
            {
                rtfText = rtfText.Remove(lastCurlyBraceIndex - 6, 6);
                return;
            }
            if (otherRemoveParString == "\\par")
            {
                rtfText = rtfText.Remove(lastCurlyBraceIndex - 4, 4);
            }
        }

        /// <summary>
        /// Adds "\par" before the final brace unless the text already ends a paragraph there.
        /// </summary>
        private void InsertPar(ref string rtfText)
        {
            int finalBrace = rtfText.LastIndexOf("}");
            if (finalBrace == -1 || finalBrace < 4)
                return;
            string before = "";
            if ((finalBrace - 6) >= 0)
                before = rtfText.Substring(finalBrace - 6, 6);
            string before2 = rtfText.Substring(finalBrace - 4, 4);
            if (before == "\\par\r\n") // this fixes formatting issue in mathml compositions
                return;
            if (before2 == "\\par")
                return;
            rtfText = rtfText.Insert(finalBrace, "\\par");
        }

        public static void scaleRTFFontsInString(ref string rtfData, double sf)
        {
            scaleRTFFontsInString(ref rtfData, sf, ScalingMethod.Round);
        }

        public static void scaleRTFFontsInString(ref string rtfData, double sf, ScalingMethod sm)
        {
            ScaleTokenInString(ref rtfData, sf, @"\fs", sm);
            ScaleTokenInString(ref rtfData, sf, @"\li", sm);
            ScaleTokenInString(ref rtfData, sf, @"\fi", sm);
            ScaleTokenInString(ref rtfData, sf, @"\up", sm);
            ScaleTokenInString(ref rtfData, sf, @"\down", sm);
            ScaleTokenInString(ref rtfData, sf, @"\tx", sm);
        }

        public const double RTF_SCALE_FACTOR_MAC_TO_WIN_BOUNDS = 0.75;
        public const double RTF_SCALE_FACTOR_WIN_TO_MAC = 1.3333333333333333;

        public static void ScaleTokenInString(ref string rtfData, double sf, string token, ScalingMethod sm)
        {
            int fontListIndex = rtfData.IndexOf(token);
            while (fontListIndex != -1)
            {
                int fontStart = fontListIndex + token.Length;
                int fontEnd = rtfData.IndexOfAny(" \\{".ToCharArray(), fontStart);
                string oldFont = rtfData.Substring(fontStart, fontEnd - fontStart);
                if (oldFont.Length > 0)
                {
                    if (char.IsDigit(oldFont[0]) || oldFont[0] == '-')  // in the case we're moving the font backwards
                    {
                        //font is integer value, scale it
                        try
                        {
                            int temp = Convert.ToInt32(oldFont);

                            if (sm == ScalingMethod.Round)
                                temp = (int)(temp * sf + 0.5);
                            else if (sm == ScalingMethod.Truncate)
                                temp = (int)(temp * sf);
                            
                            // These two factors are matched exactly and nudge the result by one.
                            // At 1.3333333333333333, "\fs24" becomes 32 and then 33. At 0.75,
                            // "\fs24" becomes 18 and then 17.
                            if(sf == RTF_SCALE_FACTOR_WIN_TO_MAC)
                                temp++;                            
                            else if (sf == RTF_SCALE_FACTOR_MAC_TO_WIN_BOUNDS)
                                temp--;
                            
                            // The value is capped at 3276, because 3276 × 20 stays within 65535.
                            if (temp > 3276)  // 3276 * 20 = 65k which is the max int
                                temp = 3276;
                            oldFont = temp.ToString();

                            rtfData = rtfData.Remove(fontStart, fontEnd - fontStart);
                            rtfData = rtfData.Insert(fontStart, oldFont);
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(String.Format("scaleRTFFontsInString: {0}", e.ToString()));
                        }
                    }
                }
                // The search resumes after the digits just written, so a rewritten value is never
                // scanned a second time.
                fontEnd = fontStart + oldFont.Length;
                fontListIndex = rtfData.IndexOf(token, fontEnd);
            }

        }

        /// <summary>
        /// A missing or unreadable "\deff" counts as font 0.
        /// </summary>
        private static int GetDefaultFontNumber(string rtfData)
        {
            int fontChosen = 0; // let's start by assuming default font is 0... if it isn't assume it at least once
            int defaultFontStart = rtfData.IndexOf(@"\deff");
            if (defaultFontStart != -1)
            {
                int defaultFontStr = defaultFontStart + 5; //@"\deff".Length;
                int defaultFontEnd = rtfData.IndexOfAny(@"\{".ToCharArray(), defaultFontStr);
                string defaultFont = rtfData.Substring(defaultFontStr, defaultFontEnd - defaultFontStr);
                try
                {
                    fontChosen = Convert.ToInt32(defaultFont);
                }
                catch (Exception e)    // If default font string isn't found then set fontChosen = 0
                {
                    Trace.WriteLine(e.ToString());
                }
            }
            return fontChosen;
        }

        /// <summary>
        /// Returns the largest "\fs" value in half points, or 0 when there is none.
        /// </summary>
        public static int GetLargestFontInRTFString(string rtfData)
        {
            int fontListIndex = rtfData.IndexOf(@"\fs");
            int largestFont = 0;
            while (fontListIndex != -1)
            {
                int fontStart = fontListIndex + 3; //@"\fs".Length;
                int fontEnd = rtfData.IndexOfAny(" \\{".ToCharArray(), fontStart);
                string oldFont = rtfData.Substring(fontStart, fontEnd - fontStart);
                if (char.IsDigit(oldFont[0]))
                {
                    try
                    {
                        int temp = Convert.ToInt32(oldFont);
                        if (temp > largestFont)
                            largestFont = temp;
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(String.Format("scaleRTFFontsInString: {0}", e.ToString()));
                    }
                }
                fontListIndex = rtfData.IndexOf(@"\fs", fontEnd);
            }
            return largestFont;
        }

        protected override void UpdateObjectOnZooming()
        {
            var tempLineWidths =new List<int>(m_lineWidths);
            
            UpdateScreenObjectProperties();

            if (m_editTextControl != null)
            {
                m_editTextControl.UpdateHeight();
                this.AdjustWidth(m_editTextControl, tempLineWidths);
            }

        }

        public void UpdateLineWidths()
        {
            if (m_editTextControl != null)
                UpdateLineWidths(m_editTextControl);
        }

        /// <summary>
        /// Records the characters on each display line. For example, text wrapping as 10 then 7
        /// characters gives [10, 7]. The widths are later used to restore the same wrapping at
        /// other zoom levels.
        /// </summary>
        public void UpdateLineWidths(RichTextBox trtb)
        {
            m_lineWidths.Clear();
            int i;
            int lineCount = 0;
            int start = 0;
            for (i = 0; i < trtb.Text.Length; i++)
            {
                int newLine = trtb.GetLineFromCharIndex(i);
                if (newLine != lineCount)
                {
                    if (newLine > 0)
                    {
                        m_lineWidths.Add(i - start);
                        start = i;
                    }
                    lineCount = newLine;
                }
            }
            m_lineWidths.Add(i - start);
        }

        private List<int> GetLineWidths(RichTextBox trtb)
        {
            List<int> lw = new List<int>();
            int i;
            int lineCount = 0;
            int start = 0;
            for (i = 0; i < trtb.Text.Length; i++)
            {
                int newLine = trtb.GetLineFromCharIndex(i);
                if (newLine != lineCount)
                {
                    if (newLine > 0)
                    {
                        lw.Add(i - start);
                        start = i;
                    }
                    lineCount = newLine;
                }
            }
            lw.Add(i - start);
            return lw;
        }
 
        public void UpdateDynamicContent()
        {
            try
            {
                if (IsDynamicTextSubType())
                {
                    SwitchToDynamicTemplateType();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        public void DoInitialWidthAdjustment()
        {
            if (widthAdjusted ||m_editTextControl == null)
                return;

            List<int> tempLineWidths = new List<int>(m_lineWidths);
            this.AdjustWidth(m_editTextControl, tempLineWidths);
            widthAdjusted = true;
        }

        /// <summary>
        /// Step one changes the width by one pixel at a time, up to 1000 steps, until the line
        /// count matches. Step two adjusts until every line holds the saved number of characters. A
        /// change of direction ends the search. Only an exact match returns true, and on failure
        /// the original bounds are restored.
        /// </summary>
        public bool AdjustWidth(RichTextBox trtb, List<int> lineWidths)
        {

            if (lineWidths.Count == 0 || trtb.Text.Length == 0)
                return true;
            // get total length in pixels
            int originalLineCount = lineWidths.Count;
            int currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
            int testCount = 0;
            RectangleF prevBounds = this.Bounds;
            Rectangle controlBounds = trtb.Bounds;
            Rectangle origBounds = controlBounds;
            ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;

            while (currentLineCount != originalLineCount && testCount < 1000)
            {
                if (currentLineCount < originalLineCount)
                    controlBounds.Width--;
                else
                    controlBounds.Width++;
                if (this.TextControl == trtb)
                {
                    RectangleF r = this.Bounds;
                    PointF p = ScreenObject.Workspace.PointToLogical(new Point(controlBounds.Size));
                    r.Width = p.X;
                    this.Bounds = r;
                }
                trtb.Bounds = controlBounds;

                testCount++;
                currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
            } // should be close at this point; if not, fail
            if (currentLineCount != originalLineCount)
            {
                if (this.TextControl == trtb)
                    this.Bounds = prevBounds;
                trtb.Bounds = origBounds;
                return false;
            }
            testCount = 0;
            bool sucessfulWord = false;
            int endWidth = 0;
            int nextDirection = 0;
            const int DIRECTION_HORZ = 2;
            bool perfect = false;
            while (!sucessfulWord && !perfect && testCount < 100)
            {
                List<int> testLineWidths = GetLineWidths(trtb);
                int currrentIndex;
                for (currrentIndex = 0; currrentIndex < currentLineCount; currrentIndex++)
                {
                    endWidth = testLineWidths[currrentIndex];
                    if (endWidth != lineWidths[currrentIndex])
                    {
                        if (endWidth < lineWidths[currrentIndex])
                        {
                            if (nextDirection == (-DIRECTION_HORZ >> 1))
                            {
                                perfect = true;
                                break;
                            }
                            controlBounds.Width += 1;
                            nextDirection = DIRECTION_HORZ >> 1;
                        }
                        else
                        {
                            if (nextDirection == (DIRECTION_HORZ >> 1))
                            {
                                perfect = true;
                                break;
                            }
                            controlBounds.Width -= 1;
                            nextDirection = (-DIRECTION_HORZ >> 1);
                        }
                        break;
                    }
                }
                if (currrentIndex == currentLineCount && endWidth == lineWidths[currrentIndex - 1])
                    sucessfulWord = true;
                else
                {
                    if (this.TextControl == trtb)
                    {
                        RectangleF r = this.Bounds;
                        r.Width = ScreenObject.Workspace.PointToLogical(
                            new Point(controlBounds.Size)).X;
                        this.Bounds = r;
                    }
                    trtb.Bounds = controlBounds;
                    testCount++;

                    currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
                    if (currentLineCount != originalLineCount)
                        break;
                }
            }
            if (!sucessfulWord)
            {
                if (this.TextControl == trtb)
                    this.Bounds = prevBounds;
                trtb.Bounds = origBounds;
                return false;
            }
            return true;

        }

        public bool AdjustWidthUnscaled(RichTextBox trtb, List<int> lineWidths)
        {

            if (lineWidths.Count == 0 || trtb.Text.Length == 0)
                return true;
            // get total length in pixels
            int originalLineCount = lineWidths.Count;
            int currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
            int testCount = 0;
            Rectangle controlBounds = trtb.Bounds;
            Rectangle origBounds = controlBounds;

            while (currentLineCount != originalLineCount && testCount < 1000)
            {
                if (currentLineCount < originalLineCount)
                    controlBounds.Width--;
                else
                    controlBounds.Width++;
                trtb.Bounds = controlBounds;
                testCount++;
                currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
            } // should be close at this point; if not, fail
            if (currentLineCount != originalLineCount)
            {
                trtb.Bounds = origBounds;
                return false;
            }
            testCount = 0;
            bool sucessfulWord = false;
            int endWidth = 0;
            int nextDirection = 0;
            const int DIRECTION_HORZ = 2;
            bool perfect = false;
            while (!sucessfulWord && !perfect && testCount < 100)
            {
                List<int> testLineWidths = GetLineWidths(trtb);
                int currrentIndex;
                for (currrentIndex = 0; currrentIndex < currentLineCount; currrentIndex++)
                {
                    endWidth = testLineWidths[currrentIndex];
                    if (endWidth != lineWidths[currrentIndex])
                    {
                        if (endWidth < lineWidths[currrentIndex])
                        {
                            if (nextDirection == (-DIRECTION_HORZ >> 1))
                            {
                                perfect = true;
                                break;
                            }
                            controlBounds.Width += 1;
                            nextDirection = DIRECTION_HORZ >> 1;
                        }
                        else
                        {
                            if (nextDirection == (DIRECTION_HORZ >> 1))
                            {
                                perfect = true;
                                break;
                            }
                            controlBounds.Width -= 1;
                            nextDirection = (-DIRECTION_HORZ >> 1);
                        }
                        break;
                    }
                }
                if (currrentIndex == currentLineCount && endWidth == lineWidths[currrentIndex - 1])
                    sucessfulWord = true;
                else
                {
                    trtb.Bounds = controlBounds;
                    testCount++;

                    currentLineCount = trtb.GetLineFromCharIndex(trtb.Text.Length - 1) + 1;
                    if (currentLineCount != originalLineCount)
                        break;
                }
            }
            if (!sucessfulWord)
            {
                trtb.Bounds = origBounds;
                return false;
            }
            return true;

        }

        private void GoToLineAndColumn(RichTextBox RTB, int Line, int Column)
        {

            int newSelectionStart = 0;
            for (int x = 0; x < Line - 1 && x < RTB.Lines.Length; x++)
            {
                newSelectionStart += RTB.Lines[x].Length + 1;
            }
            RTB.Focus();
            RTB.Select(newSelectionStart + Column, 0);
        }

        #endregion

        #region thumbnail generation
        public override int GetThumbnail(ThumbnailEditor thumbnailEditor)
        {
            int ret = 0;
            return ret;
        }
        #endregion
        private LorvatorRichTextBox m_editTextControl = null;
        private TransparentLorvatorRichTextBox m_paintTextControl = null;
        private TransparentLorvatorRichTextBox m_presentationScrollableControl = null;
        // When the pixel error of the window bounds during painting is
        // minimal, count it as close enough and use the same value
        private int m_scaleHint = 0;
        /// <summary>
        /// The first paint builds two scaled copies, one with sizes rounded and one truncated, and
        /// keeps the one whose width after fitting is closer to the edit control's. m_scaleHint
        /// records the choice (1 for rounded, 2 for truncated) so later rebuilds try that method
        /// first.
        /// </summary>
        public void Draw(Graphics g, Rectangle graphicsSize, float zoomFactor)
        {
            RichTextBox rtb = this.m_editTextControl;
            List<int> lw = this.m_lineWidths;
            if (this.m_paintTextControl == null)
            {
                TransparentLorvatorRichTextBox tempRtb = null, trunRtb = null;
                int dist = int.MaxValue;
                int trundist = int.MaxValue;
                bool adjustFailedRnd = false, adjustFailedTrn = false;

                if (this.m_scaleHint != 2)
                {
                    tempRtb = ScaleTextBoxAndAdjustWidth(
                        zoomFactor,
                        rtb,
                        lw,
                        ScalingMethod.Round,
                        ref adjustFailedRnd);

                    if (!adjustFailedRnd)
                        dist = tempRtb.Bounds.Width - rtb.Bounds.Width;
                    if (dist != 0)
                    {
                        trunRtb = ScaleTextBoxAndAdjustWidth(
                            zoomFactor,
                            rtb,
                            lw,
                            ScalingMethod.Truncate,
                            ref adjustFailedTrn);

                        if (!adjustFailedTrn)
                            trundist = trunRtb.Bounds.Width - rtb.Bounds.Width;
                    }
                }

                if (this.m_scaleHint != 1)
                {
                    if (trunRtb == null)
                    {
                        trunRtb = ScaleTextBoxAndAdjustWidth(
                            zoomFactor,
                            rtb,
                            lw,
                            ScalingMethod.Truncate,
                            ref adjustFailedTrn);

                        if (!adjustFailedTrn)
                            trundist = trunRtb.Bounds.Width - rtb.Bounds.Width;
                    }

                    if (trundist != 0 && tempRtb == null)
                    {
                        tempRtb = ScaleTextBoxAndAdjustWidth(
                            zoomFactor,
                            rtb,
                            lw,
                            ScalingMethod.Round,
                            ref adjustFailedRnd);

                        if (!adjustFailedRnd)
                            dist = tempRtb.Bounds.Width - rtb.Bounds.Width;
                    }
                }

                if (dist <= trundist)
                {
                    this.m_paintTextControl = tempRtb;
                    if (trunRtb != null)
                        trunRtb.Dispose();
                    this.m_scaleHint = 1;
                }
                else
                {
                    #region Disposing the rounded object
                    this.m_paintTextControl = trunRtb;
                    if (tempRtb != null)
                        tempRtb.Dispose();
                    #endregion
                    this.m_scaleHint = 2;
                }
            }
            RichEditControl.Draw(this.m_paintTextControl, g, graphicsSize);
        }

        private TransparentLorvatorRichTextBox ScaleTextBoxAndAdjustWidth(
            float zoomFactor, 
            RichTextBox rtb, 
            List<int> lineWidths,
            ScalingMethod sm,
            ref bool adjustWidthFailed)
        {
            Rectangle bounds = rtb.Bounds;
            
            TransparentLorvatorRichTextBox tempRtb = CreateTransparentTextControlCopy();
            
            tempRtb.ForeColor = this.m_editTextControl.ForeColor;
            string testRtfText = (string)rtb.Rtf.Clone();
            scaleRTFFontsInString(ref testRtfText, zoomFactor, sm);
            
            tempRtb.Rtf = testRtfText;
            
            tempRtb.Bounds = bounds;
            

            adjustWidthFailed = !AdjustWidth(tempRtb, lineWidths);
            return tempRtb;
        }

        /// <summary>
        /// Text is drawn from a scaled copy fitted to the saved line widths. The copy is then
        /// reloaded with the unscaled RTF and the zoom ratio, so answer marks are placed as on
        /// screen.
        /// </summary>
        public override void DrawToGraphics(Graphics g, Rectangle graphicsSize, ScaleFactor scaleFactor, PointF drawingOffset)
        {
            GraphicsState saveState;
            saveState = g.Save();
            g.Transform = GetTransform(scaleFactor);
            if (IsEmptyTemplate)
            {
                RectangleF dest = scaleFactor.ScaleRectangle(Bounds);
                dest.Offset(drawingOffset);
                g.FillRectangle(Brushes.LightGray, dest);
            }
            RichTextBox rtb = this.m_editTextControl;
            List<int> lw = this.m_lineWidths;
            using (TransparentLorvatorRichTextBox tempRtb = CreateTransparentTextControlCopy())
            {
                if (this.m_editTextControl != null)
                {
                    tempRtb.ForeColor = this.m_editTextControl.ForeColor;
                }

                string testRtfText;
                if (rtb != null)
                    testRtfText = (string)rtb.Rtf.Clone();
                else
                    testRtfText = rtf;

                if (scaleFactor.Ratio != 1.0)
                {
                    scaleRTFFontsInString(ref testRtfText, scaleFactor.Ratio);
                }

                tempRtb.Rtf = testRtfText;

                Rectangle destination = Utility.RoundRectangle(Bounds);
                destination = scaleFactor.ScaleRectangle(destination);
                destination.Offset(
                    (int)Math.Round(drawingOffset.X),
                    (int)Math.Round(drawingOffset.Y));
                tempRtb.Bounds = destination;

                if (this.m_editTextControl == null)
                {
                    if (tempRtb.SelectionAlignment == HorizontalAlignment.Left)
                        SetBulletIndent(tempRtb);
                }

                AdjustWidthUnscaled(tempRtb, lw);
                int visHeight = GetVisibleHeight(tempRtb, 20);
                Rectangle r = tempRtb.Bounds;
                r.Height = visHeight;
                tempRtb.Bounds = r;
                RichEditControl.Draw(tempRtb, g, tempRtb.Bounds);

                if (this.m_editTextControl != null)
                    tempRtb.Rtf = (string)this.m_editTextControl.Rtf.Clone();
                else
                    tempRtb.Rtf = (string)this.rtf.Clone();

                tempRtb.ZoomFactor = (float)scaleFactor.Ratio;
                this.PaintAnswerMarks(tempRtb, g, scaleFactor, drawingOffset);
            }

            g.Restore(saveState);
        }

        public void BeginEdit()
        {
            BeginEdit(0, 0);
        }
        /// <summary>
        /// The rotation is kept in prvRotation while editing and put back by EndEdit. The area is
        /// invalidated before and after so both outlines repaint. History stays disabled until
        /// editing ends.
        /// </summary>
        public void BeginEdit(int selStart, int selLength)
        {
            if (rotation != 0)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }

                prvRotation = rotation;
                rotation = 0;
                UpdateTransform();

                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }

            ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
            m_editTextControl.ZoomFactor = (float)sf.Ratio;
            SetBackgroundColor(m_editTextControl);
            ScreenObject.Workspace.ScreenObjectsContainer.Controls.Add(m_editTextControl);
            m_editTextControl.Focus();
            ScreenObject.Workspace.Widgets.HistoryForm.HistoryControl.Enabled = false;
            ScreenObject.Workspace.Widgets.HistoryForm.Toolbar.Enabled = false;
            UpdateLineWidths();
            this.AdjustWidth(this.m_editTextControl, this.m_lineWidths);
            m_editTextControl.UpdateHeight();
            ScreenObject.Workspace.BeginTextEdit(this);
            this.RemoveLinkedMediaFromMediaManager();
            if (selLength > 0 || selStart != 0)
            {
                RichEditControl.SetSelection(m_editTextControl, selStart, selLength);
            }
        }

        public bool IsEmptyDynamicTemplate()
        {
            if (this.templateType == TextSubType.CategoryPlaceholder &&
                string.Compare(this.Text, "Categories", true) == 0)
            {
                return true;
            }
            if (this.templateType == TextSubType.StandardsPlaceholder &&
                string.Compare(this.Text, "Standards", true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The scrollable copy is shown only when the content is taller than the object's bounds.
        /// It follows the edit control's position and size through its events.
        /// </summary>
        public void ShowPresentationControl()
        {
            if (this.IsEmptyDynamicTemplate())
                return;
            if (!this.Scrollable)
                return;
            ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
            RectangleF b = Bounds;
            b.Height = (float)sf.UnscaleScalar(m_editTextControl.ContentRectangle.Height);
            if (b.Height <= Bounds.Height)
                return; // small enough
            this.m_presentationScrollableControl = CreateTransparentTextControlCopy();
            this.m_presentationScrollableControl.ScreenObject = this;
            this.m_presentationScrollableControl.Rtf = this.RTF;
            this.m_presentationScrollableControl.Bounds = this.m_editTextControl.Bounds;
            this.m_presentationScrollableControl.ReadOnly = ReadOnly;
            this.m_presentationScrollableControl.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.m_presentationScrollableControl.VScroll += new EventHandler(m_presentationScrollableControl_VScroll);

            #region Reposition before adding control
            if (rotation != 0)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }

                prvRotation = rotation;
                rotation = 0;
                UpdateTransform();

                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
            #endregion
            m_presentationScrollableControl.ZoomFactor = (float)sf.Ratio;
            SetBackgroundColor(m_presentationScrollableControl);
            m_presentationScrollableControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ScreenObject.Workspace.ScreenObjectsContainer.Controls.Add(m_presentationScrollableControl);
            this.m_editTextControl.LocationChanged += new EventHandler(m_editTextControl_LocationChanged);
            this.m_editTextControl.SizeChanged += new EventHandler(m_editTextControl_SizeChanged);
            this.UpdateLineWidths();
            this.AdjustWidth(m_presentationScrollableControl, m_lineWidths);
        }

        void m_editTextControl_LocationChanged(object sender, EventArgs e)
        {
            UpdatePresentationControl();
        }

        void m_editTextControl_SizeChanged(object sender, EventArgs e)
        {
            UpdatePresentationControl();
        }

        private void UpdatePresentationControl()
        {
            this.m_presentationScrollableControl.Bounds = this.m_editTextControl.Bounds;
            ScaleFactor sf = ScreenObject.Workspace.ContentAreaScaleFactor;
            if (m_presentationScrollableControl.ZoomFactor != (float)sf.Ratio)
                m_presentationScrollableControl.ZoomFactor = (float)sf.Ratio;
        }

        public void HidePresentationControl()
        {
            if (this.m_presentationScrollableControl == null)
                return;

            #region invalidate...repositioning done later with eventHandlers
            if (prvRotation != 0 && this.IsSelected && IsTemplate)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
            #endregion
            UpdateLineWidths();
            if (this.m_editTextControl != null)
            {
                this.m_editTextControl.LocationChanged -= m_editTextControl_LocationChanged;
                this.m_editTextControl.SizeChanged -= m_editTextControl_SizeChanged;
            }
            ScreenObject.Workspace.ScreenObjectsContainer.Controls.Remove(m_presentationScrollableControl);

            this.m_presentationScrollableControl.Dispose();
            this.m_presentationScrollableControl = null;


            #region       Repositioning at the end
            if (prvRotation != 0)
            {
                rotation = prvRotation;
                this.UpdateTransform();
                prvRotation = 0;
            }
            if (rotation > 0)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
            #endregion


        }

        void m_presentationScrollableControl_VScroll(object sender, EventArgs e)
        {
            // if no thumb tracking, then context menu item scrolling was the culprit and not
            // user mouse scrolling
            if (!m_presentationScrollableControl.IsThumbTracking)
                return;

            if (inVScroll)
                return;
            inVScroll = true;
            Point scrollPos = RichEditControl.GetScrollPos(m_presentationScrollableControl);
            RichEditControl.SetVScrollVisible(m_presentationScrollableControl, false);
            RichEditControl.SetVScrollVisible(m_presentationScrollableControl, true);
            RichEditControl.SetScrollPos(m_presentationScrollableControl, scrollPos);
            inVScroll = false;
        }

        private void EndEditWithoutRemovingSelection()
        {
            this.EndEdit(false);
        }

        public void EndEdit()
        {
            EndEdit(true);
        }

        /// <summary>
        /// Empty text is replaced by the placeholder, or by "Type Here" without one. It stays
        /// flagged as an empty template while it still equals the placeholder.
        /// </summary>
        private void EndEdit(bool removeSelection)
        {
            if (removeSelection && prvRotation != 0 && this.IsSelected && IsTemplate)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
            RemoveEmptyLinks();
            GetLinks();
            AddLinkedMediaToMediaManager();

            m_editTextControl.UpdateHeight();
            if (removeSelection)
            {
                if (Text.Trim().Length == 0)
                {
                    if (PlaceholderText.Length > 0)
                        Text = PlaceholderText;
                    else
                        Text = "Type Here";
                }
                m_bEmptyTemplate = (PlaceholderText.Length > 0 && Text.Trim() == PlaceholderText && !this.IsDynamicTextSubType());
            }
            UpdateLineWidths();
            m_textModified = false;
            if (removeSelection)
            {
                ScreenObject.Workspace.ScreenObjectsContainer.Controls.Remove(m_editTextControl);

                ScreenObject.Workspace.ScreenObjectsContainer.Focus();
                ScreenObject.Workspace.Widgets.HistoryForm.HistoryControl.Enabled = true;
                ScreenObject.Workspace.Widgets.HistoryForm.Toolbar.Enabled = true;
                ScreenObject.Workspace.EndTextEdit(this);

                if (prvRotation != 0)
                {
                    rotation = prvRotation;
                    this.UpdateTransform();
                    prvRotation = 0;
                }
            }
            // Unsaved edits in the control are saved here, framed by change notifications.
            if (m_editTextControl.TextModified)
            {
                m_textModified = true;
                OnScreenObjectChanging();
                RTF = m_editTextControl.Rtf;
                OnScreenObjectChanged();
            }
            else if (rotation > 0)
            {
                if (!removeSelection)
                {
                    return;
                }
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
        }

        public void FinishEndEdit()
        {
            if (prvRotation != 0 && this.IsSelected && IsTemplate)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
            if (Text.Trim().Length == 0)
            {
                if (PlaceholderText.Length > 0)
                    Text = PlaceholderText;
                else
                    Text = "Type Here";
            }
            m_bEmptyTemplate = (PlaceholderText.Length > 0 && Text.Trim() == PlaceholderText && !this.IsDynamicTextSubType());
            UpdateLineWidths();
            m_textModified = false;
            ScreenObject.Workspace.ScreenObjectsContainer.Controls.Remove(m_editTextControl);
            ScreenObject.Workspace.ScreenObjectsContainer.Focus();
            ScreenObject.Workspace.Widgets.HistoryForm.HistoryControl.Enabled = true;
            ScreenObject.Workspace.Widgets.HistoryForm.Toolbar.Enabled = true;
            ScreenObject.Workspace.EndTextEdit(this);

            if (prvRotation != 0)
            {
                rotation = prvRotation;
                this.UpdateTransform();
                prvRotation = 0;
            }
            if (rotation > 0)
            {
                using (Region invalidRegion = SelectionRegion)
                {
                    ScreenObject.Workspace.ScreenObjectsContainer.Invalidate(invalidRegion);
                }
            }
        }

        public void SelectAll()
        {
            this.SelectAll(TextControl);
        }

        /// <summary>
        /// The +1 includes the final paragraph mark, so paragraph formatting reaches the last line.
        /// </summary>
        public void SelectAll(RichTextBox rtb)
        {
            if (rtb != null)
                RichEditControl.SetSelection(rtb, 0, rtb.TextLength + 1);
        }

        public void DeselectAll()
        {
            this.DeselectAll(TextControl);
        }

        public void DeselectAll(RichTextBox rtb)
        {
            if (rtb != null)
                RichEditControl.SetSelection(rtb, 0, 0);
        }

        public bool IsDynamicTextSubType()
        {
            return (this.templateType == TextSubType.StateTitle || 
                this.templateType == TextSubType.CategoryPlaceholder ||
                this.templateType == TextSubType.StandardsPlaceholder);
        }

        

        /// <summary>
        /// StateTitle stays editable, and the other dynamic types become read-only. A non-template
        /// is made a template but is not marked empty.
        /// </summary>
        private void SwitchToDynamicTemplateType()
        {
            LorvatorRichTextBox textControl = this.m_editTextControl;
            ReadOnly = (templateType == TextSubType.StateTitle) ? false : true;
            Scrollable = true;

            RefreshContentWithCurrentState();

            if (textControl != null)
            {
                this.RTF = textControl.Rtf;
            }
            if (!this.IsTemplate)
            {
                this.MakeTemplateHandler(this, EventArgs.Empty);
                m_bEmptyTemplate = false;
            }
        }

        private void MakeReadOnly()
        {
            m_editTextControl.ReadOnly = true;
            this.ReadOnly = true;
        }

        private void MakeScrollable()
        {
            m_editTextControl.ScrollBars = RichTextBoxScrollBars.Vertical;
        }

        public void RefreshContentWithCurrentState()
        {
            Lorvator.Utility.ConnectSettings settings = Lorvator.Utility.ConnectSettings.FromDefaultFile();
            RefreshContent(settings.State);
        }

        public void RefreshContent(string state)
        {
            InteractDocument document = null;
            SlideSet slideSet = null;
            if (this.slide != null && this.slide.SlideSet != null && this.slide.SlideSet.Activity != null)
            {
                slideSet = this.slide.SlideSet;
                document = slideSet.Activity;
            }
            else if (ScreenObject.Workspace != null && ScreenObject.Workspace.InteractDocument != null && ScreenObject.Workspace.Slide != null)
            {
                slideSet = ScreenObject.Workspace.Slide.SlideSet;
                document = ScreenObject.Workspace.InteractDocument;
            }
            if (document == null)
                return;

            string catText = document.GetCategoryTextForSlideSetOrActivity(slideSet);

            string stdText = String.Empty;
            if(state.Length == 0)
                stdText = String.Empty;
            else
                stdText = document.GetStandardsText(state);


            RefreshContent(state, catText, stdText);
        }

        public void RefreshContent(string state, string catText, string stdText)
        {
            if (this.TextControl != null)
                this.TextControl.UpdateHeightNeeded = true;
            bool handled = true;
            switch (this.templateType)
            {
                case TextSubType.StateTitle:
                    SetTextForStateTitleSubType(state);
                    break;
                case TextSubType.CategoryPlaceholder:
                    SetTextForCategoryPlaceholderSubType(catText);
                    break;
                case TextSubType.StandardsPlaceholder:
                    SetTextForStandardsPlaceholderSubType(stdText);
                    break;
                default:
                    handled = false;
                    break;
            }

            if (handled)
                UpdateLineWidths();
        }
        private void SetTextForStateTitleSubType()
        {
            SetTextForStateTitleSubType(string.Empty);
        }

        /// <summary>
        /// Removes a leading state name that is already there, then writes the new state name in
        /// front of what remains. An empty state removes the name.
        /// </summary>
        private void SetTextForStateTitleSubType(string state)
        {
            if (state.Length > 1)
            {
                state = state.CapitalizeWords();
            }
            this.m_editTextControl.SelectionLength = 0;
            if (!Text.StartsWith(state) || state.Length == 0)
            {
                string templateText = Text;
                foreach (string s in Lorvator.Utility.Helpers.States)
                {
                    if (Text.StartsWith(s, StringComparison.OrdinalIgnoreCase))
                    {
                        templateText = Text.Remove(0, s.Length);
                        if (templateText.Length > 0 && templateText[0] == ' ')
                            templateText = templateText.Substring(1, templateText.Length - 1);
                        break;
                    }
                }
                RichEditControl.SetSelection(m_editTextControl, 0, Text.Length);

                if (templateText.Length > 0)
                {
                    this.m_editTextControl.SelectedText = state + " " + templateText;
                }
                else
                {
                    this.m_editTextControl.SelectedText = state;
                }
            }
        }

        private void SetTextForCategoryPlaceholderSubType(string catText)
        {
            RichEditControl.SetSelection(m_editTextControl, 0, Text.Length);
            if (catText.Length > 0)
                this.SelectedText = catText;
            else
                this.SelectedText = "Categories";
        }

        private void SetTextForStandardsPlaceholderSubType(string stdText)
        {
            RichEditControl.SetSelection(m_editTextControl, 0, Text.Length);
            if (stdText.Length > 0)
                this.SelectedText = stdText.ToString();
            else
                this.SelectedText = "Standards";
        }


    }
}
