/*
 * Synchronizes a slide show with a mail account. Loading the form calls Synchronize, which
 * serializes the manifest to XML and passes it to a BackgroundWorker. The worker rebuilds a
 * manifest from that XML, sets up a Chilkat MailMan from its POP3 and SMTP settings, fetches every
 * header and looks for a manifest mail in the account. It then deletes image mails that are no
 * longer listed, mails the images the remote manifest lacks, and replaces the manifest mail.
 * Status text reaches the UI thread through ReportProgress and ProgressChanged, and Cancel sets a
 * flag that the worker checks between steps.
 */
namespace SimpleSlideShowEditor
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using SimpleSlideShowViewer;

    public class EmailSynchronize : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar progressBar2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtStatus;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label3;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		/// <summary>
		/// Created in the worker and then used by GetManifestMail, UploadPicture and
		/// SendManifestEmail, so none of these can run before DoWork has set it up.
		/// </summary>
		private Chilkat.MailMan m_MailMan;
		/// <summary>
		/// Headers fetched once per job. Both the search for the manifest mail and the removal of
		/// stale images read this snapshot instead of querying the server again.
		/// </summary>
		private Chilkat.EmailBundle m_HeaderBundle;
		/// <summary>
		/// Typed as object but cast to ManifestFile in Synchronize; together with m_TreeView it
		/// must be set before the form loads, or Synchronize does nothing.
		/// </summary>
		private object m_ManifestFile;
		private object m_TreeView;
		private string m_Mail 
			= "YOUR_CHILKAT_UNLOCK_CODE";
		/// <summary>
		/// The start and end times are used only to compute the elapsed time shown by
		/// RunWorkerCompleted.
		/// </summary>
		private DateTime m_dtStartJob = DateTime.Now;
		private DateTime m_dtEndJob = DateTime.Now;
		/// <summary>
		/// True from just before RunWorkerAsync until RunWorkerCompleted; it decides whether the
		/// button cancels the job or closes the dialog.
		/// </summary>
		private bool m_bProcessing;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailSynchronize));
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(12, 25);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(488, 23);
            this.progressBar2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(162, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Overall synchronization progress:";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new System.Drawing.Point(12, 74);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtStatus.Size = new System.Drawing.Size(488, 195);
            this.txtStatus.TabIndex = 4;
            this.txtStatus.WordWrap = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(425, 275);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Status:";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // EmailSynchronize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 311);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailSynchronize";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronize slide show images via email";
            this.Load += new System.EventHandler(this.EmailSynchronize_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public object ManifestFileObject
		{
			get { return this.m_ManifestFile; }
			set { this.m_ManifestFile = value; }
		}

		public object TreeViewFolders
		{
			get { return this.m_TreeView; }
			set { this.m_TreeView = value; }
		}

		public EmailSynchronize()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs on the UI thread. It locks the owner's toolbar and menu, sizes the progress bar and
		/// serializes the manifest, so the worker gets only an XML string and builds its own
		/// ManifestFile.
		/// </summary>
		public void Synchronize()
		{
			if (m_ManifestFile != null && this.m_TreeView != null)
			{
				try
				{
					if (Owner != null)
					{
						((MainForm) Owner).EnableToolbarAndMenu(false);
					}

					// Three worker steps each add 1: removing stale images, sending images and
					// finishing. With 2 target devices the maximum is 7, so the bar rarely fills
					// before RunWorkerCompleted sets it to the maximum.
					progressBar2.Maximum = 5 + ((ManifestFile)m_ManifestFile).TargetDevices.Count;
					backgroundWorker1.WorkerReportsProgress = true;
					backgroundWorker1.WorkerSupportsCancellation = true;
					((ManifestFile)m_ManifestFile).ImageFolderTree = (System.Windows.Forms.TreeView)m_TreeView;
					string xml = ((ManifestFile)m_ManifestFile).GetXml(false, false);
					m_bProcessing = true;
					m_dtStartJob = DateTime.Now;
					this.backgroundWorker1.RunWorkerAsync(xml);
				}
				catch (Exception ex)
				{
                    MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Returns the full body of the first header whose subject holds the manifest marker,
		/// fetched by UIDL because the bundle holds only headers. It returns null when the bundle
		/// is missing or empty or when no subject matches.
		/// </summary>
		private Chilkat.Email GetManifestMail()
		{
			Chilkat.Email toReturn = null;

			if (m_HeaderBundle != null
				&& m_HeaderBundle.MessageCount > 0)
			{
				for (int i=0;i<m_HeaderBundle.MessageCount;i++)
				{
					Chilkat.Email email = m_HeaderBundle.GetEmail(i);
					if (email.Subject.Contains("SimpleSlideShow manifest:"))
					{
						toReturn = m_MailMan.FetchEmail(email.Uidl);
						break;
					}
				}
			}

			return toReturn;
		}

		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				if (e.Argument != null)
				{
					string mfXml = (string)e.Argument;
					ManifestFile mfLocal = new ManifestFile();
					mfLocal.LoadManifestXml(mfXml);

					// Any status other than "OK" ends the job with an error line and sends
					// nothing.
					if (mfLocal.Status == "OK")
					{
						ReportProgress("Attempting connection to email account...", 0, true);

						this.m_MailMan = new Chilkat.MailMan();
						if (!m_MailMan.UnlockComponent(m_Mail))
						{
							ReportProgress(m_MailMan.LastErrorText, 0, true);
							return;
						}

						this.m_MailMan.MailHost = mfLocal.POP3Server;
						this.m_MailMan.MailPort = mfLocal.POP3Port;
						this.m_MailMan.Pop3SPA = mfLocal.UsePOP3SPA;
						this.m_MailMan.PopSsl = mfLocal.UsePOP3SSL;
						this.m_MailMan.SmtpHost = mfLocal.SMTPServer;
						this.m_MailMan.SmtpPort = mfLocal.SMTPPort;
						this.m_MailMan.SmtpSsl = mfLocal.UseSMTPSSL;
						this.m_MailMan.StartTLS = mfLocal.SendSTARTTLS;
						this.m_MailMan.PopUsername = mfLocal.EmailUserName;
						this.m_MailMan.PopPassword = mfLocal.EmailPassword;
						// SMTP credentials are set only when SMTPAuth is on. They come from the
						// POP3 login when UsePOP3Credentials is also set, and from the separate
						// SMTP fields otherwise.
						if (mfLocal.SMTPAuth
							&& mfLocal.UsePOP3Credentials)
						{
							this.m_MailMan.SmtpUsername = mfLocal.EmailUserName;
							this.m_MailMan.SmtpPassword = mfLocal.EmailPassword;
						}
						else if (mfLocal.SMTPAuth)
						{
							this.m_MailMan.SmtpUsername = mfLocal.SMTPUserName;
							this.m_MailMan.SmtpPassword = mfLocal.SMTPPassword;
						}

						ReportProgress("Connected! Retrieving data from email account...", 0, false);
						ReportProgress("\r\n", 0, false);
						ReportProgress("Please wait (possibly minutes)...", 0, false);
						ReportProgress("\r\n", 0, false);

						m_MailMan.ConnectTimeout = mfLocal.ServerTimeouts;
						m_MailMan.ReadTimeout = mfLocal.ServerTimeouts;
						m_MailMan.Filter = "";
						this.m_HeaderBundle = m_MailMan.GetAllHeaders(0);
						// A failed logon gives no bundle: the job ends with the error, since an empty
						// account would have every image mailed again.
						if (this.m_HeaderBundle == null)
						{
							ReportProgress(m_MailMan.LastErrorText, 0, true);
							return;
						}

						ReportProgress("Finished retrieving data from email account!", 0, true);

						// With no manifest mail in the account, this is treated as the first run:
						// every image is uploaded, but only if the local manifest has slide shows.
						Chilkat.Email emailManifest = this.GetManifestMail();
						if (emailManifest != null)
						{
							ManifestFile mfRemote = new ManifestFile();
							mfRemote.LoadManifestXml(emailManifest.Body);
							if (mfRemote.Status == "OK")
							{
								// SynchronizeFromManifest returns false only when the job is
								// cancelled. Failed uploads are reported one by one and still
								// count as success.
								if (!SynchronizeFromManifest(mfLocal, mfRemote))
								{
									ReportProgress("Unable to synchronize", 0, true);
								}
							}
							else
							{
								ReportProgress("Error: Remote manifest file has an invalid format.", 0, true);
							}
						}
						else
						{
							if (mfLocal.CountSlideShows() > 0)
							{
								ReportProgress("No slide show images were found at the \"" + mfLocal.EmailUserName + "\" account.", 0, true);
								ReportProgress("Assuming first synchronization! Uploading all images...", 0, true);
								if (!SynchronizeFromManifest(mfLocal, null))
								{
									ReportProgress("Unable to synchronize", 0, true);
								}
							}
							else
							{
								ReportProgress("There are no slide shows to send! Please create a slide show.", 0, true);
							}
						}

						// A cancelled job ends here, without claiming the show is synchronized.
						if (this.backgroundWorker1.CancellationPending)
						{
							e.Cancel = true;
							return;
						}
						ReportProgress("All done!", 1, true);
						ReportProgress("Your slide show at \"" + mfLocal.POP3Server + "\" has been synchronized.", 0, false);
						ReportProgress("\r\n", 0, false);
					}
					else
					{
						ReportProgress("Error loading manifest file", 0, true);
					}
				}
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Wraps a message in FTPProgressParameters for the ProgressChanged handler. nVal is a step
		/// added to the bar, not a percentage, and bNewLine asks for a timestamped line of its own.
		/// </summary>
		private void ReportProgress(string strMessage, int nVal, bool bNewLine)
		{
			FTPProgressParameters ftpStatus = new FTPProgressParameters();
			ftpStatus.NewLine = bNewLine;
			ftpStatus.Status = strMessage;
			this.backgroundWorker1.ReportProgress(nVal, ftpStatus);
		}

		/// <summary>
		/// Returns the name between the last backslash and the last period. For example,
		/// "C:\w\Large\abc_t.jpg" gives "abc_t". Without a backslash or a period, the whole input
		/// comes back.
		/// </summary>
		private string GetImageFileName(string strImagePath)
		{
			string strImageName = strImagePath;
			int nFirstBackSlash = strImagePath.LastIndexOf('\\');
			int nLastPeriod = strImagePath.LastIndexOf('.');

			if (nFirstBackSlash != -1 && nLastPeriod != -1)
			{
				strImageName = strImagePath.Substring(nFirstBackSlash + 1, (nLastPeriod - (nFirstBackSlash + 1)));
			}

			return strImageName;
		}

		/// <summary>
		/// Builds one mail per image, with the image XML as its body, and attaches the full image
		/// and the "_t" thumbnail for each target device. It returns the result of SendEmail.
		/// </summary>
		private bool UploadPicture(SimpleImageInfo sii, ManifestFile mfLocal)
		{
			Chilkat.Email email = new Chilkat.Email();
			email.Subject = "SimpleSlideShow image: " + sii.FilePath;
			email.Body = sii.GetXml();
			email.From = "SimpleSlideShow <" + mfLocal.EmailUserName + ">";
			email.AddTo("SimpleSlideShow", mfLocal.EmailUserName);

			string strResult = "";
			int nAttachIndex = 0;
			foreach (string strTargetDevice in mfLocal.TargetDevices)
			{
				// A device name that is not a TargetDeviceSize value makes Enum.Parse throw. The
				// exception leaves this method and is caught in DoWork.
				TargetDeviceSize tds = (TargetDeviceSize)Enum.Parse(typeof(TargetDeviceSize), strTargetDevice);
				string imageFilePath = mfLocal.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tds) + sii.FilePath + ".jpg";
				string imageName = this.GetImageFileName(imageFilePath);
				if (System.IO.File.Exists(imageFilePath))
				{
					strResult = email.AddFileAttachment(imageFilePath);
					// A failed attachment skips the renaming and the counter but still tries the
					// thumbnail below. nAttachIndex grows only on success, so it always points at
					// the attachment just added.
					if (strResult == null)
					{
						continue;
					}
					// For a Large device and file "abc", the attachment is named "Large_abc.jpg";
					// the thumbnail becomes "Large_abc_t.jpg".
					email.SetAttachmentFilename(nAttachIndex, tds.ToString() + "_" + imageName + ".jpg");
					nAttachIndex++;
				}
				imageFilePath = mfLocal.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tds) + sii.FilePath + "_t.jpg";
				imageName = this.GetImageFileName(imageFilePath);
				if (System.IO.File.Exists(imageFilePath))
				{
					strResult = email.AddFileAttachment(imageFilePath);
					if (strResult != null)
					{
						email.SetAttachmentFilename(nAttachIndex, tds.ToString() + "_" + imageName + ".jpg");
						nAttachIndex++;
					}
				}
			}

			return (this.m_MailMan.SendEmail(email));
		}

		/// <summary>
		/// Keeps a single manifest mail in the account: the one found in the header snapshot is
		/// deleted before the fresh manifest is sent.
		/// </summary>
		private bool SendManifestEmail(ManifestFile mfLocal)
		{
			Chilkat.Email email = GetManifestMail();
			if (email != null)
			{
				this.m_MailMan.DeleteEmail(email);
			}

			email = new Chilkat.Email();
			email.Subject = "SimpleSlideShow manifest:";
			email.Body = mfLocal.GetXml(false, true);
			email.From = "SimpleSlideShow <" + mfLocal.EmailUserName + ">";
			email.AddTo("SimpleSlideShow", mfLocal.EmailUserName);

			return (m_MailMan.SendEmail(email));
		}

		/// <summary>
		/// mfRemote is null on a first run. In that case no mail is deleted and every local image
		/// is uploaded.
		/// </summary>
		private bool SynchronizeFromManifest(ManifestFile mfLocal, ManifestFile mfRemote)
		{
			if (mfRemote != null)
			{
				ReportProgress("Removing images no longer in the slide show", 1, true);
				if (m_HeaderBundle != null
					&& m_HeaderBundle.MessageCount > 0)
				{
					for (int i=0;i<m_HeaderBundle.MessageCount;i++)
					{
						if (this.backgroundWorker1.CancellationPending)
						{
							return false;
						}
						Chilkat.Email email = m_HeaderBundle.GetEmail(i);
						if (email.Subject.Contains("SimpleSlideShow image:"))
						{
							// The path is recovered from the subject that UploadPicture writes, so
							// the two subject prefixes must stay in step.
							string strImageFile = email.Subject.Replace("SimpleSlideShow image: ", "");
							if (mfLocal.FindImageIndex(strImageFile) == -1)
							{
								m_MailMan.DeleteEmail(email);
							}
						}
					}
				}
			}

			ReportProgress("Sending new slide show images to the email account", 1, true);

			foreach (SimpleImageInfo sii in mfLocal.Images)
			{
				// A cancelled job stops before the next upload and sends no manifest, so the
				// next run still finds the images that were not sent.
				if (this.backgroundWorker1.CancellationPending)
				{
					return false;
				}
				// An image is uploaded only when the remote manifest does not list its path.
				// Images already in the account are not sent again.
				if (mfRemote == null || mfRemote.FindImageIndex(sii.FilePath) == -1)
				{
					ReportProgress("Uploading " + OptionsFile.GetGuidStrippedPath(sii.FilePath) + ": ", 0, false);
					if (this.UploadPicture(sii, mfLocal))
					{
						ReportProgress("Complete!", 0, false);
						ReportProgress("\r\n", 0, false);
					}
					else
					{
						ReportProgress(this.m_MailMan.LastErrorText, 0, false);
						ReportProgress("\r\n", 0, false);
					}
				}
			}

			ReportProgress("Uploading updated image manifest: ", 0, false);
			// we need the new image list which is not placed into the local manifest by the uploader
			mfLocal.ImageFolderTree = (System.Windows.Forms.TreeView)m_TreeView;
			if (this.SendManifestEmail(mfLocal))
			{
				ReportProgress("Complete!", 0, false);
				ReportProgress("\r\n", 0, false);
			}
			else
			{
				ReportProgress(this.m_MailMan.LastErrorText, 0, false);
				ReportProgress("\r\n", 0, false);
			}

			return true;
		}

		/// <summary>
		/// Runs on the UI thread. Timestamped messages end with a line break, while plain ones are
		/// appended raw, so "Uploading x: " and "Complete!" share a line. An empty status only
		/// moves the bar.
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			FTPProgressParameters ftpStatus = e.UserState as FTPProgressParameters;
			if (ftpStatus.Status.Length > 0)
			{
				string strStatus = "";
				if (ftpStatus.NewLine)
				{
					strStatus = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + ": " + ftpStatus.Status + "\r\n";
					this.txtStatus.AppendText(strStatus);
				}
				else
				{
					this.txtStatus.AppendText(ftpStatus.Status);
				}
			}
			// A step that would push the value past the maximum is dropped, which keeps the value
			// in range.
			if (e.ProgressPercentage > 0
				&& this.progressBar2.Value + e.ProgressPercentage <= this.progressBar2.Maximum)
			{
				this.progressBar2.Value += e.ProgressPercentage;
			}
		}

        /// <summary>
        /// This also runs after a cancel or an early return. It restores the owner's toolbar and
        /// menu and turns the button into Close.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			m_bProcessing = false;
			m_dtEndJob = DateTime.Now;
			TimeSpan ts = m_dtEndJob - m_dtStartJob;
			string strTime = "";
			// Example: a job of 1 h 2 min 5 s gives "1 hrs 2 mins 5 secs". Whole days are not
			// shown, because Hours excludes them.
			strTime = ts.Hours.ToString() + " hrs " + ts.Minutes + " mins " + ts.Seconds + " secs";
			
			this.txtStatus.AppendText("Synchronization job complete\r\n");
			this.txtStatus.AppendText("Synchronization time: " + strTime + "\r\n");

			btnCancel.Text = "Close";
			progressBar2.Value = progressBar2.Maximum;
			if (Owner != null)
			{
				((MainForm) Owner).EnableToolbarAndMenu(true);
			}
		}

		private void EmailSynchronize_Load(object sender, System.EventArgs e)
		{
			this.Synchronize();
		}

		/// <summary>
		/// During a job this only requests cancellation; the worker stops at its next check. After
		/// the job, it sets the dialog result to Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (m_bProcessing)
			{
				backgroundWorker1.CancelAsync();
				txtStatus.AppendText("Synchronization job cancelled\r\n");
			}
			else
			{
				DialogResult = DialogResult.Cancel;
			}
		}
	}
}
