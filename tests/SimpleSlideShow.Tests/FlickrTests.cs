using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// Flickr subscriptions (issue 7): the SynchronizeDialog runs FlickrSynchronizer against the
	/// FlickrNet stand-in, whose service is a folder here served by python's http.server.
	/// </summary>
	public class FlickrTests : IDisposable
	{
		private readonly string m_strWork = Path.Combine(Path.GetTempPath(), "sss_flickr_" + Guid.NewGuid().ToString("N"));
		private readonly string m_strService;
		private readonly Process m_procHttp;

		public FlickrTests()
		{
			// alice publishes the show "Holiday" in her "SimpleSlideShow" set, with a second Beach
			// folder below Town and a folder whose name holds markup characters
			m_strService = Path.Combine(m_strWork, "service");
			MakePhoto("alice/SimpleSlideShow/Holiday/Beach/a.jpg");
			MakePhoto("alice/SimpleSlideShow/Holiday/Beach/b.jpg");
			MakePhoto("alice/SimpleSlideShow/Holiday/c.jpg");
			MakePhoto("alice/SimpleSlideShow/Holiday/Town/Beach/d.jpg");
			MakePhoto("alice/SimpleSlideShow/Holiday/Fish & <Chips>/e.jpg");
			Directory.CreateDirectory(Path.Combine(m_strWork, "store"));

			int nPort = FreeLoopbackPort();
			m_procHttp = Process.Start(new ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3",
				"-m http.server --bind 127.0.0.1 --directory \"" + m_strService + "\" " + nPort) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
			m_procHttp.BeginErrorReadLine();
			m_procHttp.BeginOutputReadLine();
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (TcpClient tc = new TcpClient("127.0.0.1", nPort))
						break;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
			Environment.SetEnvironmentVariable("FlickrServiceFolder", m_strService);
			Environment.SetEnvironmentVariable("FlickrServiceUrl", "http://127.0.0.1:" + nPort + "/");
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("FlickrServiceFolder", null);
			Environment.SetEnvironmentVariable("FlickrServiceUrl", null);
			m_procHttp.Kill();
			m_procHttp.WaitForExit();
			Directory.Delete(m_strWork, true);
		}

		private void MakePhoto(string strPath)
		{
			string strFile = Path.Combine(m_strService, strPath);
			Directory.CreateDirectory(Path.GetDirectoryName(strFile));
			using (Bitmap bmp = new Bitmap(1024, 768))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(Color.SeaGreen);
				bmp.Save(strFile, ImageFormat.Jpeg);
			}
			// Taken in the afternoon
			File.SetLastWriteTime(strFile, new DateTime(2020, 5, 1, 15, 30, 0));
		}

		/// <summary>
		/// The subscription as NewSubscription makes it for a Flickr user name.
		/// </summary>
		private static SlideShowDef Subscribe(string strShow, string strUser)
		{
			using (NewSubscription ns = new NewSubscription())
			{
				Field<RadioButton>(ns, "rbFlickr").Checked = true;
				Field<TextBox>(ns, "txtShowName").Text = strShow;
				Field<TextBox>(ns, "txtFlickrUserName").Text = strUser;
				return ns.ShowDefinition;
			}
		}

		/// <summary>
		/// Shows the SynchronizeDialog as the Viewer does, and
		/// closes the dialog once the job is complete; returns the dialog's status text.
		/// </summary>
		private string RunDialog(SlideShowDef ssd, ManifestFile mfLocal, out int nNewImages)
		{
			OptionsFile of = new OptionsFile(Path.Combine(m_strWork, "Options.xml"));
			of.ImageStorageFolder = Path.Combine(m_strWork, "store");
			using (SynchronizeDialog dlg = new SynchronizeDialog())
			{
				dlg.ManifestFileObject = mfLocal;
				dlg.OptionsFileObject = of;
				dlg.ApplicationPath = m_strWork;
				dlg.SlideShowDefObject = ssd;
				dlg.ClientWidth = 1280;
				dlg.ClientHeight = 1024;
				DateTime dtEnd = DateTime.Now.AddSeconds(60);
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 100;
				timer.Tick += delegate
				{
					if (Field<Button>(dlg, "btnCancel").Text == "Close" || DateTime.Now > dtEnd)
					{
						timer.Stop();
						dlg.DialogResult = DialogResult.OK;
					}
				};
				timer.Start();
				dlg.ShowDialog();
				timer.Dispose();
				nNewImages = dlg.NewImageCount;
				return Field<TextBox>(dlg, "txtStatus").Text;
			}
		}

		/// <summary>
		/// alice's show comes down: the manifest built from the set, the images in the store.
		/// </summary>
		[Fact]
		public void FlickrSubscriptionSynchronizesTheShow()
		{
			ManifestFile mfLocal = new ManifestFile(Path.Combine(m_strWork, "Manifest.xml"));
			int nNew;
			string strStatus = RunDialog(Subscribe("Holiday", "Alice"), mfLocal, out nNew);

			Assert.True(nNew == 5, strStatus);
			Assert.Contains("5 new images to download", strStatus);
			string strStore = Path.Combine(m_strWork, "store");
			foreach (string strImage in new string[] { "Holiday/Beach/a.jpg", "Holiday/Beach/b.jpg", "Holiday/c.jpg", "Holiday/Fish & <Chips>/e.jpg" })
			{
				Assert.Equal(File.ReadAllBytes(Path.Combine(m_strService, "alice/SimpleSlideShow", strImage)),
					File.ReadAllBytes(Path.Combine(strStore, strImage)));
			}

			// The saved manifest holds the show with its folder and its images
			ManifestFile mfSaved = new ManifestFile(Path.Combine(m_strWork, "Manifest.xml"));
			Assert.Equal("OK", mfSaved.Status);
			Assert.Equal(0, mfSaved.DoesShowExist("Holiday"));
			Assert.Equal(2, mfSaved.GetImagesByFolder("Slide shows\\Holiday\\Beach", false, 0).Count);
			Assert.Equal(5, mfSaved.GetImagesByFolder("Slide shows\\Holiday", true, 0).Count);
			foreach (SimpleImageInfo sii in mfSaved.Images)
			{
				Assert.Equal(15, sii.CaptureDate.Hour);
			}
			// Each Beach folder sits below its own parent only
			string strSaved = File.ReadAllText(Path.Combine(m_strWork, "Manifest.xml"));
			Assert.Contains("fullpath=\"Slide shows\\Holiday\\Town\\Beach\"", strSaved);
			Assert.DoesNotContain("Holiday\\Beach\\Beach", strSaved);
			Assert.DoesNotContain("Holiday\\Town\\Beach\\Beach", strSaved);
		}

		/// <summary>
		/// An unknown user fails at the user search.
		/// </summary>
		[Fact]
		public void UnknownUserIsReported()
		{
			int nNew;
			string strStatus = RunDialog(Subscribe("Holiday", "carol"), new ManifestFile(), out nNew);
			Assert.Contains("Communication with Flickr failed:\nUser not found", strStatus);
			Assert.Equal(0, nNew);
		}
	}
}
