using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// A slide show manifest (Manifest.xml): the folder tree of the shows, the target devices
	/// images were made for, the image list, and the publisher's settings (the Manager's own
	/// manifest carries them; a Viewer's manifest leaves them at their defaults).
	/// Format:
	/// &lt;SSSManifest&gt; settings elements &lt;ImageFolders&gt; &lt;TreeView&gt; &lt;node text fullpath address?&gt;…
	/// &lt;/TreeView&gt; &lt;TargetDevices&gt;&lt;TargetDevice&gt;name… &lt;Images&gt;&lt;Image CaptureDate FlickrUrl&gt;path…
	/// The root node is "Slide shows" and each show is a node below it. Passwords are stored
	/// through WordSync.PutWord.
	/// </summary>
	public class ManifestFile
	{
		#region class data
		private string m_strStatus = "Error: no manifest loaded";
		private ArrayList m_alImages = new ArrayList();
		private ArrayList m_alTargetDevices = new ArrayList();
		private TreeView m_tvImageFolderTree = null;
		/// <summary>
		/// The TreeView element as loaded, or as last serialised from ImageFolderTree by GetXml,
		/// so that DeserializeTreeView also works on a tree view that has just been cleared.
		/// </summary>
		private XmlDocument m_xmlTree = CreateEmptyTree();
		#endregion

		#region publisher settings
		private string m_strWorkingDirectory = "";
		public string WorkingDirectory
		{
			get { return m_strWorkingDirectory; }
			set { m_strWorkingDirectory = value; }
		}

		private int m_nJpegCompression = 75;
		public int JpegCompression
		{
			get { return m_nJpegCompression; }
			set { m_nJpegCompression = value; }
		}

		private bool m_bSyncViaActiveSync = false;
		public bool SyncViaActiveSync
		{
			get { return m_bSyncViaActiveSync; }
			set { m_bSyncViaActiveSync = value; }
		}

		private bool m_bSyncViaFTP = false;
		public bool SyncViaFTP
		{
			get { return m_bSyncViaFTP; }
			set { m_bSyncViaFTP = value; }
		}

		private bool m_bSyncViaWeb = false;
		public bool SyncViaWeb
		{
			get { return m_bSyncViaWeb; }
			set { m_bSyncViaWeb = value; }
		}

		private bool m_bSyncViaFlickr = false;
		public bool SyncViaFlickr
		{
			get { return m_bSyncViaFlickr; }
			set { m_bSyncViaFlickr = value; }
		}

		private bool m_bSyncViaEmail = false;
		public bool SyncViaEmail
		{
			get { return m_bSyncViaEmail; }
			set { m_bSyncViaEmail = value; }
		}

		private string m_strFTPServer = "";
		public string FTPServer
		{
			get { return m_strFTPServer; }
			set { m_strFTPServer = value; }
		}

		private string m_strFTPUserName = "";
		public string FTPUserName
		{
			get { return m_strFTPUserName; }
			set { m_strFTPUserName = value; }
		}

		private string m_strFTPPassword = "";
		public string FTPPassword
		{
			get { return m_strFTPPassword; }
			set { m_strFTPPassword = value; }
		}

		private string m_strFTPRemotePath = "";
		public string FTPRemotePath
		{
			get { return m_strFTPRemotePath; }
			set { m_strFTPRemotePath = value; }
		}

		private bool m_bFTPAnonymous = false;
		public bool FTPAnonymous
		{
			get { return m_bFTPAnonymous; }
			set { m_bFTPAnonymous = value; }
		}

		private string m_strWebAddress = "";
		public string WebAddress
		{
			get { return m_strWebAddress; }
			set { m_strWebAddress = value; }
		}

		private string m_strFlickrUserName = "";
		public string FlickrUserName
		{
			get { return m_strFlickrUserName; }
			set { m_strFlickrUserName = value; }
		}

		private bool m_bPublicFlickrImages = false;
		public bool PublicFlickrImages
		{
			get { return m_bPublicFlickrImages; }
			set { m_bPublicFlickrImages = value; }
		}

		private string m_strPOP3Server = "";
		public string POP3Server
		{
			get { return m_strPOP3Server; }
			set { m_strPOP3Server = value; }
		}

		private string m_strSMTPServer = "";
		public string SMTPServer
		{
			get { return m_strSMTPServer; }
			set { m_strSMTPServer = value; }
		}

		private string m_strEmailUserName = "";
		public string EmailUserName
		{
			get { return m_strEmailUserName; }
			set { m_strEmailUserName = value; }
		}

		private string m_strEmailPassword = "";
		public string EmailPassword
		{
			get { return m_strEmailPassword; }
			set { m_strEmailPassword = value; }
		}

		private bool m_bUsePOP3SPA = false;
		public bool UsePOP3SPA
		{
			get { return m_bUsePOP3SPA; }
			set { m_bUsePOP3SPA = value; }
		}

		/// <summary>
		/// The advanced email settings have the names, types and defaults of SlideShowDef's.
		/// </summary>
		private int m_nPOP3Port = 110;
		public int POP3Port
		{
			get { return m_nPOP3Port; }
			set { m_nPOP3Port = value; }
		}

		private bool m_bUsePOP3SSL = false;
		public bool UsePOP3SSL
		{
			get { return m_bUsePOP3SSL; }
			set { m_bUsePOP3SSL = value; }
		}

		private int m_nSMTPPort = 25;
		public int SMTPPort
		{
			get { return m_nSMTPPort; }
			set { m_nSMTPPort = value; }
		}

		private bool m_bUseSMTPSSL = false;
		public bool UseSMTPSSL
		{
			get { return m_bUseSMTPSSL; }
			set { m_bUseSMTPSSL = value; }
		}

		private bool m_bSMTPAuth = false;
		public bool SMTPAuth
		{
			get { return m_bSMTPAuth; }
			set { m_bSMTPAuth = value; }
		}

		private bool m_bUsePOP3Credentials = true;
		public bool UsePOP3Credentials
		{
			get { return m_bUsePOP3Credentials; }
			set { m_bUsePOP3Credentials = value; }
		}

		private string m_strSMTPUserName = "";
		public string SMTPUserName
		{
			get { return m_strSMTPUserName; }
			set { m_strSMTPUserName = value; }
		}

		private string m_strSMTPPassword = "";
		public string SMTPPassword
		{
			get { return m_strSMTPPassword; }
			set { m_strSMTPPassword = value; }
		}

		private bool m_bSendSTARTTLS = false;
		public bool SendSTARTTLS
		{
			get { return m_bSendSTARTTLS; }
			set { m_bSendSTARTTLS = value; }
		}

		private int m_nServerTimeouts = 30;
		public int ServerTimeouts
		{
			get { return m_nServerTimeouts; }
			set { m_nServerTimeouts = value; }
		}
		#endregion

		#region properties
		/// <summary>
		/// "OK" when the manifest was read, otherwise a text starting with "Error".
		/// </summary>
		public string Status
		{
			get { return m_strStatus; }
		}

		/// <summary>
		/// ArrayList of SimpleImageInfo.
		/// </summary>
		public ArrayList Images
		{
			get { return m_alImages; }
		}

		/// <summary>
		/// ArrayList of TargetDeviceSize names (strings) that images were made for.
		/// </summary>
		public ArrayList TargetDevices
		{
			get { return m_alTargetDevices; }
		}

		/// <summary>
		/// When set, GetXml writes the tree from this tree view (node texts and the addresses
		/// in their TreeNodeTags), GetImagesByFolder leaves out images of shows whose node is
		/// not Displayed, and DoesShowExist/CountSlideShows look at its nodes.
		/// </summary>
		public TreeView ImageFolderTree
		{
			get { return m_tvImageFolderTree; }
			set { m_tvImageFolderTree = value; }
		}
		#endregion

		#region construction
		public ManifestFile()
		{
		}

		/// <summary>
		/// Loads a manifest file. Status tells whether it was read.
		/// </summary>
		public ManifestFile(string strPath)
		{
			try
			{
				LoadManifestXml(File.ReadAllText(strPath));
			}
			catch (Exception e)
			{
				m_strStatus = "Error: unable to read manifest file: " + e.Message;
			}
		}
		#endregion

		#region loading and saving
		/// <summary>
		/// Reads a manifest from XML text. Settings elements that are missing keep their
		/// current values. On success Status is "OK"; on failure it holds the error, and the
		/// tree and lists are left as they were.
		/// </summary>
		public void LoadManifestXml(string strXml)
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(strXml);
				XmlElement elRoot = xmlDoc.DocumentElement;
				if (elRoot.Name != "SSSManifest")
				{
					throw new XmlException("the root element is not SSSManifest");
				}
				XmlNode nodeFolders = elRoot.SelectSingleNode("ImageFolders");
				if (nodeFolders == null)
				{
					throw new XmlException("no ImageFolders element");
				}

				XmlDocument xmlTree = CreateEmptyTree();
				XmlNode nodeTree = nodeFolders.SelectSingleNode("TreeView");
				if (nodeTree != null)
				{
					foreach (XmlNode nodeChild in nodeTree.SelectNodes("node"))
					{
						xmlTree.DocumentElement.AppendChild(xmlTree.ImportNode(nodeChild, true));
					}
				}

				ArrayList alTargetDevices = new ArrayList();
				foreach (XmlNode nodeDevice in nodeFolders.SelectNodes("TargetDevices/TargetDevice"))
				{
					alTargetDevices.Add(nodeDevice.InnerText.Trim());
				}

				ArrayList alImages = new ArrayList();
				foreach (XmlElement elImage in nodeFolders.SelectNodes("Images/Image"))
				{
					alImages.Add(SimpleImageInfo.FromElement(elImage));
				}

				m_strWorkingDirectory = ReadString(elRoot, "WorkingDirectory", m_strWorkingDirectory);
				m_nJpegCompression = ReadInt(elRoot, "JpegCompression", m_nJpegCompression);
				m_bSyncViaActiveSync = ReadBool(elRoot, "SyncViaActiveSync", m_bSyncViaActiveSync);
				m_bSyncViaFTP = ReadBool(elRoot, "SyncViaFTP", m_bSyncViaFTP);
				m_bSyncViaWeb = ReadBool(elRoot, "SyncViaWeb", m_bSyncViaWeb);
				m_bSyncViaFlickr = ReadBool(elRoot, "SyncViaFlickr", m_bSyncViaFlickr);
				m_bSyncViaEmail = ReadBool(elRoot, "SyncViaEmail", m_bSyncViaEmail);
				m_strFTPServer = ReadString(elRoot, "FTPServer", m_strFTPServer);
				m_strFTPUserName = ReadString(elRoot, "FTPUserName", m_strFTPUserName);
				m_strFTPPassword = WordSync.GetWord(ReadString(elRoot, "FTPPassword", WordSync.PutWord(m_strFTPPassword)));
				m_strFTPRemotePath = ReadString(elRoot, "FTPRemotePath", m_strFTPRemotePath);
				m_bFTPAnonymous = ReadBool(elRoot, "FTPAnonymous", m_bFTPAnonymous);
				m_strWebAddress = ReadString(elRoot, "WebAddress", m_strWebAddress);
				m_strFlickrUserName = ReadString(elRoot, "FlickrUserName", m_strFlickrUserName);
				m_bPublicFlickrImages = ReadBool(elRoot, "PublicFlickrImages", m_bPublicFlickrImages);
				m_strPOP3Server = ReadString(elRoot, "POP3Server", m_strPOP3Server);
				m_strSMTPServer = ReadString(elRoot, "SMTPServer", m_strSMTPServer);
				m_strEmailUserName = ReadString(elRoot, "EmailUserName", m_strEmailUserName);
				m_strEmailPassword = WordSync.GetWord(ReadString(elRoot, "EmailPassword", WordSync.PutWord(m_strEmailPassword)));
				m_bUsePOP3SPA = ReadBool(elRoot, "UsePOP3SPA", m_bUsePOP3SPA);
				m_nPOP3Port = ReadInt(elRoot, "POP3Port", m_nPOP3Port);
				m_bUsePOP3SSL = ReadBool(elRoot, "UsePOP3SSL", m_bUsePOP3SSL);
				m_nSMTPPort = ReadInt(elRoot, "SMTPPort", m_nSMTPPort);
				m_bUseSMTPSSL = ReadBool(elRoot, "UseSMTPSSL", m_bUseSMTPSSL);
				m_bSMTPAuth = ReadBool(elRoot, "SMTPAuth", m_bSMTPAuth);
				m_bUsePOP3Credentials = ReadBool(elRoot, "UsePOP3Credentials", m_bUsePOP3Credentials);
				m_strSMTPUserName = ReadString(elRoot, "SMTPUserName", m_strSMTPUserName);
				m_strSMTPPassword = WordSync.GetWord(ReadString(elRoot, "SMTPPassword", WordSync.PutWord(m_strSMTPPassword)));
				m_bSendSTARTTLS = ReadBool(elRoot, "SendSTARTTLS", m_bSendSTARTTLS);
				m_nServerTimeouts = ReadInt(elRoot, "ServerTimeouts", m_nServerTimeouts);

				m_xmlTree = xmlTree;
				m_alTargetDevices = alTargetDevices;
				m_alImages = alImages;
				m_strStatus = "OK";
			}
			catch (Exception e)
			{
				m_strStatus = "Error: invalid manifest: " + e.Message;
			}
		}

		/// <summary>
		/// The manifest as XML text (no caller asks for bForDisplay). bForSubscribers leaves out
		/// the publisher's passwords, for the copy that subscribers receive. GetXml(false, false)
		/// is a full copy that LoadManifestXml reads back.
		/// </summary>
		public string GetXml(bool bForDisplay, bool bForSubscribers)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement elRoot = xmlDoc.CreateElement("SSSManifest");
			xmlDoc.AppendChild(elRoot);

			AddElement(elRoot, "WorkingDirectory", m_strWorkingDirectory);
			AddElement(elRoot, "JpegCompression", m_nJpegCompression.ToString());
			AddElement(elRoot, "SyncViaActiveSync", m_bSyncViaActiveSync.ToString());
			AddElement(elRoot, "SyncViaFTP", m_bSyncViaFTP.ToString());
			AddElement(elRoot, "SyncViaWeb", m_bSyncViaWeb.ToString());
			AddElement(elRoot, "SyncViaFlickr", m_bSyncViaFlickr.ToString());
			AddElement(elRoot, "SyncViaEmail", m_bSyncViaEmail.ToString());
			AddElement(elRoot, "FTPServer", m_strFTPServer);
			AddElement(elRoot, "FTPUserName", m_strFTPUserName);
			if (!bForSubscribers)
			{
				AddElement(elRoot, "FTPPassword", WordSync.PutWord(m_strFTPPassword));
			}
			AddElement(elRoot, "FTPRemotePath", m_strFTPRemotePath);
			AddElement(elRoot, "FTPAnonymous", m_bFTPAnonymous.ToString());
			AddElement(elRoot, "WebAddress", m_strWebAddress);
			AddElement(elRoot, "FlickrUserName", m_strFlickrUserName);
			AddElement(elRoot, "PublicFlickrImages", m_bPublicFlickrImages.ToString());
			AddElement(elRoot, "POP3Server", m_strPOP3Server);
			AddElement(elRoot, "SMTPServer", m_strSMTPServer);
			AddElement(elRoot, "EmailUserName", m_strEmailUserName);
			if (!bForSubscribers)
			{
				AddElement(elRoot, "EmailPassword", WordSync.PutWord(m_strEmailPassword));
			}
			AddElement(elRoot, "UsePOP3SPA", m_bUsePOP3SPA.ToString());
			AddElement(elRoot, "POP3Port", m_nPOP3Port.ToString());
			AddElement(elRoot, "UsePOP3SSL", m_bUsePOP3SSL.ToString());
			AddElement(elRoot, "SMTPPort", m_nSMTPPort.ToString());
			AddElement(elRoot, "UseSMTPSSL", m_bUseSMTPSSL.ToString());
			AddElement(elRoot, "SMTPAuth", m_bSMTPAuth.ToString());
			AddElement(elRoot, "UsePOP3Credentials", m_bUsePOP3Credentials.ToString());
			AddElement(elRoot, "SMTPUserName", m_strSMTPUserName);
			if (!bForSubscribers)
			{
				AddElement(elRoot, "SMTPPassword", WordSync.PutWord(m_strSMTPPassword));
			}
			AddElement(elRoot, "SendSTARTTLS", m_bSendSTARTTLS.ToString());
			AddElement(elRoot, "ServerTimeouts", m_nServerTimeouts.ToString());

			XmlElement elFolders = xmlDoc.CreateElement("ImageFolders");
			elRoot.AppendChild(elFolders);

			// The tree on screen is the current one; it also becomes the tree as loaded.
			if (m_tvImageFolderTree != null)
			{
				XmlDocument xmlTree = CreateEmptyTree();
				SerializeNodes(xmlTree.DocumentElement, m_tvImageFolderTree.Nodes, "");
				m_xmlTree = xmlTree;
			}
			elFolders.AppendChild(xmlDoc.ImportNode(m_xmlTree.DocumentElement, true));

			XmlElement elDevices = xmlDoc.CreateElement("TargetDevices");
			elFolders.AppendChild(elDevices);
			foreach (string strDevice in m_alTargetDevices)
			{
				AddElement(elDevices, "TargetDevice", strDevice);
			}

			XmlElement elImages = xmlDoc.CreateElement("Images");
			elFolders.AppendChild(elImages);
			foreach (SimpleImageInfo sii in m_alImages)
			{
				elImages.AppendChild(sii.CreateElement(xmlDoc));
			}

			StringBuilder sb = new StringBuilder();
			XmlWriterSettings xws = new XmlWriterSettings();
			xws.Indent = true;
			xws.IndentChars = "\t";
			xws.OmitXmlDeclaration = true;
			using (XmlWriter xw = XmlWriter.Create(sb, xws))
			{
				xmlDoc.Save(xw);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes GetXml(false, false) to a file. Returns false if the file cannot be written.
		/// </summary>
		public bool SaveManifestFile(string strPath)
		{
			try
			{
				File.WriteAllText(strPath, GetXml(false, false), new UTF8Encoding(false));
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region tree
		/// <summary>
		/// Adds the manifest's folder tree to the nodes of tvTree (nothing is cleared first).
		/// Every node gets a TreeNodeTag: Displayed, with the node's address ("" if none).
		/// </summary>
		public void DeserializeTreeView(TreeView tvTree)
		{
			DeserializeNodes(m_xmlTree.DocumentElement, tvTree.Nodes);
		}

		private void DeserializeNodes(XmlNode nodeParent, TreeNodeCollection tncNodes)
		{
			foreach (XmlElement elNode in nodeParent.SelectNodes("node"))
			{
				TreeNode tn = new TreeNode(elNode.GetAttribute("text"));
				tn.Tag = new TreeNodeTag(true, elNode.GetAttribute("address"));
				tncNodes.Add(tn);
				DeserializeNodes(elNode, tn.Nodes);
			}
		}

		private void SerializeNodes(XmlElement elParent, TreeNodeCollection tncNodes, string strParentPath)
		{
			foreach (TreeNode tn in tncNodes)
			{
				string strFullPath = strParentPath.Length == 0 ? tn.Text : strParentPath + "\\" + tn.Text;
				XmlElement elNode = elParent.OwnerDocument.CreateElement("node");
				elNode.SetAttribute("text", tn.Text);
				elNode.SetAttribute("fullpath", strFullPath);
				TreeNodeTag tnt = tn.Tag as TreeNodeTag;
				if (tnt != null && tnt.SlideShowAddress != null && tnt.SlideShowAddress.Length != 0)
				{
					elNode.SetAttribute("address", tnt.SlideShowAddress);
				}
				elParent.AppendChild(elNode);
				SerializeNodes(elNode, tn.Nodes, strFullPath);
			}
		}

		/// <summary>
		/// Texts of the show nodes (the children of the root node), from ImageFolderTree when it
		/// is set and holds nodes, else from the tree as loaded.
		/// </summary>
		private ArrayList GetShowNames()
		{
			ArrayList alNames = new ArrayList();
			if (m_tvImageFolderTree != null && m_tvImageFolderTree.Nodes.Count > 0)
			{
				foreach (TreeNode tn in m_tvImageFolderTree.Nodes[0].Nodes)
				{
					alNames.Add(tn.Text);
				}
			}
			else
			{
				foreach (XmlElement elShow in m_xmlTree.DocumentElement.SelectNodes("node[1]/node"))
				{
					alNames.Add(elShow.GetAttribute("text"));
				}
			}
			return alNames;
		}

		/// <summary>
		/// Index of the show node whose text, or text without its GUID suffix, equals
		/// strShowName; -1 if there is none.
		/// </summary>
		public int DoesShowExist(string strShowName)
		{
			ArrayList alNames = GetShowNames();
			for (int i = 0; i < alNames.Count; i++)
			{
				string strName = (string)alNames[i];
				if (strName == strShowName || OptionsFile.GetGuidStrippedPath(strName) == strShowName)
				{
					return i;
				}
			}
			return -1;
		}

		public int CountSlideShows()
		{
			return GetShowNames().Count;
		}

		/// <summary>
		/// False when a node on the way to the folder (root, show, folders) is tagged as not
		/// Displayed in ImageFolderTree.
		/// </summary>
		private bool IsFolderDisplayed(string strFolder)
		{
			if (m_tvImageFolderTree == null || m_tvImageFolderTree.Nodes.Count == 0)
			{
				return true;
			}
			TreeNode tn = m_tvImageFolderTree.Nodes[0];
			foreach (string strPart in strFolder.Split('\\'))
			{
				if (strPart.Length == 0)
				{
					continue;
				}
				TreeNode tnNext = null;
				foreach (TreeNode tnChild in tn.Nodes)
				{
					if (String.Equals(tnChild.Text, strPart, StringComparison.OrdinalIgnoreCase))
					{
						tnNext = tnChild;
						break;
					}
				}
				if (tnNext == null)
				{
					break;
				}
				tn = tnNext;
				TreeNodeTag tnt = tn.Tag as TreeNodeTag;
				if (tnt != null && !tnt.Displayed)
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region images
		/// <summary>
		/// The images of a folder, as a new ArrayList of SimpleImageInfo. strFullPath is a tree
		/// FullPath ("Slide shows\Show\folder"); the root part is dropped to give the folder part
		/// of image paths ("\Show\folder"). bSubfolders also takes the images of all deeper
		/// folders. nSortMode 1 sorts by capture date, anything else by path without GUIDs.
		/// Images of shows that are not Displayed in ImageFolderTree are left out.
		/// </summary>
		public ArrayList GetImagesByFolder(string strFullPath, bool bSubfolders, int nSortMode)
		{
			string strFolder = "";
			int nFirstSlash = strFullPath.IndexOf('\\');
			if (nFirstSlash != -1)
			{
				strFolder = strFullPath.Substring(nFirstSlash).TrimEnd('\\');
			}

			ArrayList alResult = new ArrayList();
			foreach (SimpleImageInfo sii in m_alImages)
			{
				int nLastSlash = sii.FilePath.LastIndexOf('\\');
				string strImageFolder = nLastSlash == -1 ? "" : sii.FilePath.Substring(0, nLastSlash);

				bool bMatch = String.Equals(strImageFolder, strFolder, StringComparison.OrdinalIgnoreCase);
				if (!bMatch && bSubfolders)
				{
					bMatch = strImageFolder.StartsWith(strFolder + "\\", StringComparison.OrdinalIgnoreCase);
				}
				if (bMatch && IsFolderDisplayed(strImageFolder))
				{
					alResult.Add(sii);
				}
			}

			alResult.Sort(new ImageComparer(nSortMode == 1));
			return alResult;
		}

		private class ImageComparer : IComparer
		{
			private bool m_bByDate;

			public ImageComparer(bool bByDate)
			{
				m_bByDate = bByDate;
			}

			public int Compare(object x, object y)
			{
				SimpleImageInfo siiX = (SimpleImageInfo)x;
				SimpleImageInfo siiY = (SimpleImageInfo)y;
				int nResult = 0;
				if (m_bByDate)
				{
					nResult = siiX.CaptureDate.CompareTo(siiY.CaptureDate);
				}
				if (nResult == 0)
				{
					nResult = String.Compare(OptionsFile.GetGuidStrippedPath(siiX.FilePath),
						OptionsFile.GetGuidStrippedPath(siiY.FilePath), StringComparison.OrdinalIgnoreCase);
				}
				if (nResult == 0)
				{
					nResult = String.CompareOrdinal(siiX.FilePath, siiY.FilePath);
				}
				return nResult;
			}
		}

		/// <summary>
		/// Index in Images of the image with this FilePath, or -1.
		/// </summary>
		public int FindImageIndex(string strFilePath)
		{
			for (int i = 0; i < m_alImages.Count; i++)
			{
				if (String.Equals(((SimpleImageInfo)m_alImages[i]).FilePath, strFilePath, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region target devices
		public bool IsTargetDeviceSizeInUse(TargetDeviceSize tds)
		{
			foreach (string strDevice in m_alTargetDevices)
			{
				if (strDevice == tds.ToString())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// tds itself if the manifest has images for it, else the largest listed device that
		/// fits inside tds, else Unknown.
		/// </summary>
		public TargetDeviceSize GetBestMatchingTargetDevice(TargetDeviceSize tds)
		{
			if (IsTargetDeviceSizeInUse(tds))
			{
				return tds;
			}

			Size szTarget = ImageSizes.GetImageSize(tds);
			TargetDeviceSize tdsBest = TargetDeviceSize.Unknown;
			int nBestArea = 0;
			foreach (string strDevice in m_alTargetDevices)
			{
				if (!Enum.IsDefined(typeof(TargetDeviceSize), strDevice))
				{
					continue;
				}
				TargetDeviceSize tdsListed = (TargetDeviceSize)Enum.Parse(typeof(TargetDeviceSize), strDevice);
				Size sz = ImageSizes.GetImageSize(tdsListed);
				if (tdsListed != TargetDeviceSize.Unknown && sz.Width <= szTarget.Width && sz.Height <= szTarget.Height
					&& sz.Width * sz.Height > nBestArea)
				{
					tdsBest = tdsListed;
					nBestArea = sz.Width * sz.Height;
				}
			}
			return tdsBest;
		}
		#endregion

		#region XML helpers
		private static XmlDocument CreateEmptyTree()
		{
			XmlDocument xmlTree = new XmlDocument();
			xmlTree.AppendChild(xmlTree.CreateElement("TreeView"));
			return xmlTree;
		}

		private static void AddElement(XmlElement elParent, string strName, string strValue)
		{
			XmlElement el = elParent.OwnerDocument.CreateElement(strName);
			el.InnerText = strValue == null ? "" : strValue;
			elParent.AppendChild(el);
		}

		private static string ReadString(XmlElement elParent, string strName, string strDefault)
		{
			XmlNode node = elParent.SelectSingleNode(strName);
			return node == null ? strDefault : node.InnerText;
		}

		private static int ReadInt(XmlElement elParent, string strName, int nDefault)
		{
			XmlNode node = elParent.SelectSingleNode(strName);
			return node == null ? nDefault : int.Parse(node.InnerText);
		}

		private static bool ReadBool(XmlElement elParent, string strName, bool bDefault)
		{
			XmlNode node = elParent.SelectSingleNode(strName);
			return node == null ? bDefault : bool.Parse(node.InnerText);
		}
		#endregion
	}
}
