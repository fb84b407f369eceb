using System;
using System.Collections.Generic;
using System.Drawing;

namespace Interact.Design
{
    /// <summary>
    /// An undo step. OnUndo reverses it and returns the action that reverses the undo (redo), or
    /// null when none can be formed.
    /// </summary>
    public abstract class HistoryAction
    {
        private string name;
        private Image image;

        public string Name
        {
            get { return this.name; }
        }

        public Image Image
        {
            get { return this.image; }
        }

        public HistoryAction(string name, Image image)
        {
            this.name = name;
            this.image = image;
        }

        protected abstract HistoryAction OnUndo();

        public HistoryAction PerformUndo()
        {
            return OnUndo();
        }
    }

    /// <summary>
    /// The state an undo step keeps.
    /// </summary>
    [Serializable]
    public abstract class HistoryActionData : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Several undo steps taken as one; they are undone last first.
    /// </summary>
    public class CompoundHistoryAction : HistoryAction
    {
        private HistoryAction[] actions;

        public CompoundHistoryAction(string name, Image image, HistoryAction[] actions)
            : base(name, image)
        {
            this.actions = actions;
        }

        protected override HistoryAction OnUndo()
        {
            List<HistoryAction> inverse = new List<HistoryAction>();
            for (int i = actions.Length - 1; i >= 0; i--)
            {
                HistoryAction a = actions[i].PerformUndo();
                if (a != null)
                    inverse.Add(a);
            }
            return new CompoundHistoryAction(Name, Image, inverse.ToArray());
        }
    }

    /// <summary>
    /// The workspace's undo and redo stacks.
    /// </summary>
    public class HistoryStack
    {
        private Stack<HistoryAction> undoStack = new Stack<HistoryAction>();
        private Stack<HistoryAction> redoStack = new Stack<HistoryAction>();

        public event EventHandler Changed;

        public bool CanUndo
        {
            get { return undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return redoStack.Count > 0; }
        }

        /// <summary>The steps Undo would undo, the latest first.</summary>
        public IEnumerable<HistoryAction> UndoActions
        {
            get { return undoStack; }
        }

        public void PushNewAction(HistoryAction action)
        {
            undoStack.Push(action);
            redoStack.Clear();
            OnChanged();
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            HistoryAction redo = undoStack.Pop().PerformUndo();
            if (redo != null)
                redoStack.Push(redo);
            OnChanged();
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            HistoryAction undo = redoStack.Pop().PerformUndo();
            if (undo != null)
                undoStack.Push(undo);
            OnChanged();
        }

        public void Clear()
        {
            undoStack.Clear();
            redoStack.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
