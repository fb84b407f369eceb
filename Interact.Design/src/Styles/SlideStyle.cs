using System;
using System.Drawing;
using System.IO;
using System.Xml;
using Interact.Design.ScreenObjects;

namespace Interact.Design.Styles
{
    /// <summary>
    /// A named slide style: the text styles of headings, body text and answer choices, the style
    /// of shapes, and the background (colour, image or movie, filters, content area). Each part
    /// applies only the settings marked to apply. Kept as XML in IO.StylesFolder\&lt;ID&gt;.sty.
    /// </summary>
    public class SlideStyle
    {
        public SlideStyle(string name)
        {
            Name = name;
            ID = Guid.NewGuid();
        }

        public Guid ID { get; set; }
        public string Name { get; set; }
        public SlideTextStyle Heading = new SlideTextStyle("Heading");
        public SlideTextStyle Body = new SlideTextStyle("Body");
        public SlideTextStyle AnswerChoices = new SlideTextStyle("Answer Choices");
        public SlideShapeStyle Shapes = new SlideShapeStyle();
        public StyleCategoryCollection Categories = new StyleCategoryCollection();

        public bool m_bApplyBackGroundColor;
        public bool m_bApplyBackGroundImage;
        public bool m_bApplyBackGroundMovie;
        public Color m_cContentFilterColor = Color.White;
        public double m_lfContentFilterOpacity = 0.01;
        public Color m_cFilterColor = Color.White;
        public double m_lfFilterOpacity = 0.01;
        public byte m_nContentPercentage = 100;
        public ContentLocation m_eContentLocation = ContentLocation.TopCenter;

        public Color BackGroundColor { get; set; } = Color.White;
        /// <summary>The preview of the background image or movie poster.</summary>
        public Image BackGround { get; set; }
        public string BackGroundImagePath { get; set; } = string.Empty;
        public string BackGroundMoviePath { get; set; } = string.Empty;
        /// <summary>The paths as read from the file (a changed path makes the cached objects reload).</summary>
        public string InitBackGroundImagePath { get; private set; } = string.Empty;
        public string InitBackGroundMoviePath { get; private set; } = string.Empty;
        public ScreenObject BackgroundImageObject { get; set; }
        public ScreenObject BackgroundMovieObject { get; set; }

        public string BackGroundImageFriendlyName { get { return Path.GetFileNameWithoutExtension(BackGroundImagePath); } }
        public string BackGroundImageFriendlyNameWithExtension { get { return Path.GetFileName(BackGroundImagePath); } }
        public string BackGroundMovieFriendlyName { get { return Path.GetFileNameWithoutExtension(BackGroundMoviePath); } }
        public string BackGroundMovieFriendlyNameWithExtension { get { return Path.GetFileName(BackGroundMoviePath); } }

        public string FullPath
        {
            get { return Path.Combine(Lorvator.IO.IO.StylesFolder, ID + ".sty"); }
        }

        /// <summary>
        /// Gives a slide this style's background colour, unless the slide's colour was set by
        /// hand, and its shapes the style's line width and colours, unless a shape's were.
        /// </summary>
        public void ApplyStyle(Slide slide)
        {
            if (m_bApplyBackGroundColor && !slide.BackColorStyleModified)
                slide.BackColor = BackGroundColor;
            foreach (ScreenObject so in slide.ScreenObjects)
            {
                ShapeScreenObject shape = so as ShapeScreenObject;
                if (shape == null || shape.StyleModified)
                    continue;
                if (Shapes.ApplyThickness)
                    shape.Thickness = Shapes.Width;
                if (Shapes.ApplyColor)
                {
                    shape.FillColor = Shapes.Color;
                    shape.ForeColor = Shapes.BorderColor;
                }
            }
        }

        public void Save()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(FullPath, settings))
            {
                w.WriteStartElement("SlideStyle");
                w.WriteElementString("ID", ID.ToString());
                w.WriteElementString("Name", Name);
                Heading.Write(w);
                Body.Write(w);
                AnswerChoices.Write(w);
                w.WriteStartElement("Shapes");
                w.WriteElementString("ApplyThickness", Shapes.ApplyThickness.ToString());
                w.WriteElementString("Width", Shapes.Width.ToString());
                w.WriteElementString("ApplyColor", Shapes.ApplyColor.ToString());
                w.WriteElementString("Color", Shapes.Color.ToArgb().ToString());
                w.WriteElementString("BorderColor", Shapes.BorderColor.ToArgb().ToString());
                w.WriteEndElement();
                w.WriteStartElement("Background");
                w.WriteElementString("ApplyColor", m_bApplyBackGroundColor.ToString());
                w.WriteElementString("ApplyImage", m_bApplyBackGroundImage.ToString());
                w.WriteElementString("ApplyMovie", m_bApplyBackGroundMovie.ToString());
                w.WriteElementString("Color", BackGroundColor.ToArgb().ToString());
                w.WriteElementString("ImagePath", BackGroundImagePath);
                w.WriteElementString("MoviePath", BackGroundMoviePath);
                w.WriteElementString("ContentFilterColor", m_cContentFilterColor.ToArgb().ToString());
                w.WriteElementString("ContentFilterOpacity", m_lfContentFilterOpacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteElementString("FilterColor", m_cFilterColor.ToArgb().ToString());
                w.WriteElementString("FilterOpacity", m_lfFilterOpacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteElementString("ContentPercentage", m_nContentPercentage.ToString());
                w.WriteElementString("ContentLocation", m_eContentLocation.ToString());
                if (BackGround != null)
                    w.WriteElementString("Preview", Utility.ConvertImageToBase64String(BackGround));
                w.WriteEndElement();
                w.WriteStartElement("Categories");
                foreach (string category in Categories)
                    w.WriteElementString("Category", category);
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>The style saved at path.</summary>
        public static SlideStyle ReadSlideStyle(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            SlideStyle style = new SlideStyle(root["Name"].InnerText);
            style.ID = new Guid(root["ID"].InnerText);
            style.Heading.Read(root["Heading"]);
            style.Body.Read(root["Body"]);
            style.AnswerChoices.Read(root["AnswerChoices"]);
            XmlElement shapes = root["Shapes"];
            style.Shapes.ApplyThickness = bool.Parse(shapes["ApplyThickness"].InnerText);
            style.Shapes.Width = int.Parse(shapes["Width"].InnerText);
            style.Shapes.ApplyColor = bool.Parse(shapes["ApplyColor"].InnerText);
            style.Shapes.Color = ReadColor(shapes["Color"]);
            style.Shapes.BorderColor = ReadColor(shapes["BorderColor"]);
            XmlElement bg = root["Background"];
            style.m_bApplyBackGroundColor = bool.Parse(bg["ApplyColor"].InnerText);
            style.m_bApplyBackGroundImage = bool.Parse(bg["ApplyImage"].InnerText);
            style.m_bApplyBackGroundMovie = bool.Parse(bg["ApplyMovie"].InnerText);
            style.BackGroundColor = ReadColor(bg["Color"]);
            style.BackGroundImagePath = style.InitBackGroundImagePath = bg["ImagePath"].InnerText;
            style.BackGroundMoviePath = style.InitBackGroundMoviePath = bg["MoviePath"].InnerText;
            style.m_cContentFilterColor = ReadColor(bg["ContentFilterColor"]);
            style.m_lfContentFilterOpacity = double.Parse(bg["ContentFilterOpacity"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            style.m_cFilterColor = ReadColor(bg["FilterColor"]);
            style.m_lfFilterOpacity = double.Parse(bg["FilterOpacity"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            style.m_nContentPercentage = byte.Parse(bg["ContentPercentage"].InnerText);
            style.m_eContentLocation = (ContentLocation)Enum.Parse(typeof(ContentLocation), bg["ContentLocation"].InnerText);
            if (bg["Preview"] != null)
                style.BackGround = Utility.ConvertBase64ToImage(bg["Preview"].InnerText);
            foreach (XmlNode category in root["Categories"].ChildNodes)
                style.Categories.Add(category.InnerText);
            return style;
        }

        internal static Color ReadColor(XmlElement e)
        {
            return Color.FromArgb(int.Parse(e.InnerText));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Colour, accent colour, font family and font style of one kind of text.</summary>
    public class SlideTextStyle
    {
        public SlideTextStyle(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public bool ApplyColor { get; set; }
        public Color Color { get; set; } = Color.Black;
        public bool ApplyAccentColor { get; set; }
        public Color AccentColor { get; set; } = Color.Black;
        public bool ApplyFamily { get; set; }
        public string FontFamily { get; set; } = "Arial";
        public bool ApplyStyle { get; set; }
        public FontStyle FontStyle { get; set; }

        internal void Write(XmlWriter w)
        {
            w.WriteStartElement(Name.Replace(" ", ""));
            w.WriteElementString("ApplyColor", ApplyColor.ToString());
            w.WriteElementString("Color", Color.ToArgb().ToString());
            w.WriteElementString("ApplyAccentColor", ApplyAccentColor.ToString());
            w.WriteElementString("AccentColor", AccentColor.ToArgb().ToString());
            w.WriteElementString("ApplyFamily", ApplyFamily.ToString());
            w.WriteElementString("FontFamily", FontFamily);
            w.WriteElementString("ApplyStyle", ApplyStyle.ToString());
            w.WriteElementString("FontStyle", ((int)FontStyle).ToString());
            w.WriteEndElement();
        }

        internal void Read(XmlElement e)
        {
            ApplyColor = bool.Parse(e["ApplyColor"].InnerText);
            Color = SlideStyle.ReadColor(e["Color"]);
            ApplyAccentColor = bool.Parse(e["ApplyAccentColor"].InnerText);
            AccentColor = SlideStyle.ReadColor(e["AccentColor"]);
            ApplyFamily = bool.Parse(e["ApplyFamily"].InnerText);
            FontFamily = e["FontFamily"].InnerText;
            ApplyStyle = bool.Parse(e["ApplyStyle"].InnerText);
            FontStyle = (FontStyle)int.Parse(e["FontStyle"].InnerText);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Line width and colours of shapes, lines and pens.</summary>
    public class SlideShapeStyle
    {
        public bool ApplyThickness { get; set; }
        public int Width { get; set; }
        public bool ApplyColor { get; set; }
        public Color Color { get; set; }
        public Color BorderColor { get; set; }
    }
}
