using System;
using System.Drawing;

namespace Interact.Design.Styles
{
    /// <summary>
    /// A named slide style: the text styles of headings, body text and answer choices, and the
    /// style of shapes. Each part applies only the settings marked to apply.
    /// </summary>
    public class SlideStyle
    {
        public SlideStyle(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public SlideTextStyle Heading = new SlideTextStyle("Heading");
        public SlideTextStyle Body = new SlideTextStyle("Body");
        public SlideTextStyle AnswerChoices = new SlideTextStyle("Answer Choices");
        public SlideShapeStyle Shapes = new SlideShapeStyle();

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Colour, font family and font style of one kind of text.</summary>
    public class SlideTextStyle
    {
        public SlideTextStyle(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public bool ApplyColor { get; set; }
        public Color Color { get; set; }
        public bool ApplyFamily { get; set; }
        public string FontFamily { get; set; }
        public bool ApplyStyle { get; set; }
        public FontStyle FontStyle { get; set; }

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
