/*
 * Holds a presentation's questions in two lists: questionList keeps the authored order, and
 * presentationList keeps the order the questions are shown in. presentationList starts as a copy
 * of questionList and is reordered in place by RandomizeQuestions. Navigation moves a shared index
 * that CurrentQuestion and the indexer read from presentationList. Lookups, counts and numbering
 * search one list or the other, and NumberInfoQuestionsInSelfPaced decides whether Information
 * questions are counted. The remaining classes are data-contract types carrying event arguments
 * and settings, with no logic of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvator;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Collections;

using Lorvator.Shared;

namespace Lorvator.Data
{
    [DataContract]
    public class BasePresentation : IPresentation
    {
        /// <summary>
        /// Authored order; TotalPoints, the GetQuestion lookups and the slide-number lookup search
        /// this list.
        /// </summary>
        private List<Question> questionList;
        /// <summary>
        /// Display order; this is a separate list object holding the same question references, so
        /// adding to one list never shows up in the other by itself.
        /// </summary>
        private List<Question> presentationList;
        /// <summary>
        /// Zero-based position in presentationList, while Next and Last bound it by
        /// questionList.Count, so both lists are expected to have the same length.
        /// </summary>
        private int index;
        /// <summary>
        /// Set only by RandomizeQuestions and never cleared; while true, AddQuestion and
        /// InsertQuestion place new questions after the current one in presentationList.
        /// </summary>
        private bool isRandomized = false;

        public BasePresentation()
        {
            this.questionList = new List<Question>();
            this.presentationList = new List<Question>(this.questionList);
            this.index = 0;
            this.ActivityName = "Activity";
            this.ActivityID = Guid.Empty;
            this.TestNumber = 0;
            this.HasVisualQuestions = true;
            this.isRandomized = false;
            this.NumberInfoQuestionsInSelfPaced = false;
        }

        public BasePresentation(List<Question> list)
            : this(list, false)
        {
        }

        /// <summary>
        /// When excludeInfo is true, Information questions are dropped from both lists. Unlike the
        /// parameterless constructor, this one leaves HasVisualQuestions false and TestNumber 0 at
        /// their type defaults.
        /// </summary>
        public BasePresentation(List<Question> list, bool excludeInfo)
        {
            this.ActivityID = Guid.Empty;
            this.questionList = new List<Question>();
            foreach (Question question in list)
            {
                if (!excludeInfo || question.Type != QuestionType.Information)
                {
                    this.questionList.Add(question);
                }
            }

            this.presentationList = new List<Question>(this.questionList);
            this.index = 0;
            this.ActivityName = "Activity";
        }

        /// <summary>
        /// Builds the copy from the source's authored Questions, keeping Information questions, so
        /// a shuffled source comes back in authored order. NumberInfoQuestionsInSelfPaced is not
        /// copied and stays false.
        /// </summary>
        public static BasePresentation FromIPresentation(IPresentation presentation)
        {
            BasePresentation result = new BasePresentation(presentation.Questions);
            result.ActivityID = presentation.ActivityID;
            result.ActivityName = presentation.ActivityName;
            result.ActivityID = presentation.ActivityID;
            result.TestNumber = presentation.TestNumber;
            result.GameTopics = presentation.GameTopics;
            result.AutoUpload = presentation.AutoUpload;
            result.HasVisualQuestions = presentation.HasVisualQuestions;
            return result;
        }
        /// <summary>
        /// Restores authored order, but leaves index and IsRandomized as they were.
        /// </summary>
        public void CopyQuestionListToPresentationList()
        {
            this.PresentationList = new List<Question>(this.Questions);
        }

        #region IPresentation Members
        [DataMember]
        public Object Tag {get; set;}

        /// <summary>
        /// Stops at the last position; on an empty list the index stays 0.
        /// </summary>
        public void Next()
        {
            if (index < questionList.Count - 1)
                index++;
        }
        public bool NextItem()
        {
            return false;
        }
        public void Previous()
        {
            if (index > 0)
                index--;
        }
        /// <summary>
        /// Takes a one-based number, so JumpTo(3) sets index 2. The caller must pass 1 to Count,
        /// because the value is stored as given and a bad one makes the next CurrentQuestion read
        /// throw.
        /// </summary>
        public void JumpTo(int QuestionNumber)
        {
            index = QuestionNumber - 1;
        }
        public void First()
        {
            index = 0;
        }
        /// <summary>
        /// On an empty list this sets index to -1, and CurrentQuestion then throws.
        /// </summary>
        public void Last()
        {
            index = questionList.Count - 1;
        }

        public void Close()
        {
        }
        public void Exit()
        {
        }

        /// <summary>
        /// Reads the display order, so after shuffling it follows the shuffled sequence.
        /// </summary>
        public Question CurrentQuestion
        {
            get
            {
                return presentationList[index];
            }
        }
        /// <summary>
        /// Zero-based into presentationList; the parameter hides the index field.
        /// </summary>
        public Question this[int index]
        {
            get
            {
                return presentationList[index];
            }
        }
        /// <summary>
        /// Replacing this list does not touch presentationList; CopyQuestionListToPresentationList
        /// brings the two back in step.
        /// </summary>
        [DataMember]
        public List<Question> Questions
        {
            get
            {
                return questionList;
            }
            set
            {
                this.questionList = value;
            }
        }
        [DataMember]
        public List<Question> PresentationList
        {
            get
            {
                return presentationList;
            }
            set
            {
                this.presentationList = value;
            }
        }
        [DataMember]
        public QuandaryTopicsManager GameTopics { get; set; }
        [DataMember]
        public int TestNumber { get; set; }
        [DataMember]
        public Guid ActivityID { get; set; }
        [DataMember]
        public string ActivityName { get; set; }
        /// <summary>
        /// Sums every question in questionList, including Information and skipped ones.
        /// </summary>
        public int TotalPoints
        {
            get
            {
                int result = 0;
                foreach (Question q in questionList)
                {
                    result += q.Points;
                }

                return result;
            }
        }
        /// <summary>
        /// The getter always returns false and the setter discards its value, so serialized output
        /// and copies made by FromIPresentation always read false.
        /// </summary>
        [DataMember]
        public bool AutoUpload
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// When true, GetTotalQuestions and GetQuestionTypes count every question; when false, they
        /// use PosableQuestions.
        /// </summary>
        [DataMember]
        public bool NumberInfoQuestionsInSelfPaced
        {
            get;
            set;
        }
        /// <summary>
        /// start is one-based, and at most amount types are returned. Example: with 10 posable
        /// questions, start 9 and amount 5 give start 8 and stop 10, returning 2 types. A start of
        /// 0 indexes -1 and throws.
        /// </summary>
        public ArrayList GetQuestionTypes(int start, int amount)
        {
            ArrayList types = new ArrayList();
            List<Question> list = presentationList;

            if (!NumberInfoQuestionsInSelfPaced)
            {
                list = this.PosableQuestions;
            }

            if (list != null)
            {
                int stop = list.Count;

                // Converts the one-based start to a zero-based index.
                start--;
      
                if (start + amount < stop)
                    stop = start + amount;

                for (int i = start; i < stop; i++)
                {
                    types.Add(list[i].Type);
                }
            }

            return types;
        }

        /// <summary>
        /// Returns the first match in authored order, or null if none matches.
        /// </summary>
        public Question GetQuestion(int ID)
        {
            foreach (Question q in questionList)
            {
                if (q.QuestionID == ID)
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetQuestion, but over the display order, so it finds questions added only
        /// to presentationList.
        /// </summary>
        public Question GetPresentationListQuestion(int ID)
        {
            foreach (Question q in presentationList)
            {
                if (q.QuestionID == ID)
                    return q;
            }

            return null;
        }

        public Question GetQuestionWithSlideNumber(int slideNumber)
        {
            foreach (Question q in questionList)
            {
                if (q.SlideNumber == slideNumber)
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Both the slide number and the ID must match; returns the first such question or null.
        /// </summary>
        public Question GetQuestion(int questionID, int slideNumber)
        {
            foreach (Question q in questionList)
            {
                if (q.SlideNumber == slideNumber && q.QuestionID == questionID)
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Builds a new list on each call, in display order, leaving out Information questions and
        /// those marked Skip.
        /// </summary>
        public List<Question> PosableQuestions
        {
            get
            {
                List<Question> posableQuestions = new List<Question>(presentationList.Count);
                foreach (Question q in presentationList)
                {
                    if (q.Type != QuestionType.Information && !q.Skip)
                    {
                        posableQuestions.Add(q);
                    }
                }

                return posableQuestions;
            }
        }

        /// <summary>
        /// Example: 8 questions, 2 of them Information, none skipped; this gives 8 when
        /// NumberInfoQuestionsInSelfPaced is true and 6 when it is false.
        /// </summary>
        public int GetTotalQuestions()
        {
            if (questionList != null)
            {
                if (this.NumberInfoQuestionsInSelfPaced)
                {
                    return questionList.Count;
                }
                else
                {
                    return PosableQuestions.Count;
                }
            }
            else
                return 0;
        }

        #endregion
        [DataMember]
        public bool HasVisualQuestions { get; set; }

        /// <summary>
        /// Counts non-Information questions in display order up to the one with the same
        /// QuestionID, so it is one-based. Example: [Info, A, Info, B] gives 2 for B. Skipped
        /// questions are counted, and 0 means no match.
        /// </summary>
        public uint QuestionNumberOfQuestion(Question q)
        {
            Debug.Assert(q.Type != QuestionType.Information, "The QuestionNumberOfQuestion method does not work properly for None quetion types.");
            uint result = 0;
            foreach (Question presentationQuestion in this.PresentationList)
            {
                if (presentationQuestion.Type != QuestionType.Information)
                    result++;

                if (presentationQuestion.QuestionID == q.QuestionID)
                    return result;
            }

            return 0;
        }

        /// <summary>
        /// One-based position by reference in the display order; IndexOf's -1 plus 1 gives 0 and
        /// triggers a scan by SlideNumber. If no slide number matches either, the loop runs to the
        /// end and the result is the list count.
        /// </summary>
        public uint SlideNumberOfQuestion(Question q)
        {
            uint result = (uint)(this.PresentationList.IndexOf(q)+1);

            if (result == 0)
            {
                foreach (Question question in PresentationList)
                {
                    result++;
                    if (question.SlideNumber == q.SlideNumber)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Same calculation as SlideNumberOfQuestion, but against the authored order.
        /// </summary>
        public uint OriginalSlideNumberOfQuestion(Question q)
        {
            uint result = (uint)(this.Questions.IndexOf(q) + 1);

            if (result == 0)
            {
                foreach (Question question in Questions)
                {
                    result++;
                    if (question.SlideNumber == q.SlideNumber)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Searches the display order; the question returned may be marked Skip.
        /// </summary>
        public Question FirstNonInfoQuestion()
        {
            foreach ( Question q in PresentationList )
                if( q.Type != QuestionType.Information )
                    return q;

            return null;
        }

        public void AddQuestion(Question q)
        {
            // questionList always gets the new question at its end, so the authored order is kept
            // whether or not the list was shuffled.
            this.questionList.Add(q);
            if(!this.isRandomized)
                presentationList.Add(q);
            else
            {
                // In a shuffled order a new question goes just after the current one and becomes
                // current; on an empty list it goes at index 0.
                if (presentationList.Count > 0)
                    this.index++;
                presentationList.Insert(this.index, q);
            }

        }

        /// <summary>
        /// While unshuffled, the same index is used in both lists, which keeps them aligned only as
        /// long as presentationList still matches the authored order.
        /// </summary>
        public void InsertQuestion(int index, Question q)
        {
            this.questionList.Insert(index, q);
            if (!this.isRandomized)
                presentationList.Insert(index, q);
            else
            {
                // The index argument applies only to questionList here; presentationList gets the
                // question after the current slide instead, or at index 0 on an empty list.
                if (presentationList.Count > 0)
                    this.index++;
                presentationList.Insert(this.index, q);
            }
        }

        /// <summary>
        /// Replaces by position in questionList, then finds the old question in presentationList by
        /// QuestionID, so only the first question with that ID is replaced. If none is found,
        /// IndexOf returns -1 and presentationList is left unchanged. index is not moved.
        /// </summary>
        public void SetQuestion(int index, Question q)
        {
            Question oldQuestion = Questions[index];
            this.Questions[index] = q;

            Question pQuestion = GetPresentationListQuestion(oldQuestion.QuestionID);
            int pListIndex = this.PresentationList.IndexOf(pQuestion);
            if (pListIndex != -1)
            {
                this.PresentationList[pListIndex] = q;
            }
        }

        /// <summary>
        /// Swaps each position with a random one anywhere in the list, using a new Random on each
        /// call. The loop is bounded by questionList.Count but indexes presentationList, so the two
        /// must have the same count. index is not reset, so CurrentQuestion becomes whatever now
        /// sits at that position.
        /// </summary>
        public void RandomizeQuestions()
        {
            this.isRandomized = true;
            Random randomNumber = new Random();
            for (int i = 0; i < this.questionList.Count; i++)
            {
                int random = randomNumber.Next(this.questionList.Count);
                Question temp = presentationList[random];
                presentationList[random] = presentationList[i];
                presentationList[i] = temp;
            }
            
        }

        public bool IsRandomized
        {
            get { return isRandomized; }
        }

    }

    /// <summary>
    /// Listed as a known type on PresentationEventArgs so it can travel in the object-typed Value.
    /// </summary>
    [DataContract]
    [KnownType(typeof(bool))]
    public class StopEventArgs
    {
        [DataMember]
        public bool UserInitiated { get; set; }
        [DataMember]
        public bool StopWasCancelled { get; set; }
        [DataMember]
        public Guid ResultsFileID { get; set; }
    }

    [DataContract]
    [KnownType(typeof(bool))]
    public class UploadContentToCourseEventArgs
    {
        [DataMember]
        public Guid ResultsFileID { get; set; }
    }


    /// <summary>
    /// DataContractSerializer only accepts the types listed here in the object-typed Value; any
    /// other runtime type fails to serialize.
    /// </summary>
    [DataContract]
    [KnownType(typeof(string))]
    [KnownType(typeof(int))]
    [KnownType(typeof(bool))]
    [KnownType(typeof(Question))]
    [KnownType(typeof(Lorvator.Remotes.KeyPress))]
    [KnownType(typeof(StopEventArgs))]
    [KnownType(typeof(UploadContentToCourseEventArgs))]
    public class PresentationEventArgs :EventArgs
    {
        [DataMember]
        public PresentationCommand Command { get; set; }
        [DataMember]
        public object Value { get; set; }
    }

    /// <summary>
    /// Public fields with DataMember are serialized directly, and each field's initializer gives
    /// its default.
    /// </summary>
    [DataContract]
    public class AdvancedSettings
    {
        [DataMember]
        public bool AllowPreviousSlide = false;
        [DataMember]
        public bool AllowSkippedQuestions = false;
        [DataMember]
        public bool ConfirmUnknownUserID = false;
        [DataMember]
        public bool AlternateProgress = false;
        [DataMember]
        public bool ForgetUserIDinRoaming = false;
        /// <summary>
        /// XmlIgnore keeps this out of XmlSerializer output, while DataMember still includes it for
        /// DataContractSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [DataMember]
        public bool ResumePreviousSession = false;


        [DataMember]
        public string QVRUserName = null;
        [DataMember]
        public string QVRPassword = null;
        [DataMember]
        public string QVRDistrict = null;

        [DataMember]
        public int OnlineAccountID = 0;
        [DataMember]
        public int CourseID = 0;
        [DataMember]
        public int CourseTreeID = 0;
        [DataMember]
        public int DrawChartAfterQuestion = 0;
    }

    /// <summary>
    /// Serializable game options, with every field defaulting to null or false.
    /// </summary>
    [DataContract]
    public class GameSettings
    {
        [DataMember]
        public string GameTitle = null;
        [DataMember]
        public bool IsQuandaryGameOn = false;
        [DataMember]
        public QuandaryTopicsManager QuandaryTopicsManager = null;
        
    }

    /// <summary>
    /// Serializable chart options; the string fields default to null, the booleans to false and
    /// ScreenLayoutID to 0.
    /// </summary>
    [DataContract]
    public class ChartSettings
    {
        [DataMember]
        public bool ShowAnswers = false;
        [DataMember]
        public bool UseBackground = false;
        [DataMember]
        public string BackgroundFilename = null;
        [DataMember]
        public string HtmlFilename = null;
        [DataMember]
        public int ScreenLayoutID = 0;
        [DataMember]
        public string SmallPicID = null;
        [DataMember]
        public string SmallPicFilename = null;

        [DataMember]
        public bool Synaptiqs_PresentWith = false;
        [DataMember]
        public bool Synaptiqs_PreAssessment = false;
        [DataMember]
        public bool Synaptiqs_PostAssessment = false;
        [DataMember]
        public bool Synaptiqs_Regenerate = false;
        [DataMember]
        public string Synaptiqs_Amount = null;
    }
}
