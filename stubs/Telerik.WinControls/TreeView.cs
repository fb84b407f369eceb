// Stands in for Telerik UI for WinForms (not served by any registry): the tree view, built on the
// plain TreeView, with its drag and edit events. Written from the project's callers only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadTreeNode : TreeNode
    {
        public RadTreeNode() { }
        public RadTreeNode(string text) : base(text) { }

        public Image Image { get; set; }

        public new RadTreeNode Parent { get { return base.Parent as RadTreeNode; } }

        public bool Expanded
        {
            get { return IsExpanded; }
            set { if (value) Expand(); else Collapse(); }
        }
    }

    public class RadTreeViewDragEventArgs : EventArgs
    {
        public RadTreeViewDragEventArgs(RadTreeNode node, RadTreeNode targetNode) { Node = node; TargetNode = targetNode; }
        public RadTreeNode Node { get; private set; }
        public RadTreeNode TargetNode { get; private set; }
    }

    public class RadTreeViewDragCancelEventArgs : RadTreeViewDragEventArgs
    {
        public RadTreeViewDragCancelEventArgs(RadTreeNode node, RadTreeNode targetNode) : base(node, targetNode) { }
        public bool Cancel { get; set; }
    }

    public class TreeNodeEditingEventArgs : CancelEventArgs
    {
        public TreeNodeEditingEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public delegate void TreeNodeEditingEventHandler(object sender, TreeNodeEditingEventArgs e);

    public class TreeNodeEditedEventArgs : EventArgs
    {
        public TreeNodeEditedEventArgs(RadTreeNode node) { Node = node; }
        public RadTreeNode Node { get; private set; }
    }

    public delegate void TreeNodeEditedEventHandler(object sender, TreeNodeEditedEventArgs e);

    /// <summary>A TreeView whose nodes can be dragged onto other nodes and renamed in place.</summary>
    public class RadTreeView : TreeView, ISupportInitialize
    {
        public delegate void DragStartingHandler(object sender, RadTreeViewDragCancelEventArgs e);
        public delegate void DragStartedHandler(object sender, RadTreeViewDragEventArgs e);
        public delegate void DragEndingHandler(object sender, RadTreeViewDragCancelEventArgs e);
        public delegate void DragEndedHandler(object sender, RadTreeViewDragEventArgs e);

        public event DragStartingHandler DragStarting;
        public event DragStartedHandler DragStarted;
        public event DragEndingHandler DragEnding;
        public event DragEndedHandler DragEnded;
        public event EventHandler<RadTreeViewDragCancelEventArgs> DragOverNode;
        public event TreeNodeEditingEventHandler Editing;
        public event TreeNodeEditedEventHandler Edited;

        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public int SpacingBetweenNodes { get; set; }

        public virtual string ThemeClassName { get { return GetType().FullName; } }

        public bool AllowDragDrop
        {
            get { return AllowDrop; }
            set { AllowDrop = value; }
        }

        public bool AllowEdit
        {
            get { return LabelEdit; }
            set { LabelEdit = value; }
        }

        public new RadTreeNode SelectedNode
        {
            get { return base.SelectedNode as RadTreeNode; }
            set { base.SelectedNode = value; }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            RadTreeNode node = e.Item as RadTreeNode;
            if (!AllowDragDrop) return;
            RadTreeViewDragCancelEventArgs starting = new RadTreeViewDragCancelEventArgs(node, null);
            DragStarting?.Invoke(this, starting);
            if (starting.Cancel) return;
            DragStarted?.Invoke(this, new RadTreeViewDragEventArgs(node, null));
            DoDragDrop(node, DragDropEffects.Move);
        }

        private RadTreeNode NodeAt(DragEventArgs e)
        {
            return GetNodeAt(PointToClient(new Point(e.X, e.Y))) as RadTreeNode;
        }

        private static RadTreeNode DraggedNode(DragEventArgs e)
        {
            return e.Data.GetData(typeof(RadTreeNode)) as RadTreeNode;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            RadTreeNode node = DraggedNode(e);
            if (node == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            RadTreeViewDragCancelEventArgs args = new RadTreeViewDragCancelEventArgs(node, NodeAt(e));
            DragOverNode?.Invoke(this, args);
            e.Effect = args.Cancel ? DragDropEffects.None : DragDropEffects.Move;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            RadTreeNode node = DraggedNode(e);
            if (node == null) return;
            RadTreeNode target = NodeAt(e);
            RadTreeViewDragCancelEventArgs ending = new RadTreeViewDragCancelEventArgs(node, target);
            DragEnding?.Invoke(this, ending);
            if (!ending.Cancel) DragEnded?.Invoke(this, new RadTreeViewDragEventArgs(node, target));
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            TreeNodeEditingEventArgs args = new TreeNodeEditingEventArgs(e.Node as RadTreeNode);
            Editing?.Invoke(this, args);
            e.CancelEdit = e.CancelEdit || args.Cancel;
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            if (e.CancelEdit) return;
            if (e.Label != null) e.Node.Text = e.Label;
            Edited?.Invoke(this, new TreeNodeEditedEventArgs(e.Node as RadTreeNode));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
