/*
 * Shows a fixed-size dialog whose rich text comes from an embedded RTF resource, with its
 * placeholders filled in on Load. A caller sets ShowName before the form loads. A non-empty name
 * selects the auto-configured message, and an empty one selects the general message. Closing can
 * register the program as the screen saver if the box stays ticked and visible. The sync button
 * forwards to the owning SimpleSlideShow window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Summary description for GetStarted.
	/// </summary>
	public class GetStarted : System.Windows.Forms.Form
	{
		/// <summary>
		/// Empty by default, which picks the general text in GetStarted_Load; set it before the
		/// form is shown, since Load reads it only once.
		/// </summary>
		string m_strShowName = "";
		public string ShowName
		{
			get {return m_strShowName;}
			set {m_strShowName = value;}
		}
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel panelBlack;
		private System.Windows.Forms.Panel panelWhite;
		private System.Windows.Forms.RichTextBox rtbGetStarted;
		private System.Windows.Forms.Button btnSyncNow;
		private System.Windows.Forms.CheckBox chkMakeScreenSaver;

		public GetStarted()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		
		private void rtbGetStarted_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			// Passes the clicked link text to the shell, which opens it with the system's default
			// handler.
			System.Diagnostics.Process.Start(e.LinkText);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetStarted));
			this.btnClose = new System.Windows.Forms.Button();
			this.panelBlack = new System.Windows.Forms.Panel();
			this.panelWhite = new System.Windows.Forms.Panel();
			this.rtbGetStarted = new System.Windows.Forms.RichTextBox();
			this.btnSyncNow = new System.Windows.Forms.Button();
			this.chkMakeScreenSaver = new System.Windows.Forms.CheckBox();
			this.panelBlack.SuspendLayout();
			this.panelWhite.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(435, 384);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// panelBlack
			// 
			this.panelBlack.BackColor = System.Drawing.Color.Black;
			this.panelBlack.Controls.Add(this.panelWhite);
			this.panelBlack.Location = new System.Drawing.Point(82, 12);
			this.panelBlack.Name = "panelBlack";
			this.panelBlack.Size = new System.Drawing.Size(428, 366);
			this.panelBlack.TabIndex = 3;
			// 
			// panelWhite
			// 
			this.panelWhite.BackColor = System.Drawing.SystemColors.Window;
			this.panelWhite.Controls.Add(this.rtbGetStarted);
			this.panelWhite.Location = new System.Drawing.Point(1, 1);
			this.panelWhite.Name = "panelWhite";
			this.panelWhite.Size = new System.Drawing.Size(426, 364);
			this.panelWhite.TabIndex = 0;
			// 
			// rtbGetStarted
			// 
			this.rtbGetStarted.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbGetStarted.Location = new System.Drawing.Point(6, 6);
			this.rtbGetStarted.Name = "rtbGetStarted";
			this.rtbGetStarted.Size = new System.Drawing.Size(414, 352);
			this.rtbGetStarted.TabIndex = 0;
			this.rtbGetStarted.Text = "";
			this.rtbGetStarted.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbGetStarted_LinkClicked);
			// 
			// btnSyncNow
			// 
			this.btnSyncNow.Image = ((System.Drawing.Image)(resources.GetObject("btnSyncNow.Image")));
			this.btnSyncNow.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSyncNow.Location = new System.Drawing.Point(10, 13);
			this.btnSyncNow.Name = "btnSyncNow";
			this.btnSyncNow.Size = new System.Drawing.Size(66, 84);
			this.btnSyncNow.TabIndex = 4;
			this.btnSyncNow.Text = "Sync now!";
			this.btnSyncNow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnSyncNow.UseVisualStyleBackColor = true;
			this.btnSyncNow.Click += new System.EventHandler(this.btnSyncNow_Click);
			// 
			// chkMakeScreenSaver
			// 
			this.chkMakeScreenSaver.AutoSize = true;
			this.chkMakeScreenSaver.Checked = true;
			this.chkMakeScreenSaver.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMakeScreenSaver.Location = new System.Drawing.Point(12, 388);
			this.chkMakeScreenSaver.Name = "chkMakeScreenSaver";
			this.chkMakeScreenSaver.Size = new System.Drawing.Size(217, 17);
			this.chkMakeScreenSaver.TabIndex = 5;
			this.chkMakeScreenSaver.Text = "Make SimpleSlideShow my screen saver";
			this.chkMakeScreenSaver.UseVisualStyleBackColor = true;
			// 
			// GetStarted
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(522, 417);
			this.Controls.Add(this.chkMakeScreenSaver);
			this.Controls.Add(this.btnSyncNow);
			this.Controls.Add(this.panelBlack);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GetStarted";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Get started with SimpleSlideShow synchronization";
			this.Load += new System.EventHandler(this.GetStarted_Load);
			this.panelBlack.ResumeLayout(false);
			this.panelWhite.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void GetStarted_Load(object sender, System.EventArgs e)
		{
			string rtfBody = GetRTFContent();
			// The show name is escaped for RTF: backslashes and braces get a backslash, and
			// characters beyond ASCII become \uN? escapes.
			string strShowName = "";
			foreach (char c in m_strShowName)
				strShowName += (c > 127) ? @"\u" + ((short)c).ToString() + "?" : ((c == '\\' || c == '{' || c == '}') ? @"\" + c : c.ToString());

			// Tests the raw name; the escaped copy is used only inside the inserted text.
			if (m_strShowName.Length != 0)
			{
				rtfBody = rtfBody.Replace(@"%AUTOCONFIG%", @"SimpleSlideShow has been automatically configured to receive images from the """ + strShowName + @""" slide show! Just click the blue Synchronize button to the left to start receiving your first photos!");
				rtfBody = rtfBody.Replace(@"%NORMAL%", @"");
			}
			else
			{
				rtfBody = rtfBody.Replace(@"%AUTOCONFIG%", @"");
				rtfBody = rtfBody.Replace(@"%NORMAL%", @"To see if there are any new images from your family or friends, click the blue Synchronize button which is found in many places throughout the program including to the left of this text.");
			}
			
			// Assigning Rtf parses the string as RTF, so any replacement text must stay valid RTF.
			rtbGetStarted.Rtf = rtfBody;

			// Hiding the box also stops btnClose_Click from setting the screen saver again.
			if (Settings.IsSSSTheScreenSaver()) chkMakeScreenSaver.Visible = false;
		}

		#region RFT Content Methods
		protected string GetRTFContent()
		{
			Assembly thisAssembly = Assembly.GetExecutingAssembly();
			string[] names = thisAssembly.GetManifestResourceNames();

			foreach(string strName in names)
			{
				// Takes the first resource whose name contains this text, whatever namespace
				// prefix it carries; a read error is swallowed and the search moves on to later
				// names, ending at the fallback.
				if (strName.IndexOf("GetStarted.rtf") != -1)
				{
					using (Stream s = thisAssembly.GetManifestResourceStream(strName))
					{
						try
						{
							using (StreamReader sr = new StreamReader(s))
							{
								return sr.ReadToEnd();
							}
						}
						catch
						{
						}
					}
				}
			}

			// The fallback is RTF too, since Load hands the text to the Rtf property.
			return @"{\rtf1 Getting started content document not found}";
		}
		#endregion

		private void btnClose_Click(object sender, EventArgs e)
		{
			// set as screensaver
			if (chkMakeScreenSaver.Visible && chkMakeScreenSaver.Checked) Settings.SetSSSAsScreenSaver();
			Close();
		}

		private void btnSyncNow_Click(object sender, EventArgs e)
		{
			// Without an owner the click does nothing; the cast expects the owner to be a
			// SimpleSlideShow.
			if (Owner != null)
			{
				((SimpleSlideShow) Owner).Synchronize();
			}
		}
	}
}
