namespace Interact.Design
{
    /// <summary>
    /// An item of a list bound to a combo box: its text, its value and the index of its image.
    /// </summary>
    public class GenericList
    {
        public GenericList(string display, int id, int index)
        {
            Display = display;
            ID = id;
            Index = index;
        }

        public string Display { get; private set; }

        public int ID { get; private set; }

        public int Index { get; private set; }
    }
}
