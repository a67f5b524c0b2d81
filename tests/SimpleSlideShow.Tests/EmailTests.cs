using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SimpleSlideShowEditor;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// Email synchronization (issue 6) against the loopback mail servers of tests/servers.sh
	/// (POP3 127.0.0.1:110, SMTP 127.0.0.1:25, account sssmail@localhost / sssmail-pw), which a
	/// test starts when they do not answer yet. The Chilkat stand-in refuses UnlockComponent;
	/// these tests unlock it themselves through its private test field.
	/// </summary>
	public class EmailTests : IDisposable
	{
		private const string Show = "Family#1b4e28ba-2fa1-11d2-883f-0016d3cca427";
		private const string Host = "localhost";
		private const string User = "sssmail@localhost";
		private const string Password = "sssmail-pw";
		private static readonly TargetDeviceSize[] Devices = { TargetDeviceSize.Desktop800x600, TargetDeviceSize.Desktop1024x768 };
		private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "sss_mail_" + Guid.NewGuid().ToString("N"));

		public EmailTests()
		{
			Directory.CreateDirectory(m_strDir + "/App");
			StartServers();
			SetUnlocked(true);
			Chilkat.MailMan mm = Account();
			Chilkat.EmailBundle bundle = mm.GetAllHeaders(0);
			Assert.True(bundle != null, mm.LastErrorText);
			for (int i = 0; i < bundle.MessageCount; i++)
			{
				mm.DeleteEmail(bundle.GetEmail(i));
			}
		}

		public void Dispose()
		{
			SetUnlocked(false);
			Directory.Delete(m_strDir, true);
		}

		/// <summary>
		/// The test's own unlock of the Chilkat stand-in (nothing in the programs can do this)
		/// </summary>
		private static void SetUnlocked(bool bUnlocked)
		{
			typeof(Chilkat.MailMan).GetField("s_bUnlockedByTest", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, bUnlocked);
		}

		private static Chilkat.MailMan Account()
		{
			Chilkat.MailMan mm = new Chilkat.MailMan();
			mm.MailHost = Host;
			mm.PopUsername = User;
			mm.PopPassword = Password;
			return mm;
		}

		/// <summary>
		/// Headers of the account once it holds nCount mails (delivery follows SMTP shortly)
		/// </summary>
		private static Chilkat.EmailBundle WaitForMails(int nCount)
		{
			Chilkat.EmailBundle bundle = null;
			DateTime dtEnd = DateTime.Now.AddSeconds(20);
			do
			{
				System.Threading.Thread.Sleep(200);
				bundle = Account().GetAllHeaders(0);
			}
			while (bundle.MessageCount < nCount && DateTime.Now < dtEnd);
			Assert.Equal(nCount, bundle.MessageCount);
			return bundle;
		}

		/// <summary>
		/// The Manager's manifest with the email settings and its working directory holding the
		/// images of both devices with their thumbnails.
		/// </summary>
		private ManifestFile MakePublisher(params string[] astrImages)
		{
			ManifestFile mf = new ManifestFile();
			mf.WorkingDirectory = m_strDir + "\\Work";
			mf.SyncViaEmail = true;
			mf.POP3Server = Host;
			mf.SMTPServer = Host;
			mf.EmailUserName = User;
			mf.EmailPassword = Password;
			mf.ImageFolderTree = new TreeView();
			mf.ImageFolderTree.Nodes.Add("Slide shows").Nodes.Add(Show).Nodes.Add("Beach");
			foreach (string strImage in astrImages)
			{
				mf.Images.Add(new SimpleImageInfo("\\" + Show + "\\" + strImage, new DateTime(2007, 7, 1), ""));
			}
			foreach (TargetDeviceSize tds in Devices)
			{
				mf.TargetDevices.Add(tds.ToString());
				foreach (string strImage in astrImages)
				{
					string strFile = mf.WorkingDirectory + "\\" + ImageSizes.GetFolderName(tds) + "\\" + Show + "\\" + strImage;
					Directory.CreateDirectory(strFile.Substring(0, strFile.LastIndexOf('\\')));
					foreach (string strSuffix in new string[] { ".jpg", "_t.jpg" })
					{
						// A different picture for each device and for the thumbnail
						using (Bitmap bmp = new Bitmap((int)tds, strSuffix.Length))
						using (MemoryStream ms = new MemoryStream())
						{
							bmp.Save(ms, ImageFormat.Jpeg);
							File.WriteAllBytes(strFile + strSuffix, ms.ToArray());
						}
					}
				}
			}
			return mf;
		}

		/// <summary>
		/// Shows the form and pumps messages until bDone; returns the text of its text box.
		/// </summary>
		private static string RunForm(Form form, string strTextBox, Func<bool> bDone)
		{
			form.Show();
			DateTime dtEnd = DateTime.Now.AddSeconds(60);
			while (!bDone() && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			string strText = Field<TextBox>(form, strTextBox).Text;
			Assert.True(bDone(), "the job did not complete: " + strText);
			form.Close();
			return strText;
		}

		/// <summary>
		/// The Manager's Synchronize… dialog (EmailSynchronize) given the manifest and its folder
		/// tree, shown without MainForm (no owner), run to its end. With bCancel the user presses
		/// Cancel when the job reports its first step.
		/// </summary>
		private static string RunManager(ManifestFile mf, bool bCancel = false)
		{
			// The dialog's BackgroundWorker reports to the UI thread, as in the program (not to xunit's context)
			System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			EmailSynchronize es = new EmailSynchronize();
			es.ManifestFileObject = mf;
			es.TreeViewFolders = mf.ImageFolderTree;
			Button btn = Field<Button>(es, "btnCancel");
			if (bCancel)
			{
				System.ComponentModel.BackgroundWorker worker = Field<System.ComponentModel.BackgroundWorker>(es, "backgroundWorker1");
				System.ComponentModel.ProgressChangedEventHandler cancel = null;
				cancel = (s, e) => { worker.ProgressChanged -= cancel; btn.PerformClick(); };
				worker.ProgressChanged += cancel;
			}
			return RunForm(es, "txtStatus", () => btn.Text == "Close");
		}

		/// <summary>
		/// The Viewer's SynchronizeDialog for an Email subscription to "Family", set up as
		/// SimpleSlideShow.Synchronize sets it, run to its end
		/// </summary>
		private string RunViewer(out SynchronizeDialog dlg)
		{
			SlideShowDef ssd = new SlideShowDef("Family", Host, SlideShowDef.SyncType.Email);
			ssd.POP3Server = Host;
			ssd.SMTPServer = Host;
			ssd.EmailUserName = User;
			ssd.EmailPassword = Password;
			OptionsFile of = new OptionsFile(m_strDir + "\\App\\Options.xml");
			of.ImageStorageFolder = m_strDir + "\\Images";
			dlg = new SynchronizeDialog();
			dlg.ManifestFileObject = new ManifestFile(m_strDir + "\\App\\Manifest.xml");
			dlg.OptionsFileObject = of;
			dlg.ApplicationPath = m_strDir + "\\App";
			dlg.SlideShowDefObject = ssd;
			dlg.ClientWidth = 1280;
			dlg.ClientHeight = 1024;
			Button btn = Field<Button>(dlg, "btnCancel");
			return RunForm(dlg, "txtStatus", () => btn.Text == "Close");
		}

		/// <summary>
		/// ProgramSettings' "Test email settings..." with the typed account, run to its end
		/// </summary>
		private static string RunTestEmailSettings(string strPassword)
		{
			ProgramSettings ps = new ProgramSettings();
			ps.ManifestFileObject = new ManifestFile();
			Field<TextBox>(ps, "txtPOP3Server").Text = Host;
			Field<TextBox>(ps, "txtSMTPServer").Text = Host;
			Field<TextBox>(ps, "txtEmailUserName").Text = User;
			Field<TextBox>(ps, "txtEmailPassword").Text = strPassword;
			string strResult = null;
			Exception exInTimer = null;
			// btnTestEmailSettings_Click shows TestEmailSettings modally: read and close it from a timer
			Timer timer = WhenShown(f => f is TestEmailSettings && Field<Button>(f, "btnClose").Enabled, f =>
			{
				strResult = Field<TextBox>(f, "txtResults").Text;
				f.Close();
			}, ex => exInTimer = ex);
			CallHandler(ps, "btnTestEmailSettings_Click");
			timer.Dispose();
			ps.Dispose();
			Assert.Null(exInTimer);
			return strResult;
		}

		[Fact]
		public void Manager_MailsEachImageWithItsDeviceFilesAndTheManifest()
		{
			ManifestFile mf = MakePublisher("Beach\\sea", "cake");
			string strStatus = RunManager(mf);
			Assert.Contains("Assuming first synchronization", strStatus);

			Chilkat.EmailBundle bundle = WaitForMails(3);
			Chilkat.MailMan mm = Account();
			bool bManifest = false;
			for (int i = 0; i < bundle.MessageCount; i++)
			{
				Chilkat.Email email = mm.FetchEmail(bundle.GetEmail(i).Uidl);
				if (email.Subject == "SimpleSlideShow manifest:")
				{
					ManifestFile mfMailed = new ManifestFile();
					mfMailed.LoadManifestXml(email.Body);
					Assert.Equal("OK", mfMailed.Status);
					Assert.Equal(2, mfMailed.Images.Count);
					Assert.Equal(0, mfMailed.DoesShowExist("Family"));
					bManifest = true;
					continue;
				}
				string strPath = email.Subject.Replace("SimpleSlideShow image: ", "");
				Assert.NotEqual(-1, mf.FindImageIndex(strPath));
				string strName = strPath.Substring(strPath.LastIndexOf('\\') + 1);
				// For each device its image, then its thumbnail
				Assert.Equal(4, email.NumAttachments);
				for (int j = 0; j < 4; j++)
				{
					string strDevice = Devices[j / 2].ToString();
					string strSuffix = (j % 2 == 0) ? ".jpg" : "_t.jpg";
					Assert.Equal(strDevice + "_" + strName + strSuffix, email.GetAttachmentFilename(j));
					Assert.Equal(File.ReadAllBytes(m_strDir + "\\Work\\" + strDevice + strPath + strSuffix), email.GetAttachmentData(j));
				}
			}
			Assert.True(bManifest);

			// A second run mails only what changed: "cake" goes, "boat" comes, the manifest is replaced
			mf = MakePublisher("Beach\\sea", "boat");
			RunManager(mf);
			bundle = WaitForMails(3);
			string strSubjects = "";
			for (int i = 0; i < bundle.MessageCount; i++)
			{
				strSubjects += bundle.GetEmail(i).Subject + "|";
			}
			Assert.Contains("SimpleSlideShow image: \\" + Show + "\\boat|", strSubjects);
			Assert.Contains("SimpleSlideShow manifest:|", strSubjects);
			Assert.DoesNotContain("cake", strSubjects);
		}

		[Fact]
		public void Manager_CancelStopsBeforeTheUploadsAndClaimsNoSynchronization()
		{
			string strStatus = RunManager(MakePublisher("Beach\\sea", "cake"), true);
			Assert.Contains("Synchronization job cancelled", strStatus);
			Assert.DoesNotContain("Complete!", strStatus);
			Assert.DoesNotContain("All done!", strStatus);
		}

		[Fact]
		public void Viewer_EmailSubscriptionStoresTheImagesOfItsDevice()
		{
			RunManager(MakePublisher("Beach\\sea", "cake"));
			WaitForMails(3);

			SynchronizeDialog dlg;
			string strStatus = RunViewer(out dlg);
			Assert.True(dlg.NewImageCount == 2, strStatus);
			ManifestFile mf = new ManifestFile(m_strDir + "\\App\\Manifest.xml");
			Assert.Equal(2, mf.Images.Count);
			foreach (string strImage in new string[] { "Beach\\sea", "cake" })
			{
				string strPath = "\\" + Show + "\\" + strImage;
				Assert.NotEqual(-1, mf.FindImageIndex(strPath));
				Assert.Equal(File.ReadAllBytes(m_strDir + "\\Work\\Desktop1024x768" + strPath + ".jpg"),
					File.ReadAllBytes(m_strDir + "\\Images" + strPath + ".jpg"));
				Assert.Equal(File.ReadAllBytes(m_strDir + "\\Work\\Desktop1024x768" + strPath + "_t.jpg"),
					File.ReadAllBytes(m_strDir + "\\Images" + strPath + "_t.jpg"));
			}
		}

		[Fact]
		public void TestEmailSettings_ReportsEachServerWorking()
		{
			string strResult = RunTestEmailSettings(Password);
			Assert.Contains("Logging on to POP3 account \"" + User + "\": OK", strResult);
			Assert.Contains("Connecting to SMTP server \"" + Host + "\" (port 25): OK", strResult);
			Assert.Contains("Your email settings work.", strResult);
		}

		[Fact]
		public void WrongPassword_IsReportedAndNothingIsMailed()
		{
			string strResult = RunTestEmailSettings("wrong");
			Assert.Contains("Logging on to POP3 account \"" + User + "\": FAILED", strResult);
			Assert.Contains("Some email settings failed", strResult);

			// The Manager stops at the failed logon instead of taking the account for empty
			ManifestFile mf = MakePublisher("cake");
			mf.EmailPassword = "wrong";
			string strStatus = RunManager(mf);
			Assert.DoesNotContain("Uploading", strStatus);
			Assert.Contains("Authentication failed", strStatus);
		}

		/// <summary>
		/// The locked stand-in stops the Viewer's email subscription at once. (The Manager's dialog
		/// stopping at it is ManagerTests.Synchronize_OpensEmailSynchronizeWithManifestAndTree.)
		/// </summary>
		[Fact]
		public void LockedMailMan_StopsTheViewersEmailSubscriptionWithTheRefusal()
		{
			SetUnlocked(false);
			SynchronizeDialog dlg;
			string strStatus = RunViewer(out dlg);
			Assert.Contains("The component is locked", strStatus);
			Assert.Equal(0, dlg.NewImageCount);
			Assert.False(Directory.Exists(m_strDir + "/Images"));
		}
	}
}
