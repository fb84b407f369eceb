/*
 * Builds the participant-list editing page of the participant wizard as a grid over a generated
 * DataSet, then writes the edited rows back into the shared ParticipantWizardForm.ParticipantList
 * and saves it. Show(true) throws away the previous DataSet and rebuilds it, either filled from
 * the shared list's participants (Import, Edit) or as an empty schema, and binds it to the grid
 * through a DataView sorted by last and first name. Hide(true) commits the edits, replaces nulls
 * with column defaults, and saves the list in one of three ways: to a file the user picks, to a
 * temp file when SaveToQPLManager is set, or back to the path given to ConfigureForExistingClass.
 * Mode and FileName must be set before Show runs. Grid events give new rows the lowest free
 * ParticipantID, allow only letters and digits in IDs, and let the user renumber remotes or delete
 * rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Lorvator.Data;
using Lorvator.Languages;
using System.Text.RegularExpressions;
using Group = Lorvator.Data.Group;

namespace Lorvator.ActionPoint.Participants {
    /// <summary>
    /// A borderless form that the wizard hosts as one page; the wizard drives it through Show(bool)
    /// and Hide(bool) rather than the usual Form methods.
    /// </summary>
    public class WizardPageData : System.Windows.Forms.Form {

        private List<string> predefs = new List<string>(new string[] { "ParticipantID", "RemoteID", "FirstName", "LastName", "Ability", "PickChance" });

        /// <summary>
        /// Localizer passed to the constructor; it supplies menu text, column headers and the error
        /// messages shown from Hide and the grid handlers.
        /// </summary>
        private ReadCsv localizer;

        public ReadCsv LocalizedStringsAvailable {
            get {
                return localizedStringsAvailable;
            }
            set {
                localizedStringsAvailable = value;
            }
        }
        private ReadCsv localizedStringsAvailable = null;

        /// <summary>
        /// Set only by ConfigureForExistingClass; it makes Hide save straight to existingFilePath
        /// without a dialog.
        /// </summary>
        private bool useExistingClass;
        /// <summary>
        /// Path of the list written by the last successful Hide, or the existing file's path once
        /// ConfigureForExistingClass runs.
        /// </summary>
        private string savedQPLFilePath;

        public string SavedQPLFilePath {
            get {
                return savedQPLFilePath;
            }
        }

        /// <summary>
        /// When true, Hide saves to a GUID-named file in the temp folder and reports that path,
        /// without prompting the user.
        /// </summary>
        private bool saveToQPLManager = false;
        public bool SaveToQPLManager {
            set { saveToQPLManager = value; }
        }

        private string existingFilePath;
        public ArrayList FieldsToSkip;

        // True if we should skip the first line (it has headers) 
        public bool FirstRowIsHeader;
        // Index of the column which has the RemoteID (-1 if none)
        public int RemoteColumn;

        /// <summary>
        /// Chooses both how Show fills the grid (Import/Edit load participants, other modes start
        /// empty) and how Hide sets ClassID, ClassName and the teacher fields.
        /// </summary>
        private WizardPageInfo.WizardMode mode;

        /// <summary>
        /// Rebuilt on each forward Show; Tables[0] is the only table and holds one row per
        /// participant.
        /// </summary>
        private DataSet ClassData;
        /// <summary>
        /// Sorted view the grid is bound to; it is null while LoadClassData adds rows, which the
        /// TableNewRow handler depends on.
        /// </summary>
        private DataView dataView;
        private string ExecutingPath;
        /// <summary>
        /// Class or file name set through FileName; used as the suggested save name and as
        /// ClassName for new lists.
        /// </summary>
        private string className;

        public bool CloseWizard {
            get;
            set;
        }

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuAutonumberRemotes;
        private System.Windows.Forms.ToolStripMenuItem deleteRowToolStripMenuItem;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // used when creating a new class list from within the imported CSV class list wizard
        public WizardPageData(ReadCsv pLocalizer) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Stored before any handler can fire, because the grid handlers and Hide read it for
            // their messages.
            localizer = pLocalizer;
            useExistingClass = false;
            ExecutingPath = ActionPoint.AssemblyDirectory;

            if (localizer != null) {
                menuOptions.Text = localizer.GetStringID((int)Strings.Label.Options);
                menuAutonumberRemotes.Text = localizer.GetStringID((int)Strings.Label.AutoNumber);
                // For English the delete item keeps its designer text; only other cultures get the
                // localized label.
                if (!ReadCsv.IsEnglish) {
                    deleteRowToolStripMenuItem.Text = localizer.GetStringID((int)Strings.Label.DeleteRowLabel);
                }
            }
        }

        /// <summary>
        /// Returns false and hides the page if building the data fails; going backward (Forward
        /// false) changes nothing and returns true.
        /// </summary>
        public bool Show(bool Forward) {
            bool bReturn = true;
            Visible = true;
            CloseWizard = false;

            if (Forward)   // forward
            {
                // The outer try has an empty finally, so errors are handled only by the inner
                // catch.
                try {
                    try {
                        // The view and DataSet are disposed and set to null before rebuilding, so
                        // table_TableNewRow sees a null view while LoadClassData adds rows and
                        // leaves their ParticipantIDs as loaded.
                        if (dataView != null) {
                            dataView.Dispose();
                            dataView = null;
                        }
                        if (ClassData != null) {
                            ClassData.Dispose();
                            ClassData = null;
                        }
                        dataGridView1.DataSource = null;
                        GC.Collect();

                        // Import and Edit fill rows from the shared participant list; Create and
                        // any other mode get the empty schema, where the user types the rows.
                        if (mode == WizardPageInfo.WizardMode.Import || mode == WizardPageInfo.WizardMode.Edit)  // we are importing a csv
                        {
                            LoadClassData();
                        }
                        else {
                            GenerateDataSet();
                        }
                        dataView = new DataView(ClassData.Tables[0]);
                        // Sort by last name, then first name; menuAutonumberRemotes_Click numbers
                        // remotes in this order.
                        dataView.Sort = "LastName, FirstName";
                        dataGridView1.DataSource = dataView;

                        // Override Column Headers to show localized names where we can
                        foreach (DataGridViewColumn gcol in dataGridView1.Columns) {
                            int index = gcol.HeaderCell.ColumnIndex;
                            DataColumn dcol = ClassData.Tables[0].Columns[index];
                            // Fixed columns get a localized caption in GenerateDataSet, so it
                            // differs from the name; extra property columns keep caption equal to
                            // name and are localized by name, with RemoteID under its own label.
                            if (dcol.Caption != dcol.ColumnName) {
                                gcol.HeaderText = dcol.Caption;
                            }
                            else {
                                if (gcol.Name == "RemoteID")
                                    gcol.HeaderText = localizer[Strings.Property.RemoteNumber];
                                else
                                    gcol.HeaderText = localizer.GetString(gcol.Name);
                            }
                        }

                        dataGridView1.Refresh();

                    }
                    catch (Exception ex) {
                        Visible = false;
                        bReturn = false;
                        MessageBox.Show(this, ex.Message, ReadCsv.SharedLocalizer[Strings.Error.Error]);
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }
                finally {
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Returns true when the wizard may move on (after a save, or when the user chooses to
        /// leave with an empty list) and false to stay on this page; going backward always returns
        /// false.
        /// </summary>
        public bool Hide(bool Forward) {
            if (Forward) {
                // make sure we have some valid data
                ClassData.AcceptChanges();
                // An empty list offers to end the wizard: OK sets CloseWizard and returns true,
                // Cancel keeps the user on this page.
                if (ClassData.Tables[0].Rows.Count == 0) {
                    if (DialogResult.OK == MessageBox.Show("The ParticipantList you created contains no Participants." + Environment.NewLine + "Would you like to exit the Participant Wizard?", "Warning", MessageBoxButtons.OKCancel)) {
                        CloseWizard = true;
                        return true;
                    }
                    else {
                        return false;
                    }
                }

                //handle fields we want to default when we're exporting.
                foreach (DataRow row in ClassData.Tables[0].Rows) {
                    // Fills nulls because GenerateParticipantList casts every cell directly:
                    // string columns get an empty string, others get their DefaultValue (1 for
                    // Ability and PickChance).
                    for (int i = 0, n = row.ItemArray.Length; i < n; ++i) {
                        // Compares references: the row is deleted only when ParticipantID is
                        // itself DBNull, since every DBNull cell holds the same DBNull.Value
                        // object.
                        if (Convert.IsDBNull(row[i])) {
                            //If there's no participant ID, there's no point in the row existing at all. Kill it.
                            if (row["ParticipantID"] == row[i])
                            {
                                row.Delete();
                                break;
                            }

                            // make sure empty fields are empty strings rather than NULL.
                            row[i] = row.Table.Columns[i].DataType == typeof(string) ? (object)String.Empty : row.Table.Columns[i].DefaultValue;
                        }
                    }
                }

                // Three exclusive save paths: ask for a file, hand off a temp file to the manager,
                // or overwrite the existing list.
                if (!useExistingClass && !saveToQPLManager) {
                    SaveFileDialog qplsaveFileDialog = new SaveFileDialog();
                    qplsaveFileDialog.AddExtension = true;
                    // Starts in the user's documents folder and creates it if missing, so the
                    // dialog always opens on a folder that exists.
                    qplsaveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    if (!System.IO.Directory.Exists(qplsaveFileDialog.InitialDirectory))
                        System.IO.Directory.CreateDirectory(qplsaveFileDialog.InitialDirectory);
                    // FileName drops a trailing .CSV, so an import of "Roster.csv" suggests
                    // "Roster".
                    qplsaveFileDialog.FileName = Path.GetFileName(FileName);
                    qplsaveFileDialog.Filter = "Lorvator Participant List (*.QPL)|*.QPL";

                    if (qplsaveFileDialog.ShowDialog() == DialogResult.OK) {
                        if (qplsaveFileDialog.FileName != "") {
                            try {
                                // Reuses the shared ParticipantList object, so groups, seating and
                                // other list-level data loaded earlier are kept while participants
                                // are replaced.
                                ParticipantList pl = GenerateParticipantList();

                                // Import keeps an ID and name that came with the data; otherwise
                                // it creates a braced GUID ("B" format) and names the list after
                                // the chosen file without its extension.
                                if (this.mode == WizardPageInfo.WizardMode.Import) {
                                    if (string.IsNullOrEmpty(pl.ClassID))
                                    {
                                        pl.ClassID = Guid.NewGuid().ToString("B");
                                    }
                                    if (string.IsNullOrEmpty(pl.ClassName))
                                    {
                                        pl.ClassName = Path.GetFileNameWithoutExtension(qplsaveFileDialog.FileName);
                                    }
                                    //once its saved, it will belong to the current logged in teacher
                                    //if there is not current logged in teacher, then the teacher id is empty
                                    if (Interact.WebServices.APOWSManager.IsAuthenticated) {
                                        pl.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
                                        pl.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                                    }
                                    pl.Save(qplsaveFileDialog.FileName);
                                }
                                else if (this.mode == WizardPageInfo.WizardMode.Create) {
                                    Guid guid = Guid.NewGuid();
                                    pl.ClassID = guid.ToString("B");
                                    pl.ClassName = className;
                                    //once its saved, it will belong to the current logged in teacher
                                    //if there is not current logged in teacher, then the teacher id is empty
                                    if (Interact.WebServices.APOWSManager.IsAuthenticated) {
                                        pl.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
                                        pl.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                                    }
                                    pl.Save(qplsaveFileDialog.FileName);
                                }
                                else if (this.mode == WizardPageInfo.WizardMode.Edit) {
                                    //once its saved, it will belong to the current logged in teacher
                                    //if there is not current logged in teacher, then the teacher id is empty
                                    //we do this for edit because the teacher not in the list might be editing it i.e.
                                    //assigning it to a teacher
                                    if (Interact.WebServices.APOWSManager.IsAuthenticated) {
                                        pl.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
                                        pl.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                                    }
                                    pl.Save(qplsaveFileDialog.FileName);
                                }
                                // Recorded only after a save succeeds, so callers read the path of
                                // a file that exists.
                                savedQPLFilePath = qplsaveFileDialog.FileName;
                                return true;
                            }
                            catch (Exception ex) {
                                // Any failure while building or saving the list is shown with a
                                // localized message and traced, and the page stays open.
                                MessageBox.Show(localizer.GetStringID((int)Strings.Error.SaveClass), localizer.GetStringID((int)Strings.Error.Error));
                                System.Diagnostics.Trace.WriteLine(ex.ToString());
                                return false;
                            }
                        }
                        else {
                            MessageBox.Show(localizer.GetStringID((int)Strings.Error.MissingFileName), localizer.GetStringID((int)Strings.Error.Error));
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                else if (saveToQPLManager) {
                    // A GUID-named file with no extension in the temp folder; its path goes out
                    // through SavedQPLFilePath.
                    string filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    ParticipantList pl = GenerateParticipantList();
                    // Import uses className without its extension as the list name; Create then
                    // overwrites that with the full className.
                    if (this.mode == WizardPageInfo.WizardMode.Import || this.mode == WizardPageInfo.WizardMode.Create) {
                        Guid guid = Guid.NewGuid();
                        pl.ClassID = guid.ToString("B");
                        pl.ClassName = Path.GetFileNameWithoutExtension(className);
                        if (this.mode == WizardPageInfo.WizardMode.Create) {
                            pl.ClassName = className;
                        }
                        //once its saved, it will belong to the current logged in teacher
                        //if there is not current logged in teacher, then the teacher id is empty
                        if (Interact.WebServices.APOWSManager.IsAuthenticated) {
                            // Here a failure reading the online account is only traced, so the
                            // list is still saved without teacher fields.
                            try {
                                pl.TeacherID = Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.OnlineID.Value.ToString();
                                pl.TeacherName = string.Format("{0} {1}", Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.FirstName, Interact.WebServices.APOWSManager.OnlineUserInformation.AccountInformation.LastName);
                            }
                            catch (Exception ex) {
                                System.Diagnostics.Trace.WriteLine(ex.ToString());
                            }
                        }
                        pl.Save(filePath);
                    }
                    savedQPLFilePath = filePath;
                    return true;
                }
                else //we're using an existing class list. Just save it
                {
                    ParticipantList pl = GenerateParticipantList();
                    // Saved once as edited; a list still lacking a ClassID gets a braced GUID and
                    // is saved a second time.
                    pl.Save(existingFilePath);
                    //If after editing the class list, the class list does not have a class id and it is an imported one (not an online class list), let's 
                    //create a class id for it and resave
                    if (string.IsNullOrEmpty(pl.ClassID)) {
                        Guid guid = Guid.NewGuid();
                        pl.ClassID = guid.ToString("B");
                        pl.Save(existingFilePath);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Participants, spontaneous questions and questions are cleared and participants rebuilt
        /// from the grid rows; groups and seating are then pruned to the remaining participant IDs.
        /// </summary>
        private ParticipantList GenerateParticipantList() {
            ParticipantList pl = ParticipantWizardForm.ParticipantList;

            pl.Participants.Clear();
            pl.SpontaneousQuestions.Clear();
            pl.Questions.Clear();

            //extended the fields with properties from the CSV/QPL
            List<string> predefs = new List<string>(new string[] { "ParticipantID", "RemoteID", "FirstName", "LastName", "Ability", "PickChance" });

            foreach (DataRow row in ClassData.Tables[0].Rows) {
                Participant p = new Participant();
                // Direct casts need each cell non-null and of the column's type (string, short,
                // uint, int), which Hide makes sure of by filling nulls first.
                p.ParticipantID = (string)row["ParticipantID"];
                p.RemoteID = (short)row["RemoteID"];
                p.FirstName = (string)row["FirstName"];
                p.LastName = (string)row["LastName"];
                p.Ability = (uint)row["Ability"];
                p.PickChance = (int)row["PickChance"];
                foreach (DataColumn column in ClassData.Tables[0].Columns) {
                    // Every column other than the six fixed ones is stored as a string property
                    // named after the column.
                    if (!predefs.Contains(column.ColumnName)) {
                        p.Properties.Add(column.ColumnName, (string)row[column.ColumnName]);
                    }
                }

                pl.Participants.Add(p);
            }

            ValidateGroups(pl);
            ValidateSeatingLayouts(pl);

            return pl;
        }

        /// <summary>
        /// Works in two passes: first drop group members whose ID is no longer in the list, then
        /// drop groups left with no members.
        /// </summary>
        private void ValidateGroups(ParticipantList pl) {

            //DE9033 - respondents being removed from the group participant list without deleting the respondent from the participant list will remove group.
            //So let's remove those participants that are not in the participant list but are in the group participant list
            foreach (Group g in pl.Groups) {
                // Members to remove are gathered first because removing from g.Participants while
                // enumerating it would break the foreach.
                List<Participant> pList = new List<Participant>();
                foreach (Participant p in g.Participants) {
                    if (pl.FindParticipant(p.ParticipantID) == null) {
                        pList.Add(p);
                    }
                }
                foreach (Participant p in pList) {
                    g.Participants.Remove(p);
                }
            }

            //If we have groups with no participants then remove them
            List<Group> groupsTodelete = new List<Group>();
            foreach (Group g in pl.Groups) {
                if (g.Participants.Count == 0) {
                    groupsTodelete.Add(g);
                }
            }
            foreach (Group g in groupsTodelete) {
                pl.Groups.Remove(g);
            }
        }

        /// <summary>
        /// Removes seating positions keyed by participant IDs that no longer exist; keys are
        /// collected first for the same enumeration reason.
        /// </summary>
        private void ValidateSeatingLayouts(ParticipantList pl) {
            List<string> participantList = new List<string>();
            foreach (KeyValuePair<string, Point> kvp in pl.SeatingLayout) {
                if (pl.FindParticipant(kvp.Key) == null) {
                    participantList.Add(kvp.Key);
                }
            }
            foreach (string s in participantList) {
                pl.SeatingLayout.Remove(s);
            }
        }

        /// <summary>
        /// Call before Hide; it makes Hide save to filePath and sets SavedQPLFilePath at once.
        /// </summary>
        public void ConfigureForExistingClass(string filePath) {
            useExistingClass = true;
            existingFilePath = filePath;
            savedQPLFilePath = filePath;
        }

        /// <summary>
        /// Builds the schema, then adds one row per participant in the shared list, adding a string
        /// column the first time a property name appears.
        /// </summary>
        private void LoadClassData() {
            GenerateDataSet();

            //We need to keep track of the row ID that we add to participants that do not have one.
            short newRemoteID = 1;

            // Rows come from the shared list, which Hide later rebuilds through
            // GenerateParticipantList.
            foreach (Participant p in ParticipantWizardForm.ParticipantList.Participants) {
                foreach (KeyValuePair<string, string> kvp in p.Properties) {
                    if (!ClassData.Tables[0].Columns.Contains(kvp.Key)) {
                        ClassData.Tables[0].Columns.Add(kvp.Key, typeof(string));
                    }
                }

                // NewRow raises TableNewRow, but dataView is null here, so the loaded
                // ParticipantID is not overwritten.
                DataRow tempRow = ClassData.Tables[0].NewRow();
                tempRow["ParticipantID"] = p.ParticipantID;

                // A RemoteID of 0 gets the next unused number counted from 1, and the new value is
                // written back to the participant. For example, remotes 0, 5 and 0 become 1, 5 and
                // 2.
                if (p.RemoteID == 0) {
                    while (RemoteIDInUse(newRemoteID))
                        newRemoteID++;
                    p.RemoteID = newRemoteID++;
                }
                // An explicit value overrides the column's AutoIncrement; a repeated nonzero
                // RemoteID breaks the Unique constraint and throws, which Show reports.
                tempRow["RemoteID"] = p.RemoteID;

                tempRow["FirstName"] = p.FirstName;
                tempRow["LastName"] = p.LastName;
                tempRow["PickChance"] = p.PickChance;
                tempRow["Ability"] = p.Ability;
                foreach (KeyValuePair<string, string> kvp in p.Properties) {
                    if (tempRow[kvp.Key] != null) {
                        tempRow[kvp.Key] = kvp.Value;
                    }
                }

                ClassData.Tables[0].Rows.Add(tempRow);
            }
        }

        /// <summary>
        /// Linear scan of the shared participant list; a participant whose RemoteID was assigned
        /// earlier counts as in use.
        /// </summary>
        private bool RemoteIDInUse(short id) {
            foreach (Participant q in ParticipantWizardForm.ParticipantList.Participants) {
                if (q.RemoteID == id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the six fixed columns with constraints, defaults and localized captions, then
        /// one string column for each name in ParticipantWizardForm.Fields not already present.
        /// </summary>
        private void GenerateDataSet() {
            // we need to fabricate a dataset

            ClassData = new DataSet();
            DataTable dt = ClassData.Tables.Add();
            ClassData.DataSetName = "ClassDataSet";
            // Hooked before any rows are added so that rows the user adds in the grid get a
            // ParticipantID at once.
            dt.TableNewRow += new DataTableNewRowEventHandler(table_TableNewRow);

            // participant ID
            dt.Columns.Add("ParticipantID", typeof(System.String));
            // Unique and non-null; a duplicate typed in the grid comes back through
            // dataGridView1_DataError.
            dt.Columns["ParticipantID"].Unique = true;
            dt.Columns["ParticipantID"].AllowDBNull = false;
            dt.Columns["ParticipantID"].Caption = ReadCsv.SharedLocalizer[Strings.Label.ParticipantID];

            // User ID
            dt.Columns.Add("RemoteID", typeof(System.Int16));
            // Rows added in the grid get the next remote number automatically, starting from 1.
            dt.Columns["RemoteID"].AutoIncrement = true;
            dt.Columns["RemoteID"].AutoIncrementSeed = 1;
            dt.Columns["RemoteID"].AutoIncrementStep = 1;
            dt.Columns["RemoteID"].Unique = true;
            dt.Columns["RemoteID"].Caption = ReadCsv.SharedLocalizer[Strings.Label.RemoteID];

            // FirstName
            dt.Columns.Add("FirstName", typeof(System.String));
            dt.Columns["FirstName"].Caption = ReadCsv.SharedLocalizer[Strings.Property.FirstName];

            // LastName
            dt.Columns.Add("LastName", typeof(System.String));
            dt.Columns["LastName"].Caption = ReadCsv.SharedLocalizer[Strings.Property.LastName];

            // Ability
            dt.Columns.Add("Ability", typeof(System.UInt32));
            dt.Columns["Ability"].Caption = ReadCsv.SharedLocalizer[Strings.Label.AbilityRating];
            // defaults
            dt.Columns["Ability"].DefaultValue = 1;

            // Pickchance
            dt.Columns.Add("PickChance", typeof(System.Int32));
            dt.Columns["PickChance"].DefaultValue = 1;
            // Caption fetched by numeric string ID rather than by a named constant.
            dt.Columns["PickChance"].Caption = ReadCsv.SharedLocalizer[960];

            foreach (string s in ParticipantWizardForm.Fields) {
                if (!dt.Columns.Contains(s)) {
                    dt.Columns.Add(s, typeof(System.String));
                }
            }
        }

        /// <summary>
        /// Gives each new row the lowest free positive whole-number ParticipantID; while dataView
        /// is null (during loading) it does nothing.
        /// </summary>
        private void table_TableNewRow(object sender, DataTableNewRowEventArgs e) {
            if (dataView == null)
                return;

            e.Row["ParticipantID"] = NextAvailableParticipantIDValue().ToString();
        }

        /// <summary>
        /// Tries 1, 2, 3… in turn, stopping at the first number no row uses; at most Count tries,
        /// so full use of 1..n gives n+1. For example, with IDs "1", "2" and "4" it returns 3.
        /// </summary>
        private int NextAvailableParticipantIDValue() {
            int value = 1;

            for (int i = 0; i < dataView.Count; i++) {
                DataRow dataRow = GetDataRowWithParticipantID(value.ToString());
                if (dataRow == null) {
                    break;
                }
                value++;
            }

            return value;
        }

        /// <summary>
        /// Linear, case-insensitive search through the view, so "a7" matches "A7";
        /// NextAvailableParticipantIDValue calls it repeatedly, making that search quadratic in the
        /// row count.
        /// </summary>
        private DataRow GetDataRowWithParticipantID(string participantIDToFind) {
            for (int i = 0; i < dataView.Count; i++) {
                // The cast needs a non-null ParticipantID, which the column's AllowDBNull=false
                // enforces for committed rows.
                string participantID = (string)dataView[i]["ParticipantID"];
                if (string.Compare(participantID, participantIDToFind, true) == 0) {
                    return dataView[i].Row;
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the message by searching the exception text for the ParticipantID column name
        /// and the word "unique"; setting Cancel keeps the bad value in the cell for correction.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            DataGridViewColumn column = dataGridView1.Columns[dataGridView1.CurrentCell.ColumnIndex];
            if (e.Exception.Message.Contains("\'ParticipantID\'")) {
                if (e.Exception.Message.Contains("unique")) {
                    MessageBox.Show(localizer.GetStringID((int)Strings.Error.errorDuplicate), localizer[Strings.Error.Error], MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else {
                    MessageBox.Show(localizer[Strings.Error.ParticipantIDNonNumeric], localizer[Strings.Error.Error], MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            else
                MessageBox.Show(localizer.GetStringID((int)Strings.Error.errorUnspecified), localizer.GetStringID((int)Strings.Error.Error), MessageBoxButtons.OK, MessageBoxIcon.Stop);

            e.Cancel = true;

        }

        /// <summary>
        /// Renumbers remotes 1, 2, 3… in the view's last/first name order; for example, three rows
        /// get 1, 2 and 3 top to bottom.
        /// </summary>
        private void menuAutonumberRemotes_Click(object sender, System.EventArgs e) {
            // Unique checks are off during the loop because giving one row its new number can
            // briefly match another row's old number; turning them back on validates the final
            // set.
            ClassData.EnforceConstraints = false;

            int i = 1;
            // Changing RemoteID does not change the name sort, so row indexes stay stable while
            // the loop writes.
            for (int row = 0; row < dataView.Count; row++) {
                dataView[row]["RemoteID"] = i;
                i++;
            }
            ClassData.AcceptChanges();

            ClassData.EnforceConstraints = true;
            dataGridView1.DataSource = dataView;
        }

        public WizardPageInfo.WizardMode Mode {
            set { mode = value; }
        }

        /// <summary>
        /// The getter strips a trailing ".csv" in any letter case, so "Class.CSV" gives "Class";
        /// other names come back unchanged.
        /// </summary>
        public string FileName {
            get {
                if (className.ToUpper().EndsWith(".CSV"))
                    return className.Substring(0, className.Length - 4);
                else
                    return className;
            }
            set { className = value; }
        }

        private void deleteRowToolStripMenuItem_Click(object sender, EventArgs e) {
            // The grid's blank new-row placeholder cannot be removed, so it is skipped along with
            // an empty selection.
            if (dataGridView1.CurrentRow != null && !dataGridView1.CurrentRow.IsNewRow)
                dataGridView1.Rows.Remove(dataGridView1.CurrentRow);
        }

        /// <summary>
        /// Checks only the ParticipantID column: the value may hold only ASCII letters and digits,
        /// and an empty value passes the pattern.
        /// </summary>
        private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            if (dataGridView1.Columns[e.ColumnIndex].Name == "ParticipantID") {
                if (e.FormattedValue == null || !Regex.IsMatch(e.FormattedValue.ToString(), @"^[0-9a-zA-Z]*$")) {
                    // English cultures get the fixed English text; other cultures get the
                    // localized message.
                    if (!ReadCsv.CultureName.ToUpper().StartsWith("EN"))
                        dataGridView1.Rows[e.RowIndex].ErrorText = localizer[Strings.Error.ParticipantIDNonNumeric];
                    else
                        dataGridView1.Rows[e.RowIndex].ErrorText = "The Participant ID can only contain letters and numbers.";
                    // Cancelling keeps focus in the cell until the value passes.
                    e.Cancel = true;
                }
            }
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // Clears the row error left by CellValidating once an edit ends successfully.
            dataGridView1.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageData));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAutonumberRemotes = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView1_CellValidating);
            this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptions});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // menuOptions
            // 
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAutonumberRemotes,
            this.deleteRowToolStripMenuItem});
            this.menuOptions.Name = "menuOptions";
            resources.ApplyResources(this.menuOptions, "menuOptions");
            // 
            // menuAutonumberRemotes
            // 
            resources.ApplyResources(this.menuAutonumberRemotes, "menuAutonumberRemotes");
            this.menuAutonumberRemotes.Name = "menuAutonumberRemotes";
            this.menuAutonumberRemotes.Click += new System.EventHandler(this.menuAutonumberRemotes_Click);
            // 
            // deleteRowToolStripMenuItem
            // 
            this.deleteRowToolStripMenuItem.Name = "deleteRowToolStripMenuItem";
            resources.ApplyResources(this.deleteRowToolStripMenuItem, "deleteRowToolStripMenuItem");
            this.deleteRowToolStripMenuItem.Click += new System.EventHandler(this.deleteRowToolStripMenuItem_Click);
            // 
            // WizardPageData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WizardPageData";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
