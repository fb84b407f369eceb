using System;
using System.Drawing;
using System.Xml;

namespace Interact.Design.ScreenObjects
{
    /// <summary>
    /// A screen object's drop shadow: offsets, blur and colour. Written as a Shadow element with
    /// VOffset, HOffset, Blur and Color (hex ARGB) attributes, as the activity schema has it.
    /// </summary>
    [Serializable]
    public class Shadow : ICloneable
    {
        private int verticalOffset;
        private int horizontalOffset;
        private int blur;
        private Color color = Color.Gray;

        public Shadow()
        {
        }

        public Shadow(int verticalOffset, int horizontalOffset, int blur, Color color)
        {
            this.verticalOffset = verticalOffset;
            this.horizontalOffset = horizontalOffset;
            this.blur = blur;
            this.color = color;
        }

        public int VerticalOffset { get { return verticalOffset; } set { verticalOffset = value; } }
        public int HorizontalOffset { get { return horizontalOffset; } set { horizontalOffset = value; } }
        public int Blur { get { return blur; } set { blur = value; } }
        public Color Color { get { return color; } set { color = value; } }

        public object Clone()
        {
            return new Shadow(verticalOffset, horizontalOffset, blur, color);
        }

        public void Serialize(XmlWriter w)
        {
            w.WriteStartElement("Shadow");
            w.WriteAttributeString("VOffset", verticalOffset.ToString());
            w.WriteAttributeString("HOffset", horizontalOffset.ToString());
            w.WriteAttributeString("Blur", blur.ToString());
            w.WriteAttributeString("Color", color.ToArgb().ToString("x8"));
            w.WriteEndElement();
        }

        public bool Deserialize(XmlNode node)
        {
            try
            {
                verticalOffset = int.Parse(node.Attributes["VOffset"].Value);
                horizontalOffset = int.Parse(node.Attributes["HOffset"].Value);
                blur = int.Parse(node.Attributes["Blur"].Value);
                color = Color.FromArgb(Convert.ToInt32(node.Attributes["Color"].Value, 16));
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return false;
            }
        }
    }
}
