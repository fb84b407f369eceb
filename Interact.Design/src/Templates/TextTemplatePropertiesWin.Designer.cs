namespace Interact.Design.Templates
{
    partial class TextTemplatePropertiesWin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboBoxBulletType = new System.Windows.Forms.ComboBox();
            this.labelBulletType = new System.Windows.Forms.Label();
            this.labelStartBullet = new System.Windows.Forms.Label();
            this.numericUpDownStartAt = new System.Windows.Forms.NumericUpDown();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelPlaceHolder = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxPlaceHolder = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartAt)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxBulletType
            // 
            this.comboBoxBulletType.FormattingEnabled = true;
            this.comboBoxBulletType.Location = new System.Drawing.Point(134, 12);
            this.comboBoxBulletType.Name = "comboBoxBulletType";
            this.comboBoxBulletType.Size = new System.Drawing.Size(207, 21);
            this.comboBoxBulletType.TabIndex = 0;
            this.toolTip1.SetToolTip(this.comboBoxBulletType, "Enter the type of bullets to be displayed.");
            // 
            // labelBulletType
            // 
            this.labelBulletType.AutoSize = true;
            this.labelBulletType.Location = new System.Drawing.Point(13, 15);
            this.labelBulletType.Name = "labelBulletType";
            this.labelBulletType.Size = new System.Drawing.Size(31, 13);
            this.labelBulletType.TabIndex = 1;
            this.labelBulletType.Text = "Type";
            // 
            // labelStartBullet
            // 
            this.labelStartBullet.AutoSize = true;
            this.labelStartBullet.Location = new System.Drawing.Point(13, 43);
            this.labelStartBullet.Name = "labelStartBullet";
            this.labelStartBullet.Size = new System.Drawing.Size(42, 13);
            this.labelStartBullet.TabIndex = 2;
            this.labelStartBullet.Text = "Start At";
            // 
            // numericUpDownStartAt
            // 
            this.numericUpDownStartAt.Location = new System.Drawing.Point(135, 41);
            this.numericUpDownStartAt.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDownStartAt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartAt.Name = "numericUpDownStartAt";
            this.numericUpDownStartAt.Size = new System.Drawing.Size(206, 20);
            this.numericUpDownStartAt.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numericUpDownStartAt, "Enter the number the bullets in this text box start at.");
            this.numericUpDownStartAt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(266, 67);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(185, 67);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelPlaceHolder
            // 
            this.labelPlaceHolder.AutoSize = true;
            this.labelPlaceHolder.Location = new System.Drawing.Point(13, 73);
            this.labelPlaceHolder.Name = "labelPlaceHolder";
            this.labelPlaceHolder.Size = new System.Drawing.Size(92, 13);
            this.labelPlaceHolder.TabIndex = 6;
            this.labelPlaceHolder.Text = "Place Holder Text";
            this.labelPlaceHolder.Visible = false;
            // 
            // textBoxPlaceHolder
            // 
            this.textBoxPlaceHolder.Location = new System.Drawing.Point(135, 70);
            this.textBoxPlaceHolder.Name = "textBoxPlaceHolder";
            this.textBoxPlaceHolder.Size = new System.Drawing.Size(206, 20);
            this.textBoxPlaceHolder.TabIndex = 7;
            this.toolTip1.SetToolTip(this.textBoxPlaceHolder, "Text that will disappear when the user begins editing the text object.");
            this.textBoxPlaceHolder.Visible = false;
            // 
            // TextTemplatePropertiesWin
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(353, 99);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.numericUpDownStartAt);
            this.Controls.Add(this.labelStartBullet);
            this.Controls.Add(this.labelBulletType);
            this.Controls.Add(this.comboBoxBulletType);
            this.Controls.Add(this.textBoxPlaceHolder);
            this.Controls.Add(this.labelPlaceHolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextTemplatePropertiesWin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Template Properties";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartAt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxBulletType;
        private System.Windows.Forms.Label labelBulletType;
        private System.Windows.Forms.Label labelStartBullet;
        private System.Windows.Forms.NumericUpDown numericUpDownStartAt;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelPlaceHolder;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBoxPlaceHolder;
    }
}
