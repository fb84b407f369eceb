using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Lorvator.Data
{
    /// <summary>
    /// Represent a Quandary Topic
    /// </summary>
    public class QuandaryTopics
    {
        /// <summary>
        /// The number of this topi
        /// </summary>
        private int mNumber;
        /// <summary>
        /// The description
        /// </summary>
        private string mDescription;
        /// <summary>
        /// The question
        /// </summary>
        private string mQuestion;

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        /// <summary>
        /// Gets or sets the question list string.
        /// </summary>
        /// <value>The question.</value>
        public string Question
        {
            get { return mQuestion; }
            set { mQuestion = value; }
        }
    }
    /// <summary>
    /// Represents the quandary topics list. this if for the whole game.
    /// </summary>
    public class QuandaryTopicsStore
    {
        /// <summary>
        /// The quandary topics of the game
        /// </summary>
        public List<QuandaryTopics> quandaryTopicsList;

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(XmlWriter writer)
        {
            // A null or empty list writes nothing, not even the "quandary" element. ReadXml then
            // leaves the topics store null.
            if (quandaryTopicsList != null)
            {
                if (quandaryTopicsList.Count > 0)
                {

                    writer.WriteStartElement("quandary");
                    writer.WriteStartElement("topics");

                    for (int iGroup = 0; iGroup < quandaryTopicsList.Count; iGroup++)
                    {
                        writer.WriteStartElement("topic");
                        writer.WriteAttributeString("number", quandaryTopicsList[iGroup].Number.ToString());
                        writer.WriteAttributeString("description", quandaryTopicsList[iGroup].Description);

                        // Spaces are stripped and stored back on the topic, so writing changes the
                        // object. Question must not be null here.
                        quandaryTopicsList[iGroup].Question = quandaryTopicsList[iGroup].Question.Replace(" ", "");

                        writer.WriteAttributeString("question", quandaryTopicsList[iGroup].Question);
                        writer.WriteEndElement();
                    }

                        writer.WriteEndElement(); //QuandaryTopics
                        writer.WriteEndElement(); //quandary
                }
            }
        }

        /// <summary>
        /// Remove Non-existing questions from the topics.
        /// </summary>
        /// <param name="questions">The question list.</param>
        public void RemoveNonExistingQuestions(List<int> questions)
        {
            // The caller's list is sorted in place because the BinarySearch below needs ascending
            // order. The caller sees the new order.
            questions.Sort();
            foreach (QuandaryTopics topic in quandaryTopicsList)
            {
                // Empty question strings are left unchanged. The list and every Question must be
                // non-null.
                if (topic.Question.Length == 0)
                {
                    continue;
                }

                // The list keeps the string's entry order, so "5,3" stays "5,3" after removal. It
                // is not re-sorted.
                List<int> topicQuestions = CreateSortedQuestions(topic.Question);
                RemoveNonExistentQuestionsFromTopicQuestions(topicQuestions, questions);
                topic.Question = CreateQuestionsStringFromQuestionList(topicQuestions);
            }
        }

        /// <summary>
        /// Gets the number of questions.
        /// </summary>
        public int GetNumberOfQuestions()
        {
            int numberOfQuestions = 0;
            foreach (QuandaryTopics topic in quandaryTopicsList)
            {
                if (topic.Question.Length == 0)
                {
                    continue;
                }

                // Each "a-b" entry counts b - a + 1 questions, so "3-7" counts 5. Any other entry
                // counts 1, whether or not it parses.
                string[] split = topic.Question.Split(',');
                foreach (string eachString in split)
                {
                    if (eachString.Contains("-"))
                    {
                        string[] temp = eachString.Split('-');
                        int first = 0;
                        int last = 0;
                        if (Int32.TryParse(temp[0], out first))
                        {
                            last = first;
                            if (temp.Length > 1)
                                Int32.TryParse(temp[1], out last);
                        }
                        numberOfQuestions += last - first + 1;
                    }
                    else
                        numberOfQuestions++;
                }

            }
            return numberOfQuestions;
        }
    
        /// <summary>
        /// Cleans up a question list string: sorts the list, removes dup etc.
        /// </summary>
        /// <param name="questionList">The question list.</param>
        public static string CleanQuestionListString(string questionList)
        {
            // For example, "5,3,5,0" becomes "5,3" because duplicates and 0 are dropped and order
            // is kept. "3,4,5" becomes "3-5".
            List<int> topicQuestions = CreateSortedQuestions(questionList);
            return CreateQuestionsStringFromQuestionList(topicQuestions);
        }

        /// <summary>
        /// Creates the sorted questions.
        /// </summary>
        /// <param name="questions">The questions.</param>
        private static List<int> CreateSortedQuestions(string questions)
        {
            List<int> topicQuestions = new List<int>();

            //Sorting from comma delimited string
            if (questions.Contains(","))
            {
                // A comma anywhere selects this form. An entry that fails to parse, such as "1-3"
                // inside "1-3,5", is dropped, as are 0 and duplicates. Entry order is kept.
                string[] split = questions.Split(',');
                foreach (string str in split)
                {
                    int num = 0;
                    if (Int32.TryParse(str, out num))
                        if (!topicQuestions.Contains(num) && num != 0)
                            topicQuestions.Add(num);
                }
            }
            // Sorting from dash delimited string
            else if (questions.Contains("-"))
            {
                // Only the first two parts are used. "5-" gives an empty list because the empty
                // part fails to parse.
                string[] split = questions.Split('-');
                if (split.Length > 1)
                {
                    int startQuestionNum = 0;
                    int endQuestionNum = 0;

                    if (Int32.TryParse(split[0], out startQuestionNum) && Int32.TryParse(split[1], out endQuestionNum))
                    {
                        // Values below 1 are raised to 1, so "0-3" reads as 1 to 3.
                        if (startQuestionNum <= 0) startQuestionNum = 1;
                        if (endQuestionNum <= 0) endQuestionNum = 1;

                        // A range is produced only when end is above start. "4-4" and "7-3" give
                        // an empty list.
                        if (endQuestionNum > startQuestionNum)
                        {
                            //make sure the range is only 24 apart.
                            if (endQuestionNum-startQuestionNum > 24) endQuestionNum = startQuestionNum + 24;

                            for (int iStart = startQuestionNum; iStart <= endQuestionNum; iStart++)
                                topicQuestions.Add(iStart);
                        }
                    }
                }
            }
            else
            {
                // A single number. 0 or an unparseable value gives an empty list.
                int num = 0;
                if (Int32.TryParse(questions, out num))
                    if (!topicQuestions.Contains(num) && num != 0)
                        topicQuestions.Add(num);
            }
            return topicQuestions;
        }

        /// <summary>
        /// Removes the non existent questions from topic questions.
        /// </summary>
        /// <param name="topicQuestions">The topic questions.</param>
        /// <param name="questions">The questions.</param>
        private void RemoveNonExistentQuestionsFromTopicQuestions(List<int> topicQuestions, List<int> questions)
        {
            // Walking backwards keeps RemoveAt from shifting entries that have not been checked
            // yet.
            for (int i = topicQuestions.Count - 1; i >= 0; i--)
            {
                if (questions.BinarySearch(topicQuestions[i]) < 0)
                {
                    topicQuestions.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Creates the questions string from question list.
        /// </summary>
        /// <param name="questionList">The question list.</param>
        private static string CreateQuestionsStringFromQuestionList(List<int> questionList)
        {
            // This becomes true as soon as any entry is not exactly one above the one before it.
            bool isNotContinues = false;
            for (int i = 1; i <questionList.Count; i++)
            {
                if (questionList[i] != questionList[i - 1] + 1)
                {
                    isNotContinues = true;
                    break;
                }
            }

            StringBuilder temp = new StringBuilder();
            // Smartly join into a continuous string if possible
            if (!isNotContinues && questionList.Count > 1)
            {
                // [4,5,6] becomes "4-6". A single entry never uses the dash form, and an empty
                // list gives "".
                temp.AppendFormat("{0}-{1}", questionList[0], questionList[questionList.Count - 1]);
            }
            // Otherwise join into comma delimited string
            else
            {          
                for (int i = 0; i < questionList.Count; i++)
                {
                    temp.AppendFormat("{0}", questionList[i]);
                    if (i < questionList.Count - 1)
                        temp.Append(",");
                }
            }

            return temp.ToString();
        }
   
    }
}
