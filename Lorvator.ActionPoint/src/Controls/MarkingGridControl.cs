using System;
using System.Drawing;
using System.Windows.Forms;
using Lorvator.Data;

namespace Lorvator.ActionPoint.Controls
{
    /// <summary>
    /// The marking grid's list: one row per participant (name, ID, remote, test number, score),
    /// one column per question from QuestionOffset on, the score in the column before them. Each
    /// question cell holds an image index of SmallImageList: -1 none, 0 not marked, 1 correct,
    /// 2 wrong.
    /// </summary>
    public class MarkingGridControl : ListView
    {
        private const int RemoteColumn = 2;
        private const int TestNumberColumn = 3;

        public MarkingGridControl()
        {
            OwnerDraw = true;
        }

        public int QuestionOffset { get; set; }

        public ListViewItem Find(int column, string value)
        {
            foreach (ListViewItem item in Items)
            {
                if (item.SubItems.Count > column && item.SubItems[column].Text == value)
                    return item;
            }
            return null;
        }

        public void AssignTestToParticipant(int testNumber, int remoteID)
        {
            ListViewItem item = Find(RemoteColumn, remoteID.ToString());
            if (item != null && item.SubItems.Count > TestNumberColumn)
                item.SubItems[TestNumberColumn].Text = testNumber.ToString();
        }

        /// <summary>
        /// Marks the remote's cell in the column and updates its score and the column average.
        /// </summary>
        public void ProcessAnswer(int remote, int column, int score, IPresentation presentation, ListViewItem avgRow)
        {
            ListViewItem item = Find(RemoteColumn, remote.ToString());
            if (item == null || column >= Columns.Count)
                return;
            SetImage(item.Index, column, score);
            UpdateScore(item.Index, presentation);
            if (avgRow != null)
                UpdateColumnAverage(column, avgRow);
        }

        public int GetImage(int row, int column)
        {
            ListViewItem.ListViewSubItem sub = SubItem(row, column);
            return (sub != null && sub.Tag is int) ? (int)sub.Tag : -1;
        }

        public void SetImage(int row, int column, int image)
        {
            ListViewItem.ListViewSubItem sub = SubItem(row, column);
            if (sub == null)
                return;
            sub.Tag = image;
            Invalidate(sub.Bounds);
        }

        /// <summary>
        /// The score column shows how many of the row's question cells are marked correct.
        /// </summary>
        public void UpdateScore(int row, IPresentation presentation)
        {
            int scoreColumn = QuestionOffset - 1;
            int correct = 0;
            for (int j = QuestionOffset; j < Columns.Count; j++)
            {
                if (GetImage(row, j) == 1)
                    correct++;
            }
            ListViewItem.ListViewSubItem sub = SubItem(row, scoreColumn);
            if (sub != null)
                sub.Text = correct.ToString();
        }

        /// <summary>
        /// The averages row shows the share of participants marked correct in the column.
        /// </summary>
        public void UpdateColumnAverage(int column, ListViewItem avgRow)
        {
            int rows = 0, correct = 0;
            foreach (ListViewItem item in Items)
            {
                if (item == avgRow)
                    continue;
                rows++;
                if (GetImage(item.Index, column) == 1)
                    correct++;
            }
            while (avgRow.SubItems.Count <= column)
                avgRow.SubItems.Add(string.Empty);
            avgRow.SubItems[column].Text = rows == 0 ? string.Empty : (correct * 100 / rows).ToString() + "%";
        }

        /// <summary>
        /// Returns the index of the column under the point, or -1.
        /// </summary>
        public int GetSubItemAt(Point p)
        {
            ListViewHitTestInfo info = HitTest(p);
            if (info.Item == null || info.SubItem == null)
                return -1;
            return info.Item.SubItems.IndexOf(info.SubItem);
        }

        private ListViewItem.ListViewSubItem SubItem(int row, int column)
        {
            if (row < 0 || row >= Items.Count)
                return null;
            ListViewItem item = Items[row];
            while (item.SubItems.Count <= column)
                item.SubItems.Add(string.Empty);
            return item.SubItems[column];
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            int image = e.SubItem.Tag is int ? (int)e.SubItem.Tag : -1;
            if (image < 0 || SmallImageList == null || image >= SmallImageList.Images.Count)
                return;
            e.DrawDefault = false;
            e.DrawBackground();
            SmallImageList.Draw(e.Graphics, e.Bounds.X + 2, e.Bounds.Y, image);
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, new Rectangle(e.Bounds.X + SmallImageList.ImageSize.Width + 4, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), ForeColor, TextFormatFlags.Left);
        }
    }
}
