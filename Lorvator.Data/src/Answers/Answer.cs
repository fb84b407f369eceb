/*
 * Holds one expected answer (Answer) and the full answer definition with its matching options
 * (AdvancedAnswer). AdvancedAnswer reads its options and answer list from XML in Create and writes
 * them back in ToXElement. CheckAnswer scores a response against the list using those options and
 * returns the status with the points earned. An AND-flagged Multiple answer is scored by counting
 * contained items. Sequence answers are compared whole or position by position. Every other type
 * is compared as text after optional normalization. Both classes' ToString methods build a display
 * string, with Equation text decoded from its marker characters.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Lorvator.Shared;
using System.Collections.Generic;
using System.Text;

namespace Lorvator.Data.Answers
{
    [Serializable]
    public class Answer
    {
        /// <summary>
        /// Text, Points and Flags start at their defaults (null, 0 and the enum's zero value) until
        /// the caller or the XML reader sets them.
        /// </summary>
        public Answer(AnswerType type)
        {
            AnswerType = type;
        }

        public string Text { get; set; }
        public int Points { get; set; }
        public MultipleAnswerFlags Flags { get; set; }

        public AnswerType AnswerType { get; set; }

        public override string ToString()
        {
            string ret = string.Empty;

            switch (AnswerType)
            {
                // Equation text embeds marker characters: Subscript, Superscript and Normal switch
                // the style of the characters that follow, and 0x14 means the next character is
                // passed through MathAnswer.DecodeSymbol. The first pass strips the markers and
                // records, in tokens, the output position where each style change starts.
                case AnswerType.Equation:
                    string tmp = Text;
                    bool doneDecode = false;
                    int index = 0;
                    Dictionary<int, MathAnswer.Tokens> tokens = new Dictionary<int, MathAnswer.Tokens>();
                    StringBuilder sbTemp = new StringBuilder();
                    foreach (char c in tmp.ToCharArray())
                    {
                        if (doneDecode == true || !(c == (char)MathAnswer.Tokens.Subscript ||
                                                    c == (char)MathAnswer.Tokens.Superscript ||
                                                    c == (char)MathAnswer.Tokens.Normal ||
                                                    c == 0x14))
                        {
                            // A character right after 0x14 is decoded even if it equals a marker
                            // value, because doneDecode is checked first.
                            if (doneDecode == true)
                            {
                                sbTemp.Append((char)MathAnswer.DecodeSymbol(c));
                                doneDecode = false;
                            }
                            else
                            {
                                sbTemp.Append(c);
                            }
                        }
                        else
                        {
                            if (c == 0x14)
                                doneDecode = true;
                            else
                                tokens.Add(index, (MathAnswer.Tokens)c);

                            // Markers add nothing to the output, so the decrement cancels the
                            // increment below. This keeps index equal to the position of the next
                            // output character. For example, "a", Superscript, "2", Normal, "b"
                            // yields the text "a2b" and tokens {1: Superscript, 2: Normal}.
                            index--;
                        }

                        index++;
                    }

                    string temp = sbTemp.ToString();
                    tmp = "";
                    MathAnswer.Tokens lastToken = MathAnswer.Tokens.None;
                    // The second pass prefixes each character under superscript with "^" and each
                    // under subscript with "_". Normal falls to the plain branch. The example
                    // above becomes "a^2b", and a superscripted "23" becomes "^2^3".
                    for (int x = 0; x < temp.Length; x++)
                    {
                        if (tokens.ContainsKey(x))
                            lastToken = tokens[x];

                        if (lastToken == MathAnswer.Tokens.Superscript)
                            tmp = tmp + "^" + temp.Substring(x, 1);
                        else if (lastToken == MathAnswer.Tokens.Subscript)
                            tmp = tmp + "_" + temp.Substring(x, 1);
                        else
                            tmp += temp.Substring(x, 1);
                    }

                    ret = tmp;
                    break;
                // Every non-Equation type displays the stored text unchanged, possibly null.
                default:
                    return Text;
            }


            return ret;
        }
    }

    [Serializable]
    public class AdvancedAnswer : IAdvancedAnswer
    {
        #region Properties

        //For simple non-math answers only 1 direct answer is allowed
        private int singlePointValue = 0;
        /// <summary>
        /// Setting this overwrites Points on every answer currently in the list. Answers added
        /// afterwards keep their own points.
        /// </summary>
        public int SinglePointValue
        {
            get { return singlePointValue; }
            set
            {
                singlePointValue = value;
                foreach (Answer a in Answers)
                {
                    a.Points = value;
                }
            }
        }
        #endregion

        #region Options

        /// <summary>
        /// These matching options are read from and written to the Ignore, Numeric, Misspellings
        /// and Points elements. Only IgnoreItemOrder, IgnoreAdditionalWords, IgnoreSpacing,
        /// IgnoreCaps, IgnorePunctuation and IgnoreEndingS are consulted by CheckAnswer in this
        /// class.
        /// </summary>
        public bool IgnoreItemOrder;
        public bool IgnoreAdditionalWords;
        public bool IgnoreSpacing;
        public bool IgnoreCaps;
        public bool IgnorePunctuation;
        public bool IgnoreEndingS;

        public bool ConvertFractionsToFloat;
        public bool RequirePrecision;
        public int Precision;

        public bool AllowMisspellings;
        public int NumMisspellings;

        public bool AddPoints;
        public TextAnswerAction AddPointsAction;
        public int AddPointsValue;

        public bool DeductPoints;
        public int DeductPointValue;
        #endregion

        #region Answers
        /// <summary>
        /// These are the accepted answers, each with its own points. MaxPoints takes the highest of
        /// them, and CheckAnswer gives full credit only for an answer worth that much.
        /// </summary>
        public List<Answer> Answers = new List<Answer>();
        public AnswerType AnswerType;
        #endregion

        public AdvancedAnswer()
        {
        }

        /// <summary>
        /// A null xmlData keeps every option at its default and the list empty. Other input is
        /// parsed by the virtual Create, so a subclass override runs here.
        /// </summary>
        public AdvancedAnswer(AnswerType answerType, string xmlData)
        {
            AnswerType = answerType;

            //if nothing then nothing to see here just use the defaults
            if (xmlData == null) return;

            Create(xmlData);
        }

        /// <summary>
        /// Returns the highest Points value in the list, or 0 when the list is empty. For example,
        /// answers worth 3 and 1 give 3.
        /// </summary>
        public virtual int MaxPoints()
        {
            int maxPoints = 0;
            //we have to determine which is the max point value for
            //multiple answers, since we're not even doing single answers for math at the moment as they are encapsulated in an
            //answer I guess we will do it here too - sorry performance.
            foreach (Answer answer in Answers)
            {
                if (answer.Points > maxPoints)
                    maxPoints = answer.Points;
            }
            return maxPoints;
        }

        /// <summary>
        /// Overwrites AnswerType and the options from the XML. Any exception is swallowed, whether
        /// from a missing element or attribute, a bad enum or number, or invalid base64. Values
        /// read before the failure keep their new values, and everything after it keeps its
        /// previous ones.
        /// </summary>
        public virtual void Create(string xmlData)
        {
            try
            {
                if (String.IsNullOrEmpty(xmlData))//unbeknownst to us sometimes it's empty!
                    return;

                XElement e = XElement.Parse(xmlData);
                if (e != null)
                {
                    // The Type attribute in the XML wins over the type passed to the constructor.
                    AnswerType = (AnswerType)Enum.Parse(typeof(AnswerType), (string)e.Attribute("Type"));

                    // Casting a missing element to bool or int throws. Because of this, Ignore,
                    // Numeric, Misspellings and Points/AddPoints with their Enabled and Action
                    // attributes must all be present for parsing to reach the answers.
                    IgnoreItemOrder = (bool)e.Element("Ignore").Element("ItemOrder");
                    IgnoreAdditionalWords = (bool)e.Element("Ignore").Element("AdditionalWords");
                    IgnoreSpacing = (bool)e.Element("Ignore").Element("Spacing");
                    IgnoreCaps = (bool)e.Element("Ignore").Element("Caps");
                    IgnorePunctuation = (bool)e.Element("Ignore").Element("Punctuation");
                    IgnoreEndingS = (bool)e.Element("Ignore").Element("EndingS");

                    ConvertFractionsToFloat = (bool)e.Element("Numeric").Element("ConvertFractions");
                    RequirePrecision = (bool)e.Element("Numeric").Element("RequirePrecision").Attribute("Enabled");
                    Precision = (int)e.Element("Numeric").Element("RequirePrecision");

                    AllowMisspellings = (bool)e.Element("Misspellings").Attribute("Allowed");
                    NumMisspellings = (int)e.Element("Misspellings");

                    AddPoints = (bool)e.Element("Points").Element("AddPoints").Attribute("Enabled");
                    AddPointsAction = (TextAnswerAction)Enum.Parse(typeof(TextAnswerAction), (string)e.Element("Points").Element("AddPoints").Attribute("Action"));
                    AddPointsValue = (int)e.Element("Points").Element("AddPoints");

                    // DeductPoints is optional. When it is absent, DeductPoints and
                    // DeductPointValue keep their current values.
                    if (e.Element("Points").Element("DeductPoints") != null)
                    {
                        DeductPoints = (bool)e.Element("Points").Element("DeductPoints").Attribute("Enabled");
                        DeductPointValue = (int)e.Element("Points").Element("DeductPoints");
                    }

                    // The list is replaced only after all options parsed, so a failure above
                    // leaves the previous answers in place.
                    Answers = new List<Answer>();
                    if (e.Element("AnswerData") != null)
                    {
                        // Descendants matches Answer elements at any depth under AnswerData, not
                        // only its direct children.
                        foreach (XElement element in e.Element("AnswerData").Descendants("Answer"))
                        {
                            Answer a = new Answer(AnswerType);
                            a.Points = (int)element.Attribute("Points");

                            // Equation answers are stored as base64 of UTF-8 text, matching what
                            // ToXElement writes for equations. Other types hold the text directly.
                            if (AnswerType == AnswerType.Equation)
                            {
                                byte[] decb = Convert.FromBase64String((string)element);
                                a.Text = System.Text.Encoding.UTF8.GetString(decb);
                            }
                            else
                                a.Text = (string)element;

                            // Flags is optional. Without it, the answer keeps the enum's default
                            // value.
                            string flags = (string)element.Attribute("Flags");
                            if (flags != null)
                                a.Flags = (MultipleAnswerFlags)Enum.Parse(typeof(MultipleAnswerFlags), flags);
                            Answers.Add(a);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ToXElement always returns an element, so this yields the serialized XML string.
        /// </summary>
        public virtual string GetData()
        {
            XElement root = ToXElement();
            return root != null ? root.ToString() : null;
        }

        /// <summary>
        /// Writes the layout that Create reads, with the answer text in CDATA. Equation and
        /// MathAnswer answers hold base64 and carry no Flags attribute. Other answers hold the raw
        /// text plus Flags. DeductPoints is not written here.
        /// </summary>
        public virtual XElement ToXElement()
        {
            XElement root = new XElement("AdvancedAnswer",
                new XAttribute("Type", AnswerType),
                new XElement("Ignore",
                    new XElement("ItemOrder", IgnoreItemOrder),
                    new XElement("AdditionalWords", IgnoreAdditionalWords),
                    new XElement("Spacing", IgnoreSpacing),
                    new XElement("Caps", IgnoreCaps),
                    new XElement("Punctuation", IgnorePunctuation),
                    new XElement("EndingS", IgnoreEndingS)),
                new XElement("Numeric",
                    new XElement("ConvertFractions", ConvertFractionsToFloat),
                    new XElement("RequirePrecision", Precision, new XAttribute("Enabled", RequirePrecision))),
                new XElement("Misspellings", NumMisspellings, new XAttribute("Allowed", AllowMisspellings)),
                new XElement("Points", new XElement("AddPoints", AddPointsValue, new XAttribute("Enabled", AddPoints), new XAttribute("Action", AddPointsAction))));
            XElement data = new XElement("AnswerData");
            root.Add(data);

            foreach (Answer ans in Answers)
            {
                // Encoding happens for every answer, so a null Text makes GetBytes throw even on
                // the plain-text path.
                string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(ans.Text));
                if (AnswerType == AnswerType.Equation || this is MathAnswer)
                {
                    XElement answer = new XElement("Answer", new XAttribute("Points", ans.Points),
                        new XCData(encoded));
                    data.Add(answer);
                }
                else
                {
                    XElement answer = new XElement("Answer",
                        new XAttribute("Points", ans.Points),
                        new XAttribute("Flags", ans.Flags) 
                        , new XCData(ans.Text));
                    data.Add(answer);
                }
            }

            return root;
        }

        /// <summary>
        /// Counts as having an answer only when the list is non-empty and the first answer's text
        /// is non-empty. Later answers are not checked.
        /// </summary>
        public bool HasAnswer()
        {
            bool hasAnswer = Answers.Count > 0;
            if (Answers.Count > 0 && string.IsNullOrEmpty(Answers[0].Text))
                hasAnswer = false;

            return hasAnswer;
        }

        /// <summary>
        /// Returns the match status and sets points. An empty definition accepts anything at full
        /// MaxPoints. Otherwise the answers are tried in list order, and the first match decides
        /// the result. Correct means the earned points equal MaxPoints, and Partial means a
        /// lower-valued alternative or a partial match.
        /// </summary>
        public virtual AnswerStatus CheckAnswer(string answer, out int points)
        {
            int maxPoints = MaxPoints();

            points = 0;
            if (!HasAnswer())
            {
                points = maxPoints;
                return AnswerStatus.Correct;
            }

            // The number of the commas and spaces in the users' answer may not equle to the answer's
            if (AnswerType == AnswerType.Multiple && Answers.Count > 0 && Answers[0].Flags == MultipleAnswerFlags.AND)
            {
                // Commas and spaces are removed from the response only. The expected items are
                // compared as stored and case-sensitively, so a lowercase "a" does not match an
                // answer "A".
                answer = answer.Replace(",", "");
                answer = answer.Replace(" ", "");

                int iPoints = 0;
                int ans = 0;
                foreach (Answer a in Answers)
                {
                    // Contains checks presence only, so "CBA" finds all of A, B and C.
                    // IgnoreItemOrder decides only how points are counted: one per item, or the
                    // points of the last matched item.
                    if (answer.Contains(a.Text))
                    {
                        ans++;
                        if (IgnoreItemOrder)
                        {
                            points += 1;
                        }
                        else
                            iPoints = a.Points;
                    }
                }
                //if the answer is longer than the answers its incorrect
                //-needs to be spelled correctly and in the correct order - any added chars will trigger this rule (unless the answer contains letters not from our answer - in which case they would have been ignored leaving prior)
                int res = answer.Length - Answers.Count;
                // Each character beyond the number of expected items removes one match. For
                // example, items A, B, C against "A, B, C, D" become "ABCD": 3 matches minus 1
                // extra is 2. That gives Partial with 2 points when IgnoreItemOrder is set, and
                // Incorrect otherwise.
                if (res > 0)
                {
                    ans -= res;
                }

                if (ans < 0)
                    ans = 0;

                if (IgnoreItemOrder)
                    points = ans;

                // A full match under IgnoreItemOrder scores the item count, not MaxPoints.
                if (ans == Answers.Count)
                {
                    if (!IgnoreItemOrder)
                        points = iPoints;
                    return AnswerStatus.Correct;
                }
                else if (ans > 0 && IgnoreItemOrder)
                    return AnswerStatus.Partial;
                else
                    return AnswerStatus.Incorrect;

            }


            // This caches the ending-S-stripped response so it is stripped only once across all
            // answers. Stripping again would remove a further trailing s, as in "glass" becoming
            // "glas" and then "gla".
            string strippedAnswer = null;
            foreach (Answer a in Answers)
            {
                switch (AnswerType)
                {
                    case AnswerType.Sequence:
                        // Commas are ignored on both sides, so "A,B,C" and "ABC" compare equal.
                        string s = a.Text.Replace(",", "");
                        string ans = answer.Replace(",", "");

                        if (IgnoreItemOrder)
                        {
                            char[] allAnswers = s.ToCharArray();
                            maxPoints = allAnswers.Length;

                            char[] receivedAnswers = ans.ToCharArray();

                            // Scores one point per position where both strings have the same
                            // character, comparing up to the shorter length. For example, expected
                            // "ABCD" against "ABDC" scores 2 of 4, giving Partial. A score of 0
                            // moves on to the next answer.
                            for (int i = 0; i < allAnswers.Length && i < receivedAnswers.Length; i++)
                            {
                                if (receivedAnswers[i] == allAnswers[i])
                                    points += 1;
                            }

                            if (points > 0)
                                if (points == maxPoints)
                                    return AnswerStatus.Correct;
                                else
                                    return AnswerStatus.Partial;
                        }
                        else
                            if (ans.CompareTo(s) == 0)
                            {
                                // An exact match earns that answer's points. It is Correct only if
                                // no answer in the list is worth more.
                                points = a.Points;
                                if (points == maxPoints)
                                    return AnswerStatus.Correct;
                                else
                                    return AnswerStatus.Partial;
                            }
                        break;
                    case AnswerType.Text:
                    default:
                        // The response is normalized in place, so later answers in the loop see
                        // the already transformed response. The steps run in order: case, ending
                        // S, word split, spacing, punctuation.
                        string correctAnswer = a.Text;
                        string[] correctWords = null;
                        string[] receivedWords = null;
                        if (IgnoreCaps)
                        {
                            answer = answer.ToUpper();
                            correctAnswer = correctAnswer.ToUpper();
                        }

                        if (IgnoreEndingS)
                        {
                            if (strippedAnswer == null)
                                strippedAnswer = StripEndingS(answer);
                            answer = strippedAnswer;
                            correctAnswer = StripEndingS(correctAnswer);
                        }

                        // IgnoreAdditionalWords is split by spaces, thus spaces are removed in this option.
                        if (IgnoreAdditionalWords)
                        {
                            // Words are split before spacing is removed, because the split depends
                            // on the spaces. Adjacent delimiters produce empty entries, as in "Hi,
                            // there" giving "Hi", "" and "there".
                            char[] delimiters = new char[] { ' ', '.', ',', '!', '?' };

                            receivedWords = answer.Split(delimiters);
                            correctWords = correctAnswer.Split(delimiters);
                        }

                        if (IgnoreSpacing)
                        {
                            answer = answer.Replace(" ", "");
                            correctAnswer = correctAnswer.Replace(" ", "");
                        }

                        if (IgnorePunctuation)
                        {
                            answer = StripPunctuation(answer);
                            if (receivedWords != null && receivedWords.Length > 0)
                            {
                                for (int i = 0; i < receivedWords.Length; i++)
                                {
                                    receivedWords[i] = StripPunctuation(receivedWords[i]);
                                }
                            }

                            correctAnswer = StripPunctuation(correctAnswer);
                            if (correctWords != null && correctWords.Length > 0)
                            {
                                for (int i = 0; i < correctWords.Length; i++)
                                {
                                    correctWords[i] = StripPunctuation(correctWords[i]);
                                }
                            }
                        }

                        if (IgnoreAdditionalWords)
                        {
                            bool hasAllWords = true;

                            // Every expected word must appear somewhere among the response words,
                            // in any order and with extras allowed. For example, "red car" is
                            // matched by "a red car".
                            foreach (string temp in correctWords)
                            {
                                if (!receivedWords.Contains(temp))
                                {
                                    hasAllWords = false;
                                    break;
                                }
                            }

                            // An exact match of the whole normalized strings is also accepted,
                            // even if the word check failed.
                            if (answer == correctAnswer)
                                hasAllWords = true;

                            if (hasAllWords)
                            {
                                points = a.Points;
                                if (points == maxPoints)
                                    return AnswerStatus.Correct;
                                else
                                    return AnswerStatus.Partial;
                            }
                        }
                        else if (answer.CompareTo(correctAnswer) == 0)
                        {
                            points = a.Points;
                            if (points == maxPoints)
                                return AnswerStatus.Correct;
                            else
                                return AnswerStatus.Partial;
                        }
                        break;
                }
            }
            // Reached when no answer matched. Points stay 0 here, except after the Sequence
            // position check, which only continues when it scored nothing.
            return AnswerStatus.Incorrect;
        }

        /// <summary>
        /// Removes a final s or S and any s or S directly before a space, comma, period,
        /// exclamation mark or question mark. For example, "cats, dogs" becomes "cat, dog", and
        /// "this is" becomes "thi i".
        /// </summary>
        private string StripEndingS(string answer)
        {
            if (answer.EndsWith("S") || answer.EndsWith("s"))
                answer = answer.Substring(0, answer.Length - 1);//remove trailing S

            answer = answer.Replace("s ", " ");
            answer = answer.Replace("s,", ",");
            answer = answer.Replace("s.", ".");
            answer = answer.Replace("s!", "!");
            answer = answer.Replace("s?", "?");

            answer = answer.Replace("S ", " ");
            answer = answer.Replace("S,", ",");
            answer = answer.Replace("S.", ".");
            answer = answer.Replace("S!", "!");
            answer = answer.Replace("S?", "?");

            return answer;
        }

        /// <summary>
        /// Removes each listed punctuation character wherever it occurs. Spaces are kept, so "it's
        /// well-known" becomes "its wellknown".
        /// </summary>
        private string StripPunctuation(string answer)
        {
            answer = answer.Replace(".", "");
            answer = answer.Replace(",", "");
            answer = answer.Replace("!", "");
            answer = answer.Replace("?", "");
            answer = answer.Replace(";", "");
            answer = answer.Replace(":", "");
            answer = answer.Replace("'", "");
            answer = answer.Replace("\"", "");
            answer = answer.Replace("-", "");
            answer = answer.Replace("_", "");

            return answer;
        }

        /// <summary>
        /// Prefixes "* " to the display text, and returns an empty string when there are no
        /// answers.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;
            if (Answers.Count > 0)
            {
                ret = "* ";
                switch (AnswerType)
                {
                    case AnswerType.Equation:
                        // Only the first equation is shown, decoded by Answer.ToString into "^"
                        // and "_" notation.
                        ret += Answers[0].ToString();
                        break;
                    case AnswerType.Multiple:
                        bool first = true;
                        foreach (Answer a in Answers)
                        {
                            if (!first)
                                ret += ", ";

                            ret += a.Text;
                            first = false;
                        }
                        break;
                    case AnswerType.NumericRange:
                        // A range is shown as "low-high" from the first two answers. With fewer
                        // than two answers, only "* " is returned.
                        if (Answers.Count > 1)
                            ret = ret + Answers[0].Text + "-" + Answers[1].Text;
                        break;
                    case AnswerType.Numeric:
                    case AnswerType.Sequence:
                    case AnswerType.Simple:
                    case AnswerType.TextEdit:
                    default:
                        ret += Answers[0].Text;
                        break;
                }
            }

            return ret;
        }
    }

}
