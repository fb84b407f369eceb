/*
 * Builds and edits one results XML document per question, then turns it into a JSON string for a
 * bar chart. The document has a lorvator root holding one flashchart element of chart settings,
 * and under it Question, Demographics and Remotes children. CreateXml must run first, because the
 * Update, Append, Get and Reset methods find those elements by descendant search and expect the
 * attributes it writes. Those methods change the XmlDocument they are given and return that same
 * instance, so calls can be chained. AppendXml_Remotes rebuilds the remote list from TotalPoints
 * objects, the demographic methods file remotes into numbered groups, and
 * GetchartDataJSONStringFromChartXML counts each remote's Selected answer into bars, while the
 * file readers load a saved document on their own.
 */
using Lorvator.Languages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Text;
using System.Drawing;

using System.Windows.Forms;
using System.Xml;

using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash.Graph.Html
{
    /// <summary>
    /// Keeps no document as state: each method works on the XmlDocument passed to it or loads one
    /// from a file, so one instance can serve many question documents.
    /// </summary>
    public class GraphXml
    {
        public string LanguageXmlFile
        {
            get { return mLanguageXmlFile; }
            set { mLanguageXmlFile = value; }
        }

        public string ResultFilenameWithoutExt
        {
            get { return mResultFilenameWithoutExt; }
            set { mResultFilenameWithoutExt = value; }
        }

        public string FilenameNoExt
        {
            get { return mFilenameNoExt; }
            set { mFilenameNoExt = value; }
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public int RememberQuestionNumber
        {
            get { return mRememberQuestionNumber; }
            set { mRememberQuestionNumber = value; }
        }

        private string mFilenameNoExt = "";
        private string mPath = "";
        private int mRememberQuestionNumber = -1;
        private string mResultFilenameWithoutExt = "";
        private string mLanguageXmlFile = "";

		/// <summary>
		/// Bar colors used when the correct answer is not highlighted; DatasetItemJSONFromChartSet
		/// takes the entry at index modulo the array length, so with ten entries the eleventh bar
		/// (index 10) gets the first color again.
		/// </summary>
		readonly Color[] chartSetColors = new []
		{
			Color.FromArgb(255, 177, 215, 243), // Blue
			Color.FromArgb(255, 240, 191, 34),  // Orange
			Color.FromArgb(255, 145, 188, 22),  // Green
			Color.FromArgb(255, 248, 147, 82),  // R/A Orange
			Color.FromArgb(255, 20, 147, 147),  // Teal
			Color.FromArgb(255, 212, 83, 83),   // R/A Red
			Color.FromArgb(255, 148, 83, 149),  // R/A Purple
			Color.FromArgb(255, 100, 140, 57),  // R/A Green
			Color.FromArgb(255, 180, 172, 20),  // R/A Yellow
			Color.FromArgb(255, 21, 148, 213),  // R/A Blue

		};

		public GraphXml()
        {
        }

        /// <summary>
        /// Starts a new question document from pQuestion and returns it; it is the only method here
        /// that creates the flashchart, Question, Demographics and Remotes elements the other
        /// methods later look up.
        /// </summary>
        public XmlDocument CreateXml(FlashQuestion pQuestion)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
            xmldecl.Encoding = "UTF-8";
            xmldecl.Standalone = "yes";

            // On a new document DocumentElement is null, and InsertBefore with a null reference
            // node appends, so the declaration becomes the first node, ahead of the root added
            // next.
            XmlElement root = xmlDoc.DocumentElement;
            xmlDoc.InsertBefore(xmldecl, root);

            XmlElement lorvator = xmlDoc.CreateElement("lorvator");
            xmlDoc.AppendChild(lorvator);

            XmlElement flashchart = xmlDoc.CreateElement("flashchart");
            flashchart.SetAttribute("version", "2.8");
            // flashchart has no siblings yet, so prepending makes it the first child of lorvator.
            xmlDoc.DocumentElement.PrependChild(flashchart);
			// The three captions are stored here once; ChartTranslationsJSONFromChartXML later
			// copies these same attributes into the chart JSON.
			if(ReadCsv.IsEnglish) {
				flashchart.SetAttribute("caption", "Answer Summary");
				flashchart.SetAttribute("xAxisName", "Responses");
				flashchart.SetAttribute("yAxisName", "Total Respondents");
			}
			else {
				flashchart.SetAttribute("caption", ReadCsv.SharedLocalizer.GetStringID(464)); //"Answer Summary"
				flashchart.SetAttribute("xAxisName", ReadCsv.SharedLocalizer.GetStringID(517)); //"ETSearch_Responses"
				flashchart.SetAttribute("yAxisName", ReadCsv.SharedLocalizer.GetStringID(379)); //"ETSearch_TotalRespondents"
			}
            flashchart.SetAttribute("yAxisMinValue", "0");
            // The y-axis top starts at the number of remotes, so a bar reaches full height only
            // when every remote chose it; UpdateXml_TotalRemotes keeps this value in step with the
            // Question and Remotes copies.
            flashchart.SetAttribute("yAxisMaxValue", pQuestion.TotalRemotes.ToString());
            flashchart.SetAttribute("yAxisStepSize", "1");
            flashchart.SetAttribute("showDivLineValues", "0");
			// FontSizeJSONFromChartXML reads this back and emits it as defaultFontSize, so the
			// JSON carries 24 unless the attribute is changed.
			flashchart.SetAttribute("baseFontSize", "24");

			// Newlines and tabs are built in so the comment lines up with the indented elements
			// when the document is written out; nothing in this class reads it back.
			string comment = "";
            comment += Environment.NewLine;
            comment += "\t\t QuestionType: None or Blank, MultipleChoice, YesNo, TrueFalse, Numeric, Sequence, MultipleMark, RatingScale, TextInput, VoteMultipleMark" + Environment.NewLine;
            comment += "\t\t RatingScale:" + Environment.NewLine;
            comment += "\t\t\t QuestionTypeMode: -5+5, -3+3, 1-3, 1-5, 1-7, 1-10" + Environment.NewLine;
            comment += "\t";
            XmlComment xComment = xmlDoc.CreateComment(comment);
            flashchart.AppendChild(xComment);

            XmlElement question = xmlDoc.CreateElement("Question");
            question.SetAttribute("ID", pQuestion.QuestionNumber.ToString());
            question.SetAttribute("SlideNumber", pQuestion.SlideNumber.ToString());
            question.SetAttribute("InputNumber", pQuestion.InputNumber.ToString());
            question.SetAttribute("IsSpontaneous", pQuestion.IsSpontaneousQuestion.ToString());
            question.SetAttribute("SpontaneousQuestionNo", pQuestion.SpontaneousQuestionNumber.ToString());
            question.SetAttribute("Name", pQuestion.Name);
            question.SetAttribute("QuestionType", pQuestion.QuestionType);
            question.SetAttribute("QuestionTypeMode", pQuestion.QuestionTypeMode);
            question.SetAttribute("AnswerType", pQuestion.AnswerType);
            question.SetAttribute("CorrectAnswer", pQuestion.CorrectAnswer);
            question.SetAttribute("Points", pQuestion.Points.ToString());
            question.SetAttribute("TotalPoints", pQuestion.TotalPoints.ToString());
            question.SetAttribute("ToggleAnswer", pQuestion.ToggleAnswer);
            question.SetAttribute("TotalRemotes", pQuestion.TotalRemotes.ToString());
            // Both helpers return neutral values for a null demographic node, an empty description
            // and a count of 0, so a question without a demographic still gets both attributes.
            question.SetAttribute("Demographic", this.getDemographicDescription(pQuestion.Demographic));
            // AppendXml_Remotes reads this count later to decide whether a remote's Selected
            // answer must fall within 1 to Count.
            question.SetAttribute("DemographicCount", Convert.ToString(this.getDemographicCount(pQuestion.Demographic)));
            // Always starts as False; only UpdateXml_Reposed changes it, to True.
            question.SetAttribute("Reposed", "False");
            flashchart.AppendChild(question);

            // Empty placeholder; the AppendXml_Demographic overloads either fill it or swap it for
            // an imported copy.
            XmlElement demographics = xmlDoc.CreateElement("Demographics");
            flashchart.AppendChild(demographics);

            // The TotalRemotes attribute exists only on this first Remotes element, because
            // AppendXml_Remotes replaces the whole element with one that lacks it.
            XmlElement remotes = xmlDoc.CreateElement("Remotes");
            remotes.SetAttribute("TotalRemotes", pQuestion.TotalRemotes.ToString());
            flashchart.AppendChild(remotes);

            return xmlDoc;
        }
        /// <summary>
        /// Rewrites the Question attributes from pQuestion in place. Name, IsSpontaneous,
        /// SpontaneousQuestionNo, Points, TotalPoints, DemographicCount and Reposed keep the values
        /// they already had. Each attribute it writes must already exist, as CreateXml makes them;
        /// a missing one makes the indexer return null and the assignment throw, and nothing here
        /// catches it.
        /// </summary>
        public XmlDocument UpdateXml_Question(XmlDocument pXmlDoc, FlashQuestion pQuestion )
        {
            XmlDocument xmlDoc = pXmlDoc;

            // A descendant search from the document node finds the first flashchart anywhere, so
            // the method still works if the root element changes.
            XmlNode xFlashchart = xmlDoc.SelectSingleNode("descendant::flashchart");
            if (xFlashchart != null)
            {
                XmlNode xQuestion = xFlashchart.SelectSingleNode("descendant::Question");
                if (xQuestion != null)
                {
                    XmlAttribute xId = xQuestion.Attributes["ID"];
                    xId.Value = pQuestion.QuestionNumber.ToString();

                    XmlAttribute xSlideNumber = xQuestion.Attributes["SlideNumber"];
                    xSlideNumber.Value = pQuestion.SlideNumber.ToString();

                    XmlAttribute xInputNumber = xQuestion.Attributes["InputNumber"];
                    xInputNumber.Value = pQuestion.InputNumber.ToString();

                    XmlAttribute xQuestionType = xQuestion.Attributes["QuestionType"];
                    xQuestionType.Value = pQuestion.QuestionType;

                    XmlAttribute xQuestionTypeMode = xQuestion.Attributes["QuestionTypeMode"];
                    xQuestionTypeMode.Value = pQuestion.QuestionTypeMode;

                    XmlAttribute xAnswerType = xQuestion.Attributes["AnswerType"];
                    xAnswerType.Value = pQuestion.AnswerType;

                    XmlAttribute xCorrectAnswer = xQuestion.Attributes["CorrectAnswer"];
                    xCorrectAnswer.Value = pQuestion.CorrectAnswer;

                    XmlAttribute xToggleAnswer = xQuestion.Attributes["ToggleAnswer"];
                    // A question with a demographic always gets ToggleAnswer False, so the chart
                    // does not color bars by correctness; SetShowCorrectAnswer can still set it
                    // again later.
                    if (pQuestion.Demographic != null)
                    {
                        xToggleAnswer.Value = "False";
                    }
                    else
                    {
                        xToggleAnswer.Value = pQuestion.ToggleAnswer;
                    }

                    XmlAttribute xTotalRemotes = xQuestion.Attributes["TotalRemotes"];
                    xTotalRemotes.Value = pQuestion.TotalRemotes.ToString();

                    XmlAttribute xDemographic = xQuestion.Attributes["Demographic"];
                    if (pQuestion.Demographic != null)
                    {
                        // Writes the Description attribute through getDemographicDescription,
                        // as CreateXml does.
                        xDemographic.Value = this.getDemographicDescription(pQuestion.Demographic);
                    }
                    else
                    {
                        // With no demographic the description is cleared to an empty string, so an
                        // earlier description does not stay behind.
                        xDemographic.Value = "";
                    }
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Writes pTotal into all three copies of the remote total: flashchart yAxisMaxValue,
        /// Question TotalRemotes and Remotes TotalRemotes. The JSON y-axis maximum is read from the
        /// Question copy.
        /// </summary>
        public XmlDocument UpdateXml_TotalRemotes(XmlDocument pXmlDoc, int pTotal) 
        {
            XmlDocument retDoc = pXmlDoc;

            XmlNode xFlashchart = retDoc.SelectSingleNode("descendant::flashchart");
            if (xFlashchart != null)
            {
                // Throws if yAxisMaxValue is missing; CreateXml always writes it, and there is no
                // catch at this level.
                XmlAttribute flashchartAttr = xFlashchart.Attributes["yAxisMaxValue"];
                flashchartAttr.Value = pTotal.ToString();

                XmlNode xQuestion = xFlashchart.SelectSingleNode("descendant::Question");
                if (xQuestion != null)
                {
                    XmlAttribute xTotalRemotes = xQuestion.Attributes["TotalRemotes"];
                    xTotalRemotes.Value = pTotal.ToString();
                }

                XmlNode xRemotes = xFlashchart.SelectSingleNode("descendant::Remotes");
                if (xRemotes != null)
                {
                    // After AppendXml_Remotes has rebuilt Remotes, the element has no TotalRemotes
                    // attribute, so the indexer returns null and the assignment throws; the empty
                    // catch lets the method return with the other two copies already updated.
                    try
                    {
                        XmlAttribute xTotalRemotes = xRemotes.Attributes["TotalRemotes"];
                        xTotalRemotes.Value = pTotal.ToString();
                    }
                    catch { }
                }
            }
            return retDoc;
        }

        /// <summary>
        /// Marks the question as asked again by setting Reposed to True; no method here sets it
        /// back to False.
        /// </summary>
        public XmlDocument UpdateXml_Reposed(XmlDocument pXmlDoc)
        {
            XmlDocument xmlDoc = pXmlDoc;

            XmlNode xFlashchart = xmlDoc.SelectSingleNode("descendant::flashchart");
            if (xFlashchart != null)
            {
                XmlNode xQuestion = xFlashchart.SelectSingleNode("descendant::Question");
                if (xQuestion != null)
                {
                    XmlAttribute xReposed = xQuestion.Attributes["Reposed"];
                    xReposed.Value = "True";
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Replaces the document's Demographics with one taken from a wrapper document shaped like
        /// the output of getDemographicNode, a root element whose first child is the Demographics
        /// element. Nothing is added when the target has no flashchart or no Demographics.
        /// </summary>
        public XmlDocument AppendXml_Demographic(XmlDocument pXmlDoc, XmlDocument pDemographicsNode)
        {
           XmlDocument xmlDoc = pXmlDoc;
           // The import runs before the try, so a failure here, such as an empty source document,
           // goes to the caller rather than to the message box.
           XmlNode node = xmlDoc.ImportNode( pDemographicsNode.FirstChild, true );

           try
           {
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xDemographics = xFlashcharts.SelectSingleNode("descendant::Demographics");
                    if (xDemographics != null)
                    {
                        // Removing and then appending puts the new Demographics last under
                        // flashchart, after Remotes; descendant searches don't depend on child
                        // order, so lookups still find it.
                        xFlashcharts.RemoveChild(xDemographics);
                        // node is the imported wrapper, so node.FirstChild is the Demographics
                        // element, which is moved out of the wrapper into flashchart.
                        xFlashcharts.AppendChild(node.FirstChild);
                    }
                }
           }
           catch (Exception ex)
           {
               Trace.WriteLine(ex.ToString());
               System.Windows.Forms.MessageBox.Show("error 111: " + ex.ToString());
           }

           return xmlDoc;
        }

        /// <summary>
        /// Adds a Demographic entry for pQuestionNumber with one Group per item in arGroup. If an
        /// entry with that ID already exists, nothing is changed, including its description and
        /// groups. For example, arGroup of "Male" and "Female" gives Count 2 and Groups with ID 1
        /// Male and ID 2 Female. A missing Demographics element makes the next lookup throw, which
        /// is reported through the trace and the message box.
        /// </summary>
        public XmlDocument AppendXml_Demographic(XmlDocument pXmlDoc, int pQuestionNumber, string pDescription, ArrayList arGroup)
        {
            XmlDocument xmlDoc = pXmlDoc;
            
            try
            {             
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xDemographics = xFlashcharts.SelectSingleNode("descendant::Demographics");
                    // The ID is an int, so placing it inside the quoted XPath literal needs no
                    // escaping.
                    string xPathDemogrphic = "descendant::Demographic[@ID='" + pQuestionNumber.ToString() + "']";
                    XmlNode xDemographic = xDemographics.SelectSingleNode(xPathDemogrphic);
                    if (xDemographic == null)
                    {
                        XmlElement xDemo = pXmlDoc.CreateElement("Demographic");
                        xDemo.SetAttribute("ID", pQuestionNumber.ToString());
                        xDemo.SetAttribute("Description", pDescription);
                        xDemo.SetAttribute("Count", arGroup.Count.ToString());
                        xDemographics.AppendChild(xDemo);

                        // Groups is the first and only child of the new Demographic;
                        // AppendXml_DemographicGroupRemotes relies on FirstChild being this
                        // element when it adds the n/a group.
                        XmlElement xGroups = xmlDoc.CreateElement("Groups");
                        xDemo.AppendChild(xGroups);

                        for (int i = 0; i < arGroup.Count; i++)
                        {
                            XmlElement xGroup = pXmlDoc.CreateElement("Group");
                            // Group IDs start at 1, so a remote answering "1" lands in the first
                            // group, arGroup[0].
                            int olu = i + 1; xGroup.SetAttribute("ID", olu.ToString());
                            xGroup.SetAttribute("Name", arGroup[i].ToString());
                            xGroups.AppendChild(xGroup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                System.Windows.Forms.MessageBox.Show("error 333: " + ex.ToString());                
            }

            return xmlDoc;
        }

        /// <summary>
        /// Files one remote under the Group its Selected answer names, inside the Demographic whose
        /// ID equals the question number. It checks the answer against the Count attribute, removes
        /// any earlier entry for the same remote so a changed answer moves it, then appends the
        /// remote to the matching Group or to a new n/a group with ID 99. There is no try around
        /// the lookups, so a missing Demographics element throws to the caller.
        /// </summary>
        public XmlDocument AppendXml_DemographicGroupRemotes(XmlDocument pXmlDoc, TotalPoints pCurrentUser)
        {
            XmlDocument xmlDoc = pXmlDoc;

            XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
            if (xFlashcharts != null)
            {
                XmlNode xDemographics = xFlashcharts.SelectSingleNode("descendant::Demographics");
                string xPathDemogrphic = "descendant::Demographic[@ID='" + pCurrentUser.QuestionNumber.ToString() + "']";
                XmlNode xDemographic = xDemographics.SelectSingleNode(xPathDemogrphic);
                if (xDemographic == null)
                {
                    System.Diagnostics.Trace.WriteLine("Not found Demographic ID# " + pCurrentUser.QuestionNumber.ToString() +
                        " (Question number:" + pCurrentUser.QuestionNumber.ToString() + ")");
                }
                else
                {
#region VALIDATE_SELECTED
                    // A missing or unparseable Count leaves 0, which turns off the range check
                    // below and uses the raw answer as the group ID.
                    int numOfGroups = 0;
                    try
                    {
                        XmlAttribute xAttrCount = xDemographic.Attributes["Count"];
                        numOfGroups = Convert.ToInt32(xAttrCount.Value.ToString());
                    }
                    catch { }
                    
                    string validSelected = pCurrentUser.Selected;

                    // For example, with Count 3: Selected "2" stays "2"; "5" becomes "99"; "abc"
                    // fails to parse, keeps 99, which is above 3, and so also becomes "99".
                    if (numOfGroups > 0)
                    {
                        int selectedIndex = 99; //Demo "n/a"
                        try
                        {
                            selectedIndex = Convert.ToInt32(pCurrentUser.Selected);
                        }
                        catch { }

                        if (selectedIndex > numOfGroups)
                        {
                            validSelected = "99"; //Demo "n/a"
                        }
                        else
                        {
                            //valid GROUP by Answer XXX
                        }
                    }


#endregion VALIDATE_SELECTED

                    // The descendant search looks through every Group of this Demographic, so a
                    // hit means this remote was already filed under some group for this question.
                    string xPathRemote = "descendant::Remote[@ID='" + pCurrentUser.RemoteID.ToString() + "']";
                    XmlNode xRemote = xDemographic.SelectSingleNode(xPathRemote);
                    if (xRemote != null)
                    {
                        System.Diagnostics.Trace.WriteLine("  Found duplicate Remote ID#" + pCurrentUser.RemoteID.ToString() +
                            " xRemoteID.OuterXml:" + xRemote.OuterXml +
                            " - Removed!");
                        try
                        {
                            // Checks Groups 1 to numOfGroups, then on the extra pass checks Group
                            // 99. With Count 3 it looks at IDs 1, 2, 3 and then 99, and stops
                            // after the first removal.
                            for (int jjLOOP = 1; jjLOOP <= numOfGroups + 1; jjLOOP++)
                            {
                                int index = jjLOOP;
                                if (jjLOOP > numOfGroups) index = 99;

                                string xPath0 = "descendant::Group[@ID='" + index.ToString() + "']";
                                XmlNode xGroupR = xDemographic.SelectSingleNode(xPath0);
                                if (xGroupR != null)
                                {
                                    string xPath0r = "descendant::Remote[@ID='" + pCurrentUser.RemoteID.ToString() + "']";
                                    XmlNode xRemote0r = xGroupR.SelectSingleNode(xPath0r);
                                    if (xRemote0r != null)
                                    {
                                        xGroupR.RemoveChild(xRemote0r);
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure during removal is only traced, and the remote is still
                            // added below, so one remote could then appear twice.
                            string s = "ERROR 1191: AppendXml_DemographicGroupRemotes: " + ex.ToString();
                            System.Diagnostics.Trace.WriteLine(s);
                        }
                    }

                    // validSelected is either a checked index, "99", or the raw answer when Count
                    // is 0 or missing.
                    string xPath = "descendant::Group[@ID='" + validSelected + "']";
                    XmlNode xGroup = xDemographic.SelectSingleNode(xPath);
                    if (xGroup != null)
                    {
                        XmlElement xRemoteNew = pXmlDoc.CreateElement("Remote");
                        xRemoteNew.SetAttribute("ID", pCurrentUser.RemoteID.ToString());
                        xGroup.AppendChild(xRemoteNew);
                    }
                    else
                    {
                        // Reached when no Group carries the selected ID, for example the first
                        // out-of-range answer before any Group 99 exists. Later remotes with "99"
                        // then find that group at the lookup above.
                        System.Diagnostics.Trace.WriteLine("  Not found Group ID# " + validSelected + " -> Added!");

                        XmlNode xGroups = xmlDoc.CreateElement("Groups");

                        // Depends on the Demographic's first child being its Groups element, as
                        // the AppendXml_Demographic overload that builds groups creates it.
                        xGroups = xDemographic.FirstChild;

                        XmlElement xGgroup = pXmlDoc.CreateElement("Group");
                        xGgroup.SetAttribute("ID", "99");
                        xGgroup.SetAttribute("Name", "n/a");
                        xGroups.AppendChild(xGgroup);

                        XmlElement xRemoteNew = pXmlDoc.CreateElement("Remote");
                        xRemoteNew.SetAttribute("ID", pCurrentUser.RemoteID.ToString());
                        xGgroup.AppendChild(xRemoteNew);
                    }
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Returns the Description attribute of a Demographic node. A null node gives an empty
        /// string; a node without the attribute throws inside the try, which is traced, and also
        /// gives an empty string.
        /// </summary>
        public string getDemographicDescription(XmlNode pXmlNode)
        {
            string rtn = "";

            try
            {
                if (pXmlNode != null)
                {
                    XmlAttribute xDescription = pXmlNode.Attributes["Description"];
                    rtn = xDescription.Value;
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5388: getDemographicDescription: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return rtn;
        }
        /// <summary>
        /// Returns the Count attribute as an int. A null node, a missing attribute or a non-numeric
        /// value all end as 0, the last two after a traced exception.
        /// </summary>
        public int getDemographicCount(XmlNode pXmlNode)
        {
            int rtn = 0;

            try
            {
                if (pXmlNode != null)
                {
                    XmlAttribute xCount = pXmlNode.Attributes["Count"];
                    rtn = Convert.ToInt32(xCount.Value);
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5389: getDemographicCount: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return rtn;
        }

        /// <summary>
        /// Returns a new document whose root DemographicsX holds a deep copy of the Demographics
        /// element, the shape AppendXml_Demographic(XmlDocument, XmlDocument) takes back. When no
        /// Demographics is found, ImportNode rejects the null node before anything is appended, so
        /// the catch returns an empty document.
        /// </summary>
        public XmlDocument getDemographicNode(XmlDocument pXmlDoc)
        {
            XmlDocument xmlDoc = pXmlDoc;

            XmlDocument rtnDoc = new XmlDocument();
            try
            {
                XmlNode xDemographics = null;

                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    xDemographics = xFlashcharts.SelectSingleNode("descendant::Demographics");
                }

                XmlElement xNewDemograph = rtnDoc.CreateElement("DemographicsX");
                XmlNode node = rtnDoc.ImportNode(xDemographics, true);

                rtnDoc.AppendChild(xNewDemograph);
                xNewDemograph.AppendChild(node);
            }
            catch (Exception ex)
            {
                string s = "ERROR 5359: getDemographicNode: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return rtnDoc;
        }

        /// <summary>
        /// Like getDemographicNode but for Remotes under a RemotesX root. Here a missing Remotes is
        /// checked first, so the result is an empty document without an exception.
        /// </summary>
        public XmlDocument getRemoteNode(XmlDocument pXmlDoc)
        {
            XmlDocument xmlDoc = pXmlDoc;

            XmlDocument rtnDoc = new XmlDocument();
            try
            {
                XmlNode xRemotes = null;

                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                }

                XmlElement xNewRemote = rtnDoc.CreateElement("RemotesX");
                if (xRemotes != null)
                {
                    XmlNode node = rtnDoc.ImportNode(xRemotes, true);
                    rtnDoc.AppendChild(xNewRemote);
                    xNewRemote.AppendChild(node);
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5358: getRemoteNode: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return rtnDoc;
        }

        /// <summary>
        /// Counts all child nodes of Remotes, which after AppendXml_Remotes are only Remote
        /// elements; a document fresh from CreateXml gives 0, as does one without flashchart or
        /// Remotes.
        /// </summary>
        public int getRemoteNodeCount(XmlDocument pXmlDoc)
        {
            XmlDocument xmlDoc = pXmlDoc;
            int result = 0;
            try
            {
                XmlNode xRemotes = null;

                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                }
                
                if (xRemotes != null)
                {
                    result = xRemotes.ChildNodes.Count;
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5157: getRemoteNodeCount: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return result;
        }

        /// <summary>
        /// Copies the three points attributes of one remote as strings into a new
        /// FlashGraphsPoints. An unknown remote leaves the object as constructed. A missing Remotes
        /// element throws and the catch returns that same default object. If one attribute is
        /// missing, the fields assigned before it stay set and the later ones do not.
        /// </summary>
        public FlashGraphsPoints GetUserPoints(XmlDocument pXmlDoc, int pRemoteID)
        {
            FlashGraphsPoints fPoints = new FlashGraphsPoints();

            XmlDocument xmlDoc = pXmlDoc;
            try
            {
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");

                    string xPath = "descendant::Remote[@ID='" + pRemoteID.ToString() + "']";
                    XmlNode xRemote = xRemotes.SelectSingleNode(xPath);
                    if (xRemote != null)
                    {
                        XmlAttribute xAttrCurrent = xRemote.Attributes["Points_Current"];
                        XmlAttribute xAttrTotal = xRemote.Attributes["Points_Total"];
                        XmlAttribute xAttrTotalLast = xRemote.Attributes["Points_Total_Last"];

                        fPoints.Points_Current = xAttrCurrent.Value.ToString();
                        fPoints.Points_Total = xAttrTotal.Value.ToString();
                        fPoints.Points_Total_Last = xAttrTotalLast.Value.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5149: GetUserTotalPoints: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return fPoints;
        }

        /// <summary>
        /// True only when the remote exists and its ResponseTime parses to a number above 0. For
        /// example "1250" gives true, while "0", a missing attribute or a non-numeric value all
        /// give false.
        /// </summary>
        public bool IsUserResponseBefore(XmlDocument pXmlDoc, int pRemoteID)
        {
            XmlDocument xmlDoc = pXmlDoc;
            
            bool rtn = false;
            int responseTime = 0;
            try
            {
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                    if (xRemotes != null)
                    {
                        string xPath = "descendant::Remote[@ID='" + pRemoteID.ToString() + "']";
                        XmlNode xRemote = xRemotes.SelectSingleNode(xPath);
                        if (xRemote != null)
                        {
                            XmlAttribute xAttrTotal = xRemote.Attributes["ResponseTime"];
                            try
                            {
                                responseTime = Convert.ToInt32(xAttrTotal.Value);
                            }
                            catch
                            {
                                responseTime = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5145: IsUserResponseBefore: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            if (responseTime > 0)
            {
                rtn = true;
            }
            return rtn;
        }

        /// <summary>
        /// Undoes one remote's scoring since the last snapshot. Points_Current becomes "0" and
        /// Points_Total goes back to Points_Total_Last. For example, Current 10, Total 50 and Last
        /// 40 become Current 0, Total 40 and Last 40. UpdateXml_Points_Total_Last is what sets that
        /// snapshot.
        /// </summary>
        public XmlDocument ResetUser(XmlDocument pXmlDoc, int pRemoteID)
        {
            XmlDocument xmlDoc = pXmlDoc;
            
            try
            {
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                    if (xRemotes != null)
                    {
                        string xPath = "descendant::Remote[@ID='" + pRemoteID.ToString() + "']";
                        XmlNode xRemote = xRemotes.SelectSingleNode(xPath);
                        if (xRemote != null)
                        {
                            XmlAttribute xAttrCurrent = xRemote.Attributes["Points_Current"];
                            XmlAttribute xAttrTotal = xRemote.Attributes["Points_Total"];
                            XmlAttribute xAttrTotalLast = xRemote.Attributes["Points_Total_Last"];

                            xAttrCurrent.Value = "0";
                            // Relies on Points_Total_Last having been written, as
                            // AppendXml_Remotes writes it; if it is missing the assignment throws
                            // and is only traced, after Points_Current is already 0.
                            xAttrTotal.Value = xAttrTotalLast.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5159r: ResetUser: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Snapshots Points_Total into Points_Total_Last for every Remote, so a later ResetUser
        /// returns each remote to this point. A Remote without these attributes throws and stops
        /// the loop, leaving earlier remotes updated and later ones not.
        /// </summary>
        public XmlDocument UpdateXml_Points_Total_Last(XmlDocument pXmlDoc)
        {
            XmlDocument xmlDoc = pXmlDoc;

            try
            {
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                    if (xRemotes != null)
                    {
                        XmlNodeList nodeList = xRemotes.SelectNodes("descendant::Remote");
                        foreach (XmlNode node in nodeList)
                        {
                            XmlAttribute xAttrTotal = node.Attributes["Points_Total"];
                            XmlAttribute xAttrTotalLast = node.Attributes["Points_Total_Last"];

                            xAttrTotalLast.Value = xAttrTotal.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string s = "ERROR 5159ul: UpdateXml_Points_Total_Last: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Replaces the whole Remotes element with one Remote per TotalPoints in pArrList. An empty
        /// list leaves the document as it was, keeping any existing remotes. QuestionType and
        /// DemographicCount from the Question element decide whether VotingWeight is written and
        /// whether Selected is range-checked.
        /// </summary>
        public XmlDocument AppendXml_Remotes(XmlDocument pXmlDoc, ArrayList pArrList)
        {
            XmlDocument xmlDoc = pXmlDoc;
             
            if (pArrList.Count > 0)
            {
                // Encount with Demographic Question. -> validate Selected
                int numOfGroups = 0;
                string questionType = "";
                XmlNode xFlashcharts = xmlDoc.SelectSingleNode("descendant::flashchart");
                if (xFlashcharts != null)
                {
                    XmlNode xQuestion = xFlashcharts.SelectSingleNode("descendant::Question");
                    if (xQuestion != null)
                    {
                        try
                        {
                            // Both reads share one try, so if QuestionType is missing,
                            // DemographicCount is not read either and numOfGroups stays 0.
                            XmlAttribute xAttrTotalRemotes = xQuestion.Attributes["QuestionType"];
                            questionType = xAttrTotalRemotes.Value.ToString();

                            xAttrTotalRemotes = xQuestion.Attributes["DemographicCount"];
                            numOfGroups = Convert.ToInt32(xAttrTotalRemotes.Value.ToString());
                        }
                        catch { }
                    }


                    XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                    if (xRemotes != null)
                    {
                        // Removing before appending keeps a single Remotes element under
                        // flashchart; the new one goes last and has no TotalRemotes attribute.
                        xFlashcharts.RemoveChild(xRemotes);
                    }
                    
                    XmlElement xNewRemotes = pXmlDoc.CreateElement("Remotes");
                    xFlashcharts.AppendChild(xNewRemotes);

                    List<TotalPoints> list = new List<TotalPoints>();
                    // The cast to TotalPoints happens here, outside any try, so an element of
                    // another type throws to the caller before any Remote is written.
                    foreach (TotalPoints p in pArrList)
                    {
                        list.Add(p);
                    }

                    foreach (TotalPoints p in list)
                    {
                        try
                        {
                            string xPath = "descendant::Remote[@ID='" + p.RemoteID.ToString() + "']";
                            XmlNode xRemote = xNewRemotes.SelectSingleNode(xPath);

                            XmlElement xRemote1 = pXmlDoc.CreateElement("Remote");
                            xRemote1.SetAttribute("ID", p.RemoteID.ToString());
                            xRemote1.SetAttribute("ParticipantID", p.ParticipantID.ToString());
                            xRemote1.SetAttribute("Name", p.Name);

                            if (questionType == "VoteMultipleMark")
                            {
                                // A weight of 0 or less becomes 1, and because p is the same
                                // object the caller passed in, that object is changed too.
                                if (p.VotingWeight <= 0) p.VotingWeight = 1;
                                xRemote1.SetAttribute("VotingWeight", p.VotingWeight.ToString());
                            }
                            
                            // The same check as in AppendXml_DemographicGroupRemotes: with
                            // DemographicCount 4, Selected "6" is stored as "99", "3" stays "3",
                            // and when the count is 0 the answer is stored as given.
                            if (numOfGroups > 0)
                            {
                                int selectedIndex = 99; //Demo "n/a"
                                try
                                {
                                    selectedIndex = Convert.ToInt32(p.Selected);
                                }
                                catch { }

                                if (selectedIndex > numOfGroups)
                                {
                                    xRemote1.SetAttribute("Selected", "99"); //Demo "n/a"
                                }
                                else 
                                {
                                    xRemote1.SetAttribute("Selected", p.Selected);
                                }
                            }
                            else
                            {
                                xRemote1.SetAttribute("Selected", p.Selected);
                            }
                            
                            xRemote1.SetAttribute("ResponseTime", p.ResponseTime.ToString());
                            xRemote1.SetAttribute("Points_Current", p.Points_Current.ToString());
                            xRemote1.SetAttribute("Points_Total", p.Points_Total.ToString());
                            xRemote1.SetAttribute("Points_Total_Last", p.Points_Total_Last.ToString());
                            xNewRemotes.AppendChild(xRemote1);
                        }
                        catch (Exception ex)
                        {
                            // A failing remote is traced and shown, then skipped, so the remaining
                            // remotes are still written.
                            String s = "ERROR 5179: " + ex.ToString();
                            System.Diagnostics.Trace.WriteLine(s);
                            MessageBox.Show(s);
                        }
                    }
                }
             }
            return xmlDoc;
        }

		/// <summary>
		/// Builds the chart JSON: a data array of label, value and color objects, then
		/// translations, the y-axis settings and, if present, defaultFontSize. For example,
		/// {"data":[{"label":"A","value":2,"color":"FF0000"}],"translations":{...},"yAxisMinValue":
		/// 0,...}. A Question element must exist, or reading its attributes throws.
		/// </summary>
		public string GetchartDataJSONStringFromChartXML(XmlDocument pXmlDoc) {
			XmlElement questionNode = pXmlDoc.SelectSingleNode("//Question") as XmlElement;
			StringBuilder data = new StringBuilder("{\"data\":[");
			List<ChartSet> chartSets = CreateChartSets(pXmlDoc);
			int chartSetIndex = 0;
			foreach(ChartSet chartSet in chartSets) {
				// Only the first item sees the opening bracket at the end of the buffer, so every
				// later item gets a leading comma.
				if(data.Length > 0 && data[data.Length - 1]!='[') data.Append(","); // Put a comma between data items unless the current end of the string is the start of the array (aka '[')
				bool showCorrectAnswer = questionNode.GetAttribute("ToggleAnswer") == "True";
				// chartSetIndex increases by one per bar, so palette colors follow list order when
				// correct answers are not shown.
				data.Append(this.DatasetItemJSONFromChartSet(chartSet, questionNode.GetAttribute("CorrectAnswer"), showCorrectAnswer, chartSetIndex++));
			}
			data.Append("]");
			data.AppendFormat(",\"translations\":{0}",this.ChartTranslationsJSONFromChartXML(pXmlDoc));
			data.AppendFormat(",{0}", this.YAxisJSONFromChartXML(pXmlDoc));
			string fontSizeJSON = this.FontSizeJSONFromChartXML(pXmlDoc);
			if(fontSizeJSON.Length > 0) {
				data.AppendFormat(",{0}",fontSizeJSON);
			}

			data.Append("}");

			return data.ToString();
		}
		/// <summary>
		/// Parses the remote results and creates a list of ChartSets from them.
		/// </summary>
		/// <param name="pXmlDoc">A lorvator_question xml document.</param>
		/// <returns></returns>
		private List<ChartSet> CreateChartSets(XmlDocument pXmlDoc) {
			// Sets up bars for the answers the question type allows, all at 0, then counts each
			// remote's answer into them. For example, MultipleChoice with AnswerType "ABCD" gives
			// A, B, C, D; remotes answering "B", "B" and "E" make B 2 and add a new E bar with 1.
			List<ChartSet> results = new List<ChartSet>();
			XmlElement questionNode = pXmlDoc.SelectSingleNode("//Question") as XmlElement;
			XmlNodeList remotes = pXmlDoc.SelectNodes("//Remotes/Remote");

			string questionType = questionNode.GetAttribute("QuestionType");
			string questionTypeMode = questionNode.GetAttribute("QuestionTypeMode");
			string answerType = questionNode.GetAttribute("AnswerType");

			// Types not listed here, such as Sequence, MultipleMark or TextInput, start with no
			// bars, so their bars come only from answers that were given.
			switch(questionType) {
				case "MultipleChoice":
				case "TrueFalse":
				case "YesNo":
				case "VoteMultipleMark":
					char[] answers = answerType.ToCharArray();
					for(int i = 0; i < answers.Length; i++) {
						char c = answers[i];
						results.Add(new ChartSet(c.ToString(), 0));
					}
					break;
				case "Numeric":
					// AnswerType holds the top value: "5" gives bars 1 to 5, and a non-numeric
					// value parses to 0 and gives none.
					if(answerType.Length > 0) {
						int maxAnswer = 0;
						Int32.TryParse(answerType,out maxAnswer);
						for(int i = 1; i <= maxAnswer; i++)
							results.Add(new ChartSet(i.ToString(), 0));
					}
					break;
				case "RatingScale":
					int min, max;
					// For example, mode "-3+3" gives the seven bars -3 to 3.
					GetRatingScaleMinMax(questionTypeMode, out min, out max);
					for(int i = min; i <= max; i++)
						results.Add(new ChartSet(i.ToString(), 0));
					break;
			}
			foreach(XmlNode remote in remotes) {
				XmlElement remoteNode = remote as XmlElement;
				string remoteAnswer = remoteNode.GetAttribute("Selected");
				// A remote that has not answered adds nothing to any bar.
				if(remoteAnswer.Length == 0)
					continue;
				List<string> remoteAnswers = GetRemoteAnswersForQuestionType(questionType,remoteAnswer);
				bool didSort = false;
				foreach(string answer in remoteAnswers) {
					// A new bar starts at 1 for the answer that created it; an existing bar is
					// incremented in place.
					ChartSet chartSet = results.Find(x => x.Label == answer);
					if(chartSet == null || chartSet.Label.Length == 0) {
						results.Add(new ChartSet(answer, 1));
						didSort = true;
					} else {
						chartSet.Value++;
					}
				}
				// Sorting, by ChartSet's own comparison, happens only when a new bar was added,
				// and it reorders the predefined bars along with the new one.
				if(didSort)
					results.Sort();
			}
			return results;
		}

		/// <summary>
		/// Starts from 1 to 10, so "1-10" and any unrecognized mode both give ten bars.
		/// </summary>
		private static void GetRatingScaleMinMax(string questionTypeMode, out int min, out int max) {
			min = 1;
			max = 10;
			switch(questionTypeMode) {
				case "-5+5":
					min = -5;
					max = 5;
					break;
				case "-3+3":
					min = -3;
					max = 3;
					break;
				case "1-3":
					max = 3;
					break;
				case "1-5":
					max = 5;
					break;
				case "1-7":
					max = 7;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Most questions just return one answer per remote, however, voting questions and others can have multiple answers per remote. Voting questions have selected attributes
		/// like ABD, which means the remote voted A, B and D. 
		/// </summary>
		/// <param name="questionType"></param>
		/// <param name="remoteAnswer"></param>
		/// <returns></returns>
		private static List<string> GetRemoteAnswersForQuestionType(string questionType, string remoteAnswer) {
			// Each character of a vote counts as its own answer, so "AA" counts A twice. Every
			// other type keeps the whole string, so a numeric answer "12" stays one answer "12".
			List<string> results = new List<string>();
			switch(questionType) {
				case "VoteMultipleMark":
					char[] answers = remoteAnswer.ToCharArray();
					foreach(char c in answers) {
						results.Add(c.ToString());
					}
					break;
				default:
					results.Add(remoteAnswer);
					break;
			}
			return results;
		}

		private string DatasetItemJSONFromChartSet(ChartSet chartSet, string correctAnswer, bool showCorrectAnswer, int chartSetIndex) {
			// If we're not showing the correct answer, then ignore this whole thing
			Color color = Color.Red;
			// With the correct answer shown, bars are red, the matching label is green, and gold
			// overrides both when no correct answer is set or the label is "Partial". For example,
			// correct "B" over bars A, B, C gives red, green, red.
			if(showCorrectAnswer) {
				if(chartSet.Label == correctAnswer) color = Color.Green;
				if(correctAnswer.Length == 0 || chartSet.Label == "Partial") color = Color.Gold;
			} else
				color = chartSetColors[chartSetIndex % chartSetColors.Length];
			// Produces one item such as {"label":"B","value":3,"color":"008000"}; the label may be
			// a string or an array of lines.
			return "{" + String.Format("\"label\":{0},\"value\":{1},\"color\":\"{2}\"", LabelJSONFromChartSet(chartSet), chartSet.Value.ToString(), DotNetColorToJSONColor(color)) + "}";
		}

		/// <summary>
		/// Gives six uppercase hex digits with no leading # and no alpha; the first palette entry
		/// (177, 215, 243) becomes "B1D7F3".
		/// </summary>
		private string DotNetColorToJSONColor(Color color) {
			return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}
		/// <summary>
		/// If the label is too long, we split it into multiple lines so our bar chart looks all super pretty and stuff.
		/// </summary>
		/// <param name="chartSet"></param>
		/// <returns></returns>
		private string LabelJSONFromChartSet(ChartSet chartSet) {
			// Labels under 10 characters stay one JSON string; longer ones become an array of
			// lines packed greedily while a line stays under 20 characters, each written with a
			// leading space. For example, "Strongly agree with this" gives [" Strongly agree
			// with"," this"], because adding "this" would reach 24. A single word of 20 or more
			// characters stays whole on its own line.
			string text = chartSet.Label;
			if(text.Length < 10) return "\"" + EscapeJsonString(text) + "\"";
			string[] words = text.Split(new[] { ' ' });
			StringBuilder lines = new StringBuilder("[");
			StringBuilder line = new StringBuilder();
			foreach(string w in words) {
				if(line.Length == 0) {
					line.Append(w);
					continue;
				} else if(line.Length + w.Length + 1 < 20) {
					line.AppendFormat(" {0}", w);
				} else {
					// A length above 1 means at least one line follows the opening bracket, so a
					// comma separator is needed.
					if(lines.Length > 1)
						lines.AppendFormat(",\" {0}\"", EscapeJsonString(line.ToString()));
					else
						lines.AppendFormat("\" {0}\"", EscapeJsonString(line.ToString()));
					line.Clear();
					line.Append(w);
				}
			}
			// Flushes the last line being built, which the loop never writes itself.
			if(line.Length > 0) {
				if(lines.Length > 1)
					lines.AppendFormat(",\" {0}\"", EscapeJsonString(line.ToString()));
				else
					lines.AppendFormat("\" {0}\"", EscapeJsonString(line.ToString()));
			}
			lines.Append("]");
			return lines.ToString();
		}

		private static string EscapeJsonString(string s) {
			StringBuilder sb = new StringBuilder();
			foreach(char c in s) {
				if(c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if(c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
				else sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Copies the caption and axis names written by CreateXml straight into a JSON object,
		/// without passing them through EscapeJsonString.
		/// </summary>
		private string ChartTranslationsJSONFromChartXML(XmlDocument pXmlDoc) {
			XmlElement flashChartElement = pXmlDoc.SelectSingleNode("//flashchart") as XmlElement;
			string translations = "{\"caption\": \"" + flashChartElement.GetAttribute("caption") 
				+ "\", \"xAxisName\": \"" + flashChartElement.GetAttribute("xAxisName") 
				+ "\", \"yAxisName\": \"" + flashChartElement.GetAttribute("yAxisName") + "\"}";
			return translations;
		}
		/// <summary>
		/// The maximum comes from the Question TotalRemotes attribute, not from flashchart
		/// yAxisMaxValue. A missing minimum gives 0 and a missing step gives 1. showYAxisValues is
		/// true when absent, false for "0" or non-numeric text, and true for any other number;
		/// CreateXml does not write it, so its documents give true.
		/// </summary>
		private string YAxisJSONFromChartXML(XmlDocument pXmlDoc) {
			XmlElement chartMetdataNode = pXmlDoc.SelectSingleNode("//flashchart") as XmlElement;
			XmlElement questionNode = pXmlDoc.SelectSingleNode("//Question") as XmlElement;
			string showYAxisValues = chartMetdataNode.GetAttribute("showYAxisValues");
			int showYAxisValuesVal = 0;
			Int32.TryParse(showYAxisValues, out showYAxisValuesVal);
			return String.Format("\"yAxisMinValue\": {0},\"yAxisMaxValue\": {1},\"yAxisStepSize\": {2},\"showYAxisValues\": {3}",
				chartMetdataNode.GetAttribute("yAxisMinValue").Length > 0 ? chartMetdataNode.GetAttribute("yAxisMinValue") : "0",
				questionNode.GetAttribute("TotalRemotes"),
				chartMetdataNode.GetAttribute("yAxisStepSize").Length > 0 ? chartMetdataNode.GetAttribute("yAxisStepSize") : "1",
				chartMetdataNode.GetAttribute("showYAxisValues").Length > 0 ? (showYAxisValuesVal != 0 ? "true" : "false") : "true");
		}

		/// <summary>
		/// Returns an empty string when baseFontSize is absent, and the caller then leaves the key
		/// out; non-numeric text parses to 0, so the output is defaultFontSize 0.
		/// </summary>
		private string FontSizeJSONFromChartXML(XmlDocument pXmlDoc) {
			XmlElement chartMetdataNode = pXmlDoc.SelectSingleNode("//flashchart") as XmlElement;
			string fontSize = chartMetdataNode.GetAttribute("baseFontSize");
			if(fontSize.Length == 0)
				return string.Empty;
			long fontSizeVal = 0;
			Int64.TryParse(fontSize, out fontSizeVal);
			return String.Format("\"defaultFontSize\": {0}",fontSizeVal);
		}

		/// <summary>
		/// Returns the flashchart version attribute of a saved file, "2.8" for documents made by
		/// CreateXml, or an empty string when there is no flashchart. Load errors and a missing
		/// version attribute reach the caller.
		/// </summary>
		public string GetVersionNoGraphXml(string pFilename)
        {
            string rtn = "";

            XmlDocument xmlFile = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            xmlFile.XmlResolver = null;
            xmlFile.Load(pFilename);

            XmlNode xFlashcharts = xmlFile.SelectSingleNode("descendant::flashchart");
            if (xFlashcharts != null)
            {
                XmlAttribute flashchartAttr = xFlashcharts.Attributes["version"];
                rtn = flashchartAttr.Value.ToString();
            }

            return rtn;
        }

        #region GRAPH_XML_DATA
        /// <summary>
        /// Loads a saved question file and copies the Question attributes and one remote's
        /// attributes into a FlashGraphsAnswer as strings. RemoteID is set whenever a Remotes
        /// element exists, even if that remote is not in it. Load errors and missing attributes are
        /// not caught here.
        /// </summary>
        public FlashGraphsAnswer ReadXml(int pRemoteID, String pFilename)
        {
            FlashGraphsAnswer fAnswer = new FlashGraphsAnswer();

            XmlDocument xmlFile = new XmlDocument();
            xmlFile.XmlResolver = null;
            xmlFile.Load(pFilename);

            XmlNode xFlashcharts = xmlFile.SelectSingleNode("descendant::flashchart");
            if (xFlashcharts != null)
            {
                XmlNode xQuestion = xFlashcharts.SelectSingleNode("descendant::Question");
                if (xQuestion != null)
                {
                    XmlAttribute xId = xQuestion.Attributes["ID"];
                    fAnswer.QuestionNumber = xId.Value.ToString();

                    XmlAttribute xSlideNumber = xQuestion.Attributes["SlideNumber"];
                    fAnswer.SlideNumber = xSlideNumber.Value.ToString();

                    XmlAttribute xInputNumber = xQuestion.Attributes["InputNumber"];
                    fAnswer.InputNumber = xInputNumber.Value.ToString();

                    XmlAttribute xIsSpontaneous = xQuestion.Attributes["IsSpontaneous"];
                    fAnswer.IsSpontaneousQuestion = xIsSpontaneous.Value.ToString();

                    XmlAttribute xSpontaneousQuestionNo = xQuestion.Attributes["SpontaneousQuestionNo"];
                    fAnswer.SpontaneousQuestionNumber = xSpontaneousQuestionNo.Value.ToString();

                    XmlAttribute xCorrectAnswer = xQuestion.Attributes["CorrectAnswer"];
                    fAnswer.CorrectAnswer = xCorrectAnswer.Value.ToString();

                    XmlAttribute xTotalPoints = xQuestion.Attributes["TotalPoints"];
                    fAnswer.QuestionTotalPoints = xTotalPoints.Value.ToString();

                    XmlAttribute xPoints = xQuestion.Attributes["Points"];
                    fAnswer.QuestionPoints = xPoints.Value.ToString();

                }

                XmlNode xRemotes = xFlashcharts.SelectSingleNode("descendant::Remotes");
                if (xRemotes != null)
                {
                    fAnswer.RemoteID = pRemoteID.ToString(); // set by parameter

                    string xPath = "descendant::Remote[@ID='" + fAnswer.RemoteID + "']";
                    XmlNode xRemote = xRemotes.SelectSingleNode(xPath);
                    if (xRemote != null)
                    {
                        XmlAttribute xParticipantID = xRemote.Attributes["ParticipantID"];
                        fAnswer.ParticipantID = xParticipantID.Value.ToString();

                        XmlAttribute xName = xQuestion.Attributes["Name"];
                        fAnswer.Name = xName.Value.ToString();

                        XmlAttribute xSelected = xRemote.Attributes["Selected"];
                        fAnswer.Responsed = xSelected.Value.ToString();

                        XmlAttribute xResponseTime = xRemote.Attributes["ResponseTime"];
                        fAnswer.ResponseTime = xResponseTime.Value.ToString();

                        XmlAttribute xCurrent = xRemote.Attributes["Points_Current"];
                        fAnswer.Points_Current = xCurrent.Value.ToString();

                        XmlAttribute xPoitsTotal = xRemote.Attributes["Points_Total"];
                        fAnswer.Points_Total = xPoitsTotal.Value.ToString();

                        XmlAttribute xPointsTotalLast = xRemote.Attributes["Points_Total_Last"];
                        fAnswer.Points_Total_Last = xPointsTotalLast.Value.ToString();
                    }
                }
            }
            return fAnswer;
        }

        /// <summary>
        /// Returns the Question SlideNumber attribute of a saved file, or an empty string when
        /// flashchart or Question is missing.
        /// </summary>
        public string GetSlideNumber_Xml_Question(String pFilename)
        {
            string rtn = "";

            XmlDocument xmlFile = new XmlDocument();
            xmlFile.XmlResolver = null;
            xmlFile.Load(pFilename);

            XmlNode xFlashcharts = xmlFile.SelectSingleNode("descendant::flashchart");
            if (xFlashcharts != null)
            {
                XmlNode xQuestion = xFlashcharts.SelectSingleNode("descendant::Question");
                if (xQuestion != null)
                {
                    XmlAttribute xSlideNumber = xQuestion.Attributes["SlideNumber"];
                    rtn = xSlideNumber.Value.ToString();
                }
            }
            return rtn;
        }
        /// <summary>
        /// Sets ToggleAnswer to "True" or "False"; GetchartDataJSONStringFromChartXML highlights
        /// correct answers only for the exact text "True". It changes the document in place and
        /// returns early without change when Question or the attribute is missing.
        /// </summary>
        internal void SetShowCorrectAnswer(XmlDocument pXmlDoc, Boolean showCorrectAnswer) 
		{
			XmlDocument xmlDoc = pXmlDoc;
            try
            {
                XmlElement questionNode = pXmlDoc.SelectSingleNode("//Question") as XmlElement;
                if(questionNode == null) return;
                XmlAttribute toggleAnswerNode = questionNode.Attributes["ToggleAnswer"];
                if(toggleAnswerNode == null) return;
                toggleAnswerNode.Value = showCorrectAnswer ? "True" : "False";
                   
            }
            catch (Exception ex)
            {
                String s = "ERROR: SetShowCorrectAnswer: " + ex.ToString();
                System.Diagnostics.Trace.WriteLine(s);
            }

        }

        #endregion GRAPH_XML_DATA
    }//class GraphXml
}
