using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using Chilkat;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Data communication class used for running an entire synchronization session
	/// of a slide show's resources.
	/// </summary>
	public class SynchronizeDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Application main folder
		/// </summary>
		private string m_strApplicationPath = System.Windows.Forms.Application.StartupPath;
		/// <summary>
		/// SSS Manager main folder
		/// </summary>
		private string m_strSSSManagerPath = "";
        /// <summary>
        /// The full path of the first new image synchronized by this object
        /// </summary>
        protected string m_strFirstNewImagePath = "";

		/// <summary>
		/// Complete display slide show object to update
		/// </summary>
		private SlideShowDef m_SlideShowDef = null;
		/// <summary>
		/// Full options object of the viewer application
		/// </summary>
		private OptionsFile m_OptionsFile = null;
		/// <summary>
		/// Slide show's manifest object
		/// </summary>
		private ManifestFile m_ManifestFile = null;
		/// <summary>
		/// Folder tree-view used to store/retrieve slide show resources
		/// </summary>
		private object m_TreeView = null;
        /// <summary>
        /// Width of the client area part of the main application window
        /// </summary>
        private int m_nClientWidth = 0;
        /// <summary>
        /// Height of the client area part of the main application window
        /// </summary>
        private int m_nClientHeight = 0;
        /// <summary>
        /// Does this synchronization job close automatically after it is completed?
        /// </summary>
        private bool m_bAutoClose = false;
        /// <summary>
        /// Does this synchronization job start in a minimized state?
        /// </summary>
        private bool m_bRunMinimized = false;
		/// <summary>
		/// Number of new images synchronized by this object
		/// </summary>
		private int m_nNewImageCount = 0;

		/// <summary>
		/// Does this form object currently manage a synchronization job?
		/// </summary>
		private bool m_bProcessing = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Timer timerAutoClose;
        /// <summary>
        /// Web synchronization object
        /// </summary>
        private WebSynchronizer webSynchronizer1;
        /// <summary>
        /// Local slide show directory synchronization object
        /// </summary>
        private ManagerSynchronizer managerSynchronizer1;
        /// <summary>
        /// Flickr image synchronization object
        /// </summary>
        private FlickrSynchronizer flickrSynchronizer1;
        /// <summary>
        /// E-mail synchronization object
        /// </summary>
        private EmailSynchronizer emailSynchronizer1;
        /// <summary>
        /// Ftp synchronization object
        /// </summary>
        private FtpSynchronizer ftpSynchronizer1;

		/// <summary>
		/// Required. Its ShowSyncType chooses which synchronizer runs, and Synchronize does nothing
		/// while this is null.
		/// </summary>
		public SlideShowDef SlideShowDefObject
		{
			get
			{
				return m_SlideShowDef;
			}
			set
			{
				m_SlideShowDef = value;
			}
		}

		/// <summary>
		/// Required. Synchronize does nothing while this is null, and its ImageStorageFolder is
		/// passed to every synchronizer.
		/// </summary>
		public OptionsFile OptionsFileObject
		{
			get
			{
				return m_OptionsFile;
			}
			set
			{
				m_OptionsFile = value;
			}
		}

		/// <summary>
		/// Passed unchanged to the active synchronizer and not checked for null here.
		/// </summary>
		public ManifestFile ManifestFileObject
		{
			get
			{
				return m_ManifestFile;
			}
			set
			{
				m_ManifestFile = value;
			}
		}


		public object TreeViewFolders
		{
			get
			{
				return m_TreeView;
			}
			set
			{
				m_TreeView = value;
			}
		}


        /// <summary>
        /// Passed to the active synchronizer and left at 0 if the caller never sets it.
        /// </summary>
        public int ClientWidth
        {
            get
            {
                return m_nClientWidth;
            }
            set
            {
                m_nClientWidth = value;
            }
        }


        /// <summary>
        /// Passed to the active synchronizer and left at 0 if the caller never sets it.
        /// </summary>
        public int ClientHeight
        {
            get
            {
                return m_nClientHeight;
            }
            set
            {
                m_nClientHeight = value;
            }
        }


        /// <summary>
        /// Must be set before the job completes. When true, the Close button is disabled and the
        /// dialog closes itself with OK about two seconds after completion.
        /// </summary>
        public bool AutoClose
        {
            get
            {
                return m_bAutoClose;
            }
            set
            {
                m_bAutoClose = value;
            }
        }


        /// <summary>
        /// Read only in the Load handler, so it must be set before the dialog is shown.
        /// </summary>
        public bool RunMinimized
        {
            get
            {
                return m_bRunMinimized;
            }
            set
            {
                m_bRunMinimized = value;
            }
        }


		/// <summary>
		/// Defaults to the folder the executable started from.
		/// </summary>
		public string ApplicationPath
		{
			get
			{
				return m_strApplicationPath;
			}
			set
			{
				m_strApplicationPath = value;
			}
		}


		/// <summary>
		/// Used only for the Local sync type.
		/// </summary>
		public string SSSManagerPath
		{
			get
			{
				return m_strSSSManagerPath;
			}
			set
			{
				m_strSSSManagerPath = value;
			}
		}


		/// <summary>
		/// Holds 0 until SynchronizationComplete copies the count from the active synchronizer.
		/// </summary>
		public int NewImageCount
		{
			get
			{
				return m_nNewImageCount;
			}
			set
			{
				m_nNewImageCount = value;
			}
		}


		/// <summary>
		/// Holds "" until SynchronizationComplete copies the path from the active synchronizer.
		/// </summary>
		public string FirstNewImagePath
		{
			get
			{
				return m_strFirstNewImagePath;
			}
			set
			{
				m_strFirstNewImagePath = value;
			}
		}


		/// <summary>
		/// Default constructor to build the synchronize dialog
		/// </summary>
		public SynchronizeDialog()
		{
			// Creates the progress bar, status box and all five synchronizers, so it must run
			// before Synchronize touches them.
			InitializeComponent();
		}

		/// <summary>
		/// Synchronize the slide show based on slide show definition type and other options as loaded
		/// </summary>
		public void Synchronize()
		{
			// Without a slide show definition or an options object, no synchronizer is started.
			// The title stays "Synchronize" and the button stays "Cancel".
			if ( ( m_SlideShowDef != null ) && ( m_OptionsFile != null ) )
			{
				// Set here so that Cancel stops the running job.
				m_bProcessing = true;
				// A sync type without a case here starts no job.
				switch ( m_SlideShowDef.ShowSyncType )
				{
                    case SlideShowDef.SyncType.Local:
                        // ** Synchronize the slideshow from a slide show directory

                        // Set the title of the dialog
                        Text = "Synchronize the \"" + m_SlideShowDef.DisplayName + "\" slide show";

                        // Configure and run the synchronization object
                        managerSynchronizer1.Progress = progressBar2;
                        // The synchronizer writes progress and status lines straight into this
                        // dialog's progress bar and text box.
                        managerSynchronizer1.ProgressText = txtStatus;
                        // Only the local synchronizer takes the manager path. The other sync types
                        // ignore SSSManagerPath.
                        managerSynchronizer1.SSSManagerPath = m_strSSSManagerPath;
                        managerSynchronizer1.SlideShowDef = m_SlideShowDef;
                        managerSynchronizer1.ImageStorageFolder = m_OptionsFile.ImageStorageFolder;
                        managerSynchronizer1.ManifestFileObject = m_ManifestFile;
                        // Only the local synchronizer is told to load all shows. The others keep
                        // the designer value of false.
                        managerSynchronizer1.LoadAllShows = true;
                        managerSynchronizer1.ClientWidth = ClientWidth;
                        managerSynchronizer1.ClientHeight = ClientHeight;
                        managerSynchronizer1.ApplicationFolder = m_strApplicationPath;
                        managerSynchronizer1.Synchronize();
                        break;

                    case SlideShowDef.SyncType.Web:
                        // ** Synchronize the slideshow from a website via HTTP

                        // Set the title of the dialog
                        Text = "Synchronize the \"" + m_SlideShowDef.DisplayName + "\" slide show";

                        // Configure and run the synchronization object
                        webSynchronizer1.Progress = progressBar2;
                        webSynchronizer1.ProgressText = txtStatus;
                        webSynchronizer1.SlideShowDef = m_SlideShowDef;
                        webSynchronizer1.ImageStorageFolder = m_OptionsFile.ImageStorageFolder;
                        webSynchronizer1.ManifestFileObject = m_ManifestFile;
                        webSynchronizer1.ClientWidth = ClientWidth;
                        webSynchronizer1.ClientHeight = ClientHeight;
                        webSynchronizer1.ApplicationFolder = m_strApplicationPath;
                        webSynchronizer1.Synchronize();
                        break;

                    case SlideShowDef.SyncType.Email:
                        // ** Synchronize the slideshow via an e-mail message

                        // Set the title of the dialog
                        Text = "Synchronize the \"" + m_SlideShowDef.DisplayName + "\" slide show";

                        // Configure and run the synchronization object
                        emailSynchronizer1.Progress = progressBar2;
                        emailSynchronizer1.ProgressText = txtStatus;
                        emailSynchronizer1.SlideShowDef = m_SlideShowDef;
                        emailSynchronizer1.ImageStorageFolder = m_OptionsFile.ImageStorageFolder;
                        emailSynchronizer1.ManifestFileObject = m_ManifestFile;
                        emailSynchronizer1.ClientWidth = ClientWidth;
                        emailSynchronizer1.ClientHeight = ClientHeight;
                        emailSynchronizer1.ApplicationFolder = m_strApplicationPath;
                        emailSynchronizer1.Synchronize();
                        break;

					case SlideShowDef.SyncType.Flickr:
						// ** Search and download resources from Flickr photo sharing website

						// Set the title of the dialog
						Text = "Synchronize the \"" + m_SlideShowDef.DisplayName + "\" slide show";

						// Configure and run the synchronization object
						flickrSynchronizer1.Progress = progressBar2;
						flickrSynchronizer1.ProgressText = txtStatus;
						flickrSynchronizer1.SlideShowDef = m_SlideShowDef;
						flickrSynchronizer1.ImageStorageFolder = m_OptionsFile.ImageStorageFolder;
						flickrSynchronizer1.ManifestFileObject = m_ManifestFile;
                        flickrSynchronizer1.ClientWidth = ClientWidth;
                        flickrSynchronizer1.ClientHeight = ClientHeight;
						flickrSynchronizer1.ApplicationFolder = m_strApplicationPath;
						flickrSynchronizer1.Synchronize();
						break;

                    case SlideShowDef.SyncType.FTP:
                        // ** Synchronize the slideshow from a FTP Server site

                        // Set the title of the dialog
                        Text = "Synchronize the \"" + m_SlideShowDef.DisplayName + "\" slide show";

                        // Configure and run the synchronization object
						ftpSynchronizer1.Progress = progressBar2;
						ftpSynchronizer1.ProgressText = txtStatus;
						ftpSynchronizer1.SlideShowDef = m_SlideShowDef;
						ftpSynchronizer1.ImageStorageFolder = m_OptionsFile.ImageStorageFolder;
						ftpSynchronizer1.ManifestFileObject = m_ManifestFile;
                        ftpSynchronizer1.ClientWidth = ClientWidth;
                        ftpSynchronizer1.ClientHeight = ClientHeight;
						ftpSynchronizer1.ApplicationFolder = m_strApplicationPath;
						ftpSynchronizer1.Synchronize();
						break;
				}
			}
		}

		/// <summary>
		/// Called when the synchronization object no longer synchronizing resources for the display slideshow
		/// </summary>
		public void SynchronizationComplete()
		{
			// The results must come from the same synchronizer that Synchronize configured for
			// this sync type. For any other type, NewImageCount and FirstNewImagePath keep their
			// previous values, which start as 0 and "".
			switch ( m_SlideShowDef.ShowSyncType )
			{
				case SlideShowDef.SyncType.Local:
					// Get the session's total synchronized image count and the path of the first new image downloaded
					m_nNewImageCount = managerSynchronizer1.NewImageCount;
					m_strFirstNewImagePath = managerSynchronizer1.FirstNewImagePath;
					break;

				case SlideShowDef.SyncType.Web:
					// Get the session's total synchronized image count and the path of the first new image downloaded
					m_nNewImageCount = webSynchronizer1.NewImageCount;
					m_strFirstNewImagePath = webSynchronizer1.FirstNewImagePath;
					break;

                case SlideShowDef.SyncType.Email:
                    // Get the session's total synchronized image count and the path of the first new image downloaded
                    m_nNewImageCount = emailSynchronizer1.NewImageCount;
                    m_strFirstNewImagePath = emailSynchronizer1.FirstNewImagePath;
                    break;

				case SlideShowDef.SyncType.Flickr:
					// Get the session's total synchronized image count and the path of the first new image downloaded
					m_nNewImageCount = flickrSynchronizer1.NewImageCount;
					m_strFirstNewImagePath = flickrSynchronizer1.FirstNewImagePath;
					break;

                case SlideShowDef.SyncType.FTP:
                    // Get the session's total synchronized image count and the path of the first new image downloaded
					m_nNewImageCount = ftpSynchronizer1.NewImageCount;
					m_strFirstNewImagePath = ftpSynchronizer1.FirstNewImagePath;
                    break;
			}
			// Set the cancel button to "Close" to indicate the process was completed
			btnCancel.Text = "Close";
            // Start the Auto-close timer if needed
            if ( m_bAutoClose )
            {
                // Disable the close button
                btnCancel.Enabled = false;
                // Start the timer
                timerAutoClose.Enabled = true;
            }
		}


		/// <summary>
		/// Called when the dialog loads and starts the image synchronization process under the synchronize dialog object
		/// </summary>
		private void SynchronizeDialog_Load(object sender, System.EventArgs e)
		{
            // The window is minimized before the job starts so it stays minimized while the job
            // runs.
            if ( m_bRunMinimized )
            {
                WindowState = FormWindowState.Minimized;
            }
			// Synchronize runs from the Load event, so every property it reads must be set before
			// the dialog is shown. Values set afterwards do not reach this session.
			Synchronize();
		}

		/// <summary>
		/// Called when the user clicks on the cancel button of the dialog
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            // Check if we need to cancel the synchronization object based on the selected slide show type
            if ( m_bProcessing && ( btnCancel.Text == "Cancel" ) )
            {
                // The status line is appended only when a job was actually asked to cancel.
                // Whatever this branch does, the click still closes the dialog with Cancel.
                if ( m_SlideShowDef != null )
                {
                    // Only the synchronizer matching the show's sync type is running a job, so
                    // only that one is told to cancel.
                    switch ( m_SlideShowDef.ShowSyncType )
                    {
                        case SlideShowDef.SyncType.Local:
                            // Cancel the synchronization job in the shlideshow manager synchronization object
                            managerSynchronizer1.Cancel();
                            break;

                        case SlideShowDef.SyncType.Web:
                            // Cancel the synchronization job in the web synchronization object
                            webSynchronizer1.Cancel();
                            break;

                        case SlideShowDef.SyncType.Email:
                            // Cancel the synchronization job in the email synchronization object
                            emailSynchronizer1.Cancel();
                            break;

                        case SlideShowDef.SyncType.Flickr:
                            // Cancel the synchronization job in the flickr synchronization object
                            flickrSynchronizer1.Cancel();
                            break;

                        case SlideShowDef.SyncType.FTP:
                            // Cancel the synchronization job in the ftp synchronization object
                            ftpSynchronizer1.Cancel();
                            break;
                    }
                    
                    // Show that the synchronization was cancelled
                    txtStatus.AppendText( "Synchronization job cancelled\r\n" );
                }
            }

			// Exit the dialog in a unsuccessful state
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

        /// <summary>
        /// Ticks once, 2000 ms after SynchronizationComplete starts the timer when AutoClose is
        /// set. The timer is switched off first so it cannot fire again while the dialog closes.
        /// The dialog then ends with OK rather than Cancel, which tells the caller the job ran to
        /// its end.
        /// </summary>
        private void timerAutoClose_Tick(object sender, System.EventArgs e)
        {
            // Disable the timer
            timerAutoClose.Enabled = false;
            // Close the dialog
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizeDialog));
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.timerAutoClose = new System.Windows.Forms.Timer(this.components);
            this.managerSynchronizer1 = new SimpleSlideShowViewer.ManagerSynchronizer();
            this.webSynchronizer1 = new SimpleSlideShowViewer.WebSynchronizer();
            this.flickrSynchronizer1 = new SimpleSlideShowViewer.FlickrSynchronizer();
            this.emailSynchronizer1 = new SimpleSlideShowViewer.EmailSynchronizer();
            this.ftpSynchronizer1 = new SimpleSlideShowViewer.FtpSynchronizer();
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
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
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
            // timerAutoClose
            // 
            this.timerAutoClose.Interval = 2000;
            this.timerAutoClose.Tick += new System.EventHandler(this.timerAutoClose_Tick);
            // 
            // managerSynchronizer1
            // 
            this.managerSynchronizer1.ApplicationFolder = null;
            this.managerSynchronizer1.CancelButton = null;
            this.managerSynchronizer1.ClientHeight = 0;
            this.managerSynchronizer1.ClientWidth = 0;
            this.managerSynchronizer1.CurrentTDS = SimpleSlideShowViewer.TargetDeviceSize.Unknown;
            this.managerSynchronizer1.ImageStorageFolder = null;
            this.managerSynchronizer1.FirstNewImagePath = "";
            this.managerSynchronizer1.LoadAllShows = false;
            this.managerSynchronizer1.Location = new System.Drawing.Point(38, 274);
            this.managerSynchronizer1.ManifestFileObject = null;
            this.managerSynchronizer1.Name = "managerSynchronizer1";
            this.managerSynchronizer1.NewImageCount = 0;
            this.managerSynchronizer1.Progress = null;
            this.managerSynchronizer1.ProgressText = null;
            this.managerSynchronizer1.Size = new System.Drawing.Size(26, 24);
            this.managerSynchronizer1.SSSManagerPath = "";
            this.managerSynchronizer1.Status = "";
            this.managerSynchronizer1.TabIndex = 8;
            // 
            // webSynchronizer1
            // 
            this.webSynchronizer1.ApplicationFolder = null;
            this.webSynchronizer1.CancelButton = null;
            this.webSynchronizer1.ClientHeight = 0;
            this.webSynchronizer1.ClientWidth = 0;
            this.webSynchronizer1.CurrentTDS = SimpleSlideShowViewer.TargetDeviceSize.Unknown;
            this.webSynchronizer1.ImageStorageFolder = null;
            this.webSynchronizer1.FirstNewImagePath = "";
            this.webSynchronizer1.LoadAllShows = false;
            this.webSynchronizer1.Location = new System.Drawing.Point(12, 275);
            this.webSynchronizer1.ManifestFileObject = null;
            this.webSynchronizer1.Name = "webSynchronizer1";
            this.webSynchronizer1.NewImageCount = 0;
            this.webSynchronizer1.Progress = null;
            this.webSynchronizer1.ProgressText = null;
            this.webSynchronizer1.Size = new System.Drawing.Size(20, 23);
            this.webSynchronizer1.Status = "";
            this.webSynchronizer1.TabIndex = 7;
            // 
            // flickrSynchronizer1
            // 
            this.flickrSynchronizer1.ApplicationFolder = null;
            this.flickrSynchronizer1.CancelButton = null;
            this.flickrSynchronizer1.ClientHeight = 0;
            this.flickrSynchronizer1.ClientWidth = 0;
            this.flickrSynchronizer1.CurrentTDS = SimpleSlideShowViewer.TargetDeviceSize.Unknown;
            this.flickrSynchronizer1.ImageStorageFolder = null;
            this.flickrSynchronizer1.FirstNewImagePath = "";
            this.flickrSynchronizer1.LoadAllShows = false;
            this.flickrSynchronizer1.Location = new System.Drawing.Point(12, 275);
            this.flickrSynchronizer1.ManifestFileObject = null;
            this.flickrSynchronizer1.Name = "flickrSynchronizer1";
            this.flickrSynchronizer1.NewImageCount = 0;
            this.flickrSynchronizer1.Progress = null;
            this.flickrSynchronizer1.ProgressText = null;
            this.flickrSynchronizer1.Size = new System.Drawing.Size(20, 23);
            this.flickrSynchronizer1.Status = "";
            this.flickrSynchronizer1.TabIndex = 7;
            // 
            // emailSynchronizer1
            // 
            this.emailSynchronizer1.ApplicationFolder = null;
            this.emailSynchronizer1.CancelButton = null;
            this.emailSynchronizer1.ClientHeight = 0;
            this.emailSynchronizer1.ClientWidth = 0;
            this.emailSynchronizer1.CurrentTDS = SimpleSlideShowViewer.TargetDeviceSize.Unknown;
            this.emailSynchronizer1.ImageStorageFolder = null;
            this.emailSynchronizer1.FirstNewImagePath = "";
            this.emailSynchronizer1.LoadAllShows = false;
            this.emailSynchronizer1.Location = new System.Drawing.Point(12, 275);
            this.emailSynchronizer1.ManifestFileObject = null;
            this.emailSynchronizer1.Name = "emailSynchronizer1";
            this.emailSynchronizer1.NewImageCount = 0;
            this.emailSynchronizer1.Progress = null;
            this.emailSynchronizer1.ProgressText = null;
            this.emailSynchronizer1.Size = new System.Drawing.Size(20, 23);
            this.emailSynchronizer1.Status = "";
            this.emailSynchronizer1.TabIndex = 7;
            // 
            // ftpSynchronizer1
            // 
            this.ftpSynchronizer1.ApplicationFolder = null;
            this.ftpSynchronizer1.CancelButton = null;
            this.ftpSynchronizer1.ClientHeight = 0;
            this.ftpSynchronizer1.ClientWidth = 0;
            this.ftpSynchronizer1.CurrentTDS = SimpleSlideShowViewer.TargetDeviceSize.Unknown;
            this.ftpSynchronizer1.ImageStorageFolder = null;
            this.ftpSynchronizer1.FirstNewImagePath = "";
            this.ftpSynchronizer1.LoadAllShows = false;
            this.ftpSynchronizer1.Location = new System.Drawing.Point(12, 275);
            this.ftpSynchronizer1.ManifestFileObject = null;
            this.ftpSynchronizer1.Name = "ftpSynchronizer1";
            this.ftpSynchronizer1.NewImageCount = 0;
            this.ftpSynchronizer1.Progress = null;
            this.ftpSynchronizer1.ProgressText = null;
            this.ftpSynchronizer1.Size = new System.Drawing.Size(20, 23);
            this.ftpSynchronizer1.Status = "";
            this.ftpSynchronizer1.TabIndex = 7;
            // 
            // SynchronizeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 311);
            this.Controls.Add(this.managerSynchronizer1);
            this.Controls.Add(this.webSynchronizer1);
            this.Controls.Add(this.flickrSynchronizer1);
            this.Controls.Add(this.emailSynchronizer1);
            this.Controls.Add(this.ftpSynchronizer1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.progressBar2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SynchronizeDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Synchronize";
            this.Load += new System.EventHandler(this.SynchronizeDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Releases the unmanaged resources used by the synchronization job and optionally disposes
		/// or releases the managed resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds the auto-close timer. The synchronizers are child
			// controls, so base.Dispose releases them along with the form.
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
