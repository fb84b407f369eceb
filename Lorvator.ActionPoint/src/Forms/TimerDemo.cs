/*
 * Shows a small borderless, always-on-top countdown window. A one-second WinForms Timer calls
 * Timer_Tick, which lowers the count through GetTime and shows it as two digits; at zero it stops,
 * hides and raises TimerEvent. The count is kept one above the shown value, and the buttons change
 * it and then call Timer_Tick directly so the label updates at once. RunMe starts the clock, shows
 * the form and places it from Settings. Dragging the label moves the form and saves its position,
 * and opacity goes to 1 while the cursor is over the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvator.ActionPoint.Forms
{
	public class TimerDemo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stored count, one above the value on screen. CurrentTime reads and writes it raw.
		/// </summary>
		int TimeInstance;
		/// <summary>
		/// True between MouseDown and MouseUp on the label. While true, MouseMove drags the form.
		/// </summary>
		bool myFormDragging = false;
		private System.Windows.Forms.Label lbTime;
		private System.Windows.Forms.Timer Clock;
		private System.Windows.Forms.Button buttonLess;
		private System.Windows.Forms.Button buttonMore;
		private System.Windows.Forms.Button buttonPlayPause;
		private System.Windows.Forms.Button buttonStop;
        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
		private Point myPointClicked;

		/// <summary>
		/// Builds neither the controls nor Clock; the int constructor does both.
		/// </summary>
		public TimerDemo()
		{
		}

		public TimerDemo(int _seconds)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();				
			// GetTime decrements before formatting, so the count is kept one above the value to
			// show: 30 stores 31 and the first tick shows "30".
			this.TimeInstance = _seconds+1;

			// Created here rather than in the designer, and left disabled until RunMe or Resume.
			Clock = new Timer();
			Clock.Interval=1000;
			Clock.Tick += new EventHandler(Timer_Tick);
			Clock.Enabled = false;
		}

		/// <summary>
		/// Example: SetTime(20) stores 21, GetTime lowers it to 20 and shows "20", and the
		/// increment restores 21.
		/// </summary>
		public void SetTime(int _seconds)
		{
			this.TimeInstance=_seconds+1;
            lbTime.Text =	 GetTime();
			// Leaves the count one above the value just shown.
			this.TimeInstance++;
		}
		~TimerDemo()
		{
			if(Clock != null)
			{
				if(Clock.Enabled==true)
				{
					Clock.Enabled = false;
					Clock.Dispose();
				}
			}

		}

		public void Dispose()
		{
			base.Dispose();
			if(Clock != null)
			{
				if(Clock.Enabled==true)
				{
					Clock.Enabled = false;
					Clock.Dispose();
				}
			}
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Raised with null arguments when the countdown reaches zero.
		/// </summary>
		public event PopUps.LorvatorToolbar.TimerEventHandler TimerEvent;
		protected virtual void OnTimerEvent(EventArgs e)
		{
			if (TimerEvent != null)
			{
				// Invokes the delegates. 
				TimerEvent(this,e);
			}
		}
		public string GetTime()
		{
			string _result = "";
			// Each call consumes a second; 7 shows as "07".
			this.TimeInstance--;
			if(this.TimeInstance<10)
			{
				_result = "0" + this.TimeInstance.ToString();
			}
			else
			{
				_result = this.TimeInstance.ToString();
			}
			return _result;

		}
		/// <summary>
		/// Returns the stored value, so it is one more than what the label shows.
		/// </summary>
		public int CurrentTime
		{
			get
			{
				return this.TimeInstance;
			}
			set
			{
				this.TimeInstance = value;
			}
		}

		/// <summary>
		/// Trace for 30 seconds: the stored 31 shows "30" on the first tick and reaches "00" when
		/// the stored value is 1. The next tick sees 0, then stops, hides and raises the event.
		/// </summary>
		public void Timer_Tick(object sender, EventArgs eArgs)
		{
			// Buttons call this directly with Clock as sender.
			if (sender == Clock)
			{
				if (this.TimeInstance > 0)
				{
                    lbTime.Text =	 GetTime();
						
				}
				else
				{
					Clock.Enabled = false;
					this.Hide();					
					OnTimerEvent(null);					
				}
			}

		}

		/// <summary>
		/// Show is called through a delegate, and the form is positioned after it is shown.
		/// </summary>
		public void RunMe()
		{			
			Clock.Enabled = true;							
			Clock.Start();
			GenericVoid showHandler = new GenericVoid(Show);
			showHandler.Invoke();
			SetThePosition();
			Refresh();			
		}

		/// <summary>
		/// For a WinForms Timer, Stop and setting Enabled to false have the same effect. Pause and
		/// Resume therefore start and stop the count without touching the play/pause image.
		/// </summary>
		public void Stop()
		{
			if(Clock!=null)
			{
				Clock.Stop();			 
				Clock.Enabled = false;
			}
		}
		public void Pause()
		{
			Clock.Enabled = false;
		}
		public void Resume()
		{
			Clock.Enabled = true;
		}

		delegate void GenericVoid();
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimerDemo));
			this.lbTime = new System.Windows.Forms.Label();
			this.buttonLess = new System.Windows.Forms.Button();
			this.buttonMore = new System.Windows.Forms.Button();
			this.buttonPlayPause = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonStop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbTime
			// 
			this.lbTime.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lbTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbTime.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.lbTime.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbTime.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbTime.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbTime.Location = new System.Drawing.Point(0, 0);
			this.lbTime.Name = "lbTime";
			this.lbTime.Size = new System.Drawing.Size(123, 52);
			this.lbTime.TabIndex = 0;
			this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbTime.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.lbTime.Click += new System.EventHandler(this.lbTime_Click);
			this.lbTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbTime_MouseDown);
			this.lbTime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbTime_MouseMove);
			this.lbTime.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			this.lbTime.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbTime_MouseUp);
			// 
			// buttonLess
			// 
			this.buttonLess.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonLess.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonLess.Image = ((System.Drawing.Image)(resources.GetObject("buttonLess.Image")));
			this.buttonLess.Location = new System.Drawing.Point(2, 28);
			this.buttonLess.Name = "buttonLess";
			this.buttonLess.Size = new System.Drawing.Size(24, 23);
			this.buttonLess.TabIndex = 1;
			this.buttonLess.UseVisualStyleBackColor = false;
			this.buttonLess.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.buttonLess.Click += new System.EventHandler(this.buttonLess_Click);
			this.buttonLess.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			// 
			// buttonMore
			// 
			this.buttonMore.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonMore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonMore.Image = ((System.Drawing.Image)(resources.GetObject("buttonMore.Image")));
			this.buttonMore.Location = new System.Drawing.Point(2, 3);
			this.buttonMore.Name = "buttonMore";
			this.buttonMore.Size = new System.Drawing.Size(24, 23);
			this.buttonMore.TabIndex = 2;
			this.buttonMore.UseVisualStyleBackColor = false;
			this.buttonMore.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.buttonMore.Click += new System.EventHandler(this.buttonMore_Click);
			this.buttonMore.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			// 
			// buttonPlayPause
			// 
			this.buttonPlayPause.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonPlayPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonPlayPause.ImageIndex = 1;
			this.buttonPlayPause.ImageList = this.imageList1;
			this.buttonPlayPause.Location = new System.Drawing.Point(98, 3);
			this.buttonPlayPause.Name = "buttonPlayPause";
			this.buttonPlayPause.Size = new System.Drawing.Size(24, 23);
			this.buttonPlayPause.TabIndex = 4;
			this.buttonPlayPause.UseVisualStyleBackColor = false;
			this.buttonPlayPause.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.buttonPlayPause.Click += new System.EventHandler(this.buttonPlayPause_Click);
			this.buttonPlayPause.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Lime;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			// 
			// buttonStop
			// 
			this.buttonStop.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonStop.ImageIndex = 0;
			this.buttonStop.ImageList = this.imageList1;
			this.buttonStop.Location = new System.Drawing.Point(98, 28);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(24, 23);
			this.buttonStop.TabIndex = 3;
			this.buttonStop.UseVisualStyleBackColor = false;
			this.buttonStop.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			this.buttonStop.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			// 
			// TimerDemo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(3, 9);
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(123, 52);
			this.Controls.Add(this.buttonPlayPause);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.buttonMore);
			this.Controls.Add(this.buttonLess);
			this.Controls.Add(this.lbTime);
			this.Font = new System.Drawing.Font("Arial", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TimerDemo";
			this.Opacity = 0.5;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.Transparent;
			this.MouseEnter += new System.EventHandler(this.TimerDemo_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.TimerDemo_MouseLeave);
			this.ResumeLayout(false);
		}
		#endregion

		private void TimerDemo_Load(object sender, System.EventArgs e)
		{
			SetThePosition();
		}
		/// <summary>
		/// Example: on a 1920x1080 screen with a 123x52 form, the default spot is (1692, 1028). The
		/// saved position replaces it unless that position falls off the screen.
		/// </summary>
		private void SetThePosition()
		{
			Settings.Reload();
			Screen screen = Screen.PrimaryScreen;
			int screenWidth = screen.Bounds.Width;
			int screenHeight = screen.Bounds.Height;
			
			this.DesktopLocation = new System.Drawing.Point(screenWidth-(this.Width+105),screenHeight-this.Height);
			this.ShowInTaskbar = false;
			this.DesktopLocation = Settings.TimerPosition;	
			// Only the top-left corner is tested against the primary screen.
			if(this.DesktopLocation.X>screenWidth ||this.DesktopLocation.X<0 ||
				this.DesktopLocation.Y>screenHeight || this.DesktopLocation.Y<0)
				this.DesktopLocation = new System.Drawing.Point(screenWidth-(this.Width+105),screenHeight-this.Height);
			
		}
		private void MakeFormTransparent()
		{


		}

		private void lbTime_Click(object sender, System.EventArgs e)
		{

		}

		private void lbTime_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.myFormDragging)
			{
				Point newlocation = new Point();
				// lbTime sits at the form's origin, so its mouse coordinates are form coordinates;
				// subtracting the grab point keeps the cursor on the same spot.
				newlocation =this.PointToScreen(new System.Drawing.Point(e.X, e.Y));
				newlocation.Offset(this.myPointClicked.X * -1, this.myPointClicked.Y * -1);
				this.Location = newlocation;
			}
		}

		/// <summary>
		/// The grab point is stored in label coordinates for MouseMove to subtract.
		/// </summary>
		private void lbTime_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.myFormDragging = true;
			this.myPointClicked = new System.Drawing.Point(e.X, e.Y);
		
		}

		/// <summary>
		/// The position is saved on every release, including a click without any movement.
		/// </summary>
		private void lbTime_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.myFormDragging = false;
			Settings.TimerPosition = Location;
			Settings.Save();
		}

		private void buttonMore_Click(object sender, System.EventArgs e)
		{
			// Adding 6, minus the one second the tick takes, nets five more seconds, shown at
			// once.
			this.TimeInstance +=6;
			Timer_Tick(this.Clock,null);
		}

		private void buttonLess_Click(object sender, System.EventArgs e)
		{
			// 6 becomes 2 and the tick shows "01"; at 5 or below the tick alone takes one second
			// off.
			if(this.TimeInstance>5)
				this.TimeInstance -=4;
			Timer_Tick(this.Clock,null);
		}

		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			// The next tick then hides the form and raises TimerEvent.
			this.TimeInstance = 0;
		}

		/// <summary>
		/// Stopping the clock leaves TimeInstance unchanged, so playing again resumes from the same
		/// count.
		/// </summary>
		private void buttonPlayPause_Click(object sender, System.EventArgs e)
		{
			// The image index holds the paused state: 1 running, 2 paused.
			if(buttonPlayPause.ImageIndex == 1)
			{
				Clock.Stop();
				buttonPlayPause.ImageIndex = 2;
			}
			else
			{
				Clock.Start();
				buttonPlayPause.ImageIndex = 1;
			}
		}


		private void TimerDemo_MouseEnter(object sender, System.EventArgs e)
		{
			this.Opacity = 1;
		}

		/// <summary>
		/// The bounds are inclusive at both edges, so a cursor resting exactly on the right or
		/// bottom edge keeps full opacity.
		/// </summary>
		private void TimerDemo_MouseLeave(object sender, System.EventArgs e)
		{
			int _left = this.Location.X;
			int _right = _left+this.Width;
			int _top = this.Location.Y;
			int _bottom = _top+this.Height;


			// MouseLeave also fires when moving from the label onto a button, so fade only when
			// the cursor is outside the form.
			if((MousePosition.X>=_left && MousePosition.X<=_right) &&
				(MousePosition.Y>=_top && MousePosition.Y<=_bottom)	)
				this.Opacity = 1;
			else
				this.Opacity = .5;
		}

	}
}
