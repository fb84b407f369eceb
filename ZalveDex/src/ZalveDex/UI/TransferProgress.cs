using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalveDex.UI
{
    /// <summary>
    /// The strip below the content site that shows one progress bar per running transfer.
    /// </summary>
    public class TransferProgress : UserControl
    {
        private const int ItemHeight = 24;
        private Dictionary<Guid, Panel> items = new Dictionary<Guid, Panel>();

        public TransferProgress()
        {
            Height = 0;
        }

        public void AddTransferItem(Guid id, string name, int percentageComplete)
        {
            Panel item = new Panel() { Dock = DockStyle.Top, Height = ItemHeight };
            item.Controls.Add(new ProgressBar() { Name = "progress", Dock = DockStyle.Fill, Value = percentageComplete });
            item.Controls.Add(new Label() { Text = name, Dock = DockStyle.Left, Width = 250, TextAlign = ContentAlignment.MiddleLeft });
            items.Add(id, item);
            Controls.Add(item);
            Height = items.Count * ItemHeight;
        }

        public void UpdateTransferItem(Guid id, int percentageComplete)
        {
            Panel item;
            if (items.TryGetValue(id, out item))
            {
                ((ProgressBar)item.Controls["progress"]).Value = Math.Max(0, Math.Min(100, percentageComplete));
            }
        }

        public void RemoveTransferItem(Guid id)
        {
            Panel item;
            if (items.TryGetValue(id, out item))
            {
                items.Remove(id);
                Controls.Remove(item);
                item.Dispose();
                Height = items.Count * ItemHeight;
            }
        }
    }
}
