/*
 * Runs a fixed-size dialog for picking a web server port and a communication port. The two port
 * fields hold the values; OnLoad copies them into two spin editors, and the OK click copies the
 * editor values back, so Cancel leaves the fields unchanged. The ValueChanging handlers keep the
 * two editors from holding the same number by stepping a clashing value one further. The
 * properties at the end expose the fields, so values set before the form loads become the editors'
 * starting values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms.Collaboration
{
    /// <summary>
    /// A form class to collect collaboration configuration data.
    /// </summary>
    public class CollaborationConfigurationForm : RadForm, ILocalizable
    {
        #region Fields (2)


        // The communication ports
        private int webServerPort = 8080;
        /// <summary>
        /// Defaults that the designer also puts into the editors; OnLoad replaces the editor values
        /// with whatever these fields hold at that moment.
        /// </summary>
        private int communicationServerPort = 8081;

        # endregion


        # region Constructor (1)

        /// <summary>
        /// Creates a new instance of this form
        /// </summary>
        public CollaborationConfigurationForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to labels that only exist once that
            // call has created them, replacing the designer's fixed English text.
            Localize();
        }

        # endregion

        #region Interface (1)

        /// <summary>
        /// Localizes this form
        /// </summary>
        public void Localize()
        {
            this.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(976); // "Collaboration Configuration";
            radLabelWebServerPort.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1147); //"Web Server Port";
            radLabelCommunicationPort.Text = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(1148); //"Communication Port";
        }

        # endregion


        # region Methods (7)
        /// <summary>
        /// Overrides the standard OnLoad to populate the user interface with data
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Pushes the field values into the editors on load rather than in the constructor, so
            // values set through the properties after construction are still shown.
            radSpinEditorWebServerPort.Value = webServerPort;
            radSpinEditorCommunicationPort.Value = communicationServerPort;
            base.OnLoad(e);
        }

        /// <summary>
        /// Collects the collaboration configuration data
        /// </summary>
        private void radButtonOK_Click(object sender, EventArgs e)
        {
            // Runs only on OK; the casts drop any fraction, and the editors' range of 1025 to
            // 65535 fits in an int.
            webServerPort = (int)radSpinEditorWebServerPort.Value;
            CommunicationServerPort = (int)radSpinEditorCommunicationPort.Value;
        }

        /// <summary>
        /// Confirms that collaboration and web server ports are different from each other
        /// </summary>
        private void radSpinEditorCommunicationPort_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            // Acts only on an exact match with the other editor; any other new value passes
            // through unchanged.
            if ((decimal)e.NewValue == radSpinEditorWebServerPort.Value)
            {
                RadSpinEditor spinEditor = sender as RadSpinEditor;
                AdjustDuplicateValueForSpinEditor(e, spinEditor);
            }
        }

        /// <summary>
        /// Confirms that collaboration and web server ports are different from each other
        /// </summary>
        private void radSpinEditorWebServerPort_ValueChanging(object sender, ValueChangingEventArgs e)
        {
            if ((decimal)e.NewValue == radSpinEditorCommunicationPort.Value)
            {
                RadSpinEditor spinEditor = sender as RadSpinEditor;
                AdjustDuplicateValueForSpinEditor(e, spinEditor);
            }
        }

        /// <summary>
        /// Increments or decrements the value of a spin editor to one that is not duplicated by the other
        /// </summary>
        private static void AdjustDuplicateValueForSpinEditor(ValueChangingEventArgs e, RadSpinEditor spinEditor)
        {
            // Example: web port 8080, communication port 8081, user spins web up to 8081, so
            // newValue becomes 8082, the pending change is cancelled and 8082 is assigned instead.
            // Going down from 8082 to 8081 yields 8080.
            decimal oldValue = (decimal)e.OldValue;
            decimal newValue = (decimal)e.NewValue;
            if (newValue < oldValue)
            {
                newValue--;
                // Example: old value 1027, other editor at 1026, user steps down to 1026, so
                // newValue becomes 1025, which equals Minimum, and the editor keeps 1027.
                if (newValue == spinEditor.Minimum)
                    newValue = oldValue;
            }
            else
            {
                newValue++;
                if (newValue == spinEditor.Maximum)
                    newValue = oldValue;
            }
            // Cancelling discards the requested value, so the assignment below decides what the
            // editor ends up holding.
            e.Cancel = true;
            spinEditor.Value = newValue;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        /// <summary>
        /// Includes the code to build the user interface
        /// </summary>
        private void InitializeComponent()
        {
            this.radLabelCommunicationPort = new Telerik.WinControls.UI.RadLabel();
            this.radLabelWebServerPort = new Telerik.WinControls.UI.RadLabel();
            this.radButtonOK = new Telerik.WinControls.UI.RadButton();
            this.radButtonCancel = new Telerik.WinControls.UI.RadButton();
            this.radSpinEditorWebServerPort = new Telerik.WinControls.UI.RadSpinEditor();
            this.radSpinEditorCommunicationPort = new Telerik.WinControls.UI.RadSpinEditor();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelCommunicationPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelWebServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSpinEditorWebServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSpinEditorCommunicationPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radLabelCommunicationPort
            // 
            this.radLabelCommunicationPort.AutoSize = false;
            this.radLabelCommunicationPort.BackColor = System.Drawing.Color.Transparent;
            this.radLabelCommunicationPort.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabelCommunicationPort.Location = new System.Drawing.Point(12, 38);
            this.radLabelCommunicationPort.Name = "radLabelCommunicationPort";
            this.radLabelCommunicationPort.Size = new System.Drawing.Size(198, 18);
            this.radLabelCommunicationPort.TabIndex = 12;
            this.radLabelCommunicationPort.Text = "Communication Port";
            // 
            // radLabelWebServerPort
            // 
            this.radLabelWebServerPort.AutoSize = false;
            this.radLabelWebServerPort.BackColor = System.Drawing.Color.Transparent;
            this.radLabelWebServerPort.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLabelWebServerPort.Location = new System.Drawing.Point(12, 12);
            this.radLabelWebServerPort.Name = "radLabelWebServerPort";
            this.radLabelWebServerPort.Size = new System.Drawing.Size(198, 18);
            this.radLabelWebServerPort.TabIndex = 14;
            this.radLabelWebServerPort.Text = "Web Server Port";
            // 
            // radButtonOK
            // 
            this.radButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.radButtonOK.Location = new System.Drawing.Point(9, 68);
            this.radButtonOK.Name = "radButtonOK";
            this.radButtonOK.Size = new System.Drawing.Size(130, 24);
            this.radButtonOK.TabIndex = 17;
            this.radButtonOK.Text = "OK";
            this.radButtonOK.Click += new System.EventHandler(radButtonOK_Click);
            // 
            // radButtonCancel
            // 
            this.radButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.radButtonCancel.Location = new System.Drawing.Point(145, 68);
            this.radButtonCancel.Name = "radButtonCancel";
            this.radButtonCancel.Size = new System.Drawing.Size(130, 24);
            this.radButtonCancel.TabIndex = 16;
            this.radButtonCancel.Text = "Cancel";
            // 
            // radSpinEditorWebServerPort
            // 
            this.radSpinEditorWebServerPort.Location = new System.Drawing.Point(216, 12);
            this.radSpinEditorWebServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.radSpinEditorWebServerPort.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.radSpinEditorWebServerPort.Name = "radSpinEditorWebServerPort";
            // 
            // 
            // 
            this.radSpinEditorWebServerPort.RootElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
            this.radSpinEditorWebServerPort.ShowBorder = true;
            this.radSpinEditorWebServerPort.Size = new System.Drawing.Size(57, 20);
            this.radSpinEditorWebServerPort.TabIndex = 0;
            this.radSpinEditorWebServerPort.TabStop = false;
            this.radSpinEditorWebServerPort.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            this.radSpinEditorWebServerPort.ValueChanging += new ValueChangingEventHandler(radSpinEditorWebServerPort_ValueChanging);
            // 
            // radSpinEditorCommunicationPort
            // 
            this.radSpinEditorCommunicationPort.Location = new System.Drawing.Point(216, 38);
            this.radSpinEditorCommunicationPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.radSpinEditorCommunicationPort.Minimum = new decimal(new int[] {
            1025,
            0,
            0,
            0});
            this.radSpinEditorCommunicationPort.Name = "radSpinEditorCommunicationPort";
            // 
            // 
            // 
            this.radSpinEditorCommunicationPort.RootElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
            this.radSpinEditorCommunicationPort.ShowBorder = true;
            this.radSpinEditorCommunicationPort.Size = new System.Drawing.Size(57, 20);
            this.radSpinEditorCommunicationPort.TabIndex = 1;
            this.radSpinEditorCommunicationPort.TabStop = false;
            this.radSpinEditorCommunicationPort.Value = new decimal(new int[] {
            8081,
            0,
            0,
            0});
            this.radSpinEditorCommunicationPort.ValueChanging += new ValueChangingEventHandler(radSpinEditorCommunicationPort_ValueChanging);
            // 
            // CollaborationConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 104);
            this.Controls.Add(this.radSpinEditorCommunicationPort);
            this.Controls.Add(this.radSpinEditorWebServerPort);
            this.Controls.Add(this.radButtonOK);
            this.Controls.Add(this.radButtonCancel);
            this.Controls.Add(this.radLabelWebServerPort);
            this.Controls.Add(this.radLabelCommunicationPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CollaborationConfigurationForm";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Collaboration Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.radLabelCommunicationPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelWebServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButtonCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSpinEditorWebServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSpinEditorCommunicationPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent; both spin editors allow 1025 to 65535 and show the
        /// labels' ports beside them.
        /// </summary>
        private RadLabel radLabelCommunicationPort;
        private RadLabel radLabelWebServerPort;
        private RadButton radButtonOK;
        private RadButton radButtonCancel;
        private RadSpinEditor radSpinEditorWebServerPort;
        private RadSpinEditor radSpinEditorCommunicationPort;
        #endregion
        # endregion


        # region Properties (2)

        /// <summary>
        /// Gets or Sets the web server port number to use for communication
        /// </summary>
        public int WebServerPort
        {
            // Setting this before the form loads presets the web server editor; after OK it
            // returns the accepted editor value.
            get { return webServerPort; }
            set { webServerPort = value; }
        }

        /// <summary>
        /// Gets or Sets the port number to use for communication
        /// </summary>
        public int CommunicationServerPort
        {
            get { return communicationServerPort; }
            set { communicationServerPort = value; }
        }

        # endregion
    }
}
