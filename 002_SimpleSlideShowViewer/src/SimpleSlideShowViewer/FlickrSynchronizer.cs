using System;
using System.Windows.Forms;
using System.Net;
using System.Collections;
using FlickrNet;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Security;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Superclass for downloading a remote manifest file and an associated image set
	/// so that the viewer will become consistent with the remote server.
	/// </summary>
	internal class FlickrSynchronizer : Synchronizer
	{
		#region class data
		private string m_strKey = "YOUR_FLICKR_API_KEY";
		private string m_strSecret = "YOUR_FLICKR_SHARED_SECRET";
		private Flickr m_Flickr;
		private Auth m_Auth;
		private Photosets m_psList;
		private FoundUser m_User;
		private ArrayList m_alPaths = new ArrayList();
		#endregion

		#region public methods

		public override void Synchronize()
		{
			// Check for internet connection
			int nFlags = 0;
			if (!InternetGetConnectedState(ref nFlags, 0))
			{
				MessageBox.Show("SimpleSlideShow does not detect an internet connection. Please connect to the internet and try again.", "No internet connection",
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// Returns before any worker thread is started.
				return;
			}

			m_barProgress.Maximum = 15;
			// A background thread, so an unfinished sync does not keep the process alive after the
			// window closes.
			workerThread = new Thread(new ThreadStart(DoSyncWork));
			workerThread.IsBackground = true;
			workerThread.Start();
		}

		#endregion

		#region protected and private members

		/// <summary>
		/// Performs the work for synchronizing from the subscriptions file.
		/// </summary>
		protected override void DoSyncWork()
		{
			try
			{
				m_reportProgress = new ReportProgressDelegate(ReportProgressMethod);
				ReportProgress("Connecting to remote SimpleSlideShow on Flickr", 0);

				// Get a user from the name supplied by the user
				if (!GetFlickrUser())
					return;

				//  Check if we have a valid connection to Flickr or if we have
				//  public photos we can download without authenticating via user/pasword
				if (!CheckForPublicFlickrImages() && !FlickrAuthenticate())
					return;

				m_dtStartJob = System.DateTime.Now;

				Flickr.CacheDisabled = true;
				if (m_psList == null)
					m_psList = m_Flickr.PhotosetsGetList(m_User.UserId);

				bool bFoundShow = false;
				if (m_psList.PhotosetCollection != null)
				{
					Photo[] arPh;

					// Every set with this exact title is processed in turn. A device or show
					// mismatch in one of them returns from the whole job.
					foreach (Photoset ps in m_psList.PhotosetCollection)
					{
						if (ps.Title == "SimpleSlideShow")
						{
							bFoundShow = true;

							// This is the Flickr media set that will serve as our manifest/images
							arPh = m_Flickr.PhotosetsGetPhotos(ps.PhotosetId);

							// Create a manifest file based on the image list
							ManifestFile msManifest = BuildFlickrManifest(arPh);

							// Check for success, this should always succeed since we are in control of the XML
							if (msManifest.Status == "OK")
							{
								m_CurrentTDS = msManifest.GetBestMatchingTargetDevice(ImageSizes.GetTDSBasedOnDimensions(ClientWidth, ClientHeight));
								if (m_CurrentTDS == TargetDeviceSize.Unknown)
								{
									ReportProgress("No images for this device were found at: " + m_SlideShowDef.Address, 0);
									return;
								}

								if (msManifest.DoesShowExist(m_SlideShowDef.Name) == -1)
								{
									ReportProgress("Specified slide show not found. Is the name typed correctly?", 0);
									return;
								}
								msManifest.ImageFolderTree = new System.Windows.Forms.TreeView();
								msManifest.DeserializeTreeView(msManifest.ImageFolderTree);

								ManifestFile msCurrent = (ManifestFile)m_ManifestFile;
								int nMaxCount = CountNewImages(msCurrent, msManifest);
								
								// Sent negated and offset by 10000 plus 5. For example, 20 new
								// images gives -(10000 + 20 + 5) = -10025.
								ReportProgress("Reset max count", ((10000 +
														nMaxCount +
														5) * -1));
								ReportProgress("Begin synchronization of the \"" + m_SlideShowDef.DisplayName + "\" slide show",
																1);
								ReportProgress(nMaxCount.ToString() + " new images to download", 0);

								SynchronizeFromManifest(msCurrent, msManifest);
							}
							else
							{
								ReportProgress("Error: Remote manifest file has an invalid format.", 0);
							}
						}
					}
				}

				if (!bFoundShow)
				{
					ReportProgress("No SimpleSlideShow photoset was found for the specified user. Is the user name typed correctly in the slide show subscription information?", 0);
				}
			}
			catch (FlickrException fe)
			{
				ReportProgress(fe.Message, 0);
				return;
			}
			catch (ThreadAbortException)
			{
				// The runtime rethrows the abort at the end of this block, but the finally block
				// below still reports "Done".
				ReportProgress("Cancel", -2000);
			}
			finally
			{
				// Ok we're done, so let the listeners know
				ReportProgress("Done", 1000);
				m_strStatus = "OK";
			}
		}

		/// <summary>
		/// Assembles the root nodes in the gleaned image directory tree.
		/// </summary>
		/// <returns></returns>
		private ArrayList GetDirs()
		{
			ArrayList alDirs = new ArrayList();
			foreach (string strPath in m_alPaths)
			{
				string strNode = GetPathNode(0, strPath);
				if (strNode != null)
				{
					bool bFound = false;
					// A linear duplicate check. Because m_alPaths is sorted, the roots come out in
					// sorted order of first appearance.
					foreach (string strDir in alDirs)
					{
						if (strDir == strNode)
						{
							bFound = true;
							break;
						}
					}
					if (!bFound)
						alDirs.Add(strNode);
				}
			}

			return alDirs;
		}

		/// <summary>
		/// Gets the subdirectories for the directory specified by nLevel and
		/// strDirPath.
		/// </summary>
		/// <param name="strDirPath">The fully qualified parent directory from which to search for
		/// child directories.</param>
		/// <param name="nLevel">Indicates how many levels the directory search is nested.</param>
		/// <returns>An ArrayList of child directory nodes.</returns>
		private ArrayList GetSubDirs(string strDirPath, int nLevel)
		{
			ArrayList alDirs = new ArrayList();
			foreach (string strPath in m_alPaths)
			{
				// The path belongs to the directory when its first nLevel segments, each led by a
				// backslash as in BuildShowNodes, make the directory's path.
				string[] arPath = strPath.Split('\\');
				if (arPath.Length > nLevel && "\\" + String.Join("\\", arPath, 0, nLevel) == strDirPath)
				{
					string strNode = GetPathNode(nLevel, strPath);
					if (strNode != null)
					{
						bool bFound = false;
						foreach (string strDir in alDirs)
						{
							if (strDir == strNode)
							{
								bFound = true;
								break;
							}
						}
						if (!bFound)
							alDirs.Add(strNode);
					}
				}
			}

			return alDirs;
		}

		/// <summary>
		/// Gets the path node based on the directory level specified.
		/// </summary>
		/// <param name="nLevel">Determines how many levels deep the path node
		/// should be searched for.</param>
		/// <param name="strPath">The path to search.</param>
		/// <returns>The name of the selected node.</returns>
		private string GetPathNode(int nLevel, string strPath)
		{
			string[] arPath;

			arPath = strPath.Split('\\');
			// A level past the last segment yields null, and callers skip null.
			if (arPath == null || arPath.Length - 1 < nLevel)
				return null;

			return arPath[nLevel];
		}

		/// <summary>
		/// Determines the path node based on the path specified and the
		/// desired level.
		/// </summary>
		/// <param name="nLevel">Indicates to which level to search in the path.</param>
		/// <param name="strPath">The path to search.</param>
		/// <returns>The path that was found.</returns>
		private string GetPathLevel(int nLevel, string strPath)
		{
			int nIndex = strPath.IndexOf('\\');
			for (int i = 0; i < nLevel; i++)
			{
				nIndex = strPath.IndexOf('\\', nIndex + 1);
				if (nIndex == -1)
				{
					nIndex = strPath.Length;
					break;
				}
			}
			return strPath.Substring(0, nIndex);
		}

		/// <summary>
		///  Assembles a root TreeView node for inclusion in the image manifest
		/// </summary>
		/// <param name="strXml">Manifest string.</param>
		private void BuildShowNodes(ref string strXml, ArrayList alDirs, string strRootDir, int nLevel)
		{
			ArrayList alSubDirs;
			foreach (string strDir in alDirs)
			{
				// Example: the root is "" and strDir is "dir1", so the search is for "\dir1" at
				// level 1. The path "dir1\sub" matches there and yields "sub".
				alSubDirs = GetSubDirs(strRootDir + "\\" + strDir, nLevel + 1);
				if (alSubDirs.Count > 0)
				{
					// An empty segment (the root of a leading-slash title) emits no node of its
					// own, but its children are still nested at this level.
					if (strDir.Length > 0)
						strXml += "\t\t\t<node text=\"" + SecurityElement.Escape(strDir) + "\" fullpath=\"Slide shows" + SecurityElement.Escape(strRootDir + "\\" + strDir) + "\">\n";
					BuildShowNodes(ref strXml, alSubDirs, strRootDir + "\\" + strDir, nLevel + 1);
					if (strDir.Length > 0)
					{
						strXml = strXml.Replace(@"\\", @"\");
						strXml += "\t\t\t</node>";
					}
				}
				else if(strDir.Length > 0)
				{
					strXml += "\t\t\t<node text=\"" + SecurityElement.Escape(strDir) + "\" fullpath=\"Slide shows" + SecurityElement.Escape(strRootDir + "\\" + strDir) + "\" />\n";
				}
			}

			// Collapses doubled separators. Titles starting with "/" give folders like "\dir1",
			// whose first segment is empty, so the recursion builds "\" + "\dir1" = "\\dir1"; this
			// turns "Slide shows\\dir1" into "Slide shows\dir1".
			strXml = strXml.Replace(@"\\", @"\");
		}

		/// <summary>
		/// Gleans the path set for all images stored in Flickr
		/// </summary>
		/// <param name="arPh"></param>
		/// <returns></returns>
		private ArrayList GetImagePaths(Photo[] arPh)
		{
			ArrayList alFolders = new ArrayList();

			foreach (Photo ph in arPh)
			{
				// Title has the form "/directory1/directory2/file1.ext"
				string strFile = ph.Title;
				if (!IsRelativeImageTitle(strFile))
					continue;
				// Example: "/dir1/dir2/file.jpg" becomes "\dir1\dir2\file.jpg" and adds
				// "\dir1\dir2". A title with no slash adds no folder.
				strFile = strFile.Replace('/', '\\');
				int nLastSlash = strFile.LastIndexOf('\\');
				if (nLastSlash != -1)
				{
					strFile = strFile.Substring(0, nLastSlash);
					alFolders.Add(strFile);
				}
			}

			// Sorting is the first step to being able to split the nodes
			// together into a tree.
			alFolders.Sort();

			return alFolders;
		}

		/// <summary>
		/// Determines whether a photo title names a location below the slide show folder.
		/// </summary>
		/// <param name="strTitle">The photo title.</param>
		/// <returns>False if the title is empty, contains a drive or stream separator,
		/// or has a parent directory segment.</returns>
		private static bool IsRelativeImageTitle(string strTitle)
		{
			// A colon anywhere rejects the title, whether it marks a drive or a stream.
			if (strTitle == null || strTitle.IndexOf(':') != -1)
				return false;
			foreach (string strPart in strTitle.Replace('/', '\\').Split('\\'))
			{
				string strTrimmed = strPart.Trim();
				// Rejects any segment made only of two or more dots after trimming, such as ".."
				// or " ... ". A single "." passes.
				if (strTrimmed.Length >= 2 && strTrimmed.TrimStart('.').Length == 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the Slide Show for Flickr target device sizes.
		/// </summary>
		/// <param name="arPh">An array containing all of the photos for this user.</param>
		/// <returns></returns>
		private string GetImageSizeXml(Photo[] arPh)
		{
			string strXml = "";
			try
			{
				// The first photo's sizes stand for the whole set. An empty array or any failure
				// falls through to the fixed default below.
				Sizes szSizes = m_Flickr.PhotosGetSizes(arPh[0].PhotoId);

				if (szSizes.SizeCollection != null)
				{
					foreach (Size sz in szSizes.SizeCollection)
					{
						TargetDeviceSize SizeEnum = ImageSizes.GetTDSBasedOnDimensions(sz.Width, sz.Height);
						if (SizeEnum != TargetDeviceSize.Unknown)
							strXml += "\t\t\t<TargetDevice>" + SizeEnum.ToString() + "</TargetDevice>\n";
					}
					// If sizes were returned but none maps to a known device, this returns an
					// empty string and the default is not used.
					return strXml;
				}
			}
			catch
			{
			}
			return "\t\t\t<TargetDevice>Desktop1024x768</TargetDevice>\n";
		}

		/// <summary>
		/// Builds a dummy manifest file using all of the Flickr images.
		/// </summary>
		/// <returns>Good values for status for success, "Error" for failure</returns>
		private ManifestFile BuildFlickrManifest(Photo[] arPh)
		{
			string strXml = "<SSSManifest>\n";
			strXml += "\t<ImageFolders>\n";
			strXml += "\t\t<TreeView>\n";
			strXml += "\t\t\t<node text=\"Slide shows\" fullpath=\"Slide shows\">\n";
			// Must run before GetDirs, because GetDirs and GetSubDirs read m_alPaths.
			m_alPaths = GetImagePaths(arPh);
			BuildShowNodes(ref strXml, GetDirs(), "", 0);
			strXml += "\t\t\t</node>\n";
			strXml += "\t\t</TreeView>\n";
			strXml += "\t\t<TargetDevices>\n";
			strXml += GetImageSizeXml(arPh);
			strXml += "\t\t</TargetDevices>\n";
			strXml += "\t\t<Images>\n";

			foreach (Photo ph in arPh)
			{
				// Uses the same filter as GetImagePaths, so the image list and the folder tree
				// agree.
				if (!IsRelativeImageTitle(ph.Title))
					continue;
				strXml += "\t\t\t<Image CaptureDate=\"" + ph.DateTaken.ToString(SimpleImageInfo.CaptureDateFormat, CultureInfo.InvariantCulture) + 
						"\" FlickrUrl=\"" + SecurityElement.Escape(ph.OriginalUrl) + "\">" + SecurityElement.Escape(ph.Title) + "</Image>\n";
			}
			strXml += "\t\t</Images>\n";
			strXml += "\t</ImageFolders>\n";
			strXml += "</SSSManifest>";

			ManifestFile msFile = new ManifestFile();
			msFile.LoadManifestXml(strXml);

			return msFile;
		}

		/// <summary>
		/// Contrary to the function name, we are not yet authenticated.  What we
		/// do is ask Flickr for the user's ID.  The user ID is integral to receiving
		/// PUBLIC photos from Flickr.  If we receive this data, then we might be able to
		/// get away with NOT authenticating with Flickr and therfore NOT needing the
		/// user/password prompt.
		/// </summary>
		/// <returns></returns>
		private bool GetFlickrUser()
		{
			try
			{
				Flickr.CacheDisabled = true;
				Flickr flTemp = new Flickr(m_strKey);

				m_User = flTemp.PeopleFindByUsername(m_SlideShowDef.Address);

				return true;
			}
			catch (FlickrException fe)
			{
				ReportProgress("Communication with Flickr failed:\n" + fe.Message, 0);
			}
			return false;
		}

		/// <summary>
		/// Since Flickr automatically creates private photosets that can be authenticated
		/// with only your Flickr address, we don't need to prompt for username and password
		/// if there are no sets available;
		/// </summary>
		/// <returns></returns>
		private bool CheckForPublicFlickrImages()
		{
			try
			{
				Flickr.CacheDisabled = true;
				Flickr flTemp = new Flickr(m_strKey);

				m_psList = flTemp.PhotosetsGetList(m_User.UserId);

				if (m_psList.PhotosetCollection != null)
				{
					foreach (Photoset ps in m_psList.PhotosetCollection)
					{
						if (ps.Title == "SimpleSlideShow")
						{
							m_Flickr = flTemp;
							return true;
						}
					}
				}
			}
			catch
			{
			}
			m_psList = null;
			return false;
		}

		/// <summary>
		/// Authenticates with the Flickr server. This may or may not cause a login
		/// dialog to appear.  This is here to solve issues related to remote synchronization.
		/// </summary>
		/// <returns>Indicates whether authentication succeeded and it is o.k.
		/// to download the manifest from Flickr.</returns>
		private bool FlickrAuthenticate()
		{
			try
			{
				Flickr.CacheDisabled = true;
				Flickr flTemp = new Flickr(m_strKey, m_strSecret);

				// Authenticate the device
				string frob = flTemp.AuthGetFrob();
				string strUrl = flTemp.AuthCalcUrl(frob, AuthLevel.Delete);

				// Blocks this worker thread on the dialog until the user answers. The same frob
				// must be passed to AuthGetToken below.
				Process.Start(strUrl);
				if (MessageBox.Show("The Flickr(TM) website has been opened in a web browser.\n" +
						"Once you have authorized SimpleSlideShow on Flickr, click OK to continue.", "Awaiting authorization",
						MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
				{
					try
					{
						m_Auth = flTemp.AuthGetToken(frob);
						m_Flickr = flTemp;
						m_Flickr.ApiToken = m_Auth.Token;
						return true;
					}
					catch (FlickrException fe)
					{
						ReportProgress("Flickr authentication failed:\n" + fe.Message, 0);
					}
				}
			}
			catch
			{
				ReportProgress("Unable to connect to Flickr(TM)\nPlease check your internet connection.", 0);
			}
			return false;
		}

		protected override bool DoesRemoteFileExist(string strFile)
		{
			// Every file is treated as present. A missing image shows up instead as an error
			// string from GetRemoteImage.
			return true;
		}

		protected override string GetRemoteImage(string strRemotePath, string strLocalPath)
		{
			return GetImageRequestToFile(strRemotePath, strLocalPath);
		}

		/// <summary>
		/// Gets an image from the request as an HTTP stream
		/// </summary>
		/// <param name="strUrl">URL location of the image to get</param>
		/// <param name="strFilePath">Fully qualified file path where image should be written</param>
		/// <returns></returns>
		private string GetImageRequestToFile(string strUrl, string strFilePath)
		{
			try
			{
				// Open connection to target image.
				HttpWebRequest hwrReq = (HttpWebRequest)WebRequest.Create(strUrl);
				HttpWebResponse hwsrResp = (HttpWebResponse)hwrReq.GetResponse();
				Stream stmContent;

				// get the contents of the image as a stream
				string strLength = hwsrResp.GetResponseHeader("content-length");
				stmContent = hwsrResp.GetResponseStream();
				// A response without a length is read to its end first, which gives the length.
				if (strLength.Length == 0)
				{
					MemoryStream msContent = new MemoryStream();
					stmContent.CopyTo(msContent);
					stmContent.Close();
					strLength = msContent.Length.ToString();
					stmContent = new MemoryStream(msContent.ToArray());
				}

				int nRead;
				// A length above Int32.MaxValue throws here and is returned as an error string by
				// the catch below.
				int nLength = Int32.Parse(strLength);
				byte[] btContent = new byte[nLength];
				int bytesRemaining = btContent.Length;
				int bytesRead = 0;

				// read till end of stream into byte array
				while (bytesRemaining > 0)
				{
					nRead = stmContent.Read(btContent, bytesRead, bytesRemaining);
					// A body shorter than the declared length ends the loop early, and only the
					// bytes read are written.
					if (nRead == 0)
						break;
					bytesRead += nRead;
					bytesRemaining -= nRead;
				}

				// write byte array into file system
				FileStream ofImage = new FileStream(strFilePath, FileMode.Create, FileAccess.Write);
				ofImage.Write(btContent, 0, bytesRead);
				stmContent.Close();
				ofImage.Close();

				return "OK";
			}
			catch (Exception e)
			{
				// The Flickr images often have missing images with
				// "_t" (thumbnails) associated with their file names.  We
				// just tag these files as having been downloaded...
				if (strUrl.Contains("_t"))
					return "OK";
				
				return "Error - " + e.Message;
			}
		}
		#endregion
	}
}
