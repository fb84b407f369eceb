/*
 * Carries an event name, an element name and a value as three strings, each starting as an empty
 * string so reads return empty rather than null until set.
 */
namespace Lorvator.Flash.ExternalInterface
{
    public class FlashReturnValue
    {
        private string _eventName = "";

        public string EventName
        {
            get { return _eventName; }
            set { _eventName = value; }
        }

        private string _element = "";

        public string Element
        {
            get { return _element; }
            set { _element = value; }
        }

        private string _value = "";

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
