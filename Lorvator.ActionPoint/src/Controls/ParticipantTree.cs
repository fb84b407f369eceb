/*
 * Shows a list's participants as checkable root nodes of a Telerik tree view and reports which
 * ones are checked. BuildTree replaces every root node with one node per participant and keeps
 * that Participant in the node's Tag. GetSelectedParticipants reads those tags back from the
 * checked nodes, so it depends on BuildTree having filled them.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using Lorvator.Data;
namespace Lorvator.ActionPoint.Controls
{
    public class ParticipantTree : RadTreeView
    {
        private ParticipantList participantList;
        private System.ComponentModel.IContainer components = null;

        public ParticipantTree()
        {
            InitializeComponent();
            // Checkboxes are turned on once at construction, giving every node the checked state
            // that GetSelectedParticipants reads.
            CheckBoxes = true;
        }

        public override string ThemeClassName
        {
            get
            {
                // Returning the base RadTreeView name lets this subclass pick up the theme styling
                // defined for the standard tree view.
                return typeof(RadTreeView).FullName;
            }
        }

        public void BuildTree(ParticipantList participantList)
        {
            this.participantList = participantList;
            // Clearing first makes repeated calls replace the participants rather than append
            // duplicates.
            this.Nodes.Clear();
            foreach (Participant p in participantList.Participants)
            {
                RadTreeNode node = new RadTreeNode(p.Name);
                node.Tag = p;
                this.Nodes.Add(node);
            }
        }

        public List<Participant> GetSelectedParticipants()
        {
            List<Participant> selectedParticipants = new List<Participant>();
            // Only root nodes are scanned, which matches BuildTree adding every participant at
            // root level.
            foreach (RadTreeNode node in this.Nodes)
            {
                if (node.Checked) selectedParticipants.Add((Participant)node.Tag);
            }
            return selectedParticipants;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
