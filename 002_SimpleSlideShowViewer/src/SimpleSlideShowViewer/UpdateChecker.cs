using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Asks the update server for the newest version of a program. The server's address is the
	/// appSettings value UpdateServerAddress (App.config), or the environment variable of that name.
	/// The server answers GET address?app=NAME with the newest version on the first line.
	/// </summary>
	public class UpdateChecker
	{
		/// <summary>
		/// bSilent: say nothing unless a newer version exists (the Viewer checks silently on exit).
		/// </summary>
		public void CheckForUpdates(bool bSilent, string strApp)
		{
			string strReply = "";
			try
			{
				string strAddress = Environment.GetEnvironmentVariable("UpdateServerAddress");
				if (strAddress == null || strAddress.Length == 0)
				{
					strAddress = ConfigurationManager.AppSettings["UpdateServerAddress"];
				}
				HttpWebRequest req = (HttpWebRequest) WebRequest.Create(strAddress + "?app=" + Uri.EscapeDataString(strApp));
				req.Timeout = 5000;
				req.ReadWriteTimeout = 5000;
				req.Proxy = null;
				using (HttpWebResponse resp = (HttpWebResponse) req.GetResponse())
				using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
				{
					strReply = sr.ReadToEnd();
				}
			}
			catch (Exception)
			{
				// Nothing answered
				return;
			}

			Version verNewest;
			try
			{
				verNewest = new Version(strReply.Replace("\r", "").Split('\n')[0].Trim());
			}
			catch (Exception)
			{
				// No version in the answer
				return;
			}

			Version verThis = typeof(UpdateChecker).Assembly.GetName().Version;
			if (verNewest > verThis)
			{
				MessageBox.Show("A newer version of SimpleSlideShow (" + verNewest + ") is available. You have version " + verThis + ".",
					"New version available", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
