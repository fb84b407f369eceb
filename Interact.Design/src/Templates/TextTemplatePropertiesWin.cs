/*
 * Exposes the dialog's controls as properties. A caller fills the bullet types, sets the current
 * values, shows the form, then reads the values back.
 */
using System;
using System.Windows.Forms;

namespace Interact.Design.Templates
{
    public partial class TextTemplatePropertiesWin : Form
    {
        public TextTemplatePropertiesWin()
        {
            InitializeComponent();
        }

        public Object[] BulletTypes
        {
            // AddRange appends, so setting the property twice accumulates items.
            set { comboBoxBulletType.Items.AddRange(value); }
        }

        public String BulletType
        {
            // Throws if no item is selected.
            get { return comboBoxBulletType.SelectedItem.ToString(); }
            
            set { comboBoxBulletType.SelectedItem = value; }
        }
        
        public String PlaceHolder
        {
            get { return textBoxPlaceHolder.Text;}
            
            set { textBoxPlaceHolder.Text = value; }
        }

        public Int32 StartAt
        {
            get { return (Int32)numericUpDownStartAt.Value; }

            // Values outside 1 to 6 throw ArgumentOutOfRangeException.
            set { numericUpDownStartAt.Value = (decimal)value; }
        }
    }
}
