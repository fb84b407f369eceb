namespace BravaTor.Legacy
{
    /// <summary>
    /// A Range of product codes in products.qdt: Min is in it, Max is not. Empty when no range is found.
    /// </summary>
    public struct ProductCodeRange
    {
        public static readonly ProductCodeRange Empty = new ProductCodeRange();

        public int Min { get; set; }
        public int Max { get; set; }

        public ProductCodeRange(int min, int max) : this()
        {
            Min = min;
            Max = max;
        }
    }
}
