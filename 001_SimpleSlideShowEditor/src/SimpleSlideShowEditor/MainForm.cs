using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SimpleSlideShowViewer;

namespace SimpleSlideShowEditor
{
	/// <summary>
	/// The Manager's main window: the slide show folders of Manifest.xml under a pane header,
	/// and the menu that opens the settings and the synchronization.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuItemFile;
		private System.Windows.Forms.ToolStripMenuItem menuItemSettings;
		private System.Windows.Forms.ToolStripMenuItem menuItemSynchronize;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItemExit;
		private PaneHeader paneHeader1;
		private System.Windows.Forms.TreeView treeViewFolders;

		private string m_strApplicationPath = "";
		private ManifestFile m_ManifestFile;

		public MainForm()
		{
			InitializeComponent();
		}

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
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSynchronize = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.paneHeader1 = new SimpleSlideShowEditor.PaneHeader();
			this.treeViewFolders = new System.Windows.Forms.TreeView();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(392, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// menuItemFile
			// 
			this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSettings,
            this.menuItemSynchronize,
            this.toolStripSeparator1,
            this.menuItemExit});
			this.menuItemFile.Name = "menuItemFile";
			this.menuItemFile.Size = new System.Drawing.Size(37, 20);
			this.menuItemFile.Text = "&File";
			// 
			// menuItemSettings
			// 
			this.menuItemSettings.Name = "menuItemSettings";
			this.menuItemSettings.Size = new System.Drawing.Size(152, 22);
			this.menuItemSettings.Text = "S&ettings...";
			this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
			// 
			// menuItemSynchronize
			// 
			this.menuItemSynchronize.Name = "menuItemSynchronize";
			this.menuItemSynchronize.Size = new System.Drawing.Size(152, 22);
			this.menuItemSynchronize.Text = "&Synchronize...";
			this.menuItemSynchronize.Click += new System.EventHandler(this.menuItemSynchronize_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Name = "menuItemExit";
			this.menuItemExit.Size = new System.Drawing.Size(152, 22);
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// paneHeader1
			// 
			this.paneHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.paneHeader1.Location = new System.Drawing.Point(0, 24);
			this.paneHeader1.Name = "paneHeader1";
			this.paneHeader1.Size = new System.Drawing.Size(392, 22);
			this.paneHeader1.TabIndex = 1;
			this.paneHeader1.Title = "Slide show folders";
			// 
			// treeViewFolders
			// 
			this.treeViewFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewFolders.HideSelection = false;
			this.treeViewFolders.Location = new System.Drawing.Point(0, 46);
			this.treeViewFolders.Name = "treeViewFolders";
			this.treeViewFolders.Size = new System.Drawing.Size(392, 420);
			this.treeViewFolders.TabIndex = 2;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(392, 466);
			this.Controls.Add(this.treeViewFolders);
			this.Controls.Add(this.paneHeader1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SimpleSlideShow Manager";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// EmailSynchronize turns the menu off while its job runs and on again when it ends.
		/// </summary>
		public void EnableToolbarAndMenu(bool bEnable)
		{
			this.menuStrip1.Enabled = bEnable;
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			m_strApplicationPath = Application.StartupPath;
			// The Viewer's Local synchronization finds the Manager's Manifest.xml through this.
			SaveApplicationPathRegistrySetting();
			LoadManifest();
		}

		private void SaveApplicationPathRegistrySetting()
		{
			RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
			if (regSoftware != null)
			{
				RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
				if (regOwner != null)
				{
					RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Manager");
					if (regApp != null)
					{
						regApp.SetValue("ApplicationPath", m_strApplicationPath);
					}
				}
			}
		}

		private void LoadManifest()
		{
			treeViewFolders.Nodes.Clear();
			m_ManifestFile = new ManifestFile(m_strApplicationPath + "\\Manifest.xml");
			if (m_ManifestFile.Status == "OK")
			{
				m_ManifestFile.DeserializeTreeView(treeViewFolders);
			}
			else
			{
				// First start: no manifest yet, so an empty one with only the root folder.
				m_ManifestFile = new ManifestFile();
				TreeNode tnRoot = new TreeNode("Slide shows");
				TreeNodeTag tnt = new TreeNodeTag();
				tnt.Displayed = true;
				tnt.SlideShowAddress = "";
				tnRoot.Tag = tnt;
				treeViewFolders.Nodes.Add(tnRoot);
			}
			m_ManifestFile.ImageFolderTree = treeViewFolders;
			treeViewFolders.ExpandAll();
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			ProgramSettings ps = new ProgramSettings();
			ps.ManifestFileObject = m_ManifestFile;
			ps.TargetDeviceSizes = m_ManifestFile.TargetDevices;
			if (ps.ShowDialog(this) == DialogResult.OK)
			{
				ApplySettings(ps);
			}
		}

		/// <summary>
		/// The copy the dialog returns becomes the manifest: the targets the user agreed to
		/// remove lose their folders, the new targets get their images, and Manifest.xml is saved.
		/// </summary>
		private void ApplySettings(ProgramSettings ps)
		{
			ManifestFile mf = ps.ManifestFileObject;

			foreach (TargetDeviceSize tds in ps.TDSToRemove)
			{
				mf.TargetDevices.Remove(tds.ToString());
				string strFolder = mf.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tds);
				if (Directory.Exists(strFolder))
				{
					Directory.Delete(strFolder, true);
				}
			}

			// The images of the new targets are made from the largest target already present
			// (every device fits inside the largest one, 1600x1200).
			TargetDeviceSize tdsSource = mf.GetBestMatchingTargetDevice(TargetDeviceSize.Desktop1600x1200);

			foreach (TargetDeviceSize tds in ps.TDSToAdd)
			{
				if (tdsSource != TargetDeviceSize.Unknown)
				{
					MakeTargetDeviceImages(mf, tdsSource, tds);
				}
				mf.TargetDevices.Add(tds.ToString());
			}

			m_ManifestFile = mf;
			m_ManifestFile.ImageFolderTree = treeViewFolders;
			m_ManifestFile.SaveManifestFile(m_strApplicationPath + "\\Manifest.xml");
		}

		private void MakeTargetDeviceImages(ManifestFile mf, TargetDeviceSize tdsSource, TargetDeviceSize tdsNew)
		{
			Size szDevice = ImageSizes.GetImageSize(tdsNew);
			string strSourceFolder = mf.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tdsSource);
			string strNewFolder = mf.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tdsNew);

			Cursor = Cursors.WaitCursor;
			try
			{
				foreach (SimpleImageInfo sii in mf.Images)
				{
					string strSource = strSourceFolder + sii.FilePath + ".jpg";
					if (!File.Exists(strSource))
					{
						continue;
					}
					string strTarget = strNewFolder + sii.FilePath;
					Directory.CreateDirectory(strTarget.Substring(0, strTarget.LastIndexOf('\\')));

					// GDI+ does not map '\\' paths, so the image is read through a stream.
					using (Bitmap bmpSource = new Bitmap(new MemoryStream(File.ReadAllBytes(strSource))))
					{
						SaveResizedJpeg(bmpSource, szDevice, strTarget + ".jpg", mf.JpegCompression);
						// Thumbnails fit the Viewer's 150 pixel thumbnail square.
						SaveResizedJpeg(bmpSource, new Size(150, 150), strTarget + "_t.jpg", mf.JpegCompression);
					}
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Saves the image scaled to fit inside szBox (aspect ratio kept) as a JPEG of the given
		/// quality (1 to 100).
		/// </summary>
		private static void SaveResizedJpeg(Bitmap bmpSource, Size szBox, string strPath, int nQuality)
		{
			double dScale = Math.Min((double)szBox.Width / bmpSource.Width, (double)szBox.Height / bmpSource.Height);
			int nWidth = Math.Max(1, (int)(bmpSource.Width * dScale));
			int nHeight = Math.Max(1, (int)(bmpSource.Height * dScale));

			using (Bitmap bmp = new Bitmap(nWidth, nHeight))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					g.DrawImage(bmpSource, 0, 0, nWidth, nHeight);
				}

				ImageCodecInfo jpegCodec = null;
				foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
				{
					if (ici.FormatID == ImageFormat.Jpeg.Guid)
					{
						jpegCodec = ici;
					}
				}
				EncoderParameters eps = new EncoderParameters(1);
				eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)nQuality);
				using (FileStream fs = new FileStream(strPath, FileMode.Create, FileAccess.Write))
				{
					bmp.Save(fs, jpegCodec, eps);
				}
			}
		}

		private void menuItemSynchronize_Click(object sender, System.EventArgs e)
		{
			EmailSynchronize es = new EmailSynchronize();
			es.ManifestFileObject = m_ManifestFile;
			es.TreeViewFolders = treeViewFolders;
			// The dialog's Owner must be this form: it calls EnableToolbarAndMenu on it.
			es.ShowDialog(this);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
