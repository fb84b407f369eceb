using System;
using System.Drawing;

namespace Interact.Design
{
    /// <summary>
    /// Describes a drawing tool: its name, texts, toolbar image, hot key and Tool type. Screen
    /// objects keep the ToolInfo of the tool that made them (name and image of their undo steps).
    /// </summary>
    public class ToolInfo
    {
        private string name;
        private string description;
        private string helpText;
        private Image image;
        private char hotKey;
        private Type toolType;

        public string Name { get { return name; } }
        public string Description { get { return description; } }
        public string HelpText { get { return helpText; } }
        public Image Image { get { return image; } }
        public char HotKey { get { return hotKey; } }
        public Type ToolType { get { return toolType; } }

        public ToolInfo(string name, string description, string helpText, Image image, char hotKey, Type toolType)
        {
            this.name = name;
            this.description = description;
            this.helpText = helpText;
            this.image = image;
            this.hotKey = hotKey;
            this.toolType = toolType;
        }
    }
}
