using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// The Viewer's settings dialog. It edits what Options.xml holds: the subscribed slide shows,
	/// the image storage folder, folder display, slide show transition, automatic synchronization
	/// and the screen saver. The caller's OptionsFile is written and saved only on OK; until then
	/// the dialog works on copies of the slide show definitions and on its controls.
	/// </summary>
	public partial class Settings : Form
	{
		/// <summary>
		/// File name of the copy of the Viewer that Windows runs as the screen saver. The Viewer
		/// behaves as a screen saver whenever its file name holds ".scr".
		/// </summary>
		const string m_strScreenSaverFileName = "SimpleSlideShow.scr";

		// Copies of the slide show definitions being edited, in list order
		ArrayList m_alShows = new ArrayList();
		bool m_bWasScreenSaver = false;
		bool m_bFillingControls = false;

		OptionsFile m_OptionsFile = null;
		/// <summary>
		/// The Viewer's options. Setting it fills the controls; the object itself is changed only
		/// by OK.
		/// </summary>
		public OptionsFile OptionsFileObject
		{
			get { return m_OptionsFile; }
			set
			{
				m_OptionsFile = value;
				if (m_OptionsFile != null)
				{
					FillControls();
				}
			}
		}

		ManifestFile m_ManifestFile = null;
		public ManifestFile ManifestFileObject
		{
			get { return m_ManifestFile; }
			set { m_ManifestFile = value; }
		}

		string m_strApplicationPath = "";
		/// <summary>
		/// Folder of Options.xml, which OK saves.
		/// </summary>
		public string ApplicationPath
		{
			get { return m_strApplicationPath; }
			set { m_strApplicationPath = value; }
		}

		bool m_bRefreshNeeded = false;
		/// <summary>
		/// True after OK when slide shows were added, edited or removed, or their sync or view
		/// flags changed, so the caller reloads its folder tree and images.
		/// </summary>
		public bool RefreshNeeded
		{
			get { return m_bRefreshNeeded; }
		}

		public Settings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_bWasScreenSaver = IsSSSTheScreenSaver();
			chkScreenSaver.Checked = m_bWasScreenSaver;
		}

		private void FillControls()
		{
			m_bFillingControls = true;

			// Work on copies, so that Cancel leaves the caller's definitions as they were
			m_alShows = new ArrayList();
			listViewShows.Items.Clear();
			if (m_OptionsFile.SlideShows != null)
			{
				foreach (SlideShowDef ssd in m_OptionsFile.SlideShows)
				{
					SlideShowDef ssdCopy = new SlideShowDef(ssd.GetXml());
					m_alShows.Add(ssdCopy);
					listViewShows.Items.Add(MakeShowItem(ssdCopy));
				}
			}

			txtImageStorageFolder.Text = m_OptionsFile.ImageStorageFolder;
			chkDisplaySubfolders.Checked = m_OptionsFile.DisplaySubfolders;
			cboSortMode.SelectedIndex = (m_OptionsFile.DisplaySortMode == 1) ? 1 : 0;
			cboTransition.SelectedIndex = (m_OptionsFile.SlideShowTransitionMode == TransitionMode.Slide) ? 1 : 0;

			chkAutoSync.Checked = m_OptionsFile.AutoSync;
			rbSyncDaily.Checked = m_OptionsFile.SyncDaily;
			rbSyncHourly.Checked = !m_OptionsFile.SyncDaily;
			// Only the time of day counts; today's date keeps the picker within its range
			dtpSyncTime.Value = DateTime.Today + m_OptionsFile.SyncTime.TimeOfDay;
			chkStopSSOnKeyPress.Checked = m_OptionsFile.StopSSOnKeyPress;

			m_bFillingControls = false;
			UpdateAutoSyncControls();
			listViewShows_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private ListViewItem MakeShowItem(SlideShowDef ssd)
		{
			ListViewItem lvi = new ListViewItem(ssd.DisplayName);
			lvi.SubItems.Add(ssd.ShowSyncType.ToString());
			lvi.SubItems.Add(ssd.Address);
			lvi.SubItems.Add(ssd.SyncShow ? "Yes" : "No");
			lvi.SubItems.Add(ssd.ViewShow ? "Yes" : "No");
			lvi.Tag = ssd;
			return lvi;
		}

		private int SelectedShowIndex()
		{
			if (listViewShows.SelectedIndices.Count == 0)
			{
				return -1;
			}
			return listViewShows.SelectedIndices[0];
		}

		private void listViewShows_SelectedIndexChanged(object sender, EventArgs e)
		{
			int nIndex = SelectedShowIndex();
			bool bSelected = (nIndex != -1);

			// Local shows come from the Manager on this computer, not from a subscription, so
			// NewSubscription cannot edit them
			btnEditShow.Enabled = bSelected && ((SlideShowDef) m_alShows[nIndex]).ShowSyncType != SlideShowDef.SyncType.Local;
			btnRemoveShow.Enabled = chkSyncShow.Enabled = chkViewShow.Enabled = bSelected;

			m_bFillingControls = true;
			chkSyncShow.Checked = bSelected && ((SlideShowDef) m_alShows[nIndex]).SyncShow;
			chkViewShow.Checked = bSelected && ((SlideShowDef) m_alShows[nIndex]).ViewShow;
			m_bFillingControls = false;
		}

		private void chkShowFlags_CheckedChanged(object sender, EventArgs e)
		{
			int nIndex = SelectedShowIndex();
			if (m_bFillingControls || nIndex == -1)
			{
				return;
			}

			SlideShowDef ssd = (SlideShowDef) m_alShows[nIndex];
			ssd.SyncShow = chkSyncShow.Checked;
			ssd.ViewShow = chkViewShow.Checked;
			listViewShows.Items[nIndex].SubItems[3].Text = ssd.SyncShow ? "Yes" : "No";
			listViewShows.Items[nIndex].SubItems[4].Text = ssd.ViewShow ? "Yes" : "No";
		}

		private void btnAddShow_Click(object sender, EventArgs e)
		{
			NewSubscription ns = new NewSubscription();
			if (ns.ShowDialog(this) == DialogResult.OK)
			{
				SlideShowDef ssd = ns.ShowDefinition;
				m_alShows.Add(ssd);
				listViewShows.Items.Add(MakeShowItem(ssd));
				listViewShows.Items[listViewShows.Items.Count - 1].Selected = true;
			}
		}

		private void btnEditShow_Click(object sender, EventArgs e)
		{
			int nIndex = SelectedShowIndex();
			if (nIndex == -1 || !btnEditShow.Enabled)
			{
				return;
			}

			// NewSubscription (and its Advanced dialog) works on yet another copy, so that its
			// Cancel keeps the definition in this list as it was
			NewSubscription ns = new NewSubscription();
			ns.ShowDefinition = new SlideShowDef(((SlideShowDef) m_alShows[nIndex]).GetXml());
			if (ns.ShowDialog(this) == DialogResult.OK)
			{
				SlideShowDef ssd = ns.ShowDefinition;
				m_alShows[nIndex] = ssd;
				listViewShows.Items[nIndex] = MakeShowItem(ssd);
				listViewShows.Items[nIndex].Selected = true;
			}
		}

		private void btnRemoveShow_Click(object sender, EventArgs e)
		{
			int nIndex = SelectedShowIndex();
			if (nIndex == -1)
			{
				return;
			}

			m_alShows.RemoveAt(nIndex);
			listViewShows.Items.RemoveAt(nIndex);
			listViewShows_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Choose the folder where SimpleSlideShow keeps the slide show images";
			fbd.SelectedPath = txtImageStorageFolder.Text;
			if (fbd.ShowDialog(this) == DialogResult.OK)
			{
				txtImageStorageFolder.Text = fbd.SelectedPath;
			}
		}

		private void chkAutoSync_CheckedChanged(object sender, EventArgs e)
		{
			UpdateAutoSyncControls();
		}

		private void UpdateAutoSyncControls()
		{
			rbSyncDaily.Enabled = rbSyncHourly.Enabled = chkAutoSync.Checked;
			dtpSyncTime.Enabled = chkAutoSync.Checked && rbSyncDaily.Checked;
		}

		/// <summary>
		/// Concatenated XML of a list of slide show definitions, to tell whether the list or any
		/// show's flags changed.
		/// </summary>
		private static string GetShowsXml(ArrayList alShows)
		{
			string strXml = "";
			if (alShows != null)
			{
				foreach (SlideShowDef ssd in alShows)
				{
					strXml += ssd.GetXml();
				}
			}
			return strXml;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			m_bRefreshNeeded = (GetShowsXml(m_OptionsFile.SlideShows) != GetShowsXml(m_alShows));

			m_OptionsFile.SlideShows = m_alShows;
			m_OptionsFile.ImageStorageFolder = txtImageStorageFolder.Text;
			m_OptionsFile.DisplaySubfolders = chkDisplaySubfolders.Checked;
			m_OptionsFile.DisplaySortMode = cboSortMode.SelectedIndex;
			m_OptionsFile.SlideShowTransitionMode = (cboTransition.SelectedIndex == 1) ? TransitionMode.Slide : TransitionMode.None;
			m_OptionsFile.AutoSync = chkAutoSync.Checked;
			m_OptionsFile.SyncDaily = rbSyncDaily.Checked;
			m_OptionsFile.SyncTime = dtpSyncTime.Value;
			m_OptionsFile.StopSSOnKeyPress = chkStopSSOnKeyPress.Checked;
			m_OptionsFile.SaveOptionsFile(m_strApplicationPath + "\\Options.xml");

			if (chkScreenSaver.Checked && !m_bWasScreenSaver)
			{
				SetSSSAsScreenSaver();
			}
			else if (!chkScreenSaver.Checked && m_bWasScreenSaver)
			{
				// As Windows does when "(None)" is chosen
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop"))
				{
					key.DeleteValue("SCRNSAVE.EXE", false);
				}
			}

			DialogResult = DialogResult.OK;
		}

		#region Screen saver registry
		/// <summary>
		/// True when the user's screen saver (HKCU\Control Panel\Desktop, SCRNSAVE.EXE) is a
		/// SimpleSlideShow.scr copy of the Viewer.
		/// </summary>
		public static bool IsSSSTheScreenSaver()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop"))
			{
				if (key == null)
				{
					return false;
				}

				string strScreenSaver = (string) key.GetValue("SCRNSAVE.EXE", "");
				return strScreenSaver.ToLower().EndsWith(m_strScreenSaverFileName.ToLower());
			}
		}

		/// <summary>
		/// Makes SimpleSlideShow the user's screen saver as Windows does: the Viewer is copied to
		/// SimpleSlideShow.scr beside itself (with its .config, so the copy finds the same
		/// settings and assemblies), SCRNSAVE.EXE points at that copy and ScreenSaveActive is "1".
		/// </summary>
		public static void SetSSSAsScreenSaver()
		{
			try
			{
				string strViewer = typeof(Settings).Assembly.Location;
				string strScreenSaver = Path.GetDirectoryName(strViewer) + "\\" + m_strScreenSaverFileName;

				// The screen saver itself (run with /c) is already the copy
				if (Path.GetFileName(strViewer).ToLower() != m_strScreenSaverFileName.ToLower())
				{
					File.Copy(strViewer, strScreenSaver, true);
					if (File.Exists(strViewer + ".config"))
					{
						File.Copy(strViewer + ".config", strScreenSaver + ".config", true);
					}
				}

				using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop"))
				{
					key.SetValue("SCRNSAVE.EXE", strScreenSaver);
					key.SetValue("ScreenSaveActive", "1");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("SimpleSlideShow could not be made the screen saver: " + ex.Message,
					"Screen saver", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion
	}
}
