/*
 * Grades equation answers against the stored answer list, and converts between symbol characters
 * and a compact token stream. CheckAnswer first resolves character references in the submitted
 * text. It then normalizes case and spacing according to the IgnoreCaps and IgnoreSpacing settings
 * and returns at the first answer item that matches exactly or, with IgnoreItemOrder, contains
 * every space-separated part. EncodeQVRTextAnswer turns '^' and '_' markup into Tokens mode
 * markers and hands each remaining character to EncodeSymbol, which rewrites the characters listed
 * in Symbols as a Symbol marker plus that member's ordinal. DecodeSymbol maps such an ordinal back
 * to its character code.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using Lorvator.Utility;

namespace Lorvator.Data.Answers
{
    public class MathAnswer : AdvancedAnswer
    {
        #region enums
        /// <summary>
        /// Ordinals are the codes EncodeSymbol writes after a Tokens.Symbol marker and DecodeSymbol
        /// reads back, so NA is 0 and CloseParenthesis is 21; reordering members breaks both. The
        /// Description strings are what EnumUtils.stringValueOf returns for each member.
        /// </summary>
        public enum Symbols
        {
            [Description("\0")]
            NA,
            [Description(@"\\u8804?")]
            EqualOrSmaller,
            [Description(@"\\u8805?")]
            EqualOrLarger,
            [Description(@"\\u8776?")]
            Approximate,
            [Description(@"\\'b0")]
            Degrees,
            [Description(@"u8729?")]
            MiddleDot,
            [Description(@"\\f1\\'f0")]
            PI,
            [Description(@"\\'a3")]
            Pound,
            [Description(@"\\u8594?")]
            RightArrow,
            [Description(@"|")]
            OR,
            [Description(@"\\u8800?")]
            NotEqual,
            [Description(@"+")]
            Plus,
            [Description(@"-")]
            Minus,
            [Description(@".")]
            Period,
            [Description(@"/")]
            Slash,
            [Description(@"<")]
            SmallerThan,
            [Description(@">")]
            LargerThan,
            [Description(@"=")]
            Equals,
            [Description(@"\\'b1")]
            PlusMinus,
            [Description(@"\\'f7")]
            Divide,
            [Description(@"(")]
            OpenParenthesis,
            [Description(@")")]
            CloseParenthesis
        };
        /// <summary>
        /// Marker characters placed in the encoded string. Normal, Superscript and Subscript switch
        /// the text mode, and Symbol announces that the next character is a Symbols ordinal.
        /// Ordinals 17 to 20 share values with these markers (0x11 to 0x14), so the character after
        /// a Symbol marker must be read as an ordinal, not as a marker.
        /// </summary>
        public enum Tokens
        {
            None				= 0x00,
            Normal				= 0x11,
            Superscript			= 0x12,
            Subscript			= 0x13,
            Symbol				= 0x14
        };

        /// <summary>
        /// Mode of the character being encoded, chosen only from the character directly before it.
        /// </summary>
        private enum QVRTextMode
        {
            QVRTextModeNone,
            QVRTextModeSuperscript,
            QVRTextModeSubscript
        }
        #endregion

        #region QVR text
        /// <summary>
        /// Markup characters in QVR text: each one puts only the single character following it into
        /// superscript or subscript, and is itself dropped from the output.
        /// </summary>
        private const char QVRTextModeCharacterSuperscript = '^';
        private const char QVRTextModeCharacterSubscript = '_';
        #endregion

        public MathAnswer()
            : base()
        {
            this.AnswerType = AnswerType.Equation;
        }

        /// <summary>
        /// Create loads the XML first and the type is set afterwards, so AnswerType ends up
        /// Equation even if the data names another type.
        /// </summary>
        public MathAnswer(string xmlData)
            : base()
        {
            this.Create(xmlData);
            this.AnswerType = AnswerType.Equation;
        }

        public override AnswerStatus CheckAnswer(string answer, out int points)
        {
            // Answers carrying numeric character references such as "&#x2264;" are parsed as XML
            // so InnerText yields the real characters before comparison.
            if (answer.Contains("&#x"))
            {
                XmlDocument document = new XmlDocument();
                XmlNode node = document.CreateElement("answer");
                try
                {
                    node.InnerXml = answer;
                    answer = node.InnerText;
                }
                catch (XmlException)
                {
                    // Text that is not well-formed XML still has its character references resolved.
                    answer = System.Net.WebUtility.HtmlDecode(answer);
                }
            }

            // MaxPoints comes from the base class; a matching item whose points equal it scores
            // Correct, and any lower match scores Partial.
            int max = MaxPoints();
            points = 0;
            // Normalization is applied once here to the submitted answer and to each key item
            // inside the loop, so both sides are compared in the same form.
            if (this.IgnoreCaps)
                answer = answer.ToUpper();
            if (this.IgnoreSpacing)
                answer = answer.Replace(" ", "");

            foreach (Answer item in this.Answers)
            {
                string[] parts = null;
                // Key text is trimmed of spaces only, not of tabs or newlines.
                string text = item.Text.Trim(' ');
                if (this.IgnoreCaps)
                    text = text.ToUpper();
                // The split happens before IgnoreSpacing strips spaces; swapping these steps would
                // leave a single part holding the whole key.
                if(this.IgnoreItemOrder)
                {
                    parts = text.Split(' ');
                }
                if (this.IgnoreSpacing)
                    text = text.Replace(" ", "");

                // The first item that matches in list order decides the result, even if a later
                // item would give more points.
                if (answer == text || answer == item.ToString())
                {
                    points = item.Points;
                    if (points == max)
                        return AnswerStatus.Correct;
                    else
                        return AnswerStatus.Partial;

                }
                else if (parts != null)
                {
                    // Unordered match: every space-separated part of the key must occur somewhere
                    // in the answer as a substring. Key "x=2 y=3" accepts "y=3,x=2" because both
                    // parts are found. Consecutive spaces in the key give empty parts, which
                    // always count as found.
                    int count = 0;
                    foreach (string part in parts)
                    {
                        if(answer.Contains(part))
                            count++;
                    }
                    if (count == parts.Length)
                    {
                        points = item.Points;
                        if (points == max)
                            return AnswerStatus.Correct;
                        else
                            return AnswerStatus.Partial;
                    }
                }
            }

            return AnswerStatus.Incorrect;
        }

        /// <summary>
        /// Maps a Symbols ordinal to its character code, e.g. 6 (PI) to 0x3C0 and 11 (Plus) to '+'.
        /// 0 (NA) and any value outside 1 to 21 come back unchanged, so plain character codes pass
        /// through.
        /// </summary>
        public static int DecodeSymbol(int val)
        {
            switch ((Symbols)val)
            {
                case Symbols.EqualOrLarger:
                    val = 0x2265;	// "equal or larger" symbol			
                    break;
                case Symbols.EqualOrSmaller:
                    val = 0x2264;	// "equal or smaller" symbols
                    break;
                case Symbols.Approximate:
                    val = 0x2248;	// Approximate
                    break;
                case Symbols.Degrees:
                    val = 0xB0;	// Degrees
                    break;
                case Symbols.MiddleDot:
                    val = 0x2219;	// Middle Dot
                    break;
                case Symbols.PI:
                    val = 0x3C0;	// PI
                    break;
                case Symbols.Pound:
                    val = 0xA3;	// Pound
                    break;
                case Symbols.RightArrow:
                    val = 0x2192;	// Right Arrow
                    break;
                case Symbols.OR:
                    val = (int)'|';	// "OR" symbol
                    break;
                case Symbols.NotEqual:
                    val = 0x2260;	// "Not equal" symbol
                    break;
                case Symbols.Plus:
                    val = (int)'+';	// "Plus" symbol
                    break;
                case Symbols.Minus:
                    val = (int)'-';	// "Minus" symbol
                    break;
                case Symbols.Period:
                    val = (int)'.';	// "Period" symbol
                    break;
                case Symbols.Slash:
                    val = (int)'/';	// "Slash" symbol
                    break;
                case Symbols.SmallerThan:
                    val = (int)'<';	// "SmallerThan" symbol
                    break;
                case Symbols.Equals:
                    val = (int)'=';	// "Equals" symbol
                    break;
                case Symbols.LargerThan:
                    val = (int)'>';	// "LargerThan" symbol
                    break;
                case Symbols.OpenParenthesis:
                    val = (int)'(';	// "OpenParenthesis" symbol
                    break;
                case Symbols.CloseParenthesis:
                    val = (int)')';	// "CloseParenthesis" symbol
                    break;
                case Symbols.PlusMinus:
                    val = 0xB1;	// PlusMinus symbol
                    break;
                case Symbols.Divide:
                    val = 0xF7;	// Divide symbol
                    break;
                }
                return val;
        }

        /// <summary>
        /// Converts QVR markup into the token stream. For "x^2+1" the output is 'x', Superscript,
        /// '2', Normal, Symbol, 11, '1'. No marker precedes 'x' because the starting mode is
        /// already none; Superscript appears when '2' follows '^', and Normal is emitted when '+'
        /// returns to the default mode. Only one character follows each '^' or '_', so "x^23"
        /// superscripts just the '2'.
        /// </summary>
        public static string EncodeQVRTextAnswer(string answer)
        {
            // Replace the symbols with the right representation.

            QVRTextMode mode = QVRTextMode.QVRTextModeNone;
            List<char> list = new List<char>();
            char priorCharacter = '\0';

            for (int i = 0; i < answer.Length; i++)
            {
                // priorCharacter is taken from the raw input, so a skipped '^' or '_' still sets
                // the mode of the character after it.
                if (i > 0)
                {
                    priorCharacter = answer[i - 1];
                }
                char c = answer[i];
                // Markup characters are dropped, including a '^' or '_' that directly follows
                // another marker; the character after the last of them takes that marker's mode.
                if (c == QVRTextModeCharacterSuperscript || c == QVRTextModeCharacterSubscript)
                {
                    continue;
                }

                QVRTextMode newMode = QVRTextMode.QVRTextModeNone;
                if (priorCharacter == QVRTextModeCharacterSuperscript)
                {
                    newMode = QVRTextMode.QVRTextModeSuperscript;
                }
                else if (priorCharacter == QVRTextModeCharacterSubscript)
                {
                    newMode = QVRTextMode.QVRTextModeSubscript;
                }

                // A mode marker is written only when the mode changes, so a run of normal
                // characters carries no markers.
                if (newMode != mode)
                {
                    mode = newMode;

                    // Send mode 
                    if (mode == QVRTextMode.QVRTextModeSuperscript)
                    {
                        list.Add((char)Tokens.Superscript);
                    }
                    else if (mode == QVRTextMode.QVRTextModeSubscript)
                    {
                        list.Add((char)Tokens.Subscript);
                    }
                    else
                        list.Add((char)Tokens.Normal);
                }

                // Encode symbols
                EncodeSymbol(c, ref list);
            }
            return new string(list.ToArray());
        }

        /// <summary>
        /// Appends either a Tokens.Symbol marker followed by the matching Symbols ordinal, the
        /// inverse of DecodeSymbol, or the character itself: '+' becomes Symbol then 11, while 'a'
        /// stays 'a'. The list is appended to in place, so the caller's list grows.
        /// </summary>
        public static void EncodeSymbol(char val, ref List<char> encoded)
        {
            int V = (int)val;
            switch (V)
            {
                case 0x2264: // "equal or smaller" symbols
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)1);
                    break;
                case 0x2265: // "equal or larger" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)2);
                    break;
                case 0x2248:	// Approximate
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)3);
                    break;
                case 0xB0:		// Degrees
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)4);
                    break;
                case 0x2219:		// Middle Dot			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)5);
                    break;
                case 0x3C0:		// PI			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)6);
                    break;
                case 0xA3:		// British Pound			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)7);
                    break;
                case 0x2192:		// Right arrow			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)8);
                    break;
                case (int)'|':		// "OR" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)9);
                    break;
                case 0x2260:	// "Not equal" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)10);
                    break;
                case (int)'+':	// "Plus" symbol			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)11);
                    break;
                case (int)'-':	// "Minus" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)12);
                    break;
                case (int)'.':	// "Period" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)13);
                    break;
                case (int)'/':	// "Slash" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)14);
                    break;
                case (int)'<':	// "SmallerThan" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)15);
                    break;
                case (int)'>':	// "LargerThan" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)16);
                    break;
                case (int)'=':	// "equals" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)17);
                    break;
                case (int)'(':	// "OpenParenthesis" symbol			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)20);
                    break;
                case (int)')':	// "CloseParenthesis" symbol
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)21);
                    break;
                case 0xB1:		// Plus-Minus			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)18);
                    break;
                case 0xF7:		// Divide			
                    encoded.Add((char)Tokens.Symbol);
                    encoded.Add((char)19);
                    break;
                // Characters with no Symbols member, such as letters and digits, are copied as
                // they are.
                default:
                    encoded.Add((char)val);
                    break;
            }
        }
    }
}
