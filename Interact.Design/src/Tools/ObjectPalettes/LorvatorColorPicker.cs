/*
 * Shows a colour as the panel's background and, on click, opens a modal tool window below the
 * panel holding a ColorControl seeded with that colour. A selection in the control sets a flag and
 * closes the window. After the dialog returns, the flag decides whether the panel takes the
 * control's colour, refreshes its tooltip with the colour name and raises ColorChanged. Handlers
 * for that event live in a private delegate field updated by compare-and-swap loops.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Interact.Design.Tools.ObjectPalettes
{
    public class LorvatorColorPicker : System.Windows.Forms.Panel
	{
       #region Controls
       private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
       private System.Windows.Forms.Form ColorForm;
       private System.ComponentModel.IContainer components;
       #endregion

       #region COnstructors & Contructor Methods

       public LorvatorColorPicker()
		{
   			InitializeComponent();
           this.Size = new System.Drawing.Size(150, 21);
           this.BackColor = System.Drawing.Color.CornflowerBlue;
		   // The tooltip is set here only for named colours.
		   if (this.BackColor.IsNamedColor)
			   toolTip.SetToolTip(this,this.BackColor.Name);
           this.Text = "Test"; 
		}

       #endregion

       #region Methods

       protected override bool CanRaiseEvents
       {
           get
           {
               return true;
           }
       }
	 
       /// <summary>
       /// Cleared at the start of each click, set by the selection handler and read once the dialog
       /// has returned.
       /// </summary>
       private bool colorChanged;
	 

       protected override void OnClick(System.EventArgs e)
       {
           // Reset so that a selection from an earlier dialog cannot apply to this one.
           colorChanged = false;
           using (Interact.Design.Tools.ObjectPalettes.ColorControl cc = new Interact.Design.Tools.ObjectPalettes.ColorControl())
           {
               cc.Color = this.BackColor;
               cc.SelectedColorChanged += new ColorControl.SelectedColorChangedHandler(cc_SelectedColorChanged);

               this.ColorForm = new System.Windows.Forms.Form();
               try
               {
                   ColorForm.ClientSize = cc.Size;
                   ColorForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                   ColorForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                   ColorForm.ShowInTaskbar = false;
                   ColorForm.Controls.Add(cc);

                   // Bottom-left corner of the panel in screen coordinates, moved 5 pixels right
                   // and down. For example, a panel at screen (100, 200) with height 21 gives
                   // (105, 226).
                   System.Drawing.Point formPoint = this.PointToScreen(new System.Drawing.Point(0, this.Height));
                   formPoint.X = formPoint.X + 5;
                   formPoint.Y = formPoint.Y + 5;
                   ColorForm.Location = formPoint;
                   // Blocks until the window closes, either because the user closes it or because
                   // of cc_SelectedColorChanged.
                   ColorForm.ShowDialog();

                   // If the window was closed without a selection, the colour stays the same and
                   // no event is raised.
                   if (colorChanged == true)
                   {
                       this.BackColor = cc.Color;
                       toolTip.SetToolTip(this,this.BackColor.Name);

                       if (he != null)
                       {
                           this.he(this, EventArgs.Empty );
                       }
                   }
               }
               finally
               {
                   // Runs even if ShowDialog throws. The ColorForm field still refers to the form
                   // after it has been disposed.
                   ColorForm.Dispose();
               }
           }
       }

       /// <summary>
       /// Backing delegate for ColorChanged.
       /// </summary>
       private EventHandler he;

       [Category("Property Changed")]
       public event EventHandler ColorChanged
       {
           add
           {
               EventHandler handle1;
               EventHandler handle2 = this.he;
               do
               {
                   handle1 = handle2;
                   EventHandler handle3 = (EventHandler)Delegate.Combine(handle1, value);
                   // The combined delegate is stored only if the field still holds the snapshot.
                   // Otherwise the loop retries with the value another thread stored.
                   handle2 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.he, handle3, handle1);
               }
               while (handle2 != handle1);
           }
           remove
           {
               EventHandler handle1;
               EventHandler handle2 = this.he;
               do
               {
                   handle1 = handle2;
                   // Same loop as add. Removing a handler that was never added leaves the list as
                   // it was.
                   EventHandler handle3 = (EventHandler)Delegate.Remove(handle1, value);
                   handle2 = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.he, handle3, handle1);
               }
               while (handle2 != handle1);
           }
       }

       private void cc_SelectedColorChanged(object sender, System.EventArgs e)
       {
           // Set before Close so that the check after ShowDialog sees it.
           colorChanged = true;
           ColorForm.Close();
       }

       /// <summary>
       /// Registers the panel with the container but skips the size, colour and tooltip setup done
       /// by the default constructor.
       /// </summary>
       public LorvatorColorPicker(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

       /// <summary>
       /// Required method for Designer support - do not modify
       /// the contents of this method with the code editor.
       /// </summary>
       private void InitializeComponent()
       {
           this.components = new System.ComponentModel.Container();
           this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
       }
		#endregion //Methods

	}//End Class
}//End namespace
