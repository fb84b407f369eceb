using System;

namespace Lorvator.Flash.Graph.Html
{
    /// <summary>
    /// Simple data structure that contains a label and a value that is a simple integer.
    /// </summary>
    public class ChartSet : IEquatable<ChartSet>, IComparable<ChartSet>
    {
        public string Label { get; set; }
        public int Value { get; set; }

 /// <summary>
 /// Create a chart set for HTML reporting
 /// </summary>
 public ChartSet(string label, int value)
        {
            Label = label;
            Value = value;
        }

        /// <summary>
        /// Returns Label and Value as a formatted string.
        /// </summary>
        public override string ToString() => $"Label: {Label}   Value: {Value}";

        /// <summary>
        /// Returns True if the Labels are the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            ChartSet objAsChartSet = obj as ChartSet;
            if (objAsChartSet == null) return false;
            else return Equals(objAsChartSet);
        }

        
        /// <summary>
        /// Hashes the label alone so that items equal by label share a hash code, which is needed
        /// for correct behaviour as dictionary keys.
        /// </summary>
        public override int GetHashCode() => Label.GetHashCode();

        /// <summary>
        /// Value is ignored, so two items with different values still count as equal.
        /// </summary>
        public bool Equals(ChartSet other)
        {
            if (other == null) return false;
            return (this.Label.Equals(other.Label));
        }

        public int CompareTo(ChartSet other)
        {
            // A null item sorts before any item, as the usual CompareTo rule expects.
            if (other == null) return 1;
            // Orders by the label alone, so items with the same label sort as equal whatever their
            // values.
            return this.Label.CompareTo(other.Label);
        }

    }
}
