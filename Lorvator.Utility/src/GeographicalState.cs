namespace Lorvator.Utility
{
    /// <summary>
    /// Geographical State Class contains common geograpical information
    /// and information about the common core standards used in the United States.
    /// </summary>
    public class GeographicalState
    {
        /// <summary>
        /// Display name of the state; no value is checked or required here.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        public string Abbreviation
        {
            get;
            set;
        }

        /// <summary>
        /// True when the state permits the common core standards.
        /// </summary>
        public bool CommonCoreAllowed
        {
            get;
            set;
        }
    }
}
