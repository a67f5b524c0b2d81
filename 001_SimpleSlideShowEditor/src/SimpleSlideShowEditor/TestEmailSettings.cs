/*
 * Tests the email settings of a ManifestFile by trying its mail servers on a background thread and
 * listing each step's outcome. On load the settings go to a BackgroundWorker as XML, and the
 * worker rebuilds its own ManifestFile, configures a Chilkat MailMan and runs the checks in order.
 * Each step's line reaches the UI thread through ReportProgress. The completion handler adds a
 * verdict and enables Close.
 */
namespace SimpleSlideShowEditor
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using SimpleSlideShowViewer;

	/// <summary>
	/// Connects to the POP3 and SMTP servers of the email settings typed in ProgramSettings and
	/// tells what worked and what failed.
	/// </summary>
	public class TestEmailSettings : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtResults;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private ManifestFile m_ManifestFile;
		/// <summary>
		/// Passed to UnlockComponent before any server is contacted; if it is refused, the worker
		/// reports the error and ends with no result.
		/// </summary>
		private string m_Mail
			= "YOUR_CHILKAT_UNLOCK_CODE";

		/// <summary>
		/// The settings to test; must be set before the dialog is shown.
		/// </summary>
		public ManifestFile ManifestFileObject
		{
			get { return m_ManifestFile; }
			set { m_ManifestFile = value; }
		}

		public TestEmailSettings()
		{
			InitializeComponent();
		}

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
			this.label1 = new System.Windows.Forms.Label();
			this.txtResults = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(118, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Email settings test results:";
			// 
			// txtResults
			// 
			this.txtResults.Location = new System.Drawing.Point(12, 25);
			this.txtResults.Multiline = true;
			this.txtResults.Name = "txtResults";
			this.txtResults.ReadOnly = true;
			this.txtResults.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtResults.Size = new System.Drawing.Size(448, 180);
			this.txtResults.TabIndex = 1;
			this.txtResults.WordWrap = false;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Enabled = false;
			this.btnClose.Location = new System.Drawing.Point(385, 211);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// TestEmailSettings
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(472, 246);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.txtResults);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TestEmailSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Test email settings";
			this.Load += new System.EventHandler(this.TestEmailSettings_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void TestEmailSettings_Load(object sender, System.EventArgs e)
		{
			// Without settings nothing runs: the results stay empty and Close, which starts
			// disabled, is enabled at once.
			if (m_ManifestFile != null)
			{
				this.Cursor = Cursors.WaitCursor;
				// The worker gets its own copy of the settings
				this.backgroundWorker1.RunWorkerAsync(m_ManifestFile.GetXml(false, false));
			}
			else
			{
				btnClose.Enabled = true;
			}
		}

		/// <summary>
		/// Tries the POP3 server, the POP3 logon, the SMTP server and (with SMTP authentication)
		/// the SMTP logon, one after the other, and reports each result.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Because parsing runs on the worker thread, an exception here or in a later step
			// arrives in RunWorkerCompleted as e.Error.
			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml((string)e.Argument);
			int nFailed = 0;

			Chilkat.MailMan mailMan = new Chilkat.MailMan();
			if (!mailMan.UnlockComponent(m_Mail))
			{
				// A refused licence says nothing of the settings: no verdict follows
				Report(mailMan.LastErrorText);
				return;
			}

			mailMan.MailHost = mf.POP3Server;
			mailMan.MailPort = mf.POP3Port;
			mailMan.Pop3SPA = mf.UsePOP3SPA;
			mailMan.PopSsl = mf.UsePOP3SSL;
			mailMan.PopUsername = mf.EmailUserName;
			mailMan.PopPassword = mf.EmailPassword;
			mailMan.SmtpHost = mf.SMTPServer;
			mailMan.SmtpPort = mf.SMTPPort;
			mailMan.SmtpSsl = mf.UseSMTPSSL;
			mailMan.StartTLS = mf.SendSTARTTLS;
			// The SMTP credentials are chosen as EmailSynchronize chooses them
			if (mf.SMTPAuth && mf.UsePOP3Credentials)
			{
				mailMan.SmtpUsername = mf.EmailUserName;
				mailMan.SmtpPassword = mf.EmailPassword;
			}
			else if (mf.SMTPAuth)
			{
				// Without SMTPAuth no SMTP credentials are set at all, and the SMTP logon check
				// below is skipped.
				mailMan.SmtpUsername = mf.SMTPUserName;
				mailMan.SmtpPassword = mf.SMTPPassword;
			}
			mailMan.ConnectTimeout = mf.ServerTimeouts;
			mailMan.ReadTimeout = mf.ServerTimeouts;

			// The || short-circuits, so the POP3 logon is tried only after a successful
			// connection, and nFailed counts server groups, at most 2. Example: the POP3
			// connection fails and SMTP passes, so the logon is never tried, nFailed is 1 and the
			// result is false.
			if (!Check("Connecting to POP3 server \"" + mf.POP3Server + "\" (port " + mf.POP3Port + ")", mailMan.VerifyPopConnection(), mailMan)
				|| !Check("Logging on to POP3 account \"" + mf.EmailUserName + "\"", mailMan.VerifyPopLogin(), mailMan))
			{
				nFailed++;
			}
			// The SMTP logon runs only when the connection succeeded and SMTPAuth is set, and it
			// shows the user name chosen above.
			if (!Check("Connecting to SMTP server \"" + mf.SMTPServer + "\" (port " + mf.SMTPPort + ")", mailMan.VerifySmtpConnection(), mailMan)
				|| (mf.SMTPAuth && !Check("Logging on to SMTP server as \"" + mailMan.SmtpUsername + "\"", mailMan.VerifySmtpLogin(), mailMan)))
			{
				nFailed++;
			}

			e.Result = (nFailed == 0);
		}

		/// <summary>
		/// Logs the step as OK or FAILED, puts the library's error text indented under a failure,
		/// and returns the success so steps can be chained.
		/// </summary>
		private bool Check(string strStep, bool bSuccess, Chilkat.MailMan mailMan)
		{
			Report(strStep + ": " + (bSuccess ? "OK" : "FAILED"));
			if (!bSuccess)
			{
				Report("    " + mailMan.LastErrorText);
			}
			return bSuccess;
		}

		private void Report(string strMessage)
		{
			// The percentage is unused; ProgressChanged receives the message on the UI thread,
			// where the text box may be updated.
			this.backgroundWorker1.ReportProgress(0, strMessage);
		}

		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			this.txtResults.AppendText((string)e.UserState + "\r\n");
		}

		private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// e.Result stays null only when the unlock failed and DoWork returned early; true
			// means nFailed was 0.
			if (e.Error != null)
			{
				this.txtResults.AppendText(e.Error.Message + "\r\n");
			}
			else if (e.Result == null)
			{
				this.txtResults.AppendText("\r\nThe email settings were not tested.\r\n");
			}
			else if ((bool)e.Result)
			{
				this.txtResults.AppendText("\r\nYour email settings work.\r\n");
			}
			else
			{
				this.txtResults.AppendText("\r\nSome email settings failed. Please check them.\r\n");
			}
			this.Cursor = Cursors.Default;
			btnClose.Enabled = true;
		}
	}
}
