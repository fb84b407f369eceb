/*
 * Represents one node in a tree of labelled items, each with an integer ID, child nodes, a parent
 * link and an optional action item.
 */
using System;
using System.Collections.Generic;

namespace Lorvator.ActionPoint.Tablet
{
    public class TabletListItem
    {
        private String text;
        private int id;
        private List<TabletListItem> nodes;
        private TabletListItem parent;
        private Boolean isAction;

        public TabletListItem()
        {
            // The child list is created here, so Nodes is never null.
            this.nodes = new List<TabletListItem>();
            this.text = null;
            this.id = 0;
        }

        public String Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// The getter returns the live list, so callers add children to it directly, and they must
        /// set each child's Parent themselves.
        /// </summary>
        public List<TabletListItem> Nodes
        {
            get { return this.nodes; }
        }

        public TabletListItem Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        public ActionItem ActionItem { get; set; }

        /// <summary>
        /// This flag is stored apart from ActionItem, and nothing here keeps the two in step.
        /// </summary>
        public bool IsAction
        {
            get { return this.isAction; }
            set { this.isAction = value; }
        }
    }
}
