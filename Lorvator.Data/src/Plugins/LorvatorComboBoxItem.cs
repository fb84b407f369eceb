/*
 * Holds the enable flag, name, text and arbitrary tag that ILorvatorElement requires, with no
 * logic of its own.
 */
using System;

namespace Lorvator.Data.Plugins
{
    public class LorvatorComboBoxItem : ILorvatorElement
    {
        #region ILorvatorElement Members
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public Object Tag { get; set; }
        #endregion
    }
}
