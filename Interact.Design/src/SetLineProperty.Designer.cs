using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
namespace Interact.Design
{
	/// <summary>
	/// Dialog for setting a line's dash style and caps.
	/// </summary>
	public class SetLineProperty : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cmbLineStyle;
		private System.Windows.Forms.Label lblLineStyle;
		private System.Windows.Forms.Label lblStartCap;
		private System.Windows.Forms.Label lblEndCap;
		private System.Windows.Forms.ComboBox cmbStartCap;
		private System.Windows.Forms.ComboBox cmbEndCap;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.ImageList imglLineStyle;
		private System.Windows.Forms.ImageList imglCap;
		private System.ComponentModel.IContainer components;
		private	System.Windows.Forms.Button btnCancel;

		private ComboBoxEx cmbLine , cmbStartC , cmbEndC;
		private System.Drawing.Drawing2D.DashStyle dashStyle;
		private System.Drawing.Drawing2D.LineCap startLineCap;
		private System.Drawing.Drawing2D.LineCap endLineCap;
		private System.Drawing.Color lineColor;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dashStyle">Line's dash style</param>
		/// <param name="startLineCap"> Line's start cap</param>
		/// <param name="endLineCap">Line's end cap</param>
		/// <param name="lineColor">Line's color</param>
		public SetLineProperty(System.Drawing.Drawing2D.DashStyle dashStyle,System.Drawing.Drawing2D.LineCap startLineCap,
			System.Drawing.Drawing2D.LineCap endLineCap, System.Drawing.Color lineColor)
		{
			InitializeComponent();
			this.dashStyle = dashStyle;
			this.startLineCap = startLineCap;
			this.endLineCap = endLineCap;
			this.lineColor = lineColor;
		}

	
		/// <summary>
		/// Dash style selected
		/// </summary>
		public int SelectedIndexDashStyle{
			get{
				return this.cmbLine.SelectedIndex;
			}
			set{
				this.cmbLine.SelectedIndex = value;
			}
		}

		/// <summary>
		/// Start line cap style
		/// </summary>
		public int SelectedIndexStartCap
		{
			get{
				return this.cmbStartC.SelectedIndex;
			}
			set{
				this.cmbStartC.SelectedIndex = value;
			}
		}

		/// <summary>
		/// End line cap style
		/// </summary>
		public int SelectedIndexEndCap
		{
			get{
				return this.cmbEndC.SelectedIndex;
			}
			set{
				this.cmbEndC.SelectedIndex = value;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SetLineProperty));
			this.imglLineStyle = new System.Windows.Forms.ImageList(this.components);
			this.cmbLineStyle = new System.Windows.Forms.ComboBox();
			this.lblLineStyle = new System.Windows.Forms.Label();
			this.lblStartCap = new System.Windows.Forms.Label();
			this.lblEndCap = new System.Windows.Forms.Label();
			this.cmbStartCap = new System.Windows.Forms.ComboBox();
			this.cmbEndCap = new System.Windows.Forms.ComboBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.imglCap = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imglLineStyle
			// 
			this.imglLineStyle.ImageSize = new System.Drawing.Size(60, 18);
			this.imglLineStyle.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglLineStyle.ImageStream")));
			this.imglLineStyle.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cmbLineStyle
			// 
			this.cmbLineStyle.ItemHeight = 13;
			this.cmbLineStyle.Location = new System.Drawing.Point(120, 24);
			this.cmbLineStyle.Name = "cmbLineStyle";
			this.cmbLineStyle.Size = new System.Drawing.Size(144, 21);
			this.cmbLineStyle.TabIndex = 1;
			// 
			// lblLineStyle
			// 
			this.lblLineStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLineStyle.Location = new System.Drawing.Point(32, 24);
			this.lblLineStyle.Name = "lblLineStyle";
			this.lblLineStyle.Size = new System.Drawing.Size(64, 23);
			this.lblLineStyle.TabIndex = 2;
			this.lblLineStyle.Text = "Line Style";
			// 
			// lblStartCap
			// 
			this.lblStartCap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStartCap.Location = new System.Drawing.Point(32, 72);
			this.lblStartCap.Name = "lblStartCap";
			this.lblStartCap.Size = new System.Drawing.Size(64, 23);
			this.lblStartCap.TabIndex = 3;
			this.lblStartCap.Text = "Start Cap";
			// 
			// lblEndCap
			// 
			this.lblEndCap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEndCap.Location = new System.Drawing.Point(32, 120);
			this.lblEndCap.Name = "lblEndCap";
			this.lblEndCap.Size = new System.Drawing.Size(56, 23);
			this.lblEndCap.TabIndex = 4;
			this.lblEndCap.Text = "End Cap";
			// 
			// cmbStartCap
			// 
			this.cmbStartCap.ItemHeight = 13;
			this.cmbStartCap.Location = new System.Drawing.Point(120, 72);
			this.cmbStartCap.Name = "cmbStartCap";
			this.cmbStartCap.Size = new System.Drawing.Size(144, 21);
			this.cmbStartCap.TabIndex = 5;
			// 
			// cmbEndCap
			// 
			this.cmbEndCap.ItemHeight = 13;
			this.cmbEndCap.Location = new System.Drawing.Point(120, 120);
			this.cmbEndCap.Name = "cmbEndCap";
			this.cmbEndCap.Size = new System.Drawing.Size(144, 21);
			this.cmbEndCap.TabIndex = 6;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(80, 192);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(56, 24);
			this.btnOk.TabIndex = 7;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(160, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// imglCap
			// 
			this.imglCap.ImageSize = new System.Drawing.Size(60, 16);
			this.imglCap.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglCap.ImageStream")));
			this.imglCap.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SetLineProperty
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(300, 232);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.cmbEndCap);
			this.Controls.Add(this.cmbStartCap);
			this.Controls.Add(this.lblEndCap);
			this.Controls.Add(this.lblStartCap);
			this.Controls.Add(this.lblLineStyle);
			this.Controls.Add(this.cmbLineStyle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SetLineProperty";
			this.ShowInTaskbar = false;
			this.Text = "Line Property";
			this.Load += new System.EventHandler(this.Form_Load);
			this.ResumeLayout(false);

		}
		#endregion
		private void Form_Load(object sender, System.EventArgs e)
		{
			 FillLineStyle();
			 FillStartC();
			 FillEndC();
		}

		/// <summary>
		/// Fills combo line style.
		/// </summary>
		private void FillLineStyle()
		{
			
			cmbLine = new ComboBoxEx(ref this.cmbLineStyle);				
											
			System.Collections.ArrayList listLine = new ArrayList();	
			listLine.Add(new GenericList("Dash",1,  0));
			listLine.Add(new GenericList("DashDot",2,  1));
			listLine.Add(new GenericList("DashDotDot",3,  2));
			listLine.Add(new GenericList("Dot" , 4 , 3));
			listLine.Add(new GenericList("Solid" , 5 , 4));
			
			this.cmbLine.SelectedIndexChanged+=new EventHandler(cmbLine_SelectedIndexChanged);
			this.cmbLine.ImageList = this.imglLineStyle;			
			this.cmbLine.DataSource = listLine;
			this.cmbLine.DisplayMember = "Display";
			this.cmbLine.ValueMember = "ID";
			this.cmbLine.ImageIndexMember = "Index" ;	
			this.cmbLine.SelectedIndex = GetIndexLine(this.dashStyle);
		}

		/// <summary>
		/// Fills combo start cap
		/// </summary>
		private void FillStartC()
		{
			// Gets a list of cap styles.
			System.Collections.ArrayList listLine = GetArrayListCap();
			cmbStartC = new ComboBoxEx(ref cmbStartCap);
								
			this.cmbStartC.SelectedIndexChanged+=new EventHandler(cmbStartC_SelectedIndexChanged);
			this.cmbStartC.ImageList = imglCap;			
			this.cmbStartC.DataSource = listLine;
			this.cmbStartC.DisplayMember = "Display";
			this.cmbStartC.ValueMember = "ID";
			this.cmbStartC.ImageIndexMember = "Index" ;	
			this.cmbStartC.SelectedIndex = this.GetIndexStartCap(this.startLineCap);
		}
		/// <summary>
		/// Fills ComboEndCap.
		/// </summary>
		private void FillEndC()
		{
			// Gets a list of cap styles.
			System.Collections.ArrayList listLine = GetArrayListCap();
			this.cmbEndC = new ComboBoxEx(ref this.cmbEndCap);

			this.cmbEndC.SelectedIndexChanged+=new EventHandler(cmbEndC_SelectedIndexChanged);										
			this.cmbEndC.ImageList = this.imglCap;			
			this.cmbEndC.DataSource = listLine;
			this.cmbEndC.DisplayMember = "Display";
			this.cmbEndC.ValueMember = "ID";
			this.cmbEndC.ImageIndexMember = "Index" ;	
			this.cmbEndC.SelectedIndex = this.GetIndexEndCap(this.endLineCap);
		}

		#region	Some support functions.
		/// <summary>
		/// Gets a list of cap styles.
		/// </summary>
		private System.Collections.ArrayList GetArrayListCap()
		{
			ArrayList list = new ArrayList() 
			{
					new GenericList("Diamond Anchor" , 1 , 0),
					new GenericList("Flat" , 2 , 1),
					new GenericList("No Anchor" , 3 , 2),
					new GenericList("Round Anchor" , 4 , 3),
					new GenericList("Round" , 5 , 4),
					new GenericList("Square Anchor",6, 5),
					new GenericList("Square" , 7, 6),
					new GenericList("Trangle Anchor",8, 7),
					new GenericList("Triangle",9, 8)																																					
			};

			return list;
		}
		#endregion

		/// <summary>
		/// Handler for the button ok.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Handler for the button cancel.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Handler for the on paint event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			 
			Graphics g = e.Graphics;
			
			System.Drawing.Pen p = new Pen(this.lineColor, 10);
			p.DashStyle = GetEnumLine(this.cmbLine.SelectedIndex);	
			p.StartCap = GetEnumStartCap(this.cmbStartC.SelectedIndex);
			p.EndCap = GetEnumEndCap(this.cmbEndC.SelectedIndex);
			
			g.DrawLine(p, new Point(80,166) ,new Point(217,166) );
		}


							

		#region	Some support functions.
		/// <summary>
		/// Gets the index of the dash style.
		/// </summary>
		/// <param name="dashStyle"></param>
		private int GetIndexLine(System.Drawing.Drawing2D.DashStyle dashStyle)
		{
			switch(dashStyle)
			{
				case  System.Drawing.Drawing2D.DashStyle.Dash:
					return 0;
				
				case  System.Drawing.Drawing2D.DashStyle.DashDot:
					return 1;

				case  System.Drawing.Drawing2D.DashStyle.DashDotDot:
					return 2;
					
				case  System.Drawing.Drawing2D.DashStyle.Dot:
					return 3;

				case  System.Drawing.Drawing2D.DashStyle.Solid:
					return 4;

				default:
					return -1;

			}
		}

		/// <summary>
		/// Gets the index of the start cap.
		/// </summary>
		/// <param name="startLineCap"></param>
		private int GetIndexStartCap(System.Drawing.Drawing2D.LineCap startLineCap)
		{
			switch(startLineCap)
			{
				case  System.Drawing.Drawing2D.LineCap.DiamondAnchor:
					return 0;
				
				case  System.Drawing.Drawing2D.LineCap.Flat:
					return 1;

				case  System.Drawing.Drawing2D.LineCap.NoAnchor:
					return 2;
					
				case  System.Drawing.Drawing2D.LineCap.RoundAnchor:
					return 3;

				case  System.Drawing.Drawing2D.LineCap.Round:
					return 4;

				case  System.Drawing.Drawing2D.LineCap.SquareAnchor:
					return 5;
				
				case  System.Drawing.Drawing2D.LineCap.Square:
					return 6;

				case  System.Drawing.Drawing2D.LineCap.ArrowAnchor:
					return 7;
					
				case  System.Drawing.Drawing2D.LineCap.Triangle:
					return 8;

				default:
					return -1;
			}
		}

		/// <summary>
		/// Gets the index of the end cap.
		/// </summary>
		/// <param name="endLineCap"></param>
		private int GetIndexEndCap(System.Drawing.Drawing2D.LineCap endLineCap)
		{
			switch(endLineCap)
			{
				case  System.Drawing.Drawing2D.LineCap.DiamondAnchor:
					return 0;
				
				case  System.Drawing.Drawing2D.LineCap.Flat:
					return 1;

				case  System.Drawing.Drawing2D.LineCap.NoAnchor:
					return 2;
					
				case  System.Drawing.Drawing2D.LineCap.RoundAnchor:
					return 3;

				case  System.Drawing.Drawing2D.LineCap.Round:
					return 4;

				case  System.Drawing.Drawing2D.LineCap.SquareAnchor:
					return 5;
				
				case  System.Drawing.Drawing2D.LineCap.Square:
					return 6;

				case  System.Drawing.Drawing2D.LineCap.ArrowAnchor:
					return 7;
					
				case  System.Drawing.Drawing2D.LineCap.Triangle:
					return 8;

				default:
					return -1;
			}
		}


		/// <summary>
		/// Gets the enum dash style.
		/// </summary>
		/// <param name="i"></param>
		public System.Drawing.Drawing2D.DashStyle GetEnumLine(int i)
		{
			switch(i)
			{
				case 0:
					return System.Drawing.Drawing2D.DashStyle.Dash;
				case 1:
					return System.Drawing.Drawing2D.DashStyle.DashDot;
				case 2:
					return System.Drawing.Drawing2D.DashStyle.DashDotDot;
				case 3:
					return System.Drawing.Drawing2D.DashStyle.Dot;
				case 4:
					return System.Drawing.Drawing2D.DashStyle.Solid;
				
				default:
					return System.Drawing.Drawing2D.DashStyle.Custom;

			}
		}
		/// <summary>
		/// Gets the enum start cap style.
		/// </summary>
		/// <param name="i"></param>
		public System.Drawing.Drawing2D.LineCap GetEnumStartCap(int i)
		{
			switch(i)
			{
				case 0:
					return System.Drawing.Drawing2D.LineCap.DiamondAnchor;
				case 1:
					return System.Drawing.Drawing2D.LineCap.Flat;
				case 2:
					return System.Drawing.Drawing2D.LineCap.NoAnchor;
				case 3:
					return System.Drawing.Drawing2D.LineCap.RoundAnchor;
				case 4:
					return System.Drawing.Drawing2D.LineCap.Round;
				case 5:
					return System.Drawing.Drawing2D.LineCap.SquareAnchor;
				case 6:
					return System.Drawing.Drawing2D.LineCap.Square;
				case 7:
					return System.Drawing.Drawing2D.LineCap.ArrowAnchor;
				case 8:
					return System.Drawing.Drawing2D.LineCap.Triangle;
				
				default:
					return System.Drawing.Drawing2D.LineCap.Custom;

			}
		}


		/// <summary>
		/// Gets the enum end cap style.
		/// </summary>
		/// <param name="i"></param>
		public System.Drawing.Drawing2D.LineCap GetEnumEndCap(int i)
		{
			switch(i)
			{
				case 0:
					return System.Drawing.Drawing2D.LineCap.DiamondAnchor;
				case 1:
					return System.Drawing.Drawing2D.LineCap.Flat;
				case 2:
					return System.Drawing.Drawing2D.LineCap.NoAnchor;
				case 3:
					return System.Drawing.Drawing2D.LineCap.RoundAnchor;
				case 4:
					return System.Drawing.Drawing2D.LineCap.Round;
				case 5:
					return System.Drawing.Drawing2D.LineCap.SquareAnchor;
				case 6:
					return System.Drawing.Drawing2D.LineCap.Square;
				case 7:
					return System.Drawing.Drawing2D.LineCap.ArrowAnchor;
				case 8:
					return System.Drawing.Drawing2D.LineCap.Triangle;
				
				default:
					return System.Drawing.Drawing2D.LineCap.Custom;

			}
		}


		#endregion


		/// <summary>
		/// Handler for the selected index changed event of the DashStyle
		/// </summary>
		private void cmbLine_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		
		/// <summary>
		/// Handler of the slection changed event of the end cap style.
		/// </summary>
		private void cmbEndC_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		
		/// <summary>
		/// Handler of the slection changed event of the start cap style.
		/// </summary>
		private void cmbStartC_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Invalidate();
		}
		

		
	}
}
