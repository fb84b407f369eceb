/*
 * Edits how a participant list is split into groups, using a tree whose single root stands for the
 * class. Group nodes sit under the root with a null Tag, and participant nodes carry their
 * ParticipantID in Tag, either under a group or directly under the root when ungrouped. The Load
 * handler builds that tree from ParticipantList and fills the results drop-down, whose Tag then
 * holds the chosen results source. The context menu, drag and drop, renaming and Generate all
 * reshape the tree only, except that renaming the root writes ClassName at once. OK rebuilds
 * ParticipantList.Groups from the tree, and every handler relies on root having been set by Load
 * first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorvator.Data;
using System.Linq;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms
{
    public partial class GroupsForm : Telerik.WinControls.UI.RadForm, ILocalizable
    {
        /// <summary>
        /// Participant list loaded from a results file, whose questions and scores order
        /// participants when sorting by activity score. It is assigned only in BuildAdvancedGroups
        /// and is not cleared between Generate clicks.
        /// </summary>
        private ParticipantList resultsFile = null;

        public GroupsForm(ParticipantList pl)
        {
            // EnableDpiScaling is a static setting on RadControl, so it is set before
            // InitializeComponent creates any of this form's controls.
            Telerik.WinControls.RadControl.EnableDpiScaling = true;

            InitializeComponent();
            // The Load handler reads this list, so it must not be null; Localize does not use it.
            ParticipantList = pl;

            Localize();
        }

        private Lorvator.Data.ParticipantList _ParticipantList = null;
        /// <summary>
        /// Input and output of the form: OK replaces its Groups, and renaming the root node writes
        /// its ClassName.
        /// </summary>
        public ParticipantList ParticipantList
        {
            get { return _ParticipantList; }
            set { _ParticipantList = value; }
        }

        /// <summary>
        /// Top node of the tree, created by the Load handler. Its Tag is null like a group's, which
        /// is why the delete and edit code checks for it by reference.
        /// </summary>
        private Telerik.WinControls.UI.RadTreeNode root;

        private void GroupsForm_Load(object sender, EventArgs e)
        {
            // The icons come from the designer's sample-node resources: radTreeNode2 for the
            // class, radTreeNode3 for a group, radTreeNode4 for a participant. The sample nodes
            // themselves are cleared next.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));
            radTreeViewGroups.Nodes.Clear();

            string rootClassName = ParticipantList.ClassName;
            // Only an exact empty string gets the fallback label; a null ClassName passes through
            // unchanged.
            if (rootClassName == string.Empty)
                rootClassName = "Current Class";
            root = new Telerik.WinControls.UI.RadTreeNode(rootClassName);

            root.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode2.Image")));
            root.ImageIndex = 0;

            radTreeViewGroups.Nodes.Add(root);

            radButtonBrowseResult.Enabled = false;
            radDropDownButton1.Items.Clear();
            Lorvator.Global.ResultsFileManager resultsFileManager = new Lorvator.Global.ResultsFileManager(false);
            List<Lorvator.Global.ResultsFile> qresults = resultsFileManager.GetFiles();

            radDropDownButton1.SuspendUpdate();
            // With neither a local nor an online class ID, every results file from GetFiles is
            // listed. Otherwise the files are looked up by ID and then by class name.
            if (string.IsNullOrEmpty(ParticipantList.ClassID) && string.IsNullOrEmpty(ParticipantList.OnlineClassID))
            {
                // list all the results for user
                foreach (Lorvator.Global.ResultsFile qrx in qresults)
                {
                    Telerik.WinControls.UI.RadMenuItem newItem = new Telerik.WinControls.UI.RadMenuItem(qrx.ToString(), qrx);
                    newItem.Click += new EventHandler(ParticipantsMenuItem_Click);
                    radDropDownButton1.Items.Add(newItem);
                }
            }
            else
            {
                try
                {
                    // An empty ID becomes Guid.Empty. If a non-empty ID is not a valid GUID, new
                    // Guid throws, the exception is swallowed, and qresults keeps the full
                    // GetFiles list, which is then shown.
                    qresults = resultsFileManager.GetResultsFilesForQPL(!string.IsNullOrEmpty(ParticipantList.ClassID) ? new Guid(ParticipantList.ClassID) : Guid.Empty, !string.IsNullOrEmpty(ParticipantList.OnlineClassID) ? new Guid(ParticipantList.OnlineClassID) : Guid.Empty);
                }
                catch(Exception) { }

                if (qresults != null && qresults.Count > 0)
                {
                    foreach (Lorvator.Global.ResultsFile qrx in qresults)
                    {
                        Telerik.WinControls.UI.RadMenuItem newItem = new Telerik.WinControls.UI.RadMenuItem(qrx.ToString(), qrx);
                        newItem.Click += new EventHandler(ParticipantsMenuItem_Click);
                        radDropDownButton1.Items.Add(newItem);
                    }
                }
                else
                {
                    // attempt to find the results in the database by the class name
                    qresults = resultsFileManager.GetResultsFilesForClassName(ParticipantList.ClassName);
                    if (qresults != null && qresults.Count > 0)
                    {
                        foreach (Lorvator.Global.ResultsFile qrx in qresults)
                        {
                            Telerik.WinControls.UI.RadMenuItem newItem = new Telerik.WinControls.UI.RadMenuItem(qrx.ToString(), qrx);
                            newItem.Click += new EventHandler(ParticipantsMenuItem_Click);
                            radDropDownButton1.Items.Add(newItem);
                        }
                    }
                    else
                    {
                        Lorvator.Global.ResultsFile nullResult = new Lorvator.Global.ResultsFile();
                        // Placeholder entry shown when nothing matches. Its ID is Guid.Empty, and
                        // its FilePath holds the localized message rather than a path.
                        nullResult.FilePath = ReadCsv.SharedLocalizer[Strings.Error.NoResultsForParticipants];
                        nullResult.ID = Guid.Empty;
                        // No Click handler is attached here, so choosing this entry leaves the
                        // button's Text and Tag as they were.
                        Telerik.WinControls.UI.RadMenuItem newItem = new Telerik.WinControls.UI.RadMenuItem(nullResult.FilePath, nullResult);
                        radDropDownButton1.Items.Add(newItem);
                    }
                }
            }
            radDropDownButton1.ResumeUpdate();

            // Saved groups are rebuilt first, because InGroup below finds grouped participants by
            // scanning these nodes.
            foreach (Lorvator.Data.Group group in ParticipantList.Groups)
            {
                Telerik.WinControls.UI.RadTreeNode groupNode = new Telerik.WinControls.UI.RadTreeNode(group.Name);
                groupNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode3.Image")));
                groupNode.ImageIndex = 1;
                groupNode.Tag = null;
                root.Nodes.Add(groupNode);
                foreach (Participant p in group.Participants)
                {
                    Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                    pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                    pNode.ImageIndex = 2;
                    pNode.Tag = p.ParticipantID;
                    groupNode.Nodes.Add(pNode);
                }
            }

            // Participants not found under any group node go directly under the root as ungrouped
            // members.
            foreach (Participant p in ParticipantList.Participants)
            {
                if (InGroup(p) == false)
                {
                    Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                    pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                    pNode.ImageIndex = 2;
                    pNode.Tag = p.ParticipantID;
                    root.Nodes.Add(pNode);
                }
            }

            radTreeViewGroups.ExpandAll();
            radTreeViewGroups.Invalidate();

            // Brings the Assign box's enabled state in line with the default radio choice. Passing
            // null args is fine because that handler reads only the radio states.
            Action_ToggleStateChanged(this, null);
        }

        /// <summary>
        /// Copies the clicked item's caption and its ResultsFile (held in Tag) onto the button.
        /// Generate and BuildAdvancedGroups read radDropDownButton1.Tag as the selected source.
        /// </summary>
        private void ParticipantsMenuItem_Click(object sender, EventArgs e)
        {
            radDropDownButton1.Text = (sender as Telerik.WinControls.UI.RadMenuItem).Text;
            radDropDownButton1.Tag = (sender as Telerik.WinControls.UI.RadMenuItem).Tag;
        }

        /// <summary>
        /// Returns true when some group node under the root has a child whose Tag text equals p's
        /// ParticipantID. Participants under the root itself do not count. The cost is linear in
        /// the number of tree nodes for each call.
        /// </summary>
        private bool InGroup(Lorvator.Data.Participant p)
        {
            foreach (Telerik.WinControls.UI.RadTreeNode group in root.Nodes)
            {
                if (group.Tag == null)
                {
                    foreach (Telerik.WinControls.UI.RadTreeNode participant in group.Nodes)
                    {
                        if (participant.Tag.ToString() == p.ParticipantID)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each caption is passed to Translate together with its string key; the window caption
        /// uses the GroupManagement key.
        /// </summary>
        public void Localize()
        {

            this.Text = ReadCsv.SharedLocalizer.Translate(this.Text, Strings.Label.GroupManagement);
            radGroupBoxGroups.Text = ReadCsv.SharedLocalizer.Translate(radGroupBoxGroups.Text, Strings.Label.Groups);
            radGroupBoxAssign.Text = ReadCsv.SharedLocalizer.Translate(radGroupBoxAssign.Text, Strings.Label.AssignMembersOn);
            radGroupBoxGroupAction.Text = ReadCsv.SharedLocalizer.Translate(radGroupBoxGroupAction.Text, Strings.Label.GroupingAction);
            radRadioButtonGroupBalance.Text = ReadCsv.SharedLocalizer.Translate(radRadioButtonGroupBalance.Text, Strings.Label.Balance);
            radRadioButtonGroupSimilar.Text = ReadCsv.SharedLocalizer.Translate(radRadioButtonGroupSimilar.Text, Strings.Label.GroupSimilar);
            radRadioButtonGroupRandom.Text = ReadCsv.SharedLocalizer.Translate(radRadioButtonGroupRandom.Text, Strings.Label.Random);
            radLabelGroupSize.Text = ReadCsv.SharedLocalizer.Translate(radLabelGroupSize.Text, Strings.Label.GroupSize);
            radRadioButtonActivityScore.Text = ReadCsv.SharedLocalizer.Translate(radRadioButtonActivityScore.Text, Strings.Label.ActivityScore);
            radRadioButtonAbility.Text = ReadCsv.SharedLocalizer.Translate(radRadioButtonAbility.Text, Strings.Label.AbilityRating);
            radButtonOK.Text = ReadCsv.SharedLocalizer.Translate(radButtonOK.Text, Strings.Action.OK);
            radButtonCancel.Text = ReadCsv.SharedLocalizer.Translate(radButtonCancel.Text, Strings.Action.Cancel);
            radButtonGenerate.Text = ReadCsv.SharedLocalizer.Translate(radButtonGenerate.Text, Strings.Label.SuggestGroups);
        }
        #region Menu Items
        /// <summary>
        /// Adds an empty group with the localized default name, selects it and opens its label for
        /// editing. The Edited handler then checks the new name against its siblings.
        /// </summary>
        private void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));
            Telerik.WinControls.UI.RadTreeNode newGroup = new Telerik.WinControls.UI.RadTreeNode(ReadCsv.SharedLocalizer[Strings.Label.NewGroup]);
            newGroup.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode3.Image")));
            newGroup.ImageIndex = 1;
            newGroup.Tag = null;
            root.Nodes.Add(newGroup);
            radTreeViewGroups.SelectedNode = newGroup;
            newGroup.BeginEdit();
        }

        /// <summary>
        /// Deleting a group moves its members back under the root before removing it. Deleting a
        /// participant ungroups it, and one already under the root is refused with an error.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The root must be excluded explicitly, because its null Tag would otherwise send it
            // down the group branch.
            if (radTreeViewGroups.SelectedNode == null || radTreeViewGroups.SelectedNode == root)
                return;

            if (radTreeViewGroups.SelectedNode.Tag == null)
            {
                // The children are copied out first, because removing nodes while enumerating the
                // same Nodes collection would change it mid-loop.
                List<Telerik.WinControls.UI.RadTreeNode> children = new List<Telerik.WinControls.UI.RadTreeNode>();
                foreach (Telerik.WinControls.UI.RadTreeNode child in radTreeViewGroups.SelectedNode.Nodes)
                {
                    children.Add(child);
                }
                foreach (Telerik.WinControls.UI.RadTreeNode child in children)
                {
                    child.Remove();
                    root.Nodes.Add(child);
                }
                radTreeViewGroups.SelectedNode.Remove();
            }
            else
            {
                Telerik.WinControls.UI.RadTreeNode node = radTreeViewGroups.SelectedNode;
                if (node.Parent == root)
                {
                    MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.NotEmptyOrLastGroup], ReadCsv.SharedLocalizer[Strings.Error.Error]);
                    return;
                }
                node.Remove();
                root.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Moves every grouped participant under the root, then removes all group nodes.
        /// Participants already under the root stay where they are.
        /// </summary>
        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<Telerik.WinControls.UI.RadTreeNode> removedList = new List<Telerik.WinControls.UI.RadTreeNode>();
            List<Telerik.WinControls.UI.RadTreeNode> groupList = new List<Telerik.WinControls.UI.RadTreeNode>();
            // Nodes are only collected during this loop. Moving and removing happen afterwards, so
            // root.Nodes is not changed while it is being enumerated.
            foreach (Telerik.WinControls.UI.RadTreeNode child in root.Nodes)
            {
                if (child.Tag == null)
                {
                    foreach (Telerik.WinControls.UI.RadTreeNode p in child.Nodes)
                    {
                        removedList.Add(p);
                    }
                    groupList.Add(child);
                }
            }
            foreach (Telerik.WinControls.UI.RadTreeNode p in removedList)
            {
                p.Remove();
                root.Nodes.Add(p);
            }
            foreach (Telerik.WinControls.UI.RadTreeNode group in groupList)
                group.Remove();
        }
        #endregion

        #region Radiobuttons
        private void radButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Rebuilds the groups in tree order and numbers them from 1 by position. Participants left
        /// under the root belong to no group, and empty group nodes still produce empty groups.
        /// </summary>
        private void radButtonOK_Click(object sender, EventArgs e)
        {
            List<Lorvator.Data.Group> groups = new List<Lorvator.Data.Group>();

            int groupCnt = 1;
            foreach (Telerik.WinControls.UI.RadTreeNode gnode in root.Nodes)
            {
                if (gnode.Tag == null)
                {
                    Lorvator.Data.Group g = new Lorvator.Data.Group(gnode.Text, (uint)groupCnt++);
                    foreach (Telerik.WinControls.UI.RadTreeNode pi in gnode.Nodes)
                    {
                        // A participant ID that FindParticipant cannot resolve is skipped rather
                        // than added as null.
                        Lorvator.Data.Participant p = ParticipantList.FindParticipant(pi.Tag.ToString());
                        if (p != null)
                            g.Participants.Add(p);
                    }
                    groups.Add(g);
                }
            }
            // The whole Groups list is replaced, so any earlier group objects and numbers are
            // discarded.
            ParticipantList.Groups = groups;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Rebuilds the tree from scratch: it checks the inputs, creates empty team nodes, then
        /// fills them randomly or by sorted ability or score.
        /// </summary>
        private void radButtonGenerate_Click(object sender, EventArgs e)
        {
            uint groupSize = 1;
            // The group size must parse as an unsigned integer from 1 to 255; negative or
            // non-numeric text fails TryParse.
            if (!(uint.TryParse(radTextBoxGroupSize.Text, out groupSize)) || groupSize == 0 || groupSize > 255)
                MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.GroupSize], ReadCsv.SharedLocalizer[Strings.Error.Error]);
            else
            {
                // This check runs before the tree is cleared. With Balance or Similar plus
                // ActivityScore, any non-null Tag other than a browsed QPLFile must be a
                // ResultsFile with a real ID and an existing file. A Tag of another type casts to
                // null and fails here.
                Lorvator.Global.ResultsFile pickedResult = radDropDownButton1.Tag as Lorvator.Global.ResultsFile;
                if ((radRadioButtonGroupBalance.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On ||
                    radRadioButtonGroupSimilar.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On) &&
                    radRadioButtonActivityScore.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On &&
                    radDropDownButton1.Tag != null && !(radDropDownButton1.Tag is Lorvator.Global.QPLFile) &&
                    (pickedResult == null || pickedResult.ID == Guid.Empty || !System.IO.File.Exists(pickedResult.FilePath)))
                {
                    // The placeholder entry (Guid.Empty) keeps its own message, as below.
                    MessageBox.Show(ReadCsv.SharedLocalizer[pickedResult != null && pickedResult.ID == Guid.Empty ? Strings.Error.NoResultsForParticipants : Strings.Error.ResultsFile], ReadCsv.SharedLocalizer[Strings.Error.Error]);
                    // The placeholder entry gets the no-results message; every other failure gets
                    // the generic results-file message.
                    return;
                }

                // clear old groups
                root.Nodes.Clear();

                // The number of groups is ClassSize divided by the group size, rounded up. For
                // example, 10 with a size of 4 gives 10 / 4 = 2 with remainder 2, so 3 groups.
                int classSize = ParticipantList.ClassSize;
                uint numGroups = (uint)(classSize / groupSize);
                if (classSize % groupSize != 0)
                    numGroups++;

                // CreateGroups puts the team nodes at root indices 0 to numGroups - 1, which the
                // builders below index directly.
                CreateGroups(numGroups);

                // A working copy, so shuffling or sorting does not reorder
                // ParticipantList.Participants.
                List<Lorvator.Data.Participant> List = new List<Lorvator.Data.Participant>();
                foreach (Lorvator.Data.Participant p in ParticipantList.Participants)
                {
                    List.Add(p);
                }
                
                if (radRadioButtonGroupBalance.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On ||
                    radRadioButtonGroupSimilar.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                {
                    if (radRadioButtonActivityScore.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On && radDropDownButton1.Tag != null && radDropDownButton1.Tag is Lorvator.Global.ResultsFile)
                    {
                        if ((radDropDownButton1.Tag as Lorvator.Global.ResultsFile).ID == Guid.Empty)
                        {
                            MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.NoResultsForParticipants], ReadCsv.SharedLocalizer[Strings.Error.Error]);
                            return;
                        }
                    }

                    // Balance and Similar both sort first and differ only in how
                    // BuildAdvancedGroups deals the sorted list out.
                    BuildAdvancedGroups(List, numGroups, groupSize);
                }
                else if (radRadioButtonGroupRandom.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                {
                    BuildRandomGroups(List, numGroups);
                }

                radTreeViewGroups.ExpandAll();
            }
        }

        /// <summary>
        /// Lets the user pick a results file from disk. It is wrapped as a QPLFile, which skips the
        /// existence check in Generate, and becomes the selected source at once.
        /// </summary>
        private void radButtonBrowseResult_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The filter string pairs the localized description with the *.QRX pattern,
                // separated by '|'.
                dialog.Filter = ReadCsv.SharedLocalizer[Strings.FileTypes.QRX] + "|*.QRX" + "||";
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
                {
                    Lorvator.Global.QPLFile selectedFile = new Lorvator.Global.QPLFile();
                    selectedFile.FilePath = dialog.FileName;
                    selectedFile.ClassName = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                    // This menu item has no Click handler, so picking another entry later replaces
                    // the selection, but clicking this one again does not restore it.
                    Telerik.WinControls.UI.RadMenuItem newItem = new Telerik.WinControls.UI.RadMenuItem(selectedFile.ClassName, selectedFile);
                    radDropDownButton1.Items.Add(newItem);
                    radDropDownButton1.Tag = selectedFile;
                    radDropDownButton1.Text = selectedFile.ClassName;
                }
            }
        }

        /// <summary>
        /// Appends numGroups group nodes named from the localized team word plus a number from 1
        /// upward. Their null Tag marks them as groups.
        /// </summary>
        private void CreateGroups(uint numGroups)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));
            for (int i = 1; i <= numGroups; i++)
            {
                string groupName = ReadCsv.SharedLocalizer[Strings.Games.Team] + " " + i.ToString();
                Telerik.WinControls.UI.RadTreeNode groupNode = new Telerik.WinControls.UI.RadTreeNode(groupName);
                groupNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode3.Image")));
                groupNode.ImageIndex = 1;
                groupNode.Tag = null;
                root.Nodes.Add(groupNode);
            }
        }

        /// <summary>
        /// Shuffles the list in place by swapping each position i with a random index from i to the
        /// end, then deals participants round-robin. With 10 participants and 3 groups, the sizes
        /// come out as 4, 3, 3. The root must already hold at least numGroups group nodes.
        /// </summary>
        private void BuildRandomGroups(List<Lorvator.Data.Participant> List, uint numGroups)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));

            Random rnd = new Random();
            for (int i = 0; i < List.Count; i++)
            {
                // rnd.Next() is non-negative, so the modulo gives 0 to Count - i - 1, and adding i
                // gives an index from i to the last element.
                int index = rnd.Next() % (List.Count - i) + i;
                Participant temp = List[i];
                Participant temp1 = List[index];
                List[index] = temp;
                List[i] = temp1;
            }
            int c = 0;
            for (int i = 0; i < List.Count; i++)
            {
                Participant p = List[i];
                Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                pNode.ImageIndex = 2;
                pNode.Tag = p.ParticipantID;
                root.Nodes[c].Nodes.Add(pNode);
                c++;
                if (c >= numGroups)
                    c = 0;
            }
        }

        /// <summary>
        /// Sorts the list in ascending order by ability rating or by activity score, then assigns
        /// members under the root's team nodes. Balance mixes low and high members in each group,
        /// and Similar puts neighbours in the sort order together.
        /// </summary>
        private void BuildAdvancedGroups(List<Lorvator.Data.Participant> List, uint numGroups, uint groupSize)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsForm));
            //sort List 1st
            if (radRadioButtonActivityScore.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On &&
                radDropDownButton1.Tag != null)
            {
                // A browsed file (QPLFile) is loaded without an existence check. A listed
                // ResultsFile must exist on disk, or the method shows an error and returns with
                // the team nodes left empty.
                Lorvator.Global.QPLFile file = radDropDownButton1.Tag as Lorvator.Global.QPLFile;
                if (file == null)
                {
                    Lorvator.Global.ResultsFile resultFile = radDropDownButton1.Tag as Lorvator.Global.ResultsFile;
                    if (resultFile == null || !System.IO.File.Exists( resultFile.FilePath ))
                    {
                        MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.ResultsFile], ReadCsv.SharedLocalizer[Strings.Error.Error]);
                        return;
                    }
                    resultsFile = new Lorvator.Data.ParticipantList(resultFile.FilePath);
                }
                else 
                    resultsFile = new Lorvator.Data.ParticipantList(file.FilePath);
            }

            // With no results list ever loaded, questions stays null and the score comparison
            // below is skipped, so the list keeps its incoming order.
            List<Lorvator.Data.Question> questions = null;
            if (resultsFile != null)
                questions = resultsFile.Questions;

            // Adjacent-swap sort: after every swap, i is set to -1 and the i++ at the bottom
            // restarts the scan at 0. The loop ends once a full pass makes no swap. Equal values
            // never swap, so ties keep their order, and null entries are stepped over.
            for (int i = 0; i < List.Count; )
            {
                Lorvator.Data.Participant p = List[i];
                if (i + 1 >= List.Count)
                    break;

                Lorvator.Data.Participant n = List[i+1];

                if (p != null && n != null)
                {
                    bool swap = false;
                    if (radRadioButtonAbility.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        if (n.Ability < p.Ability)
                            swap = true;
                    }

                    if (questions != null && radRadioButtonActivityScore.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
                    {
                        // Lower scores move toward the front. Both scores are recomputed on every
                        // comparison, from the list loaded above.
                        if (resultsFile.GetParticipantScore(questions, n.ParticipantID) < resultsFile.GetParticipantScore(questions, p.ParticipantID))
                            swap = true;
                    }

                    if (swap)
                    {
                        List[i] = n;
                        List[i+1] = p;
                        i = -1;
                    }
                }

                i++;
            }

            // Balance deals the list in passes. Even passes take the lowest remaining members into
            // groups 0, 1, and so on; odd passes take the highest remaining. With six sorted
            // members a1 to a6 in 2 groups of 3, group 0 gets a1, a6, a3 and group 1 gets a2, a5,
            // a4.
            if (radRadioButtonGroupBalance.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                int start = 0;
                int end = List.Count - 1;

                bool moreEnd = true;
                for (int t = 0; t < groupSize; t++)
                {
                    int j = 0;


                    for (j = 0; j < numGroups; j++)
                    {
                        if (moreEnd)
                        {
                            // Once the start and end pointers cross, every member has been placed,
                            // and the method returns mid-pass.
                            if (start >= List.Count || start > end)
                                return;
                            Lorvator.Data.Participant p = List[start];
                            Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                            pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                            pNode.ImageIndex = 2;
                            pNode.Tag = p.ParticipantID;
                            root.Nodes[j].Nodes.Add(pNode);
                            start++;
                        }
                        else
                        {
                            if (end < 0 || end < start)
                                return;

                            Lorvator.Data.Participant p = List[end];
                            Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                            pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                            pNode.ImageIndex = 2;
                            pNode.Tag = p.ParticipantID;
                            root.Nodes[j].Nodes.Add(pNode);
                            end--;
                        }
                    }
                    // The direction flips after each full pass over the groups, not after each
                    // member.
                    moreEnd = !moreEnd;
                }
            }

            else if (radRadioButtonGroupSimilar.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                    // Similar cuts the sorted list into consecutive runs, so members next to each
                    // other in the order share a group.
                    int num = 0;
                    int group = 0;
                    int totalAdded = 0;

                    // When the list does not split evenly by groupSize but does by one less, the
                    // size is reduced. For example, 9 members with a size of 4 become 3 groups of
                    // 3. With a size of 1, the first test is false, so the modulo by 0 is never
                    // reached.
                    if (List.Count % groupSize > 0 &&
                        List.Count % (groupSize - 1) == 0)
                        groupSize--;

                    foreach (Lorvator.Data.Participant p in List)
                    {
                        Telerik.WinControls.UI.RadTreeNode pNode = new Telerik.WinControls.UI.RadTreeNode(p.Name);
                        pNode.Image = ((System.Drawing.Image)(resources.GetObject("radTreeNode4.Image")));
                        pNode.ImageIndex = 2;
                        pNode.Tag = p.ParticipantID;
                        root.Nodes[group].Nodes.Add(pNode);

                        num++;
                        totalAdded++;
                        if (num >= groupSize)
                        {
                            group++;
                            num = 0;

                            // After each full group, if the remaining members split evenly over
                            // the remaining groups, the size becomes that share. For example, 10
                            // members, a size of 4 and 3 groups: after 4 are placed, 6 remain for
                            // 2 groups, so the size becomes 3, giving 4, 3, 3.
                            int descount = List.Count - totalAdded;
                            int restGroups = (int)numGroups - group;
                            if (restGroups > 0 && descount % (restGroups) == 0)
                            {
                                groupSize = (uint)(descount / (restGroups));
                            }
                        }
                    }
                }
        }
        #endregion

        /// <summary>
        /// Random ignores the Assign options, so that box and its controls are disabled. Any other
        /// choice enables them all, including the browse button, whatever ActivityScore's state is.
        /// The event fires for the button being switched off as well as on, and the handler reads
        /// the current states either way.
        /// </summary>
        private void Action_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            if (radRadioButtonGroupRandom.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                radGroupBoxAssign.Enabled = false;
                radRadioButtonActivityScore.Enabled = false;
                radRadioButtonAbility.Enabled = false;
                radButtonBrowseResult.Enabled = false;
            }
            else
            {
                radGroupBoxAssign.Enabled = true;
                radRadioButtonActivityScore.Enabled = true;
                radRadioButtonAbility.Enabled = true;
                radButtonBrowseResult.Enabled = true;
            }
        }

        private void radRadioButtonActivityScore_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            // Browsing for a results file only matters when grouping by activity score.
            radButtonBrowseResult.Enabled = (radRadioButtonActivityScore.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
        }

        private void radRadioButtonAbility_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
        }


        /// <summary>
        /// Only the root and group nodes (Tag null) may be renamed. The check uses the selected
        /// node, not the node in the event args.
        /// </summary>
        private void radTreeViewGroups_Editing(object sender, Telerik.WinControls.UI.TreeNodeEditingEventArgs e)
        {
            if (radTreeViewGroups.SelectedNode.Tag != null)
                e.Cancel = true;
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Participant nodes are ignored; their names come from the participant list.
            if (radTreeViewGroups.SelectedNode.Tag == null)
                radTreeViewGroups.SelectedNode.BeginEdit();
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rename is offered only for a selected root or group node. Delete is left enabled,
            // because its handler guards itself.
            renameToolStripMenuItem.Enabled = (radTreeViewGroups.SelectedNode != null && radTreeViewGroups.SelectedNode.Tag == null);
        }

        /// <summary>
        /// Renaming the root updates ParticipantList.ClassName straight away, so Cancel does not
        /// undo it. Other names are compared against every direct child of the root, including
        /// ungrouped participants, and a clash reopens the editor.
        /// </summary>
        private void radTreeViewGroups_Edited(object sender, Telerik.WinControls.UI.TreeNodeEditedEventArgs e)
        {
            Telerik.WinControls.UI.RadTreeNode node = radTreeViewGroups.SelectedNode;
            string name = node.Text;

            if (node == root)
            {
                ParticipantList.ClassName = name;
            }
            else
            {
                foreach (Telerik.WinControls.UI.RadTreeNode other in root.Nodes)
                {
                    if (other.Text == name && other != node)
                    {
                        MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.GroupDuplicate], ReadCsv.SharedLocalizer[Strings.Error.Error]);
                        node.BeginEdit();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Dropping onto a participant in another group is allowed here; DragEnded moves the node
        /// into that participant's group.
        /// </summary>
        private void radTreeViewGroups_DragOverNode(object sender, Telerik.WinControls.UI.RadTreeViewDragCancelEventArgs e)
        {
            // don't allow drop on nothing, don't allow drop on the same node, don't allow drop back onto parent
            if (e.TargetNode == null || e.TargetNode == e.Node || e.Node.Parent == e.TargetNode)
                e.Cancel = true;
        }
        /// <summary>
        /// The root also has a null Tag, so it cannot be dragged either.
        /// </summary>
        private void radTreeViewGroups_DragStarting(object sender, Telerik.WinControls.UI.RadTreeViewDragCancelEventArgs e)
        {
            // don't allow drag and drop of groups
            if (e.Node == null || e.Node.Tag == null)
                e.Cancel = true;
        }

        private void radTreeViewGroups_DragStarted(object sender, Telerik.WinControls.UI.RadTreeViewDragEventArgs e)
        {

        }

        private void radTreeViewGroups_DragEnding(object sender, Telerik.WinControls.UI.RadTreeViewDragCancelEventArgs e)
        {

        }

        /// <summary>
        /// Moves the dragged participant under the drop target. If the target is a participant, its
        /// parent is used instead. Dropping on the root, or on a participant under the root, leaves
        /// the dragged participant ungrouped.
        /// </summary>
        private void radTreeViewGroups_DragEnded(object sender, Telerik.WinControls.UI.RadTreeViewDragEventArgs e)
        {
            Telerik.WinControls.UI.RadTreeNode where = e.TargetNode;
            if (e.Node == null || e.TargetNode == null)
                return;

            // if the node dropped on is a participant, retarget group node
            if (e.TargetNode.Tag != null)
                where = where.Parent;
            if (e.Node.Tag == null)
                return;
            e.Node.Remove();
            where.Nodes.Add(e.Node);
            where.ExpandAll();
            // Forces an immediate repaint so the moved node shows in its new place.
            radTreeViewGroups.Invalidate(true);
            radTreeViewGroups.Update();
        }

        /// <summary>
        /// The designer sets the button's DisplayStyle to Image, so its text is surfaced here as
        /// the tooltip. When the text is empty, the tooltip text is left unset.
        /// </summary>
        private void radDropDownButton1_ToolTipTextNeeded(object sender, Telerik.WinControls.ToolTipTextNeededEventArgs e)
        {
            string text = string.Empty;
            if (radDropDownButton1.Text.Length > 0)
                text = radDropDownButton1.Text;
            else
                return;

            e.ToolTipText = text;
        }
    }
}
