/*
 * Static helpers for question data: answer option codes and display names for each QuestionType, a
 * conversion of stored equation answers into plain text with ^ and _ marks, and image conversions
 * to Base64 strings or JPEG bytes. The only shared state is the escaping document and node pair,
 * which Answer uses to turn text into escaped XML and back when it writes and reads its CDATA
 * section. The methods do not depend on each other and need no call order. EquationText runs the
 * same marker pass as Equation.GetEquationString, but first resolves hexadecimal character
 * references.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using Lorvator.Shared;
using System.ServiceModel;

namespace Lorvator.Data
{
    /// <summary>
    /// All members are static, so nothing has to be constructed before use.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Static initializers run in textual order, so this document must be declared before
        /// EscapingTextNode; if the order were swapped, the node would be created from a null
        /// document and the type initializer would fail.
        /// </summary>
        public static XmlDocument EscapingDoc = new XmlDocument();
        /// <summary>
        /// Scratch element whose content is overwritten on each use. Setting InnerText and then
        /// reading InnerXml escapes markup characters, and setting InnerXml and then reading
        /// InnerText resolves them. Every caller shares this one node, so its content is whatever
        /// the most recent caller left there.
        /// </summary>
        public static XmlNode EscapingTextNode = EscapingDoc.CreateNode(XmlNodeType.Element, "Escaping", "");

        #region Properties

        /// <summary>
        /// Directory of the file this assembly was loaded from, taken from its CodeBase URI.
        /// UnescapeDataString turns escapes such as %20 back into spaces before the file name is
        /// stripped.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return System.IO.Path.GetDirectoryName(path);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a new list on each call, so callers may change it freely. Choice, mark and
        /// select types with the same count share one letter set; for example, MultipleChoice3,
        /// MultipleMark3 and Select3 all give A, B, C.
        /// </summary>
        public static List<string> GetAnswerOptions(QuestionType questionType)
        {
            List<string> list = new List<string>();

            // Types with no fixed choices (Other, Numeric, ShortAnswer and the fill-in-blank
            // types) leave the list empty. So does any value without a case here, such as
            // Equation, TextAnswer or the SimpleSequence types.
            switch (questionType)
            {
                case QuestionType.YesNo:
                    list.Add("Y");
                    list.Add("N");
                    break;
                case QuestionType.TrueFalse:
                    list.Add("T");
                    list.Add("F");
                    break;
                case QuestionType.MultipleChoice2:
                case QuestionType.MultipleMark2:
                case QuestionType.Select2:
                    list.Add("A");
                    list.Add("B");
                    break;
                case QuestionType.MultipleChoice3:
                case QuestionType.MultipleMark3:
                case QuestionType.Select3:
                    list.Add("A");
                    list.Add("B");
                    list.Add("C");
                    break;
                case QuestionType.MultipleChoice4:
                case QuestionType.MultipleMark4:
                case QuestionType.Select4:
                    list.Add("A");
                    list.Add("B");
                    list.Add("C");
                    list.Add("D");
                    break;
                case QuestionType.MultipleChoice5:
                case QuestionType.MultipleMark5:
                case QuestionType.Select5:
                    list.Add("A");
                    list.Add("B");
                    list.Add("C");
                    list.Add("D");
                    list.Add("E");
                    break;
                case QuestionType.MultipleChoice6:
                case QuestionType.MultipleMark6:
                    list.Add("A");
                    list.Add("B");
                    list.Add("C");
                    list.Add("D");
                    list.Add("E");
                    list.Add("F");
                    break;
                // Eleven entries: -5 through -1, then "-0", then 1 through 5. There is no "0"
                // entry, and the positive values carry no sign.
                case QuestionType.RatingScaleMinus5To5:
                    list.Add("-5");
                    list.Add("-4");
                    list.Add("-3");
                    list.Add("-2");
                    list.Add("-1");
                    list.Add("-0");
                    list.Add("1");
                    list.Add("2");
                    list.Add("3");
                    list.Add("4");
                    list.Add("5");
                    break;
                // Seven entries laid out the same way: -3 through -1, "-0", then 1 through 3.
                case QuestionType.RatingScaleMinus3To3:
                    list.Add("-3");
                    list.Add("-2");
                    list.Add("-1");
                    list.Add("-0");
                    list.Add("1");
                    list.Add("2");
                    list.Add("3");
                    break;
                case QuestionType.RatingScale1To5:
                    list.Add("1");
                    list.Add("2");
                    list.Add("3");
                    list.Add("4");
                    list.Add("5");
                    break;
                case QuestionType.RatingScale1To7:
                    list.Add("1");
                    list.Add("2");
                    list.Add("3");
                    list.Add("4");
                    list.Add("5");
                    list.Add("6");
                    list.Add("7");
                    break;
                case QuestionType.RatingScale1To10:
                    list.Add("1");
                    list.Add("2");
                    list.Add("3");
                    list.Add("4");
                    list.Add("5");
                    list.Add("6");
                    list.Add("7");
                    list.Add("8");
                    list.Add("9");
                    list.Add("10");
                    break;
                case QuestionType.Other:
                    break;
                case QuestionType.Numeric:
                    break;
                case QuestionType.ShortAnswer:
                    break;
                case QuestionType.FillInBlank1:
                case QuestionType.FillInBlank2:
                case QuestionType.FillInBlank3:
                    break;
            }

            return list;
        }

        /// <summary>
        /// Display name for a question type. Any value without a case keeps the starting "Other".
        /// Names with a count put it after a space, so MultipleChoice4 gives "MultipleChoice 4".
        /// </summary>
        public static string QuestionToString(QuestionType questionType)
        {
            string s = "Other";

            switch (questionType)
            {
                case QuestionType.YesNo:
                    s = "YesNo";
                    break;
                case QuestionType.TrueFalse:
                    s = "TrueFalse";
                    break;
                case QuestionType.Numeric:
                    s = "Numeric";
                    break;
                case QuestionType.MultipleChoice2:
                    s = "MultipleChoice 2";
                    break;
                case QuestionType.MultipleChoice3:
                    s = "MultipleChoice 3";
                    break;
                case QuestionType.MultipleChoice4:
                    s = "MultipleChoice 4";
                    break;
                case QuestionType.MultipleChoice5:
                    s = "MultipleChoice 5";
                    break;
                case QuestionType.MultipleChoice6:
                    s = "MultipleChoice 6";
                    break;
                case QuestionType.MultipleMark2:
                    s = "MultipleMark 2";
                    break;
                case QuestionType.MultipleMark3:
                    s = "MultipleMark 3";
                    break;
                case QuestionType.MultipleMark4:
                    s = "MultipleMark 4";
                    break;
                case QuestionType.MultipleMark5:
                    s = "MultipleMark 5";
                    break;
                case QuestionType.MultipleMark6:
                    s = "MultipleMark 6";
                    break;
                case QuestionType.RatingScaleMinus5To5:
                    s = "RatingScale -5 to 5";
                    break;
                case QuestionType.RatingScaleMinus3To3:
                    s = "RatingScale -3 to 3";
                    break;
                case QuestionType.RatingScale1To5:
                    s = "RatingScale 1 to 5";
                    break;
                case QuestionType.RatingScale1To7:
                    s = "RatingScale 1 to 7";
                    break;
                case QuestionType.RatingScale1To10:
                    s = "RatingScale 1 to 10";
                    break;
                case QuestionType.FillInBlank1:
                    s = "Fill in Blank 1";
                    break;
                case QuestionType.FillInBlank2:
                    s = "Fill in Blank 2";
                    break;
                case QuestionType.FillInBlank3:
                    s = "Fill in Blank 3";
                    break;
                case QuestionType.ShortAnswer:
                    s = "Short Answer";
                    break;
                case QuestionType.Equation:
                    s = "Equation";
                    break;
                case QuestionType.TextAnswer:
                    s = "Text Answer";
                    break;
                case QuestionType.SimpleSequence2:
                    s = "Simple Sequence 2";
                    break;
                case QuestionType.SimpleSequence3:
                    s = "Simple Sequence 3";
                    break;
                case QuestionType.SimpleSequence4:
                    s = "Simple Sequence 4";
                    break;
                case QuestionType.SimpleSequence5:
                    s = "Simple Sequence 5";
                    break;
                case QuestionType.SimpleSequence6:
                    s = "Simple Sequence 6";
                    break;
                case QuestionType.SimpleSequence7:
                    s = "Simple Sequence 7";
                    break;
                case QuestionType.SimpleSequence8:
                    s = "Simple Sequence 8";
                    break;
                case QuestionType.SimpleSequence9:
                    s = "Simple Sequence 9";
                    break;
                case QuestionType.Other:
                    s = "Other";
                    break;
                // The Select types are named "Sequence N", which differs from the "Simple Sequence
                // N" names of the SimpleSequence types.
                case QuestionType.Select2:
                    s = "Sequence 2";
                    break;
                case QuestionType.Select3:
                    s = "Sequence 3";
                    break;
                case QuestionType.Select4:
                    s = "Sequence 4";
                    break;
                case QuestionType.Select5:
                    s = "Sequence 5";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Flattens a stored equation answer into plain text. answer must not be null, because
        /// Contains is called on it first.
        /// </summary>
        public static string EquationText(string answer)
        {
            // Hexadecimal character references are resolved by parsing the answer as XML content.
            // An answer that is not well-formed XML still has its character references resolved.
            if (answer.Contains("&#x"))
            {
                // The answer is parsed inside a throwaway element in its own document, so the
                // shared escaping node is left untouched.
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode node = xmlDoc.CreateElement("answer");
                try
                {
                    // InnerText keeps only the text, so element tags in the answer are dropped;
                    // "&#x41;<i>b</i>" yields "Ab".
                    node.InnerXml = answer;
                    answer = node.InnerText;
                }
                catch (XmlException)
                {
                    // HtmlDecode resolves the character references without needing well-formed
                    // markup, so a stray "<" that made the XML parse fail is kept as it is.
                    answer = System.Net.WebUtility.HtmlDecode(answer);
                }
            }

            string val = answer;

            // First pass: ordinary characters are copied to sb, and each formatting marker is
            // recorded in dict, keyed by the index in sb of the next character that gets appended.
            Boolean bDecode = false;
            int iPos = 0;
            Dictionary<int, Lorvator.Data.Answers.MathAnswer.Tokens> dict = new Dictionary<int, Lorvator.Data.Answers.MathAnswer.Tokens>();
            StringBuilder sb = new StringBuilder();
            foreach (char c in val.ToCharArray())
            {
                // The character right after \x14 is always decoded, even if it is itself one of
                // the four marker characters.
                if (bDecode || (c != '\x11' && c != '\x13' && c != '\x12' && c != '\x14'))
                {
                    if (bDecode)
                    {
                        sb.Append((char)Lorvator.Data.Answers.MathAnswer.DecodeSymbol(c));
                        bDecode = false;
                    }
                    else
                        sb.Append(c);
                }
                else
                {
                    // \x14 produces no output of its own; instead, the next character goes through
                    // MathAnswer.DecodeSymbol. The other three markers are cast to Tokens and
                    // stored.
                    if (c == '\x14')
                        bDecode = true;
                    else
                        dict.Add(iPos, (Lorvator.Data.Answers.MathAnswer.Tokens)c);
                    // This cancels the increment below, so for a marker iPos stays at the index
                    // the next output character will take. For example, "x", a marker, "2" records
                    // the marker at key 1, the index of "2" in s1. Two markers with no output
                    // character between them get the same key, and Dictionary.Add throws
                    // ArgumentException for the second one.
                    iPos--;
                }
                iPos++;
            }
            string s1 = sb.ToString();
            answer = "";
            // Second pass: a token stays in force from its index until another recorded token
            // replaces it; it is not reset after one character.
            Lorvator.Data.Answers.MathAnswer.Tokens mTokenNew =Lorvator.Data. Answers.MathAnswer.Tokens.None;
            for (int i = 0; i < s1.Length; i++)
            {
                if (dict.ContainsKey(i))
                    mTokenNew = dict[i];
                // Each character under Superscript gets its own "^", and each under Subscript its
                // own "_". If the marker at key 1 maps to Superscript, "x", marker, "23" becomes
                // "x^2^3". A marker after the last character has a key equal to s1.Length and is
                // never reached.
                if (mTokenNew == Lorvator.Data.Answers.MathAnswer.Tokens.Superscript)
                    answer += "^" + s1.Substring(i, 1);
                else if (mTokenNew == Lorvator.Data.Answers.MathAnswer.Tokens.Subscript)
                    answer += "_" + s1.Substring(i, 1);
                else
                    answer += s1.Substring(i, 1);
            }
            return answer;
        }

        /// <summary>
        /// Passes -1 as the quality to the three-argument overload.
        /// </summary>
        public static string ConvertImageToBase64String(Image pBitmap, ImageFormat format)
        {
            return ConvertImageToBase64String(pBitmap, format, -1);
        }

        /// <summary>
        /// Both Base64 conversions hand the work to Interact.Design.Utility and add nothing of
        /// their own.
        /// </summary>
        public static string ConvertImageToBase64String(Image pBitmap, ImageFormat format, int quality)
        {
            return Interact.Design.Utility.ConvertImageToBase64String(pBitmap, format, quality);
        }

        public static Image ConvertBase64ToImage(string base64String)
        {
            return Interact.Design.Utility.ConvertBase64ToImage(base64String);
        }

        /// <summary>
        /// Always encodes as JPEG, whatever the source image's format, so the original format is
        /// not kept in the bytes.
        /// </summary>
        public static byte[] ImageToBuffer(Image image)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            image.Save(ms, ImageFormat.Jpeg);
            byte[] Buffer = new byte[ms.Length];
            // Save leaves the stream positioned at its end, so it is rewound before the bytes are
            // copied out. MemoryStream.Read fills all Buffer.Length bytes in one call.
            ms.Position = 0;
            ms.Read(Buffer, 0, Buffer.Length);
            ms.Close();
            return Buffer;
        }

        #endregion

    }
}
