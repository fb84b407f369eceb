using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Interact.Design
{
    /// <summary>
    /// Editor of an equation object: its equation as XML text, and the picture of it. XML stays null
    /// unless the dialog is closed with OK.
    /// </summary>
    public class SetEquation : Form
    {
        private TextBox xmlBox = new TextBox();
        private string xml;
        private Image image;

        public SetEquation()
        {
            Text = "Equation";
            ClientSize = new Size(400, 240);
            xmlBox.Multiline = true;
            xmlBox.SetBounds(10, 10, 380, 180);
            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(230, 205, 75, 25);
            cancel.SetBounds(315, 205, 75, 25);
            ok.Click += delegate
            {
                xml = xmlBox.Text;
                image = Render(xml);
                DialogResult = DialogResult.OK;
            };
            CancelButton = cancel;
            Controls.AddRange(new Control[] { xmlBox, ok, cancel });
        }

        public string XML
        {
            get { return xml; }
            set { xml = value; xmlBox.Text = value; }
        }

        public Image Image
        {
            get { return image; }
        }

        // The picture of the equation: its text content (the XML's inner text) written in one line.
        private Image Render(string equationXml)
        {
            string text = equationXml;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(equationXml);
                text = doc.DocumentElement.InnerText;
            }
            catch (XmlException)
            {
            }
            using (Font font = new Font(FontFamily.GenericSerif, 24))
            {
                Size size;
                using (Bitmap probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                    size = Size.Ceiling(g.MeasureString(text.Length == 0 ? " " : text, font));
                Bitmap bmp = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawString(text, font, Brushes.Black, 0, 0);
                }
                return bmp;
            }
        }
    }
}
