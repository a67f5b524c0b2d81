using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Asks the update server for the newest version of a program. The server's address is the
	/// appSettings value UpdateServerAddress (App.config), or the environment variable of that name.
	/// The server answers GET address?app=NAME with the newest version on the first line and, if
	/// it has one, the download address on the second.
	/// </summary>
	public class UpdateChecker
	{
		const string DEFAULT_ADDRESS = "http://127.0.0.1:8731/update/";

		/// <summary>
		/// bSilent: say nothing unless a newer version exists (used on exit).
		/// </summary>
		public void CheckForUpdates(bool bSilent, string strApp)
		{
			string strReply = "";
			try
			{
				string strAddress = GetUpdateServerAddress();
				HttpWebRequest req = (HttpWebRequest) WebRequest.Create(strAddress + (strAddress.Contains("?") ? "&" : "?") +
					"app=" + Uri.EscapeDataString(strApp));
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
				if (!bSilent)
				{
					MessageBox.Show("The update server could not be reached. Please try again later.",
						"Check for updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}

			string[] lines = strReply.Replace("\r", "").Split('\n');
			Version verNewest = null;
			try
			{
				verNewest = new Version(lines[0].Trim());
			}
			catch (Exception)
			{
				if (!bSilent)
				{
					MessageBox.Show("The update server gave no version.", "Check for updates",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}

			Version verThis = typeof(UpdateChecker).Assembly.GetName().Version;
			if (verNewest > verThis)
			{
				string strDownload = lines.Length > 1 ? lines[1].Trim() : "";
				string strMsg = "A newer version of SimpleSlideShow (" + verNewest + ") is available. You have version " + verThis + ".";
				if (strDownload.Length != 0)
				{
					if (MessageBox.Show(strMsg + "\nDo you want to download it now?", "New version available",
						MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
					{
						Process.Start(strDownload);
					}
				}
				else
				{
					MessageBox.Show(strMsg, "New version available", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else if (!bSilent)
			{
				MessageBox.Show("You have the newest version of SimpleSlideShow (" + verThis + ").", "Check for updates",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private static string GetUpdateServerAddress()
		{
			string strAddress = Environment.GetEnvironmentVariable("UpdateServerAddress");
			if (strAddress == null || strAddress.Length == 0)
			{
				strAddress = ConfigurationManager.AppSettings["UpdateServerAddress"];
			}
			if (strAddress == null || strAddress.Length == 0)
			{
				strAddress = DEFAULT_ADDRESS;
			}
			return strAddress;
		}
	}
}
