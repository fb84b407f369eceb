using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Lorvator.Data.Answers;
using Lorvator.Shared;

namespace Lorvator.Data
{
    /// <summary>
    /// A class of participants and, once a session has run, their answers: the in-memory form of
    /// a .qpl participant list and of a .QRX results file. Both are one XML format with the root
    /// ClassDataSet: the list's properties are attributes of the root, followed by the
    /// QuestionList (ActivityID, ActivityName), the Participant elements, Group elements, the
    /// seating layout and the zipped graph data (FlashGraphData/Zip).
    /// </summary>
    [DataContract]
    public class ParticipantList
    {
        [DataMember]
        private Dictionary<string, string> properties = new Dictionary<string, string>();
        private int currentQuestionID = -1;
        private int currentTake = -1;

        public ParticipantList()
        {
            Participants = new BindingList<Participant>();
            Groups = new List<Group>();
            Questions = new List<Question>();
            SpontaneousQuestions = new List<Question>();
            SeatingLayout = new Dictionary<string, Point>();
            ActivityName = string.Empty;
        }

        /// <summary>
        /// Loads a .qpl or .QRX file; an empty name gives an empty list (the participant wizard's new list).
        /// </summary>
        public ParticipantList(string fileName)
            : this()
        {
            FileName = fileName;
            if (fileName != string.Empty)
                Load(XDocument.Load(fileName).Root);
        }

        /// <summary>
        /// An anonymous class: one participant per remote, numbered 1 to classSize.
        /// </summary>
        public ParticipantList(int classSize)
            : this()
        {
            IsAnonymous = true;
            for (int i = 1; i <= classSize; i++)
                CreateParticipant(i, i, string.Empty, string.Empty);
        }

        #region Properties
        [DataMember]
        public BindingList<Participant> Participants { get; set; }
        [DataMember]
        public List<Group> Groups { get; set; }
        [DataMember]
        public List<Question> Questions { get; set; }
        [DataMember]
        public List<Question> SpontaneousQuestions { get; set; }
        [DataMember]
        public Dictionary<string, Point> SeatingLayout { get; set; }
        [DataMember]
        public Guid ActivityID { get; set; }
        [DataMember]
        public string ActivityName { get; set; }
        /// <summary>
        /// The zipped graph files of the session, Base64 (see ZipElement).
        /// </summary>
        [DataMember]
        public string Zip { get; set; }
        [DataMember]
        public bool IsAnonymous { get; set; }
        [DataMember]
        public bool IsSelfForming { get; set; }
        public string FileName { get; set; }

        public string ClassName { get { return GetProperty("ClassName"); } set { SetProperty("ClassName", value); } }
        public string ClassID { get { return GetProperty("ClassID"); } set { SetProperty("ClassID", value); } }
        public string OnlineClassID { get { return GetProperty("OnlineClassID"); } set { SetProperty("OnlineClassID", value); } }
        public string TeacherID { get { return GetProperty("TeacherID"); } set { SetProperty("TeacherID", value); } }
        public string TeacherName { get { return GetProperty("TeacherName"); } set { SetProperty("TeacherName", value); } }

        public int OnlineClassIDNumber
        {
            get
            {
                int id;
                return int.TryParse(OnlineClassID, out id) ? id : 0;
            }
        }

        public int TestNumber
        {
            get { int n; return int.TryParse(GetProperty("TestNumber"), out n) ? n : 0; }
            set { SetProperty("TestNumber", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public bool AutoUpload
        {
            get { return GetProperty("AutoUpload") == bool.TrueString; }
            set { SetProperty("AutoUpload", value.ToString()); }
        }

        public int ClassSize
        {
            get { return Participants.Count; }
        }

        /// <summary>
        /// The number of participants logged in with a keypad or client.
        /// </summary>
        public int CurrentParticipants
        {
            get { return Participants.Count(p => p.LoginTime != null); }
        }

        /// <summary>
        /// The number of participants who answered the question and take last answered.
        /// </summary>
        public int CurrentTakeParticipants
        {
            get { return Participants.Count(p => CurrentAnswer(p) != null); }
        }

        /// <summary>
        /// How many participants gave each answer to the question and take last answered.
        /// </summary>
        public Dictionary<string, int> CurrentResults
        {
            get
            {
                Dictionary<string, int> results = new Dictionary<string, int>();
                foreach (Answer a in Participants.Select(CurrentAnswer).Where(a => a != null))
                {
                    int count;
                    results.TryGetValue(a.Text, out count);
                    results[a.Text] = count + 1;
                }
                return results;
            }
        }
        #endregion

        private Answer CurrentAnswer(Participant p)
        {
            return p.Answers.LastOrDefault(a => a.ID == currentQuestionID && a.TakeNumber == currentTake);
        }

        public void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// Returns null when the list has no such property.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        #region Participants
        public Participant CreateParticipant(int participantID, int remoteID, string firstName, string lastName)
        {
            Participant p = new Participant();
            p.ParticipantID = participantID.ToString(CultureInfo.InvariantCulture);
            p.RemoteID = (short)remoteID;
            p.FirstName = firstName;
            p.LastName = lastName;
            Participants.Add(p);
            return p;
        }

        /// <summary>
        /// A participant for a keypad that logged in with an ID not on the list; it gets the next
        /// free remote number.
        /// </summary>
        public Participant CreateParticipant(string participantID, int serial, string firstName, string lastName)
        {
            Participant p = CreateParticipant(participantID, serial, GetHighestRemote() + 1);
            p.FirstName = firstName;
            p.LastName = lastName;
            return p;
        }

        public Participant CreateParticipant(string participantID, int serial, int remoteID)
        {
            Participant p = new Participant();
            p.ParticipantID = participantID;
            p.Serial = serial;
            p.RemoteID = (short)remoteID;
            p.LoginTime = DateTime.Now;
            Participants.Add(p);
            return p;
        }

        public Participant FindParticipant(string participantID)
        {
            return Participants.FirstOrDefault(p => p.ParticipantID == participantID);
        }

        /// <summary>
        /// The participant whose property has the given value.
        /// </summary>
        public Participant FindParticipant(string property, string value)
        {
            return Participants.FirstOrDefault(p => p.GetProperty(property) == value);
        }

        public Participant FindParticipantByRemoteID(int remoteID)
        {
            return Participants.FirstOrDefault(p => p.RemoteID == remoteID);
        }

        public Participant FindParticipantBySerial(int serial)
        {
            return Participants.FirstOrDefault(p => p.Serial == serial);
        }

        public Participant FindParticipantByOnlineID(string onlineID)
        {
            return FindParticipant("OnlineID", onlineID);
        }

        public Group FindParticipantGroup(Participant participant)
        {
            return Groups.FirstOrDefault(g => g.Participants.Any(p => p.ParticipantID == participant.ParticipantID));
        }

        /// <summary>
        /// Returns an empty string for a remote nobody uses.
        /// </summary>
        public string GetParticipantName(int remoteID)
        {
            Participant p = FindParticipantByRemoteID(remoteID);
            return p == null ? string.Empty : p.Name;
        }

        public short GetHighestRemote()
        {
            return Participants.Count == 0 ? (short)0 : Participants.Max(p => p.RemoteID);
        }

        /// <summary>
        /// The highest numeric ParticipantID; 0 when no participant has a numeric ID.
        /// </summary>
        public ulong GetHighestParticipantID()
        {
            ulong highest = 0, id;
            foreach (Participant p in Participants)
                if (ulong.TryParse(p.ParticipantID, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && id > highest)
                    highest = id;
            return highest;
        }

        /// <summary>
        /// A participant whose remote number is not yet taken by a keypad (no serial, or 0 or -1).
        /// </summary>
        public Participant GetParticipantWithNextAvailalbleRemoteNumber()
        {
            return Participants.FirstOrDefault(p => p.RemoteID > 0 && (p.Serial == null || p.Serial == 0 || p.Serial == -1));
        }
        #endregion

        #region Login
        /// <summary>
        /// Logs a keypad in under a participant ID. NotFound: the ID is not on the list. Exists:
        /// another keypad is logged in with it. Roaming: the participant is known and now uses
        /// this keypad; remoteID is set to the participant's remote ID in both of the last cases.
        /// </summary>
        public LoginResult Login(int serial, string participantID, ref short remoteID)
        {
            Participant p = FindParticipant(participantID);
            if (p == null)
                return LoginResult.NotFound;

            remoteID = p.RemoteID;
            if (p.LoginTime != null && p.Serial != null && p.Serial != serial)
                return LoginResult.Exists;

            p.Serial = serial;
            p.LoginTime = DateTime.Now;
            return LoginResult.Roaming;
        }

        /// <summary>
        /// Logs a keypad in by its serial: a keypad already on the list keeps its remote ID, else it
        /// takes the participant with the desired remote ID, else, when adding is allowed, a new
        /// participant is made. Returns -1 when the keypad gets no remote ID.
        /// </summary>
        public short LoginRemote(int serial, bool addParticipants, short desiredID)
        {
            Participant p = FindParticipantBySerial(serial);
            if (p == null && desiredID > 0)
            {
                p = FindParticipantByRemoteID(desiredID);
                if (p != null && p.Serial != null && p.Serial != 0 && p.Serial != -1)
                    p = null;
            }
            if (p == null)
            {
                if (!addParticipants)
                    return -1;
                short remoteID = desiredID > 0 && FindParticipantByRemoteID(desiredID) == null ? desiredID : (short)(GetHighestRemote() + 1);
                p = CreateParticipant(remoteID.ToString(CultureInfo.InvariantCulture), serial, remoteID);
            }
            p.Serial = serial;
            p.LoginTime = DateTime.Now;
            return p.RemoteID;
        }
        #endregion

        #region Answers
        /// <summary>
        /// Records an answer of the participant on the remote. An answer already given to the
        /// question in this take is replaced only when changed answers are allowed.
        /// </summary>
        public void RecordAnswer(int questionID, int remoteID, string answer, bool allowChangedAnswers, bool isSpontaneousQuestion = false, int take = 0, int responseTime = 0)
        {
            Participant p = FindParticipantByRemoteID(remoteID);
            if (p == null)
                return;

            List<Answer> answers = isSpontaneousQuestion ? p.SpontaneousAnswers : p.Answers;
            Answer old = answers.LastOrDefault(a => a.ID == questionID && a.TakeNumber == take);
            if (old != null)
            {
                if (!allowChangedAnswers)
                    return;
                answers.Remove(old);
            }

            Answer a = new Answer();
            a.ID = questionID;
            a.TakeNumber = take;
            a.ResponseTime = responseTime;
            a.Text = answer;
            answers.Add(a);

            if (!isSpontaneousQuestion)
            {
                currentQuestionID = questionID;
                currentTake = take;
            }
        }

        private ParticipantAnswer ToParticipantAnswer(Participant p, Question q, Answer a)
        {
            ParticipantAnswer result = new ParticipantAnswer();
            result.RemoteID = p.RemoteID;
            result.ID = q.QuestionID;
            result.Type = q.Type;
            result.Answer = a.Text;
            if (string.IsNullOrEmpty(q.Answer) && q.AdvancedAnswer == null)
                result.Feedback = Feedback.NotGraded;
            else
            {
                int points;
                result.Feedback = q.CheckAnswer(a.Text, out points) == Answers.AnswerStatus.Correct ? Feedback.Confirm : Feedback.Reject;
            }
            return result;
        }

        /// <summary>
        /// The answer of the participant on the remote to the presentation's question with the
        /// given number (0-based, in presentation order), or null.
        /// </summary>
        public ParticipantAnswer GetParticipantAnswer(int remoteID, int questionNumber, IPresentation presentation)
        {
            Participant p = FindParticipantByRemoteID(remoteID);
            if (p == null || presentation == null || questionNumber < 0 || questionNumber >= presentation.Questions.Count)
                return null;
            Question q = presentation.Questions[questionNumber];
            Answer a = p.GetAnswer(q.QuestionID);
            return a == null ? null : ToParticipantAnswer(p, q, a);
        }

        /// <summary>
        /// The answer the participant on the remote gave last to a question of the presentation,
        /// or null.
        /// </summary>
        public ParticipantAnswer GetLastAnswer(int remoteID, IPresentation presentation)
        {
            Participant p = FindParticipantByRemoteID(remoteID);
            if (p == null || presentation == null)
                return null;
            for (int i = p.Answers.Count - 1; i >= 0; i--)
            {
                Question q = presentation.GetQuestion(p.Answers[i].ID);
                if (q != null)
                    return ToParticipantAnswer(p, q, p.Answers[i]);
            }
            return null;
        }

        /// <summary>
        /// Points the participant earned over the questions.
        /// </summary>
        public int GetParticipantScore(List<Question> questions, string participantID)
        {
            Participant p = FindParticipant(participantID);
            int score = 0;
            if (p == null)
                return 0;
            foreach (Question q in questions)
            {
                Answer a = p.GetAnswer(q.QuestionID);
                int points;
                if (a != null && q.CheckAnswer(a.Text, out points) != Answers.AnswerStatus.Incorrect)
                    score += points;
            }
            return score;
        }

        /// <summary>
        /// The participant's score on the presentation in percent of its total points.
        /// </summary>
        public string GetScore(IPresentation presentation, int remoteID)
        {
            Participant p = FindParticipantByRemoteID(remoteID);
            int total = presentation.TotalPoints;
            if (p == null || total == 0)
                return "0";
            return (GetParticipantScore(presentation.Questions, p.ParticipantID) * 100 / total).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gives each participant's answer to the question the points it earned as game points.
        /// The scoring option goes to the game with the totals (GamePoints_Total), which weighs
        /// them.
        /// </summary>
        public void GamePoints_Update(Question question, int scoringOption)
        {
            foreach (Participant p in Participants)
            {
                Answer a = p.GetAnswer(question.QuestionID);
                int points;
                if (a != null && question.CheckAnswer(a.Text, out points) != Answers.AnswerStatus.Incorrect)
                    a.GamePoints = points;
            }
        }

        /// <summary>
        /// Each participant's points for the question and the game points over all questions.
        /// </summary>
        public List<ParticipantGamePoints> GamePoints_Total(Question question)
        {
            List<ParticipantGamePoints> result = new List<ParticipantGamePoints>();
            foreach (Participant p in Participants)
            {
                ParticipantGamePoints gp = new ParticipantGamePoints();
                gp.RemoteID = p.RemoteID;
                gp.ParticipantID = p.ParticipantID;
                gp.GamePoints_Total = gp.Points_Total = p.Answers.Sum(a => a.GamePoints);
                Answer current = question == null ? null : p.GetAnswer(question.QuestionID);
                if (current != null)
                {
                    int points;
                    gp.IsCorrectAnswer = question.CheckAnswer(current.Text, out points) == Answers.AnswerStatus.Correct;
                    gp.Points_Current = points;
                    gp.GamePoints_Current = current.GamePoints;
                    gp.ResponseTime = current.ResponseTime;
                }
                result.Add(gp);
            }
            return result;
        }
        #endregion

        #region Merge
        /// <summary>
        /// Adds the answers of another results file of the same activity: answers to questions a
        /// participant has not answered here, and, with insertMissing, the participants missing
        /// here. Returns false for results of another activity.
        /// </summary>
        public bool Merge(ParticipantList other, bool insertMissing)
        {
            if (other.ActivityID != ActivityID)
                return false;
            foreach (Question q in other.Questions)
                if (!Questions.Any(x => x.QuestionID == q.QuestionID))
                    Questions.Add(q);
            foreach (Participant p in other.Participants)
            {
                Participant mine = FindParticipant(p.ParticipantID);
                if (mine == null)
                {
                    if (insertMissing)
                        Participants.Add(p);
                    continue;
                }
                foreach (Answer a in p.Answers)
                    if (mine.GetAnswer(a.ID) == null)
                        mine.Answers.Add(a);
            }
            return true;
        }
        #endregion

        #region XML
        private void Load(XElement root)
        {
            foreach (XAttribute attribute in root.Attributes())
                properties[attribute.Name.LocalName] = attribute.Value;
            IsAnonymous = GetProperty("IsAnonymous") == bool.TrueString;
            IsSelfForming = GetProperty("IsSelfForming") == bool.TrueString;
            properties.Remove("IsAnonymous");
            properties.Remove("IsSelfForming");

            XElement questionList = root.Element("QuestionList");
            if (questionList != null)
            {
                ActivityID = questionList.Attribute("ActivityID") != null ? new Guid((string)questionList.Attribute("ActivityID")) : Guid.Empty;
                ActivityName = (string)questionList.Attribute("ActivityName") ?? string.Empty;
                Questions.AddRange(questionList.Elements("Question").Select(Question.FromXElement));
            }
            if (root.Element("SpontaneousQuestionList") != null)
                SpontaneousQuestions.AddRange(root.Element("SpontaneousQuestionList").Elements("Question").Select(Question.FromXElement));

            foreach (XElement x in root.Elements("Participant"))
                Participants.Add(Participant.FromXElement(x));

            foreach (XElement x in root.Elements("Group"))
            {
                Group g = new Group((string)x.Attribute("Name"), (uint)x.Attribute("GroupNumber"));
                foreach (XElement member in x.Elements("Member"))
                {
                    Participant p = FindParticipant((string)member.Attribute("ParticipantID"));
                    if (p != null)
                        g.Participants.Add(p);
                }
                Groups.Add(g);
            }

            foreach (XElement x in root.Elements("Seat"))
                SeatingLayout[(string)x.Attribute("ParticipantID")] = new Point((int)x.Attribute("X"), (int)x.Attribute("Y"));

            XElement zip = root.Element("FlashGraphData");
            if (zip != null)
                Zip = (string)zip.Element("Zip");
        }

        public XElement ToXElement()
        {
            XElement root = new XElement("ClassDataSet", new XAttribute("Date", DateTime.Now.ToString(CultureInfo.InvariantCulture)));
            foreach (KeyValuePair<string, string> kvp in properties)
                if (kvp.Value != null && kvp.Key != "Date")
                    root.Add(new XAttribute(kvp.Key, kvp.Value));
            if (IsAnonymous)
                root.Add(new XAttribute("IsAnonymous", bool.TrueString));
            if (IsSelfForming)
                root.Add(new XAttribute("IsSelfForming", bool.TrueString));

            root.Add(new XElement("QuestionList",
                new XAttribute("ActivityID", ActivityID),
                new XAttribute("ActivityName", ActivityName ?? string.Empty),
                Questions.Select(q => q.ToXElement())));
            if (SpontaneousQuestions.Count > 0)
                root.Add(new XElement("SpontaneousQuestionList", SpontaneousQuestions.Select(q => q.ToXElement())));
            root.Add(Participants.Select(p => p.ToXElement()));
            root.Add(Groups.Select(g => new XElement("Group",
                new XAttribute("Name", g.Name ?? string.Empty),
                new XAttribute("GroupNumber", g.GroupNumber),
                g.Participants.Select(p => new XElement("Member", new XAttribute("ParticipantID", p.ParticipantID))))));
            root.Add(SeatingLayout.Select(kvp => new XElement("Seat",
                new XAttribute("ParticipantID", kvp.Key), new XAttribute("X", kvp.Value.X), new XAttribute("Y", kvp.Value.Y))));
            if (!string.IsNullOrEmpty(Zip))
                root.Add(new XElement("FlashGraphData", new XElement("Zip", Zip)));
            return root;
        }

        public void Save(string fileName)
        {
            new XDocument(ToXElement()).Save(fileName);
            FileName = fileName;
        }

        /// <summary>
        /// The results of a session of the presentation: its questions, the participants'
        /// answers and, when asked for, the quick surveys (spontaneous questions), who attended
        /// (Attended: logged in) and how engaged each was (Answered: number of answers).
        /// </summary>
        public XDocument SaveResults(IPresentation presentation, List<Question> quickSurveys, bool addAttendance, bool addEngagement)
        {
            Questions = new List<Question>(presentation.Questions);
            ActivityID = presentation.ActivityID;
            ActivityName = presentation.ActivityName;
            TestNumber = presentation.TestNumber;
            if (quickSurveys != null)
                SpontaneousQuestions = new List<Question>(quickSurveys);

            XElement root = ToXElement();
            foreach (XElement x in root.Elements("Participant"))
            {
                Participant p = FindParticipant((string)x.Attribute("ParticipantID"));
                if (addAttendance)
                    x.Add(new XAttribute("Attended", p.LoginTime != null));
                if (addEngagement)
                    x.Add(new XAttribute("Answered", p.Answers.Count));
            }
            return new XDocument(root);
        }

        /// <summary>
        /// Saves a markup file: the presentation's questions as an answer key with no
        /// participants. With temporary set the file is not remembered as this list's file.
        /// </summary>
        public void SaveMarkup(string fileName, IPresentation presentation, bool temporary)
        {
            Questions = new List<Question>(presentation.Questions);
            ActivityID = presentation.ActivityID;
            ActivityName = presentation.ActivityName;
            TestNumber = presentation.TestNumber;
            string oldFileName = FileName;
            Save(fileName);
            if (temporary)
                FileName = oldFileName;
        }
        #endregion
    }
}
