using System;
using System.Drawing;
using System.Windows.Forms;
using Interact.Design.ScreenObjects;

namespace Interact.Design
{
    /// <summary>
    /// The palettes of the workspace: text, pen, shape fill, brush, history and the slide's media list.
    /// </summary>
    public class Widgets
    {
        public TextConfigWidget TextConfigWidget;
        public PenConfigWidget PenConfigWidget;
        public ShapeDrawTypeConfigWidget ShapeDrawTypeConfigWidget;
        public BrushConfigWidget BrushConfigWidget;
        public HistoryForm HistoryForm;
        public MediaListForm MediaListForm;

        public Widgets(DocumentWorkspace workspace)
        {
            TextConfigWidget = new TextConfigWidget();
            PenConfigWidget = new PenConfigWidget(workspace.Environment);
            ShapeDrawTypeConfigWidget = new ShapeDrawTypeConfigWidget(workspace.Environment);
            BrushConfigWidget = new BrushConfigWidget();
            HistoryForm = new HistoryForm(workspace.History);
            MediaListForm = new MediaListForm();
        }
    }

    /// <summary>Font, size and style for text objects.</summary>
    public partial class TextConfigWidget : ToolStrip
    {
        private ToolStripComboBox fontBox = new ToolStripComboBox();
        private ToolStripComboBox sizeBox = new ToolStripComboBox();
        private ToolStripButton boldButton = new ToolStripButton("B");
        private ToolStripButton italicButton = new ToolStripButton("I");
        private ToolStripButton underlineButton = new ToolStripButton("U");

        public TextConfigWidget()
        {
            foreach (FontFamily f in FontFamily.Families)
                fontBox.Items.Add(f.Name);
            fontBox.Text = FontFamily.GenericSansSerif.Name;
            foreach (int s in new int[] { 8, 10, 12, 14, 16, 18, 20, 24, 28, 32, 36, 48, 72 })
                sizeBox.Items.Add(s.ToString());
            sizeBox.Text = "24";
            boldButton.CheckOnClick = italicButton.CheckOnClick = underlineButton.CheckOnClick = true;
            Items.AddRange(new ToolStripItem[] { fontBox, sizeBox, boldButton, italicButton, underlineButton });
        }

        /// <summary>A bullet drawn as a glyph rather than a text label.</summary>
        public static bool IsGraphicalBullet(ScreenObjects.BulletType bulletType)
        {
            return bulletType == ScreenObjects.BulletType.Hollow;
        }

        /// <summary>A text template whose lines are bullets (information bullets or answer choices).</summary>
        public static bool IsBulletTemplateType(TextSubType templateType)
        {
            return templateType == TextSubType.InfoBullets || templateType == TextSubType.AnswerChoices;
        }

        public FontFamily FontFamily
        {
            get
            {
                try { return new FontFamily(fontBox.Text); }
                catch (ArgumentException) { return FontFamily.GenericSansSerif; }
            }
        }

        public float FontSize
        {
            get
            {
                float size;
                return float.TryParse(sizeBox.Text, out size) && size > 0 ? size : 24;
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                FontStyle style = FontStyle.Regular;
                if (boldButton.Checked) style |= FontStyle.Bold;
                if (italicButton.Checked) style |= FontStyle.Italic;
                if (underlineButton.Checked) style |= FontStyle.Underline;
                return style;
            }
        }

        public void TextConfigWidgetEnabled(bool enabled)
        {
            Enabled = enabled;
        }
    }

    /// <summary>The pen width for lines and outlines (environment's PenInfo).</summary>
    public class PenConfigWidget : ToolStrip
    {
        private ToolStripComboBox sizeBox = new ToolStripComboBox();
        private DocumentEnvironment environment;

        public PenConfigWidget(DocumentEnvironment environment)
        {
            this.environment = environment;
            for (int i = 1; i <= 20; i++)
                sizeBox.Items.Add(i.ToString());
            sizeBox.Text = ((int)environment.PenInfo.Width).ToString();
            sizeBox.SelectedIndexChanged += delegate
            {
                int w;
                if (int.TryParse(sizeBox.Text, out w))
                    environment.PenInfo = new PenInfo(w);
            };
            Items.Add(sizeBox);
        }

        /// <summary>Shows a width (of the selected object) without changing the pen.</summary>
        public void SizeComboBox(int width)
        {
            sizeBox.Text = width.ToString();
        }

        public void SizeComboBoxEnabled(bool enabled)
        {
            sizeBox.Enabled = enabled;
        }
    }

    /// <summary>Outline, interior or both for shapes (environment's ShapeDrawType).</summary>
    public class ShapeDrawTypeConfigWidget : ToolStrip
    {
        private ToolStripComboBox typeBox = new ToolStripComboBox();

        public ShapeDrawTypeConfigWidget(DocumentEnvironment environment)
        {
            foreach (ShapeDrawType t in Enum.GetValues(typeof(ShapeDrawType)))
                typeBox.Items.Add(t);
            typeBox.SelectedItem = environment.ShapeDrawType;
            typeBox.SelectedIndexChanged += delegate { environment.ShapeDrawType = (ShapeDrawType)typeBox.SelectedItem; };
            Items.Add(typeBox);
        }

        public void ShapeDrawTypeConfigWidgetEnabled(bool enabled)
        {
            Enabled = enabled;
        }
    }

    /// <summary>The brush palette.</summary>
    public class BrushConfigWidget : ToolStrip
    {
        public void BrushConfigWidgetEnabled(bool enabled)
        {
            Enabled = enabled;
        }
    }

    /// <summary>The undo history: its list and its Undo/Redo toolbar.</summary>
    public class HistoryForm : Panel
    {
        public ListBox HistoryControl = new ListBox();
        public ToolStrip Toolbar = new ToolStrip();

        public HistoryForm(HistoryStack history)
        {
            HistoryControl.Dock = DockStyle.Fill;
            Toolbar.Dock = DockStyle.Top;
            Toolbar.Items.Add("Undo", null, delegate { history.Undo(); });
            Toolbar.Items.Add("Redo", null, delegate { history.Redo(); });
            // The list shows the steps that can be undone, the first done at the top.
            history.Changed += delegate
            {
                HistoryControl.Items.Clear();
                foreach (HistoryAction action in history.UndoActions)
                    HistoryControl.Items.Insert(0, action.Name);
            };
            Controls.Add(HistoryControl);
            Controls.Add(Toolbar);
        }
    }

    /// <summary>The media files the slide uses.</summary>
    public class MediaListForm : ListBox
    {
        private Slide slide;

        public Slide Slide
        {
            get { return slide; }
            set
            {
                slide = value;
                Items.Clear();
                if (slide == null)
                    return;
                System.Collections.Generic.Dictionary<string, MediaEntry> items = new System.Collections.Generic.Dictionary<string, MediaEntry>();
                slide.GetMediaItems(items, slide.SlideSet != null && slide.SlideSet.Activity != null ? slide.SlideSet.Activity.ID : Guid.Empty.ToString());
                foreach (MediaEntry e in items.Values)
                    Items.Add(e.FriendlyName);
            }
        }
    }

    /// <summary>The user's drawing colours (the environment's).</summary>
    public class ColorsForm
    {
        private DocumentEnvironment environment;

        public ColorsForm(DocumentEnvironment environment)
        {
            this.environment = environment;
        }

        public ColorBgra UserForeColor
        {
            get { return environment.ForeColor; }
        }
    }

    /// <summary>The question text typed for the current slide set, as QuestionTextInfo XML (empty when none).</summary>
    public class QuestionTextControl : TextBox
    {
        public string XmlData
        {
            get
            {
                if (Text.Length == 0)
                    return string.Empty;
                Lorvator.Data.Answers.QuestionText q = new Lorvator.Data.Answers.QuestionText();
                q.Text = Text;
                q.SendQuestionText = true;
                return q.XmlData;
            }
        }
    }
}
