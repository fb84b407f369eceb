using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design.Styles
{
    /// <summary>
    /// Lists the installed font families, each drawn in its own face. FontFamily is the chosen
    /// font (its Name is the family); setting it selects that family.
    /// </summary>
    public class FontComboBox : ComboBox
    {
        private Font fontFamily;

        public FontComboBox()
        {
        }

        public FontComboBox(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public void PopulateFonts()
        {
            BeginUpdate();
            Items.Clear();
            foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
                Items.Add(family.Name);
            EndUpdate();
        }

        public Font FontFamily
        {
            get { return fontFamily; }
            set
            {
                fontFamily = value;
                if (value != null)
                    SelectedIndex = Items.IndexOf(value.Name);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            string name = SelectedItem as string;
            if (name != null && (fontFamily == null || fontFamily.Name != name))
                fontFamily = new Font(name, fontFamily == null ? Font.Size : fontFamily.Size, fontFamily == null ? FontStyle.Regular : fontFamily.Style);
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = Font.Height + 4;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                string name = (string)Items[e.Index];
                using (Font font = new Font(name, Font.Size))
                    TextRenderer.DrawText(e.Graphics, name, font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
