/*
 * Lets the user arrange a participant list into named groups shown in a tree, and writes those
 * groups back to the list on OK. The tree has three levels: a root for the class, group nodes
 * whose Tag is null, and participant nodes whose Tag holds the participant ID. Every handler tells
 * a group from a participant by that Tag alone. GroupForm_Load builds the tree from the list's
 * existing groups and fills the results-file combo. Drag-and-drop, the context menu and label
 * edits then reshape the tree, Generate rebuilds all groups automatically, and OK turns the group
 * nodes back into Group objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using Lorvator.Data;
using Lorvator.Global;

namespace Lorvator.ActionPoint
{
    public partial class GroupForm : Form
    {
        #region Class Members
        /// <summary>
        /// The list being grouped. OK replaces its Groups, and renaming the root node sets its
        /// ClassName at once, whether the dialog later ends with OK or Cancel.
        /// </summary>
        private ParticipantList participantList;
        /// <summary>
        /// Results loaded by the last score-based generation. It stays set between runs, but its
        /// questions are only read while the score option is checked.
        /// </summary>
        private ParticipantList resultsFile;
        /// <summary>
        /// Top tree node, created in GroupForm_Load. Every other handler reads it, so Load must
        /// have run first.
        /// </summary>
        private TreeNode root;
        private bool bIsDragging;
        #endregion

        /// <summary>
        /// The tree is built later in GroupForm_Load, so the constructor only keeps the list.
        /// </summary>
        public GroupForm(ParticipantList participants)
        {
            InitializeComponent();
            participantList = participants;
            bIsDragging = false;
        }

        public string WindowTitle
        {
            // A null or empty title is ignored, which keeps the title set in the designer.
            set
            {
                if (!String.IsNullOrEmpty(value))
                    this.Text = value;
            }
        }

        public ParticipantList ParticipantList
        {
            get { return participantList; }
            set { participantList = value; }
        }

        private void GroupForm_Load(object sender, EventArgs e)
        {
            treeView1.Nodes.Clear();
            // An empty class name gets a fallback label so the root node still shows text.
            String name = participantList.ClassName;
            if (name == String.Empty)
                name = "Current Class";
            root = new TreeNode(name, 0, 0);

            treeView1.Nodes.Add(root);

            buttonBrowse.Enabled = false;

            comboBox1.Items.Clear();

            ResultsFileManager manager = new ResultsFileManager(false);

            List<ResultsFile> qplResults = manager.GetFiles();
            // With neither class ID set, every results file is offered. Otherwise files matching
            // the IDs are tried first, then files matching the class name. If both come back
            // empty, a placeholder with an empty ID is added, which buttonGenerate_Click later
            // refuses.
            if (String.IsNullOrEmpty(participantList.ClassID) && String.IsNullOrEmpty(ParticipantList.OnlineClassID))
            {
                foreach (ResultsFile res in qplResults)
                    comboBox1.Items.Add(res);
            }
            else
            {
                // A non-empty ID must be a valid GUID string, because new Guid throws a
                // FormatException otherwise. An empty ID is passed as Guid.Empty.
                qplResults = manager.GetResultsFilesForQPL( (!String.IsNullOrEmpty(ParticipantList.ClassID)) ? new Guid(ParticipantList.ClassID) : Guid.Empty, (!String.IsNullOrEmpty(ParticipantList.OnlineClassID)) ? new Guid(ParticipantList.OnlineClassID) : Guid.Empty);
                if (qplResults != null && qplResults.Count > 0)
                {
                    foreach (ResultsFile res in qplResults)
                        comboBox1.Items.Add(res);
                }
                else
                {
                    qplResults = manager.GetResultsFilesForClassName(ParticipantList.ClassName);
                    if (qplResults != null && qplResults.Count > 0)
                    {
                        foreach (ResultsFile res in qplResults)
                            comboBox1.Items.Add(res);
                    }
                    else
                    {
                        ResultsFile file = new ResultsFile();
                        file.FilePath = "No Results File Found";
                        file.ID = Guid.Empty;
                        comboBox1.Items.Add(file);
                    }
                }
            }


            // Group nodes are added first so that InGroup, which only looks inside group nodes,
            // can tell which participants are already placed. Everyone else is added directly
            // under the root.
            foreach (Group group in participantList.Groups)
            {
                TreeNode node = new TreeNode(group.Name, 1, 1);
                node.Tag = null; //Group
                root.Nodes.Add(node);
                foreach (Participant p in group.Participants)
                {
                    TreeNode n = new TreeNode(p.Name, 2, 2);
                    n.Tag = p.ParticipantID;
                    node.Nodes.Add(n);
                }
            }
            foreach (Participant p in participantList.Participants)
            {
                if (InGroup(p) == false)
                {
                    TreeNode n = new TreeNode(p.Name, 2, 2);
                    n.Tag = p.ParticipantID;
                    root.Nodes.Add(n);
                }
            }
            treeView1.ExpandAll();
            treeView1.Invalidate();
        }

        /// <summary>
        /// Group numbers follow the order of the group nodes under the root, starting at 1.
        /// Participants left directly under the root belong to no group, and a node whose ID no
        /// longer matches a participant is dropped. Empty groups are kept.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            List<Lorvator.Data.Group> groupList = new List<Lorvator.Data.Group>();
            int groupNumber = 1;
            foreach (TreeNode group in root.Nodes)
            {
                if (group.Tag == null)
                {
                    Lorvator.Data.Group newGroup = new Lorvator.Data.Group(group.Text, (uint)groupNumber++);
                    foreach (TreeNode child in group.Nodes)
                    {
                        Participant p = participantList.FindParticipant(child.Tag.ToString());
                        if (p != null)
                            newGroup.Participants.Add(p);
                    }
                    groupList.Add(newGroup);
                }
            }
            // Replaces the whole group list, so groups deleted in the tree disappear from the
            // participant list.
            participantList.Groups = groupList;

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Nodes are gathered first and moved afterwards, so the collections being enumerated are
        /// not changed mid-loop. Each participant ends up at root level, and then the emptied group
        /// nodes are removed.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            List<TreeNode> nodeList = new List<TreeNode>();
            List<TreeNode> delList = new List<TreeNode>();
            foreach (TreeNode group in root.Nodes)
            {
                if (group.Tag == null) //group
                {
                    foreach (TreeNode p in group.Nodes)
                    {
                        nodeList.Add(p);
                    }
                    delList.Add(group);
                }
            }
            foreach (TreeNode tn in nodeList)
            {
                tn.Remove();
                root.Nodes.Add(tn);
            }
            foreach (TreeNode tn in delList)
                tn.Remove();
        }

        /// <summary>
        /// Adds a group node and starts editing its label at once. AfterLabelEdit rejects a name
        /// that is already in use.
        /// </summary>
        private void buttonNewGroup_Click(object sender, EventArgs e)
        {
            TreeNode node = new TreeNode("New Group", 1, 1);
            node.Tag = null; //Group
            root.Nodes.Add(node);
            treeView1.SelectedNode = node;
            treeView1.LabelEdit = true;
            node.BeginEdit();
        }

        /// <summary>
        /// Acts on the node selected by treeView1_MouseDown, so the context menu's Delete applies
        /// to the node that was right-clicked.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null || treeView1.SelectedNode == root)
                return;
            //if the selected node is a group we need to move all the 
            //participants back to the root before deleting
            if (treeView1.SelectedNode.Tag == null)
            {
                List<TreeNode> nodeList = new List<TreeNode>();
                foreach (TreeNode tn in treeView1.SelectedNode.Nodes)
                {
                    nodeList.Add(tn);
                }
                foreach (TreeNode tn in nodeList)
                {
                    tn.Remove();
                    root.Nodes.Add(tn);
                }
                treeView1.SelectedNode.Remove();
            }
            else
            {
                // A participant inside a group is moved back to root level rather than deleted.
                // One already at root level cannot be removed at all.
                TreeNode tn = treeView1.SelectedNode;
                if (tn.Parent == root)
                {
                    MessageBox.Show("Can't Remove Participants on the root Level", "Warning");
                    return;
                }
                tn.Remove();
                root.Nodes.Add(tn);
            }
        }

        /// <summary>
        /// Scans only group nodes under the root and compares IDs as strings, so participants
        /// sitting at root level don't count. Each call walks every group member.
        /// </summary>
        bool InGroup(Participant p)
        {
            foreach (TreeNode group in root.Nodes)
            {
                if (group.Tag == null) //group
                {
                    foreach (TreeNode child in group.Nodes)
                    {
                        if (child.Tag.ToString() == p.ParticipantID)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Dropping on a participant means dropping into that participant's parent. A participant
        /// dropped on a group member joins that group; one dropped on the root or on a root-level
        /// participant leaves its group. Group nodes are never moved.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode)))
            {
                // Drag coordinates arrive in screen space and must be converted to client space
                // before hit testing.
                Point pt = treeView1.PointToClient(new Point(e.X, e.Y));
                TreeNode node = treeView1.GetNodeAt(pt);
                TreeNode child = (((System.Windows.Forms.TreeNode)(e.Data.GetData(
                    typeof(System.Windows.Forms.TreeNode)))));
                if (node == null || child == null)
                    return;
                if (node.Tag != null) //participant
                    node = node.Parent;

                if (child.Tag == null) //group
                    return;

                child.Remove();
                // Re-adding a node to the group it already belongs to just moves it to the end of
                // that group.
                node.Nodes.Add(child);
                node.ExpandAll();

                bIsDragging = false;
            }
            treeView1.Invalidate(true);
            treeView1.Update();
            bIsDragging = false;
        }

        /// <summary>
        /// Refuses the drop when the dragged data is not a TreeNode, or when the pointer is over
        /// empty space, over the dragged node itself, or over the node's current parent, where a
        /// drop would change nothing.
        /// </summary>
        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
            Point pt = treeView1.PointToClient(new Point(e.X, e.Y));
            TreeNode target = treeView1.GetNodeAt(pt);
            TreeNode child = e.Data.GetData(typeof(System.Windows.Forms.TreeNode)) as TreeNode;

            if (child == null || child == target || target == null || child.Parent == target)
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Selecting on any mouse button makes a right click pick the node the context menu will
        /// act on.
        /// </summary>
        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            bIsDragging = false;
            TreeNode node = treeView1.GetNodeAt(e.X, e.Y);
            if (node != null)
                treeView1.SelectedNode = node;
        }

        /// <summary>
        /// Only participant nodes start a drag; groups and the root, both with a null Tag, stay in
        /// place.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;
            if (node == null || node.Tag == null) //bad node or group
                return;

            bIsDragging = true;
            this.treeView1.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Only group nodes and the root can be renamed.
        /// </summary>
        private void treeView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Tag != null) //can't name a participant
                e.CancelEdit = true;
        }

        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // e.Label is null when an edit ends without a change. For an unrenamed "New Group" the
            // current text is used instead, so it still goes through the duplicate check below.
            // Example: adding two groups without typing a name makes the second fail the check and
            // reopen its editor.
            String str = e.Label;
            if (e.Node.Text == "New Group" && e.Label == null)
                str = e.Node.Text;
            // Renaming the root renames the class on participantList immediately.
            if (e.Node == root)
            {
                if (str == null)
                    return;
                participantList.ClassName = str;
                e.Node.Text = str;
                return;
            }
            // Compares against every node under the root, participants included. On a clash the
            // edit is cancelled and reopened until a unique name is entered.
            foreach (TreeNode group in root.Nodes)
            {
                if (group.Text == str && group != e.Node)
                {
                    e.CancelEdit = true;
                    MessageBox.Show("A Group with this name already exists", "Error");
                    e.Node.BeginEdit();
                    return;
                }
            }
        }

        /// <summary>
        /// A picked file is added to the combo as a QPLFile named after the file and then selected.
        /// BuildAdvancedGroups reads that object directly instead of checking the combo text.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            //Browse for results file (*.QRX)
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = @"ActionPoint Results (*.QRX; *.XML)|*.QRX;*.XML||";
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    QPLFile file = new QPLFile();
                    file.FilePath = dialog.FileName;
                    file.ClassName = Path.GetFileNameWithoutExtension(dialog.FileName);
                    int index = comboBox1.Items.Add(file);
                    comboBox1.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Shared by all three action radio buttons. Random grouping ignores the basis choice, so
        /// those controls are disabled. For the other two actions, the Browse button is left to
        /// radioButtonByScore_CheckedChanged.
        /// </summary>
        private void radioButtonBalance_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRandom.Checked)
            {
                radioButtonByAbility.Enabled = false;
                radioButtonByScore.Enabled = false;
                buttonBrowse.Enabled = false;
            }
            else
            {
                radioButtonByAbility.Enabled = true;
                radioButtonByScore.Enabled = true;
            }
        }

        /// <summary>
        /// The entered value (1 to 255) acts as the number of members per group, and the group
        /// count is the class size divided by it, rounded up. Here numGroups holds the entered
        /// value and groupSize holds the resulting group count. Example: class size 10 and value 4
        /// give 10/4 = 2, remainder 2, so 3 groups.
        /// </summary>
        private void buttonGenerate_Click(object sender, EventArgs e)
        {
            uint numGroups = 1;
            if (!uint.TryParse(textBoxGroupSize.Text, out numGroups) || numGroups == 0 || numGroups > 255)
            {
                MessageBox.Show("Incorrect value for number of groups", "Error");
                return;
            }
            if (radioButtonBalance.Checked || radioButtonGroup.Checked)
            {
                // Rejects the placeholder added by GroupForm_Load when no results file was found.
                if (comboBox1.SelectedItem is ResultsFile)
                {
                    if ((comboBox1.SelectedItem as ResultsFile).ID == Guid.Empty)
                    {
                        MessageBox.Show("No result files were found for this participant list.", "Missing Results Files", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                if (radioButtonByScore.Checked && !(comboBox1.SelectedItem is QPLFile) && File.Exists(comboBox1.Text) == false)
                {
                    MessageBox.Show("Results file does not exist");
                    return;
                }
            }
            // Clearing the root drops the existing groups and root-level participants alike. Every
            // participant is then placed again from participantList.Participants.
            root.Nodes.Clear();
            int classSize = participantList.ClassSize;
            uint groupSize = (uint)(classSize / numGroups);
            if (classSize % numGroups != 0)
                ++groupSize;
            // CreateGroups receives the group count computed above.
            CreateGroups(groupSize);
            List<Participant> plist = new List<Participant>();
            foreach (Participant p in participantList.Participants)
            {
                plist.Add(p);
            }
            if (radioButtonBalance.Checked || radioButtonGroup.Checked)
            {
                // Passes the group count first and the entered size second, matching the parameter
                // order of BuildAdvancedGroups.
                BuildAdvancedGroups(plist, groupSize, numGroups);
            }
            else if (radioButtonRandom.Checked)
            {
                BuildRandomGroups(plist, groupSize);
            }
         
            treeView1.ExpandAll();
        }

        /// <summary>
        /// Adds the given number of empty group nodes named Group 1, Group 2 and so on. Because
        /// root was just cleared, they become root.Nodes[0] onward, which the builders rely on when
        /// indexing.
        /// </summary>
        void CreateGroups(uint numGroups)
        {
            for (int i = 1; i <= numGroups; ++i)
            {
                String name = "Group " + i.ToString();
                TreeNode node = new TreeNode(name, 1, 1);
                node.Tag = null;
                root.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Shuffles the list in place, then deals participants round-robin; numGroups here is the
        /// group count. With 10 participants and 3 groups, the groups get 4, 3 and 3 members.
        /// </summary>
        void BuildRandomGroups(List<Participant> List, uint numGroups)
        {
            Random rand = new Random();

            for (int i = 0; i < List.Count; ++i)
            {
                //pick a random int between i and List.Count
                int r = (rand.Next() % (List.Count - i)) + i;

                Participant temp = List[i];
                Participant temp2 = List[r];
                List[r] = temp;
                List[i] = temp2;
            }
            int index = 0;
            //place all randomized participants into the assigned groups
            for (int i = 0; i < List.Count; ++i)
            {
                Participant p = List[i];
                TreeNode newNode = new TreeNode(p.Name, 2, 2);
                newNode.Tag = p.ParticipantID;
                root.Nodes[index].Nodes.Add(newNode);
                ++index;
                //return to zero to start adding members to each group
                if (index >= numGroups)
                    index = 0;
            }
        }

        /// <summary>
        /// Sorts participants ascending by ability or by results-file score, then either balances
        /// them across groups or fills groups in order. Here numGroups is the group count and
        /// groupSize the entered members per group.
        /// </summary>
        void BuildAdvancedGroups(List<Participant> List, uint numGroups, uint groupSize)
        {
            List<Question> questions;

            // A missing results file shows a message and returns, leaving the newly created groups
            // empty.
            if (radioButtonByScore.Checked)
            {
                QPLFile file = comboBox1.SelectedItem as QPLFile;
                if (file == null)
                {
                    if (File.Exists(comboBox1.Text) == false)
                    {
                        MessageBox.Show("Results file does not exist");
                        return;
                    }
                    resultsFile = new ParticipantList(comboBox1.Text);
                }
                else
                    resultsFile = new ParticipantList(file.FilePath);
            }

            questions = null;
            if (resultsFile != null)
                questions = resultsFile.Questions;

            // Adjacent-swap sort: after any swap, i is reset to -1 so the scan restarts from the
            // beginning. It ends only after a full pass without swaps, which leaves the list
            // ascending. Null entries are skipped over, not moved.
            for (int i = 0; i < List.Count; ++i)
            {
                Participant p = List[i];
                if (i + 1 >= List.Count)
                    break;
                Participant next = List[i + 1];
                if (p == null || next == null)
                    continue;
                bool bSwap = false;
                if (radioButtonByAbility.Checked && next.Ability < p.Ability)
                    bSwap = true;
                if (questions != null && radioButtonByScore.Checked &&
                    resultsFile.GetParticipantScore(questions, next.ParticipantID) < resultsFile.GetParticipantScore(questions, p.ParticipantID))
                    bSwap = true;
                if (bSwap == true)
                {
                    List[i] = next;
                    List[i + 1] = p;
                    i = -1;
                }

            }

            // Balance fills one row per pass across all groups, alternating between the lowest
            // remaining participant (nTop) and the highest (i), and stops once the two ends cross.
            // Example with 9 sorted participants a1..a9 in 3 groups: row 1 gives a1, a9, a2; row 2
            // gives a3, a8, a4; row 3 gives a5, a7, a6.
            if (radioButtonBalance.Checked)
            {
                int nTop = 0;
                int nIndex = 0;
                int i = List.Count - 1;
                bool bDown = true;
                for (int row = 0; row < groupSize; ++row)
                {
                    for (nIndex = 0; nIndex < numGroups; ++nIndex)
                    {
                        if (bDown)
                        {
                            if (nTop > i)
                                return;
                            Participant p = List[nTop];
                            TreeNode newNode = new TreeNode(p.Name, 2, 2);
                            newNode.Tag = p.ParticipantID;
                            root.Nodes[nIndex].Nodes.Add(newNode);
                            ++nTop;
                        }
                        else
                        {
                            if (nTop > i)
                                return;
                            Participant p = List[i];
                            TreeNode newNode = new TreeNode(p.Name, 2, 2);
                            newNode.Tag = p.ParticipantID;
                            root.Nodes[nIndex].Nodes.Add(newNode);
                            --i;
                        }
                        bDown = !bDown;
                    }
                    // After an odd number of groups the alternation ends on the wrong side, so it
                    // is flipped back. Every row therefore starts from the low end.
                    if ((nIndex % 2) != 0)
                        bDown = !bDown;
                }
            }
            else if (radioButtonGroup.Checked)
            {
                // Group Similar takes participants in sorted order, giving each group groupSize
                // consecutive participants before moving to the next. With 10 participants and
                // size 4, the groups get 4, 4 and 2.
                int index = 0;
                int groupIndex = 0;
                foreach (Participant p in List)
                {
                    TreeNode newNode = new TreeNode(p.Name, 2, 2);
                    newNode.Tag = p.ParticipantID;
                    root.Nodes[groupIndex].Nodes.Add(newNode);
                    ++index;
                    if (index >= groupSize)
                    {
                        ++groupIndex;
                        index = 0;
                    }
                }
            }
        }


        /// <summary>
        /// Browsing for a file is only offered when scores are the basis.
        /// </summary>
        private void radioButtonByScore_CheckedChanged(object sender, EventArgs e)
        {
            buttonBrowse.Enabled = radioButtonByScore.Checked;
        }

    }
}
