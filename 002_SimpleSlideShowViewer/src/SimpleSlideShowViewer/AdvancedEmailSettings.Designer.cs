namespace SimpleSlideShowViewer
{
	partial class AdvancedEmailSettings
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxPOP3 = new System.Windows.Forms.GroupBox();
			this.labelPOP3Port = new System.Windows.Forms.Label();
			this.nudPOP3Port = new System.Windows.Forms.NumericUpDown();
			this.chkUsePOP3SPA = new System.Windows.Forms.CheckBox();
			this.chkUsePOP3SSL = new System.Windows.Forms.CheckBox();
			this.groupBoxSMTP = new System.Windows.Forms.GroupBox();
			this.labelSMTPPort = new System.Windows.Forms.Label();
			this.nudSMTPPort = new System.Windows.Forms.NumericUpDown();
			this.chkSendSTARTTLS = new System.Windows.Forms.CheckBox();
			this.chkUseSMTPSSL = new System.Windows.Forms.CheckBox();
			this.chkSMTPAuth = new System.Windows.Forms.CheckBox();
			this.chkUsePOP3Credentials = new System.Windows.Forms.CheckBox();
			this.labelSMTPUserName = new System.Windows.Forms.Label();
			this.txtSMTPUserName = new System.Windows.Forms.TextBox();
			this.labelSMTPPassword = new System.Windows.Forms.Label();
			this.txtSMTPPassword = new System.Windows.Forms.TextBox();
			this.labelServerTimeouts = new System.Windows.Forms.Label();
			this.nudServerTimeouts = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBoxPOP3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPOP3Port)).BeginInit();
			this.groupBoxSMTP.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSMTPPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudServerTimeouts)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxPOP3
			// 
			this.groupBoxPOP3.Controls.Add(this.labelPOP3Port);
			this.groupBoxPOP3.Controls.Add(this.nudPOP3Port);
			this.groupBoxPOP3.Controls.Add(this.chkUsePOP3SPA);
			this.groupBoxPOP3.Controls.Add(this.chkUsePOP3SSL);
			this.groupBoxPOP3.Location = new System.Drawing.Point(12, 12);
			this.groupBoxPOP3.Name = "groupBoxPOP3";
			this.groupBoxPOP3.Size = new System.Drawing.Size(376, 76);
			this.groupBoxPOP3.TabIndex = 0;
			this.groupBoxPOP3.TabStop = false;
			this.groupBoxPOP3.Text = "Incoming mail server (POP3)";
			// 
			// labelPOP3Port
			// 
			this.labelPOP3Port.AutoSize = true;
			this.labelPOP3Port.Location = new System.Drawing.Point(10, 23);
			this.labelPOP3Port.Name = "labelPOP3Port";
			this.labelPOP3Port.Size = new System.Drawing.Size(29, 13);
			this.labelPOP3Port.TabIndex = 0;
			this.labelPOP3Port.Text = "Port:";
			// 
			// nudPOP3Port
			// 
			this.nudPOP3Port.Location = new System.Drawing.Point(80, 20);
			this.nudPOP3Port.Maximum = new decimal(new int[] {65535, 0, 0, 0});
			this.nudPOP3Port.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nudPOP3Port.Name = "nudPOP3Port";
			this.nudPOP3Port.Size = new System.Drawing.Size(70, 20);
			this.nudPOP3Port.TabIndex = 1;
			this.nudPOP3Port.Value = new decimal(new int[] {110, 0, 0, 0});
			// 
			// chkUsePOP3SPA
			// 
			this.chkUsePOP3SPA.AutoSize = true;
			this.chkUsePOP3SPA.Location = new System.Drawing.Point(180, 22);
			this.chkUsePOP3SPA.Name = "chkUsePOP3SPA";
			this.chkUsePOP3SPA.Size = new System.Drawing.Size(180, 17);
			this.chkUsePOP3SPA.TabIndex = 2;
			this.chkUsePOP3SPA.Text = "Log on with SPA";
			this.chkUsePOP3SPA.UseVisualStyleBackColor = true;
			// 
			// chkUsePOP3SSL
			// 
			this.chkUsePOP3SSL.AutoSize = true;
			this.chkUsePOP3SSL.Location = new System.Drawing.Point(10, 48);
			this.chkUsePOP3SSL.Name = "chkUsePOP3SSL";
			this.chkUsePOP3SSL.Size = new System.Drawing.Size(260, 17);
			this.chkUsePOP3SSL.TabIndex = 3;
			this.chkUsePOP3SSL.Text = "This server requires a secure connection (SSL)";
			this.chkUsePOP3SSL.UseVisualStyleBackColor = true;
			// 
			// groupBoxSMTP
			// 
			this.groupBoxSMTP.Controls.Add(this.labelSMTPPort);
			this.groupBoxSMTP.Controls.Add(this.nudSMTPPort);
			this.groupBoxSMTP.Controls.Add(this.chkSendSTARTTLS);
			this.groupBoxSMTP.Controls.Add(this.chkUseSMTPSSL);
			this.groupBoxSMTP.Controls.Add(this.chkSMTPAuth);
			this.groupBoxSMTP.Controls.Add(this.chkUsePOP3Credentials);
			this.groupBoxSMTP.Controls.Add(this.labelSMTPUserName);
			this.groupBoxSMTP.Controls.Add(this.txtSMTPUserName);
			this.groupBoxSMTP.Controls.Add(this.labelSMTPPassword);
			this.groupBoxSMTP.Controls.Add(this.txtSMTPPassword);
			this.groupBoxSMTP.Location = new System.Drawing.Point(12, 94);
			this.groupBoxSMTP.Name = "groupBoxSMTP";
			this.groupBoxSMTP.Size = new System.Drawing.Size(376, 178);
			this.groupBoxSMTP.TabIndex = 1;
			this.groupBoxSMTP.TabStop = false;
			this.groupBoxSMTP.Text = "Outgoing mail server (SMTP)";
			// 
			// labelSMTPPort
			// 
			this.labelSMTPPort.AutoSize = true;
			this.labelSMTPPort.Location = new System.Drawing.Point(10, 23);
			this.labelSMTPPort.Name = "labelSMTPPort";
			this.labelSMTPPort.Size = new System.Drawing.Size(29, 13);
			this.labelSMTPPort.TabIndex = 0;
			this.labelSMTPPort.Text = "Port:";
			// 
			// nudSMTPPort
			// 
			this.nudSMTPPort.Location = new System.Drawing.Point(80, 20);
			this.nudSMTPPort.Maximum = new decimal(new int[] {65535, 0, 0, 0});
			this.nudSMTPPort.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nudSMTPPort.Name = "nudSMTPPort";
			this.nudSMTPPort.Size = new System.Drawing.Size(70, 20);
			this.nudSMTPPort.TabIndex = 1;
			this.nudSMTPPort.Value = new decimal(new int[] {25, 0, 0, 0});
			// 
			// chkSendSTARTTLS
			// 
			this.chkSendSTARTTLS.AutoSize = true;
			this.chkSendSTARTTLS.Location = new System.Drawing.Point(180, 22);
			this.chkSendSTARTTLS.Name = "chkSendSTARTTLS";
			this.chkSendSTARTTLS.Size = new System.Drawing.Size(100, 17);
			this.chkSendSTARTTLS.TabIndex = 2;
			this.chkSendSTARTTLS.Text = "Send STARTTLS";
			this.chkSendSTARTTLS.UseVisualStyleBackColor = true;
			// 
			// chkUseSMTPSSL
			// 
			this.chkUseSMTPSSL.AutoSize = true;
			this.chkUseSMTPSSL.Location = new System.Drawing.Point(10, 48);
			this.chkUseSMTPSSL.Name = "chkUseSMTPSSL";
			this.chkUseSMTPSSL.Size = new System.Drawing.Size(260, 17);
			this.chkUseSMTPSSL.TabIndex = 3;
			this.chkUseSMTPSSL.Text = "This server requires a secure connection (SSL)";
			this.chkUseSMTPSSL.UseVisualStyleBackColor = true;
			// 
			// chkSMTPAuth
			// 
			this.chkSMTPAuth.AutoSize = true;
			this.chkSMTPAuth.Location = new System.Drawing.Point(10, 72);
			this.chkSMTPAuth.Name = "chkSMTPAuth";
			this.chkSMTPAuth.Size = new System.Drawing.Size(220, 17);
			this.chkSMTPAuth.TabIndex = 4;
			this.chkSMTPAuth.Text = "This server requires authentication";
			this.chkSMTPAuth.UseVisualStyleBackColor = true;
			this.chkSMTPAuth.CheckedChanged += new System.EventHandler(this.chkSMTPAuth_CheckedChanged);
			// 
			// chkUsePOP3Credentials
			// 
			this.chkUsePOP3Credentials.AutoSize = true;
			this.chkUsePOP3Credentials.Location = new System.Drawing.Point(28, 96);
			this.chkUsePOP3Credentials.Name = "chkUsePOP3Credentials";
			this.chkUsePOP3Credentials.Size = new System.Drawing.Size(300, 17);
			this.chkUsePOP3Credentials.TabIndex = 5;
			this.chkUsePOP3Credentials.Text = "Use the same user name and password as incoming mail";
			this.chkUsePOP3Credentials.UseVisualStyleBackColor = true;
			this.chkUsePOP3Credentials.CheckedChanged += new System.EventHandler(this.chkSMTPAuth_CheckedChanged);
			// 
			// labelSMTPUserName
			// 
			this.labelSMTPUserName.AutoSize = true;
			this.labelSMTPUserName.Location = new System.Drawing.Point(28, 124);
			this.labelSMTPUserName.Name = "labelSMTPUserName";
			this.labelSMTPUserName.Size = new System.Drawing.Size(61, 13);
			this.labelSMTPUserName.TabIndex = 6;
			this.labelSMTPUserName.Text = "User name:";
			// 
			// txtSMTPUserName
			// 
			this.txtSMTPUserName.Location = new System.Drawing.Point(110, 121);
			this.txtSMTPUserName.Name = "txtSMTPUserName";
			this.txtSMTPUserName.Size = new System.Drawing.Size(250, 20);
			this.txtSMTPUserName.TabIndex = 7;
			// 
			// labelSMTPPassword
			// 
			this.labelSMTPPassword.AutoSize = true;
			this.labelSMTPPassword.Location = new System.Drawing.Point(28, 150);
			this.labelSMTPPassword.Name = "labelSMTPPassword";
			this.labelSMTPPassword.Size = new System.Drawing.Size(56, 13);
			this.labelSMTPPassword.TabIndex = 8;
			this.labelSMTPPassword.Text = "Password:";
			// 
			// txtSMTPPassword
			// 
			this.txtSMTPPassword.Location = new System.Drawing.Point(110, 147);
			this.txtSMTPPassword.Name = "txtSMTPPassword";
			this.txtSMTPPassword.PasswordChar = '*';
			this.txtSMTPPassword.Size = new System.Drawing.Size(250, 20);
			this.txtSMTPPassword.TabIndex = 9;
			// 
			// labelServerTimeouts
			// 
			this.labelServerTimeouts.AutoSize = true;
			this.labelServerTimeouts.Location = new System.Drawing.Point(12, 284);
			this.labelServerTimeouts.Name = "labelServerTimeouts";
			this.labelServerTimeouts.Size = new System.Drawing.Size(140, 13);
			this.labelServerTimeouts.TabIndex = 2;
			this.labelServerTimeouts.Text = "Server timeouts (seconds):";
			// 
			// nudServerTimeouts
			// 
			this.nudServerTimeouts.Location = new System.Drawing.Point(170, 281);
			this.nudServerTimeouts.Maximum = new decimal(new int[] {600, 0, 0, 0});
			this.nudServerTimeouts.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nudServerTimeouts.Name = "nudServerTimeouts";
			this.nudServerTimeouts.Size = new System.Drawing.Size(70, 20);
			this.nudServerTimeouts.TabIndex = 3;
			this.nudServerTimeouts.Value = new decimal(new int[] {30, 0, 0, 0});
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(232, 314);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(313, 314);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// AdvancedEmailSettings
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 349);
			this.Controls.Add(this.groupBoxPOP3);
			this.Controls.Add(this.groupBoxSMTP);
			this.Controls.Add(this.labelServerTimeouts);
			this.Controls.Add(this.nudServerTimeouts);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedEmailSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Advanced email settings";
			this.groupBoxPOP3.ResumeLayout(false);
			this.groupBoxPOP3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPOP3Port)).EndInit();
			this.groupBoxSMTP.ResumeLayout(false);
			this.groupBoxSMTP.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSMTPPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudServerTimeouts)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.GroupBox groupBoxPOP3;
		private System.Windows.Forms.Label labelPOP3Port;
		private System.Windows.Forms.NumericUpDown nudPOP3Port;
		private System.Windows.Forms.CheckBox chkUsePOP3SPA;
		private System.Windows.Forms.CheckBox chkUsePOP3SSL;
		private System.Windows.Forms.GroupBox groupBoxSMTP;
		private System.Windows.Forms.Label labelSMTPPort;
		private System.Windows.Forms.NumericUpDown nudSMTPPort;
		private System.Windows.Forms.CheckBox chkSendSTARTTLS;
		private System.Windows.Forms.CheckBox chkUseSMTPSSL;
		private System.Windows.Forms.CheckBox chkSMTPAuth;
		private System.Windows.Forms.CheckBox chkUsePOP3Credentials;
		private System.Windows.Forms.Label labelSMTPUserName;
		private System.Windows.Forms.TextBox txtSMTPUserName;
		private System.Windows.Forms.Label labelSMTPPassword;
		private System.Windows.Forms.TextBox txtSMTPPassword;
		private System.Windows.Forms.Label labelServerTimeouts;
		private System.Windows.Forms.NumericUpDown nudServerTimeouts;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
