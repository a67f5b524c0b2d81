using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// The Viewer's Options.xml: where images are stored, how folders are shown, the slide show
	/// transition, auto sync, the screen saver's key handling and the subscribed shows
	/// (SlideShowDef, stored with SlideShowDef.GetXml).
	/// </summary>
	public class OptionsFile
	{
		private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";

		#region properties
		private string m_strStatus = "Error: no options loaded";
		/// <summary>
		/// "OK" when the file was read, otherwise a text starting with "Error".
		/// </summary>
		public string Status
		{
			get { return m_strStatus; }
		}

		private string m_strImageStorageFolder = "";
		public string ImageStorageFolder
		{
			get { return m_strImageStorageFolder; }
			set { m_strImageStorageFolder = value; }
		}

		private ArrayList m_alSlideShows = new ArrayList();
		/// <summary>
		/// ArrayList of SlideShowDef.
		/// </summary>
		public ArrayList SlideShows
		{
			get { return m_alSlideShows; }
			set { m_alSlideShows = value; }
		}

		private string m_strDisplayFolderPath = "";
		/// <summary>
		/// FullPath of the folder node last shown ("" for none).
		/// </summary>
		public string DisplayFolderPath
		{
			get { return m_strDisplayFolderPath; }
			set { m_strDisplayFolderPath = value; }
		}

		private bool m_bDisplaySubfolders = true;
		public bool DisplaySubfolders
		{
			get { return m_bDisplaySubfolders; }
			set { m_bDisplaySubfolders = value; }
		}

		private int m_nDisplaySortMode = 0;
		/// <summary>
		/// 0 sorts images by name, 1 by capture date.
		/// </summary>
		public int DisplaySortMode
		{
			get { return m_nDisplaySortMode; }
			set { m_nDisplaySortMode = value; }
		}

		private TransitionMode m_SlideShowTransitionMode = TransitionMode.Slide;
		public TransitionMode SlideShowTransitionMode
		{
			get { return m_SlideShowTransitionMode; }
			set { m_SlideShowTransitionMode = value; }
		}

		private bool m_bMinimizeInfo = false;
		/// <summary>
		/// True once the user has been told that the Viewer goes on running in the tray.
		/// </summary>
		public bool MinimizeInfo
		{
			get { return m_bMinimizeInfo; }
			set { m_bMinimizeInfo = value; }
		}

		private bool m_bAutoSync = false;
		public bool AutoSync
		{
			get { return m_bAutoSync; }
			set { m_bAutoSync = value; }
		}

		private bool m_bSyncDaily = true;
		/// <summary>
		/// With AutoSync: true syncs once a day after SyncTime, false every hour.
		/// </summary>
		public bool SyncDaily
		{
			get { return m_bSyncDaily; }
			set { m_bSyncDaily = value; }
		}

		private DateTime m_dtSyncTime = DateTime.Today.AddHours(3);
		/// <summary>
		/// Only the time of day is used.
		/// </summary>
		public DateTime SyncTime
		{
			get { return m_dtSyncTime; }
			set { m_dtSyncTime = value; }
		}

		private DateTime m_dtLastSyncDateTime = DateTime.MinValue;
		public DateTime LastSyncDateTime
		{
			get { return m_dtLastSyncDateTime; }
			set { m_dtLastSyncDateTime = value; }
		}

		private bool m_bStopSSOnKeyPress = true;
		public bool StopSSOnKeyPress
		{
			get { return m_bStopSSOnKeyPress; }
			set { m_bStopSSOnKeyPress = value; }
		}
		#endregion

		#region construction, loading and saving
		/// <summary>
		/// Reads an Options.xml. If it cannot be read, Status holds the error and every option
		/// keeps its default. A missing element keeps its default.
		/// </summary>
		public OptionsFile(string strPath)
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(File.ReadAllText(strPath));
				XmlElement elRoot = xmlDoc.DocumentElement;
				if (elRoot.Name != "SSSOptions")
				{
					throw new XmlException("the root element is not SSSOptions");
				}

				XmlNode node = elRoot.SelectSingleNode("ImageStorageFolder");
				if (node != null)
					m_strImageStorageFolder = node.InnerText;

				node = elRoot.SelectSingleNode("DisplayFolderPath");
				if (node != null)
					m_strDisplayFolderPath = node.InnerText;

				node = elRoot.SelectSingleNode("DisplaySubfolders");
				if (node != null)
					m_bDisplaySubfolders = bool.Parse(node.InnerText);

				node = elRoot.SelectSingleNode("DisplaySortMode");
				if (node != null)
					m_nDisplaySortMode = int.Parse(node.InnerText);

				node = elRoot.SelectSingleNode("SlideShowTransitionMode");
				if (node != null)
					m_SlideShowTransitionMode = (TransitionMode)Enum.Parse(typeof(TransitionMode), node.InnerText);

				node = elRoot.SelectSingleNode("MinimizeInfo");
				if (node != null)
					m_bMinimizeInfo = bool.Parse(node.InnerText);

				node = elRoot.SelectSingleNode("AutoSync");
				if (node != null)
					m_bAutoSync = bool.Parse(node.InnerText);

				node = elRoot.SelectSingleNode("SyncDaily");
				if (node != null)
					m_bSyncDaily = bool.Parse(node.InnerText);

				node = elRoot.SelectSingleNode("SyncTime");
				if (node != null)
					m_dtSyncTime = DateTime.ParseExact(node.InnerText, DateTimeFormat, CultureInfo.InvariantCulture);

				node = elRoot.SelectSingleNode("LastSyncDateTime");
				if (node != null)
					m_dtLastSyncDateTime = DateTime.ParseExact(node.InnerText, DateTimeFormat, CultureInfo.InvariantCulture);

				node = elRoot.SelectSingleNode("StopSSOnKeyPress");
				if (node != null)
					m_bStopSSOnKeyPress = bool.Parse(node.InnerText);

				ArrayList alSlideShows = new ArrayList();
				foreach (XmlNode nodeShow in elRoot.SelectNodes("SlideShows/ShowDef"))
				{
					alSlideShows.Add(new SlideShowDef(nodeShow));
				}
				m_alSlideShows = alSlideShows;

				m_strStatus = "OK";
			}
			catch (Exception e)
			{
				m_strStatus = "Error: unable to read options file: " + e.Message;
			}
		}

		/// <summary>
		/// Writes the options to strPath. Returns false if that fails (also when a show's
		/// GetXml is not well-formed XML).
		/// </summary>
		public bool SaveOptionsFile(string strPath)
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				XmlElement elRoot = xmlDoc.CreateElement("SSSOptions");
				xmlDoc.AppendChild(elRoot);

				AddElement(elRoot, "ImageStorageFolder", m_strImageStorageFolder);
				AddElement(elRoot, "DisplayFolderPath", m_strDisplayFolderPath);
				AddElement(elRoot, "DisplaySubfolders", m_bDisplaySubfolders.ToString());
				AddElement(elRoot, "DisplaySortMode", m_nDisplaySortMode.ToString());
				AddElement(elRoot, "SlideShowTransitionMode", m_SlideShowTransitionMode.ToString());
				AddElement(elRoot, "MinimizeInfo", m_bMinimizeInfo.ToString());
				AddElement(elRoot, "AutoSync", m_bAutoSync.ToString());
				AddElement(elRoot, "SyncDaily", m_bSyncDaily.ToString());
				AddElement(elRoot, "SyncTime", m_dtSyncTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
				AddElement(elRoot, "LastSyncDateTime", m_dtLastSyncDateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
				AddElement(elRoot, "StopSSOnKeyPress", m_bStopSSOnKeyPress.ToString());

				XmlElement elShows = xmlDoc.CreateElement("SlideShows");
				elRoot.AppendChild(elShows);
				if (m_alSlideShows != null)
				{
					foreach (SlideShowDef ssd in m_alSlideShows)
					{
						XmlDocument xmlShow = new XmlDocument();
						xmlShow.LoadXml(ssd.GetXml());
						elShows.AppendChild(xmlDoc.ImportNode(xmlShow.DocumentElement, true));
					}
				}

				XmlWriterSettings xws = new XmlWriterSettings();
				xws.Indent = true;
				xws.IndentChars = "\t";
				xws.Encoding = new UTF8Encoding(false);
				using (FileStream fs = new FileStream(strPath, FileMode.Create, FileAccess.Write))
				using (XmlWriter xw = XmlWriter.Create(fs, xws))
				{
					xmlDoc.Save(xw);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region slide shows
		/// <summary>
		/// True if a show with the same Name and Address is already subscribed.
		/// </summary>
		public bool DoesSlideShowExist(SlideShowDef ssd)
		{
			if (m_alSlideShows != null)
			{
				foreach (SlideShowDef ssdListed in m_alSlideShows)
				{
					if (ssdListed.Name == ssd.Name && ssdListed.Address == ssd.Address)
					{
						return true;
					}
				}
			}
			return false;
		}

		public void AddSlideShow(SlideShowDef ssd)
		{
			if (m_alSlideShows == null)
			{
				m_alSlideShows = new ArrayList();
			}
			m_alSlideShows.Add(ssd);
		}

		/// <summary>
		/// True if strAddress is the address of a subscribed Local show (the Manager's working
		/// directory on this computer).
		/// </summary>
		public bool IsLocalShow(string strAddress)
		{
			if (m_alSlideShows != null)
			{
				foreach (SlideShowDef ssd in m_alSlideShows)
				{
					if (ssd.ShowSyncType == SlideShowDef.SyncType.Local && ssd.Address == strAddress)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Show and image names carry a suffix of '#' and a GUID ("Holiday#1b4e28ba-...").
		/// This strips it from every segment of a path: "\Holiday#guid\beach\sun#guid" gives
		/// "\Holiday\beach\sun". Everything from the last '#' of a segment to its end is
		/// dropped; segments without '#' stay as they are.
		/// </summary>
		public static string GetGuidStrippedPath(string strPath)
		{
			if (strPath == null || strPath.IndexOf('#') == -1)
			{
				return strPath;
			}
			string[] arParts = strPath.Split('\\');
			for (int i = 0; i < arParts.Length; i++)
			{
				int nHash = arParts[i].LastIndexOf('#');
				if (nHash != -1)
				{
					arParts[i] = arParts[i].Substring(0, nHash);
				}
			}
			return String.Join("\\", arParts);
		}

		private static void AddElement(XmlElement elParent, string strName, string strValue)
		{
			XmlElement el = elParent.OwnerDocument.CreateElement(strName);
			el.InnerText = strValue == null ? "" : strValue;
			elParent.AppendChild(el);
		}
	}
}
