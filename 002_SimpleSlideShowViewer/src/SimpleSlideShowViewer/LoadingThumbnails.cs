using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Small wait form shown while ThumbnailView loads its thumbnails.
	/// </summary>
	public class LoadingThumbnails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelLoading;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LoadingThumbnails()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.labelLoading = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelLoading
			// 
			this.labelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelLoading.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labelLoading.ForeColor = System.Drawing.Color.White;
			this.labelLoading.Location = new System.Drawing.Point(0, 0);
			this.labelLoading.Name = "labelLoading";
			this.labelLoading.Size = new System.Drawing.Size(280, 64);
			this.labelLoading.TabIndex = 0;
			this.labelLoading.Text = "Loading thumbnails, please wait...";
			this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LoadingThumbnails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
			this.ClientSize = new System.Drawing.Size(280, 64);
			this.ControlBox = false;
			this.Controls.Add(this.labelLoading);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoadingThumbnails";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SimpleSlideShow";
			this.TopMost = true;
			this.Shown += new System.EventHandler(this.LoadingThumbnails_Shown);
			this.ResumeLayout(false);
		}
		#endregion

		protected override bool ShowWithoutActivation
		{
			// The main window keeps the keyboard while this shows
			get { return true; }
		}

		private void LoadingThumbnails_Shown(object sender, System.EventArgs e)
		{
			// Paint now: the thumbnails are loaded on the UI thread right after
			Refresh();
		}
	}
}
