using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using Interact.Design.ScreenObjects;

namespace Interact.Design
{
    /// <summary>
    /// An entry of the text palette: the font and colour a new text object takes. Two entries with
    /// the same font and colour are equal. Saved as a ScreenObject of type "TextPaletteItem".
    /// </summary>
    public class TextPaletteItem : ScreenObjectText
    {
        public TextPaletteItem()
        {
            Font = new Font("Arial", 24);
            Color = Color.Black;
        }

        public override object Clone()
        {
            TextPaletteItem item = new TextPaletteItem();
            item.Font = (Font)Font.Clone();
            item.Color = Color;
            return item;
        }

        public override bool Equals(object obj)
        {
            TextPaletteItem other = obj as TextPaletteItem;
            return other != null && other.Color.ToArgb() == Color.ToArgb() && other.Font.Equals(Font);
        }

        public override int GetHashCode()
        {
            return Font.GetHashCode() ^ Color.ToArgb();
        }

        public override int Serialize(XmlWriter w)
        {
            w.WriteStartElement("ScreenObject");
            w.WriteAttributeString("Type", "TextPaletteItem");
            w.WriteElementString("Font", TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(Font));
            w.WriteElementString("Color", Color.ToArgb().ToString());
            w.WriteEndElement();
            return 0;
        }

        public override bool Deserialize(XmlNode ScreenObjectNode)
        {
            XmlNode font = ScreenObjectNode["Font"];
            XmlNode color = ScreenObjectNode["Color"];
            if (font == null || color == null)
                return false;
            Font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(font.InnerText);
            Color = Color.FromArgb(int.Parse(color.InnerText));
            return true;
        }
    }
}
