using System.Runtime.Serialization;

namespace Lorvator.Services
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "PresentationStatus", Namespace = "http://schemas.datacontract.org/2004/07/Lorvator.Services")]
    public class PresentationStatus : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private PresentationState PresentationStateField;
        private int QuestionNumberField;
        private int SpontaneousQuestionNumberField;
        private int numberOfResponsesToCurrentQuestion;
        private int numberOfLoggedInParticipants;

        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [DataMember]
        public PresentationState PresentationState
        {
            get { return this.PresentationStateField; }
            set { this.PresentationStateField = value; }
        }

        [DataMember]
        public int QuestionNumber
        {
            get { return this.QuestionNumberField; }
            set { this.QuestionNumberField = value; }
        }

        [DataMember]
        public int SpontaneousQuestionNumber
        {
            get { return this.SpontaneousQuestionNumberField; }
            set { this.SpontaneousQuestionNumberField = value; }
        }

        [DataMember]
        public int NumberOfResponsesToCurrentQuestion
        {
            get { return numberOfResponsesToCurrentQuestion; }
            set { numberOfResponsesToCurrentQuestion = value; }
        }

        [DataMember]
        public int NumberOfLoggedInParticipants
        {
            get { return numberOfLoggedInParticipants; }
            set { numberOfLoggedInParticipants = value; }
        }
    }
}
