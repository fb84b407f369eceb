using System;
using System.Windows.Forms;
using System.Collections;                   // IComparer

namespace Lorvator.ActionPoint.Forms.PopUps
{
    // pass in the column to compare
    // we need to create a constructor for that
    internal class ListViewItemComparer : IComparer
    {
        private int col;
        private SortOrder order;
        public ListViewItemComparer()
        {
            col = 0;
            order = SortOrder.Ascending;
        }
        /// <summary>
        /// column is a zero-based index into each item's SubItems.
        /// </summary>
        public ListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }

        /// <summary>
        /// Both arguments must be ListViewItems with a subitem at index col. Text is compared as
        /// strings, culture-sensitive, so "10" sorts before "9".
        /// </summary>
        public int Compare(object x, object y)
        {
            int returnVal = -1;
            returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);

            // Determine whether the sort order is descending.
            if (order == SortOrder.Descending)
                // Invert the value returned by String.Compare.
                returnVal *= -1;

            return returnVal;
        }
    }	// end class ListViewItemComparer

}
