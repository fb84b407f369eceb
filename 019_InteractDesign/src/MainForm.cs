using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Interact.Design
{
    /// <summary>
    /// The activity designer's main window: the document workspace with the slide being edited,
    /// the palettes, the undo history and the property grid. Its caption begins "Live Editor:"
    /// (023 looks for that window).
    /// </summary>
    public class MainForm : Form
    {
        private DocumentWorkspace documentWorkspace;
        private InteractDocument interactDocument;
        private bool suspendDrawing;
        private bool posing;

        public MainForm()
            : this(NewActivity())
        {
        }

        public MainForm(InteractDocument document)
        {
            this.Size = new Size(1100, 800);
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

            this.Controls.Add(documentWorkspace);
            this.Controls.Add(side);
            this.Controls.Add(palettes);

            this.InteractDocument = document;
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

        public InteractDocument InteractDocument
        {
            get { return interactDocument; }
            set
            {
                interactDocument = value;
                documentWorkspace.InteractDocument = value;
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
    }
}
