/*
 * Shows how many evaluation days remain and takes a licence key. The caller sets EvalDays before
 * showing the form, since the Load handler writes it into the heading, and reads KeyString after
 * OK. The Register button starts disabled and is enabled only while the key box holds non-blank
 * text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Tells the days left in the evaluation and takes a licence key. OK means a key was entered
	/// (KeyString); Cancel goes on with the evaluation.
	/// </summary>
	public class Evaluation : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read only by Evaluation_Load, so a change made after the form has loaded does not reach
		/// the label.
		/// </summary>
		int m_nEvalDays = 0;
		public int EvalDays
		{
			get {return m_nEvalDays;}
			set {m_nEvalDays = value;}
		}

		/// <summary>
		/// Reads and writes the key box itself. Setting it raises TextChanged, so a non-blank value
		/// also enables Register.
		/// </summary>
		public string KeyString
		{
			get {return txtKey.Text;}
			set {txtKey.Text = value;}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblDaysLeft;
		private System.Windows.Forms.Label lblPurchase;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public Evaluation()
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
			this.lblDaysLeft = new System.Windows.Forms.Label();
			this.lblPurchase = new System.Windows.Forms.Label();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDaysLeft
			// 
			this.lblDaysLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
			this.lblDaysLeft.Location = new System.Drawing.Point(12, 12);
			this.lblDaysLeft.Name = "lblDaysLeft";
			this.lblDaysLeft.Size = new System.Drawing.Size(400, 20);
			this.lblDaysLeft.TabIndex = 0;
			this.lblDaysLeft.Text = "days left";
			// 
			// lblPurchase
			// 
			this.lblPurchase.Location = new System.Drawing.Point(12, 40);
			this.lblPurchase.Name = "lblPurchase";
			this.lblPurchase.Size = new System.Drawing.Size(400, 32);
			this.lblPurchase.TabIndex = 1;
			this.lblPurchase.Text = "Visit www.photoviewer.example to purchase SimpleSlideShow. If you have a license key, paste it below and click Register.";
			// 
			// lblKey
			// 
			this.lblKey.AutoSize = true;
			this.lblKey.Location = new System.Drawing.Point(12, 80);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(66, 13);
			this.lblKey.TabIndex = 2;
			this.lblKey.Text = "License key:";
			// 
			// txtKey
			// 
			this.txtKey.Font = new System.Drawing.Font("Courier New", 8F);
			this.txtKey.Location = new System.Drawing.Point(15, 98);
			this.txtKey.Multiline = true;
			this.txtKey.Name = "txtKey";
			this.txtKey.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtKey.Size = new System.Drawing.Size(397, 110);
			this.txtKey.TabIndex = 3;
			this.txtKey.TextChanged += new System.EventHandler(this.txtKey_TextChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(196, 218);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "Register";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 218);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(135, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Continue evaluation";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Evaluation
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 253);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.lblPurchase);
			this.Controls.Add(this.lblDaysLeft);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Evaluation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SimpleSlideShow evaluation";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.Evaluation_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Evaluation_Load(object sender, System.EventArgs e)
		{
			lblDaysLeft.Text = "You have " + m_nEvalDays + " days left in your evaluation.";
		}

		private void txtKey_TextChanged(object sender, System.EventArgs e)
		{
			// OK stands for "a key was entered"
			btnOK.Enabled = txtKey.Text.Trim().Length != 0;
		}
	}
}
