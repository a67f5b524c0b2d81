/*
 * Tests that drive the Manager's MainForm and ProgramSettings dialog through their private
 * controls and handlers, reached with the TestSupport helpers. The constructor writes one image,
 * \Show\Trip\a, with its thumbnail for two devices into a temporary working folder, and
 * MakeManifest builds a matching manifest from XML. Modal dialogs and message boxes are handled by
 * WhenShown timers, which must be set up before the call that opens them. Exceptions thrown inside
 * those timer callbacks are stored in m_exInTimer, and each test asserts it is null. Dispose puts
 * the previous user store back and deletes the saved manifest and the working folder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using SimpleSlideShowEditor;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// The Manager's main window (issue 5): start, Settings... and Synchronize..., and the checks
	/// of ProgramSettings' OK button.
	/// </summary>
	public class ManagerTests : IDisposable
	{
		private readonly string m_strWork = Path.Combine(Path.GetTempPath(), "sss_mgr_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Tests save their manifest here, beside the running program, before creating MainForm,
		/// whose tree then shows it; Dispose deletes it.
		/// </summary>
		private readonly string m_strManifest = Path.Combine(Application.StartupPath, "Manifest.xml");
		/// <summary>
		/// The store that SetUserStore replaced, passed back to it in Dispose.
		/// </summary>
		private readonly object m_oldUserStore;
		/// <summary>
		/// Timer callbacks cannot fail the test directly, so they record their exception here for
		/// an Assert.Null after the dialog closes.
		/// </summary>
		private Exception m_exInTimer;

		/// <summary>
		/// Mono's registry is pointed at the test's folder (and back in Dispose), so the Manager's
		/// ApplicationPath does not go to the user's own registry.
		/// </summary>
		public ManagerTests()
		{
			m_oldUserStore = MonoRegistry.SetUserStore(Path.Combine(m_strWork, ".mono/registry"));
			// Two devices hold the image \Show\Trip\a (800x600 picture).
			foreach (string strDevice in new string[] { "Desktop800x600", "Desktop1024x768" })
			{
				string strDir = Path.Combine(m_strWork, strDevice, "Show", "Trip");
				Directory.CreateDirectory(strDir);
				// The image and the thumbnail are the same 800x600 picture;
				// SettingsOK_RemovesAndAddsTargetsAndSaves scales a new device's files from it.
				using (Bitmap bmp = new Bitmap(800, 600))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.Clear(Color.SteelBlue);
					}
					bmp.Save(Path.Combine(strDir, "a.jpg"), ImageFormat.Jpeg);
					bmp.Save(Path.Combine(strDir, "a_t.jpg"), ImageFormat.Jpeg);
				}
			}
		}

		public void Dispose()
		{
			MonoRegistry.SetUserStore(m_oldUserStore);
			File.Delete(m_strManifest);
			Directory.Delete(m_strWork, true);
		}

		private ManifestFile MakeManifest(bool bEmailSettings, params string[] astrDevices)
		{
			// One folder path, Slide shows\Show\Trip, holding the one image \Show\Trip\a that the
			// constructor wrote to disk; the device list comes from the arguments.
			string strXml = "<SSSManifest><ImageFolders><TreeView>"
				+ "<node text=\"Slide shows\" fullpath=\"Slide shows\"><node text=\"Show\" fullpath=\"Slide shows\\Show\">"
				+ "<node text=\"Trip\" fullpath=\"Slide shows\\Show\\Trip\" /></node></node></TreeView><TargetDevices>";
			foreach (string strDevice in astrDevices)
			{
				strXml += "<TargetDevice>" + strDevice + "</TargetDevice>";
			}
			strXml += "</TargetDevices><Images><Image CaptureDate=\"2020:05:01 10:00:00\" FlickrUrl=\"\">\\Show\\Trip\\a</Image>"
				+ "</Images></ImageFolders></SSSManifest>";
			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml(strXml);
			// The device folders from the constructor sit directly below this directory.
			mf.WorkingDirectory = m_strWork;
			mf.JpegCompression = 60;
			mf.SyncViaEmail = true;
			// Without these fields, ProgramSettings' OK stops at "POP3 server address needed",
			// because SyncViaEmail is on.
			if (bEmailSettings)
			{
				mf.POP3Server = "localhost";
				mf.SMTPServer = "localhost";
				mf.EmailUserName = "publisher@localhost";
				mf.EmailPassword = "secret";
			}
			return mf;
		}

		/// <summary>
		/// Answers the next message box with the button named strButton and keeps its caption.
		/// </summary>
		private Timer AnswerMessageBox(string strButton, ArrayList alCaptions)
		{
			// The form is matched by its type name. The '&' is removed so that a mnemonic caption
			// such as "&Yes" matches "Yes". If no button matches, the box is just closed.
			return WhenShown(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				alCaptions.Add(f.Text);
				foreach (Control c in f.Controls)
				{
					if (c is Button && c.Text.Replace("&", "") == strButton)
					{
						((Button)c).PerformClick();
						return;
					}
				}
				f.Close();
			}, ex => m_exInTimer = ex);
		}

		[Fact]
		public void Start_StoresApplicationPathAndFillsTree()
		{
			MakeManifest(true, "Desktop800x600").SaveManifestFile(m_strManifest);
			using (MainForm form = new MainForm())
			{
				form.Show();
				// This key is read after the constructor moved the user store, so it is the test's
				// own copy.
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Zenvotec Family Industry\\SimpleSlideShow Manager");
				Assert.Equal(Application.StartupPath, key.GetValue("ApplicationPath"));
				TreeView tv = Field<TreeView>(form, "treeViewFolders");
				// The tree comes from the manifest XML, so the Trip node is three levels deep.
				Assert.Equal("Slide shows\\Show\\Trip", tv.Nodes[0].Nodes[0].Nodes[0].FullPath);
				form.Close();
			}
		}

		[Fact]
		public void SettingsOK_RemovesAndAddsTargetsAndSaves()
		{
			MakeManifest(true, "Desktop800x600", "Desktop1024x768").SaveManifestFile(m_strManifest);
			ArrayList alCaptions = new ArrayList();
			using (MainForm form = new MainForm())
			{
				form.Show();
				// Set up before menuItemSettings_Click, because that call shows the dialog modally
				// and returns only after btnOK closes it.
				WhenShown(f => f is ProgramSettings, f =>
				{
					CheckedListBox clb = Field<CheckedListBox>(f, "checkedListBox1");
					// Unchecking the in-use Desktop800x600 asks first; Yes queues its removal, and
					// checking it again withdraws that.
					AnswerMessageBox("Yes", alCaptions);
					// Each item is selected before its check changes, as a user's click would do.
					clb.SelectedIndex = 0;
					clb.SetItemChecked(0, false);
					clb.SetItemChecked(0, true);
					// A second confirmation, for unchecking Desktop1024x768, so two captions are
					// expected. Index 4 then adds PocketPC240x320, as the saved device list shows.
					AnswerMessageBox("Yes", alCaptions);
					clb.SelectedIndex = 1;
					clb.SetItemChecked(1, false);
					clb.SelectedIndex = 4;
					clb.SetItemChecked(4, true);
					Field<Button>(f, "btnOK").PerformClick();
				}, ex => m_exInTimer = ex);
				CallHandler(form, "menuItemSettings_Click");
				form.Close();
			}
			Assert.Null(m_exInTimer);
			Assert.Equal(2, alCaptions.Count);

			// Only the confirmed removal takes effect; Desktop800x600 keeps its files because
			// checking it again withdrew its removal.
			Assert.False(Directory.Exists(Path.Combine(m_strWork, "Desktop1024x768")));
			Assert.True(File.Exists(Path.Combine(m_strWork, "Desktop800x600", "Show", "Trip", "a.jpg")));
			string strNew = Path.Combine(m_strWork, "PocketPC240x320", "Show", "Trip");
			using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(strNew, "a.jpg")))))
			{
				// Scaling 800x600 to a width of 240 gives a height of 600*240/800 = 180.
				Assert.Equal(new Size(240, 180), bmp.Size);
				Assert.Equal(ImageFormat.Jpeg.Guid, bmp.RawFormat.Guid);
			}
			using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(Path.Combine(strNew, "a_t.jpg")))))
			{
				// The thumbnail is 150 wide, so its height is 600*150/800 = 112.5, which comes out
				// as 112.
				Assert.Equal(new Size(150, 112), bmp.Size);
			}

			ManifestFile mfSaved = new ManifestFile(m_strManifest);
			Assert.Equal("OK", mfSaved.Status);
			Assert.Equal(new object[] { "Desktop800x600", "PocketPC240x320" }, mfSaved.TargetDevices.ToArray());
		}

		[Fact]
		public void Synchronize_OpensEmailSynchronizeWithManifestAndTree()
		{
			MakeManifest(true, "Desktop800x600").SaveManifestFile(m_strManifest);
			// The dialog's BackgroundWorker reports to the UI thread, as in the program (not to xunit's context)
			System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			using (MainForm form = new MainForm())
			{
				form.Show();
				EmailSynchronize es = null;
				string strStatus = "";
				// The job ends at once: the Chilkat stand-in refuses UnlockComponent.
				WhenShown(f => f is EmailSynchronize && Field<Button>(f, "btnCancel").Text == "Close", f =>
				{
					es = (EmailSynchronize)f;
					strStatus = Field<TextBox>(f, "txtStatus").Text;
					f.Close();
				}, ex => m_exInTimer = ex);
				CallHandler(form, "menuItemSynchronize_Click");

				Assert.Null(m_exInTimer);
				// MainForm hands over its own manifest and tree objects, not copies, and owns the
				// dialog.
				Assert.Same(Field<ManifestFile>(form, "m_ManifestFile"), es.ManifestFileObject);
				Assert.Same(Field<TreeView>(form, "treeViewFolders"), es.TreeViewFolders);
				Assert.Same(form, es.Owner);
				Assert.Contains("Attempting connection to email account...", strStatus);
				Assert.Contains("Synchronization job complete", strStatus);
				// The dialog turned the menu off for the job and on again at its end.
				Assert.True(Field<MenuStrip>(form, "menuStrip1").Enabled);
				form.Close();
			}
		}

		[Fact]
		public void SettingsChecks_KeepDialogOpenWithTheirMessage()
		{
			ProgramSettings ps = new ProgramSettings();
			ManifestFile mf = MakeManifest(false);
			mf.WorkingDirectory = "";
			ps.ManifestFileObject = mf;
			ArrayList alCaptions = new ArrayList();

			// Each step fills what the previous check asked for.
			Action[] aSteps = new Action[]
			{
				() => { },
				() => Field<TextBox>(ps, "txtLocalWorkingDirectory").Text = m_strWork,
				() => Field<CheckedListBox>(ps, "checkedListBox1").SetItemChecked(0, true),
				() => Field<TextBox>(ps, "txtPOP3Server").Text = "localhost",
				() => Field<RadioButton>(ps, "rbSyncFTP").Checked = true,
				() => Field<TextBox>(ps, "txtHostName").Text = "localhost",
				() => Field<TextBox>(ps, "txtUserName").Text = "user",
				() => { Field<TextBox>(ps, "txtPassword").Text = "pw"; Field<RadioButton>(ps, "rbSyncWeb").Checked = true; },
				() => Field<RadioButton>(ps, "rbSyncViaFlickr").Checked = true,
			};
			// Each step fills one field, sets up a fresh answerer, and presses OK. The check that
			// fails next adds its caption, and a DialogResult of None keeps the dialog open. The
			// POP3 step leaves SMTP empty, and the FTP password step also switches to Web, so its
			// caption is the Web URL.
			foreach (Action step in aSteps)
			{
				step();
				AnswerMessageBox("OK", alCaptions);
				CallHandler(ps, "btnOK_Click");
				Assert.Equal(DialogResult.None, ps.DialogResult);
			}
			Assert.Null(m_exInTimer);
			Assert.Equal(new object[] { "Local image store directory needed", "Select target resolution(s)",
				"POP3 server address needed", "SMTP server address needed", "FTP server address needed",
				"FTP account user name needed", "FTP account password needed", "Web URL needed",
				"Flickr(TM) user name needed" }, alCaptions.ToArray());

			// Only the Flickr user name is still missing, so this OK passes every check and sets
			// DialogResult.OK.
			Field<TextBox>(ps, "txtFlickrUserName").Text = "me";
			CallHandler(ps, "btnOK_Click");
			Assert.Equal(DialogResult.OK, ps.DialogResult);
			Assert.True(ps.ManifestFileObject.SyncViaFlickr);
			Assert.Equal(m_strWork, ps.ManifestFileObject.WorkingDirectory);
			ps.Dispose();
		}

		[Fact]
		public void SettingsOK_AnonymousFtpTurnsOffAndNeedsNoUserNameOrPassword()
		{
			ProgramSettings ps = new ProgramSettings();
			ManifestFile mf = MakeManifest(false, "Desktop800x600");
			mf.SyncViaEmail = false;
			mf.SyncViaFTP = true;
			mf.FTPServer = "localhost";
			ps.ManifestFileObject = mf;
			ps.TargetDeviceSizes = mf.TargetDevices;
			// With anonymous FTP on, the user name and password boxes are disabled, and OK accepts
			// the settings without them.
			Field<CheckBox>(ps, "chkAnonymous").Checked = true;
			Assert.False(Field<TextBox>(ps, "txtUserName").Enabled);
			Assert.False(Field<TextBox>(ps, "txtPassword").Enabled);
			ArrayList alCaptions = new ArrayList();
			// The answerer would catch any box. An empty caption list proves that OK asked
			// nothing.
			Timer timer = AnswerMessageBox("OK", alCaptions);
			CallHandler(ps, "btnOK_Click");
			// Disposed so that this unused answerer cannot catch a box shown later.
			timer.Dispose();
			Assert.Empty(alCaptions);
			Assert.Equal(DialogResult.OK, ps.DialogResult);
			Assert.True(ps.ManifestFileObject.FTPAnonymous);

			Field<CheckBox>(ps, "chkAnonymous").Checked = false;
			Assert.True(Field<TextBox>(ps, "txtUserName").Enabled);
			ps.Dispose();
		}

		[Fact]
		public void SettingsOK_AfterFailedCheck_AddsOnlyTargetsStillChecked()
		{
			ProgramSettings ps = new ProgramSettings();
			ps.ManifestFileObject = MakeManifest(false, "Desktop800x600");
			ps.TargetDeviceSizes = ps.ManifestFileObject.TargetDevices;
			CheckedListBox clb = Field<CheckedListBox>(ps, "checkedListBox1");
			// A new target, PocketPC240x320 going by the saved list in
			// SettingsOK_RemovesAndAddsTargetsAndSaves, is checked. The first OK then fails at the
			// empty POP3 field.
			clb.SetItemChecked(4, true);
			ArrayList alCaptions = new ArrayList();
			AnswerMessageBox("OK", alCaptions);
			CallHandler(ps, "btnOK_Click");
			Assert.Equal(new object[] { "POP3 server address needed" }, alCaptions.ToArray());

			// The user drops the new target again, fills the email fields and presses OK.
			clb.SelectedIndex = 4;
			clb.SetItemChecked(4, false);
			Field<TextBox>(ps, "txtPOP3Server").Text = "localhost";
			Field<TextBox>(ps, "txtSMTPServer").Text = "localhost";
			Field<TextBox>(ps, "txtEmailUserName").Text = "publisher@localhost";
			Field<TextBox>(ps, "txtEmailPassword").Text = "secret";
			CallHandler(ps, "btnOK_Click");
			Assert.Equal(DialogResult.OK, ps.DialogResult);
			// The targets to add are taken at the successful OK from what is still checked, so the
			// failed attempt leaves nothing queued.
			Assert.Empty(ps.TDSToAdd);
			ps.Dispose();
		}
	}
}
