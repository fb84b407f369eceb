/*
 * Wraps a web-service class record, copying its ID and name once at construction; the name can
 * then be renamed through Text while the ID stays read-only.
 */
using APOWS = Interact.WebServices.APOWS;

namespace ActionPointOnline
{
    public class APOClass
    {
        private string guid;
        private string name;

        public APOClass(APOWS.Class apoClass)
        {
            this.guid = apoClass.ClassID;
            this.name = apoClass.ClassName;
        }

        /// <summary>
        /// Returns the same field as Text, so a rename through Text also changes the string form.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public string Text
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string ClassID
        {
            get
            {
                return guid;
            }
        }
    }
}
