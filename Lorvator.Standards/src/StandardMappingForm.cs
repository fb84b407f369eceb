/*
 * A dialog that matches an item against the standards of one installed standards file and lets the
 * user pick which to assign. The caller fills StandardIDs, Keywords and CategoryIDs; Search then
 * queries the benchmark service once per standard ID, once for all keywords and once per category.
 * Every returned guid is looked up in the chosen XmlStandard and shown as a row in the suggested
 * grid, grouped by search kind, with the guid kept in the row Tag. "+" copies a row to the
 * assigned grid and "-" removes it, and Apply raises StandardEvent carrying the assigned guids as
 * XML. Closing only hides the form and clears its state, so one instance can be shown again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.ServiceModel;
using System.Xml;
using System.Xml.Linq;
using Lorvator.Standards.AcademicBenchmarkService;
using Lorvator.Standards;
using Lorvator.Utility;

namespace Lorvator.Standards
{
    public partial class StandardMappingForm : Telerik.WinControls.UI.RadForm
    {
        AcademicBenchmark ab;
        AcademicBenchmarkServiceClient abs;
        /// <summary>
        /// Set by each search from the chosen file; ShowResults reads it to turn result guids into
        /// rows, so it must be assigned before ShowResults runs.
        /// </summary>
        XmlStandard standard;
        public StandardMappingForm()
        {
            InitializeComponent();
            ab = new AcademicBenchmark();
            abs = new AcademicBenchmarkServiceClient();
            

            // The input lists start empty, not null, so callers can add to them straight away and
            // ClearAll can empty them.
            this.StandardIDs = new List<string>();
            this.Keywords = new List<string>();
            this.CategoryIDs = new List<string>();
            
        }

        #region Properties

        /// <summary>
        /// File name of the standards file used by the last search that got past the selection
        /// check.
        /// </summary>
        public string StandardsFile { get; set; }
        public List<string> StandardIDs { get; set; }
        public List<string> Keywords { get; set; }
        public List<string> CategoryIDs { get; set; }

        /// <summary>
        /// Rebuilt from the assigned grid on every read: one entry per row, taken from the row Tag,
        /// which holds the standard guid string, in row order.
        /// </summary>
        public List<string> AssignedStandardIDs
        {
            get
            {
                List<string> standardIDs = new List<string>();
                foreach (Telerik.WinControls.UI.GridViewRowInfo row in radGridViewAssigned.Rows)
                {
                    standardIDs.Add((string)row.Tag);
                }

                return standardIDs;
            }
        }

        #endregion


        #region Search Methods
        public void Search()
        {

        }

        #endregion


        #region Form Methods


        private void StandardMappingForm_Load(object sender, EventArgs e)
        {
            // Fills the mapping list first, so the last used file can be preselected before the
            // user sees the form.
            this.LoadStandardFiles();
            radGridViewResults.CommandCellClick += radGridViewResults_CommandCellClick;
            radGridViewAssigned.CommandCellClick += radGridViewAssigned_CommandCellClick;

            Telerik.WinControls.Data.GroupDescriptor descriptor = new Telerik.WinControls.Data.GroupDescriptor();
            // Groups suggested rows by the hidden resultType column, which ShowResults sets to the
            // search kind that found the row.
            descriptor.GroupNames.Add("resultType", ListSortDirection.Ascending);

            this.radGridViewResults.GroupDescriptors.Add(descriptor);
        }

        public void LoadStandardFiles()
        {
            // Clears old items, so calling this again does not leave duplicates in the list.
            radDropDownListStates.Items.Clear();

            Telerik.WinControls.UI.RadListDataItem currentMapping = null;
            try
            {
                XmlStandards xmlStandards = new XmlStandards();
                // A null result leaves the list empty and skips the loop.
                string[] mappings = xmlStandards.InstalledStandards();

                if (mappings != null)
                {
                    for (int i = 0; i < mappings.Length; i++)
                    {
                        XmlStandard standard = new XmlStandard(mappings[i]);
                        StandardFile sf = standard.GetStandardFile();

                        Telerik.WinControls.UI.RadListDataItem item = new Telerik.WinControls.UI.RadListDataItem(sf.Text);
                        item.Value = sf;

                        // The file saved as LastMapping by a search becomes the selected item once
                        // loading ends.
                        if (sf.FileName == Properties.Settings.Default.LastMapping)
                        {
                            currentMapping = item;
                        }

                        radDropDownListStates.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends loading early; items already added stay in the list, and
                // preselection still runs.
                Trace.WriteLine(ex.ToString());
            }

            if(currentMapping != null)
            {
                radDropDownListStates.SelectedItem = currentMapping;
            }
        }


        #endregion


        #region Event Handlers

        private void radButtonSearch_Click(object sender, EventArgs e)
        {

            try
            {
                // Both grids are emptied before the selection check, so a search with nothing
                // selected still clears earlier results.
                radGridViewResults.Rows.Clear();
                radGridViewAssigned.Rows.Clear();
                Cursor.Current = Cursors.WaitCursor;
                radButtonSearch.Enabled = false;

                StandardFile sf = radDropDownListStates.SelectedValue as StandardFile;

                // Returning here still runs the finally block, which restores the cursor and the
                // button.
                if (sf == null) return;

                this.StandardsFile = sf.FileName;

                // Saved so LoadStandardFiles preselects this file the next time the list is
                // filled.
                Properties.Settings.Default.LastMapping = this.StandardsFile;
                Properties.Settings.Default.Save();

                standard = new XmlStandard(sf.FileName);
                string targetAuthorityID = standard.AuthorityID;


                List<XElement> idResults = new List<XElement>();
                foreach (string id in this.StandardIDs)
                {
                    // One service call per standard ID; IDs whose lookup fails come back null and
                    // are left out.
                    XElement results = SearchByStandardIDS(targetAuthorityID, id);
                    if (results != null)
                    {
                        idResults.Add(results);
                    }
                }

                string fixedTargetAuthorityName = standard.State;
                // Both calls return null when their input list is empty, and ShowResults then
                // skips that block.
                XElement keywordResults = SearchByKeywords(fixedTargetAuthorityName, this.Keywords, null);
                XElement catResults = SearchByCategories(fixedTargetAuthorityName, this.CategoryIDs, null);

                ShowResults(idResults,
                    keywordResults, catResults);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                // Any failure in the search is logged and also shown to the user as the full
                // exception text.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                radButtonSearch.Enabled = true;
            }

        }

        private XElement SearchByStandardIDS(string targetAuthorityID, string standardID)
        {
            List<Guid> targets = new List<Guid>();
            // This conversion is outside the try, so an authority ID that is not a guid throws up
            // to the search click handler.
            targets.Add(new Guid(targetAuthorityID));


            try
            {
                // A standard ID that is not a valid guid, or a failed service call, is logged and
                // turned into a null result.
                XElement prjResults = abs.Target(new Guid(standardID), targets.ToArray());
                return prjResults;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }

            return null;
        }

        private XElement SearchByKeywords(string targetAuthorityName, List<string> keywords, List<string> ageRange)
        {
            if (keywords == null || keywords.Count == 0) return null;

            // All keywords go to the service in one request, rather than one request per keyword.
            XElement searchResults = abs.Search(null, targetAuthorityName, keywords.ToArray(), null, null);

            return searchResults;

        }

        private XElement SearchByCategories(string targetAuthorityName, List<string> categories, List<string> ages)
        {
            if (categories == null || categories.Count == 0) return null;

            // Each category's response is added as a child of this wrapper only if it has an itms
            // element, so an empty wrapper means no category matched.
            XElement ret = new XElement("Results");

            foreach (string id in categories)
            {
                XElement catResults = abs.PredictAsset(id, targetAuthorityName, 50, null);
                if (catResults.Element("itms") != null)
                {
                    ret.Add(catResults);
                }
            }
            return ret;
        }

        private void ShowResults(List<XElement> idResults, XElement keywordResults, XElement catResults)
        {
            radGridViewResults.Rows.Clear();

            foreach (XElement idResponse in idResults ?? new List<XElement>())
            {
                // A response without an itms element adds no rows.
                XElement idResult = idResponse.Element("itms");

                if (idResult != null)
                {
                    foreach (XElement result in idResult.Elements("itm"))
                    {
                        string guid = (string)result.Attribute("guid");
                        string clsLabel = ((XComment)result.FirstNode).Value;


                        // Guids not found in the chosen standards file return null and produce no
                        // row.
                        ListViewItem lvi = this.standard.GetListViewItem(new Guid(guid));
                        if (lvi != null)
                        {
                            Telerik.WinControls.UI.GridViewRowInfo row = this.radGridViewResults.Rows.NewRow();
                            row.Cells["resultType"].Value = "StandardID Search";
                            for (int i = 0; i < lvi.SubItems.Count; i++)
                            {
                                try
                                {
                                    // Sub-item i goes to column i + 2 because column 0 is the
                                    // command column and column 1 is the hidden resultType; for
                                    // example sub-item 0 fills column1.
                                    row.Cells[i + 2].Value = lvi.SubItems[i].Text;
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine(ex.ToString());
                                }
                            }
                            row.Tag = guid;
                            radGridViewResults.Rows.Add(row);
                        }
                    }
                }
            }


            if (keywordResults != null)
            {
                if (keywordResults.Element("itms") != null)
                {
                    foreach (XElement result in keywordResults.Element("itms").Elements("itm"))
                    {
                        string guid = (string)result.Attribute("guid");


                        ListViewItem lvi = this.standard.GetListViewItem(new Guid(guid));
                        if (lvi != null)
                        {
                            Telerik.WinControls.UI.GridViewRowInfo row = this.radGridViewResults.Rows.NewRow();
                            row.Cells["resultType"].Value = "Keyword Search";
                            for (int i = 0; i < lvi.SubItems.Count; i++)
                            {
                                row.Cells[i + 2].Value = lvi.SubItems[i].Text;
                            }
                            row.Tag = guid;
                            radGridViewResults.Rows.Add(row);
                        }
                    }
                }
            }

            if (catResults != null)
            {
                if (catResults.HasElements)
                {
                    try
                    {
                        // Only children named ab_rsp are read, so category responses with a
                        // differently named root add no rows.
                        foreach (XElement catResult in catResults.Elements("ab_rsp"))
                        {
                            foreach (XElement result in catResult.Elements("itms").Elements("itm"))
                            {
                                string guid = (string)result.Attribute("guid");
                                string rel = (string)result.Attribute("rel");
                                ListViewItem lvi = this.standard.GetListViewItem(new Guid(guid));
                                if (lvi != null)
                                {
                                    Telerik.WinControls.UI.GridViewRowInfo row = this.radGridViewResults.Rows.NewRow();
                                    row.Cells["resultType"].Value = "Category Search";
                                    for (int i = 0; i < lvi.SubItems.Count; i++)
                                    {
                                        row.Cells[i + 2].Value = lvi.SubItems[i].Text;
                                    }
                                    row.Tag = guid;
                                    radGridViewResults.Rows.Add(row);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here stops all remaining category rows, while the rows
                        // already added stay.
                        Trace.WriteLine(ex.ToString());
                    }
                }
            }

            // Groups start expanded so results are visible without clicking each group header.
            foreach (Telerik.WinControls.Data.Group<Telerik.WinControls.UI.GridViewRowInfo> g in this.radGridViewResults.Groups)
            {
                ((Telerik.WinControls.UI.DataGroup)g).Expand();
            }

            // Indexes 6 and 7 are the column5 and column6 text columns, sized to fit their
            // contents.
            radGridViewResults.Columns[6].BestFit();
            radGridViewResults.Columns[7].BestFit();

        }






        private void radGridViewResults_CommandCellClick(object sender, EventArgs e)
        {
            // "+" copies the suggested row, guid Tag included, to the assigned matches once.
            Telerik.WinControls.UI.GridViewRowInfo result = ((Telerik.WinControls.UI.GridCommandCellElement)sender).RowInfo;
            // A guid already in the assigned grid is not added a second time.
            if (this.AssignedStandardIDs.Contains((string)result.Tag)) return;

            Telerik.WinControls.UI.GridViewRowInfo row = this.radGridViewAssigned.Rows.NewRow();
            // Cells are copied by position from index 1, after the command column, so the column
            // order of both grids decides where each value lands.
            for (int i = 1; i < result.Cells.Count; i++)
            {
                row.Cells[i].Value = result.Cells[i].Value;
            }
            // The guid Tag is what AssignedStandardIDs and Apply read, so it must come along with
            // the cell values.
            row.Tag = result.Tag;
            radGridViewAssigned.Rows.Add(row);
        }

        private void radGridViewAssigned_CommandCellClick(object sender, EventArgs e)
        {
            // "-" takes the row off the assigned matches.
            radGridViewAssigned.Rows.Remove(((Telerik.WinControls.UI.GridCommandCellElement)sender).RowInfo);
        }

        #endregion

        private void radDropDownListMinGrade_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
        }

        private void radDropDownListMaxGrade_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {

        }

        private void radButtonApply_Click(object sender, EventArgs e)
        {

            // With no file selected Apply does nothing and no event is raised.
            StandardFile sf = radDropDownListStates.SelectedValue as StandardFile;

            if (sf == null) return;

            StandardEventArgs t = new StandardEventArgs();
            t.Type = StandardEventType.AssignStandards;
            // The Activity radio starts checked; any other state means tagging selected slides
            // only.
            if (radRadioButtonActivity.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
            {
                t.Mode = StandardAssignMode.AssignToActivity;
            }
            else
            {
                t.Mode = StandardAssignMode.AssignToSlides;
            }

            t.Standards = this.GetStandardsNode();
            // The event carries the selected file name, so handlers know which standards file the
            // guids belong to.
            t.StandardTable = sf.FileName;

            // The form stays open after Apply; only Close or the window close button hides it.
            this.OnStandardEvent(this, t);

        }

        /// <summary>
        /// Builds one Standard element per assigned guid inside a Standards element, in grid order;
        /// two rows with guids g1 and g2 give
        /// &lt;Standards&gt;&lt;Standard&gt;g1&lt;/Standard&gt;&lt;Standard&gt;g2&lt;/Standard&gt;&lt;/Standards&gt;.
        /// The element belongs to a new document but is not appended to it.
        /// </summary>
        private XmlNode GetStandardsNode()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlStandards = xmlDoc.CreateElement("Standards");
            foreach (string guid in this.AssignedStandardIDs)
            {
                XmlElement element = xmlDoc.CreateElement("Standard");
                element.InnerText = guid;
                xmlStandards.AppendChild(element);
            }


            return xmlStandards;
        }

        public event StandardEventHandler StandardEvent;
        /// <summary>
        /// Raises StandardEvent with the form as sender, whatever sender is passed, and does
        /// nothing when no handler is attached.
        /// </summary>
        public virtual void OnStandardEvent(object sender, StandardEventArgs e)
        {
            if (StandardEvent != null)
                this.StandardEvent(this, e);
        }

        /// <summary>
        /// Empties both grids and the caller's three input lists; the selected file and the last
        /// loaded standard stay as they are.
        /// </summary>
        private void ClearAll()
        {
            radGridViewResults.Rows.Clear();
            radGridViewAssigned.Rows.Clear();
            this.Keywords.Clear();
            this.StandardIDs.Clear();
            this.CategoryIDs.Clear();
        }

        private void radButtonCancel_Click(object sender, EventArgs e)
        {
            this.ClearAll();
            this.Hide();

        }

        private void StandardMappingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.ClearAll();
            // Cancelling the close keeps the form alive so it can be shown again; the lists are
            // empty then and must be refilled before the next search.
            e.Cancel = true;
            this.Hide();
        }

    }
}
