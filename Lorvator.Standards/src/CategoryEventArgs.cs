/*
 * Event data for a category event: event type, assign mode, category file, its XML node and slide
 * number.
 */
using System;
using System.Xml;

namespace Lorvator.Standards
{
    public class CategoryEventArgs : EventArgs
    {
        public CategoryEventType Type { get; set; }
        public StandardAssignMode Mode { get; set; }
        public string CategoryFile { get; set; }
        public XmlNode CategoryNode { get; set; }
        public int SlideNumber { get; set; }
    }
}
