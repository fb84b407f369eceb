/*
 * Dialog that merges two results files into a third: each Browse handler writes a chosen path into
 * its text box, and the Merge handler reads all three boxes, loads both files, merges the second
 * list into the first and saves the first. The text boxes are the only state the handlers share.
 * The constructor sets DPI scaling, builds the controls and then localizes them, so Localize
 * overwrites the designer's captions.
 */
using Lorvator.Data;
using Lorvator.Languages;
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Lorvator.ActionPoint.Forms
{
   public partial class ResultsMergerForm : RadForm , ILocalizable
    {
        public ResultsMergerForm()
        {
            // A static setting for Telerik controls, set before InitializeComponent creates this
            // form's controls.
            RadControl.EnableDpiScaling = true;
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Replaces the designer captions, including their "&amp;1" and "&amp;2" mnemonics, with
        /// localized text; file labels become the localized word for "file" plus " 1" or " 2".
        /// </summary>
        public void Localize()
        {
            Text = ReadCsv.SharedLocalizer[Strings.Label.ResultsMerger];
            radButtonBrowseFile1.Text = ReadCsv.SharedLocalizer[Strings.Action.Browse];
            radButtonBrowseFile2.Text = ReadCsv.SharedLocalizer[Strings.Action.Browse];
            radButtonBrowseOutput.Text = ReadCsv.SharedLocalizer[Strings.Action.Browse];
            radLabelOutputFile.Text = ReadCsv.SharedLocalizer[Strings.Action.ChooseTemplate];
            radLabelFile1.Text = ReadCsv.SharedLocalizer[Strings.Label.File] + " 1";
            radLabelFile2.Text = ReadCsv.SharedLocalizer[Strings.Label.File] + " 2";
            radButtonDone.Text = ReadCsv.SharedLocalizer[Strings.Action.Done];
            radButtonMerge.Text = ReadCsv.SharedLocalizer[Strings.Action.Merge];
            radGroupBoxTarget.Text = ReadCsv.SharedLocalizer[Strings.Action.ChooseTemplate];
            radGroupBoxSource.Text = ReadCsv.SharedLocalizer[Strings.Label.FilesToMerge];
        }

        private void radButtonBrowseFile1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                // Limits the dialog to .QRX files; the path is copied into the box only when the
                // user confirms with OK.
                fd.Filter = ReadCsv.SharedLocalizer[Strings.FileTypes.QRX] + "|*.QRX||";
                if (DialogResult.OK == fd.ShowDialog()) radTextBoxFile1.Text = fd.FileName;
            }
        }

        private void radButtonBrowseFile2_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                fd.Filter = ReadCsv.SharedLocalizer[Strings.FileTypes.QRX] + "|*.QRX||";
                if (DialogResult.OK == fd.ShowDialog()) radTextBoxFile2.Text = fd.FileName;
            }
        }

        private void radButtonBrowseOutput_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog fd = new SaveFileDialog())
            {
                // A save dialog, so the chosen path may name a file that does not exist yet.
                fd.Filter = ReadCsv.SharedLocalizer[Strings.FileTypes.QRX] + "|*.QRX||";
                if (DialogResult.OK == fd.ShowDialog()) radTextBoxOutputFile.Text = fd.FileName;
            }
        }

        private void radButtonMerge_Click(object sender, EventArgs e)
        {
            // Both source paths are checked before the output path, so an empty source box is
            // reported first.
            if (string.IsNullOrEmpty(radTextBoxFile1.Text) || string.IsNullOrEmpty(radTextBoxFile2.Text))
            {
                MessageBox.Show("Please specify two results files to merge");
            }
            else if (string.IsNullOrEmpty(radTextBoxOutputFile.Text))
            {
                MessageBox.Show("Please specify where to save the merged results");
            }
            else
            {
                ParticipantList pl1 = new ParticipantList(radTextBoxFile1.Text);
                ParticipantList pl2 = new ParticipantList(radTextBoxFile2.Text);
                // Merge runs on the first list, and that list is what gets saved; when Merge
                // returns false nothing is written and an error message is shown.
                bool merged = pl1.Merge(pl2, true);
                if (merged)
                {
                    pl1.Save(radTextBoxOutputFile.Text);
                    MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Label.MergeCompleted], Text);
                }
                else MessageBox.Show(ReadCsv.SharedLocalizer[Strings.Error.MergeError], Text);
            }        
        }

        /// <summary>
        /// Closes the form even when shown modeless, where the button's DialogResult alone would
        /// not close it.
        /// </summary>
        private void radButtonDone_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
