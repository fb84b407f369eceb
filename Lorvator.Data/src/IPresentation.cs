using System;
using System.Collections;
using System.Collections.Generic;
using Lorvator.Shared;

namespace Lorvator.Data
{
    /// <summary>
    /// Navigation and lookup contract that a loaded presentation exposes.
    /// </summary>
    public interface IPresentation
    {
        void Next();
        bool NextItem();
        void Previous();
        void JumpTo(int QuestionNumber);
        void First();
        void Last();
        void Close();
        void Exit();

        Question CurrentQuestion { get; }
        /// <summary>
        /// Index-based access to the questions.
        /// </summary>
        Question this[int index] { get; }

        /// <summary>
        /// This needs to return all the questions in a presentation
        /// </summary>
        List<Question> Questions { get; }
        QuandaryTopicsManager GameTopics { get; }

        int TestNumber { get; }

        /// <summary>
        /// A GUID that identifies a unique activity (test)
        /// </summary>
        Guid ActivityID { get; }

        /// <summary>
        /// The name of the activity (test)
        /// </summary>
        string ActivityName { get; }

        /// <summary>
        /// Total Possible Points for the activity (test) - Not Question Points
        /// </summary>
        int TotalPoints { get; }

        /// <summary>
        /// Boolean value that returns if the Aggregated results should autoupload to FormativeAssess (return false for remote learning clients)
        /// </summary>
        bool AutoUpload { get; }
        bool HasVisualQuestions { get; }

        /// <summary>
        /// Runs each plugins GetQuestionTypes method on all the loaded plugins.
        /// </summary>
        ArrayList GetQuestionTypes(int start, int amount);

        /// <summary>
        /// Gets a question from a presentation.
        /// </summary>
        Question GetQuestion(int ID);

        /// <summary>
        /// Looks up a question by the slide it is on, rather than by its ID.
        /// </summary>
        Question GetQuestionWithSlideNumber(int slideNumber);
        Question GetQuestion(int questionID, int slideNumber);
        int GetTotalQuestions();
    }
}
