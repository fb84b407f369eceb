/*
 * Holds the measurements for one displayed line of RTF text, filled in by QAPConverter during a
 * measurement pass.
 */
namespace DallaZo
{
    /// <summary>
    /// Height and length are set on every entry. Font size and percentage are set only on the first
    /// two entries, and leading only on the first.
    /// </summary>
    public class TextLineInfo
    {
        /// <summary>
        /// Line height as a percentage of the largest font size in pixels.
        /// </summary>
        double lineHeightPercentage;
        public double LineHeightPercentage
        {
            get { return lineHeightPercentage; }
            set { lineHeightPercentage = value; }
        }

        int internalLeading;
        public int InternalLeading
        {
            get { return internalLeading; }
            set { internalLeading = value; }
        }

        int externalLeading;
        public int ExternalLeading
        {
            get { return externalLeading; }
            set { externalLeading = value; }
        }

        /// <summary>
        /// Sum of internal and external leading, computed on each read.
        /// </summary>
        public int TotalLeading
        {
            get { return internalLeading + externalLeading; }
        }

        double maxFontSize;
        public double MaxFontSize
        {
            get { return maxFontSize; }
            set { maxFontSize = value; }
        }
        
        int lineHeight;
        public int LineHeight
        {
            get { return lineHeight; }
            set { lineHeight = value; }
        }

        /// <summary>
        /// Number of characters from this line's start to the next line's start.
        /// </summary>
        int lineLength;
        public int LineLength
        {
            get { return lineLength; }
            set { lineLength = value; }
        }

    }
}
