/*
 * Shows a borderless, topmost form that cycles up to eight PNG frames from the hki folder as its
 * stretched background, one frame every 200 ms. The constructor loads the frames, places and shows
 * the form, then draws the first frame; each timer tick calls StartAnimation to draw the next.
 */
namespace HKeyUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class AnimationDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer TimerAnimation;
		/// <summary>
		/// A slot stays null when its file is absent.
		/// </summary>
		private Image[] images;
		int ImageCount;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				foreach (Image image in images)
				{
					if (image != null)
						image.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.TimerAnimation = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// TimerAnimation
			// 
			this.TimerAnimation.Enabled = true;
			this.TimerAnimation.Interval = 200;
			this.TimerAnimation.Tick += new System.EventHandler(this.TimerAnimation_Tick);
			// 
			// AnimationDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(213, 162);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "AnimationDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "AnimationDlg";
			this.TopMost = true;
			this.ResumeLayout(false);

		}

		public void StartAnimation()
		{
			try
			{
				this.BackgroundImage = images[ImageCount];
				this.Update();
				ImageCount++;
				// Wraps after index 7, so 1.png to 8.png repeat in order.
				if (ImageCount == 8) ImageCount = 0;
			}
			catch
			{
			}
		}

		public AnimationDlg()
		{
			SetStyle( ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer, true );

			InitializeComponent();

			images = new Image[8];
			for(int i=0; i<8; i++)
			{				
				string strImgfile = ".\\hki\\" + (i+1).ToString() + ".png";
				if(System.IO.File.Exists(strImgfile))
					images[i] = new Bitmap(strImgfile);
			}

			// Centres the form horizontally and sets it 100 pixels above the screen bottom: on a
			// 1920x1080 screen this gives (853, 818).
			this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Size.Width)/2, Screen.PrimaryScreen.Bounds.Height - this.Size.Height - 100);
			this.Show();

			StartAnimation();
		}

		private void TimerAnimation_Tick(object sender, System.EventArgs e)
		{
			StartAnimation();
		}
	}
}
