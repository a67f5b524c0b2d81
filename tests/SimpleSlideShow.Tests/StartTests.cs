using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using SimpleSlideShowSync;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// The Viewer's start and licence, the update check on exit, Getting started and About (issue 2).
	/// </summary>
	public class StartTests : IDisposable
	{
		private readonly string m_strHome = Path.Combine(Path.GetTempPath(), "sss_start_" + Guid.NewGuid().ToString("N"));
		private readonly object m_oldUserStore;
		private Exception m_exInTimer;

		/// <summary>
		/// Each test gets its own HOME for Mono's registry (Mono keeps the registry folder it found
		/// first, so it is pointed at this test's folder and back).
		/// </summary>
		public StartTests()
		{
			Directory.CreateDirectory(m_strHome);
			m_oldUserStore = MonoRegistry.SetUserStore(Path.Combine(m_strHome, ".mono/registry"));
		}

		public void Dispose()
		{
			MonoRegistry.SetUserStore(m_oldUserStore);
			Directory.Delete(m_strHome, true);
		}

		private static bool IsMessageBox(Form f)
		{
			return f.GetType().Name == "MessageBoxForm";
		}

		private static string MessageText(Form f)
		{
			return Field<string>(f, "msgbox_text");
		}

		private static PhotoSync MakeEvalKey(DateTime dtBegin, int nDays)
		{
			PhotoSync p = new PhotoSync();
			p.Application = "SSSVIEW";
			p.PhotoSyncType = PhotoSyncType.Eval;
			p.EB = dtBegin;
			p.ED = nDays;
			p.K = PhotoSyncer.GetK();
			p.PhotoType();
			return p;
		}

		/// <summary>
		/// Load's steps are called one by one on a form that is not shown, with the program folder
		/// (Application.StartupPath in Load, the test host's folder here) set to the test's own.
		/// </summary>
		[Fact]
		public void Start_StoresEvalKeyShowsEvaluationRefusesBadKeyAndKeepsOptions()
		{
			string strOptions = m_strHome + "\\Options.xml";
			File.WriteAllText(m_strHome + "/Manifest.xml", "<SSSManifest><ImageFolders><TreeView><node text=\"Slide shows\" fullpath=\"Slide shows\">" +
				"<node text=\"Family\" fullpath=\"Slide shows\\Family\" /></node></TreeView><TargetDevices /><Images /></ImageFolders></SSSManifest>");
			OptionsFile of = new OptionsFile(strOptions);
			of.ImageStorageFolder = m_strHome + "\\Images";
			of.DisplayFolderPath = "Slide shows\\Family";
			of.DisplaySortMode = 1;
			of.SaveOptionsFile(strOptions);

			SimpleSlideShowViewer.SimpleSlideShow sss = new SimpleSlideShowViewer.SimpleSlideShow();
			string strDays = "";
			System.Windows.Forms.Timer timer = WhenShown(f => f is Evaluation, f =>
			{
				strDays = f.Controls.Find("lblDaysLeft", false)[0].Text;
				f.CancelButton.PerformClick();
			}, ex => m_exInTimer = ex, bUntilStopped: true);
			try
			{
				// Options.xml and Manifest.xml are read from the program folder
				SetField(sss, "m_strApplicationPath", m_strHome);
				Call(sss, "LoadManifestAndOptions", m_strHome);
				Assert.Equal(1, Field<OptionsFile>(sss, "m_OptionsFile").DisplaySortMode);
				Assert.Equal("OK", Field<ManifestFile>(sss, "m_ManifestFile").Status);

				// The first start stores a generated evaluation key and goes on as an evaluation
				Assert.Equal(PhotoSyncType.Eval, Call(sss, "ValidateLicenseRegistrySettings"));
				timer.Stop();
				Assert.Null(m_exInTimer);
				RegistryKey reg = Registry.CurrentUser.OpenSubKey("Software\\Zenvotec Family Industry\\SimpleSlideShow Viewer");
				PhotoSync key = new PhotoSync((string)reg.GetValue("RegKey"), PhotoSyncer.GetK());
				Assert.Equal("OK", key.Status);
				Assert.Equal(PhotoSyncType.Eval, key.PhotoSyncType);
				Assert.Equal(Application.StartupPath, (string)reg.GetValue("ApplicationPath"));
				Assert.Contains("3000 days", strDays);
				Assert.Contains("Evaluation version", sss.Text);

				// A typed key that is not valid is refused with the program's message
				string strKey = MakeEvalKey(DateTime.Now, 3000).EL.Replace("---END", "x---END");
				string strMessage = "";
				timer = WhenShown(f => f is Evaluation || IsMessageBox(f), f =>
				{
					if (IsMessageBox(f))
					{
						strMessage = MessageText(f);
						f.Close();
						return;
					}
					((Evaluation)f).KeyString = strKey;
					f.AcceptButton.PerformClick();
				}, ex => m_exInTimer = ex, bUntilStopped: true);
				Assert.Equal(PhotoSyncType.Eval, Call(sss, "ValidateLicenseRegistrySettings"));
				timer.Stop();
				Assert.Null(m_exInTimer);
				Assert.Equal("The SimpleSlideShow license key you entered is not valid.", strMessage);
				Assert.Contains("Evaluation version", sss.Text);

				// Options.xml is saved when the window is left, and when it is closed
				File.Delete(strOptions);
				CallHandler(sss, "SimpleSlideShow_Deactivate");
				Assert.Equal("Slide shows\\Family", new OptionsFile(strOptions).DisplayFolderPath);
				File.Delete(strOptions);
				Call(sss, "SimpleSlideShow_FormClosing", null, new FormClosingEventArgs(CloseReason.UserClosing, false));
				Assert.Equal(1, new OptionsFile(strOptions).DisplaySortMode);
			}
			finally
			{
				timer.Stop();
				sss.Dispose();
			}
		}

		/// <summary>
		/// A changed or foreign key fails the integrity check, as the Start test's typed key does; a
		/// key that has lost its END marker is refused before that check.
		/// </summary>
		[Fact]
		public void Licence_KeyWithoutItsEndMarkerIsRefusedBeforeTheIntegrityCheck()
		{
			PhotoSync p = new PhotoSync(MakeEvalKey(DateTime.Now, 30).EL.Replace("---END KEY---", ""), PhotoSyncer.GetK());
			Assert.Equal("The key has no ---BEGIN KEY--- and ---END KEY--- lines.", p.Status);
			Assert.Equal(PhotoSyncType.Invalid, p.PhotoSyncType);
		}

		[Fact]
		public void Licence_EvalDaysAreCountedFromTheBeginAndExpire()
		{
			SimpleSlideShowViewer.SimpleSlideShow sss = new SimpleSlideShowViewer.SimpleSlideShow();
			try
			{
				// A key begun 10 days ago for 30 days leaves 20, and the Viewer takes them as its days left
				string strKey = MakeEvalKey(DateTime.Now.AddDays(-10), 30).EL;
				Assert.Equal(20, new PhotoSync(strKey, PhotoSyncer.GetK()).EDR);
				Assert.Equal(PhotoSyncType.Eval, Call(sss, "ValidateLicense", strKey, true));
				Assert.Equal(20, SimpleSlideShowViewer.SimpleSlideShow.g_nEvalDays);

				// After its days the key is refused
				PhotoSync pExpired = new PhotoSync(MakeEvalKey(DateTime.Now.AddDays(-30), 30).EL, PhotoSyncer.GetK());
				Assert.NotEqual("OK", pExpired.Status);
				Assert.Equal(PhotoSyncType.Invalid, Call(sss, "ValidateLicense", pExpired.EL, true));
			}
			finally
			{
				sss.Dispose();
			}
		}

		/// <summary>
		/// A loopback update server answering each request with strReply; the request lines go to alAsked.
		/// </summary>
		private static HttpListener StartUpdateServer(string strReply, ArrayList alAsked, out string strAddress)
		{
			strAddress = "http://127.0.0.1:" + FreeLoopbackPort() + "/update/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(strAddress);
			listener.Start();
			System.Threading.Thread t = new System.Threading.Thread(delegate ()
			{
				try
				{
					while (true)
					{
						HttpListenerContext ctx = listener.GetContext();
						lock (alAsked) alAsked.Add(ctx.Request.Url.PathAndQuery);
						byte[] buf = System.Text.Encoding.ASCII.GetBytes(strReply);
						ctx.Response.OutputStream.Write(buf, 0, buf.Length);
						ctx.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			});
			t.IsBackground = true;
			t.Start();
			return listener;
		}

		[Fact]
		public void Exit_UpdateCheckAsksTheServerFromTheSettingAndIsSilentWhenNothingAnswers()
		{
			string strOld = Environment.GetEnvironmentVariable("UpdateServerAddress");
			string strVersion = typeof(UpdateChecker).Assembly.GetName().Version.ToString();
			ArrayList alAsked = new ArrayList();
			ArrayList alShown = new ArrayList();
			string strAddress;
			HttpListener listener = StartUpdateServer(strVersion, alAsked, out strAddress);
			System.Windows.Forms.Timer timer = WhenShown(f => IsMessageBox(f), f => { alShown.Add(MessageText(f)); f.Close(); }, ex => m_exInTimer = ex, bUntilStopped: true);
			try
			{
				// Up to date: the exit's silent check asks the server and says nothing
				Environment.SetEnvironmentVariable("UpdateServerAddress", strAddress);
				new UpdateChecker().CheckForUpdates(true, "SSSVIEW");
				Assert.Equal(new string[] { "/update/?app=SSSVIEW" }, alAsked.ToArray());

				// Nothing answers: silent as well
				listener.Close();
				new UpdateChecker().CheckForUpdates(true, "SSSVIEW");
				Application.DoEvents();
				Assert.Empty(alShown);
			}
			finally
			{
				timer.Stop();
				listener.Close();
				Environment.SetEnvironmentVariable("UpdateServerAddress", strOld);
			}
		}

		[Fact]
		public void UpdateCheck_TellsOfANewerVersionEvenWhenSilent()
		{
			string strOld = Environment.GetEnvironmentVariable("UpdateServerAddress");
			Version v = typeof(UpdateChecker).Assembly.GetName().Version;
			ArrayList alAsked = new ArrayList();
			ArrayList alShown = new ArrayList();
			string strAddress;
			HttpListener listener = StartUpdateServer(new Version(v.Major, v.Minor, v.Build, v.Revision + 1) + "\n", alAsked, out strAddress);
			System.Windows.Forms.Timer timer = WhenShown(f => IsMessageBox(f), f => { alShown.Add(MessageText(f)); f.Close(); }, ex => m_exInTimer = ex, bUntilStopped: true);
			try
			{
				Environment.SetEnvironmentVariable("UpdateServerAddress", strAddress);
				new UpdateChecker().CheckForUpdates(true, "SSSVIEW");
				Assert.Single(alShown);
				Assert.Contains("newer version", (string)alShown[0]);
			}
			finally
			{
				timer.Stop();
				listener.Close();
				Environment.SetEnvironmentVariable("UpdateServerAddress", strOld);
			}
		}

		[Fact]
		public void GettingStartedShowsItsTextWithThePlaceholdersReplaced_AboutOpens()
		{
			SimpleSlideShowViewer.SimpleSlideShow sss = new SimpleSlideShowViewer.SimpleSlideShow();
			string strText = null;
			string strVersion = null;
			System.Windows.Forms.Timer timer = WhenShown(f => f is GetStarted || f is About, f =>
			{
				if (f is GetStarted)
				{
					strText = Field<RichTextBox>(f, "rtbGetStarted").Text;
				}
				else
				{
					strVersion = Field<Label>(f, "lblVersion").Text;
				}
				f.Close();
			}, ex => m_exInTimer = ex, bUntilStopped: true);
			try
			{
				CallHandler(sss, "gettingStartedToolStripMenuItem_Click");
				Assert.Contains("To see if there are any new images", strText);
				Assert.Contains("http://www.photoviewer.example/support.aspx", strText);
				Assert.DoesNotContain("%", strText);

				CallHandler(sss, "aboutSimpleSlideShowToolStripMenuItem_Click");
				Assert.Equal("Version " + typeof(About).Assembly.GetName().Version, strVersion);
				Assert.Null(m_exInTimer);
			}
			finally
			{
				timer.Stop();
				sss.Dispose();
			}
		}
	}
}
