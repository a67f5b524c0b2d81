/*
 * Runs SynchronizeDialog against a local Manager folder and against HTTP and FTP servers on
 * loopback, each serving a publisher folder built by MakePublisher. The tests then read back the
 * Viewer's Manifest.xml and image store to check what arrived. Each instance owns a temporary
 * folder holding App (the Viewer's options and manifest) and Images, plus a GUID-named folder
 * under each server root for its published show; Dispose deletes them all. RunDialog pumps the UI
 * loop until the dialog's button reads Close or 30 s pass, so a job that never ends fails the test
 * instead of blocking it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// Synchronization from the Manager's folder, the web and FTP (issue 4), through the real
	/// SynchronizeDialog. Web and FTP use the loopback servers of tests/servers.sh (HTTP
	/// 127.0.0.1:18080, FTP 127.0.0.1:18021); a test starts them with that script when they
	/// do not answer yet.
	/// </summary>
	public class SyncTests : IDisposable
	{
		/// <summary>
		/// The show's folder name under Slide shows; every manifest path, server path and stored
		/// image path in these tests begins with a backslash followed by it.
		/// </summary>
		private const string Show = "Family#1b4e28ba-2fa1-11d2-883f-0016d3cca427";
		private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "sss_sync_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Names this instance's folder under ServerRoot/web and ServerRoot/ftp, so tests using the
		/// same servers publish to separate places.
		/// </summary>
		private readonly string m_strName = Guid.NewGuid().ToString("N");

		public SyncTests()
		{
			// App has to exist up front: RunDialog sets ApplicationPath there, and
			// AssertSynchronized reads the Viewer's Manifest.xml from it.
			Directory.CreateDirectory(m_strDir + "/App");
		}

		public void Dispose()
		{
			Directory.Delete(m_strDir, true);
			// Each server folder is checked first, since only the tests that published to that
			// server created it.
			foreach (string strServer in new string[] { "web", "ftp" })
			{
				if (Directory.Exists(ServerRoot + "/" + strServer + "/" + m_strName))
				{
					Directory.Delete(ServerRoot + "/" + strServer + "/" + m_strName, true);
				}
			}
		}

		/// <summary>
		/// A publisher folder as the Manager's working directory: Manifest.xml (show Show with the
		/// given images, for Desktop1024x768) and the images with their thumbnails.
		/// </summary>
		private static void MakePublisher(string strDir, params string[] astrImages)
		{
			ManifestFile mf = new ManifestFile();
			mf.WorkingDirectory = strDir;
			mf.TargetDevices.Add(TargetDeviceSize.Desktop1024x768.ToString());
			mf.ImageFolderTree = new TreeView();
			// The tree is Slide shows > Show > Beach; Beach is added even when no image lies under
			// it, and AssertSynchronized expects it as the show's first child.
			TreeNode tnShow = mf.ImageFolderTree.Nodes.Add("Slide shows").Nodes.Add(Show);
			tnShow.Nodes.Add("Beach");
			foreach (string strImage in astrImages)
			{
				// For example, Beach\sea gives \Show\Beach\sea in the manifest and the files
				// strDir\Desktop1024x768\Show\Beach\sea.jpg and sea_t.jpg.
				string strPath = "\\" + Show + "\\" + strImage;
				mf.Images.Add(new SimpleImageInfo(strPath, new DateTime(2007, 7, 1), ""));
				string strFile = strDir + "\\" + ImageSizes.GetFolderName(TargetDeviceSize.Desktop1024x768) + strPath;
				// Creates the file's parent, cut at the last backslash, so a nested name such as
				// Beach\sea gets its subfolder.
				Directory.CreateDirectory(strFile.Substring(0, strFile.LastIndexOf('\\')));
				foreach (string strSuffix in new string[] { ".jpg", "_t.jpg" })
				{
					// A tiny 8x6 JPEG serves as both the image and its thumbnail; both files get
					// the same bytes.
					using (Bitmap bmp = new Bitmap(8, 6))
					using (MemoryStream ms = new MemoryStream())
					{
						bmp.Save(ms, ImageFormat.Jpeg);
						File.WriteAllBytes(strFile + strSuffix, ms.ToArray());
					}
				}
			}
			Assert.True(mf.SaveManifestFile(strDir + "\\Manifest.xml"));
		}

		/// <summary>
		/// Runs SynchronizeDialog as SimpleSlideShow.Synchronize sets it up, until its button
		/// says Close. Returns the status text.
		/// </summary>
		private string RunDialog(SlideShowDef ssd, ManifestFile mfLocal, string strManagerPath, out SynchronizeDialog dlg)
		{
			OptionsFile of = new OptionsFile(m_strDir + "\\App\\Options.xml");
			of.ImageStorageFolder = m_strDir + "\\Images";
			dlg = new SynchronizeDialog();
			dlg.ManifestFileObject = mfLocal;
			dlg.OptionsFileObject = of;
			dlg.ApplicationPath = m_strDir + "\\App";
			dlg.SSSManagerPath = strManagerPath;
			dlg.SlideShowDefObject = ssd;
			dlg.ClientWidth = 1280;
			dlg.ClientHeight = 800;
			dlg.Show();

			Button btn = Field<Button>(dlg, "btnCancel");
			TextBox txt = Field<TextBox>(dlg, "txtStatus");
			// Polls for up to 30 s, pumping messages so the dialog's updates run; the job is taken
			// as finished once the cancel button's text becomes Close.
			DateTime dtEnd = DateTime.Now.AddSeconds(30);
			while (btn.Text != "Close" && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			// The status is read before Close, and is put into the failure message when the job
			// did not finish in time.
			string strStatus = txt.Text;
			dlg.Close();
			Assert.True(btn.Text == "Close", "the job did not complete: " + strStatus);
			return strStatus;
		}

		/// <summary>
		/// The local manifest holds the show's images, tagged with the address, and the store
		/// holds their files.
		/// </summary>
		private void AssertSynchronized(SlideShowDef ssd, SynchronizeDialog dlg, params string[] astrImages)
		{
			ManifestFile mf = new ManifestFile(m_strDir + "\\App\\Manifest.xml");
			Assert.Equal("OK", mf.Status);
			// An exact count, so images dropped by the publisher must also be gone from the local
			// manifest.
			Assert.Equal(astrImages.Length, mf.Images.Count);
			foreach (string strImage in astrImages)
			{
				string strPath = "\\" + Show + "\\" + strImage;
				Assert.NotEqual(-1, mf.FindImageIndex(strPath));
				Assert.True(File.Exists(m_strDir + "\\Images" + strPath + ".jpg"), strPath);
				Assert.True(File.Exists(m_strDir + "\\Images" + strPath + "_t.jpg"), strPath);
			}
			TreeView tv = new TreeView();
			mf.DeserializeTreeView(tv);
			// Nodes[0] is the Slide shows root, and its first child is the show.
			TreeNode tnShow = tv.Nodes[0].Nodes[0];
			Assert.Equal(Show, tnShow.Text);
			Assert.Equal("Beach", tnShow.Nodes[0].Text);
			// The show's tree node carries the subscription address, which ties the stored show to
			// ssd.
			Assert.Equal(ssd.Address, ((TreeNodeTag)tnShow.Tag).SlideShowAddress);
		}

		[Fact]
		public void Local_TakesTheManagersShowsAndDropsImagesGoneFromIt()
		{
			string strManager = m_strDir + "\\Manager";
			string strWork = m_strDir + "\\Work";
			// Two images, one in the Beach subfolder and one directly under the show, so nested
			// and top-level paths are both covered.
			MakePublisher(strWork, "Beach\\sea", "cake");
			// The Manager's own manifest names its working directory
			Directory.CreateDirectory(m_strDir + "/Manager");
			File.Copy(strWork + "\\Manifest.xml", strManager + "\\Manifest.xml");
			SlideShowDef ssd = new SlideShowDef("Local - SimpleSlideShow Manager images", strWork, SlideShowDef.SyncType.Local);

			ManifestFile mfLocal = new ManifestFile(m_strDir + "\\App\\Manifest.xml");
			SynchronizeDialog dlg;
			string strStatus = RunDialog(ssd, mfLocal, strManager, out dlg);
			Assert.Equal(2, dlg.NewImageCount);
			Assert.Equal("\\" + Show + "\\Beach\\sea", dlg.FirstNewImagePath);
			AssertSynchronized(ssd, dlg, "Beach\\sea", "cake");
			// The viewer's own manifest object holds the new tree too
			Assert.Equal(0, mfLocal.DoesShowExist("Family"));

			// The publisher drops one image: the next sync removes it and its files
			MakePublisher(strWork, "cake");
			// The Manager's copy is overwritten with the reduced manifest; the second run reuses
			// mfLocal, so it starts from the first run's result.
			File.Copy(strWork + "\\Manifest.xml", strManager + "\\Manifest.xml", true);
			strStatus = RunDialog(ssd, mfLocal, strManager, out dlg);
			Assert.Equal(0, dlg.NewImageCount);
			AssertSynchronized(ssd, dlg, "cake");
			// The dropped image's stored file is deleted, not only its manifest entry.
			Assert.False(File.Exists(m_strDir + "\\Images\\" + Show + "\\Beach\\sea.jpg"));
		}

		[Fact]
		public void Web_DownloadsTheSubscribedShowOverHttp()
		{
			StartServers();
			MakePublisher(ServerRoot + "\\web\\" + m_strName, "Beach\\sea", "cake");
			// The web address ends with this instance's folder name under the web server's root.
			SlideShowDef ssd = new SlideShowDef("Family", "http://127.0.0.1:18080/" + m_strName, SlideShowDef.SyncType.Web);

			SynchronizeDialog dlg;
			string strStatus = RunDialog(ssd, new ManifestFile(m_strDir + "\\App\\Manifest.xml"), "", out dlg);
			Assert.Equal(2, dlg.NewImageCount);
			AssertSynchronized(ssd, dlg, "Beach\\sea", "cake");
			Assert.Contains("2 new images", strStatus);
		}

		[Fact]
		public void Ftp_DownloadsTheSubscribedShowWithUserAndPassword()
		{
			StartServers();
			MakePublisher(ServerRoot + "\\ftp\\" + m_strName, "Beach\\sea", "cake");
			SlideShowDef ssd = new SlideShowDef("Family", "127.0.0.1:18021", SlideShowDef.SyncType.FTP);
			ssd.FTPServer = "127.0.0.1:18021";
			// The host and port come from FTPServer and the folder from FTPRemotePath, given here
			// with a leading slash and without one in the failing-fetch test.
			ssd.FTPRemotePath = "/" + m_strName;
			ssd.FTPUserName = "sssftp";
			ssd.FTPPassword = "sss-ftp-pw";

			SynchronizeDialog dlg;
			RunDialog(ssd, new ManifestFile(m_strDir + "\\App\\Manifest.xml"), "", out dlg);
			Assert.Equal(2, dlg.NewImageCount);
			AssertSynchronized(ssd, dlg, "Beach\\sea", "cake");
		}

		[Fact]
		public void Viewer_SynchronizeShowsTheNewImagesAtTheFirstNewOne()
		{
			StartServers();
			// The first new image (harbour) sorts after cake on screen
			MakePublisher(ServerRoot + "\\web\\" + m_strName, "harbour", "cake");
			OptionsFile of = new OptionsFile(m_strDir + "\\App\\Options.xml");
			of.ImageStorageFolder = m_strDir + "\\Images";
			of.SlideShows.Add(new SlideShowDef("Family", "http://127.0.0.1:18080/" + m_strName, SlideShowDef.SyncType.Web));
			Assert.True(of.SaveOptionsFile(m_strDir + "\\App\\Options.xml"));

			SimpleSlideShowViewer.SimpleSlideShow sss = new SimpleSlideShowViewer.SimpleSlideShow();
			SetField(sss, "m_strApplicationPath", m_strDir + "\\App");
			// Loads the saved Options.xml with its single web subscription, so Synchronize has a
			// show to fetch.
			Call(sss, "LoadManifestAndOptions", m_strDir + "\\App");
			// The window is hidden, so the dialog closes by itself when the job is done
			sss.Synchronize();

			ViewImage vi = Field<ViewImage>(sss, "viewImage1");
			System.Collections.ArrayList al = Field<System.Collections.ArrayList>(sss, "m_alImageFiles");
			Assert.Equal(2, al.Count);
			// The current index is expected to point at harbour, the first new image, not simply
			// at index 0.
			Assert.Equal("\\" + Show + "\\harbour", ((SimpleImageInfo)al[vi.CurrentImageIndex]).FilePath);
			sss.Dispose();
		}

		[Fact]
		public void Cancel_WhileTheJobRunsStopsItAndClosesTheDialog()
		{
			StartServers();
			MakePublisher(ServerRoot + "\\web\\" + m_strName, "cake");
			OptionsFile of = new OptionsFile(m_strDir + "\\App\\Options.xml");
			of.ImageStorageFolder = m_strDir + "\\Images";
			SynchronizeDialog dlg = new SynchronizeDialog();
			dlg.ManifestFileObject = new ManifestFile(m_strDir + "\\App\\Manifest.xml");
			dlg.OptionsFileObject = of;
			dlg.ApplicationPath = m_strDir + "\\App";
			dlg.SlideShowDefObject = new SlideShowDef("Family", "http://127.0.0.1:18080/" + m_strName, SlideShowDef.SyncType.Web);
			dlg.Show();

			// The job has started and not yet reported its end when the user clicks Cancel
			CallHandler(dlg, "btnCancel_Click");
			TextBox txt = Field<TextBox>(dlg, "txtStatus");
			// Cancelling is expected to report in the status and to leave the dialog with a Cancel
			// result.
			Assert.Contains("Synchronization job cancelled", txt.Text);
			Assert.Equal(DialogResult.Cancel, dlg.DialogResult);
			dlg.Close();
		}

		[Fact]
		public void FailingFetch_MissingManifestOrWrongPasswordIsShownAndNothingChanges()
		{
			StartServers();
			SynchronizeDialog dlg;
			SlideShowDef ssdWeb = new SlideShowDef("Family", "http://127.0.0.1:18080/" + m_strName, SlideShowDef.SyncType.Web);
			string strStatus = RunDialog(ssdWeb, new ManifestFile(m_strDir + "\\App\\Manifest.xml"), "", out dlg);
			// Nothing is published yet, so the status names the address that has no manifest and
			// no image is added.
			Assert.Contains("No SimpleSlideShow manifest file was found at http://127.0.0.1:18080/" + m_strName, strStatus);
			Assert.Equal(0, dlg.NewImageCount);

			// A manifest naming an image that is not there: the image's error is shown, the rest comes
			MakePublisher(ServerRoot + "\\web\\" + m_strName, "Beach\\sea", "cake");
			// Removing cake.jpg from the device folder makes its download fail with 404, while sea
			// still arrives.
			File.Delete(ServerRoot + "\\web\\" + m_strName + "\\Desktop1024x768\\" + Show + "\\cake.jpg");
			strStatus = RunDialog(ssdWeb, new ManifestFile(m_strDir + "\\App\\Manifest.xml"), "", out dlg);
			Assert.Contains("404", strStatus);
			AssertSynchronized(ssdWeb, dlg, "Beach\\sea");

			MakePublisher(ServerRoot + "\\ftp\\" + m_strName, "cake");
			SlideShowDef ssdFtp = new SlideShowDef("Family", "127.0.0.1:18021", SlideShowDef.SyncType.FTP);
			ssdFtp.FTPServer = "127.0.0.1:18021";
			ssdFtp.FTPRemotePath = m_strName;
			ssdFtp.FTPUserName = "sssftp";
			// A wrong password is expected to bring FTP's 530 reply into the status and to add no
			// images.
			ssdFtp.FTPPassword = "wrong";
			strStatus = RunDialog(ssdFtp, new ManifestFile(m_strDir + "\\App\\Manifest.xml"), "", out dlg);
			Assert.Contains("530", strStatus);
			Assert.Equal(0, dlg.NewImageCount);
		}
	}
}
