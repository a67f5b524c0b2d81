namespace SimpleSlideShowViewer
{
    partial class NewSubscription
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( NewSubscription ) );
            this.label1 = new System.Windows.Forms.Label();
            this.txtShowName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnFauxFTP = new System.Windows.Forms.Button();
            this.rbFtp = new System.Windows.Forms.RadioButton();
            this.groupBoxFTP = new System.Windows.Forms.GroupBox();
            this.txtFtpRemotePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFtpPassword = new System.Windows.Forms.TextBox();
            this.lblFTPPassword = new System.Windows.Forms.Label();
            this.txtFtpUserName = new System.Windows.Forms.TextBox();
            this.chkAnonymous = new System.Windows.Forms.CheckBox();
            this.lblFTPUserName = new System.Windows.Forms.Label();
            this.txtFtpHostName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBoxEmail = new System.Windows.Forms.GroupBox();
            this.btnAdvancedEmailSettings = new System.Windows.Forms.Button();
            this.txtSMTPServer = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtEmailPassword = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtEmailUserName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtPOP3Server = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFlickrUserName = new System.Windows.Forms.TextBox();
            this.btnFauxEmail = new System.Windows.Forms.Button();
            this.btnFauxWeb = new System.Windows.Forms.Button();
            this.btnFauxFlickr = new System.Windows.Forms.Button();
            this.labelWebAddress = new System.Windows.Forms.Label();
            this.txtWebAddress = new System.Windows.Forms.TextBox();
            this.rbFlickr = new System.Windows.Forms.RadioButton();
            this.rbEmail = new System.Windows.Forms.RadioButton();
            this.rbWeb = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkUsePOP3SPA = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBoxFTP.SuspendLayout();
            this.groupBoxEmail.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 9 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 189, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "The name of the publisher's slide show";
            // 
            // txtShowName
            // 
            this.txtShowName.Location = new System.Drawing.Point( 12, 25 );
            this.txtShowName.Name = "txtShowName";
            this.txtShowName.Size = new System.Drawing.Size( 445, 20 );
            this.txtShowName.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.btnFauxFTP );
            this.groupBox1.Controls.Add( this.rbFtp );
            this.groupBox1.Controls.Add( this.groupBoxFTP );
            this.groupBox1.Controls.Add( this.groupBoxEmail );
            this.groupBox1.Controls.Add( this.label2 );
            this.groupBox1.Controls.Add( this.txtFlickrUserName );
            this.groupBox1.Controls.Add( this.btnFauxEmail );
            this.groupBox1.Controls.Add( this.btnFauxWeb );
            this.groupBox1.Controls.Add( this.btnFauxFlickr );
            this.groupBox1.Controls.Add( this.labelWebAddress );
            this.groupBox1.Controls.Add( this.txtWebAddress );
            this.groupBox1.Controls.Add( this.rbFlickr );
            this.groupBox1.Controls.Add( this.rbEmail );
            this.groupBox1.Controls.Add( this.rbWeb );
            this.groupBox1.Location = new System.Drawing.Point( 12, 51 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 728, 319 );
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Slide show synchronization type";
            // 
            // btnFauxFTP
            // 
            this.btnFauxFTP.FlatAppearance.BorderSize = 0;
            this.btnFauxFTP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFauxFTP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFauxFTP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFauxFTP.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFauxFTP.Image" ) ) );
            this.btnFauxFTP.Location = new System.Drawing.Point( 368, 142 );
            this.btnFauxFTP.Name = "btnFauxFTP";
            this.btnFauxFTP.Size = new System.Drawing.Size( 64, 64 );
            this.btnFauxFTP.TabIndex = 20;
            this.btnFauxFTP.UseVisualStyleBackColor = true;
            // 
            // rbFtp
            // 
            this.rbFtp.AutoSize = true;
            this.rbFtp.Location = new System.Drawing.Point( 368, 119 );
            this.rbFtp.Name = "rbFtp";
            this.rbFtp.Size = new System.Drawing.Size( 77, 17 );
            this.rbFtp.TabIndex = 12;
            this.rbFtp.TabStop = true;
            this.rbFtp.Text = "FTP server";
            this.rbFtp.UseVisualStyleBackColor = true;
            this.rbFtp.CheckedChanged += new System.EventHandler( this.rbFtp_CheckedChanged );
            // 
            // groupBoxFTP
            // 
            this.groupBoxFTP.Controls.Add( this.txtFtpRemotePath );
            this.groupBoxFTP.Controls.Add( this.label4 );
            this.groupBoxFTP.Controls.Add( this.txtFtpPassword );
            this.groupBoxFTP.Controls.Add( this.lblFTPPassword );
            this.groupBoxFTP.Controls.Add( this.txtFtpUserName );
            this.groupBoxFTP.Controls.Add( this.chkAnonymous );
            this.groupBoxFTP.Controls.Add( this.lblFTPUserName );
            this.groupBoxFTP.Controls.Add( this.txtFtpHostName );
            this.groupBoxFTP.Controls.Add( this.label3 );
            this.groupBoxFTP.Location = new System.Drawing.Point( 441, 142 );
            this.groupBoxFTP.Name = "groupBoxFTP";
            this.groupBoxFTP.Size = new System.Drawing.Size( 278, 167 );
            this.groupBoxFTP.TabIndex = 18;
            this.groupBoxFTP.TabStop = false;
            this.groupBoxFTP.Text = "FTP connections settings";
            // 
            // txtFtpRemotePath
            // 
            this.txtFtpRemotePath.Location = new System.Drawing.Point( 9, 133 );
            this.txtFtpRemotePath.Name = "txtFtpRemotePath";
            this.txtFtpRemotePath.Size = new System.Drawing.Size( 263, 20 );
            this.txtFtpRemotePath.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 6, 117 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 117, 13 );
            this.label4.TabIndex = 7;
            this.label4.Text = "Remote path (optional):";
            // 
            // txtFtpPassword
            // 
            this.txtFtpPassword.Location = new System.Drawing.Point( 144, 94 );
            this.txtFtpPassword.Name = "txtFtpPassword";
            this.txtFtpPassword.PasswordChar = '*';
            this.txtFtpPassword.Size = new System.Drawing.Size( 128, 20 );
            this.txtFtpPassword.TabIndex = 16;
            // 
            // lblFTPPassword
            // 
            this.lblFTPPassword.AutoSize = true;
            this.lblFTPPassword.Location = new System.Drawing.Point( 141, 78 );
            this.lblFTPPassword.Name = "lblFTPPassword";
            this.lblFTPPassword.Size = new System.Drawing.Size( 56, 13 );
            this.lblFTPPassword.TabIndex = 5;
            this.lblFTPPassword.Text = "Password:";
            // 
            // txtFtpUserName
            // 
            this.txtFtpUserName.Location = new System.Drawing.Point( 9, 94 );
            this.txtFtpUserName.Name = "txtFtpUserName";
            this.txtFtpUserName.Size = new System.Drawing.Size( 128, 20 );
            this.txtFtpUserName.TabIndex = 15;
            // 
            // chkAnonymous
            // 
            this.chkAnonymous.AutoSize = true;
            this.chkAnonymous.Location = new System.Drawing.Point( 9, 58 );
            this.chkAnonymous.Name = "chkAnonymous";
            this.chkAnonymous.Size = new System.Drawing.Size( 81, 17 );
            this.chkAnonymous.TabIndex = 14;
            this.chkAnonymous.Text = "Anonymous";
            this.chkAnonymous.UseVisualStyleBackColor = true;
            // 
            // lblFTPUserName
            // 
            this.lblFTPUserName.AutoSize = true;
            this.lblFTPUserName.Location = new System.Drawing.Point( 6, 78 );
            this.lblFTPUserName.Name = "lblFTPUserName";
            this.lblFTPUserName.Size = new System.Drawing.Size( 61, 13 );
            this.lblFTPUserName.TabIndex = 2;
            this.lblFTPUserName.Text = "User name:";
            // 
            // txtFtpHostName
            // 
            this.txtFtpHostName.Location = new System.Drawing.Point( 9, 32 );
            this.txtFtpHostName.Name = "txtFtpHostName";
            this.txtFtpHostName.Size = new System.Drawing.Size( 263, 20 );
            this.txtFtpHostName.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 6, 16 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 41, 13 );
            this.label3.TabIndex = 0;
            this.label3.Text = "Server:";
            // 
            // groupBoxEmail
            // 
            this.groupBoxEmail.Controls.Add( this.chkUsePOP3SPA );
            this.groupBoxEmail.Controls.Add( this.btnAdvancedEmailSettings );
            this.groupBoxEmail.Controls.Add( this.txtSMTPServer );
            this.groupBoxEmail.Controls.Add( this.label9 );
            this.groupBoxEmail.Controls.Add( this.txtEmailPassword );
            this.groupBoxEmail.Controls.Add( this.label6 );
            this.groupBoxEmail.Controls.Add( this.txtEmailUserName );
            this.groupBoxEmail.Controls.Add( this.label7 );
            this.groupBoxEmail.Controls.Add( this.txtPOP3Server );
            this.groupBoxEmail.Controls.Add( this.label8 );
            this.groupBoxEmail.Location = new System.Drawing.Point( 79, 142 );
            this.groupBoxEmail.Name = "groupBoxEmail";
            this.groupBoxEmail.Size = new System.Drawing.Size( 278, 167 );
            this.groupBoxEmail.TabIndex = 11;
            this.groupBoxEmail.TabStop = false;
            this.groupBoxEmail.Text = "Email connections settings";
            // 
            // btnAdvancedEmailSettings
            // 
            this.btnAdvancedEmailSettings.Location = new System.Drawing.Point( 197, 136 );
            this.btnAdvancedEmailSettings.Name = "btnAdvancedEmailSettings";
            this.btnAdvancedEmailSettings.Size = new System.Drawing.Size( 75, 23 );
            this.btnAdvancedEmailSettings.TabIndex = 11;
            this.btnAdvancedEmailSettings.Text = "Advanced...";
            this.btnAdvancedEmailSettings.UseVisualStyleBackColor = true;
            this.btnAdvancedEmailSettings.Click += new System.EventHandler( this.btnAdvancedEmailSettings_Click );
            // 
            // txtSMTPServer
            // 
            this.txtSMTPServer.Location = new System.Drawing.Point( 9, 71 );
            this.txtSMTPServer.Name = "txtSMTPServer";
            this.txtSMTPServer.Size = new System.Drawing.Size( 263, 20 );
            this.txtSMTPServer.TabIndex = 8;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point( 6, 55 );
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size( 145, 13 );
            this.label9.TabIndex = 9;
            this.label9.Text = "Outgoing mail server (SMTP):";
            // 
            // txtEmailPassword
            // 
            this.txtEmailPassword.Location = new System.Drawing.Point( 144, 110 );
            this.txtEmailPassword.Name = "txtEmailPassword";
            this.txtEmailPassword.PasswordChar = '*';
            this.txtEmailPassword.Size = new System.Drawing.Size( 128, 20 );
            this.txtEmailPassword.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 141, 94 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 56, 13 );
            this.label6.TabIndex = 5;
            this.label6.Text = "Password:";
            // 
            // txtEmailUserName
            // 
            this.txtEmailUserName.Location = new System.Drawing.Point( 9, 110 );
            this.txtEmailUserName.Name = "txtEmailUserName";
            this.txtEmailUserName.Size = new System.Drawing.Size( 128, 20 );
            this.txtEmailUserName.TabIndex = 9;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 6, 94 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 61, 13 );
            this.label7.TabIndex = 2;
            this.label7.Text = "User name:";
            // 
            // txtPOP3Server
            // 
            this.txtPOP3Server.Location = new System.Drawing.Point( 9, 32 );
            this.txtPOP3Server.Name = "txtPOP3Server";
            this.txtPOP3Server.Size = new System.Drawing.Size( 263, 20 );
            this.txtPOP3Server.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point( 6, 16 );
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size( 143, 13 );
            this.label8.TabIndex = 0;
            this.label8.Text = "Incoming mail server (POP3):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 438, 42 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 140, 13 );
            this.label2.TabIndex = 10;
            this.label2.Text = "Publisher's Flickr user name:";
            // 
            // txtFlickrUserName
            // 
            this.txtFlickrUserName.Location = new System.Drawing.Point( 441, 58 );
            this.txtFlickrUserName.Name = "txtFlickrUserName";
            this.txtFlickrUserName.Size = new System.Drawing.Size( 272, 20 );
            this.txtFlickrUserName.TabIndex = 5;
            // 
            // btnFauxEmail
            // 
            this.btnFauxEmail.FlatAppearance.BorderSize = 0;
            this.btnFauxEmail.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxEmail.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFauxEmail.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFauxEmail.Image" ) ) );
            this.btnFauxEmail.Location = new System.Drawing.Point( 6, 142 );
            this.btnFauxEmail.Name = "btnFauxEmail";
            this.btnFauxEmail.Size = new System.Drawing.Size( 64, 64 );
            this.btnFauxEmail.TabIndex = 8;
            this.btnFauxEmail.UseVisualStyleBackColor = true;
            // 
            // btnFauxWeb
            // 
            this.btnFauxWeb.FlatAppearance.BorderSize = 0;
            this.btnFauxWeb.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxWeb.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFauxWeb.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFauxWeb.Image" ) ) );
            this.btnFauxWeb.Location = new System.Drawing.Point( 6, 40 );
            this.btnFauxWeb.Name = "btnFauxWeb";
            this.btnFauxWeb.Size = new System.Drawing.Size( 64, 64 );
            this.btnFauxWeb.TabIndex = 7;
            this.btnFauxWeb.UseVisualStyleBackColor = true;
            // 
            // btnFauxFlickr
            // 
            this.btnFauxFlickr.FlatAppearance.BorderSize = 0;
            this.btnFauxFlickr.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxFlickr.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnFauxFlickr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFauxFlickr.Image = ( (System.Drawing.Image)( resources.GetObject( "btnFauxFlickr.Image" ) ) );
            this.btnFauxFlickr.Location = new System.Drawing.Point( 368, 42 );
            this.btnFauxFlickr.Name = "btnFauxFlickr";
            this.btnFauxFlickr.Size = new System.Drawing.Size( 64, 64 );
            this.btnFauxFlickr.TabIndex = 6;
            this.btnFauxFlickr.UseVisualStyleBackColor = true;
            // 
            // labelWebAddress
            // 
            this.labelWebAddress.AutoSize = true;
            this.labelWebAddress.Location = new System.Drawing.Point( 76, 40 );
            this.labelWebAddress.Name = "labelWebAddress";
            this.labelWebAddress.Size = new System.Drawing.Size( 210, 13 );
            this.labelWebAddress.TabIndex = 4;
            this.labelWebAddress.Text = "Web address (URL) of slide show web site:";
            // 
            // txtWebAddress
            // 
            this.txtWebAddress.Location = new System.Drawing.Point( 79, 56 );
            this.txtWebAddress.Name = "txtWebAddress";
            this.txtWebAddress.Size = new System.Drawing.Size( 278, 20 );
            this.txtWebAddress.TabIndex = 3;
            // 
            // rbFlickr
            // 
            this.rbFlickr.AutoSize = true;
            this.rbFlickr.Location = new System.Drawing.Point( 368, 19 );
            this.rbFlickr.Name = "rbFlickr";
            this.rbFlickr.Size = new System.Drawing.Size( 92, 17 );
            this.rbFlickr.TabIndex = 4;
            this.rbFlickr.TabStop = true;
            this.rbFlickr.Text = "Flickr account";
            this.rbFlickr.UseVisualStyleBackColor = true;
            this.rbFlickr.CheckedChanged += new System.EventHandler( this.rbFlickr_CheckedChanged );
            // 
            // rbEmail
            // 
            this.rbEmail.AutoSize = true;
            this.rbEmail.Location = new System.Drawing.Point( 6, 119 );
            this.rbEmail.Name = "rbEmail";
            this.rbEmail.Size = new System.Drawing.Size( 122, 17 );
            this.rbEmail.TabIndex = 6;
            this.rbEmail.TabStop = true;
            this.rbEmail.Text = "POP3 email account";
            this.rbEmail.UseVisualStyleBackColor = true;
            this.rbEmail.CheckedChanged += new System.EventHandler( this.rbEmail_CheckedChanged );
            // 
            // rbWeb
            // 
            this.rbWeb.AutoSize = true;
            this.rbWeb.Location = new System.Drawing.Point( 6, 19 );
            this.rbWeb.Name = "rbWeb";
            this.rbWeb.Size = new System.Drawing.Size( 67, 17 );
            this.rbWeb.TabIndex = 2;
            this.rbWeb.TabStop = true;
            this.rbWeb.Text = "Web site";
            this.rbWeb.UseVisualStyleBackColor = true;
            this.rbWeb.CheckedChanged += new System.EventHandler( this.rbWeb_CheckedChanged );
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point( 665, 376 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 75, 23 );
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point( 584, 376 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
            // 
            // chkUsePOP3SPA
            // 
            this.chkUsePOP3SPA.AutoSize = true;
            this.chkUsePOP3SPA.Location = new System.Drawing.Point( 9, 136 );
            this.chkUsePOP3SPA.Name = "chkUsePOP3SPA";
            this.chkUsePOP3SPA.Size = new System.Drawing.Size( 105, 17 );
            this.chkUsePOP3SPA.TabIndex = 12;
            this.chkUsePOP3SPA.Text = "Log on with SPA";
            this.chkUsePOP3SPA.UseVisualStyleBackColor = true;
            // 
            // NewSubscription
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 752, 410 );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.txtShowName );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSubscription";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New slide show subscription";
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.groupBoxFTP.ResumeLayout( false );
            this.groupBoxFTP.PerformLayout();
            this.groupBoxEmail.ResumeLayout( false );
            this.groupBoxEmail.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtShowName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelWebAddress;
        private System.Windows.Forms.TextBox txtWebAddress;
        private System.Windows.Forms.RadioButton rbFlickr;
        private System.Windows.Forms.RadioButton rbEmail;
        private System.Windows.Forms.RadioButton rbWeb;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnFauxFlickr;
        private System.Windows.Forms.Button btnFauxWeb;
        private System.Windows.Forms.Button btnFauxEmail;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFlickrUserName;
        private System.Windows.Forms.GroupBox groupBoxEmail;
        private System.Windows.Forms.Button btnAdvancedEmailSettings;
        private System.Windows.Forms.TextBox txtSMTPServer;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtEmailPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtEmailUserName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtPOP3Server;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnFauxFTP;
        private System.Windows.Forms.RadioButton rbFtp;
        private System.Windows.Forms.GroupBox groupBoxFTP;
        private System.Windows.Forms.TextBox txtFtpRemotePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFtpPassword;
        private System.Windows.Forms.Label lblFTPPassword;
        private System.Windows.Forms.TextBox txtFtpUserName;
        private System.Windows.Forms.CheckBox chkAnonymous;
        private System.Windows.Forms.Label lblFTPUserName;
        private System.Windows.Forms.TextBox txtFtpHostName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkUsePOP3SPA;
    }
}
