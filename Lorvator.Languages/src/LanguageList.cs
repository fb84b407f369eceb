/*
 * Pairs a culture name with a description as two get/set properties over private fields; nothing
 * is checked, and both stay null until set.
 */
namespace Lorvator.Languages
{
    public class LanguageList
    {
        private string mCultureName;
        public string CultureName
        {
            get { return mCultureName; }
            set { mCultureName = value; }
        }

        private string mDescription;
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }
    }
}
