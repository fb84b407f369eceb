namespace Interact.Design.Base
{
    /// <summary>Two values carried together.</summary>
    public class Pair<TFirst, TSecond>
    {
        private TFirst first;
        private TSecond second;

        public Pair(TFirst first, TSecond second)
        {
            this.first = first;
            this.second = second;
        }

        public TFirst First
        {
            get { return first; }
        }

        public TSecond Second
        {
            get { return second; }
        }
    }
}
