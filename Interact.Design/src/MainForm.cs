using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Lorvator.Standards;

namespace Interact.Design
{
    /// <summary>
    /// The activity designer's main window: the document workspace with the slide being edited,
    /// the palettes, the undo history and the property grid, with the slide sorter docked at the
    /// left and the layout gallery at the right. Its caption begins "Live Editor:" (023 looks for
    /// that window).
    /// </summary>
    public class MainForm : Form
    {
        private DocumentWorkspace documentWorkspace;
        private InteractDocument interactDocument;
        private SlideSetWindow slideSetWindow;
        private TemplateSetWindow templateSetWindow;
        private bool suspendDrawing;
        private bool posing;
        private QuestionPropertiesWidget questionPropertiesWidget;

        public MainForm()
            : this(NewActivity())
        {
        }

        public MainForm(InteractDocument document)
        {
            this.Size = new Size(Math.Min(1400, Screen.PrimaryScreen.WorkingArea.Width), Math.Min(800, Screen.PrimaryScreen.WorkingArea.Height));
            this.StartPosition = FormStartPosition.CenterScreen;

            documentWorkspace = new DocumentWorkspace();
            documentWorkspace.Dock = DockStyle.Fill;

            Panel side = new Panel();
            side.Dock = DockStyle.Right;
            side.Width = 240;
            documentWorkspace.propertyGrid1.Dock = DockStyle.Fill;
            documentWorkspace.Widgets.HistoryForm.Dock = DockStyle.Top;
            documentWorkspace.Widgets.HistoryForm.Height = 200;
            documentWorkspace.Widgets.MediaListForm.Dock = DockStyle.Bottom;
            side.Controls.Add(documentWorkspace.propertyGrid1);
            side.Controls.Add(documentWorkspace.Widgets.HistoryForm);
            side.Controls.Add(documentWorkspace.Widgets.MediaListForm);

            ToolStripPanel palettes = new ToolStripPanel();
            palettes.Dock = DockStyle.Top;
            palettes.Join(documentWorkspace.Widgets.ShapeDrawTypeConfigWidget);
            palettes.Join(documentWorkspace.Widgets.PenConfigWidget);
            palettes.Join(documentWorkspace.Widgets.TextConfigWidget);

            // The question toolbar edits the question of the slide set on the surface.
            questionPropertiesWidget = new QuestionPropertiesWidget(documentWorkspace);
            questionPropertiesWidget.QuestionTypeChanged += questionPropertiesWidget_Changed;
            questionPropertiesWidget.AnswerChanged += questionPropertiesWidget_Changed;
            questionPropertiesWidget.TimeLimitChanged += questionPropertiesWidget_Changed;
            questionPropertiesWidget.PointsChanged += questionPropertiesWidget_Changed;
            documentWorkspace.SlideChanged += documentWorkspace_SlideChanged;
            palettes.Join(questionPropertiesWidget);
            // Mono's ToolStripPanel gives a joined strip its preferred width only as it lays out the row: widening a
            // strip there from its default 100 px re-enters that layout and leaves the strips at X=0, and a strip whose
            // items grow (the answer button a question type adds) is not widened, so its last box goes to the overflow.
            foreach (ToolStrip strip in palettes.Controls)
            {
                strip.Width = strip.PreferredSize.Width;
                strip.Layout += delegate { strip.Width = strip.PreferredSize.Width; };
            }

            // The drawing tools: the pointer (selection) and one button per tool the workspace takes.
            ToolStrip tools = new ToolStrip();
            tools.Dock = DockStyle.Top;
            Type[] toolTypes = { null, typeof(RectangleScreenObjectTool), typeof(RoundRectangleScreenObjectTool), typeof(EllipseScreenObjectTool),
                typeof(LineScreenObjectTool), typeof(PenScreenObjectTool), typeof(RichTextBoxScreenObjectTool), typeof(EquationScreenObjectTool),
                typeof(ImageScreenObjectTool), typeof(GraphicTemplateScreenObjectTool), typeof(MediaScreenObjectTool), typeof(SymbolScreenObjectTool) };
            string[] toolNames = { "Pointer", "Rectangle", "Round Rectangle", "Ellipse", "Line", "Pen", "Text", "Equation", "Image", "Image Template", "Media", "Symbol" };
            for (int i = 0; i < toolTypes.Length; i++)
            {
                ToolStripButton button = new ToolStripButton(toolNames[i]);
                button.Tag = toolTypes[i];
                button.Checked = toolTypes[i] == null;
                button.Click += new EventHandler(tool_Click);
                tools.Items.Add(button);
            }

            // The commands: file (with the file-format plug-ins' import and export), slides, standards and styles.
            MenuItem import = new MenuItem("&Import");
            MenuItem export = new MenuItem("&Export");
            this.Menu = new MainMenu(new MenuItem[] {
                new MenuItem("&File", new MenuItem[] {
                    new MenuItem("&New", new EventHandler(fileNew_Click), Shortcut.CtrlN),
                    new MenuItem("&Open...", new EventHandler(fileOpen_Click), Shortcut.CtrlO),
                    new MenuItem("&Save", new EventHandler(fileSave_Click), Shortcut.CtrlS),
                    new MenuItem("Save &As...", new EventHandler(fileSaveAs_Click)),
                    new MenuItem("-"), import, export }),
                new MenuItem("S&lides", new MenuItem[] {
                    new MenuItem("Add Slide &Set", new EventHandler(addSlideSet_Click)),
                    new MenuItem("&Add Slide", new EventHandler(addSlide_Click)),
                    new MenuItem("&Delete Slide", new EventHandler(deleteSlide_Click)) }),
                new MenuItem("S&tandards", new MenuItem[] {
                    new MenuItem("&Standards...", new EventHandler(standards_Click)),
                    new MenuItem("Standard &Mapping...", new EventHandler(standardMapping_Click)) }),
                new MenuItem("St&yles...", new EventHandler(styles_Click)) });

            slideSetWindow = new SlideSetWindow();
            slideSetWindow.Dock = DockStyle.Left;
            slideSetWindow.Width = 230;
            slideSetWindow.SlideSetControl.SlideElementClicked += new SlideSetControl.SlideElementClickedHandler(slideSetControl_SlideElementClicked);
            slideSetWindow.SlideSetControl.DragDrop += new DragEventHandler(slideSetControl_DragDrop);
            documentWorkspace.SlideSetControlUpdate += new EventHandler(documentWorkspace_SlideSetControlUpdate);

            templateSetWindow = new TemplateSetWindow();
            templateSetWindow.Dock = DockStyle.Right;
            templateSetWindow.Width = 270;
            documentWorkspace.ScreenObjectsContainer.AllowDrop = true;
            documentWorkspace.ScreenObjectsContainer.DragEnter += new DragEventHandler(ScreenObjectsContainer_DragEnter);
            documentWorkspace.ScreenObjectsContainer.DragDrop += new DragEventHandler(ScreenObjectsContainer_DragDrop);

            this.Controls.Add(documentWorkspace);
            this.Controls.Add(side);
            this.Controls.Add(templateSetWindow);
            this.Controls.Add(slideSetWindow);
            this.Controls.Add(tools);
            this.Controls.Add(palettes);

            this.InteractDocument = document;
            PluginManager.LoadPlugins(import, export, null);
            import.Enabled = import.MenuItems.Count > 0;
            export.Enabled = export.MenuItems.Count > 0;
        }

        /// <summary>A new activity: one slide set with one slide.</summary>
        public static InteractDocument NewActivity()
        {
            InteractDocument document = new InteractDocument();
            SlideSet slideSet = new SlideSet(document);
            slideSet.AddSlide(new Slide());
            document.SlideSets.Add(slideSet);
            return document;
        }

        public DocumentWorkspace DocumentWorkspace
        {
            get { return documentWorkspace; }
        }

        public SlideSetWindow SlideSetWindow
        {
            get { return slideSetWindow; }
        }

        public TemplateSetWindow TemplateSetWindow
        {
            get { return templateSetWindow; }
        }

        public InteractDocument InteractDocument
        {
            get { return interactDocument; }
            set
            {
                interactDocument = value;
                documentWorkspace.InteractDocument = value;
                slideSetWindow.MainForm = this;
                slideSetWindow.SlideSetControl.SelectSlideSet(0);
                string name = value == null ? "" : (value.FileName.Length > 0 ? Path.GetFileNameWithoutExtension(value.FileName) : value.Name);
                this.Text = "Live Editor: " + (name.Length > 0 ? name : "Untitled");
            }
        }

        /// <summary>Set while a slide is presented (posed); media then play on a single click.</summary>
        public bool Posing
        {
            get { return posing; }
            set { posing = value; }
        }

        /// <summary>Set when the editor was opened over the presentation (glass mode) rather than for slide editing.</summary>
        public bool StartInGlassMode { get; set; }

        /// <summary>While set, the workspace is not redrawn.</summary>
        public bool SuspendDrawing
        {
            get { return suspendDrawing; }
            set
            {
                suspendDrawing = value;
                if (!suspendDrawing)
                    documentWorkspace.ScreenObjectsContainer.Invalidate();
            }
        }

        /// <summary>Redraws the previews of the current slide set's answer slides (after their answer marks changed).</summary>
        public void UpdateAnswerBulletPreviews()
        {
            Slide current = documentWorkspace.Slide;
            if (current == null || current.SlideSet == null)
                return;
            foreach (Slide s in current.SlideSet.Slides)
            {
                if (s.SlideType != SlideType.Answer)
                    continue;
                using (Image image = s.GetImage())
                    s.ThumbnailBitmap = Utility.ReSizeImage(Utility.PREVIEW_HEIGHT, Utility.PREVIEW_WIDTH, image);
            }
            documentWorkspace.UpdateSlideSetControl();
        }

        /// <summary>
        /// Applies the style of the current slide set (or, when the set names none, the style
        /// last selected in the style manager) to the slide on the workspace.
        /// </summary>
        public void ApplyStyleToCurrentScreen()
        {
            Slide slide = documentWorkspace.Slide;
            if (slide == null)
                return;
            Styles.SlideStyle style = slide.SlideSet != null ? Styles.StyleManager.Styles[slide.SlideSet.Style] : null;
            if (style == null)
                style = Styles.StyleManager.Styles.SelectedItem;
            if (style == null)
                return;
            style.ApplyStyle(slide);
            documentWorkspace.ScreenObjectsContainer.Invalidate();
        }

        /// <summary>A slide clicked in the sorter goes onto the workspace.</summary>
        private void slideSetControl_SlideElementClicked(object sender, EventArgs e)
        {
            documentWorkspace.Slide = ((SlideElement)sender).Slide;
        }

        private void documentWorkspace_SlideSetControlUpdate(object sender, EventArgs e)
        {
            if (documentWorkspace.Slide != null)
                slideSetWindow.SlideSetControl.QueueThumbnailUpdate(documentWorkspace.Slide);
        }

        /// <summary>
        /// A slide set dropped in the sorter moves before or after the set it was dropped on, in
        /// the sorter and in the activity.
        /// </summary>
        private void slideSetControl_DragDrop(object sender, DragEventArgs e)
        {
            SlideSetControl control = slideSetWindow.SlideSetControl;
            if (!e.Data.GetDataPresent(typeof(CollapsibleSlideElement)) || control.DragOverControl == null)
                return;
            SlideSet moved = ((CollapsibleSlideElement)e.Data.GetData(typeof(CollapsibleSlideElement))).SlideSet;
            SlideSet target = ((CollapsibleSlideElement)control.DragOverControl).SlideSet;
            if (moved == target)
                return;
            int setIndex = interactDocument.SlideSets.IndexOf(moved);
            int insertPos = interactDocument.SlideSets.IndexOf(target);
            if (control.DropSide == SlideSetControl.SlideSetControlDropSide.After)
                insertPos++;
            control.MoveSlideSet(setIndex, insertPos);
            interactDocument.SlideSets.Remove(setIndex);
            interactDocument.SlideSets.Add(moved, setIndex < insertPos ? insertPos - 1 : insertPos);
            interactDocument.Dirty = true;
        }

        private void ScreenObjectsContainer_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(Slide)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>A layout dragged from the gallery onto the slide is applied to it.</summary>
        private void ScreenObjectsContainer_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Slide)))
                templateSetWindow.TemplateSetControl.PeformAddSlide((Slide)e.Data.GetData(typeof(Slide)));
        }

        /// <summary>Shows an object's properties in the property grid.</summary>
        public void ShowObjectProperties(object o)
        {
            documentWorkspace.bindingPropertyGrid(o);
        }

        /// <summary>A picture of what a control shows (e.g. a movie's poster).</summary>
        public Image CaptureControl(Control control)
        {
            if (control.Width <= 0 || control.Height <= 0)
                return null;
            Bitmap bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
            return bmp;
        }

        /// <summary>
        /// Returns false if the dialog is not confirmed or the chosen file does not exist. filename
        /// is set either way.
        /// </summary>
        public static bool BrowseForMedia(ref string filename)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Media files|*.avi;*.wmv;*.mpg;*.mpeg;*.mp3;*.mp4;*.wav;*.wma;*.mov;*.swf;*.qdo|All files|*.*";
                bool result = dialog.ShowDialog() == DialogResult.OK;
                filename = dialog.FileName;
                return result && File.Exists(filename);
            }
        }

        /// <summary>The question toolbar's values become the current slide set's question.</summary>
        private void questionPropertiesWidget_Changed(object sender, EventArgs e)
        {
            Slide slide = documentWorkspace.Slide;
            if (slide == null || slide.SlideSet == null)
                return;
            SlideSet slideSet = slide.SlideSet;
            slideSet.QuestionType = questionPropertiesWidget.QuestionType;
            if (questionPropertiesWidget.AdvancedAnswer.Length > 0)
                slideSet.AdvancedAnswer = questionPropertiesWidget.AdvancedAnswer;
            else
                slideSet.Answers = questionPropertiesWidget.Answers;
            slideSet.TimeLimit = questionPropertiesWidget.TimeLimit;
            slideSet.Points = questionPropertiesWidget.Points;
            slideSet.QuestionTextInfo = questionPropertiesWidget.QuestionTextInfo;
        }

        /// <summary>The question toolbar shows the question of the slide set brought to the surface.</summary>
        private void documentWorkspace_SlideChanged(object sender, EventArgs e)
        {
            Slide slide = documentWorkspace.Slide;
            if (slide == null || slide.SlideSet == null)
                return;
            SlideSet slideSet = slide.SlideSet;
            // The type goes first: a new type clears the toolbar's answer and question text.
            questionPropertiesWidget.QuestionType = slideSet.QuestionType;
            questionPropertiesWidget.TimeLimit = slideSet.TimeLimit;
            questionPropertiesWidget.Points = slideSet.Points;
            if (slideSet.AdvancedAnswer.Length > 0)
                questionPropertiesWidget.AdvancedAnswer = slideSet.AdvancedAnswer;
            else
                questionPropertiesWidget.Answers = slideSet.Answers;
            questionPropertiesWidget.QuestionTextInfo = slideSet.QuestionTextInfo;
            // The layout gallery offers the layouts of the slide set's question type.
            templateSetWindow.TemplateSetControl.QuestionType = slideSet.QuestionType;
        }

        /// <summary>
        /// The question toolbar's menu tag for a question type, the one QuestionPropertiesWidget.MapQuestionType
        /// reads back as that type; "Other" for a type no tag gives (Information).
        /// </summary>
        public static string MapQuestionTypeToMenuTag(QuestionType questionType)
        {
            string[] tags = { "YesNo", "TrueFalse", "Numeric", "Old Sequence 2", "Old Sequence 3", "Old Sequence 4", "Old Sequence 5",
                "Sequence 2", "Sequence 3", "Sequence 4", "Sequence 5", "Sequence 6", "Sequence 7", "Sequence 8", "Sequence 9",
                "MultipleChoice 2", "MultipleChoice 3", "MultipleChoice 4", "MultipleChoice 5", "MultipleChoice 6",
                "MultipleMark 2", "MultipleMark 3", "MultipleMark 4", "MultipleMark 5", "MultipleMark 6",
                "RatingScale -5 to 5", "RatingScale -3 to 3", "RatingScale 1 to 5", "RatingScale 1 to 7", "RatingScale 1 to 10",
                "Fill In Blank 1", "Fill In Blank 2", "Fill In Blank 3", "Short Text Response", "Short Answer Essay",
                "Multiple Answer List 2 Options", "Multiple Answer List 3 Options", "Multiple Answer List 4 Options",
                "Multiple Answer List 5 Options", "Multiple Answer List 6 Options", "Text Response", "Text Edit", "Equation" };
            foreach (string tag in tags)
                if (QuestionPropertiesWidget.MapQuestionType(tag) == questionType)
                    return tag;
            return "Other";
        }

        /// <summary>A tool button makes its tool the workspace's (the pointer: none, selection).</summary>
        private void tool_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            foreach (ToolStripButton b in button.Owner.Items)
                b.Checked = b == button;
            documentWorkspace.SetTool((Type)button.Tag);
        }

        private void fileNew_Click(object sender, EventArgs e)
        {
            this.InteractDocument = NewActivity();
        }

        private void fileOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = ActivityFilter;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A file that can't be loaded (the loader says why) gives a document with no slide set: the open activity stays.
                    InteractDocument document = new ScreenObjectDeserialize().LoadActivityFromFile(dialog.FileName);
                    if (document.SlideSets.Count > 0)
                        this.InteractDocument = document;
                }
            }
        }

        /// <summary>Saves to the activity's file; one not saved before is saved as a file the user names.</summary>
        private void fileSave_Click(object sender, EventArgs e)
        {
            if (interactDocument.FileName.Length == 0)
                fileSaveAs_Click(sender, e);
            else if (new ScreenObjectSerialize(interactDocument).SaveXmToFile(interactDocument.FileName))
                interactDocument.Dirty = false;
        }

        private void fileSaveAs_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = ActivityFilter;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                interactDocument.FileName = dialog.FileName;
                this.Text = "Live Editor: " + Path.GetFileNameWithoutExtension(dialog.FileName);
                fileSave_Click(sender, e);
            }
        }

        private const string ActivityFilter = "Activities (*.xml)|*.xml|All files (*.*)|*.*";

        /// <summary>A new slide set with one slide goes after the set on the surface, and its slide onto the surface.</summary>
        private void addSlideSet_Click(object sender, EventArgs e)
        {
            SlideSet slideSet = new SlideSet(interactDocument);
            slideSet.AddSlide(new Slide());
            int index = interactDocument.SlideSets.IndexOf(documentWorkspace.Slide.SlideSet) + 1;
            interactDocument.SlideSets.Add(slideSet, index);
            // InsertSlideSet heads the new group with the first slide of the sorter's current set.
            slideSetWindow.SlideSetControl.SlideSet = slideSet;
            slideSetWindow.SlideSetControl.InsertSlideSet(slideSet, index);
            documentWorkspace.Slide = slideSet.Slides[0];
            interactDocument.Dirty = true;
        }

        /// <summary>A new slide goes after the slide on the surface, in its set, and onto the surface.</summary>
        private void addSlide_Click(object sender, EventArgs e)
        {
            SlideSet slideSet = documentWorkspace.Slide.SlideSet;
            Slide slide = new Slide();
            slideSet.AddSlide(slide, slideSet.Slides.IndexOf(documentWorkspace.Slide) + 1);
            slideSetWindow.SlideSetControl.InsertSlide(slideSet, slide);
            interactDocument.Dirty = true;
        }

        /// <summary>
        /// Deletes the slide on the surface; the set's next slide (or its last) comes onto the surface.
        /// A set's only slide goes with its set, unless that is the activity's only set.
        /// </summary>
        private void deleteSlide_Click(object sender, EventArgs e)
        {
            Slide slide = documentWorkspace.Slide;
            SlideSet slideSet = slide.SlideSet;
            if (slideSet.Slides.Count > 1)
            {
                int index = slideSet.Slides.IndexOf(slide);
                slideSet.Slides.Remove(slide);
                slideSetWindow.SlideSetControl.DeleteSlide(index);
            }
            else if (interactDocument.SlideSets.Count > 1)
            {
                interactDocument.SlideSets.Remove(slideSet);
                slideSetWindow.SlideSetControl.RemoveSelectedSlideSet();
            }
            else
                return;
            interactDocument.Dirty = true;
        }

        /// <summary>The standards browser, for the slide set on the surface: it shows the set's standards and assigns to it.</summary>
        private void standards_Click(object sender, EventArgs e)
        {
            SlideSet slideSet = documentWorkspace.Slide.SlideSet;
            StandardsForm form = new StandardsForm();
            form.Selection = new ArrayList(StandardIDs(slideSet));
            form.StandardEvent += delegate(object s, StandardEventArgs args) { AssignStandards(slideSet, args); LoadStandards(form, slideSet, args); };
            ShowStandardsForm(form);
        }

        /// <summary>
        /// The browser asks with LoadStandards when another file is picked; it is answered with the
        /// slide set's standards from that file, which the browser then lists.
        /// </summary>
        private void LoadStandards(StandardsForm form, SlideSet slideSet, StandardEventArgs e)
        {
            if (e.Type != StandardEventType.LoadStandards || form.StandardsFile == null)
                return;
            StandardEventArgs answer = new StandardEventArgs();
            answer.Type = StandardEventType.LoadStandards;
            answer.StandardTable = form.StandardsFile.FileName;
            XmlDocument doc = new XmlDocument();
            answer.Standards = doc.CreateElement("Standards");
            List<string> ids;
            if (slideSet.Standards.StandardsCollection.TryGetValue(answer.StandardTable, out ids))
                foreach (string id in ids)
                    answer.Standards.AppendChild(doc.CreateElement("Standard")).InnerText = id;
            form.OnStandardEvent(this, answer);
        }

        /// <summary>The standard mapping (the AcademicBenchmark search), from and to the standards of the slide set on the surface.</summary>
        private void standardMapping_Click(object sender, EventArgs e)
        {
            SlideSet slideSet = documentWorkspace.Slide.SlideSet;
            StandardMappingForm form = new StandardMappingForm();
            form.StandardIDs.AddRange(StandardIDs(slideSet));
            form.Keywords.AddRange(interactDocument.Keywords);
            form.StandardEvent += delegate(object s, StandardEventArgs args) { AssignStandards(slideSet, args); };
            ShowStandardsForm(form);
        }

        /// <summary>
        /// Both standards forms hide themselves when closed (kept for reuse); shown modally they would
        /// stay modal hidden (Mono), so each is shown beside the editor and let go once it hides.
        /// </summary>
        private void ShowStandardsForm(Form form)
        {
            form.VisibleChanged += delegate { if (!form.Visible) form.BeginInvoke(new MethodInvoker(form.Dispose)); };
            form.Show(this);
        }

        private static List<string> StandardIDs(SlideSet slideSet)
        {
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, List<string>> file in slideSet.Standards)
                ids.AddRange(file.Value);
            return ids;
        }

        /// <summary>
        /// The standards assigned from a standards file become the ones the slide set (or, assigned
        /// to the activity, every slide set) holds from that file.
        /// </summary>
        private void AssignStandards(SlideSet slideSet, StandardEventArgs e)
        {
            if (e.Type != StandardEventType.AssignStandards || e.Standards == null)
                return;
            StandardCollection assigned = new StandardCollection();
            foreach (XmlNode standard in e.Standards.ChildNodes)
                assigned.Add(e.StandardTable, standard.InnerText);
            foreach (SlideSet set in interactDocument.SlideSets)
                if (set == slideSet || e.Mode == StandardAssignMode.AssignToActivity)
                    set.Standards.Merge(assigned, e.StandardTable);
            interactDocument.Dirty = true;
        }

        private void styles_Click(object sender, EventArgs e)
        {
            using (Styles.StyleManagementForm form = new Styles.StyleManagementForm())
                form.ShowDialog(this);
        }
    }
}
