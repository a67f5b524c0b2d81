using System;
using System.IO;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Synchronizes the viewer with the slide shows of the SimpleSlideShow Manager installed on
	/// this computer: its Manifest.xml and the images in its working directory.
	/// </summary>
	public class ManagerSynchronizer : Synchronizer
	{
		/// <summary>
		/// SimpleSlideShow Manager main folder, holding its Manifest.xml
		/// </summary>
		private string m_strSSSManagerPath = "";
		/// <summary>
		/// The Manager's working directory, read from its Manifest.xml
		/// </summary>
		private string m_strWorkingDirectory = "";

		public string SSSManagerPath
		{
			get { return m_strSSSManagerPath; }
			set { m_strSSSManagerPath = value; }
		}

		protected override bool DoesRemoteFileExist(string strFile)
		{
			if (m_strSSSManagerPath == null || m_strSSSManagerPath.Length == 0)
			{
				return false;
			}
			if (strFile == "Manifest.xml")
			{
				return File.Exists(m_strSSSManagerPath + "\\Manifest.xml");
			}
			return File.Exists(m_strWorkingDirectory + "\\" + strFile);
		}

		protected override string GetRemoteImage(string strRemotePath, string strLocalPath)
		{
			try
			{
				if (strRemotePath == "Manifest.xml")
				{
					// The Manager's manifest names its working directory, where the images are
					ManifestFile mf = new ManifestFile(m_strSSSManagerPath + "\\Manifest.xml");
					if (mf.Status != "OK")
					{
						return "Error - " + mf.Status;
					}
					m_strWorkingDirectory = mf.WorkingDirectory;
					File.Copy(m_strSSSManagerPath + "\\Manifest.xml", strLocalPath, true);
				}
				else
				{
					File.Copy(m_strWorkingDirectory + "\\" + strRemotePath, strLocalPath, true);
				}
				return "OK";
			}
			catch (Exception e)
			{
				return "Error - " + e.Message;
			}
		}
	}
}
