/*
 * Holds an answer as one default AnswerValue plus a list of alternate AnswerValues, where each
 * value is a string with a units string. Both classes deep-copy through a copy constructor, and
 * Clone simply calls that constructor, so a cloned Answer never shares AnswerValue objects with
 * its source.
 */
using System;
using System.Collections.Generic;

namespace Interact.Design
{
    [Serializable()]
    public class Answer : ICloneable
    {
        #region Member Variables
        private AnswerValue m_default = new AnswerValue();
        private List<AnswerValue> m_alternates = new List<AnswerValue>();
        #endregion

        #region Public Properties
        public AnswerValue Default
        {
            get { return m_default; }
            set { m_default = value; }
        }

        /// <summary>
        /// There is no setter, so alternates are changed by editing this list in place.
        /// </summary>
        public List<AnswerValue> Alternates
        {
            get { return m_alternates; }
        }
        #endregion

        public Answer()
        {
        }

        #region Public Methods
        public Answer(Answer objectToCopy)
        {
            // Each value is cloned, not shared, so editing the copy's Default or Alternates leaves
            // the source untouched; the source's Default must be non-null here.
            m_default = objectToCopy.m_default.Clone() as AnswerValue;
            foreach (AnswerValue answerValue in objectToCopy.Alternates)
                m_alternates.Add(answerValue.Clone() as AnswerValue);
        }

        #region ICloneable Members

        public object Clone()
        {
            return new Answer(this);
        }

        #endregion
        #endregion
    }

    [Serializable()]
    public class AnswerValue : ICloneable
    {
        #region Member Variables
        private string m_value = string.Empty;
        private string m_units = string.Empty;
        #endregion

        #region Public Properties
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public string Units
        {
            get { return m_units; }
            set { m_units = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Copies both strings; strings are immutable, so this is already a full deep copy.
        /// </summary>
        public AnswerValue(AnswerValue objectToCopy)
        {
            m_value = objectToCopy.Value;
            m_units = objectToCopy.Units;
        }

        public AnswerValue()
        {
        }

        #region ICloneable Members

        public object Clone()
        {
            return new AnswerValue(this);
        }

        #endregion
        #endregion
    }
}
