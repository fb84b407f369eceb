/*
 * Shows a single name in large, centred text on a borderless, topmost window that opens centred on
 * the screen. The gradient, border and curvature come from FormEx. A caller passes the name
 * through SetName and then shows the form. The close image only hides the window, so the same
 * instance can take a new name and be shown again.
 */
using Lorvator.ActionPoint.Base_Classes;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Form displayed to the students name who is the selected randomly.
    /// </summary>
    public class PickForm : FormEx
    {
        #region Constructor

        /// <summary>
        /// Intializes the PickForm class and its member components.
        /// </summary>
        public PickForm()
        {
            InitializeComponent();
            // The designer width is 932 pixels. On a screen 800 pixels wide the form is clamped to
            // 800, and the close image, anchored top-right, moves with the right edge.
            if (this.Width > Screen.FromControl(this).Bounds.Width)
                this.Width = Screen.FromControl(this).Bounds.Width;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Setting the student name to this form..
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            // A null or empty name shows the fixed placeholder instead of an empty label.
            if (!string.IsNullOrEmpty(name))
                this.labelName.Text = name;
            else
                this.labelName.Text = "No Participants";
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// To call the method to close the pickstudent form on click of a Image button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox1_Click(Object sender, EventArgs e)
        {
            // Hiding rather than closing keeps the form and its controls alive, so the caller can
            // call SetName and show it again.
            this.Hide();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            
            this.labelName.BackColor = System.Drawing.Color.Transparent;
            this.labelName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.Location = new System.Drawing.Point(0, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(932, 168);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Participant LastName";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::Lorvator.ActionPoint.Properties.Resources.Closewhite;
            this.pictureBox1.Location = new System.Drawing.Point(904, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // PickForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackColor2 = System.Drawing.Color.Silver;
            this.BorderColor = System.Drawing.Color.Black;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BorderWidth = 2;
            this.ClientSize = new System.Drawing.Size(932, 168);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelName);
            this.Curvature = 12;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.GradientMode = Lorvator.ActionPoint.Controls.LinearGradientMode.Vertical;
            this.Name = "PickForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PickForm";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Private Methods

        #region Private Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.PictureBox pictureBox1;

        #endregion Private Variables
    }
}
