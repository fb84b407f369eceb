/*
 * Progress dialog contract: set a range, a label and a value or step, with optional cancelling.
 */
using System;

namespace Lorvator.ActionPoint
{
    public interface IProgressForm
    {
        #region methods
        void ShowCancelButton(bool hasCancel);
        void Label(string label);
        void Setup(int min, int max);
        void Value(int value);
        void StepSize(int step);
        void Step();
        event EventHandler CancelEvent;
        #endregion
    }
}
