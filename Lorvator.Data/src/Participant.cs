using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Lorvator.Data
{
    /// <summary>
    /// One person on a participant list: identity, keypad, login state, extra properties and the
    /// answers recorded during a session. Stored as a Participant element of a ClassDataSet
    /// (.qpl lists and .QRX results); its answers are the Question elements under Questions.
    /// </summary>
    [DataContract]
    public class Participant : INotifyPropertyChanged
    {
        private bool requestingHelp;
        private bool isCollaborating;
        private bool canCollaborate;

        public Participant()
        {
            this.ParticipantID = string.Empty;
            this.FirstName = string.Empty;
            this.LastName = string.Empty;
            this.Properties = new Dictionary<string, string>();
            this.Answers = new List<Answer>();
            this.SpontaneousAnswers = new List<Answer>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember]
        public string ParticipantID { get; set; }
        [DataMember]
        public short RemoteID { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public uint Ability { get; set; }
        [DataMember]
        public int PickChance { get; set; }
        /// <summary>
        /// The keypad serial number the participant is logged in with; null when none.
        /// </summary>
        [DataMember]
        public int? Serial { get; set; }
        [DataMember]
        public DateTime? LoginTime { get; set; }
        [DataMember]
        public int TestNumber { get; set; }
        /// <summary>
        /// Extra columns of the list (for example OnlineID, UniqueID).
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Properties { get; set; }
        [DataMember]
        public List<Answer> Answers { get; set; }
        [DataMember]
        public List<Answer> SpontaneousAnswers { get; set; }

        public string Name
        {
            get { return (FirstName + " " + LastName).Trim(); }
        }

        /// <summary>
        /// The participant's name, as lists show it (023's MarkingGridForm names its rows so).
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public string OnlineID
        {
            get { return GetProperty("OnlineID"); }
            set { SetProperty("OnlineID", value); }
        }

        public bool RequestingHelp
        {
            get { return requestingHelp; }
            set { requestingHelp = value; OnPropertyChanged("RequestingHelp"); }
        }

        public bool IsCollaborating
        {
            get { return isCollaborating; }
            set { isCollaborating = value; OnPropertyChanged("IsCollaborating"); }
        }

        public bool CanCollaborate
        {
            get { return canCollaborate; }
            set { canCollaborate = value; OnPropertyChanged("CanCollaborate"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        public void SetProperty(string name, string value)
        {
            Properties[name] = value;
        }

        /// <summary>
        /// Returns null when the participant has no such property.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            return Properties.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// The latest answer recorded for the question, or null.
        /// </summary>
        public Answer GetAnswer(int questionID)
        {
            return Answers.LastOrDefault(a => a.ID == questionID);
        }

        public Answer GetSpontaneousAnswer(int spontaneousQuestionNumber)
        {
            return SpontaneousAnswers.LastOrDefault(a => a.ID == spontaneousQuestionNumber);
        }

        public XElement ToXElement()
        {
            XElement x = new XElement("Participant",
                new XAttribute("ParticipantID", ParticipantID ?? string.Empty),
                new XAttribute("RemoteID", RemoteID),
                new XAttribute("FirstName", FirstName ?? string.Empty),
                new XAttribute("LastName", LastName ?? string.Empty),
                new XAttribute("Ability", Ability),
                new XAttribute("PickChance", PickChance),
                new XAttribute("TestNumber", TestNumber));
            if (Serial != null)
                x.Add(new XAttribute("Serial", Serial.Value));
            if (LoginTime != null)
                x.Add(new XAttribute("LoginTime", LoginTime.Value));
            foreach (KeyValuePair<string, string> kvp in Properties)
                x.Add(new XElement("Property", new XAttribute("Name", kvp.Key), new XAttribute("Value", kvp.Value ?? string.Empty)));
            x.Add(new XElement("Questions", Answers.Select(a => a.ToXElement())));
            if (SpontaneousAnswers.Count > 0)
                x.Add(new XElement("SpontaneousQuestions", SpontaneousAnswers.Select(a => a.ToXElement())));
            return x;
        }

        public static Participant FromXElement(XElement x)
        {
            Participant p = new Participant();
            p.ParticipantID = (string)x.Attribute("ParticipantID") ?? string.Empty;
            p.RemoteID = (short?)x.Attribute("RemoteID") ?? 0;
            p.FirstName = (string)x.Attribute("FirstName") ?? string.Empty;
            p.LastName = (string)x.Attribute("LastName") ?? string.Empty;
            p.Ability = (uint?)x.Attribute("Ability") ?? 0;
            p.PickChance = (int?)x.Attribute("PickChance") ?? 0;
            p.TestNumber = (int?)x.Attribute("TestNumber") ?? 0;
            p.Serial = (int?)x.Attribute("Serial");
            p.LoginTime = (DateTime?)x.Attribute("LoginTime");
            foreach (XElement property in x.Elements("Property"))
                p.Properties[(string)property.Attribute("Name")] = (string)property.Attribute("Value");
            if (x.Element("Questions") != null)
                p.Answers.AddRange(x.Element("Questions").Elements("Question").Select(Answer.FromXElement));
            if (x.Element("SpontaneousQuestions") != null)
                p.SpontaneousAnswers.AddRange(x.Element("SpontaneousQuestions").Elements("Question").Select(Answer.FromXElement));
            return p;
        }
    }
}
