/*
 * Reads an answer-key XML file rooted at ClassDataSet, rewrites it in memory and writes a
 * differently shaped ClassDataSet file for online use. ConvertXML first collects header values
 * from attributes or fallback child elements, then walks the QuestionList to total the points and
 * normalize answers through MassageAnswer, then annotates and normalizes each Participant's
 * answers, and finally renumbers the question IDs to slide numbers. The order matters: participant
 * answers are matched to template questions by their original IDs, so the template renumbering has
 * to run after the participant pass. The output is built as a string around the modified nodes.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Lorvator.Utility
{
    public class AnswerKeySchema2OnlineSchema
    {
        public AnswerKeySchema2OnlineSchema() { }

        /// <summary>
        /// Converts AnswerKeyXMLFiile into OnlineXMLFile, overwriting the target. Every exception,
        /// from a missing required node to a write failure, goes to
        /// ExceptionHandler.HandleException instead of propagating, so a caller of this void method
        /// sees no failure result.
        /// </summary>
        public static void ConvertXML(string AnswerKeyXMLFiile, string OnlineXMLFile)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the load does not fetch external resources such as DTDs or
                // entities that the input file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(AnswerKeyXMLFiile);

                XPathNavigator nav = xmlDoc.CreateNavigator();

                XPathNodeIterator iter = null;
                string date = null;
                string activityID = null;
                string activityName = null;
                string teacherID = null;
                string classID = null;
                string courseID = null;
                string courseTreeID = null;
                string contentItemID = null;
                // Date, and ActivityName below, are read without a Count check, so the input is
                // expected to carry both attributes.
                iter = nav.Select("/ClassDataSet/@Date");
                iter.MoveNext();
                date = iter.Current.Value;

                iter = nav.Select("/ClassDataSet/QuestionList/@ActivityID");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    activityID = iter.Current.Value;
                    // Braces become spaces that Trim removes, so "{ab-cd}" becomes "ab-cd", the
                    // same brace-less shape as the "D" format used for a generated ID below.
                    activityID = activityID.Replace('{', ' ').Replace('}', ' ').Trim();
                }
                else
                {
                    // With no ActivityID in the input, a new GUID is generated, so converting the
                    // same file twice gives two different activity IDs.
                    Guid guid = Guid.NewGuid();
                    activityID = guid.ToString("D");
                }

                iter = nav.Select("/ClassDataSet/QuestionList/@ActivityName");
                iter.MoveNext();
                activityName = iter.Current.Value;

                // The OnlineClassID attribute takes precedence; otherwise the ClassID child
                // element is used and must exist. TeacherID below follows the same rule.
                iter = nav.Select("/ClassDataSet/@OnlineClassID");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    classID = iter.Current.Value;
                }
                else
                {
                    iter = nav.Select("/ClassDataSet/ClassID");
                    iter.MoveNext();
                    classID = iter.Current.Value;
                }

                iter = nav.Select("/ClassDataSet/@OnlineTeacherID");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    teacherID = iter.Current.Value;
                }
                else
                {
                    iter = nav.Select("/ClassDataSet/TeacherID");
                    iter.MoveNext();
                    teacherID = iter.Current.Value;
                }

                // CourseID, CourseTreeId and ContentItemID are optional and stay null when absent.
                iter = nav.Select("/ClassDataSet/@CourseID");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    courseID = iter.Current.Value;
                }

                iter = nav.Select("/ClassDataSet/@CourseTreeId");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    courseTreeID = iter.Current.Value;
                }

                iter = nav.Select("/ClassDataSet/@ContentItemID");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    contentItemID = iter.Current.Value;
                }

                // Each child of QuestionList is treated as a question and is expected to have
                // Points, Type and ID attributes and an Answer child.
                XmlNode questionListNode = xmlDoc.SelectSingleNode("/ClassDataSet/QuestionList");
                int totalPoints = 0;

                foreach (XmlNode node in questionListNode)
                {
                    int points = 0;
                    // Points that do not parse count as zero, so Points of "2", "x" and "3" give a
                    // total of 5.
                    if (!Int32.TryParse(node.Attributes["Points"].Value, out points))
                        points = 0;
                    totalPoints += points;

                    XmlAttribute typeAttr = node.Attributes["Type"];
                    XmlNode answerNode = node["Answer"];
                    string answer = answerNode.InnerText;
                    string newAnswer = MassageAnswer(typeAttr.Value, answer);
                    if (answer != newAnswer)
                        answerNode.InnerText = newAnswer;
                }

                XmlNodeList participantsIter = xmlDoc.SelectNodes("/ClassDataSet/Participant");
                // Questions with ID '0' are left out of the count that decides completion.
                int numQuestion = questionListNode.SelectNodes("Question[@ID!='0']").Count;
                foreach (XmlNode node in participantsIter)
                {
                    XmlNode questionsNode = node["Questions"];
                    if (questionsNode != null)
                    {
                        // A participant is Completed when it has exactly as many answers as
                        // counted above; with 10 counted questions and 9 answers it gets
                        // Completed="false". ToLower turns the bool into "true" or "false".
                        bool isCompleted = questionsNode.ChildNodes.Count == numQuestion;

                        XmlAttribute finishedAttr = xmlDoc.CreateAttribute("Completed");
                        finishedAttr.Value = isCompleted.ToString().ToLower();
                        questionsNode.Attributes.Append(finishedAttr);

                        XmlAttribute attemptAttr = xmlDoc.CreateAttribute("Attempt");
                        attemptAttr.Value = "0";
                        questionsNode.Attributes.Append(attemptAttr);

                        foreach (XmlNode questionNode in questionsNode)
                        {
                            XmlAttribute idAttr = questionNode.Attributes["ID"];
                            string questionID = idAttr.Value;
                            // The lookup uses the template's original ID, which is why the
                            // template IDs are renumbered only after this loop.
                            XmlNode templateQuestionNode = questionListNode.SelectSingleNode(String.Format("Question[@ID='{0}']", questionID));

                            XmlAttribute slideAttr = templateQuestionNode.Attributes["SlideNumber"];
                            // The participant answer's ID is replaced by the matching question's
                            // slide number.
                            idAttr.Value = slideAttr.Value;
                            attemptAttr = xmlDoc.CreateAttribute("Attempt");
                            attemptAttr.Value = "0";
                            questionNode.Attributes.Append(attemptAttr);

                            // The answer is normalized by the template question's Type, the same
                            // way the key's answers were above.
                            XmlAttribute typeAttr = templateQuestionNode.Attributes["Type"];
                            XmlNode answerNode = questionNode["Answer"];
                            string answer = answerNode.InnerText;
                            string newAnswer = MassageAnswer(typeAttr.Value, answer);
                            if (answer != newAnswer)
                                answerNode.InnerXml = String.Format(@"<![CDATA[{0}]]>", newAnswer);
                        }
                    }
                }

                // Renumbers the template questions to their slide numbers, matching the renumbered
                // participant answers.
                foreach (XmlNode node in questionListNode)
                {
                    node.Attributes["ID"].Value = node.Attributes["SlideNumber"].Value;
                }

                StringBuilder xml = new StringBuilder();
                // Header values are escaped because they go into single-quoted attributes of a
                // hand-built string.
                xml.AppendFormat(@"<ClassDataSet Date='{0}' ActivityID='{1}' ClassID='{2}' TeacherID='{3}' CourseID='{4}' CourseTreeID='{5}' ContentItemID='{6}'>", System.Security.SecurityElement.Escape(date), System.Security.SecurityElement.Escape(activityID), System.Security.SecurityElement.Escape(classID), System.Security.SecurityElement.Escape(teacherID), System.Security.SecurityElement.Escape(courseID), System.Security.SecurityElement.Escape(courseTreeID), System.Security.SecurityElement.Escape(contentItemID));
                xml.Append(@"<ActivityInfo>");
                xml.AppendFormat(@"<Name>{0}</Name>", System.Security.SecurityElement.Escape(activityName));
                // The remaining ActivityInfo fields are fixed values; only Name and TotalPoints
                // come from the input.
                xml.AppendFormat(@"<TestNumber>{0}</TestNumber>", "1");
                xml.AppendFormat(@"<CreationDate>{0}</CreationDate>", "1/1/2006");
                xml.AppendFormat(@"<Description>{0}</Description>", "No Description");
                xml.AppendFormat(@"<ActivityType>{0}</ActivityType>", "Quiz");
                xml.AppendFormat(@"<TotalPoints>{0}</TotalPoints>", totalPoints);
                xml.AppendFormat(@"<GradeLevel>{0}</GradeLevel>", "K");
                xml.AppendFormat(@"<Author>{0}</Author>", "Lorvator");
                // OuterXml here includes the normalized answers and renumbered IDs, and the
                // participant nodes below include the added Completed and Attempt attributes.
                xml.AppendFormat(@"{0}", questionListNode.OuterXml);
                xml.Append(@"</ActivityInfo>");
                xml.Append(@"<Participants>");
                foreach (XmlNode node in participantsIter)
                {
                    xml.AppendFormat(@"{0}", node.OuterXml);
                }
                xml.Append(@"</Participants>");
                xml.Append(@"</ClassDataSet>");

                using (StreamWriter writer = new StreamWriter(OnlineXMLFile))
                {
                    writer.WriteLine(xml.ToString());
                    writer.Close();
                }


            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Normalizes an answer by question type; unknown types and a null type return the answer
        /// unchanged.
        /// </summary>
        private static string MassageAnswer(string type, string answer)
        {
            if (type != null)
            {
                switch (type)
                {
                    case "TrueOrFalse":
                    case "YesNo":
                        // Matching ignores case: "true" becomes "T" and "No" becomes "N", while
                        // any other value is kept as is.
                        switch (answer.ToUpper())
                        {
                            case "YES": answer = "Y"; break;
                            case "NO": answer = "N"; break;
                            case "TRUE": answer = "T"; break;
                            case "FALSE": answer = "F"; break;
                        }
                        break;
                    case "MultipleMark2":
                    case "MultipleMarkCapitalsTwo":
                    case "MultipleMark3":
                    case "MultipleMarkCapitalsThree":
                    case "MultipleMark4":
                    case "MultipleMarkCapitalsFour":
                    case "MultipleMark5":
                    case "MultipleMarkCapitalsFive":
                    case "MultipleMark6":
                    case "MultipleMarkCapitalsSix":
                        // Commas and spaces are stripped, so "A, C" becomes "AC", and an answer
                        // left empty becomes "NONE".
                        answer = answer.Replace(",", "");
                        answer = answer.Replace(" ", "");

                        if (answer == null || answer.Trim().Length == 0)
                            answer = "NONE";
                        break;
                }
            }

            return answer;
        }
    }
}
