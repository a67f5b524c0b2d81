using System;
using System.IO;
using System.Net;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Synchronizes the viewer with a slide show published on an FTP server: the remote path
	/// holds Manifest.xml and the device image folders.
	/// </summary>
	public class FtpSynchronizer : Synchronizer
	{
		public override void Synchronize()
		{
			if (IsInternetConnected())
			{
				base.Synchronize();
			}
		}

		/// <summary>
		/// FTP request for a file below the subscription's remote path
		/// </summary>
		private FtpWebRequest CreateRequest(string strFile, string strMethod)
		{
			string strUrl = m_SlideShowDef.FTPServer;
			if (strUrl.IndexOf("://") == -1)
			{
				strUrl = "ftp://" + strUrl;
			}
			strUrl = strUrl.TrimEnd('/');
			foreach (string strPart in (m_SlideShowDef.FTPRemotePath + "\\" + strFile).Split('\\', '/'))
			{
				if (strPart.Length != 0)
				{
					strUrl += "/" + Uri.EscapeDataString(strPart);
				}
			}

			FtpWebRequest fwrReq = (FtpWebRequest)WebRequest.Create(strUrl);
			fwrReq.Method = strMethod;
			fwrReq.UseBinary = true;
			if (m_SlideShowDef.FTPAnonymous)
			{
				fwrReq.Credentials = new NetworkCredential("anonymous", "SimpleSlideShow@");
			}
			else
			{
				fwrReq.Credentials = new NetworkCredential(m_SlideShowDef.FTPUserName, m_SlideShowDef.FTPPassword);
			}
			return fwrReq;
		}

		protected override bool DoesRemoteFileExist(string strFile)
		{
			try
			{
				// MDTM: servers refuse SIZE in ASCII mode, and Mono sends no TYPE before it
				CreateRequest(strFile, WebRequestMethods.Ftp.GetDateTimestamp).GetResponse().Close();
				return true;
			}
			catch (WebException we)
			{
				FtpWebResponse fwrResp = we.Response as FtpWebResponse;
				if (fwrResp != null && fwrResp.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
				{
					return false;
				}
				throw;
			}
		}

		protected override string GetRemoteImage(string strRemotePath, string strLocalPath)
		{
			try
			{
				using (FtpWebResponse fwrResp = (FtpWebResponse)CreateRequest(strRemotePath, WebRequestMethods.Ftp.DownloadFile).GetResponse())
				using (Stream stmContent = fwrResp.GetResponseStream())
				using (FileStream ofImage = new FileStream(strLocalPath, FileMode.Create, FileAccess.Write))
				{
					stmContent.CopyTo(ofImage);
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
