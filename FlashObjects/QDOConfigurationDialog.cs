using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace FlashObjects
{
    /// <summary>
    /// Edits the configuration of a configurable Flash object. The .cfg it is given is XML: each
    /// element without child elements is a field, shown under its "label" attribute (else its
    /// name) with its text as the value. ConfigurationData is the .cfg document with the edited
    /// values; setting it fills the fields from the same-named elements of the given XML.
    /// </summary>
    public class QDOConfigurationDialog : Form
    {
        private readonly XmlDocument config = new XmlDocument();
        private readonly Dictionary<XmlElement, TextBox> fields = new Dictionary<XmlElement, TextBox>();

        public QDOConfigurationDialog(Stream cfgFile)
        {
            config.Load(cfgFile);
            Text = "Configure";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            foreach (XmlElement element in config.DocumentElement.SelectNodes("//*[not(*)]"))
            {
                string label = element.HasAttribute("label") ? element.GetAttribute("label") : element.Name;
                TextBox box = new TextBox { Text = element.InnerText, Width = 240 };
                table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(box);
                fields[element] = box;
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(table);
        }

        public string ConfigurationData
        {
            get
            {
                foreach (KeyValuePair<XmlElement, TextBox> entry in fields)
                    entry.Key.InnerText = entry.Value.Text;
                return config.DocumentElement.OuterXml;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                XmlDocument data = new XmlDocument();
                data.LoadXml(value);
                foreach (KeyValuePair<XmlElement, TextBox> entry in fields)
                {
                    XmlNode given = data.SelectSingleNode("//" + entry.Key.Name);
                    if (given != null)
                        entry.Value.Text = given.InnerText;
                }
            }
        }
    }
}
