using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// Draws the items of a combo box with an image from its ImageList beside the text; each item
    /// names its image through ImageIndexMember.
    /// </summary>
    public class ComboBoxEx
    {
        private ComboBox comboBox;
        private ImageList imageList;

        public ComboBoxEx(ref ComboBox comboBox)
        {
            this.comboBox = comboBox;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            comboBox.DrawItem += new DrawItemEventHandler(comboBox_DrawItem);
        }

        public event EventHandler SelectedIndexChanged
        {
            add { comboBox.SelectedIndexChanged += value; }
            remove { comboBox.SelectedIndexChanged -= value; }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                comboBox.ItemHeight = value.ImageSize.Height;
            }
        }

        public string ImageIndexMember { get; set; }

        public object DataSource
        {
            get { return comboBox.DataSource; }
            set { comboBox.DataSource = value; }
        }

        public string DisplayMember
        {
            get { return comboBox.DisplayMember; }
            set { comboBox.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return comboBox.ValueMember; }
            set { comboBox.ValueMember = value; }
        }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                object item = comboBox.Items[e.Index];
                int x = e.Bounds.Left;
                if (imageList != null && !string.IsNullOrEmpty(ImageIndexMember))
                {
                    int index = Convert.ToInt32(TypeDescriptor.GetProperties(item)[ImageIndexMember].GetValue(item));
                    if (index >= 0 && index < imageList.Images.Count)
                    {
                        imageList.Draw(e.Graphics, x, e.Bounds.Top, index);
                        x += imageList.ImageSize.Width + 2;
                    }
                }
                TextRenderer.DrawText(e.Graphics, comboBox.GetItemText(item), e.Font,
                    new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
        }
    }
}
