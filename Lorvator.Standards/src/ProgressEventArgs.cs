/*
 * Event data for progress reporting: a value with minimum and maximum, a message and a progress
 * event type, each in a private field behind a plain get and set property. Nothing checks ranges,
 * so Value can lie outside Min and Max.
 */
using System;

namespace Lorvator.Standards
{
    public class ProgressEventArgs:EventArgs
    {
        private int iValue;
        private int iMin;
        private int iMax;
        private string sText;
        private ProgressEventType eType;
        public int Value
        {
            get { return iValue; }
            set { iValue = value; }
        }
        public int Min
        {
            get { return iMin; }
            set { iMin = value; }
        }
        public int Max
        {
            get { return iMax; }
            set { iMax = value; }
        }
        public string Text
        {
            get { return sText; }
            set { sText = value; }
        }
        public ProgressEventType Type
        {
            get { return eType; }
            set { eType = value; }
        }
    }
}
