/*
 * Converts a QRX question-list XML document into an Activity content document and derives an MD5
 * hex fingerprint of that content, so that sessions running the same questions and slides can be
 * recognised. GenerateContentXmlFromQRX walks each source Question, maps its type with
 * MapQuestionType, normalises its answer with MassageAnswer, and emits one question slide plus any
 * answer slides. GenerateHashFromContentXML hashes a copy of that content after stripping the
 * values that differ between conversions, such as the random ThumbnailID and IMLID. GetMd5 does
 * the hashing with an MD5 instance held per thread. Image elements are only added when asked for;
 * RemoveImageElementsFromContentXML strips them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

namespace TordaLor.Courses
{
    public class CourseQrxImporterBLLServices
    {
        public static Guid LiveSessionsTreeID = new Guid("{00000000-0000-0000-0000-000000000001}");
        /// <summary>
        /// ThreadStatic gives every thread its own hasher, so concurrent ComputeHash calls on
        /// different threads never share one MD5 object.
        /// </summary>
        [ThreadStatic]
        private static MD5 _md5;

        public static XDocument GenerateContentXmlFromQRX(XDocument sourceDoc, bool includeImageElements = false)
        {
            // A source without a root element fails here with a NullReferenceException naming the
            // missing part, before any output is built.
            if (sourceDoc.Root == null)
            {
                throw new NullReferenceException("sourceDoc.Root");
            }

            var destDoc = XDocument.Parse(@"<Activity></Activity>");
            var rootNode = destDoc.Root;
            if (rootNode == null)
            {
                throw new NullReferenceException("rootNode");
            }
            rootNode.Add(new XAttribute("Version", "2"));
            rootNode.Add(new XAttribute("qrxFormat", "true"));

            var questionListNode = sourceDoc.Root.Element("QuestionList");
            if (questionListNode == null)
            {
                throw new NullReferenceException("questionListNode");
            }
            var questionListIdStr = (string)questionListNode.Attribute("ActivityID");
            // A missing ActivityID gets a fresh random Guid, so IMLID then differs on every call;
            // a present but malformed value makes the Guid constructor throw a FormatException.
            Guid playlistGuid = questionListIdStr != null ? new Guid(questionListIdStr) : Guid.NewGuid();

            var questionListName = (string)questionListNode.Attribute("ActivityName");
            rootNode.Add(new XElement("Name", questionListName));
            rootNode.Add(new XElement("IMLID", playlistGuid.ToString("D")));

            var qrxQuestionNodes = questionListNode.Elements("Question");
            // Two counters run side by side: ID numbers every question from 1, while QuestionID
            // numbers only non-information questions. For source types Info, TrueFalse, Numeric
            // the IDs are 1, 2, 3 and the QuestionIDs are none, 1, 2.
            int iNewQuestionId = 1;
            int iNewQuestionTypeId = 1;
            foreach (var qrxQuestionNode in qrxQuestionNodes)
            {
                var questionNode = new XElement("Question");
                // The source question ID is kept as IML_ID, or an empty string when the source has
                // none.
                questionNode.Add(new XAttribute("IML_ID", (string)qrxQuestionNode.Attribute("ID") ?? ""));
                questionNode.Add(new XAttribute("ID", iNewQuestionId));
                questionNode.Add(new XAttribute("Points", 1));


                var originalType = (string)qrxQuestionNode.Attribute("Type");
                // A missing or blank Type becomes Information; otherwise the type is mapped, and a
                // name MapQuestionType does not know passes through unchanged.
                originalType = IsNullOrWhiteSpace(originalType) ? "Information" : MapQuestionType(originalType);

                questionNode.Add(new XAttribute("OriginalType", originalType));
                questionNode.Add(new XAttribute("ConvertedType", originalType));
                
                if (string.Compare(originalType, "information", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    questionNode.Add(new XAttribute("QuestionID", iNewQuestionTypeId));
                    iNewQuestionTypeId++;
                }

                // The type given to MassageAnswer here is already the mapped name, which is what
                // its case labels expect.
                var answer = (string) qrxQuestionNode.Element("Answer");
                // Make sure the answer is mapped/converted appropriately, beyond just being trimmed.
                answer = MassageAnswer(originalType, answer);
                // CorrectAnswer is written only for non-information questions with a non-blank
                // answer; a missing Answer element stays null and so adds no attribute.
                if (!IsNullOrWhiteSpace(answer) && string.Compare(originalType, "Information", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    questionNode.Add(new XAttribute("CorrectAnswer", answer));
                }

                var slideNode = new XElement("Slide");
                // This comparison is case-sensitive, so only the exact name Information, as
                // MapQuestionType produces it, gives an information slide; every other type gives
                // a Question slide.
                var slideType = originalType == "Information" ? originalType : "Question";
                slideNode.Add(new XAttribute("OriginalType", slideType));
                slideNode.Add(new XAttribute("ConvertedType", slideType));
                // A new random ThumbnailID is made on every conversion, so two conversions of the
                // same source never match textually; the hashing code removes this attribute for
                // that reason.
                slideNode.Add(new XAttribute("ThumbnailID", Guid.NewGuid()));
                // The question slide is always ID 1; answer slides for the same question continue
                // from 2, so two answer slides get IDs 2 and 3.
                slideNode.Add(new XAttribute("ID", 1));
                slideNode.Add(new XAttribute("ImageUrl", ""));
                if (includeImageElements)
                {
                    // When the source has no Image element the cast yields null, and an empty
                    // Image element is still added.
                    var image = (string) qrxQuestionNode.Element("Image");
                    slideNode.Add(new XElement("Image", image));
                }
                questionNode.Add(slideNode);

                var answerSlides = qrxQuestionNode.Element("AnswerSlides");
                if (answerSlides != null)
                {
                    var answerSlideNodes = answerSlides.Elements("Slide");
                    var answerSlideId = 2;
                    foreach (var answerSlideNode in answerSlideNodes)
                    {
                        slideNode = new XElement("Slide");
                        var answerOriginalType = originalType == "Information" ? originalType : "Answer";

                        slideNode.Add(new XAttribute("OriginalType", answerOriginalType));
                        slideNode.Add(new XAttribute("ConvertedType", answerOriginalType));

                        slideNode.Add(new XAttribute("ThumbnailID", Guid.NewGuid()));
                        slideNode.Add(new XAttribute("ID", answerSlideId++));
                        slideNode.Add(new XAttribute("ImageUrl", ""));
                        if (includeImageElements)
                        {
                            var image = (string) answerSlideNode.Element("Image");
                            slideNode.Add(new XElement("Image", image));
                        }
                        questionNode.Add(slideNode);
                    }
                }
                iNewQuestionId++;
                rootNode.Add(questionNode);
            }
            return destDoc;
        }

        public static XDocument GenerateContentXmlFromQRXWithImageElements(XDocument sourceDoc)
        {
            return GenerateContentXmlFromQRX(sourceDoc, true);
        }

        // Removes image elements from the ContentXML (QXDocument).
        // Images are used when importing but not after that.
        public static void RemoveImageElementsFromContentXML(XDocument contentXML)
        {
            // The matches are copied into a list first, because removing nodes while the lazy
            // XPath sequence is still being enumerated would change the sequence under the loop.
            var imageElements = contentXML.XPathSelectElements("//Image").ToList();
            foreach (var imageElement in imageElements)
            {
                imageElement.Remove();
            }
        }

        private static bool IsNullOrWhiteSpace(string s)
        {
            // Trim removes all leading and trailing white space, so a string made only of spaces
            // or tabs counts as blank.
            return ((s == null) || (s.Trim().Length == 0));
        }

        private static string MassageAnswer(string type, string answer)
        {
            // A null answer is returned as null, which keeps the caller from adding a
            // CorrectAnswer attribute.
            if (answer == null)
            {
                return answer;
            }
            switch (type)
            {
                case "TrueOrFalse":
                case "YesNo":
                    // Both yes/no and true/false spellings are accepted for either type, so a
                    // TrueOrFalse answer of "y" becomes "YES". An answer that matches no case is
                    // returned as given, without upper-casing.
                    switch (answer.ToUpper())
                    {
                        case "Y":
                        case "YES": answer = "YES"; break;
                        case "N":
                        case "NO": answer = "NO"; break;
                        case "T":
                        case "TRUE": answer = "TRUE"; break;
                        case "F":
                        case "FALSE": answer = "FALSE"; break;
                    }
                    break;
                case "MultipleMark2":
                case "MultipleMark3":
                case "MultipleMark4":
                case "MultipleMark5":
                // Commas and spaces are removed, so "A, C" becomes "AC"; an answer of only ", "
                // ends up blank and is replaced by NONE.
                case "MultipleMark6":
                    // MultipelMarkn questions have comma and delimited string of answers which needs to be combined.
                    // E.g. A, B becomes AB
                    answer = answer.Replace(",", "");
                    // Remvoe any spaces
                    answer = answer.Replace(" ", "");
                    // Last sanity check, make sure we don't somehow end up with back string;
                    if (IsNullOrWhiteSpace(answer))
                    {
                        answer = "NONE";
                    }
                    break;
            }
            return answer;
        }

        private static string MapQuestionType(string questionType)
        {
            string mappedQuestionType;
            // Matching is exact and case-sensitive. The Capitals, LowerCase and Numeric variants
            // collapse into one target type, so the letter style of the options is not kept in the
            // output.
            switch (questionType)
            {
                case "TrueFalse":
                    mappedQuestionType = "TrueOrFalse";
                    break;
                case "ShortAnswer10Char":
                case "ShortAnswer30Chars":
                    mappedQuestionType = "ShortAnswerSpecific";
                    break;
                case "MultipleChoiceCapitalsTwo":
                case "MultipleChoiceLowerCaseTwo":
                case "MultipleChoiceNumericTwo":
                    mappedQuestionType = "MultipleChoice2Answer";
                    break;
                case  "MultipleChoiceCapitalsThree":
                case  "MultipleChoiceLowerCaseThree":
                case  "MultipleChoiceNumericThree":
                    mappedQuestionType = "MultipleChoice3Answer";
                    break;
                case  "MultipleChoiceCapitalsFour":
                case  "MultipleChoiceLowerCaseFour":
                case  "MultipleChoiceNumericFour":
                    mappedQuestionType = "MultipleChoice4Answer";
                    break;
                case  "MultipleChoiceCapitalsFive":
                case  "MultipleChoiceLowerCaseFive":
                case  "MultipleChoiceNumericFive":
                    mappedQuestionType = "MultipleChoice5Answer";
                    break;
                case  "MultipleChoiceCapitalsSix":
                case  "MultipleChoiceLowerCaseSix":
                case  "MultipleChoiceNumericSix":
                    mappedQuestionType = "MultipleChoice6Answer";
                    break;
                case "MultipleMarkCapitalsTwo":
                case "MultipleMarkLowerCaseTwo":
                case "MultipleMarkNumericTwo":
                    mappedQuestionType = "MultipleMark2";
                    break;
                case "MultipleMarkCapitalsThree":
                case "MultipleMarkLowerCaseThree":
                case "MultipleMarkNumericThree":
                    mappedQuestionType = "MultipleMark3";
                    break;
                case "MultipleMarkCapitalsFour":
                case "MultipleMarkLowerCaseFour":
                case "MultipleMarkNumericFour":
                    mappedQuestionType = "MultipleMark4";
                    break;
                case "MultipleMarkCapitalsFive":
                case "MultipleMarkLowerCaseFive":
                case "MultipleMarkNumericFive":
                    mappedQuestionType = "MultipleMark5";
                    break;
                case "MultipleMarkCapitalsSix":
                case "MultipleMarkLowerCaseSix":
                case "MultipleMarkNumericSix":
                    mappedQuestionType = "MultipleMark6";
                    break;
                case "SpontaneousSequenceTwo":
                    mappedQuestionType = "SimpleSequence2";
                    break;
                case "SpontaneousSequenceThree":
                    mappedQuestionType = "SimpleSequence3";
                    break;
                case "SpontaneousSequenceFour":
                    mappedQuestionType = "SimpleSequence4";
                    break;
                case "SpontaneousSequenceFive":
                    mappedQuestionType = "SimpleSequence5";
                    break;
                case "SpontaneousSequenceSix":
                    mappedQuestionType = "SimpleSequence6";
                    break;
                case "Numeric":
                    mappedQuestionType = "ShortAnswerNumeric";
                    break;
                case "Info":
                case "None":
                    mappedQuestionType = "Information";
                    break;
                default:
                    mappedQuestionType = questionType;
                    break;
            }
            return mappedQuestionType;
        }

        // Get the MD5 hash of the xml document string. This has is used to determine if different
        // sessions are running exactly the same set of slides / questions
        public static string GetContentXmlHashFromFromQRX(XDocument sourceDoc)
        {
            // The content is built without Image elements, so hashes from this method only match
            // content generated the same way.
            var contentXmlDoc = GenerateContentXmlFromQRX(sourceDoc);
            return GenerateHashFromContentXML(contentXmlDoc);
        }

        public static string GenerateHashFromContentXML(XDocument contentXmlOc)
        {
            // Make a copy of the doc prior to manpipulating it.
            var tmpContentXmlOc = new XDocument(contentXmlOc);

            // Remove any node that may introduce differences that are not relevant to determining if the slides and questions match.
            var imlIdNode = tmpContentXmlOc.XPathSelectElement("//IMLID");
            if (imlIdNode != null) imlIdNode.Remove();

            // Remove attributres that may introduce differences that are not relevant to determining if the slides and questions match.
            var slideNodes = tmpContentXmlOc.XPathSelectElements("//Slide").ToList();
            // Slide IDs, ThumbnailIDs and ImageUrls are dropped, while slide types and any Image
            // elements stay in the hashed text.
            foreach (var slideNode in slideNodes)
            {
                var attr = slideNode.Attribute("ThumbnailID");
                if (attr != null) attr.Remove();
                attr = slideNode.Attribute("ID");
                if (attr != null) attr.Remove();
                attr = slideNode.Attribute("ImageUrl");
                if (attr != null) attr.Remove();
            }

            var questionNodes = tmpContentXmlOc.XPathSelectElements("//Question").ToList();
            foreach (var questionNode in questionNodes)
            {
                // Only Points is removed from questions, so ID, QuestionID, IML_ID, types and
                // CorrectAnswer all still affect the hash; identical questions with different
                // source IDs hash differently.
                var attr = questionNode.Attribute("Points");
                if (attr != null) attr.Remove();
            }

            // Now create a string from the xml doc and MD5 it. The hash is used for comparing various documents.
            var contentSlideAndQuestionXml = GetMd5(tmpContentXmlOc.ToString());

            return contentSlideAndQuestionXml;
        }

        public static MD5 Md5
        {
            get
            {
                // The hasher is created lazily on first use in each thread and then shared by later calls on that thread.
                return _md5 ?? (_md5 = MD5.Create());
            }
        }

        // Create an MD5 hash from the string.
        private static string GetMd5(string data)
        {
            string hash = null;
            // Encoding.Default depends on the runtime and platform, so non-ASCII text may produce
            // different bytes, and a different hash, on different systems.
            byte[] source = Encoding.Default.GetBytes(data);
            byte[] hashArray = Md5.ComputeHash(source);
            foreach (byte bytes2 in hashArray)
            {
                // Each of the sixteen MD5 bytes becomes two upper-case hex digits, for example
                // 0x0A gives "0A", so the result is always a 32-character string.
                hash = hash + bytes2.ToString("X2");
            }
            return hash;
        }
    }
}
