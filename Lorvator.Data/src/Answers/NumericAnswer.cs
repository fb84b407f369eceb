/*
 * Grades numeric answers, either against a two-item inclusive range or against a list of accepted
 * values. The submitted text and each key item are reduced to a number by the same rules: a '/'
 * divides the first two parts, a single '-' between two parts subtracts them, and anything else is
 * parsed directly. Unparsable parts count as 0. MaxPoints supplies the full-credit figure that
 * separates Correct from Partial.
 */
using System;

namespace Lorvator.Data.Answers
{
    using Lorvator.Utility;
    
    class NumericAnswer : AdvancedAnswer
    {
        public NumericAnswer() : base() { }
        public NumericAnswer(string xmlData) : base()
        {
            this.Create(xmlData);
        }

        /// <summary>
        /// For NumericRange the first item is the lower bound, and its points are the range's full
        /// credit. Otherwise this is the highest item points, or 0 for an empty list or when no
        /// item has positive points.
        /// </summary>
        public override int MaxPoints()
        {
            int max = 0;
            if (this.AnswerType == AnswerType.NumericRange)
            {
                if (this.Answers.Count > 0)
                    max = this.Answers[0].Points;
            }
            else
            {
                foreach (Answer item in this.Answers)
                {
                    if (item.Points > max)
                        max = item.Points;
                }
            }

            return max;
        }

        public override AnswerStatus CheckAnswer(string remoteAnswer, out int points)
        {
            int max = this.MaxPoints();
            points = 0;

            double val;
            // A fraction uses only the first two '/' parts: "3/4" gives 0.75 and "1/2/3" gives
            // 0.5. A zero or unparsable denominator returns Incorrect at once.
            if (remoteAnswer.Contains("/"))
            {
                string[] nums = remoteAnswer.Split('/');
                double a;
                double.TryParse(nums[0], out a);
                double b;
                double.TryParse(nums[1], out b);
                if (b == 0)
                    return AnswerStatus.Incorrect;

                val = a / b;
            }
            else if (remoteAnswer.Contains("-"))
            {
                string[] nums = remoteAnswer.Split('-');
                double value = 0;
                if (nums.Length == 2)
                {

                    double.TryParse(nums[0], out value);
                    double decimal2;
                    double.TryParse(nums[1], out decimal2);
                    val = value - decimal2;
                }
                else
                    double.TryParse(remoteAnswer, out val);
            }
            else
                double.TryParse(remoteAnswer, out val);

            // Range mode needs exactly two items, lower bound then upper bound. Both ends are
            // inclusive, so with 1 and 5 an answer of 5 is in range.
            if (this.AnswerType == AnswerType.NumericRange)
            {
                if (this.Answers.Count != 2)
                    return AnswerStatus.Incorrect;

                Answer from = this.Answers[0];
                Answer to = this.Answers[1];
                double a;
                double b = 0;
                double.TryParse(from.Text, out a);
                double.TryParse(to.Text, out b);
                if (val >= a && val <= b)
                {
                    // Precision counts the characters after the last '.' of the submitted text:
                    // "3.50" has 2 and "3" has 0. A count other than Precision falls through to
                    // Incorrect.
                    if (this.RequirePrecision)
                    {
                        int pos = remoteAnswer.LastIndexOf('.');
                        int numLengthPostDecimal = remoteAnswer.Length - (pos + 1);
                        if (pos == -1)
                            numLengthPostDecimal = 0;
                        if (numLengthPostDecimal == this.Precision)
                        {
                            points = from.Points;
                            if (points == max)
                                return AnswerStatus.Correct;
                            else
                                return AnswerStatus.Partial;
                        }
                    }
                    else
                    {
                        points = from.Points;
                        if (points == max)
                            return AnswerStatus.Correct;
                        else
                            return AnswerStatus.Partial;
                    }

                }
            }
            else
            {
                foreach (Answer item in this.Answers)
                {
                    double value;
                    // A key with a zero denominator ends the whole check as Incorrect before later
                    // items are tried.
                    if (item.Text.Contains("/"))
                    {
                        string[] nums = item.Text.Split('/');
                        double a;
                        double.TryParse(nums[0], out a);
                        double b;
                        double.TryParse(nums[1], out b);
                        if (b == 0)
                            return AnswerStatus.Incorrect;

                        value = a / b;
                    }
                    else if (item.Text.Contains("-"))
                    {
                        string[] nums = item.Text.Split('-');
                        double decimal1 = 0;
                        if (nums.Length == 2)
                        {
                            double.TryParse(nums[0], out decimal1);
                            double decimal2;
                            double.TryParse(nums[1], out decimal2);
                            value = decimal1 - decimal2;
                        }
                        else
                            double.TryParse(item.Text, out value);
                    }
                    else
                        double.TryParse(item.Text, out value);

                    // Without ConvertFractionsToFloat, texts are compared exactly after a leading
                    // '.' gets a '0', so ".5" matches "0.5"; the prefix is written back into
                    // item.Text, changing the stored key. With it, parsed values must be exactly
                    // equal, so "1/2" matches "0.5" but "1/3" does not match "0.333".
                    if (!this.ConvertFractionsToFloat)
                    {
                        if (remoteAnswer.StartsWith("."))
                            remoteAnswer = "0" + remoteAnswer;
                        if (item.Text.StartsWith("."))
                            item.Text = "0" + item.Text;

                        if (remoteAnswer == item.Text)
                        {
                            points = item.Points;
                            if (points == max)
                                return AnswerStatus.Correct;
                            else
                                return AnswerStatus.Partial;
                        }
                    }
                    else if (value == val)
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
    }
}
