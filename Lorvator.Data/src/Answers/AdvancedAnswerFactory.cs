/*
 * Builds IAdvancedAnswer objects from an answer type, stored answer XML, or a question type plus a
 * plain answer string. Every public Create overload funnels into the four-argument Create, which
 * picks the concrete answer class from the answer type. When no XML is given and a simple answer
 * string is, that method fills the answer list itself. AnswserTypeForSimpleQuestionType maps
 * question types to answer types for the question-type overload. IsMultipleMark decides whether
 * the per-character answers it builds are flagged AND or OR.
 */
using Lorvator.Shared;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Lorvator.Data.Answers
{
    public class AdvancedAnswerFactory
    {
        /// <summary>
        /// Produces an empty answer of the given type: with null XML the constructors keep their
        /// defaults, and the type is then set explicitly in the main Create.
        /// </summary>
        public static IAdvancedAnswer Create(AnswerType answerType)
        {
            return Create(answerType, null);
        }

        public static IAdvancedAnswer Create(AnswerType answerType, string xmlData)
        {
            return Create(answerType, xmlData, string.Empty, 0);
        }

        /// <summary>
        /// Rebuilds an answer from an already parsed element by serializing the whole element back
        /// to text and parsing it again in the chosen class. A null element yields null. A missing
        /// or unknown Type attribute makes Enum.Parse throw.
        /// </summary>
        public static IAdvancedAnswer Create(XElement element)
        {
            if (element == null)
                return null;

            var type = (string)element.Attribute("Type");
            var enumType = (AnswerType)Enum.Parse(typeof(AnswerType), type);
            return Create(enumType, element.ToString(), string.Empty, QuestionType.None);

        }

        public static IAdvancedAnswer Create(AnswerType answerType, string xmlData, string simpleAnswer)
        {
            return Create(answerType, xmlData, simpleAnswer, QuestionType.None);
        }

        /// <summary>
        /// Picks the concrete class from answerType and lets its constructor parse xmlData. When
        /// xmlData is null or empty and simpleAnswer has text, it builds the Answers list from
        /// simpleAnswer. questionType only matters for Multiple answers, where it chooses the AND
        /// or OR flag.
        /// </summary>
        public static IAdvancedAnswer Create(AnswerType answerType, string xmlData, string simpleAnswer, QuestionType questionType)
        {
            IAdvancedAnswer answer = null;

            switch (answerType)
            {
                case AnswerType.Equation:
                    answer = new MathAnswer(xmlData);
                    break;
                case AnswerType.Numeric:
                case AnswerType.NumericRange:
                    answer = new NumericAnswer(xmlData);
                    break;
                // The TextEdit check is an exact prefix match on the raw string, so the same
                // element written with extra attributes, different quoting or leading whitespace
                // goes to AdvancedAnswer instead.
                case AnswerType.Text:
                    //We use AnswerType.Text for TextEdit questions, but they have a different kind of answer
                    if (xmlData != null && xmlData.StartsWith("<AdvancedAnswer Type=\"TextEdit\">"))
                        answer = new TextEditAnswer(xmlData);
                    else
                        answer = new AdvancedAnswer(answerType, xmlData);
                    break;
                case AnswerType.TextEdit:
                    answer = new TextEditAnswer(xmlData);
                    break;
                default:
                    answer = new AdvancedAnswer(answerType, xmlData);
                    break;
            }

            //xmlData is going to be empty if we are creating a new answer from scratch
            //In this case set the type manually 
            if (string.IsNullOrEmpty(xmlData))
                (answer as AdvancedAnswer).AnswerType = answerType;

            //Use the simple answer to create an answer that can be used before refactor
            if (string.IsNullOrEmpty(xmlData) && !string.IsNullOrEmpty(simpleAnswer))
            {
                //Truncate answer if it's too long
                if (simpleAnswer.Length > 15)
                    simpleAnswer = simpleAnswer.Substring(0, 15);

                // The lowered copy is used only for comparison, so "Yes", "YES" and "yes" all
                // become "Y". Any other text keeps its original casing after being cut to its
                // first 15 characters.
                string temp = simpleAnswer.ToLower();
                //Simple answers get shortened to one Char for Y/N and T/F
                if (answerType == AnswerType.Simple)
                {
                    if (temp == "yes") simpleAnswer = "Y";
                    if (temp == "no") simpleAnswer = "N";
                    if (temp == "true") simpleAnswer = "T";
                    if (temp == "false") simpleAnswer = "F";
                }

                //Sequence type answer is just a string, whereas Simple and Text answers can have multiple answers which
                //correlate to different points
                //Multiple abc answers are a sequence
                if (answerType != AnswerType.Multiple)
                {
                    // Every type except Multiple gets a single answer worth 1 point, so MaxPoints
                    // returns 1 until SinglePointValue or the points are changed.
                    AdvancedAnswer aa = answer as AdvancedAnswer;
                    Answer a = new Answer(answerType);
                    a.Text = simpleAnswer;
                    a.Points = 1;
                    aa.Answers.Add(a);
                }
                else //Look at the answer string to split off each answer char into a separate trait
                {
                    // Each character becomes its own upper-cased answer worth 1 point. For
                    // example, "a,b" gives "A", "," and "B", since commas are not skipped here.
                    foreach (var ch in simpleAnswer)
                    {
                        AdvancedAnswer aa = answer as AdvancedAnswer;
                        Answer a = new Answer(answerType);
                        // All answers built in one call share the same flag. CheckAnswer only
                        // inspects the first answer's flag to choose its AND scoring path.
                        if (IsMultipleMark(questionType))
                            a.Flags = MultipleAnswerFlags.AND;
                        else
                            a.Flags = MultipleAnswerFlags.OR;
                        a.Text = new string(char.ToUpper(ch), 1);
                        a.Points = 1;
                        aa.Answers.Add(a);
                    }
                }
            }
            // This may be null only when an overload with a null XElement returned early. Every
            // switch branch assigns an answer.
            return answer;
        }


        /// <summary>
        /// Derives the answer type from the question type and builds the answer from simpleAnswer
        /// alone. A question type with no mapping yields AnswerType.None, which falls to the
        /// default branch and produces a plain AdvancedAnswer.
        /// </summary>
        public static IAdvancedAnswer Create(QuestionType questionType, string simpleAnswer)
        {
            AnswerType at = AnswserTypeForSimpleQuestionType(questionType);

            return Create(at, null, simpleAnswer, questionType);
        }

        //if this was refactored - we wouldn't need this switch
        public static AnswerType AnswserTypeForSimpleQuestionType(QuestionType questionType)
        {
            // Stays None for any question type not listed below, including QuestionType.None.
            AnswerType at = AnswerType.None;
            switch (questionType)
            {
                //Simple
                case QuestionType.MultipleChoice_SingleAnswer:
                case QuestionType.Dropdown:
                    at = AnswerType.Simple;
                    break;
                //Text
                case QuestionType.Complete:
                case QuestionType.Categorization:
                case QuestionType.FillInTheBlanks:
                    at = AnswerType.Text;
                    break;
                //Multiple
                case QuestionType.CheckIfTrue_MultipleAnswers:
                case QuestionType.MultipleChoice_MultipleAnswers:
                case QuestionType.ReorderList_Letters:
                case QuestionType.ReorderList_Numbers:
                case QuestionType.ReorderList_Words:
                case QuestionType.Multiple_Multi_Select_Or:
                case QuestionType.Multiple_Multi_Select_And:
                case QuestionType.ReorderList_LettersAccepting2ndOrder:
                case QuestionType.ReorderList_NumbersAccepting2ndOrder:
                case QuestionType.ReorderList_WordsAccepting2ndOrder:
                case QuestionType.Ranking_Letters:
                case QuestionType.Ranking_Numbers:
                case QuestionType.Ranking_Words:
                case QuestionType.Ranking_Multi_Select_Or:
                case QuestionType.Ranking_Multi_Select_And:
                case QuestionType.Matching_Letters:
                case QuestionType.Matching_Numbers:
                case QuestionType.Matching_Words:
                case QuestionType.Matching_Multi_Select_Or:
                case QuestionType.Matching_Multi_Select_And:
                case QuestionType.Sorting_Letters:
                case QuestionType.Sorting_Numbers:
                case QuestionType.Sorting_Words:
                case QuestionType.Sorting_Multi_Select_Or:
                case QuestionType.Sorting_Multi_Select_And:
                case QuestionType.Priority_Letters:
                case QuestionType.Priority_Numbers:
                case QuestionType.Priority_Words:
                case QuestionType.Priority_Multi_Select_Or:
                case QuestionType.Priority_Multi_Select_And:
                    at = AnswerType.Multiple;
                    break;
                //Sequenced
                case QuestionType.Spell:
                case QuestionType.Flip:
                case QuestionType.Scramble:
                case QuestionType.Hangman:
                case QuestionType.KeyboardUpDown:
                case QuestionType.KeyboardWASD:
                case QuestionType.KeyboardArrows:
                case QuestionType.Sequenced:
                    at = AnswerType.Sequence;
                    break;
                //Numeric
                case QuestionType.Numeric:
                    at = AnswerType.Numeric;
                    break;
                case QuestionType.Math:
                    at = AnswerType.Equation;
                    break;

            }
            return at;
        }

        /// <summary>
        /// These five question types produce answers flagged AND. In CheckAnswer, that flag means
        /// every listed item must appear in the response.
        /// </summary>
        public static bool IsMultipleMark(QuestionType type)
        {
            return (type == QuestionType.Multiple_Multi_Select_Or ||
                       type == QuestionType.Multiple_Multi_Select_And ||
                       type == QuestionType.ReorderList_LettersAccepting2ndOrder ||
                       type == QuestionType.ReorderList_NumbersAccepting2ndOrder ||
                       type == QuestionType.ReorderList_WordsAccepting2ndOrder
                   );
        }
    }
}
