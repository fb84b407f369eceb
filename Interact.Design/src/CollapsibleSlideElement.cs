using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// One slide set in the slide sorter: a header with the expand/collapse button and the
    /// question number, the set's first slide below it, and the other slides indented beneath,
    /// shown only while expanded. The button's Tag is this group.
    /// </summary>
    public class CollapsibleSlideElement : UserControl
    {
        private const int headerHeight = 20;
        private const int childIndent = 25;

        private Button stateButton;
        private Label numberLabel;
        private SlideElement slideElement;
        private List<SlideElement> children = new List<SlideElement>();
        private SlideSet slideSet;
        private int questionNumber;
        private bool expanded = true;

        public CollapsibleSlideElement()
        {
            stateButton = new Button();
            stateButton.FlatStyle = FlatStyle.Flat;
            stateButton.Size = new Size(18, 18);
            stateButton.Location = new Point(1, 1);
            stateButton.Tag = this;
            numberLabel = new Label();
            numberLabel.AutoSize = true;
            numberLabel.Location = new Point(22, 3);
            slideElement = new SlideElement();
            Controls.Add(stateButton);
            Controls.Add(numberLabel);
            Controls.Add(slideElement);
            Width = childIndent + slideElement.Width;
            Arrange();
        }

        public CollapsibleSlideElement(SlideSet slideSet)
            : this()
        {
            SlideSet = slideSet;
        }

        /// <summary>Setting it makes the first slide the head and an element for each other slide.</summary>
        public SlideSet SlideSet
        {
            get { return slideSet; }
            set
            {
                slideSet = value;
                foreach (SlideElement child in children)
                {
                    Controls.Remove(child);
                    child.Dispose();
                }
                children.Clear();
                slideElement.Slide = slideSet.Slides[0];
                for (int i = 1; i < slideSet.Slides.Count; i++)
                    AddChild(children.Count, new SlideElement(slideSet.Slides[i]));
                Arrange();
            }
        }

        public int QuestionNumber
        {
            get { return questionNumber; }
            set
            {
                questionNumber = value;
                numberLabel.Text = "Question " + value;
            }
        }

        public Button StateButton
        {
            get { return stateButton; }
        }

        /// <summary>The element of the set's first slide.</summary>
        public SlideElement SlideElement
        {
            get { return slideElement; }
        }

        /// <summary>The elements of the set's other slides, in order.</summary>
        public List<SlideElement> Children
        {
            get { return children; }
        }

        public bool IsExpanded
        {
            get { return expanded; }
        }

        public void Collapse()
        {
            expanded = false;
            Arrange();
        }

        public void Expand()
        {
            expanded = true;
            Arrange();
        }

        /// <summary>Adds an element for a slide already in the set, at the slide's place.</summary>
        public SlideElement InsertSlide(Slide slide)
        {
            SlideElement element = new SlideElement(slide);
            int index = slideSet.Slides.IndexOf(slide);
            if (index <= 0)
            {
                AddChild(0, slideElement);
                slideElement = element;
                Controls.Add(element);
            }
            else
                AddChild(Math.Min(index - 1, children.Count), element);
            Arrange();
            return element;
        }

        /// <summary>Drops a slide's element; when it is the head, the next slide's element becomes the head.</summary>
        public void RemoveSlide(Slide slide)
        {
            SlideElement element = null;
            if (slideElement.Slide == slide)
            {
                if (children.Count == 0)
                    return;
                element = slideElement;
                slideElement = children[0];
                children.RemoveAt(0);
            }
            else
            {
                element = children.Find(delegate(SlideElement c) { return c.Slide == slide; });
                if (element == null)
                    return;
                children.Remove(element);
            }
            Controls.Remove(element);
            element.Dispose();
            Arrange();
        }

        private void AddChild(int index, SlideElement element)
        {
            children.Insert(index, element);
            if (element.Parent != this)
                Controls.Add(element);
        }

        private void Arrange()
        {
            stateButton.Text = expanded ? "-" : "+";
            slideElement.Location = new Point(0, headerHeight);
            int y = headerHeight + slideElement.Height;
            foreach (SlideElement child in children)
            {
                child.Visible = expanded;
                if (expanded)
                {
                    child.Location = new Point(childIndent, y);
                    y += child.Height;
                }
            }
            Height = y;
        }
    }
}
