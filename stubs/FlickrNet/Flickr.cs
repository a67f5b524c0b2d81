// Stand-in for FlickrNet's Flickr class and the Flickr service behind it.
// The service is a folder (setting FlickrServiceFolder): a user is a folder in it, a photo set
// a folder in the user's folder, a photo a JPEG file anywhere under the set's folder, titled with
// its path in the set ("/dir/name.jpg"). The folder is served over HTTP at the setting
// FlickrServiceUrl, which gives each photo's original URL. The sign-in calls stand for the
// sign-in service: a frob it handed out is granted a token once asked for.
// Settings come from appSettings of the running program's config; an environment variable of
// the same name overrides them.
using System;
using System.Collections;
using System.Configuration;
using System.IO;

namespace FlickrNet
{
	/// <summary>
	/// Calls to the Flickr service.
	/// </summary>
	public class Flickr
	{
		private static bool s_bCacheDisabled;
		private static Hashtable s_htFrobs = new Hashtable();
		private string m_strApiKey;
		private string m_strApiToken;

		public Flickr(string strApiKey)
		{
			m_strApiKey = strApiKey;
		}

		/// <summary>
		/// The shared secret signs calls to the real service; the folder needs no signature.
		/// </summary>
		public Flickr(string strApiKey, string strSharedSecret) : this(strApiKey)
		{
		}

		/// <summary>
		/// The service is read afresh on every call, so there is no cache to switch off.
		/// </summary>
		public static bool CacheDisabled
		{
			get { return s_bCacheDisabled; }
			set { s_bCacheDisabled = value; }
		}

		public string ApiToken
		{
			get { return m_strApiToken; }
			set { m_strApiToken = value; }
		}

		/// <summary>
		/// flickr.people.findByUsername: user names are matched without regard to case.
		/// </summary>
		public FoundUser PeopleFindByUsername(string strUserName)
		{
			string strFolder = GetSetting("FlickrServiceFolder");
			if (Directory.Exists(strFolder))
			{
				foreach (string strUser in Directory.GetDirectories(strFolder))
				{
					if (String.Compare(Path.GetFileName(strUser), strUserName, true) == 0)
						return new FoundUser(Path.GetFileName(strUser));
				}
			}
			throw new FlickrException("User not found");
		}

		/// <summary>
		/// flickr.photosets.getList: the folders in the user's folder.
		/// </summary>
		public Photosets PhotosetsGetList(string strUserId)
		{
			string strUserFolder = Path.Combine(GetSetting("FlickrServiceFolder"), strUserId);
			if (strUserId.Length == 0 || !Directory.Exists(strUserFolder))
				throw new FlickrException("User not found");

			string[] arFolders = Directory.GetDirectories(strUserFolder);
			Array.Sort(arFolders, StringComparer.Ordinal);
			Photoset[] arSets = new Photoset[arFolders.Length];
			for (int i = 0; i < arFolders.Length; i++)
			{
				string strTitle = Path.GetFileName(arFolders[i]);
				arSets[i] = new Photoset(strUserId + "/" + strTitle, strTitle);
			}
			return new Photosets(arSets);
		}

		/// <summary>
		/// flickr.photosets.getPhotos: the JPEG files under the set's folder, by path.
		/// </summary>
		public Photo[] PhotosetsGetPhotos(string strPhotosetId)
		{
			string strSetFolder = Path.Combine(GetSetting("FlickrServiceFolder"), strPhotosetId);
			if (strPhotosetId.IndexOf('/') < 1 || !Directory.Exists(strSetFolder))
				throw new FlickrException("Photoset not found");

			ArrayList alFiles = new ArrayList();
			foreach (string strFile in Directory.GetFiles(strSetFolder, "*", SearchOption.AllDirectories))
			{
				string strExt = Path.GetExtension(strFile).ToLower();
				if (strExt == ".jpg" || strExt == ".jpeg")
					alFiles.Add(strFile.Substring(strSetFolder.Length).Replace(Path.DirectorySeparatorChar, '/'));
			}
			alFiles.Sort(StringComparer.Ordinal);

			string strUrl = GetSetting("FlickrServiceUrl").TrimEnd('/');
			Photo[] arPhotos = new Photo[alFiles.Count];
			for (int i = 0; i < alFiles.Count; i++)
			{
				string strTitle = (string)alFiles[i];
				string strId = strPhotosetId + strTitle;
				string strEscaped = "";
				foreach (string strPart in strId.Split('/'))
					strEscaped += "/" + Uri.EscapeDataString(strPart);
				arPhotos[i] = new Photo(strId, strTitle, File.GetLastWriteTime(strSetFolder + strTitle), strUrl + strEscaped);
			}
			return arPhotos;
		}

		/// <summary>
		/// flickr.photos.getSizes: the sizes Flickr makes of an upload (square 75, then longest
		/// edge 100, 240, 500 and 1024 where smaller than the original) and the original itself,
		/// whose dimensions are read from the JPEG file.
		/// </summary>
		public Sizes PhotosGetSizes(string strPhotoId)
		{
			string strFile = Path.Combine(GetSetting("FlickrServiceFolder"), strPhotoId);
			if (strPhotoId.IndexOf('/') < 1 || !File.Exists(strFile))
				throw new FlickrException("Photo not found");

			int nWidth, nHeight;
			ReadJpegDimensions(strFile, out nWidth, out nHeight);
			int nLongest = Math.Max(nWidth, nHeight);

			ArrayList alSizes = new ArrayList();
			alSizes.Add(new Size(75, 75));
			foreach (int nEdge in new int[] { 100, 240, 500, 1024 })
			{
				if (nEdge < nLongest)
					alSizes.Add(new Size(nWidth * nEdge / nLongest, nHeight * nEdge / nLongest));
			}
			alSizes.Add(new Size(nWidth, nHeight));
			return new Sizes((Size[])alSizes.ToArray(typeof(Size)));
		}

		/// <summary>
		/// flickr.auth.getFrob: a new frob, to be granted on the sign-in page.
		/// </summary>
		public string AuthGetFrob()
		{
			string strFrob = Guid.NewGuid().ToString("N");
			lock (s_htFrobs)
				s_htFrobs[strFrob] = null;
			return strFrob;
		}

		/// <summary>
		/// The sign-in page at which the user grants the frob.
		/// </summary>
		public string AuthCalcUrl(string strFrob, AuthLevel authLevel)
		{
			return GetSetting("FlickrServiceUrl").TrimEnd('/') + "/services/auth/?api_key=" + Uri.EscapeDataString(m_strApiKey) +
				"&perms=" + authLevel.ToString().ToLower() + "&frob=" + strFrob;
		}

		/// <summary>
		/// flickr.auth.getToken: a token for a frob this service handed out, else "Invalid frob".
		/// </summary>
		public Auth AuthGetToken(string strFrob)
		{
			lock (s_htFrobs)
			{
				if (strFrob == null || !s_htFrobs.ContainsKey(strFrob))
					throw new FlickrException("Invalid frob");
				s_htFrobs.Remove(strFrob);
			}
			return new Auth(Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// A setting from the environment, else from appSettings, else "".
		/// </summary>
		private static string GetSetting(string strName)
		{
			string strValue = Environment.GetEnvironmentVariable(strName);
			if (strValue == null)
				strValue = ConfigurationManager.AppSettings[strName];
			return strValue == null ? "" : strValue;
		}

		/// <summary>
		/// Reads width and height from the JPEG's start-of-frame segment.
		/// </summary>
		private static void ReadJpegDimensions(string strFile, out int nWidth, out int nHeight)
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(strFile)))
			{
				if (br.ReadByte() != 0xFF || br.ReadByte() != 0xD8)
					throw new FlickrException("Not a JPEG image");
				while (true)
				{
					while (br.ReadByte() != 0xFF)
					{
					}
					int nMarker = br.ReadByte();
					while (nMarker == 0xFF)
						nMarker = br.ReadByte();
					if (nMarker == 0xD8 || nMarker == 0x01 || (nMarker >= 0xD0 && nMarker <= 0xD7))
						continue;
					int nLength = (br.ReadByte() << 8) | br.ReadByte();
					if (nMarker >= 0xC0 && nMarker <= 0xCF && nMarker != 0xC4 && nMarker != 0xC8 && nMarker != 0xCC)
					{
						br.ReadByte();
						nHeight = (br.ReadByte() << 8) | br.ReadByte();
						nWidth = (br.ReadByte() << 8) | br.ReadByte();
						return;
					}
					br.BaseStream.Seek(nLength - 2, SeekOrigin.Current);
				}
			}
		}
	}
}
