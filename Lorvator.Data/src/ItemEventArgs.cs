/*
 * Event data carrying an item's display text, its value and its index. Constructors that take no
 * value copy the text into ItemValue, and those that take no index set ItemIndex to -1. The
 * parameterless form gives empty strings and -1.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace Lorvator.Data
{
    public class ItemEventArgs : EventArgs
    {
        #region Class Variables

        private string _ItemText;
        private string _ItemValue;
        private int _ItemIndex;

        #endregion

        #region Constructors

        public ItemEventArgs()
        {
            ItemText = "";
            ItemValue = "";
            ItemIndex = -1;
        }

        /// <summary>
        /// Keeps text and value separate, for example a shown "Yes" with a stored "Y".
        /// </summary>
        public ItemEventArgs(string itemText, string itemvalue)
        {
            ItemText = itemText;
            ItemValue = itemvalue;
            ItemIndex = -1;
        }

        public ItemEventArgs(string itemText)
        {
            ItemText = itemText;
            ItemValue = itemText;
            ItemIndex = -1;
        }
        /// <summary>
        /// Only constructor that sets an index; ItemValue still mirrors the text.
        /// </summary>
        public ItemEventArgs(string itemText, int index)
        {
            ItemText = itemText;
            ItemValue = itemText;
            ItemIndex = index;
        }
        #endregion

        #region Properties
        public string ItemText
        {
            get
            {
                return _ItemText;
            }
            set
            {
                _ItemText = value;
            }
        }

        public string ItemValue
        {
            get
            {
                return _ItemValue;
            }
            set
            {
                _ItemValue = value;
            }
        }
        public int ItemIndex
        {
            get
            {
                return _ItemIndex;
            }
            set
            {
                _ItemIndex = value;
            }
        }


        #endregion
    }

}
