/*
 * Equality comparer for Question that treats two questions as equal when their GetHashCode results
 * match, so Distinct with this comparer keeps only one of any questions sharing a hash.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Media;

namespace Lorvator.Data
{
    public class QuestionComparer : IEqualityComparer<Question>
    {
        #region IEqualityComparer<Question> Members

        /// <summary>
        /// Neither argument may be null, because GetHashCode is called on both.
        /// </summary>
        public bool Equals(Question x, Question y)
        {
            if (x.GetHashCode() == y.GetHashCode())
                return true;
            else return false;
        }
        #region IEqualityComparer<T> Members


        public int GetHashCode(Question obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        #endregion
    }

}
