using System;
using System.Net;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Synchronizes the viewer with a slide show published on a web site: the subscription's
	/// address holds Manifest.xml and the device image folders.
	/// </summary>
	public class WebSynchronizer : Synchronizer
	{
		public override void Synchronize()
		{
			if (IsInternetConnected())
			{
				base.Synchronize();
			}
		}

		/// <summary>
		/// Web address of a file below the subscription's address
		/// </summary>
		private string GetUrl(string strFile)
		{
			string strUrl = m_SlideShowDef.Address.TrimEnd('/');
			foreach (string strPart in strFile.Split('\\'))
			{
				if (strPart.Length != 0)
				{
					strUrl += "/" + Uri.EscapeDataString(strPart);
				}
			}
			return strUrl;
		}

		protected override bool DoesRemoteFileExist(string strFile)
		{
			try
			{
				HttpWebRequest hwrReq = (HttpWebRequest)WebRequest.Create(GetUrl(strFile));
				hwrReq.Method = "HEAD";
				hwrReq.GetResponse().Close();
				return true;
			}
			catch (WebException we)
			{
				HttpWebResponse hwrResp = we.Response as HttpWebResponse;
				if (hwrResp != null && hwrResp.StatusCode == HttpStatusCode.NotFound)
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
				using (WebClient wc = new WebClient())
				{
					wc.DownloadFile(GetUrl(strRemotePath), strLocalPath);
				}
				return "OK";
			}
			catch (Exception e)
			{
				return "Error - " + e.Message + " (" + GetUrl(strRemotePath) + ")";
			}
		}
	}
}
