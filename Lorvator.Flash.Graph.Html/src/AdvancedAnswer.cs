/*
 * Turns a respondent's raw answer into a FlashGraphsAnswer for graph display. The question grades
 * the trimmed answer first, giving a status and points. The response text is then normalized by
 * question type. When the question has an answer, the expected answer is normalized the same way,
 * and the status sets the Correct flag and may replace the displayed response. Questions with an
 * AdvancedAnswer take a richer path than those with only a plain Answer string.
 */
using System;
using Lorvator.Data;
using Lorvator.Shared;
using Lorvator.Data.Answers;
using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash.Graph.Html
{
    /// <summary>
    /// Holds no fields, so each call builds a fresh result and one instance can serve many
    /// questions.
    /// </summary>
    public class AdvancedAnswer
    {
        /// <summary>
        /// remoteAnswer must not be null, since it is trimmed before any other use. Grading runs on
        /// the trimmed raw text before the display normalization below, so uppercasing or comma
        /// removal never changes the status or points.
        /// </summary>
        public FlashGraphsAnswer GetAdvancedAnswer(Question question, string remoteAnswer)
        {
            FlashGraphsAnswer mResult = new FlashGraphsAnswer();
            int xPoints = 0;
            Lorvator.Data.Answers.AnswerStatus status = question.CheckAnswer(remoteAnswer.Trim(), out xPoints);
            // The cast gives null when the question has no AdvancedAnswer; each later use of
            // advAnswer sits under a non-null check of question.AdvancedAnswer.
            Lorvator.Data.Answers.AdvancedAnswer advAnswer = (Lorvator.Data.Answers.AdvancedAnswer)question.AdvancedAnswer;
            mResult.Responsed = remoteAnswer.Trim();
            // Types not listed here keep the plain trimmed answer as the response.
            switch (question.Type)
            {
                case QuestionType.OpenEndedEquation:
                    mResult.Responsed = Equation.GetEquationString(remoteAnswer.Trim());
                    break;
                case QuestionType.OpenEndedTextCaseSensitive:
                case QuestionType.OpenEndedTextCaseInsensitive:
                case QuestionType.OpenEndedTextCaseSensitiveWithBlanks:
                case QuestionType.FreeFormComplex:
                case QuestionType.FreeFormEssay:
                case QuestionType.FreeFormSimple:
                    // Text is uppercased unless an AdvancedAnswer exists with IgnoreCaps off; for
                    // example "Paris" shows as "PARIS" when no AdvancedAnswer is set.
                    if (question.AdvancedAnswer != null)
                    {
                        if(advAnswer.IgnoreCaps)
                            mResult.Responsed = mResult.Responsed.ToUpper();
                    }
                    else
                        mResult.Responsed = mResult.Responsed.ToUpper();
                    break;
                case QuestionType.OpenEndedNumericFp:
                case QuestionType.OpenEndedNumericInt:
                case QuestionType.OpenEndedNumericRange:
                case QuestionType.OpenEndedNumericSignificant:
                case QuestionType.OpenEndedRatioCriteria:
                case QuestionType.OpenEndedRatio:
                case QuestionType.OpenEndedRatio1:
                case QuestionType.OpenEndedRatio2:
                case QuestionType.OpenEndedRatio3:
                case QuestionType.OpenEndedRatio4:
                case QuestionType.OpenEndedRatio5:
                case QuestionType.OpenEndedVectorFp:
                case QuestionType.OpenEndedVectorCart:
                case QuestionType.OpenEndedVectorRB:
                case QuestionType.OpenEndedVectorRC:
                case QuestionType.OpenEndedVectorSB:
                case QuestionType.OpenEndedVectorSP:
                case QuestionType.OpenEndedVectorSC:
                    // Commas are dropped so "1,250" shows as "1250", matching the comma-free form
                    // the expected answer gets below.
                    mResult.Responsed = remoteAnswer.Trim().Replace(",", "");
                    break;
            }

            if (question.HasAnswer)
            {
                if (question.AdvancedAnswer != null)
                {
                    mResult.CorrectAnswer = question.AdvancedAnswer.ToString();
                    // Removes every "* " sequence from the answer's text form.
                    mResult.CorrectAnswer = mResult.CorrectAnswer.Replace("* ", "");

                    switch (question.Type)
                    {
                        case QuestionType.OpenEndedNumericFp:
                        case QuestionType.OpenEndedNumericInt:
                        case QuestionType.OpenEndedNumericRange:
                        case QuestionType.OpenEndedNumericSignificant:
                        case QuestionType.OpenEndedRatioCriteria:
                        case QuestionType.OpenEndedRatio:
                        case QuestionType.OpenEndedRatio1:
                        case QuestionType.OpenEndedRatio2:
                        case QuestionType.OpenEndedRatio3:
                        case QuestionType.OpenEndedRatio4:
                        case QuestionType.OpenEndedRatio5:
                        case QuestionType.OpenEndedVectorFp:
                        case QuestionType.OpenEndedVectorCart:
                        case QuestionType.OpenEndedVectorRB:
                        case QuestionType.OpenEndedVectorRC:
                        case QuestionType.OpenEndedVectorSB:
                        case QuestionType.OpenEndedVectorSP:
                        case QuestionType.OpenEndedVectorSC:
                            // Spaces and then commas are removed, so an expected "1, 250" becomes
                            // "1250", in line with the response normalized above.
                            mResult.CorrectAnswer = mResult.CorrectAnswer.Trim().Replace(" ", "");
                            mResult.CorrectAnswer = mResult.CorrectAnswer.Trim().Replace(",", "");
                            break;

                        case QuestionType.OpenEndedTextCaseSensitive:
                        case QuestionType.OpenEndedTextCaseInsensitive:
                        case QuestionType.OpenEndedTextCaseSensitiveWithBlanks:
                        case QuestionType.FreeFormComplex:
                        case QuestionType.FreeFormEssay:
                        case QuestionType.FreeFormSimple:
                            // With IgnoreCaps off, the expected text keeps its case and
                            // CorrectAnswerForGraph is not set here.
                            if (advAnswer.IgnoreCaps)
                            {
                                mResult.CorrectAnswer = mResult.CorrectAnswer.ToUpper();
                                mResult.CorrectAnswerForGraph = mResult.CorrectAnswer;
                            }
                            break;

                        case QuestionType.MultipleMCSA:
                        case QuestionType.MultipleMCMA:
                        case QuestionType.MultipleTrueFalse:
                        case QuestionType.MultipleYesNo:
                        case QuestionType.MultipleRating:
                        case QuestionType.MatrixMCSA:
                        case QuestionType.MatrixMCMA:
                        case QuestionType.MatrixTrueFalse:
                        case QuestionType.MatrixYesNo:
                        case QuestionType.MatrixRating:
                            // For choice and matrix types, a correct response becomes the expected
                            // answer itself, so the graph shows the respondent's selection rather
                            // than the AdvancedAnswer text.
                            if (status == AnswerStatus.Correct)
                            {
                                mResult.CorrectAnswer = remoteAnswer.Trim();
                                mResult.CorrectAnswerForGraph = mResult.CorrectAnswer;
                            }
                            break;
                    }
                    switch (status)
                    {
                        case AnswerStatus.Correct:
                            mResult.Correct = true;
                            // Unless answers are split, a correct response is displayed as the
                            // normalized expected answer, so correct responses group under one
                            // label; an empty expected answer leaves the response as it is.
                            if (!question.SplitAnswers)
                            {
                                if (mResult.CorrectAnswer != "")
                                    mResult.Responsed = mResult.CorrectAnswer;
                            }
                            break;
                        case AnswerStatus.Partial:
                            mResult.Correct = false;
                            // A partial answer is shown under the fixed label "Partial" in place
                            // of the response.
                            mResult.Responsed = "Partial";
                            break;
                        case AnswerStatus.Incorrect:
                            mResult.Correct = false;
                            break;
                    }
                }
                else
                {
                    // Only the plain Answer string is available here; the text types listed below
                    // are uppercased, and OpenEndedTextCaseSensitiveWithBlanks is not among them.
                    mResult.CorrectAnswer = question.Answer;
                    switch (question.Type)
                    {
                        case QuestionType.OpenEndedTextCaseSensitive:
                        case QuestionType.OpenEndedTextCaseInsensitive:
                        case QuestionType.FreeFormComplex:
                        case QuestionType.FreeFormEssay:
                        case QuestionType.FreeFormSimple:
                            mResult.CorrectAnswer = mResult.CorrectAnswer.ToUpper();
                            break;
                    }
                    // Partial status is not handled on this path, so Correct is not assigned for
                    // it.
                    switch (status)
                    {
                        case AnswerStatus.Correct:
                            mResult.Correct = true;
                            break;
                        case AnswerStatus.Incorrect:
                            mResult.Correct = false;
                            break;
                    }
                }
                // Points come from CheckAnswer and are copied only when the question has an
                // answer; otherwise the result carries just the normalized response.
                mResult.xpoints = xPoints;
            }
            return mResult;
        }
    }
}
