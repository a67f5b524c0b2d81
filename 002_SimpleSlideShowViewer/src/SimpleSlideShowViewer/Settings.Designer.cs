namespace SimpleSlideShowViewer
{
	partial class Settings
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
			this.groupBoxShows = new System.Windows.Forms.GroupBox();
			this.listViewShows = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSync = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderView = new System.Windows.Forms.ColumnHeader();
			this.btnAddShow = new System.Windows.Forms.Button();
			this.btnEditShow = new System.Windows.Forms.Button();
			this.btnRemoveShow = new System.Windows.Forms.Button();
			this.chkSyncShow = new System.Windows.Forms.CheckBox();
			this.chkViewShow = new System.Windows.Forms.CheckBox();
			this.groupBoxStorage = new System.Windows.Forms.GroupBox();
			this.txtImageStorageFolder = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.groupBoxDisplay = new System.Windows.Forms.GroupBox();
			this.chkDisplaySubfolders = new System.Windows.Forms.CheckBox();
			this.labelSortMode = new System.Windows.Forms.Label();
			this.cboSortMode = new System.Windows.Forms.ComboBox();
			this.labelTransition = new System.Windows.Forms.Label();
			this.cboTransition = new System.Windows.Forms.ComboBox();
			this.groupBoxAutoSync = new System.Windows.Forms.GroupBox();
			this.chkAutoSync = new System.Windows.Forms.CheckBox();
			this.rbSyncDaily = new System.Windows.Forms.RadioButton();
			this.dtpSyncTime = new System.Windows.Forms.DateTimePicker();
			this.rbSyncHourly = new System.Windows.Forms.RadioButton();
			this.groupBoxScreenSaver = new System.Windows.Forms.GroupBox();
			this.chkScreenSaver = new System.Windows.Forms.CheckBox();
			this.chkStopSSOnKeyPress = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBoxShows.SuspendLayout();
			this.groupBoxStorage.SuspendLayout();
			this.groupBoxDisplay.SuspendLayout();
			this.groupBoxAutoSync.SuspendLayout();
			this.groupBoxScreenSaver.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxShows
			// 
			this.groupBoxShows.Controls.Add(this.listViewShows);
			this.groupBoxShows.Controls.Add(this.btnAddShow);
			this.groupBoxShows.Controls.Add(this.btnEditShow);
			this.groupBoxShows.Controls.Add(this.btnRemoveShow);
			this.groupBoxShows.Controls.Add(this.chkSyncShow);
			this.groupBoxShows.Controls.Add(this.chkViewShow);
			this.groupBoxShows.Location = new System.Drawing.Point(12, 12);
			this.groupBoxShows.Name = "groupBoxShows";
			this.groupBoxShows.Size = new System.Drawing.Size(560, 220);
			this.groupBoxShows.TabIndex = 0;
			this.groupBoxShows.TabStop = false;
			this.groupBoxShows.Text = "Slide show subscriptions";
			// 
			// listViewShows
			// 
			this.listViewShows.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeaderName,
				this.columnHeaderType,
				this.columnHeaderAddress,
				this.columnHeaderSync,
				this.columnHeaderView});
			this.listViewShows.FullRowSelect = true;
			this.listViewShows.HideSelection = false;
			this.listViewShows.Location = new System.Drawing.Point(10, 20);
			this.listViewShows.MultiSelect = false;
			this.listViewShows.Name = "listViewShows";
			this.listViewShows.Size = new System.Drawing.Size(440, 160);
			this.listViewShows.TabIndex = 0;
			this.listViewShows.UseCompatibleStateImageBehavior = false;
			this.listViewShows.View = System.Windows.Forms.View.Details;
			this.listViewShows.SelectedIndexChanged += new System.EventHandler(this.listViewShows_SelectedIndexChanged);
			this.listViewShows.DoubleClick += new System.EventHandler(this.btnEditShow_Click);
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Slide show";
			this.columnHeaderName.Width = 140;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 55;
			// 
			// columnHeaderAddress
			// 
			this.columnHeaderAddress.Text = "Address";
			this.columnHeaderAddress.Width = 150;
			// 
			// columnHeaderSync
			// 
			this.columnHeaderSync.Text = "Sync";
			this.columnHeaderSync.Width = 40;
			// 
			// columnHeaderView
			// 
			this.columnHeaderView.Text = "View";
			this.columnHeaderView.Width = 40;
			// 
			// btnAddShow
			// 
			this.btnAddShow.Location = new System.Drawing.Point(460, 20);
			this.btnAddShow.Name = "btnAddShow";
			this.btnAddShow.Size = new System.Drawing.Size(90, 23);
			this.btnAddShow.TabIndex = 1;
			this.btnAddShow.Text = "Add...";
			this.btnAddShow.UseVisualStyleBackColor = true;
			this.btnAddShow.Click += new System.EventHandler(this.btnAddShow_Click);
			// 
			// btnEditShow
			// 
			this.btnEditShow.Enabled = false;
			this.btnEditShow.Location = new System.Drawing.Point(460, 49);
			this.btnEditShow.Name = "btnEditShow";
			this.btnEditShow.Size = new System.Drawing.Size(90, 23);
			this.btnEditShow.TabIndex = 2;
			this.btnEditShow.Text = "Edit...";
			this.btnEditShow.UseVisualStyleBackColor = true;
			this.btnEditShow.Click += new System.EventHandler(this.btnEditShow_Click);
			// 
			// btnRemoveShow
			// 
			this.btnRemoveShow.Enabled = false;
			this.btnRemoveShow.Location = new System.Drawing.Point(460, 78);
			this.btnRemoveShow.Name = "btnRemoveShow";
			this.btnRemoveShow.Size = new System.Drawing.Size(90, 23);
			this.btnRemoveShow.TabIndex = 3;
			this.btnRemoveShow.Text = "Remove";
			this.btnRemoveShow.UseVisualStyleBackColor = true;
			this.btnRemoveShow.Click += new System.EventHandler(this.btnRemoveShow_Click);
			// 
			// chkSyncShow
			// 
			this.chkSyncShow.AutoSize = true;
			this.chkSyncShow.Enabled = false;
			this.chkSyncShow.Location = new System.Drawing.Point(10, 190);
			this.chkSyncShow.Name = "chkSyncShow";
			this.chkSyncShow.Size = new System.Drawing.Size(180, 17);
			this.chkSyncShow.TabIndex = 4;
			this.chkSyncShow.Text = "Synchronize this slide show";
			this.chkSyncShow.UseVisualStyleBackColor = true;
			this.chkSyncShow.CheckedChanged += new System.EventHandler(this.chkShowFlags_CheckedChanged);
			// 
			// chkViewShow
			// 
			this.chkViewShow.AutoSize = true;
			this.chkViewShow.Enabled = false;
			this.chkViewShow.Location = new System.Drawing.Point(230, 190);
			this.chkViewShow.Name = "chkViewShow";
			this.chkViewShow.Size = new System.Drawing.Size(200, 17);
			this.chkViewShow.TabIndex = 5;
			this.chkViewShow.Text = "Show the images of this slide show";
			this.chkViewShow.UseVisualStyleBackColor = true;
			this.chkViewShow.CheckedChanged += new System.EventHandler(this.chkShowFlags_CheckedChanged);
			// 
			// groupBoxStorage
			// 
			this.groupBoxStorage.Controls.Add(this.txtImageStorageFolder);
			this.groupBoxStorage.Controls.Add(this.btnBrowse);
			this.groupBoxStorage.Location = new System.Drawing.Point(12, 238);
			this.groupBoxStorage.Name = "groupBoxStorage";
			this.groupBoxStorage.Size = new System.Drawing.Size(560, 52);
			this.groupBoxStorage.TabIndex = 1;
			this.groupBoxStorage.TabStop = false;
			this.groupBoxStorage.Text = "Image storage folder";
			// 
			// txtImageStorageFolder
			// 
			this.txtImageStorageFolder.Location = new System.Drawing.Point(10, 20);
			this.txtImageStorageFolder.Name = "txtImageStorageFolder";
			this.txtImageStorageFolder.Size = new System.Drawing.Size(440, 20);
			this.txtImageStorageFolder.TabIndex = 0;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(460, 18);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(90, 23);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// groupBoxDisplay
			// 
			this.groupBoxDisplay.Controls.Add(this.chkDisplaySubfolders);
			this.groupBoxDisplay.Controls.Add(this.labelSortMode);
			this.groupBoxDisplay.Controls.Add(this.cboSortMode);
			this.groupBoxDisplay.Controls.Add(this.labelTransition);
			this.groupBoxDisplay.Controls.Add(this.cboTransition);
			this.groupBoxDisplay.Location = new System.Drawing.Point(12, 296);
			this.groupBoxDisplay.Name = "groupBoxDisplay";
			this.groupBoxDisplay.Size = new System.Drawing.Size(560, 78);
			this.groupBoxDisplay.TabIndex = 2;
			this.groupBoxDisplay.TabStop = false;
			this.groupBoxDisplay.Text = "Folder display and slide show";
			// 
			// chkDisplaySubfolders
			// 
			this.chkDisplaySubfolders.AutoSize = true;
			this.chkDisplaySubfolders.Location = new System.Drawing.Point(10, 20);
			this.chkDisplaySubfolders.Name = "chkDisplaySubfolders";
			this.chkDisplaySubfolders.Size = new System.Drawing.Size(300, 17);
			this.chkDisplaySubfolders.TabIndex = 0;
			this.chkDisplaySubfolders.Text = "Include the images of subfolders when a folder is shown";
			this.chkDisplaySubfolders.UseVisualStyleBackColor = true;
			// 
			// labelSortMode
			// 
			this.labelSortMode.AutoSize = true;
			this.labelSortMode.Location = new System.Drawing.Point(10, 48);
			this.labelSortMode.Name = "labelSortMode";
			this.labelSortMode.Size = new System.Drawing.Size(85, 13);
			this.labelSortMode.TabIndex = 1;
			this.labelSortMode.Text = "Sort images by:";
			// 
			// cboSortMode
			// 
			this.cboSortMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSortMode.Items.AddRange(new object[] {
				"File name",
				"Capture date"});
			this.cboSortMode.Location = new System.Drawing.Point(110, 45);
			this.cboSortMode.Name = "cboSortMode";
			this.cboSortMode.Size = new System.Drawing.Size(140, 21);
			this.cboSortMode.TabIndex = 2;
			// 
			// labelTransition
			// 
			this.labelTransition.AutoSize = true;
			this.labelTransition.Location = new System.Drawing.Point(280, 48);
			this.labelTransition.Name = "labelTransition";
			this.labelTransition.Size = new System.Drawing.Size(115, 13);
			this.labelTransition.TabIndex = 3;
			this.labelTransition.Text = "Slide show transition:";
			// 
			// cboTransition
			// 
			this.cboTransition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTransition.Items.AddRange(new object[] {
				"None",
				"Slide"});
			this.cboTransition.Location = new System.Drawing.Point(410, 45);
			this.cboTransition.Name = "cboTransition";
			this.cboTransition.Size = new System.Drawing.Size(140, 21);
			this.cboTransition.TabIndex = 4;
			// 
			// groupBoxAutoSync
			// 
			this.groupBoxAutoSync.Controls.Add(this.chkAutoSync);
			this.groupBoxAutoSync.Controls.Add(this.rbSyncDaily);
			this.groupBoxAutoSync.Controls.Add(this.dtpSyncTime);
			this.groupBoxAutoSync.Controls.Add(this.rbSyncHourly);
			this.groupBoxAutoSync.Location = new System.Drawing.Point(12, 380);
			this.groupBoxAutoSync.Name = "groupBoxAutoSync";
			this.groupBoxAutoSync.Size = new System.Drawing.Size(560, 78);
			this.groupBoxAutoSync.TabIndex = 3;
			this.groupBoxAutoSync.TabStop = false;
			this.groupBoxAutoSync.Text = "Automatic synchronization";
			// 
			// chkAutoSync
			// 
			this.chkAutoSync.AutoSize = true;
			this.chkAutoSync.Location = new System.Drawing.Point(10, 20);
			this.chkAutoSync.Name = "chkAutoSync";
			this.chkAutoSync.Size = new System.Drawing.Size(230, 17);
			this.chkAutoSync.TabIndex = 0;
			this.chkAutoSync.Text = "Synchronize the slide shows automatically";
			this.chkAutoSync.UseVisualStyleBackColor = true;
			this.chkAutoSync.CheckedChanged += new System.EventHandler(this.chkAutoSync_CheckedChanged);
			// 
			// rbSyncDaily
			// 
			this.rbSyncDaily.AutoSize = true;
			this.rbSyncDaily.Location = new System.Drawing.Point(28, 46);
			this.rbSyncDaily.Name = "rbSyncDaily";
			this.rbSyncDaily.Size = new System.Drawing.Size(75, 17);
			this.rbSyncDaily.TabIndex = 1;
			this.rbSyncDaily.TabStop = true;
			this.rbSyncDaily.Text = "Every day at";
			this.rbSyncDaily.UseVisualStyleBackColor = true;
			this.rbSyncDaily.CheckedChanged += new System.EventHandler(this.chkAutoSync_CheckedChanged);
			// 
			// dtpSyncTime
			// 
			this.dtpSyncTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpSyncTime.Location = new System.Drawing.Point(120, 44);
			this.dtpSyncTime.Name = "dtpSyncTime";
			this.dtpSyncTime.ShowUpDown = true;
			this.dtpSyncTime.Size = new System.Drawing.Size(110, 20);
			this.dtpSyncTime.TabIndex = 2;
			// 
			// rbSyncHourly
			// 
			this.rbSyncHourly.AutoSize = true;
			this.rbSyncHourly.Location = new System.Drawing.Point(260, 46);
			this.rbSyncHourly.Name = "rbSyncHourly";
			this.rbSyncHourly.Size = new System.Drawing.Size(80, 17);
			this.rbSyncHourly.TabIndex = 3;
			this.rbSyncHourly.TabStop = true;
			this.rbSyncHourly.Text = "Every hour";
			this.rbSyncHourly.UseVisualStyleBackColor = true;
			// 
			// groupBoxScreenSaver
			// 
			this.groupBoxScreenSaver.Controls.Add(this.chkScreenSaver);
			this.groupBoxScreenSaver.Controls.Add(this.chkStopSSOnKeyPress);
			this.groupBoxScreenSaver.Location = new System.Drawing.Point(12, 464);
			this.groupBoxScreenSaver.Name = "groupBoxScreenSaver";
			this.groupBoxScreenSaver.Size = new System.Drawing.Size(560, 70);
			this.groupBoxScreenSaver.TabIndex = 4;
			this.groupBoxScreenSaver.TabStop = false;
			this.groupBoxScreenSaver.Text = "Screen saver";
			// 
			// chkScreenSaver
			// 
			this.chkScreenSaver.AutoSize = true;
			this.chkScreenSaver.Location = new System.Drawing.Point(10, 20);
			this.chkScreenSaver.Name = "chkScreenSaver";
			this.chkScreenSaver.Size = new System.Drawing.Size(217, 17);
			this.chkScreenSaver.TabIndex = 0;
			this.chkScreenSaver.Text = "Make SimpleSlideShow my screen saver";
			this.chkScreenSaver.UseVisualStyleBackColor = true;
			// 
			// chkStopSSOnKeyPress
			// 
			this.chkStopSSOnKeyPress.AutoSize = true;
			this.chkStopSSOnKeyPress.Location = new System.Drawing.Point(10, 44);
			this.chkStopSSOnKeyPress.Name = "chkStopSSOnKeyPress";
			this.chkStopSSOnKeyPress.Size = new System.Drawing.Size(250, 17);
			this.chkStopSSOnKeyPress.TabIndex = 1;
			this.chkStopSSOnKeyPress.Text = "Stop the screen saver when a key is pressed";
			this.chkStopSSOnKeyPress.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(416, 546);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(497, 546);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Settings
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(584, 581);
			this.Controls.Add(this.groupBoxShows);
			this.Controls.Add(this.groupBoxStorage);
			this.Controls.Add(this.groupBoxDisplay);
			this.Controls.Add(this.groupBoxAutoSync);
			this.Controls.Add(this.groupBoxScreenSaver);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Settings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SimpleSlideShow settings";
			this.groupBoxShows.ResumeLayout(false);
			this.groupBoxShows.PerformLayout();
			this.groupBoxStorage.ResumeLayout(false);
			this.groupBoxStorage.PerformLayout();
			this.groupBoxDisplay.ResumeLayout(false);
			this.groupBoxDisplay.PerformLayout();
			this.groupBoxAutoSync.ResumeLayout(false);
			this.groupBoxAutoSync.PerformLayout();
			this.groupBoxScreenSaver.ResumeLayout(false);
			this.groupBoxScreenSaver.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.GroupBox groupBoxShows;
		private System.Windows.Forms.ListView listViewShows;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderAddress;
		private System.Windows.Forms.ColumnHeader columnHeaderSync;
		private System.Windows.Forms.ColumnHeader columnHeaderView;
		private System.Windows.Forms.Button btnAddShow;
		private System.Windows.Forms.Button btnEditShow;
		private System.Windows.Forms.Button btnRemoveShow;
		private System.Windows.Forms.CheckBox chkSyncShow;
		private System.Windows.Forms.CheckBox chkViewShow;
		private System.Windows.Forms.GroupBox groupBoxStorage;
		private System.Windows.Forms.TextBox txtImageStorageFolder;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.GroupBox groupBoxDisplay;
		private System.Windows.Forms.CheckBox chkDisplaySubfolders;
		private System.Windows.Forms.Label labelSortMode;
		private System.Windows.Forms.ComboBox cboSortMode;
		private System.Windows.Forms.Label labelTransition;
		private System.Windows.Forms.ComboBox cboTransition;
		private System.Windows.Forms.GroupBox groupBoxAutoSync;
		private System.Windows.Forms.CheckBox chkAutoSync;
		private System.Windows.Forms.RadioButton rbSyncDaily;
		private System.Windows.Forms.DateTimePicker dtpSyncTime;
		private System.Windows.Forms.RadioButton rbSyncHourly;
		private System.Windows.Forms.GroupBox groupBoxScreenSaver;
		private System.Windows.Forms.CheckBox chkScreenSaver;
		private System.Windows.Forms.CheckBox chkStopSSOnKeyPress;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
