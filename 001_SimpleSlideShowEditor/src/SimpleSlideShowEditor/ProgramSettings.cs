/*
 * Lets the user edit slide show settings held in a ManifestFile: the local image directory, JPEG
 * compression, which device resolutions to make images for, and how to synchronize (email, FTP,
 * website or Flickr, plus an ActiveSync checkbox). Setting ManifestFileObject builds a private
 * copy of the given manifest from its XML and fills the controls from it; the getter returns that
 * copy. The radio button and checkbox handlers keep the matching group boxes enabled through
 * UpdateControlEnablings. OK checks the required fields, writes the controls back into the copy
 * and closes with DialogResult.OK, while TDSToAdd and TDSToRemove collect the resolution targets
 * to create or delete. Set ManifestFileObject before showing the form, because Load sets the flag
 * that makes changing the Flickr privacy box show a message.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SimpleSlideShowViewer;

namespace SimpleSlideShowEditor
{
	/// <summary>
	/// Summary description for ProgramSettings.
	/// </summary>
	public class ProgramSettings : System.Windows.Forms.Form
	{
        #region Member variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageSynchronization;
        private System.Windows.Forms.TabPage tabPageImageCreation;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkSyncToMobile;
        private System.Windows.Forms.GroupBox groupBoxFTP;
        private System.Windows.Forms.TextBox txtRemotePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblFTPPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.CheckBox chkAnonymous;
        private System.Windows.Forms.Label lblFTPUserName;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxEmail;
        private System.Windows.Forms.TextBox txtSMTPServer;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtEmailPassword;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtEmailUserName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtPOP3Server;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnAdvancedEmailSettings;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button brnBrowse;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtJpegCompression;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TrackBar trackBarJpegCompression;
        private System.Windows.Forms.TextBox txtLocalWorkingDirectory;
        private System.Windows.Forms.Label label20;
        /// <summary>
        /// Item order matters: the item at index i stands for the TargetDeviceSize whose value is i
        /// + 1, so reordering or inserting items in the designer list changes which target each box
        /// means.
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.GroupBox groupBoxFlickr;
        private System.Windows.Forms.TextBox txtFlickrUserName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbSyncEmail;
        private System.Windows.Forms.RadioButton rbSyncWeb;
        private System.Windows.Forms.RadioButton rbSyncViaFlickr;
        private System.Windows.Forms.Button btnFauxEmail;
        private System.Windows.Forms.Button btnFauxFlickr;
        private System.Windows.Forms.Button btnFauxWeb;
        private System.Windows.Forms.RadioButton rbSyncFTP;
        private System.Windows.Forms.Button btnFauxFTP;
        private System.Windows.Forms.GroupBox grpWebsite;
        private System.Windows.Forms.TextBox txtExternalURL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnFauxMobile;
        private System.Windows.Forms.CheckBox chkPublicFlickrImages;
        private System.Windows.Forms.CheckBox chkUsePOP3SPA;
        private System.Windows.Forms.Button btnTestEmailSettings;

		/// <summary>
		/// Targets the user unchecked although the copy reports them in use, after answering Yes.
		/// ItemCheck adds and removes entries, so a target checked again leaves the list. Nothing
		/// here clears it, so it covers the whole time the dialog was open.
		/// </summary>
		private ArrayList m_alTDSToRemove = new ArrayList();
        public ArrayList TDSToRemove
        {
            get { return m_alTDSToRemove; }
        }
        /// <summary>
        /// Checked targets that the copy does not report as in use, rebuilt on each press of OK.
        /// </summary>
        private ArrayList m_alTDSToAdd = new ArrayList();
        public ArrayList TDSToAdd
        {
            get { return m_alTDSToAdd; }
        }
        #endregion

        #region Properties
        private int m_nTabIndex;
        /// <summary>
        /// Setting this also selects that tab; index 0 is Image creation and 1 is Synchronization,
        /// the order the pages are added to tabControl1. The getter returns the last value set, not
        /// the tab the user has since chosen.
        /// </summary>
        public int CurrentTabIndex
        {
            get
            {
                return m_nTabIndex;
            }
            set
            {
                m_nTabIndex = value;
                tabControl1.SelectedIndex = m_nTabIndex;
            }
        }
        
        /// <summary>
        /// Translates between checked list positions and TargetDeviceSize values by an offset of
        /// one: checking the second item, "Desktop PC 1024x768" at index 1, gives the value 2.
        /// </summary>
        public ArrayList TargetDeviceSizes	// this retrieves the target resolutions that were checked
        {																															// off in the user interface
            get
            {
                // Returns null, not an empty list, when nothing is checked; btnOK_Click and
                // CheckFlickrResolutions both test for null.
                if (this.checkedListBox1.CheckedIndices.Count == 0)
                {
                    return null;
                }
                
                ArrayList arrl = new ArrayList();
                for (int i = 0; i < this.checkedListBox1.CheckedIndices.Count; i++)
                {
                    arrl.Add((TargetDeviceSize)(this.checkedListBox1.CheckedIndices[i] + 1));
                }
                return arrl;
            }
            set
            {
                // The setter expects enum member names as strings, not TargetDeviceSize values;
                // each name is parsed and its number minus one picks the item to check. It only
                // checks items and never unchecks one already checked, and Enum.Parse throws on a
                // name the enum lacks.
                ArrayList arrl = value;
                for (int i = 0; i < arrl.Count; i++)
                {
                    TargetDeviceSize tds = (TargetDeviceSize)(Enum.Parse(typeof(TargetDeviceSize), (string)arrl[i]));
                    // Checking an item raises ItemCheck with CurrentValue Unchecked, which only
                    // removes the target from the removal list.
                    this.checkedListBox1.SetItemChecked((int)tds - 1, true);
                }
            }
        }
        #endregion

        #region Constructors and Dispose
        public ProgramSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Email is the default method. Checking it raises rbSyncEmail_CheckedChanged, which
            // sets the enablings, and the ManifestFileObject setter later picks another button if
            // the manifest names one.
            this.rbSyncEmail.Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components are released only on an explicit Dispose, not on the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Web Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettings));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageImageCreation = new System.Windows.Forms.TabPage();
			this.brnBrowse = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label17 = new System.Windows.Forms.Label();
			this.txtJpegCompression = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.trackBarJpegCompression = new System.Windows.Forms.TrackBar();
			this.txtLocalWorkingDirectory = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.tabPageSynchronization = new System.Windows.Forms.TabPage();
			this.btnFauxMobile = new System.Windows.Forms.Button();
			this.grpWebsite = new System.Windows.Forms.GroupBox();
			this.txtExternalURL = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.rbSyncFTP = new System.Windows.Forms.RadioButton();
			this.btnFauxFTP = new System.Windows.Forms.Button();
			this.btnFauxEmail = new System.Windows.Forms.Button();
			this.btnFauxFlickr = new System.Windows.Forms.Button();
			this.btnFauxWeb = new System.Windows.Forms.Button();
			this.groupBoxFlickr = new System.Windows.Forms.GroupBox();
			this.chkPublicFlickrImages = new System.Windows.Forms.CheckBox();
			this.txtFlickrUserName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.rbSyncEmail = new System.Windows.Forms.RadioButton();
			this.rbSyncWeb = new System.Windows.Forms.RadioButton();
			this.rbSyncViaFlickr = new System.Windows.Forms.RadioButton();
			this.groupBoxEmail = new System.Windows.Forms.GroupBox();
			this.chkUsePOP3SPA = new System.Windows.Forms.CheckBox();
			this.btnAdvancedEmailSettings = new System.Windows.Forms.Button();
			this.txtSMTPServer = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtEmailPassword = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtEmailUserName = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtPOP3Server = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.chkSyncToMobile = new System.Windows.Forms.CheckBox();
			this.groupBoxFTP = new System.Windows.Forms.GroupBox();
			this.txtRemotePath = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblFTPPassword = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.chkAnonymous = new System.Windows.Forms.CheckBox();
			this.lblFTPUserName = new System.Windows.Forms.Label();
			this.txtHostName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnTestEmailSettings = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPageImageCreation.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarJpegCompression)).BeginInit();
			this.tabPageSynchronization.SuspendLayout();
			this.grpWebsite.SuspendLayout();
			this.groupBoxFlickr.SuspendLayout();
			this.groupBoxEmail.SuspendLayout();
			this.groupBoxFTP.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageImageCreation);
			this.tabControl1.Controls.Add(this.tabPageSynchronization);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(768, 455);
			this.tabControl1.TabIndex = 2;
			// 
			// tabPageImageCreation
			// 
			this.tabPageImageCreation.Controls.Add(this.brnBrowse);
			this.tabPageImageCreation.Controls.Add(this.label5);
			this.tabPageImageCreation.Controls.Add(this.groupBox3);
			this.tabPageImageCreation.Controls.Add(this.txtLocalWorkingDirectory);
			this.tabPageImageCreation.Controls.Add(this.label20);
			this.tabPageImageCreation.Controls.Add(this.checkedListBox1);
			this.tabPageImageCreation.Location = new System.Drawing.Point(4, 22);
			this.tabPageImageCreation.Name = "tabPageImageCreation";
			this.tabPageImageCreation.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageImageCreation.Size = new System.Drawing.Size(760, 429);
			this.tabPageImageCreation.TabIndex = 1;
			this.tabPageImageCreation.Text = "Image creation";
			this.tabPageImageCreation.UseVisualStyleBackColor = true;
			// 
			// brnBrowse
			// 
			this.brnBrowse.Location = new System.Drawing.Point(259, 17);
			this.brnBrowse.Name = "brnBrowse";
			this.brnBrowse.Size = new System.Drawing.Size(75, 23);
			this.brnBrowse.TabIndex = 1;
			this.brnBrowse.Text = "Browse...";
			this.brnBrowse.UseVisualStyleBackColor = true;
			this.brnBrowse.Click += new System.EventHandler(this.brnBrowse_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 3);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(133, 13);
			this.label5.TabIndex = 17;
			this.label5.Text = "Local image store directory";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label17);
			this.groupBox3.Controls.Add(this.txtJpegCompression);
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.Controls.Add(this.label18);
			this.groupBox3.Controls.Add(this.label19);
			this.groupBox3.Controls.Add(this.trackBarJpegCompression);
			this.groupBox3.Location = new System.Drawing.Point(349, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(396, 118);
			this.groupBox3.TabIndex = 19;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Jpeg compression";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(61, 22);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(144, 13);
			this.label17.TabIndex = 18;
			this.label17.Text = "Compression value (1 to 100)";
			// 
			// txtJpegCompression
			// 
			this.txtJpegCompression.Location = new System.Drawing.Point(9, 19);
			this.txtJpegCompression.Name = "txtJpegCompression";
			this.txtJpegCompression.Size = new System.Drawing.Size(46, 20);
			this.txtJpegCompression.TabIndex = 0;
			this.txtJpegCompression.TextChanged += new System.EventHandler(this.txtJpegCompression_TextChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label16.Location = new System.Drawing.Point(312, 46);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(71, 13);
			this.label16.TabIndex = 16;
			this.label16.Text = "Large file size";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label15.Location = new System.Drawing.Point(321, 94);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(62, 13);
			this.label15.TabIndex = 15;
			this.label15.Text = "High quality";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label18.Location = new System.Drawing.Point(6, 94);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(60, 13);
			this.label18.TabIndex = 14;
			this.label18.Text = "Low quality";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label19.Location = new System.Drawing.Point(6, 46);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(69, 13);
			this.label19.TabIndex = 13;
			this.label19.Text = "Small file size";
			// 
			// trackBarJpegCompression
			// 
			this.trackBarJpegCompression.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.trackBarJpegCompression.LargeChange = 10;
			this.trackBarJpegCompression.Location = new System.Drawing.Point(6, 62);
			this.trackBarJpegCompression.Maximum = 100;
			this.trackBarJpegCompression.Minimum = 1;
			this.trackBarJpegCompression.Name = "trackBarJpegCompression";
			this.trackBarJpegCompression.Size = new System.Drawing.Size(385, 45);
			this.trackBarJpegCompression.SmallChange = 5;
			this.trackBarJpegCompression.TabIndex = 1;
			this.trackBarJpegCompression.TickFrequency = 10;
			this.trackBarJpegCompression.Value = 1;
			this.trackBarJpegCompression.Scroll += new System.EventHandler(this.trackBarJpegCompression_Scroll);
			// 
			// txtLocalWorkingDirectory
			// 
			this.txtLocalWorkingDirectory.Location = new System.Drawing.Point(6, 19);
			this.txtLocalWorkingDirectory.Name = "txtLocalWorkingDirectory";
			this.txtLocalWorkingDirectory.Size = new System.Drawing.Size(247, 20);
			this.txtLocalWorkingDirectory.TabIndex = 0;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(6, 50);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(200, 13);
			this.label20.TabIndex = 15;
			this.label20.Text = "Supported devices and target resolutions";
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Items.AddRange(new object[] {
            "Desktop PC 800x600",
            "Desktop PC 1024x768",
            "Desktop PC 1280x1024",
            "Desktop PC 1600x1200",
            "Pocket PC 240x320 (Portrait orientation)",
            "Pocket PC 320x240 (Landscape orientation)",
            "Pocket PC 240x240 (Square orientation)",
            "Pocket PC 480x640 (Portrait orientation)",
            "Pocket PC 640x480 (Landscape orientation)",
            "Pocket PC 480x480 (Square orientation)",
            "Smartphone 176x220",
            "Smartphone 352x440"});
			this.checkedListBox1.Location = new System.Drawing.Point(6, 68);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(328, 349);
			this.checkedListBox1.TabIndex = 2;
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			this.checkedListBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkedListBox1_MouseUp);
			// 
			// tabPageSynchronization
			// 
			this.tabPageSynchronization.Controls.Add(this.btnFauxMobile);
			this.tabPageSynchronization.Controls.Add(this.grpWebsite);
			this.tabPageSynchronization.Controls.Add(this.rbSyncFTP);
			this.tabPageSynchronization.Controls.Add(this.btnFauxFTP);
			this.tabPageSynchronization.Controls.Add(this.btnFauxEmail);
			this.tabPageSynchronization.Controls.Add(this.btnFauxFlickr);
			this.tabPageSynchronization.Controls.Add(this.btnFauxWeb);
			this.tabPageSynchronization.Controls.Add(this.groupBoxFlickr);
			this.tabPageSynchronization.Controls.Add(this.rbSyncEmail);
			this.tabPageSynchronization.Controls.Add(this.rbSyncWeb);
			this.tabPageSynchronization.Controls.Add(this.rbSyncViaFlickr);
			this.tabPageSynchronization.Controls.Add(this.groupBoxEmail);
			this.tabPageSynchronization.Controls.Add(this.chkSyncToMobile);
			this.tabPageSynchronization.Controls.Add(this.groupBoxFTP);
			this.tabPageSynchronization.Location = new System.Drawing.Point(4, 22);
			this.tabPageSynchronization.Name = "tabPageSynchronization";
			this.tabPageSynchronization.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSynchronization.Size = new System.Drawing.Size(760, 429);
			this.tabPageSynchronization.TabIndex = 0;
			this.tabPageSynchronization.Text = "Synchronization";
			this.tabPageSynchronization.UseVisualStyleBackColor = true;
			// 
			// btnFauxMobile
			// 
			this.btnFauxMobile.FlatAppearance.BorderSize = 0;
			this.btnFauxMobile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFauxMobile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFauxMobile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFauxMobile.Image = ((System.Drawing.Image)(resources.GetObject("btnFauxMobile.Image")));
			this.btnFauxMobile.Location = new System.Drawing.Point(417, 30);
			this.btnFauxMobile.Name = "btnFauxMobile";
			this.btnFauxMobile.Size = new System.Drawing.Size(64, 64);
			this.btnFauxMobile.TabIndex = 23;
			this.btnFauxMobile.UseVisualStyleBackColor = true;
			// 
			// grpWebsite
			// 
			this.grpWebsite.Controls.Add(this.txtExternalURL);
			this.grpWebsite.Controls.Add(this.label2);
			this.grpWebsite.Location = new System.Drawing.Point(487, 253);
			this.grpWebsite.Name = "grpWebsite";
			this.grpWebsite.Size = new System.Drawing.Size(264, 64);
			this.grpWebsite.TabIndex = 22;
			this.grpWebsite.TabStop = false;
			this.grpWebsite.Text = "External web address";
			// 
			// txtExternalURL
			// 
			this.txtExternalURL.Location = new System.Drawing.Point(9, 32);
			this.txtExternalURL.Name = "txtExternalURL";
			this.txtExternalURL.Size = new System.Drawing.Size(247, 20);
			this.txtExternalURL.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(182, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Slide show URL used by subscribers:";
			// 
			// rbSyncFTP
			// 
			this.rbSyncFTP.AutoSize = true;
			this.rbSyncFTP.Location = new System.Drawing.Point(6, 232);
			this.rbSyncFTP.Name = "rbSyncFTP";
			this.rbSyncFTP.Size = new System.Drawing.Size(192, 17);
			this.rbSyncFTP.TabIndex = 1;
			this.rbSyncFTP.TabStop = true;
			this.rbSyncFTP.Text = "Synchronize through an FTP server";
			this.rbSyncFTP.UseVisualStyleBackColor = true;
            this.rbSyncFTP.CheckedChanged += new System.EventHandler(this.rbSyncFTP_CheckedChanged);
			// 
			// btnFauxFTP
			// 
			this.btnFauxFTP.FlatAppearance.BorderSize = 0;
			this.btnFauxFTP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFauxFTP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFauxFTP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFauxFTP.Image = ((System.Drawing.Image)(resources.GetObject("btnFauxFTP.Image")));
			this.btnFauxFTP.Location = new System.Drawing.Point(6, 255);
			this.btnFauxFTP.Name = "btnFauxFTP";
			this.btnFauxFTP.Size = new System.Drawing.Size(64, 64);
			this.btnFauxFTP.TabIndex = 20;
			this.btnFauxFTP.UseVisualStyleBackColor = true;
			// 
			// btnFauxEmail
			// 
			this.btnFauxEmail.FlatAppearance.BorderSize = 0;
			this.btnFauxEmail.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFauxEmail.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFauxEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFauxEmail.Image = ((System.Drawing.Image)(resources.GetObject("btnFauxEmail.Image")));
			this.btnFauxEmail.Location = new System.Drawing.Point(6, 29);
			this.btnFauxEmail.Name = "btnFauxEmail";
			this.btnFauxEmail.Size = new System.Drawing.Size(64, 64);
			this.btnFauxEmail.TabIndex = 19;
			this.btnFauxEmail.UseVisualStyleBackColor = true;
			// 
			// btnFauxFlickr
			// 
			this.btnFauxFlickr.FlatAppearance.BorderSize = 0;
			this.btnFauxFlickr.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFauxFlickr.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFauxFlickr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFauxFlickr.Image = ((System.Drawing.Image)(resources.GetObject("btnFauxFlickr.Image")));
			this.btnFauxFlickr.Location = new System.Drawing.Point(417, 132);
			this.btnFauxFlickr.Name = "btnFauxFlickr";
			this.btnFauxFlickr.Size = new System.Drawing.Size(64, 64);
			this.btnFauxFlickr.TabIndex = 18;
			this.btnFauxFlickr.UseVisualStyleBackColor = true;
			// 
			// btnFauxWeb
			// 
			this.btnFauxWeb.FlatAppearance.BorderSize = 0;
			this.btnFauxWeb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFauxWeb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFauxWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFauxWeb.Image = ((System.Drawing.Image)(resources.GetObject("btnFauxWeb.Image")));
			this.btnFauxWeb.Location = new System.Drawing.Point(417, 253);
			this.btnFauxWeb.Name = "btnFauxWeb";
			this.btnFauxWeb.Size = new System.Drawing.Size(64, 64);
			this.btnFauxWeb.TabIndex = 17;
			this.btnFauxWeb.UseVisualStyleBackColor = true;
			// 
			// groupBoxFlickr
			// 
			this.groupBoxFlickr.Controls.Add(this.chkPublicFlickrImages);
			this.groupBoxFlickr.Controls.Add(this.txtFlickrUserName);
			this.groupBoxFlickr.Controls.Add(this.label3);
			this.groupBoxFlickr.Location = new System.Drawing.Point(487, 132);
			this.groupBoxFlickr.Name = "groupBoxFlickr";
			this.groupBoxFlickr.Size = new System.Drawing.Size(264, 84);
			this.groupBoxFlickr.TabIndex = 13;
			this.groupBoxFlickr.TabStop = false;
			this.groupBoxFlickr.Text = "Flickr settings";
			// 
			// chkPublicFlickrImages
			// 
			this.chkPublicFlickrImages.AutoSize = true;
			this.chkPublicFlickrImages.Location = new System.Drawing.Point(9, 59);
			this.chkPublicFlickrImages.Name = "chkPublicFlickrImages";
			this.chkPublicFlickrImages.Size = new System.Drawing.Size(172, 17);
			this.chkPublicFlickrImages.TabIndex = 1;
			this.chkPublicFlickrImages.Text = "Make slide show images public";
			this.chkPublicFlickrImages.UseVisualStyleBackColor = true;
			this.chkPublicFlickrImages.CheckedChanged += new System.EventHandler(this.chkPublicFlickrImages_CheckedChanged);
			// 
			// txtFlickrUserName
			// 
			this.txtFlickrUserName.Location = new System.Drawing.Point(9, 32);
			this.txtFlickrUserName.Name = "txtFlickrUserName";
			this.txtFlickrUserName.Size = new System.Drawing.Size(247, 20);
			this.txtFlickrUserName.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Your Flickr user name:";
			// 
			// rbSyncEmail
			// 
			this.rbSyncEmail.AutoSize = true;
			this.rbSyncEmail.Location = new System.Drawing.Point(6, 6);
			this.rbSyncEmail.Name = "rbSyncEmail";
			this.rbSyncEmail.Size = new System.Drawing.Size(149, 17);
			this.rbSyncEmail.TabIndex = 0;
			this.rbSyncEmail.TabStop = true;
			this.rbSyncEmail.Text = "Synchronize through email";
			this.rbSyncEmail.UseVisualStyleBackColor = true;
            this.rbSyncEmail.CheckedChanged += new System.EventHandler(this.rbSyncEmail_CheckedChanged);
			// 
			// rbSyncWeb
			// 
			this.rbSyncWeb.AutoSize = true;
			this.rbSyncWeb.Location = new System.Drawing.Point(417, 230);
			this.rbSyncWeb.Name = "rbSyncWeb";
			this.rbSyncWeb.Size = new System.Drawing.Size(170, 17);
			this.rbSyncWeb.TabIndex = 4;
			this.rbSyncWeb.TabStop = true;
			this.rbSyncWeb.Text = "Synchronize through a website";
			this.rbSyncWeb.UseVisualStyleBackColor = true;
            this.rbSyncWeb.CheckedChanged += new System.EventHandler(this.rbSyncWeb_CheckedChanged);
			// 
			// rbSyncViaFlickr
			// 
			this.rbSyncViaFlickr.AutoSize = true;
			this.rbSyncViaFlickr.Location = new System.Drawing.Point(417, 109);
			this.rbSyncViaFlickr.Name = "rbSyncViaFlickr";
			this.rbSyncViaFlickr.Size = new System.Drawing.Size(237, 17);
			this.rbSyncViaFlickr.TabIndex = 3;
			this.rbSyncViaFlickr.TabStop = true;
			this.rbSyncViaFlickr.Text = "Synchronize through your Flickr(TM) account";
			this.rbSyncViaFlickr.UseVisualStyleBackColor = true;
            this.rbSyncViaFlickr.CheckedChanged += new System.EventHandler(this.rbSyncViaFlickr_CheckedChanged);
			// 
			// groupBoxEmail
			// 
			this.groupBoxEmail.Controls.Add(this.btnTestEmailSettings);
			this.groupBoxEmail.Controls.Add(this.chkUsePOP3SPA);
			this.groupBoxEmail.Controls.Add(this.btnAdvancedEmailSettings);
			this.groupBoxEmail.Controls.Add(this.txtSMTPServer);
			this.groupBoxEmail.Controls.Add(this.label9);
			this.groupBoxEmail.Controls.Add(this.txtEmailPassword);
			this.groupBoxEmail.Controls.Add(this.label6);
			this.groupBoxEmail.Controls.Add(this.txtEmailUserName);
			this.groupBoxEmail.Controls.Add(this.label7);
			this.groupBoxEmail.Controls.Add(this.txtPOP3Server);
			this.groupBoxEmail.Controls.Add(this.label8);
			this.groupBoxEmail.Location = new System.Drawing.Point(76, 29);
			this.groupBoxEmail.Name = "groupBoxEmail";
			this.groupBoxEmail.Size = new System.Drawing.Size(325, 197);
			this.groupBoxEmail.TabIndex = 9;
			this.groupBoxEmail.TabStop = false;
			this.groupBoxEmail.Text = "Email connections settings";
			// 
			// chkUsePOP3SPA
			// 
			this.chkUsePOP3SPA.AutoSize = true;
			this.chkUsePOP3SPA.Location = new System.Drawing.Point(9, 140);
			this.chkUsePOP3SPA.Name = "chkUsePOP3SPA";
			this.chkUsePOP3SPA.Size = new System.Drawing.Size(225, 17);
			this.chkUsePOP3SPA.TabIndex = 4;
			this.chkUsePOP3SPA.Text = "Log on with Secure Password Auth. (SPA)";
			this.chkUsePOP3SPA.UseVisualStyleBackColor = true;
			// 
			// btnAdvancedEmailSettings
			// 
			this.btnAdvancedEmailSettings.Location = new System.Drawing.Point(240, 136);
			this.btnAdvancedEmailSettings.Name = "btnAdvancedEmailSettings";
			this.btnAdvancedEmailSettings.Size = new System.Drawing.Size(75, 23);
			this.btnAdvancedEmailSettings.TabIndex = 5;
			this.btnAdvancedEmailSettings.Text = "Advanced...";
			this.btnAdvancedEmailSettings.UseVisualStyleBackColor = true;
			this.btnAdvancedEmailSettings.Click += new System.EventHandler(this.btnAdvancedEmailSettings_Click);
			// 
			// txtSMTPServer
			// 
			this.txtSMTPServer.Location = new System.Drawing.Point(9, 71);
			this.txtSMTPServer.Name = "txtSMTPServer";
			this.txtSMTPServer.Size = new System.Drawing.Size(306, 20);
			this.txtSMTPServer.TabIndex = 1;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 55);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(145, 13);
			this.label9.TabIndex = 9;
			this.label9.Text = "Outgoing mail server (SMTP):";
			// 
			// txtEmailPassword
			// 
			this.txtEmailPassword.Location = new System.Drawing.Point(165, 110);
			this.txtEmailPassword.Name = "txtEmailPassword";
			this.txtEmailPassword.PasswordChar = '*';
			this.txtEmailPassword.Size = new System.Drawing.Size(150, 20);
			this.txtEmailPassword.TabIndex = 3;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(162, 94);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 13);
			this.label6.TabIndex = 5;
			this.label6.Text = "Password:";
			// 
			// txtEmailUserName
			// 
			this.txtEmailUserName.Location = new System.Drawing.Point(9, 110);
			this.txtEmailUserName.Name = "txtEmailUserName";
			this.txtEmailUserName.Size = new System.Drawing.Size(150, 20);
			this.txtEmailUserName.TabIndex = 2;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 94);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(61, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "User name:";
			// 
			// txtPOP3Server
			// 
			this.txtPOP3Server.Location = new System.Drawing.Point(9, 32);
			this.txtPOP3Server.Name = "txtPOP3Server";
			this.txtPOP3Server.Size = new System.Drawing.Size(306, 20);
			this.txtPOP3Server.TabIndex = 0;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(143, 13);
			this.label8.TabIndex = 0;
			this.label8.Text = "Incoming mail server (POP3):";
			// 
			// chkSyncToMobile
			// 
			this.chkSyncToMobile.AutoSize = true;
			this.chkSyncToMobile.Location = new System.Drawing.Point(417, 7);
			this.chkSyncToMobile.Name = "chkSyncToMobile";
			this.chkSyncToMobile.Size = new System.Drawing.Size(260, 17);
			this.chkSyncToMobile.TabIndex = 2;
			this.chkSyncToMobile.Text = "Synchronize to mobile device through ActiveSync";
			this.chkSyncToMobile.UseVisualStyleBackColor = true;
            this.chkSyncToMobile.CheckedChanged += new System.EventHandler(this.chkSyncToMobile_CheckedChanged);
			// 
			// groupBoxFTP
			// 
			this.groupBoxFTP.Controls.Add(this.txtRemotePath);
			this.groupBoxFTP.Controls.Add(this.label4);
			this.groupBoxFTP.Controls.Add(this.txtPassword);
			this.groupBoxFTP.Controls.Add(this.lblFTPPassword);
			this.groupBoxFTP.Controls.Add(this.txtUserName);
			this.groupBoxFTP.Controls.Add(this.chkAnonymous);
			this.groupBoxFTP.Controls.Add(this.lblFTPUserName);
			this.groupBoxFTP.Controls.Add(this.txtHostName);
			this.groupBoxFTP.Controls.Add(this.label1);
			this.groupBoxFTP.Location = new System.Drawing.Point(76, 255);
			this.groupBoxFTP.Name = "groupBoxFTP";
			this.groupBoxFTP.Size = new System.Drawing.Size(325, 164);
			this.groupBoxFTP.TabIndex = 1;
			this.groupBoxFTP.TabStop = false;
			this.groupBoxFTP.Text = "FTP connections settings (for web and FTP synchronization)";
			// 
			// txtRemotePath
			// 
			this.txtRemotePath.Location = new System.Drawing.Point(9, 133);
			this.txtRemotePath.Name = "txtRemotePath";
			this.txtRemotePath.Size = new System.Drawing.Size(306, 20);
			this.txtRemotePath.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 117);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(71, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Remote path:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(165, 94);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(150, 20);
			this.txtPassword.TabIndex = 3;
			// 
			// lblFTPPassword
			// 
			this.lblFTPPassword.AutoSize = true;
			this.lblFTPPassword.Location = new System.Drawing.Point(162, 78);
			this.lblFTPPassword.Name = "lblFTPPassword";
			this.lblFTPPassword.Size = new System.Drawing.Size(56, 13);
			this.lblFTPPassword.TabIndex = 5;
			this.lblFTPPassword.Text = "Password:";
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(9, 94);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(150, 20);
			this.txtUserName.TabIndex = 2;
			// 
			// chkAnonymous
			// 
			this.chkAnonymous.AutoSize = true;
			this.chkAnonymous.Location = new System.Drawing.Point(9, 58);
			this.chkAnonymous.Name = "chkAnonymous";
			this.chkAnonymous.Size = new System.Drawing.Size(81, 17);
			this.chkAnonymous.TabIndex = 1;
			this.chkAnonymous.Text = "Anonymous";
			this.chkAnonymous.UseVisualStyleBackColor = true;
			this.chkAnonymous.CheckedChanged += new System.EventHandler(this.chkAnonymous_CheckedChanged);
			// 
			// lblFTPUserName
			// 
			this.lblFTPUserName.AutoSize = true;
			this.lblFTPUserName.Location = new System.Drawing.Point(6, 78);
			this.lblFTPUserName.Name = "lblFTPUserName";
			this.lblFTPUserName.Size = new System.Drawing.Size(61, 13);
			this.lblFTPUserName.TabIndex = 2;
			this.lblFTPUserName.Text = "User name:";
			// 
			// txtHostName
			// 
			this.txtHostName.Location = new System.Drawing.Point(9, 32);
			this.txtHostName.Name = "txtHostName";
			this.txtHostName.Size = new System.Drawing.Size(306, 20);
			this.txtHostName.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Server:";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(705, 473);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(624, 473);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label10.Location = new System.Drawing.Point(233, 94);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(62, 13);
			this.label10.TabIndex = 15;
			this.label10.Text = "High quality";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label11.Location = new System.Drawing.Point(224, 46);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(71, 13);
			this.label11.TabIndex = 16;
			this.label11.Text = "Large file size";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(61, 22);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(144, 13);
			this.label12.TabIndex = 18;
			this.label12.Text = "Compression value (1 to 100)";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label13.Location = new System.Drawing.Point(6, 94);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(60, 13);
			this.label13.TabIndex = 14;
			this.label13.Text = "Low quality";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label14.Location = new System.Drawing.Point(6, 46);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(69, 13);
			this.label14.TabIndex = 13;
			this.label14.Text = "Small file size";
			// 
			// btnTestEmailSettings
			// 
			this.btnTestEmailSettings.Location = new System.Drawing.Point(201, 163);
			this.btnTestEmailSettings.Name = "btnTestEmailSettings";
			this.btnTestEmailSettings.Size = new System.Drawing.Size(114, 23);
			this.btnTestEmailSettings.TabIndex = 10;
			this.btnTestEmailSettings.Text = "Test email settings...";
			this.btnTestEmailSettings.UseVisualStyleBackColor = true;
			this.btnTestEmailSettings.Click += new System.EventHandler(this.btnTestEmailSettings_Click);
			// 
			// ProgramSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 508);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgramSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SimpleSlideShow Settings";
			this.Load += new System.EventHandler(this.ProgramSettings_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPageImageCreation.ResumeLayout(false);
			this.tabPageImageCreation.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarJpegCompression)).EndInit();
			this.tabPageSynchronization.ResumeLayout(false);
			this.tabPageSynchronization.PerformLayout();
			this.grpWebsite.ResumeLayout(false);
			this.grpWebsite.PerformLayout();
			this.groupBoxFlickr.ResumeLayout(false);
			this.groupBoxFlickr.PerformLayout();
			this.groupBoxEmail.ResumeLayout(false);
			this.groupBoxEmail.PerformLayout();
			this.groupBoxFTP.ResumeLayout(false);
			this.groupBoxFTP.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void chkAnonymous_CheckedChanged(object sender, System.EventArgs e)
		{
			// Anonymous FTP needs no credentials, so the user name and password boxes and their
			// labels are greyed out; their text is kept and is still written to the copy on OK.
			this.txtUserName.Enabled = !this.chkAnonymous.Checked;
			this.txtPassword.Enabled = !this.chkAnonymous.Checked;
			this.lblFTPUserName.Enabled = !this.chkAnonymous.Checked;
			this.lblFTPPassword.Enabled = !this.chkAnonymous.Checked;
		}

		private void brnBrowse_Click(object sender, System.EventArgs e)
		{
			this.folderBrowserDialog1.Description = "Please select or create a folder on your computer where SimpleSlideShow" +
				" can store the images it makes.";
			// On Cancel the text box keeps its previous path.
			if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				this.txtLocalWorkingDirectory.Text = this.folderBrowserDialog1.SelectedPath;
			}
		}

		/// <summary>
		/// ItemCheck fires before the state changes, so CurrentValue Checked means the item is
		/// being unchecked. Nothing is tracked until ManifestFileObject has been set.
		/// </summary>
		private void checkedListBox1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (this.ManifestFileObject != null)
			{
				if (e.CurrentValue == CheckState.Checked)
				{
					// Maps the selected row to its target with the same offset of one that
					// TargetDeviceSizes uses.
					TargetDeviceSize tdsThisOne = (TargetDeviceSize)(this.checkedListBox1.SelectedIndex + 1);
					// Only targets the copy reports in use ask for confirmation; unchecking an
					// unused target is not recorded at all.
					if (this.ManifestFileObject.IsTargetDeviceSizeInUse(tdsThisOne))
					{
						if (MessageBox.Show("This device target is in use and may have image files associated with it." +
							"\nIf you uncheck this device target, all directories and images for this" +
							" device will be removed." +
							"\nAre you sure you wish to continue?",
							"Permanently delete files for device target: " + tdsThisOne.ToString(),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) == DialogResult.No)
						{
							// Answering No cancels the uncheck by restoring the new value, and
							// drops any earlier Yes for this target from the removal list.
							e.NewValue = CheckState.Checked;
							// remove the target device from the list of target devices to remove, if it's in the list
							for (int i = 0; i < this.m_alTDSToRemove.Count; i++)
							{
								if ((TargetDeviceSize)this.m_alTDSToRemove[i] == tdsThisOne)
								{
									this.m_alTDSToRemove.RemoveAt(i);
									break;
								}
							}
						}
						else	// user clicked Yes
						{
							// Yes queues the target for removal; TDSToRemove exposes this list
							// once the dialog has closed.
							this.m_alTDSToRemove.Add(tdsThisOne);
						}
					}
				}
				else
				{
					// A target checked again is no longer to be removed.
					this.m_alTDSToRemove.Remove((TargetDeviceSize)(e.Index + 1));
				}
			}
		}

		/// <summary>
		/// Compression value kept within 1 to 100, the slider's range. It starts at 75 and falls
		/// back to 75 whenever the text cannot be parsed.
		/// </summary>
		private int m_nJpegCompression = 75;
		private void txtJpegCompression_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Out of range numbers are clamped, but the text box keeps what was typed:
				// entering 150 stores 100 and moves the slider to 100 while the box still shows
				// 150.
				this.m_nJpegCompression = int.Parse(this.txtJpegCompression.Text);
				if (this.m_nJpegCompression > 100)
				{
					this.m_nJpegCompression = 100;
				}
				if (this.m_nJpegCompression < 1)
				{
					this.m_nJpegCompression = 1;
				}
			}
			catch
			{
				// A parse failure, such as empty text or letters, falls back to 75. Rewriting the
				// text raises this handler again, which parses "75" and succeeds, so the recursion
				// stops after one step.
				this.m_nJpegCompression = 75;
				this.txtJpegCompression.Text = this.m_nJpegCompression.ToString();
			}
			// The value here is always within 1 to 100, so setting the slider cannot go outside
			// its range.
			this.trackBarJpegCompression.Value = this.m_nJpegCompression;
		}

        /// <summary>
        /// This stops at the first empty required field for the selected method, shows one message,
        /// and returns false. FTP needs a user name and password unless Anonymous is checked. Web
        /// needs the FTP fields plus a URL. Flickr needs only a user name.
        /// The mobile checkbox needs nothing.
        /// </summary>
        private bool ValidateSyncSettings()
        {
            // Only one of these radio buttons can be checked, so at most one branch runs. Fields
            // are tested for length only, so a value of spaces passes.
            if (this.rbSyncEmail.Checked)
            {
                if (txtPOP3Server.Text.Length == 0)
                {
                    MessageBox.Show("Please enter the address of your POP3 server.", "POP3 server address needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (this.txtSMTPServer.Text.Length == 0)
                {
                    MessageBox.Show("Please enter the address of your SMTP server.", "SMTP server address needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (this.txtEmailUserName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your email account user name.", "Email account user name needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (this.txtEmailPassword.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your email account password.", "Email account password needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            else if (this.rbSyncFTP.Checked)
            {
                if (this.txtHostName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter the address of your FTP server.", "FTP server address needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!this.chkAnonymous.Checked && this.txtUserName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your FTP account user name.", "FTP account user name needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!this.chkAnonymous.Checked && this.txtPassword.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your FTP account password.", "FTP account password needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            else if (this.rbSyncWeb.Checked)
            {
                if (this.txtHostName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter the address of your FTP server.", "FTP server address needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!this.chkAnonymous.Checked && this.txtUserName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your FTP account user name.", "FTP account user name needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!this.chkAnonymous.Checked && this.txtPassword.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your FTP account password.", "FTP account password needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (this.txtExternalURL.Text.Length == 0)
                {
                    MessageBox.Show("Please enter the web URL at which your slide show can be accessed.",
                        "Web URL needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            else if (this.rbSyncViaFlickr.Checked)
            {
                if (this.txtFlickrUserName.Text.Length == 0)
                {
                    MessageBox.Show("Please enter your Flickr(TM) user name.", "Flickr(TM) user name needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            // With no method button checked, no field is required.
            return true;
        }

        /// <summary>
        /// The checks run in a fixed order: directory, then at least one target, then the sync
        /// fields. Any failure returns without setting DialogResult, so the dialog stays open with
        /// the user's edits.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
			if (this.txtLocalWorkingDirectory.Text.Length == 0)
			{
				MessageBox.Show("Please select a directory on your computer where the SimpleSlideShow Manager " +
					"will store images.", "Local image store directory needed",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (this.TargetDeviceSizes == null || this.TargetDeviceSizes.Count == 0)
			{
				MessageBox.Show("Please select at least one target resolution for which SimpleSlideShow Manager " +
					"will make images.", "Select target resolution(s)",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// These two values reach the copy before ValidateSyncSettings runs, so they stay in
			// the copy even when the sync check then fails.
			this.m_ManifestCopy.WorkingDirectory = this.txtLocalWorkingDirectory.Text;
			this.m_ManifestCopy.JpegCompression = this.m_nJpegCompression;

			// The list is rebuilt on each press of OK, so a target queued by a press that failed a
			// check below and unchecked since is not made.
			this.m_alTDSToAdd.Clear();
			if (this.TargetDeviceSizes != null)
			{
				foreach (TargetDeviceSize tds in this.TargetDeviceSizes)
				{
					// For example, with 800x600 already in use and 1024x768 newly checked, only
					// 1024x768 goes into TDSToAdd.
					if (! this.m_ManifestCopy.IsTargetDeviceSizeInUse(tds))
					{
						this.m_alTDSToAdd.Add(tds);
					}
				}
			}

            if (!this.ValidateSyncSettings())
            {
                return;
            }

			// The four method buttons share one container, so at most one of these four flags is
			// true; the ActiveSync flag is set on its own.
			this.m_ManifestCopy.SyncViaActiveSync = this.chkSyncToMobile.Checked;
			this.m_ManifestCopy.SyncViaFTP = this.rbSyncFTP.Checked;
			this.m_ManifestCopy.SyncViaWeb = this.rbSyncWeb.Checked;
			this.m_ManifestCopy.SyncViaFlickr = this.rbSyncViaFlickr.Checked;
			this.m_ManifestCopy.SyncViaEmail = this.rbSyncEmail.Checked;
			// Fields of every method are saved, not just those of the selected one, so switching
			// methods later keeps earlier entries.
			this.m_ManifestCopy.FTPServer = this.txtHostName.Text;
			this.m_ManifestCopy.FTPUserName = this.txtUserName.Text;
			this.m_ManifestCopy.FTPPassword = this.txtPassword.Text;
			this.m_ManifestCopy.FTPRemotePath = this.txtRemotePath.Text;
			this.m_ManifestCopy.FTPAnonymous = this.chkAnonymous.Checked;
			this.m_ManifestCopy.WebAddress = this.txtExternalURL.Text;
			this.m_ManifestCopy.FlickrUserName = this.txtFlickrUserName.Text;
			this.m_ManifestCopy.PublicFlickrImages = this.chkPublicFlickrImages.Checked;
			this.m_ManifestCopy.POP3Server = this.txtPOP3Server.Text;
			this.m_ManifestCopy.UsePOP3SPA = this.chkUsePOP3SPA.Checked;
			this.m_ManifestCopy.SMTPServer = this.txtSMTPServer.Text;
			this.m_ManifestCopy.EmailPassword = this.txtEmailPassword.Text;
			this.m_ManifestCopy.EmailUserName = this.txtEmailUserName.Text;
			// Setting DialogResult on a modal form closes it; the Cancel button does the same
			// through the DialogResult set in the designer.
			this.DialogResult = DialogResult.OK;
		}

		private void trackBarJpegCompression_Scroll(object sender, System.EventArgs e)
		{
			// Setting the text raises txtJpegCompression_TextChanged, which parses it back and
			// sets the slider to the same value.
			this.txtJpegCompression.Text = this.trackBarJpegCompression.Value.ToString();
		}

        private void UpdateControlEnablings()
        {
			// Each method's group box and icon button are enabled only while its radio button is
			// checked.
			this.groupBoxFTP.Enabled = this.btnFauxFTP.Enabled = this.rbSyncFTP.Checked;
            this.grpWebsite.Enabled = this.btnFauxWeb.Enabled = this.rbSyncWeb.Checked;
            // Website sync also uses the FTP fields, which ValidateSyncSettings checks for it, so
            // the FTP group is enabled again after the line above turned it off.
            if (this.rbSyncWeb.Checked)
            {
                this.groupBoxFTP.Enabled = true;
            }
            this.groupBoxFlickr.Enabled = this.btnFauxFlickr.Enabled = this.rbSyncViaFlickr.Checked;
            this.groupBoxEmail.Enabled = this.btnFauxEmail.Enabled = this.rbSyncEmail.Checked;
            this.btnFauxMobile.Enabled = this.chkSyncToMobile.Checked;
        }

        private void rbSyncWeb_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlEnablings();
        }

        /// <summary>
        /// Warns only when Flickr is selected and two or more targets are checked; it changes no
        /// setting.
        /// </summary>
        private void CheckFlickrResolutions()
        {
            // Read once, because the property builds a new list on each call.
            ArrayList sizes = this.TargetDeviceSizes;
            if (this.rbSyncViaFlickr.Checked && sizes != null && sizes.Count > 1)
            {
                MessageBox.Show("Flickr synchronization only allows one target resolution.\nPlease select only one on the \"Image creation\" tab.",
                    "Flickr target resolutions",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void rbSyncViaFlickr_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlEnablings();
            this.CheckFlickrResolutions();
        }

        private void rbSyncEmail_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlEnablings();
        }

		private void rbSyncFTP_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateControlEnablings();
		}

        private void chkSyncToMobile_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlEnablings();
        }

        private void checkedListBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The check runs on MouseUp instead of in ItemCheck, which fires before CheckedIndices
            // changes.
            this.CheckFlickrResolutions();
        }

        private void chkPublicFlickrImages_CheckedChanged(object sender, System.EventArgs e)
        {
            // Shown only after Load and only when the copy already has images, so filling the box
            // from ManifestFileObject before the form is shown stays silent.
            if (this.m_ManifestCopy.Images.Count > 0 && this.bLoaded)
            {
                MessageBox.Show("Your Flickr slide show already contains images.\nThis security change will only be applied to new slide show images.",
                    "Flickr security policy change",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Changes made before Load, such as in the ManifestFileObject setter, see false here.
        /// </summary>
        private bool bLoaded = false;   // used to avoid messages in dialogues while loading
        private void ProgramSettings_Load(object sender, System.EventArgs e)
        {
			this.bLoaded = true;
        }

		private void btnAdvancedEmailSettings_Click(object sender, System.EventArgs e)
		{
			AdvancedEmailSettings aes = new AdvancedEmailSettings();
			// The advanced dialog receives the working copy, so its changes land in the copy this
			// dialog returns, not in the original manifest.
			aes.ManifestFileObject = this.ManifestFileObject;
			aes.ShowDialog();
			aes.Dispose();
		}

		private void btnTestEmailSettings_Click(object sender, System.EventArgs e)
		{
			TestEmailSettings tes = new TestEmailSettings();
			// temporarily update some settings before sharing with dialog
			this.m_ManifestCopy.POP3Server = this.txtPOP3Server.Text;
			this.m_ManifestCopy.UsePOP3SPA = this.chkUsePOP3SPA.Checked;
			this.m_ManifestCopy.SMTPServer = this.txtSMTPServer.Text;
			this.m_ManifestCopy.EmailPassword = this.txtEmailPassword.Text;
			this.m_ManifestCopy.EmailUserName = this.txtEmailUserName.Text;
			// The current email fields were written into the copy just above, so the test uses
			// what is on screen even before OK; those values stay in the copy afterwards.
			tes.ManifestFileObject = this.ManifestFileObject;
			tes.ShowDialog();
		}
		#endregion

		#region ManifestFileObject property
		/// <summary>
		/// Working copy that every save from the controls goes to; the ManifestFileObject getter
		/// returns it.
		/// </summary>
		private ManifestFile m_ManifestCopy;
		/// <summary>
		/// The manifest as passed in; it is only read to build the copy.
		/// </summary>
		private ManifestFile m_ManifestFile;
		public ManifestFile ManifestFileObject
		{
			get
			{
				return m_ManifestCopy;
			}
			set
			{
				// Passing null stores null and leaves the controls and any earlier copy unchanged.
				this.m_ManifestFile = value;
				if (this.m_ManifestFile != null)
				{
					// The copy is built from the original's XML, so edits made in this dialog do
					// not reach the original object.
					this.m_ManifestCopy = new ManifestFile();
                    // use the XML of the original ManifestFile to make a copy
                    this.m_ManifestCopy.LoadManifestXml(this.m_ManifestFile.GetXml(false, false));
							// chose to reload to preserve original file, minimize risk from failed user edit
					// populate the dialog with manifest settings
					this.txtLocalWorkingDirectory.Text = this.m_ManifestCopy.WorkingDirectory;

					this.chkSyncToMobile.Checked = this.m_ManifestCopy.SyncViaActiveSync;
					// Only the first true flag in the order web, FTP, Flickr, email is applied;
					// with none true, the email default from the constructor stays. Checking a
					// radio button also raises its CheckedChanged handler, which recomputes the
					// enablings that these branches also set directly, and selecting Flickr can
					// show the one-resolution message.
					if (this.m_ManifestCopy.SyncViaWeb)
					{
						this.rbSyncWeb.Checked = this.m_ManifestCopy.SyncViaWeb;
						this.grpWebsite.Enabled = this.groupBoxFTP.Enabled = this.btnFauxWeb.Enabled = true;
                        this.groupBoxFlickr.Enabled = this.btnFauxFlickr.Enabled = false;
                        this.groupBoxEmail.Enabled = this.btnFauxEmail.Enabled = false;
					}
					else if (this.m_ManifestCopy.SyncViaFTP)
					{
						this.rbSyncFTP.Checked = this.m_ManifestCopy.SyncViaFTP;
						this.grpWebsite.Enabled = false;
						this.groupBoxFTP.Enabled = this.btnFauxFTP.Enabled = true;
						this.groupBoxFlickr.Enabled = this.btnFauxFlickr.Enabled = false;
						this.groupBoxEmail.Enabled = this.btnFauxEmail.Enabled = false;
					}
					else if (this.m_ManifestCopy.SyncViaFlickr)
					{
						this.rbSyncViaFlickr.Checked = true;
						this.grpWebsite.Enabled = this.groupBoxFTP.Enabled = this.btnFauxWeb.Enabled = this.btnFauxFTP.Enabled = false;
						this.groupBoxFlickr.Enabled = this.btnFauxFlickr.Enabled = true;
						this.groupBoxEmail.Enabled = this.btnFauxEmail.Enabled = false;
					}
                    else if (this.m_ManifestCopy.SyncViaEmail)
					{
						this.rbSyncEmail.Checked = true;
						this.grpWebsite.Enabled = this.groupBoxFTP.Enabled = this.btnFauxWeb.Enabled = this.btnFauxFTP.Enabled = false;
						this.groupBoxFlickr.Enabled = this.btnFauxFlickr.Enabled = false;
						this.groupBoxEmail.Enabled = this.btnFauxEmail.Enabled = true;
					}

					// FTP settings
					this.txtHostName.Text = this.m_ManifestCopy.FTPServer;
					this.txtUserName.Text = this.m_ManifestCopy.FTPUserName;
					this.txtPassword.Text = this.m_ManifestCopy.FTPPassword;
					this.txtRemotePath.Text = this.m_ManifestCopy.FTPRemotePath;
					// Setting this raises chkAnonymous_CheckedChanged, so the FTP credential boxes
					// are greyed out to match.
					this.chkAnonymous.Checked = this.m_ManifestCopy.FTPAnonymous;
					this.txtExternalURL.Text = this.m_ManifestCopy.WebAddress;
					this.txtFlickrUserName.Text = this.m_ManifestCopy.FlickrUserName;
					// This raises chkPublicFlickrImages_CheckedChanged, which stays silent before
					// Load.
					this.chkPublicFlickrImages.Checked = this.m_ManifestCopy.PublicFlickrImages;

					// email settings
					this.txtPOP3Server.Text = this.m_ManifestCopy.POP3Server;
					this.txtSMTPServer.Text = this.m_ManifestCopy.SMTPServer;
					this.txtEmailUserName.Text = this.m_ManifestCopy.EmailUserName;
					this.txtEmailPassword.Text = this.m_ManifestCopy.EmailPassword;
					this.chkUsePOP3SPA.Checked = this.m_ManifestCopy.UsePOP3SPA;

					// image creation settings
					this.m_nJpegCompression = this.m_ManifestCopy.JpegCompression;
					// The stored value is clamped to 1 to 100 before use because TrackBar throws
					// on a Value outside its range; a stored 0, for example, is shown as 1.
					if (this.m_nJpegCompression > 100)
					{
						this.m_nJpegCompression = 100;
					}
					if (this.m_nJpegCompression < 1)
					{
						this.m_nJpegCompression = 1;
					}
					// Setting the text raises TextChanged, which parses it and sets the slider, so
					// the next line assigns the same value again.
					this.txtJpegCompression.Text = this.m_nJpegCompression.ToString();
					this.trackBarJpegCompression.Value = this.m_nJpegCompression;
				}
			}
		}
		#endregion
	}
}
