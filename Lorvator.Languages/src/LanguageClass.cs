/*
 * Holds one record of four values (an integer ID, an English string, an Other string and a culture
 * name) as plain get/set properties over private fields, with no checks or shared state.
 */
namespace Lorvator.Languages
{
    public class LanguageClass
    {
        private int mID;
        public int ID
        {
            get { return mID; }
            set { mID = value; }
        }

        /// <summary>
        /// Unset string fields stay null, and the setters store any value they are given, including
        /// null or empty.
        /// </summary>
        private string mEnglish;
        public string English
        {
            get { return mEnglish; }
            set { mEnglish = value; }
        }

        private string mOther;
        public string Other
        {
            get { return mOther; }
            set { mOther = value; }
        }

        private string mCultureName;
        public string CultureName
        {
            get { return mCultureName; }
            set { mCultureName = value; }
        }
    }
}
