/*
 * Fills the About box when it loads with the version of the executing assembly and either the
 * registered name or the evaluation days left, both read from static fields of SimpleSlideShow.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// About box: product name, version and whom the program is registered to.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblRegistered;
		private System.Windows.Forms.Label lblCopyright;
		/// <summary>
		/// OK is both AcceptButton and CancelButton and returns DialogResult OK, so Enter, Escape
		/// and a click all close the box.
		/// </summary>
		private System.Windows.Forms.Button btnOK;

		public About()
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
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblRegistered = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.AutoSize = true;
			this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(200, 20);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.Text = "SimpleSlideShow Viewer";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(14, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(45, 13);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version";
			// 
			// lblRegistered
			// 
			this.lblRegistered.AutoSize = true;
			this.lblRegistered.Location = new System.Drawing.Point(14, 66);
			this.lblRegistered.Name = "lblRegistered";
			this.lblRegistered.Size = new System.Drawing.Size(100, 13);
			this.lblRegistered.TabIndex = 2;
			this.lblRegistered.Text = "Evaluation version";
			// 
			// lblCopyright
			// 
			this.lblCopyright.AutoSize = true;
			this.lblCopyright.Location = new System.Drawing.Point(14, 88);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(200, 13);
			this.lblCopyright.TabIndex = 3;
			this.lblCopyright.Text = "Zenvotec Family Industry - www.photoviewer.example";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(237, 118);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(324, 153);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.lblRegistered);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProduct);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About SimpleSlideShow";
			this.Load += new System.EventHandler(this.About_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void About_Load(object sender, System.EventArgs e)
		{
			lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			// An empty registration name selects the evaluation text; with g_nEvalDays at 12 the
			// label reads "Evaluation version - 12 days left".
			if (SimpleSlideShow.g_strRegisteredTo.Length != 0)
			{
				lblRegistered.Text = "Registered to " + SimpleSlideShow.g_strRegisteredTo;
			}
			else
			{
				lblRegistered.Text = "Evaluation version - " + SimpleSlideShow.g_nEvalDays + " days left";
			}
		}
	}
}
