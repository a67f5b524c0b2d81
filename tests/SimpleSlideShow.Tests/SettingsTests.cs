/*
 * Drives the Viewer's Settings, NewSubscription and AdvancedEmailSettings dialogs and its
 * auto-sync tick by setting their controls and calling their handlers through reflection. Each
 * test then checks what reached the saved Options.xml, the option objects or the registry. Every
 * test instance works in its own temporary folder, which also holds Mono's user registry while the
 * instance lives: the constructor redirects the registry there, and Dispose restores the earlier
 * store before deleting the folder. Dialogs that a handler opens are answered by callbacks
 * registered with WhenShown beforehand. Exceptions from those callbacks go to m_exInTimer, which
 * the tests assert is still null.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// The Viewer's Settings and AdvancedEmailSettings, the screen saver and auto sync (issue 3),
	/// and NewSubscription's checks.
	/// </summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// A fresh GUID per test instance keeps runs from sharing files; every options, image and
		/// registry path in these tests is built under this folder.
		/// </summary>
		private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "sss_set_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The store that was in use before the constructor's call, handed back to SetUserStore in
		/// Dispose so later tests see the registry as it was.
		/// </summary>
		private readonly object m_oldUserStore;
		/// <summary>
		/// Filled by the error callbacks given to WhenShown; tests assert it is null after the
		/// dialogs close, so a failure inside a callback still fails the test.
		/// </summary>
		private Exception m_exInTimer;

		/// <summary>
		/// Mono's registry is pointed at the test's folder (and back in Dispose), so the screen
		/// saver settings do not go to the user's own registry.
		/// </summary>
		public SettingsTests()
		{
			// The folder has to exist before the registry store is placed inside it, and before
			// Dispose deletes it recursively.
			Directory.CreateDirectory(m_strDir);
			m_oldUserStore = MonoRegistry.SetUserStore(Path.Combine(m_strDir, ".mono/registry"));
		}

		public void Dispose()
		{
			// The registry is switched back before its folder is deleted, so it no longer refers
			// to a path that is about to vanish.
			MonoRegistry.SetUserStore(m_oldUserStore);
			Directory.Delete(m_strDir, true);
		}

		/// <summary>
		/// Options with a web show and an email show that is not synchronized and uses port 2525.
		/// </summary>
		private OptionsFile MakeOptions()
		{
			// The starting file is named None.xml, so an Options.xml found under m_strDir can only
			// come from a save made by the code under test.
			OptionsFile of = new OptionsFile(m_strDir + "\\None.xml");
			of.ImageStorageFolder = m_strDir + "\\Images";
			of.SlideShows = new ArrayList();
			of.SlideShows.Add(new SlideShowDef("Family", "http://localhost/family", SlideShowDef.SyncType.Web));
			SlideShowDef ssd = new SlideShowDef("Mail", "localhost", SlideShowDef.SyncType.Email);
			ssd.POP3Server = ssd.SMTPServer = "localhost";
			ssd.EmailUserName = "viewer@localhost";
			ssd.EmailPassword = "pw";
			// A non-default SMTP port and SyncShow false are set so that the subscription test can
			// see that an edit through NewSubscription keeps them (it expects 2525 and false after
			// the save).
			ssd.SMTPPort = 2525;
			ssd.SyncShow = false;
			of.SlideShows.Add(ssd);
			return of;
		}

		private Settings MakeSettings(OptionsFile of)
		{
			Settings sets = new Settings();
			sets.OptionsFileObject = of;
			sets.ApplicationPath = m_strDir;
			// OptionsFileObject and ApplicationPath are set before Show, so the form's setup can
			// read them; the tests then change controls on the loaded form and call its handlers.
			sets.Show();
			return sets;
		}

		[Fact]
		public void OK_SavesOptionsAndAsksForRefreshWhenAFlagChanged()
		{
			Settings sets = MakeSettings(MakeOptions());
			// Selecting the first item makes the per-show check boxes refer to the web show, so
			// chkViewShow false is expected in SlideShows[0].ViewShow.
			Field<ListView>(sets, "listViewShows").Items[0].Selected = true;
			Field<CheckBox>(sets, "chkViewShow").Checked = false;
			Field<TextBox>(sets, "txtImageStorageFolder").Text = m_strDir + "\\Pictures";
			Field<CheckBox>(sets, "chkDisplaySubfolders").Checked = false;
			Field<ComboBox>(sets, "cboSortMode").SelectedIndex = 1;
			Field<ComboBox>(sets, "cboTransition").SelectedIndex = 0;
			Field<CheckBox>(sets, "chkAutoSync").Checked = true;
			Field<RadioButton>(sets, "rbSyncDaily").Checked = true;
			// 18.5 hours after midnight is 18:30, which comes back as TimeSpan(18, 30, 0) from
			// SyncTime.TimeOfDay.
			Field<DateTimePicker>(sets, "dtpSyncTime").Value = DateTime.Today.AddHours(18.5);
			Field<CheckBox>(sets, "chkStopSSOnKeyPress").Checked = false;
			CallHandler(sets, "btnOK_Click");

			Assert.Equal(DialogResult.OK, sets.DialogResult);
			// A show flag changed, so a refresh is expected; the next test shows that changing
			// only the sort mode leaves RefreshNeeded false.
			Assert.True(sets.RefreshNeeded);
			// The options are read back from disk rather than from the in-memory object, so the
			// asserts cover what was actually saved.
			OptionsFile of = new OptionsFile(m_strDir + "\\Options.xml");
			Assert.Equal("OK", of.Status);
			Assert.False(((SlideShowDef)of.SlideShows[0]).ViewShow);
			Assert.True(((SlideShowDef)of.SlideShows[0]).SyncShow);
			Assert.Equal(m_strDir + "\\Pictures", of.ImageStorageFolder);
			Assert.False(of.DisplaySubfolders);
			Assert.Equal(1, of.DisplaySortMode);
			// cboTransition index 0 is expected to map to TransitionMode.None.
			Assert.Equal(TransitionMode.None, of.SlideShowTransitionMode);
			Assert.True(of.AutoSync);
			Assert.True(of.SyncDaily);
			Assert.Equal(new TimeSpan(18, 30, 0), of.SyncTime.TimeOfDay);
			Assert.False(of.StopSSOnKeyPress);
			sets.Close();
		}

		[Fact]
		public void CancelChangesNothing_OKWithoutShowChangesNeedsNoRefresh()
		{
			OptionsFile of = MakeOptions();
			Settings sets = MakeSettings(of);
			// The email show's SyncShow check, its removal and the sort mode are all changed
			// before Cancel; the asserts below read the original OptionsFile object, so none of
			// these may have been applied to it.
			Field<ListView>(sets, "listViewShows").Items[1].Selected = true;
			Field<CheckBox>(sets, "chkSyncShow").Checked = true;
			CallHandler(sets, "btnRemoveShow_Click");
			Field<ComboBox>(sets, "cboSortMode").SelectedIndex = 1;
			Field<Button>(sets, "btnCancel").PerformClick();
			sets.Close();
			Assert.Equal(2, of.SlideShows.Count);
			Assert.False(((SlideShowDef)of.SlideShows[1]).SyncShow);
			Assert.Equal(0, of.DisplaySortMode);
			// No Options.xml means Cancel wrote nothing to disk.
			Assert.False(File.Exists(m_strDir + "\\Options.xml"));

			// A second dialog over the same unchanged object: only the sort mode changes, so it is
			// saved but no refresh of the shows is needed.
			sets = MakeSettings(of);
			Field<ComboBox>(sets, "cboSortMode").SelectedIndex = 1;
			CallHandler(sets, "btnOK_Click");
			Assert.False(sets.RefreshNeeded);
			Assert.Equal(1, new OptionsFile(m_strDir + "\\Options.xml").DisplaySortMode);
			sets.Close();
		}

		[Fact]
		public void Subscriptions_AddEditThroughNewSubscriptionAndRemove()
		{
			Settings sets = MakeSettings(MakeOptions());
			ListView lv = Field<ListView>(sets, "listViewShows");

			// Registered before btnAddShow_Click because that handler opens NewSubscription
			// itself, and the test can only fill and accept it from this callback.
			WhenShown(f => f is NewSubscription, f =>
			{
				Field<TextBox>(f, "txtShowName").Text = "Friends";
				Field<TextBox>(f, "txtWebAddress").Text = "localhost/friends";
				CallHandler(f, "btnOK_Click");
			}, ex => m_exInTimer = ex);
			CallHandler(sets, "btnAddShow_Click");

			// Editing the email show keeps its flags and advanced settings
			lv.Items[1].Selected = true;
			WhenShown(f => f is NewSubscription, f =>
			{
				// The caption shows that NewSubscription was opened for editing an existing show
				// rather than adding one.
				Assert.Equal("Edit slide show subscription", f.Text);
				Field<TextBox>(f, "txtEmailPassword").Text = "new";
				CallHandler(f, "btnOK_Click");
			}, ex => m_exInTimer = ex);
			CallHandler(sets, "btnEditShow_Click");

			// Removing the web show at index 0 leaves the edited email show first and the added
			// show second, which is the order checked below.
			lv.Items[0].Selected = true;
			CallHandler(sets, "btnRemoveShow_Click");
			CallHandler(sets, "btnOK_Click");
			sets.Close();
			// Checked after the forms are closed, since an assertion that failed inside a callback
			// only surfaces here.
			Assert.Null(m_exInTimer);

			// Adding and removing subscriptions both count as show changes, so a refresh is
			// expected.
			Assert.True(sets.RefreshNeeded);
			ArrayList alShows = new OptionsFile(m_strDir + "\\Options.xml").SlideShows;
			Assert.Equal(2, alShows.Count);
			SlideShowDef ssdMail = (SlideShowDef)alShows[0];
			Assert.Equal("new", ssdMail.EmailPassword);
			Assert.False(ssdMail.SyncShow);
			Assert.Equal(2525, ssdMail.SMTPPort);
			SlideShowDef ssdNew = (SlideShowDef)alShows[1];
			Assert.Equal("Friends", ssdNew.Name);
			Assert.Equal("http://localhost/friends", ssdNew.Address);
			Assert.Equal(SlideShowDef.SyncType.Web, ssdNew.ShowSyncType);
		}

		[Fact]
		public void NewSubscription_EmptyFieldGivesItsMessageAndKeepsDialogOpen()
		{
			NewSubscription ns = new NewSubscription();
			ns.Show();
			ArrayList alCaptions = new ArrayList();
			// Each step fills in one more required field, so each OK fails on the next missing
			// one. The order is: empty name, then web address (with the default type), then email,
			// FTP and Flickr user names after each type switch. The five captions are expected in
			// that order.
			Action[] aSteps = new Action[]
			{
				() => { },
				() => Field<TextBox>(ns, "txtShowName").Text = "Show",
				() => Field<RadioButton>(ns, "rbEmail").Checked = true,
				() => Field<RadioButton>(ns, "rbFtp").Checked = true,
				() => Field<RadioButton>(ns, "rbFlickr").Checked = true,
			};
			foreach (Action step in aSteps)
			{
				step();
				// The message-box watcher is registered again for every step, so the message from
				// each OK is captured and closed.
				WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { alCaptions.Add(f.Text); f.Close(); }, ex => m_exInTimer = ex);
				CallHandler(ns, "btnOK_Click");
				// DoEvents lets the pending message box be handled before the dialog's state is
				// checked.
				Application.DoEvents();
				// A failed check must leave the dialog visible and without an OK result.
				Assert.NotEqual(DialogResult.OK, ns.DialogResult);
				Assert.True(ns.Visible);
			}
			Assert.Null(m_exInTimer);
			Assert.Equal(new object[] { "Missing show name", "Missing web address (URL)", "Missing email user name",
				"Missing FTP user name", "Missing Flickr(TM) user name" }, alCaptions.ToArray());

			// An anonymous FTP log on needs only the host
			Field<RadioButton>(ns, "rbFtp").Checked = true;
			Field<CheckBox>(ns, "chkAnonymous").Checked = true;
			Field<TextBox>(ns, "txtFtpHostName").Text = "localhost";
			// The timer is kept so it can be disposed after the click; with valid input no message
			// box should appear to trigger it.
			System.Windows.Forms.Timer timer = WhenShown(f => f.GetType().Name == "MessageBoxForm", f => { alCaptions.Add(f.Text); f.Close(); }, ex => m_exInTimer = ex);
			CallHandler(ns, "btnOK_Click");
			timer.Dispose();
			// The count staying at five proves no message came up for the anonymous FTP case.
			Assert.Equal(5, alCaptions.Count);
			Assert.Equal(DialogResult.OK, ns.DialogResult);
			Assert.True(ns.ShowDefinition.FTPAnonymous);
			ns.Close();
		}

		[Fact]
		public void AdvancedEmailSettings_OKWritesBackCancelDoesNot()
		{
			// From NewSubscription's Advanced... for a new email subscription
			NewSubscription ns = new NewSubscription();
			// The email type is chosen first, as for a new email subscription, before the Advanced
			// handler runs.
			Field<RadioButton>(ns, "rbEmail").Checked = true;
			WhenShown(f => f is AdvancedEmailSettings, f =>
			{
				Field<NumericUpDown>(f, "nudSMTPPort").Value = 587;
				Field<CheckBox>(f, "chkSendSTARTTLS").Checked = true;
				Field<CheckBox>(f, "chkSMTPAuth").Checked = true;
				Field<CheckBox>(f, "chkUsePOP3Credentials").Checked = false;
				Field<TextBox>(f, "txtSMTPUserName").Text = "smtpuser";
				Field<NumericUpDown>(f, "nudServerTimeouts").Value = 45;
				// OK is clicked from inside the callback because the handler opens
				// AdvancedEmailSettings itself; the values must then appear in ns.ShowDefinition.
				Field<Button>(f, "btnOK").PerformClick();
			}, ex => m_exInTimer = ex);
			CallHandler(ns, "btnAdvancedEmailSettings_Click");
			SlideShowDef ssd = ns.ShowDefinition;
			Assert.Equal(587, ssd.SMTPPort);
			Assert.True(ssd.SendSTARTTLS && ssd.SMTPAuth && !ssd.UsePOP3Credentials);
			Assert.Equal("smtpuser", ssd.SMTPUserName);
			Assert.Equal(45, ssd.ServerTimeouts);

			// From the Manager's ProgramSettings: the manifest's values, Cancel keeps them
			ManifestFile mf = new ManifestFile();
			mf.POP3Port = 995;
			mf.UsePOP3SSL = true;
			AdvancedEmailSettings aes = new AdvancedEmailSettings();
			aes.ManifestFileObject = mf;
			// Assigning ManifestFileObject alone, without showing the form, is expected to fill
			// the controls: POP3 port 995 and SSL.
			Assert.Equal(995m, Field<NumericUpDown>(aes, "nudPOP3Port").Value);
			Assert.True(Field<CheckBox>(aes, "chkUsePOP3SSL").Checked);
			// The controls are changed before ShowDialog and then Cancel is clicked; the manifest
			// keeping port 995 and SPA false shows that Cancel writes nothing back.
			Field<NumericUpDown>(aes, "nudPOP3Port").Value = 110;
			Field<CheckBox>(aes, "chkUsePOP3SPA").Checked = true;
			WhenShown(f => f is AdvancedEmailSettings, f => Field<Button>(f, "btnCancel").PerformClick(), ex => m_exInTimer = ex);
			Assert.Equal(DialogResult.Cancel, aes.ShowDialog());
			Assert.Equal(995, mf.POP3Port);
			Assert.False(mf.UsePOP3SPA);
			Assert.Null(m_exInTimer);
		}

		/// <summary>
		/// Reads one value under the current user's Control Panel\Desktop key, writing oSet there
		/// first when bSet is true. CreateSubKey creates the key if it is missing, so a read on a
		/// fresh registry returns null instead of failing.
		/// </summary>
		private static object DesktopValue(string strName, object oSet, bool bSet)
		{
			// A key is opened for each use: Mono's registry may not show one handle the values
			// written through another.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop"))
			{
				if (bSet) key.SetValue(strName, oSet);
				return key.GetValue(strName);
			}
		}

		[Fact]
		public void ScreenSaverRegistry_SetPointsAtScrCopyOfTheViewer()
		{
			string strViewer = typeof(Settings).Assembly.Location;
			// The screen saver is expected to be a copy of the Viewer named SimpleSlideShow.scr
			// next to it; the finally block deletes it and its .config file.
			string strScr = Path.Combine(Path.GetDirectoryName(strViewer), "SimpleSlideShow.scr");
			try
			{
				// Another screen saver is registered first, so IsSSSTheScreenSaver starts out
				// false and the later true can only come from SetSSSAsScreenSaver.
				DesktopValue("SCRNSAVE.EXE", "C:\\Windows\\system32\\Bubbles.scr", true);
				Assert.False(Settings.IsSSSTheScreenSaver());
				Settings.SetSSSAsScreenSaver();
				Assert.True(Settings.IsSSSTheScreenSaver());
				Assert.Equal("1", DesktopValue("ScreenSaveActive", null, false));
				// A byte-for-byte comparison proves that the registered path is an exact copy of
				// the Viewer's assembly.
				Assert.Equal(File.ReadAllBytes(strViewer), File.ReadAllBytes(DesktopValue("SCRNSAVE.EXE", null, false).ToString()));

				// Unchecking it in Settings turns the screen saver off
				Settings sets = MakeSettings(MakeOptions());
				Field<CheckBox>(sets, "chkScreenSaver").Checked = false;
				CallHandler(sets, "btnOK_Click");
				sets.Close();
				// Clearing the check box and pressing OK is expected to remove the Viewer as
				// screen saver.
				Assert.False(Settings.IsSSSTheScreenSaver());
			}
			finally
			{
				File.Delete(strScr);
				File.Delete(strScr + ".config");
			}
		}

		[Fact]
		public void AutoSync_TimerSyncsTheShowsMarkedForSyncWhenDue()
		{
			// The Manager on this computer publishes \Show\Trip\a for 800x600 screens
			string strMgr = m_strDir + "\\Mgr", strWork = m_strDir + "\\Work";
			// Work\Desktop800x600\Show\Trip holds the manifest's only image, \Show\Trip\a, under
			// its only target device; a.jpg and a_t.jpg are the image and its thumbnail.
			string strDevice = Path.Combine(m_strDir, "Work", "Desktop800x600", "Show", "Trip");
			Directory.CreateDirectory(strDevice);
			Directory.CreateDirectory(Path.Combine(m_strDir, "Mgr"));
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(800, 600))
			{
				bmp.Save(Path.Combine(strDevice, "a.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
				bmp.Save(Path.Combine(strDevice, "a_t.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml("<SSSManifest><ImageFolders><TreeView><node text=\"Slide shows\" fullpath=\"Slide shows\">"
				+ "<node text=\"Show\" fullpath=\"Slide shows\\Show\"><node text=\"Trip\" fullpath=\"Slide shows\\Show\\Trip\" />"
				+ "</node></node></TreeView><TargetDevices><TargetDevice>Desktop800x600</TargetDevice></TargetDevices><Images>"
				+ "<Image CaptureDate=\"2020:05:01 10:00:00\" FlickrUrl=\"\">\\Show\\Trip\\a</Image></Images></ImageFolders></SSSManifest>");
			mf.WorkingDirectory = strWork;
			// Saved into Mgr with WorkingDirectory set to Work, so a local sync reads the manifest
			// from the Manager folder and the files from Work.
			mf.SaveManifestFile(strMgr + "\\Manifest.xml");

			OptionsFile of = MakeOptions();
			// After SlideShows[0] is switched off on the next line, the local show is the only one
			// marked for sync; the email show from MakeOptions already has SyncShow false.
			of.SlideShows.Add(new SlideShowDef("Local - SimpleSlideShow Manager images", strWork, SlideShowDef.SyncType.Local));
			((SlideShowDef)of.SlideShows[0]).SyncShow = false;
			of.AutoSync = true;
			of.SyncDaily = true;
			// 86399 seconds is 23:59:59 today, the latest time of day, so a daily sync is not yet
			// due while the test runs.
			of.SyncTime = DateTime.Today.AddSeconds(86399);
			// A last sync one day ago falls in an earlier hour, so the hourly check is due.
			of.LastSyncDateTime = DateTime.Now.AddDays(-1);
			string strImage = m_strDir + "\\Images\\Show\\Trip\\a.jpg";

			// A sync dialog still open after 60 s did not close by itself: the test closes it
			bool bClosedByTest = false;
			// A watchdog on the UI thread. If a SynchronizeDialog is still open after 60 s, it is
			// closed and bClosedByTest is set, so the test fails instead of hanging.
			System.Windows.Forms.Timer timerWatch = new System.Windows.Forms.Timer();
			timerWatch.Interval = 60000;
			timerWatch.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is SynchronizeDialog) { bClosedByTest = true; f.Close(); return; }
				}
			};
			using (SimpleSlideShowViewer.SimpleSlideShow sss = new SimpleSlideShowViewer.SimpleSlideShow())
			{
				// The Viewer's private state is set directly instead of running its Load, so the
				// tick works with these options, an empty local manifest and the Mgr folder.
				SetField(sss, "m_OptionsFile", of);
				SetField(sss, "m_ManifestFile", new ManifestFile());
				SetField(sss, "m_strApplicationPath", m_strDir);
				SetField(sss, "m_strManagerPath", strMgr);

				// Daily at 23:59:59: not due yet
				CallHandler(sss, "timerAutoSync_Tick");
				Assert.False(File.Exists(strImage));
				// LastSyncDateTime still falling before today proves the daily tick did nothing.
				Assert.True(of.LastSyncDateTime.Date < DateTime.Today);

				// Hourly: due, the last sync was in an earlier hour
				of.SyncDaily = false;
				timerWatch.Start();
				CallHandler(sss, "timerAutoSync_Tick");
				timerWatch.Stop();
			}
			// The stored image under ImageStorageFolder and today's LastSyncDateTime in the saved
			// Options.xml show that the sync ran and was recorded.
			Assert.False(bClosedByTest);
			Assert.True(File.Exists(strImage));
			Assert.Equal(DateTime.Today, new OptionsFile(m_strDir + "\\Options.xml").LastSyncDateTime.Date);
		}
	}
}
