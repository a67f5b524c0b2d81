using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Base class of the synchronization objects: downloads a remote manifest file and its
	/// images on a worker thread so that the viewer becomes consistent with the publisher.
	/// Progress is reported to the synchronize dialog that holds this control.
	/// </summary>
	public class Synchronizer : System.Windows.Forms.UserControl
	{
		#region class data
		/// <summary>
		/// Viewer application folder, where the local Manifest.xml is saved
		/// </summary>
		protected string m_strApplicationFolder = null;
		/// <summary>
		/// Button of the hosting dialog
		/// </summary>
		protected Button m_btnCancel = null;
		/// <summary>
		/// Screen size used to choose the target device of the images
		/// </summary>
		protected int m_nClientWidth = 0;
		protected int m_nClientHeight = 0;
		/// <summary>
		/// Target device whose images are downloaded
		/// </summary>
		protected TargetDeviceSize m_CurrentTDS = TargetDeviceSize.Unknown;
		/// <summary>
		/// Root folder of the viewer's image store
		/// </summary>
		protected string m_strImageStorageFolder = null;
		/// <summary>
		/// Image path (FilePath form) of the first new image downloaded
		/// </summary>
		protected string m_strFirstNewImagePath = "";
		/// <summary>
		/// Does this job take every show of the remote manifest, or only the subscribed one?
		/// </summary>
		protected bool m_bLoadAllShows = false;
		/// <summary>
		/// The viewer's (local) manifest object
		/// </summary>
		protected ManifestFile m_ManifestFile = null;
		/// <summary>
		/// Number of new images downloaded by this job
		/// </summary>
		protected int m_nNewImageCount = 0;
		/// <summary>
		/// Progress bar and status box of the hosting dialog
		/// </summary>
		protected ProgressBar m_barProgress = null;
		protected TextBox m_txtProgress = null;
		/// <summary>
		/// Subscription being synchronized
		/// </summary>
		protected SlideShowDef m_SlideShowDef = null;
		/// <summary>
		/// Result of the last job
		/// </summary>
		protected string m_strStatus = "";
		/// <summary>
		/// Start time of the current job
		/// </summary>
		protected DateTime m_dtStartJob = DateTime.Now;
		/// <summary>
		/// Thread running DoSyncWork
		/// </summary>
		protected Thread workerThread = null;

		/// <summary>
		/// Progress report marshalled to the UI thread
		/// </summary>
		protected delegate void ReportProgressDelegate(string strText, int nValue);
		protected ReportProgressDelegate m_reportProgress = null;
		#endregion

		[DllImport("wininet.dll")]
		protected static extern bool InternetGetConnectedState(ref int lpdwFlags, int dwReserved);

		/// <summary>
		/// Checks for an internet connection as FlickrSynchronizer does, telling the user when
		/// there is none.
		/// </summary>
		protected bool IsInternetConnected()
		{
			int nFlags = 0;
			if (!InternetGetConnectedState(ref nFlags, 0))
			{
				MessageBox.Show("SimpleSlideShow does not detect an internet connection. Please connect to the internet and try again.", "No internet connection",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}

		public Synchronizer()
		{
		}

		#region properties
		public string ApplicationFolder
		{
			get { return m_strApplicationFolder; }
			set { m_strApplicationFolder = value; }
		}

		public Button CancelButton
		{
			get { return m_btnCancel; }
			set { m_btnCancel = value; }
		}

		public int ClientWidth
		{
			get { return m_nClientWidth; }
			set { m_nClientWidth = value; }
		}

		public int ClientHeight
		{
			get { return m_nClientHeight; }
			set { m_nClientHeight = value; }
		}

		public TargetDeviceSize CurrentTDS
		{
			get { return m_CurrentTDS; }
			set { m_CurrentTDS = value; }
		}

		public string ImageStorageFolder
		{
			get { return m_strImageStorageFolder; }
			set { m_strImageStorageFolder = value; }
		}

		public string FirstNewImagePath
		{
			get { return m_strFirstNewImagePath; }
			set { m_strFirstNewImagePath = value; }
		}

		public bool LoadAllShows
		{
			get { return m_bLoadAllShows; }
			set { m_bLoadAllShows = value; }
		}

		public ManifestFile ManifestFileObject
		{
			get { return m_ManifestFile; }
			set { m_ManifestFile = value; }
		}

		public int NewImageCount
		{
			get { return m_nNewImageCount; }
			set { m_nNewImageCount = value; }
		}

		public ProgressBar Progress
		{
			get { return m_barProgress; }
			set { m_barProgress = value; }
		}

		public TextBox ProgressText
		{
			get { return m_txtProgress; }
			set { m_txtProgress = value; }
		}

		public SlideShowDef SlideShowDef
		{
			get { return m_SlideShowDef; }
			set { m_SlideShowDef = value; }
		}

		public string Status
		{
			get { return m_strStatus; }
			set { m_strStatus = value; }
		}
		#endregion

		#region public methods
		/// <summary>
		/// Starts the synchronization job on the worker thread
		/// </summary>
		public virtual void Synchronize()
		{
			m_barProgress.Maximum = 15;
			workerThread = new Thread(new ThreadStart(DoSyncWork));
			workerThread.IsBackground = true;
			workerThread.Start();
		}

		/// <summary>
		/// Stops the running synchronization job
		/// </summary>
		public void Cancel()
		{
			if (workerThread != null && workerThread.IsAlive)
			{
				workerThread.Abort();
			}
		}
		#endregion

		#region protected members
		/// <summary>
		/// Performs the work for synchronizing from the remote manifest file. The subclasses
		/// give the remote files through DoesRemoteFileExist and GetRemoteImage.
		/// </summary>
		protected virtual void DoSyncWork()
		{
			string strManifestPath = "";
			try
			{
				m_reportProgress = new ReportProgressDelegate(ReportProgressMethod);
				m_dtStartJob = System.DateTime.Now;
				m_strStatus = "";
				ReportProgress("Connecting to remote SimpleSlideShow at " + m_SlideShowDef.Address, 0);

				if (!DoesRemoteFileExist("Manifest.xml"))
				{
					m_strStatus = "No SimpleSlideShow manifest file was found at " + m_SlideShowDef.Address;
					ReportProgress(m_strStatus, 0);
					return;
				}

				// Bring the remote manifest into a local temporary file
				strManifestPath = Path.GetTempFileName();
				string strResult = GetRemoteImage("Manifest.xml", strManifestPath);
				if (strResult != "OK")
				{
					m_strStatus = "Unable to get the slide show's manifest file: " + strResult;
					ReportProgress(m_strStatus, 0);
					return;
				}

				ManifestFile msManifest = new ManifestFile(strManifestPath);
				if (msManifest.Status != "OK")
				{
					m_strStatus = "Error: Remote manifest file has an invalid format.";
					ReportProgress(m_strStatus, 0);
					return;
				}

				m_CurrentTDS = msManifest.GetBestMatchingTargetDevice(ImageSizes.GetTDSBasedOnDimensions(ClientWidth, ClientHeight));
				if (m_CurrentTDS == TargetDeviceSize.Unknown)
				{
					m_strStatus = "No images for this device were found at: " + m_SlideShowDef.Address;
					ReportProgress(m_strStatus, 0);
					return;
				}

				if (!m_bLoadAllShows && msManifest.DoesShowExist(m_SlideShowDef.Name) == -1)
				{
					m_strStatus = "Specified slide show not found. Is the name typed correctly?";
					ReportProgress(m_strStatus, 0);
					return;
				}
				msManifest.ImageFolderTree = new System.Windows.Forms.TreeView();
				msManifest.DeserializeTreeView(msManifest.ImageFolderTree);

				int nMaxCount = CountNewImages(m_ManifestFile, msManifest);
				ReportProgress("Reset max count", ((10000 + nMaxCount + 5) * -1));
				ReportProgress("Begin synchronization of the \"" + m_SlideShowDef.DisplayName + "\" slide show", 1);
				ReportProgress(nMaxCount.ToString() + " new images to download", 0);

				SynchronizeFromManifest(m_ManifestFile, msManifest);
				m_strStatus = "OK";
			}
			catch (ThreadAbortException)
			{
				m_strStatus = "Cancelled";
				ReportProgress("Cancel", -2000);
			}
			catch (Exception e)
			{
				m_strStatus = "Error - " + e.Message;
				ReportProgress(m_strStatus, 0);
			}
			finally
			{
				if (strManifestPath.Length != 0 && File.Exists(strManifestPath))
				{
					File.Delete(strManifestPath);
				}
				// Ok we're done, so let the listeners know
				ReportProgress("Done", 1000);
			}
		}

		/// <summary>
		/// Does the remote file exist (path relative to the remote slide show folder)? False
		/// only when the remote says it is not there; other failures throw.
		/// </summary>
		protected virtual bool DoesRemoteFileExist(string strFile)
		{
			return true;
		}

		/// <summary>
		/// Copies a remote file to a local file. The remote path is "Manifest.xml", a device
		/// image path relative to the remote slide show folder
		/// (GetFolderName(tds) + FilePath + ".jpg" or "_t.jpg"), or an image's FlickrUrl.
		/// </summary>
		/// <returns>"OK" or an error text</returns>
		protected virtual string GetRemoteImage(string strRemotePath, string strLocalPath)
		{
			return "Error - no remote source";
		}

		/// <summary>
		/// Counts the images of the synchronized show(s) that the remote has and the local lacks
		/// </summary>
		protected int CountNewImages(ManifestFile msLocal, ManifestFile msRemote)
		{
			int nCount = 0;
			ArrayList alShows = GetRemoteShowNodes(msRemote);
			foreach (SimpleImageInfo sii in msRemote.Images)
			{
				if (IsImageInShows(sii, alShows) && msLocal.FindImageIndex(sii.FilePath) == -1)
				{
					nCount++;
				}
			}
			return nCount;
		}

		/// <summary>
		/// Brings the local manifest and image store up to the remote manifest for the
		/// synchronized show(s): downloads new images and thumbnails, removes images gone from
		/// the remote, puts the show nodes into the local tree and saves the local manifest.
		/// </summary>
		protected void SynchronizeFromManifest(ManifestFile msLocal, ManifestFile msRemote)
		{
			ArrayList alShows = GetRemoteShowNodes(msRemote);
			string strAddress = m_SlideShowDef.Address;
			string strDevice = ImageSizes.GetFolderName(m_CurrentTDS);
			ArrayList alNew = new ArrayList();

			m_nNewImageCount = 0;
			m_strFirstNewImagePath = "";

			// Download the new images and their thumbnails
			foreach (SimpleImageInfo sii in msRemote.Images)
			{
				if (!IsImageInShows(sii, alShows) || msLocal.FindImageIndex(sii.FilePath) != -1)
				{
					continue;
				}

				string strRemote = strDevice + sii.FilePath + ".jpg";
				string strRemoteThumb = strDevice + sii.FilePath + "_t.jpg";
				if (sii.FlickrUrl != null && sii.FlickrUrl.Length != 0)
				{
					// Flickr images come from their own address, the thumbnail from its "_t" one
					strRemote = sii.FlickrUrl;
					int nExt = strRemote.LastIndexOf('.');
					strRemoteThumb = (nExt > strRemote.LastIndexOf('/')) ?
						strRemote.Substring(0, nExt) + "_t" + strRemote.Substring(nExt) : strRemote + "_t";
				}

				string strLocal = m_strImageStorageFolder + sii.FilePath;
				Directory.CreateDirectory(strLocal.Substring(0, strLocal.LastIndexOf('\\')));

				ReportProgress("Downloading " + OptionsFile.GetGuidStrippedPath(sii.FilePath), 1);
				string strResult = GetRemoteImage(strRemote, strLocal + ".jpg");
				if (strResult == "OK")
				{
					strResult = GetRemoteImage(strRemoteThumb, strLocal + "_t.jpg");
				}
				if (strResult == "OK")
				{
					alNew.Add(sii);
				}
				else
				{
					ReportProgress(strResult, 0);
				}
			}

			// Local tree, with its root node
			TreeView tvLocal = new TreeView();
			msLocal.DeserializeTreeView(tvLocal);
			if (tvLocal.Nodes.Count == 0)
			{
				TreeNode tnNewRoot = new TreeNode("Slide shows");
				tnNewRoot.Tag = new TreeNodeTag(true, "");
				tvLocal.Nodes.Add(tnNewRoot);
			}
			TreeNode tnRoot = tvLocal.Nodes[0];

			// Shows of the local tree that this job replaces: the same names, and with all
			// shows loaded, every show brought before from this address
			ArrayList alOldShows = new ArrayList();
			foreach (TreeNode node in tnRoot.Nodes)
			{
				TreeNodeTag tnt = node.Tag as TreeNodeTag;
				if (FindShowNode(alShows, node.Text) != null ||
					(m_bLoadAllShows && tnt != null && tnt.SlideShowAddress == strAddress))
				{
					alOldShows.Add(node);
				}
			}

			// Drop the images that are gone from the remote
			ReportProgress("Removing images no longer in the slide show", 1);
			for (int i = msLocal.Images.Count - 1; i >= 0; i--)
			{
				SimpleImageInfo sii = (SimpleImageInfo)msLocal.Images[i];
				if (IsImageInShows(sii, alOldShows) && msRemote.FindImageIndex(sii.FilePath) == -1)
				{
					DeleteLocalFile(m_strImageStorageFolder + sii.FilePath + ".jpg");
					DeleteLocalFile(m_strImageStorageFolder + sii.FilePath + "_t.jpg");
					msLocal.Images.RemoveAt(i);
				}
			}

			// Replace the show nodes by the remote ones, tagged with the subscription's address
			foreach (TreeNode tnShow in alShows)
			{
				TreeNode tnCopy = (TreeNode)tnShow.Clone();
				TagNodes(tnCopy, strAddress);
				TreeNode tnOld = FindShowNode(alOldShows, tnShow.Text);
				if (tnOld != null)
				{
					tnRoot.Nodes.Insert(tnOld.Index, tnCopy);
				}
				else
				{
					tnRoot.Nodes.Add(tnCopy);
				}
			}
			foreach (TreeNode tnOld in alOldShows)
			{
				tnOld.Remove();
			}

			// Add the new images
			foreach (SimpleImageInfo sii in alNew)
			{
				msLocal.Images.Add(sii);
			}
			m_nNewImageCount = alNew.Count;
			if (alNew.Count != 0)
			{
				m_strFirstNewImagePath = ((SimpleImageInfo)alNew[0]).FilePath;
			}

			// Save the local manifest file; its tree becomes the new one
			ReportProgress("Saving the slide show manifest file", 1);
			msLocal.ImageFolderTree = tvLocal;
			if (!msLocal.SaveManifestFile(m_strApplicationFolder + "\\Manifest.xml"))
			{
				ReportProgress("Error - unable to save " + m_strApplicationFolder + "\\Manifest.xml", 0);
			}

			ReportProgress(m_nNewImageCount.ToString() + " new images synchronized", 0);
		}

		/// <summary>
		/// Reports progress to the dialog from any thread
		/// </summary>
		/// <param name="strText">Status text</param>
		/// <param name="nValue">0 text only, 1 a step, -2000 cancelled, 1000 done,
		/// -10000 - n resets the maximum to n</param>
		protected void ReportProgress(string strText, int nValue)
		{
			try
			{
				BeginInvoke(m_reportProgress, new object[] { strText, nValue });
			}
			catch (InvalidOperationException)
			{
				// The dialog has already gone
			}
		}

		/// <summary>
		/// Shows progress in the dialog (UI thread)
		/// </summary>
		protected void ReportProgressMethod(string strText, int nValue)
		{
			if (nValue <= -10000)
			{
				// New maximum for the progress bar
				m_barProgress.Maximum = -nValue - 10000;
				m_barProgress.Value = 0;
			}
			else if (nValue == 1)
			{
				// One step done
				if (m_barProgress.Value < m_barProgress.Maximum)
				{
					m_barProgress.Value++;
				}
				m_txtProgress.AppendText(strText + "\r\n");
			}
			else if (nValue == 0)
			{
				m_txtProgress.AppendText(strText + "\r\n");
			}
			else if (nValue == 1000)
			{
				// Job done: tell the dialog
				m_barProgress.Value = m_barProgress.Maximum;
				TimeSpan tsJob = System.DateTime.Now - m_dtStartJob;
				m_txtProgress.AppendText("Synchronization finished (" + ((int)tsJob.TotalSeconds).ToString() + " s)\r\n");
				SynchronizeDialog dlg = ParentForm as SynchronizeDialog;
				if (dlg != null)
				{
					dlg.SynchronizationComplete();
				}
			}
			// -2000 (cancelled): the dialog shows it and closes
		}
		#endregion

		#region private members
		/// <summary>
		/// Show nodes of the remote tree that this job synchronizes
		/// </summary>
		private ArrayList GetRemoteShowNodes(ManifestFile msRemote)
		{
			ArrayList alShows = new ArrayList();
			if (msRemote.ImageFolderTree == null)
			{
				msRemote.ImageFolderTree = new TreeView();
				msRemote.DeserializeTreeView(msRemote.ImageFolderTree);
			}
			TreeView tv = msRemote.ImageFolderTree;
			if (tv.Nodes.Count != 0)
			{
				if (m_bLoadAllShows)
				{
					foreach (TreeNode node in tv.Nodes[0].Nodes)
					{
						alShows.Add(node);
					}
				}
				else
				{
					int nShow = msRemote.DoesShowExist(m_SlideShowDef.Name);
					if (nShow != -1)
					{
						alShows.Add(tv.Nodes[0].Nodes[nShow]);
					}
				}
			}
			return alShows;
		}

		/// <summary>
		/// Does the image lie in one of the show nodes?
		/// </summary>
		private static bool IsImageInShows(SimpleImageInfo sii, ArrayList alShows)
		{
			foreach (TreeNode node in alShows)
			{
				if (sii.FilePath.StartsWith("\\" + node.Text + "\\", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private static TreeNode FindShowNode(ArrayList alShows, string strText)
		{
			foreach (TreeNode node in alShows)
			{
				if (string.Compare(node.Text, strText, true) == 0)
				{
					return node;
				}
			}
			return null;
		}

		private static void TagNodes(TreeNode node, string strAddress)
		{
			node.Tag = new TreeNodeTag(true, strAddress);
			foreach (TreeNode child in node.Nodes)
			{
				TagNodes(child, strAddress);
			}
		}

		private static void DeleteLocalFile(string strPath)
		{
			if (File.Exists(strPath))
			{
				File.Delete(strPath);
			}
		}
		#endregion
	}
}
