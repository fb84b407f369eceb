using System;
using System.Linq;
using System.Xml;

namespace Lorvator.Data
{
    /// <summary>
    /// This class acts as an XML doc updater.  Old file formats can "generally" be updated using this class.
    /// </summary>
    public class XmlUpdater
    {

        /// <summary>
        /// Repairs the XML.
        /// </summary>
        /// <param name="doc">The doc.</param>
        public XmlDocument RepairXml(XmlDocument doc)
        {
            // The master lists are used only when a question has no ID. In that case the matching
            // list must exist.
            XmlNode questionListNode     = doc.SelectSingleNode("descendant::QuestionList");
            XmlNode spontListNode        = doc.SelectSingleNode("descendant::SpontaneousQuestionList");
            XmlNodeList participantList  = doc.SelectNodes("descendant::Participant");
            XmlNodeList loginNodeList    = doc.SelectNodes("descendant::Participant[@LoginTime]");

            //Go thru each participant
            if (participantList != null)
            {
                foreach (XmlNode part in participantList)
                {
                    if (part != null)
                    {
                        //for each question for this participant remove slide number
                        XmlNode questionsNode   = part.SelectSingleNode("Questions");
                        XmlNode spontNode       = part.SelectSingleNode("SpontaneousQuestions");


                        if (questionsNode != null)                        //Check every question
                        {
                            XmlNodeList qList = questionsNode.SelectNodes("Question");
                            foreach (XmlNode q in qList.Cast<XmlNode>().ToList())
                            {                              
                                string QID = "-99";
                                // A question without an ID attribute throws here, and the catch
                                // handles that case.
                                try
                                {
                                    QID = q.Attributes["ID"].Value;
                                }
                                catch
                                {
                                    //no QID means we need to set up one..                               
                                    string slideNum = q.Attributes["SlideNumber"].Value;
                                    
                                    //go thru all the master lists and see if we have this slide in it
                                    foreach (XmlNode qFromMaster in questionListNode)
                                    {
                                        // Slide numbers match case-insensitively, and the first
                                        // master match wins. The copied ID is upper-cased.
                                        if (qFromMaster.Attributes["SlideNumber"].Value.ToUpper() == slideNum.ToUpper())
                                        {
                                            //Get the ID from the master for this slide num
                                            QID = qFromMaster.Attributes["ID"].Value.ToUpper();
                                            break;
                                        }                                        
                                    }
                                    // An unmatched question moves into the participant's
                                    // SpontaneousQuestions. Because that pass runs next, it is
                                    // looked up again in the spontaneous master list.
                                    if (QID == "-99")
                                    {
                                        //Could not find in master.  Move it to Spontaneous
                                        if (spontNode == null)
                                        {
                                            spontNode = doc.CreateElement("SpontaneousQuestions");
                                            part.AppendChild(spontNode);
                                        }
                                        spontNode.AppendChild(q);
                                    }
                                    else
                                    {
                                        //Found in Master for this slidenumber.  Use it.
                                        XmlAttribute att = doc.CreateAttribute("ID");
                                        att.Value = QID;
                                        q.Attributes.Append(att);
                                    }
                                }
                            }
                        }

                        if (spontNode != null)                        //Check every question
                        {
                            XmlNodeList qList = spontNode.SelectNodes("Question");
                            foreach (XmlNode q in qList)
                            {                              
                                string QID = "-99";
                                try
                                {
                                    QID = q.Attributes["ID"].Value;
                                }
                                catch
                                {
                                    //no QID means we need to set up one..                               
                                    string slideNum = q.Attributes["SlideNumber"].Value;
                                    
                                    //go thru all the master lists and see if we have this slide in it
                                    foreach (XmlNode qFromMaster in spontListNode)
                                    {
                                        if (qFromMaster.Attributes["SlideNumber"].Value.ToUpper() == slideNum.ToUpper())
                                        {
                                            //Get the ID from the master for this slide num
                                            QID = qFromMaster.Attributes["ID"].Value.ToUpper();
                                            break;
                                        }                                        
                                    }
                                    // A question with no match in the spontaneous master list
                                    // keeps no ID and stays where it is.
                                    if (QID != "-99")
                                    {
                                        //Found in Master for this slidenumber.  Use it.
                                        XmlAttribute att = doc.CreateAttribute("ID");
                                        att.Value = QID;
                                        q.Attributes.Append(att);
                                    }
                                }
                            }
                        }
                    }
                }


            }

            // The document is changed in place, and the same instance is returned.
            return doc;
        }
    }
}
