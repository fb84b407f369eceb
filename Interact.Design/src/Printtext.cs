/*
 * Holds a question string and an answer string as plain read/write properties with no checks;
 * either may be null.
 */
namespace Interact.Design
{
    public class PrintText
    {
        private string question;
        private string answer;

        public string Question
        {
            get
            {
                return this.question;
            }
            set
            {
                this.question = value;
            }
        }
        public string Answer
        {
            get
            {
                return this.answer;
            }
            set
            {
                this.answer = value;
            }
        }

    }
}
