namespace Lorvator.Activation.Forms
{
    partial class ActivationSuccessfulForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.UI.RadPanel radPanelInfo;
        private Telerik.WinControls.UI.RadLabel radLabelActvationSuccessful;
        
        private Telerik.WinControls.UI.RadPanel radPanelData;
        private Telerik.WinControls.UI.RadLabel radLabelActivationSuccessfulHeader;
        private Telerik.WinControls.UI.RadButton radButtonOk;
        private Telerik.WinControls.UI.RadLabel radLabelRestart;
        private Telerik.WinControls.UI.RadLabel radLabelCongratulations;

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
    }
}
