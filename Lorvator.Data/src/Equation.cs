/*
 * Converts a stored equation string into plain text in which superscript and subscript characters
 * are each preceded by ^ or _. It uses the same two-pass marker scan as Data.EquationText but does
 * not resolve character references first, so "&#x" text passes through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.XPath;

namespace Lorvator.Data
{
    public static class Equation
    {
        /// <summary>
        /// Markers \x11, \x12 and \x13 become Tokens keyed by the output index they come before,
        /// while \x14 sends the next character through MathAnswer.DecodeSymbol. value must not be
        /// null.
        /// </summary>
        public static string GetEquationString(string value)
        {
            string val = value;

            bool bDecode = false;
            int iPos = 0;
            Dictionary<int, Lorvator.Data.Answers.MathAnswer.Tokens> dict = new Dictionary<int, Lorvator.Data.Answers.MathAnswer.Tokens>();
            StringBuilder sb = new StringBuilder();
            foreach (char c in val.ToCharArray())
            {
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
                    if (c == '\x14')
                        bDecode = true;
                    else
                        dict.Add(iPos, (Lorvator.Data.Answers.MathAnswer.Tokens)c);
                    // Keeps iPos equal to the index the next output character will take in s1. Two
                    // markers at the same index make dict.Add throw.
                    iPos--;
                }
                iPos++;
            }
            string s1 = sb.ToString();
            val = "";
            Lorvator.Data.Answers.MathAnswer.Tokens mTokenNew = Lorvator.Data.Answers.MathAnswer.Tokens.None;
            // A token holds until it is replaced, so "a", then a marker that maps to Superscript,
            // then "bc" gives "a^b^c".
            for (int i = 0; i < s1.Length; i++)
            {
                if (dict.ContainsKey(i))
                    mTokenNew = dict[i];
                if (mTokenNew == Lorvator.Data.Answers.MathAnswer.Tokens.Superscript)
                    val += "^" + s1.Substring(i, 1);
                else if (mTokenNew == Lorvator.Data.Answers.MathAnswer.Tokens.Subscript)
                    val += "_" + s1.Substring(i, 1);
                else
                    val += s1.Substring(i, 1);
            }
            return val;
        }
    }
}
