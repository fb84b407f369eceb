/*
 * Collects the latest answer from each remote for the current question and turns them into tallies
 * and summary figures for a chart. Answers arrive through OnAnswerEvent into a dictionary keyed by
 * remote id. SetQuestionType creates that dictionary, so it must run before any answers are kept
 * and before any method that locks it. UpdateAnswerData rebuilds the per-answer counts, choosing
 * by question type between fixed seeded keys, a most-popular ranking or a letter-based vote count.
 * GetPrivateChart refreshes those counts and passes them, with the position of the correct answer,
 * to a RemoteGraph; GetMode, GetMean and GetMedian read the same state for summary statistics.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using Lorvator.Remotes;
using Lorvator.Shared;
using Lorvator.Logging;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Holds answer state for one question at a time; calling SetQuestionType again starts over
    /// with an empty answer set.
    /// </summary>
    public class ChartManager
    {
        /// <summary>
        /// The type decides which keys are seeded, how answers are counted and which graph method
        /// GetPrivateChart calls.
        /// </summary>
        private QuestionType questionType;
        private Dictionary<string, int> answerValues;       // Key = AnswerText, Value = amount of people that selected that Answer
        private Dictionary<short, string> answers;          // Key = RemoteId,   Value = Answer (1 | 2 | A | B | T | F)
        /// <summary>
        /// Snapshot of answerValues taken at the end of UpdateAnswerData. GetPrivateChart reorders
        /// it and pads it to six entries, so it is only meaningful until the next refresh.
        /// </summary>
        private List<KeyValuePair<string, int>> chartValues;// Key = AnswerText, Value = amount of people that selected that Answer
        /// <summary>
        /// Correct answer in the form remotes send, for example "T" or "B". It is compared by exact
        /// string equality against chart keys.
        /// </summary>
        private string correct;

        /// <summary>
        /// Write-only. Unlike SetQuestionType, it changes the type without clearing answers or
        /// recomputing counts.
        /// </summary>
        public QuestionType QuestionType 
        { 
            set 
            { 
                this.questionType = value; 
            }             
        }

        /// <summary>
        /// Divisor used by GetMean; it is not derived from the number of answers received.
        /// </summary>
        public int ParticipantCount { get; set; }
        public bool ShowingAnswers { get; set; }
        /// <summary>
        /// When true, the mcqN, mcqTextN and specialMcqTextN types are counted letter by letter in
        /// CalculateVoteData, GetAnswerType seeds no choice keys, and GetPrivateChart draws a vote
        /// chart. SetQuestionType resets it to false, so a vote must be flagged after that call and
        /// the counts refreshed.
        /// </summary>
        public bool IsVote { get; set; }
        public string CorrectAnswer
        {
            get { return correct; }
            set { correct = value; }
        }

        /// <summary>
        /// Maps the long forms case-insensitively to one letter, so "Yes", "no", "TRUE" and "false"
        /// become Y, N, T and F. Any other value, such as "b", is stored as given with its case
        /// kept, and must then match a chart key exactly. The counts are rebuilt afterwards. A null
        /// argument throws at ToUpper.
        /// </summary>
        public void SetAnswer(string Correct)
        {
            if (Correct.ToUpper() == "YES")
                Correct = "Y";
            else if (Correct.ToUpper() == "NO")
                Correct = "N";
            else if (Correct.ToUpper() == "TRUE")
                Correct = "T";
            else if (Correct.ToUpper() == "FALSE")
                Correct = "F";

            CorrectAnswer = Correct;
            UpdateAnswerData();
        }

        /// <summary>
        /// Starts a question. The new empty dictionary discards every earlier answer, and IsVote
        /// goes back to false before the correct answer is stored and the counts are rebuilt. As a
        /// result the seeded keys start at zero.
        /// </summary>
        public void SetQuestionType(QuestionType type, string Correct)
        {
            questionType = type;
            answers = new Dictionary<short, string>();
            IsVote = false;            
            SetAnswer(Correct);
        }

        /// <summary>
        /// Rebuilds answerValues from scratch on each call, then copies it into chartValues. Keys
        /// from GetAnswerType are seeded at zero so unpicked choices still appear. The
        /// CalculateTop6 and CalculateVoteData paths clear the dictionary, so those seeds survive
        /// only in the default path. This method takes no lock itself; GetPrivateChart holds the
        /// answers lock around its call.
        /// </summary>
        public void UpdateAnswerData()
        {
            answerValues = new Dictionary<string, int>();
            chartValues = new List<KeyValuePair<string, int>>();

            List<string> answerTypes = GetAnswerType(questionType);
            string answer;
            // Answers are trimmed of NUL characters only, not of spaces.
            char[] charsToTrim = { '\0' };

            foreach (string item in answerTypes)
            {
                answerValues.Add(item, 0);
            }
            answer = string.Empty;

            // Calculate the Top6 Charts               

            switch (questionType)
            {
                case Shared.QuestionType.mcqText:
                case Shared.QuestionType.shortAnswer:
                case Shared.QuestionType.twoConsonants:
                case QuestionType.twoVowels:
                case QuestionType.oneVowelAndTwoConsonants:
                case QuestionType.fiveConsonants:
                case QuestionType.fiveVowels:
                case QuestionType.twoVowelsAndFiveConsonants:
                case QuestionType.specialMcq:
                case QuestionType.specialMcqText:
                case QuestionType.textEntry:
                case QuestionType.numericEntry:
                case QuestionType.wordEntry:
                case QuestionType.freeText:
                case QuestionType.survey:
                case QuestionType.surveyText:
                case QuestionType.surveyNumeric:
                    // Free-form types: every distinct answer string becomes a key, ranked by how
                    // many remotes sent it.
                    CalculateTop6();
                    break;

                case QuestionType.mcq2:
                case QuestionType.mcq3:
                case QuestionType.mcq4:
                case QuestionType.mcq5:
                case QuestionType.mcq6:
                case Shared.QuestionType.mcqText2:
                case Shared.QuestionType.mcqText3:
                case Shared.QuestionType.mcqText4:
                case Shared.QuestionType.mcqText5:
                case Shared.QuestionType.mcqText6:
                case QuestionType.specialMcqText2:
                case QuestionType.specialMcqText3:
                case QuestionType.specialMcqText4:
                case QuestionType.specialMcqText5:
                case QuestionType.specialMcqText6:
                    // In a vote, each answer is split into the letters A to F. Otherwise these
                    // types are ranked like free text, so the zero-count letters seeded by
                    // GetAnswerType are dropped by CalculateTop6.
                    if (this.IsVote)
                        CalculateVoteData();
                    else
                        CalculateTop6();
                    break;

                case QuestionType.ratingScale:
                case Shared.QuestionType.framedRatingScale:
                case Shared.QuestionType.invertedRatingScale:
                case Shared.QuestionType.framedInvertedRatingScale:
                case Shared.QuestionType.ratingScaleMultiQ:
                case Shared.QuestionType.ratingScaleSelfPaced:
                    // Rating scales get no counting here. answerValues stays empty because
                    // GetAnswerType seeds nothing for them, and GetPrivateChart computes its own
                    // figures.
                    break;

                default:
                    // Reached by the fixed-choice types (MultipleChoiceN, singleMcqN, specialMcqN,
                    // true/false, yes/no). Only answers whose first character is a seeded key are
                    // counted, so "TRUE" counts as T, while "X" is ignored.
                    foreach (KeyValuePair<short, string> item in answers)
                    {
                        answer = item.Value.Trim(charsToTrim);
                        if (answer.Length > 1)
                            answer = answer.Substring(0, 1); // if answer is 'Y' or 'N' this will prevent it from becoming 'YN'

                        if (answerValues.ContainsKey(answer))
                        {
                            answerValues[answer]++;
                        }
                    }
                    break;
            }

            // Pairs are copied in the order answerValues enumerates them. In the default path that
            // is the seed order, for example T then F, which GetPrivateChart reads as positions 0
            // and 1.
            foreach (KeyValuePair<string, int> item in answerValues)
            {
                chartValues.Add(new KeyValuePair<string, int>(item.Key, item.Value));
            }
        }

        /// <summary>
        /// Returns the keys to seed at zero for a type. MultipleChoice3 gives A, B, C; specialMcq4
        /// gives 1, 2, 3, 4; true/false gives T, F; yes/no gives Y, N. In vote mode the
        /// multiple-choice cases return an empty list, because CalculateVoteData seeds its own A to
        /// F keys. Rating scales, the free-text types and any unmatched type such as shortAnswer
        /// also get an empty list.
        /// </summary>
        private List<string> GetAnswerType(QuestionType type)
        {
            List<string> answerTypes = new List<string>();
            switch (type)
            {
                case Shared.QuestionType.MultipleChoice2:
                case Shared.QuestionType.singleMcq2:
                case Shared.QuestionType.mcq2:
                case Shared.QuestionType.singleMcqText2:
                case Shared.QuestionType.mcqText2:
                    if (!this.IsVote) {
                        answerTypes.Add("A");
                        answerTypes.Add("B");
                    }
                    break;
                case Shared.QuestionType.specialMcq2:
                case Shared.QuestionType.specialMcqText2:
                    if (!this.IsVote) {
                        answerTypes.Add("1");
                        answerTypes.Add("2");
                    }
                    break;

                case Shared.QuestionType.MultipleChoice3:
                case Shared.QuestionType.singleMcq3:
                case Shared.QuestionType.mcq3:
                case Shared.QuestionType.singleMcqText3:
                case Shared.QuestionType.mcqText3:
                    if (!this.IsVote) {
                        answerTypes.Add("A");
                        answerTypes.Add("B");
                        answerTypes.Add("C");
                    }
                    break;
                case Shared.QuestionType.specialMcq3:
                case Shared.QuestionType.specialMcqText3:
                    if (!this.IsVote) {
                        answerTypes.Add("1");
                        answerTypes.Add("2");
                        answerTypes.Add("3");
                    }
                    break;

                case Shared.QuestionType.MultipleChoice4:
                case Shared.QuestionType.singleMcq4:
                case Shared.QuestionType.mcq4:
                case Shared.QuestionType.singleMcqText4:
                case Shared.QuestionType.mcqText4:
                    if (!this.IsVote) {
                        answerTypes.Add("A");
                        answerTypes.Add("B");
                        answerTypes.Add("C");
                        answerTypes.Add("D");
                    }
                    break;
                case Shared.QuestionType.specialMcq4:
                case Shared.QuestionType.specialMcqText4:
                    if (!this.IsVote) {
                        answerTypes.Add("1");
                        answerTypes.Add("2");
                        answerTypes.Add("3");
                        answerTypes.Add("4");
                    }
                    break;

                case Shared.QuestionType.MultipleChoice5:
                case Shared.QuestionType.singleMcq5:
                case Shared.QuestionType.mcq5:
                case Shared.QuestionType.singleMcqText5:
                case Shared.QuestionType.mcqText5:
                    if (!this.IsVote) {
                        answerTypes.Add("A");
                        answerTypes.Add("B");
                        answerTypes.Add("C");
                        answerTypes.Add("D");
                        answerTypes.Add("E");
                    }
                    break;
                case Shared.QuestionType.specialMcq5:
                case Shared.QuestionType.specialMcqText5:
                    if (!this.IsVote) {
                        answerTypes.Add("1");
                        answerTypes.Add("2");
                        answerTypes.Add("3");
                        answerTypes.Add("4");
                        answerTypes.Add("5");
                    }
                    break;

                case Shared.QuestionType.MultipleChoice6:
                case Shared.QuestionType.singleMcq6:
                case Shared.QuestionType.mcq6:
                case Shared.QuestionType.singleMcqText6:
                case Shared.QuestionType.mcqText6:
                    if (!this.IsVote) {
                        answerTypes.Add("A");
                        answerTypes.Add("B");
                        answerTypes.Add("C");
                        answerTypes.Add("D");
                        answerTypes.Add("E");
                        answerTypes.Add("F");
                    }
                    break;
                case Shared.QuestionType.specialMcq6:
                case Shared.QuestionType.specialMcqText6:
                    if (!this.IsVote) {
                        answerTypes.Add("1");
                        answerTypes.Add("2");
                        answerTypes.Add("3");
                        answerTypes.Add("4");
                        answerTypes.Add("5");
                        answerTypes.Add("6");
                    }
                    break;

                case QuestionType.TrueFalse:
                case QuestionType.tf:
                    answerTypes.Add("T");
                    answerTypes.Add("F");
                    break;

                case QuestionType.YesNo:
                case QuestionType.yn:
                    answerTypes.Add("Y");
                    answerTypes.Add("N");
                    break;

                case Shared.QuestionType.mcqText:
                case Shared.QuestionType.twoConsonants:
                case Shared.QuestionType.twoVowels:
                case Shared.QuestionType.oneVowelAndTwoConsonants:
                case Shared.QuestionType.fiveConsonants:
                case Shared.QuestionType.fiveVowels:
                case Shared.QuestionType.twoVowelsAndFiveConsonants:
                case QuestionType.specialMcq:
                case QuestionType.specialMcqText:
                case QuestionType.textEntry:
                case QuestionType.numericEntry:
                case QuestionType.wordEntry:
                case QuestionType.freeText:
                case QuestionType.survey:
                case QuestionType.surveyText:
                case QuestionType.surveyNumeric:
                    break;
                case Shared.QuestionType.ratingScale:
                case Shared.QuestionType.framedRatingScale:
                case Shared.QuestionType.invertedRatingScale:
                case Shared.QuestionType.framedInvertedRatingScale:
                case Shared.QuestionType.ratingScaleMultiQ:
                case Shared.QuestionType.ratingScaleSelfPaced:
                    break;
            }

            return answerTypes;
        }

        /// <summary>
        /// Records the latest answer per remote and does nothing until SetQuestionType has created
        /// the dictionary. For rating scales, an answer that does not parse as an integer, such as
        /// "A", is dropped, so later numeric conversions see only numbers. An identical repeat
        /// leaves the entry alone; a different answer replaces it. Each remote therefore counts
        /// once, with its most recent answer.
        /// </summary>
        public void OnAnswerEvent(object sender, AnswerEventArgs e)
        {
            if (this.answers == null)
                return;

            // rating scale answers must be numeric
            string answerVal = e.Answer.Answer;
            if (questionType == Shared.QuestionType.ratingScaleSelfPaced || questionType == Shared.QuestionType.ratingScale ||
                questionType == Shared.QuestionType.framedRatingScale || questionType == Shared.QuestionType.invertedRatingScale ||
                questionType == Shared.QuestionType.framedInvertedRatingScale || questionType == Shared.QuestionType.ratingScaleMultiQ)
            {
                int answerCode;
                if (!int.TryParse(answerVal, out answerCode))
                    return;
            }
            

            // The lock is on the dictionary object itself, the same object that GetMode, GetMean
            // and GetPrivateChart lock before reading.
            Dictionary<short, string> lockedAnswers = answers;
            Monitor.Enter(lockedAnswers);

            if (lockedAnswers.ContainsKey(e.Remote))
            {
                // Together with the Add below, this Remove acts as an overwrite. For example, if
                // remote 12 sends "A" and then "C", the "A" entry is removed and "C" is added.
                if (answerVal != lockedAnswers[e.Remote])
                    lockedAnswers.Remove(e.Remote);
            }

            if (!lockedAnswers.ContainsKey(e.Remote)) // would be true only if the answer had a different value than a previously received answer had
            {
                lockedAnswers.Add(e.Remote, answerVal);
            }
            Monitor.Exit(lockedAnswers);
        }

        /// <summary>
        /// Counts each distinct trimmed answer, then rebuilds answerValues in ranked order: highest
        /// count first, with ties ordered by key through string comparison. For example, answers B,
        /// A, B, C give B=2, then A=1 and C=1. The rating-scale branch of GetPrivateChart reads the
        /// first key as the mode.
        /// </summary>
        private void CalculateTop6()
        {
            char[] charsToTrim = { '\0' };
            answerValues.Clear();
            foreach (KeyValuePair<short, string> item in answers)
            {
                string answer = item.Value.Trim(charsToTrim);
                if (answerValues.ContainsKey(answer))
                {
                    answerValues[answer]++;
                }
                else
                {
                    answerValues.Add(answer, 1);
                }
            }

           
            List<KeyValuePair<string,int>> sortedList = new List<KeyValuePair<string,int>>(answerValues);

             Comparison<KeyValuePair<string, int>> comparison = delegate(KeyValuePair<string, int> x, KeyValuePair<string, int> y)
             { 
                 // Multiplying by -1 reverses the count comparison so that larger counts sort
                 // first.
                 int num = x.Value.CompareTo(y.Value) * -1;
                 if (num == 0)
                     num = x.Key.CompareTo(y.Key);
                 return num;          
             };

            sortedList.Sort(comparison);

            answerValues.Clear();
            // The sorted pairs are re-added one at a time, so a later enumeration of answerValues
            // by chartValues or GetMode walks them in ranked order.
            foreach (KeyValuePair<string, int> item in sortedList)
            {
                answerValues.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Widens minRange and maxRange to cover every answer that converts to an integer. With the
        /// caller's start values of 100 and 0, no numeric answers leave them unchanged, so minRange
        /// stays above maxRange. A value beyond a bound, like 150, extends it. Answers that fail to
        /// convert are logged and skipped.
        /// </summary>
        private void CalculateRange(ref int minRange, ref int maxRange)
        {
            foreach (KeyValuePair<short, string> item in answers)
            {
                try
                {
                    int curVal = Convert.ToInt32(item.Value);
                    if (curVal > maxRange)
                        maxRange = curVal;

                    if (curVal < minRange)
                        minRange = curVal;
                }
                catch (Exception e) //if conversion fails, remote isn't doing something correct
                {
                    Trace.WriteLine(e.ToString());                   
                }
            }
        }


        /// <summary>
        /// Returns the key with the highest count in answerValues as last built, so the result
        /// depends on which path UpdateAnswerData or CalculateTop6 took. Only a strictly greater
        /// count replaces the current pick, so the first key enumerated wins a tie. If every count
        /// is zero, or there are no keys, the result is an empty string.
        /// </summary>
        public string GetMode()
        {
            string modeVal = string.Empty;
            int modeCount = 0;

            Dictionary<short, string> lockedAnswers = answers;
            Monitor.Enter(lockedAnswers); // lock resource
            foreach (KeyValuePair<string, int> item in answerValues)
            {
                int count = item.Value;
                if (count > modeCount)
                {
                    modeCount = count;
                    modeVal = item.Key.ToString();
                }
            }
            Monitor.Exit(lockedAnswers); // release resource

            return modeVal;
        }

        /// <summary>
        /// Sums every answer that converts to a double and divides by ParticipantCount, not by the
        /// number of answers. For example, answers 4, 6 and "X" with ParticipantCount 4 give (4 +
        /// 6) / 4 = 2.5. With ParticipantCount at 0, the raw total is returned undivided.
        /// </summary>
        public double GetMean()
        {
            double total = 0;

            Dictionary<short, string> lockedAnswers = answers;
            Monitor.Enter(lockedAnswers); // lock resource
            foreach (KeyValuePair<short, string> item in lockedAnswers)
            {
                try
                {
                    total += Convert.ToDouble(item.Value);
                }
                catch (Exception)
                {
                    // do nothing because this all really depends on how remotes choose to answer
                }
            }

            if (ParticipantCount > 0)
                total = total / ParticipantCount;

            Monitor.Exit(lockedAnswers); // release resource

            return total;
        }

        /// <summary>
        /// Returns the median of the numeric answers, or 0 when there are none. It reads answers
        /// without taking the lock. Answers that do not convert to an integer are skipped by the
        /// try block below.
        /// </summary>
        public double GetMedian()
        {
            char[] charsToTrim = { '\0' };
            double median = 0;
            ArrayList arrayValues = new ArrayList();

            foreach (KeyValuePair<short, string> item in answers)
            {
                string answer = item.Value.Trim(charsToTrim);

                // For the plain ratingScale type only, a 1 to 100 answer is folded into a band
                // from 1 to 10 before the median is taken: 37 becomes 4 and 100 becomes 10. Values
                // outside 1 to 100, such as 0, keep the starting band of 1. This conversion sits
                // outside the try block, so it relies on OnAnswerEvent having dropped non-integer
                // rating answers.
                if (questionType == Shared.QuestionType.ratingScale)
                {

                    int num50toAbove = 1;
                    int numAnswer = Convert.ToInt32(answer);
                    
                    if (numAnswer >= 1 && numAnswer <= 10)
                        num50toAbove = 1;
                   
                    if (numAnswer >= 11 && numAnswer <= 20)
                        num50toAbove = 2;

                    if (numAnswer >= 21 && numAnswer <= 30)
                        num50toAbove = 3;

                    if (numAnswer >= 31 && numAnswer <= 40)
                        num50toAbove = 4;

                    if (numAnswer >= 41 && numAnswer <= 50)
                        num50toAbove = 5;

                    if (numAnswer >= 51 && numAnswer <= 60)
                        num50toAbove = 6;

                    if (numAnswer >= 61 && numAnswer <= 70)
                        num50toAbove = 7;

                    if (numAnswer >= 71 && numAnswer <= 80)
                        num50toAbove = 8;

                    if (numAnswer >= 81 && numAnswer <= 90)
                        num50toAbove = 9;

                    if (numAnswer >= 91 && numAnswer <= 100)
                        num50toAbove = 10;

                   answer = num50toAbove.ToString();
                }


                try
                {
                    int value = Convert.ToInt32(answer);
                    arrayValues.Add(value);
                }
                catch (Exception)
                {
                    // do nothing, answer given was not numeric
                }
            }

            // The list holds boxed ints, so they sort numerically, with 9 before 10.
            arrayValues.Sort();

            // For example, sorted values 2, 4, 7, 9 (an even count) give (7 + 4) / 2 = 5.5, and
            // values 3, 5, 8 give the middle element 5.
            if (arrayValues.Count > 0)
            {
                if (arrayValues.Count % 2 == 0) // count is an even 
                {
                    median = (Convert.ToDouble(arrayValues[(arrayValues.Count / 2)]) + Convert.ToDouble(arrayValues[(arrayValues.Count / 2) - 1])) / 2;
                }
                else
                {
                    median = Convert.ToDouble(arrayValues[(arrayValues.Count / 2)]);
                }
            }

            return median;
        }

        /// <summary>
        /// Each of A to F starts at zero and gains one for every answer that contains that letter
        /// after uppercasing. One remote's "ac" therefore counts once for A and once for C, while
        /// "AA" counts A only once. Letters outside A to F are ignored. The returned size is 2 to 6
        /// for mcq2 to mcq6 and 0 for any other type; UpdateAnswerData discards it.
        /// </summary>
        private int CalculateVoteData()
        {
            char[] charsToTrim = { '\0' };
            int noVoteSize = 0;
            string answer = string.Empty;

            answerValues.Clear();
            // Seeded in A to F order so that chartValues positions 0 to 5 line up with the bars
            // GetPrivateChart draws in vote mode.
            answerValues.Add("A", 0);
            answerValues.Add("B", 0);
            answerValues.Add("C", 0);
            answerValues.Add("D", 0);
            answerValues.Add("E", 0);
            answerValues.Add("F", 0);

            foreach (KeyValuePair<short, string> item in answers)
            {
                answer = item.Value.Trim(charsToTrim).ToUpper();
                if (answer.Contains("A"))
                    answerValues["A"]++;

                if (answer.Contains("B"))
                    answerValues["B"]++;

                if (answer.Contains("C"))
                    answerValues["C"]++;

                if (answer.Contains("D"))
                    answerValues["D"]++;

                if (answer.Contains("E"))
                    answerValues["E"]++;

                if (answer.Contains("F"))
                    answerValues["F"]++;
            }

            switch (questionType)
            {
                case QuestionType.mcq2:
                    noVoteSize = 2;
                    break;
                case QuestionType.mcq3:
                    noVoteSize = 3;
                    break;
                case QuestionType.mcq4:
                    noVoteSize = 4;
                    break;
                case QuestionType.mcq5:
                    noVoteSize = 5;
                    break;
                case QuestionType.mcq6:
                    noVoteSize = 6;
                    break;
            }

            return noVoteSize;
        }

        #region Private Charts

        /// <summary>
        /// Builds the chart for the current question. It refreshes the counts under the answers
        /// lock and finds the 1-based position of the correct answer in chartValues, or 0 if
        /// absent. It then pads chartValues to six entries so indexes 0 to 5 are valid, and picks a
        /// RemoteGraph layout by type. SetQuestionType must have run, since Monitor.Enter throws on
        /// a null object.
        /// </summary>
        public RemoteGraph GetPrivateChart()
        {
            Dictionary<short, string> chartAnswers = this.answers;
            Monitor.Enter(chartAnswers);
            UpdateAnswerData();
            Monitor.Exit(chartAnswers);

            RemoteGraph graph = new RemoteGraph();
            int correctResponse = 0;
            int chartValue = 1;

            // For example, chartValues A, B, C with correct "B" give correctResponse 2. The search
            // runs before padding, so the empty filler keys cannot match.
            foreach (KeyValuePair<string, int> item in chartValues)
            {
                if (correct == item.Key)
                {
                    correctResponse = chartValue;
                    break;
                }
                chartValue++;
            }

            int chartCount = chartValues.Count;
            // Pads with empty labels and zero counts; a list that already has six or more entries
            // is left as it is.
            for (; chartCount < 6; chartCount++)
            {
                chartValues.Add(new KeyValuePair<string, int>("", 0));
            }

            switch (questionType)
            {
                case Shared.QuestionType.TrueFalse:
                case Shared.QuestionType.tf:
                case Shared.QuestionType.YesNo:
                case Shared.QuestionType.yn:
                    // For these types the correct position comes from the letter itself: T or Y
                    // first and F or N second, matching the seed order from GetAnswerType.
                    if (correct == "T" || correct == "Y")
                        correctResponse = 1;
                    if (correct == "F" || correct == "N")
                        correctResponse = 2;
                    string a = "Yes";
                    string b = "No";
                    if (questionType == Shared.QuestionType.tf || questionType == Shared.QuestionType.TrueFalse)
                    {
                        a = "True";
                        b = "False";
                    }

                    // Two bars labelled Yes/No or True/False, using the counts at positions 0 and
                    // 1.
                    graph.Generic(2, chartValues[0].Value, chartValues[1].Value, 0, a, b, correctResponse);
                    break;

                case Shared.QuestionType.MultipleChoice2:
                case Shared.QuestionType.singleMcq2:
                case Shared.QuestionType.singleMcqText2:
                case Shared.QuestionType.specialMcq2:
                    graph.MultipleChoice(2, chartValues[0].Value, chartValues[1].Value, 0, 0, 0, 0, correctResponse);
                    break;

                case Shared.QuestionType.MultipleChoice3:
                case Shared.QuestionType.singleMcq3:
                case Shared.QuestionType.singleMcqText3:
                case Shared.QuestionType.specialMcq3:
                    graph.MultipleChoice(3, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, 0, 0, 0, correctResponse);
                    break;

                case Shared.QuestionType.MultipleChoice4:
                case Shared.QuestionType.singleMcq4:
                case Shared.QuestionType.singleMcqText4:
                case Shared.QuestionType.specialMcq4:
                    graph.MultipleChoice(4, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, 0, 0, correctResponse);
                    break;

                case Shared.QuestionType.MultipleChoice5:
                case Shared.QuestionType.singleMcq5:
                case Shared.QuestionType.singleMcqText5:
                case Shared.QuestionType.specialMcq5:
                    graph.MultipleChoice(5, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, chartValues[4].Value, 0, correctResponse);
                    break;

                case Shared.QuestionType.MultipleChoice6:
                case Shared.QuestionType.singleMcq6:
                case Shared.QuestionType.singleMcqText6:
                case Shared.QuestionType.specialMcq6:
                    graph.MultipleChoice(6, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, chartValues[4].Value, chartValues[5].Value, correctResponse);
                    break;

                case Shared.QuestionType.mcqText:
                case Shared.QuestionType.shortAnswer:
                case Shared.QuestionType.twoConsonants:
                case Shared.QuestionType.twoVowels:
                case Shared.QuestionType.oneVowelAndTwoConsonants:
                case Shared.QuestionType.fiveConsonants:
                case Shared.QuestionType.fiveVowels:
                case Shared.QuestionType.twoVowelsAndFiveConsonants:
                case Shared.QuestionType.specialMcq:
                case Shared.QuestionType.specialMcqText:
                case Shared.QuestionType.textEntry:
                case Shared.QuestionType.numericEntry:
                case Shared.QuestionType.wordEntry:
                case Shared.QuestionType.freeText:
                case Shared.QuestionType.survey:
                case Shared.QuestionType.surveyText:
                case Shared.QuestionType.surveyNumeric:
                    KeyValuePair<string, int> tempValue;

                    // Moves the correct answer to the front so it is always one of the two
                    // labelled bars. For example, a correct answer at position 4 moves to index 0,
                    // the former first and second shift to 1 and 2, and correctResponse becomes 1.
                    if (correctResponse != 0)
                    {
                        tempValue = chartValues[correctResponse -1];
                        chartValues.Remove(tempValue);
                        chartValues.Insert(0, tempValue);
                        correctResponse = 1;
                    }

                    string choice1Label = chartValues[0].Key;
                    string choice2Label = chartValues[1].Key;

                    // The third to sixth positions are lumped into one "others" bar; entries past
                    // the sixth are not included.
                    int totalOthers = chartValues[2].Value + chartValues[3].Value + chartValues[4].Value + chartValues[5].Value;

                    graph.Generic(3, chartValues[0].Value, chartValues[1].Value, totalOthers, choice1Label, choice2Label, correctResponse);
                    break;

                case Shared.QuestionType.mcq2:
                case Shared.QuestionType.mcq3:
                case Shared.QuestionType.mcq4:
                case Shared.QuestionType.mcq5:
                case Shared.QuestionType.mcq6:
                case Shared.QuestionType.mcqText2:
                case Shared.QuestionType.mcqText3:
                case Shared.QuestionType.mcqText4:
                case Shared.QuestionType.mcqText5:
                case Shared.QuestionType.mcqText6:
                case Shared.QuestionType.specialMcqText2:
                case Shared.QuestionType.specialMcqText3:
                case Shared.QuestionType.specialMcqText4:
                case Shared.QuestionType.specialMcqText5:
                case Shared.QuestionType.specialMcqText6:
                    if (this.IsVote)
                    {
                        // Only mcq2 to mcq5 get fewer bars. mcq6, and every other type in this
                        // group, draws six bars, reading counts in the A to F order from
                        // CalculateVoteData.
                        if (questionType == QuestionType.mcq2)
                            graph.MultipleChoice(2, chartValues[0].Value, chartValues[1].Value, 0, 0, 0, 0, correctResponse);
                        else if (questionType == QuestionType.mcq3)
                            graph.MultipleChoice(3, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, 0, 0, 0, correctResponse);
                        else if (questionType == QuestionType.mcq4)
                            graph.MultipleChoice(4, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, 0, 0, correctResponse);
                        else if (questionType == QuestionType.mcq5)
                            graph.MultipleChoice(5, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, chartValues[4].Value, 0, correctResponse);
                        else
                            graph.MultipleChoice(6, chartValues[0].Value, chartValues[1].Value, chartValues[2].Value, chartValues[3].Value, chartValues[4].Value, chartValues[5].Value, correctResponse);
                    }
                    else
                    {
                        string _LB1 = chartValues[0].Key;
                        string _LB2 = chartValues[1].Key;
                        // The two labels can only be equal when both are empty strings, for
                        // example when no answers arrived and both entries come from padding. In
                        // that case a two-bar chart is drawn with an "Other" label.
                        if (_LB1 != _LB2)
                        {                          
                            int totalOtherValues = chartValues[2].Value + chartValues[3].Value + chartValues[4].Value + chartValues[5].Value;                           
                            graph.Generic(3, chartValues[0].Value, chartValues[1].Value, totalOtherValues, _LB1, _LB2, correctResponse);
                        } 
                        else 
                        {                             
                            graph.Generic(2, chartValues[0].Value, 0, 0, _LB1, "Other", correctResponse);                        
                        }
                    }
                    break;

                case Shared.QuestionType.ratingScale:
                case Shared.QuestionType.ratingScaleSelfPaced:
                case Shared.QuestionType.framedRatingScale:
                case Shared.QuestionType.invertedRatingScale:
                case Shared.QuestionType.framedInvertedRatingScale:
                case Shared.QuestionType.ratingScaleMultiQ:
                    // For rating scales the mode is the first key after CalculateTop6 ranks the
                    // answers, parsed as a number. Ties go to the key that sorts first as a
                    // string, so with 9 and 10 each sent twice the mode is 10. minRange and
                    // maxRange start at 100 and 0 and are widened by CalculateRange, so with no
                    // answers the range reads 100 to 0.
                    double mode = 0.0;
                    Dictionary<short, string> lockedAnswers = this.answers;
                    Monitor.Enter(lockedAnswers);
                    CalculateTop6();
                    string modeVal = answerValues.Count > 0 ? answerValues.Keys.ElementAt(0) : string.Empty;
                    if (modeVal != string.Empty)
                        mode = Convert.ToDouble(modeVal);

                    int minRange = 100;
                    int maxRange = 0;

                    CalculateRange(ref minRange, ref maxRange);
                    Monitor.Exit(lockedAnswers);

                    // GetMean runs after the lock is released and takes the lock again itself. Its
                    // value is divided by ParticipantCount, while answers.Count, passed next, is
                    // the number of remotes that answered.
                    double mean = GetMean();

                    graph.RatingScale(questionType, answers.Count, mean, mode, minRange, maxRange);
                    break;
            }

            return graph;
        }

        #endregion Private Charts
    }
}
