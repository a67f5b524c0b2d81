/*
 * Drives the Viewer form in-process and, as a screen saver, in a separate mono process. Each test
 * gets a fresh temp store folder holding single-colour JPEGs and the Mono registry, plus a
 * Manifest.xml and Options.xml written into the program folder; Dispose restores the registry
 * store and deletes all of these. RunViewer starts the form on its own STA thread as the program
 * does, cancels the Evaluation dialog from a timer, runs the test body there and then closes the
 * form and releases its static mutex. The bodies reach private fields and handlers through
 * TestSupport's reflection helpers. The screen-saver tests run a copied .scr file and drive its
 * windows with xdotool.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SimpleSlideShowViewer;
using Xunit;
using static SimpleSlideShow.Tests.TestSupport;
using ViewerForm = SimpleSlideShowViewer.SimpleSlideShow;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// Viewer jobs 2-6 through the real form, started as the program starts it.
	/// </summary>
	public class ViewerTests : IDisposable
	{
		/// <summary>
		/// Static is included because the Viewer's _mutex field is static, which TestSupport's
		/// instance-only flags cannot reach.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// The folder the Viewer reads Manifest.xml and Options.xml from; it is shared, so each
		/// test overwrites both files here and Dispose deletes them.
		/// </summary>
		readonly string m_strAppDir = Application.StartupPath;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own store folder under
		/// a fresh GUID.
		/// </summary>
		readonly string m_strStore = Path.Combine(Path.GetTempPath(), "sss-viewer-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// What SetUserStore returned before this test, handed back in Dispose.
		/// </summary>
		readonly object m_oldUserStore;

		// A fresh Mono registry in the store folder. Family (viewed): Summer\beach red, Summer\sunset
		// green, Winter\ski blue portrait, Winter\snow yellow. Work (not viewed): Office\desk.
		public ViewerTests()
		{
			// Registry keys are kept below the store folder for the test's length, so they go when
			// the folder is deleted.
			m_oldUserStore = MonoRegistry.SetUserStore(Path.Combine(m_strStore, ".mono/registry"));
			// The colours let the centre-pixel checks tell the images apart; ski alone is portrait
			// (200x400) so the fit-to-height check can look for black sides.
			MakeJpeg("Family/Summer/beach", Color.Red, 400, 300);
			MakeJpeg("Family/Summer/sunset", Color.Lime, 400, 300);
			MakeJpeg("Family/Winter/ski", Color.Blue, 200, 400);
			MakeJpeg("Family/Winter/snow", Color.Yellow, 400, 300);
			MakeJpeg("Work/Office/desk", Color.White, 400, 300);
			string strImages = "";
			// The split list gives the five manifest paths; Work\Office\desk is listed too, so
			// leaving four images depends on Work not being viewed.
			foreach (string s in "Family\\Summer\\beach Family\\Summer\\sunset Family\\Winter\\ski Family\\Winter\\snow Work\\Office\\desk".Split(' '))
			{
				// The C# literal "\\" is one backslash, so beach gives <Image
				// ...>\Family\Summer\beach</Image>, a path relative to the store folder.
				strImages += "<Image CaptureDate=\"2020:01:01 10:00:00\" FlickrUrl=\"\">\\" + s + "</Image>";
			}
			// Both shows hang under the root "Slide shows" with their own address; the Synchronize
			// test replaces Family's address with the test web server's.
			File.WriteAllText(Path.Combine(m_strAppDir, "Manifest.xml"), "<SSSManifest><ImageFolders><TreeView>" +
				"<node text=\"Slide shows\" fullpath=\"Slide shows\">" +
				"<node text=\"Family\" fullpath=\"Slide shows\\Family\" address=\"http://127.0.0.1:9/f\">" +
				"<node text=\"Summer\" fullpath=\"Slide shows\\Family\\Summer\" /><node text=\"Winter\" fullpath=\"Slide shows\\Family\\Winter\" /></node>" +
				"<node text=\"Work\" fullpath=\"Slide shows\\Work\" address=\"http://127.0.0.1:9/w\"><node text=\"Office\" fullpath=\"Slide shows\\Work\\Office\" /></node>" +
				"</node></TreeView><TargetDevices><TargetDevice>Desktop1280x1024</TargetDevice></TargetDevices><Images>" + strImages +
				"</Images></ImageFolders></SSSManifest>");
			// Only Work has a ShowDef, with ViewShow False; the display path starts at the root,
			// and the Slide mode is what the slide-show test expects.
			File.WriteAllText(Path.Combine(m_strAppDir, "Options.xml"), "<SSSOptions><ImageStorageFolder>" + m_strStore + "</ImageStorageFolder>" +
				"<DisplayFolderPath>Slide shows</DisplayFolderPath><SlideShowTransitionMode>Slide</SlideShowTransitionMode><MinimizeInfo>true</MinimizeInfo>" +
				"<SlideShows><ShowDef><Name>Work</Name><Address>http://127.0.0.1:9/w</Address><Type>Web</Type><SyncShow>False</SyncShow><ViewShow>False</ViewShow></ShowDef></SlideShows></SSSOptions>");
		}

		/// <summary>
		/// The registry store is handed back before deleting the folder it pointed into; the
		/// recursive delete removes the images and registry files.
		/// </summary>
		public void Dispose()
		{
			MonoRegistry.SetUserStore(m_oldUserStore);
			File.Delete(Path.Combine(m_strAppDir, "Manifest.xml"));
			File.Delete(Path.Combine(m_strAppDir, "Options.xml"));
			Directory.Delete(m_strStore, true);
		}

		/// <summary>
		/// strPath uses forward slashes below the store and gets ".jpg"; the checks on these images
		/// use thresholds, not exact colours, since JPEG shifts the values.
		/// </summary>
		void MakeJpeg(string strPath, Color clr, int w, int h)
		{
			string strFile = Path.Combine(m_strStore, strPath + ".jpg");
			Directory.CreateDirectory(Path.GetDirectoryName(strFile));
			using (Bitmap bmp = new Bitmap(w, h))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(clr);
				bmp.Save(strFile, ImageFormat.Jpeg);
			}
		}

		/// <summary>
		/// Goes through the form's ProcessCmdKey with an empty Message, unlike Press, which goes to
		/// the ViewImage's KeyDown handler.
		/// </summary>
		static void Key(ViewerForm form, Keys key)
		{
			// The form's own key handling, as a key press reaches it
			Call(form, "ProcessCmdKey", new Message(), key);
		}

		/// <summary>
		/// Pumps messages every 10 ms until cond holds or nMs pass, then returns cond once more;
		/// with () =&gt; false it is a delay that keeps the calling thread's timers running.
		/// </summary>
		static bool WaitFor(Func<bool> cond, int nMs)
		{
			DateTime dtEnd = DateTime.Now.AddMilliseconds(nMs);
			while (!cond() && DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return cond();
		}

		/// <summary>
		/// Starts the Viewer on its own UI thread as Program.Main does (the Evaluation dialog is
		/// cancelled from a timer), runs body, then closes it and frees its single-instance mutex.
		/// </summary>
		static void RunViewer(Action<ViewerForm, ViewImage> body)
		{
			// Set on the Viewer thread and read only after Join, which orders the write before the
			// read.
			Exception exFailed = null;
			// Mono's WindowsFormsSynchronizationContext posts through one control, made on the thread
			// that first uses the type. It is made here on the test thread, which later tests' dialogs
			// pump, and not on this Viewer thread, which ends.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
			Thread t = new Thread(() =>
			{
				ViewerForm form = null;
				// Made on the Viewer thread, so its ticks run in that thread's message loop,
				// including the loop of the modal Evaluation dialog.
				System.Windows.Forms.Timer timerEval = new System.Windows.Forms.Timer();
				try
				{
					timerEval.Interval = 200;
					timerEval.Tick += (s, e) =>
					{
						foreach (Form f in Application.OpenForms)
						{
							// Cancel goes on as an evaluation
							if (f is Evaluation) { f.DialogResult = DialogResult.Cancel; timerEval.Stop(); return; }
						}
					};
					timerEval.Start();
					// timerEval is already running, so an Evaluation dialog shown while the form
					// is built or loaded gets cancelled.
					form = new ViewerForm();
					try
					{
						form.Show();
					}
					// As in Program.Main: ExitSimpleSlideShow in Load disposes the form before it shows
					catch (ObjectDisposedException) when (form.IsDisposed)
					{
					}
					// 300 ms of pumping lets Load's follow-up messages and first paint finish
					// before the body runs.
					WaitFor(() => false, 300);
					body(form, Field<ViewImage>(form, "viewImage1"));
				}
				catch (Exception ex)
				{
					exFailed = ex;
				}
				finally
				{
					// Runs even when the body throws, so the form and mutex do not outlive this
					// test.
					timerEval.Dispose();
					if (form != null && !form.IsDisposed)
					{
						form.Close();
						form.Dispose();
					}
					// The mutex is thread-affine, so it is released here on the thread that took
					// it; ReleaseMutex is repeated until it throws, undoing every acquisition, and
					// the field is set to null so no disposed mutex stays in it.
					FieldInfo fiMutex = typeof(ViewerForm).GetField("_mutex", Any);
					Mutex m = (Mutex) fiMutex.GetValue(null);
					if (m != null)
					{
						try { while (true) m.ReleaseMutex(); } catch { }
						m.Dispose();
						fiMutex.SetValue(null, null);
					}
				}
			});
			// Windows Forms, and the clipboard test above all, need a single-threaded apartment.
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			// A 90-second cap makes a hung Viewer fail this test rather than block the run; a
			// failure on the Viewer thread is rethrown here, wrapped, so xUnit reports it.
			Assert.True(t.Join(90000), "the Viewer hung");
			if (exFailed != null)
			{
				throw new Exception("Viewer thread failed", exFailed);
			}
		}

		/// <summary>
		/// Makes the ViewImage render its current image into m_bmpCurrent, then samples the middle
		/// pixel.
		/// </summary>
		static Color CentrePixel(ViewImage vi)
		{
			Call(vi, "EnsureCurrentRendered");
			Bitmap bmp = Field<Bitmap>(vi, "m_bmpCurrent");
			return bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
		}

		/// <summary>
		/// Sends each key, in order, straight to the ViewImage's KeyDown handler.
		/// </summary>
		static void Press(ViewImage vi, params Keys[] keys)
		{
			foreach (Keys k in keys)
			{
				Call(vi, "ViewImage_KeyDown", vi, new KeyEventArgs(k));
			}
		}

		static void ClickNavButton(ViewImage vi, int nButton)
		{
			// The mouse comes over the button in the top area, then clicks
			Rectangle rc = (Rectangle) Call(vi, "GetNavButtonRect", nButton);
			// The middle of the button's rectangle, so both mouse events land on that button.
			Point pt = new Point(rc.Left + rc.Width / 2, rc.Top + rc.Height / 2);
			Call(vi, "ViewImage_MouseMove", vi, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
			Call(vi, "ViewImage_MouseDown", vi, new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
		}

		[Fact]
		public void StillImages_ArrowsAndNavBarButtonsStepThroughTheSelectedFolder()
		{
			RunViewer((form, vi) =>
			{
				// Key steps: Right, Right, Left goes 0 to 2 and back to 1; two Lefts from 1 stop
				// at 0, so Left does not wrap.
				Assert.Equal(UIMode.ViewImage, form.CurrentUIMode);
				// The Work show is not viewed, so only Family's four images
				Assert.Equal(4, vi.ImageFiles.Count);
				Assert.Equal(0, vi.CurrentImageIndex);
				Color c = CentrePixel(vi);
				Assert.True(c.R > 200 && c.G < 60, "beach is red: " + c);

				Press(vi, Keys.Right, Keys.Right, Keys.Left);
				Assert.Equal(1, vi.CurrentImageIndex);
				Press(vi, Keys.Left, Keys.Left);
				Assert.Equal(0, vi.CurrentImageIndex);

				// Button 6 steps forward: 0 to 1 to 2.
				ClickNavButton(vi, 6);
				ClickNavButton(vi, 6);
				Assert.Equal(2, vi.CurrentImageIndex);
				// The portrait ski image is fitted to the height, black at the sides
				Assert.True(CentrePixel(vi).B > 200);
				Bitmap bmp = Field<Bitmap>(vi, "m_bmpCurrent");
				// x = 3 lies in the left side band of the fitted portrait image.
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(3, bmp.Height / 2).ToArgb());
				// From 2: button 5 goes back to 1, then three 6s go to 2, 3 and stay at 3, so Next
				// does not wrap past the last image.
				foreach (int nButton in new int[] { 5, 6, 6, 6 })
				{
					ClickNavButton(vi, nButton);
				}
				Assert.Equal(3, vi.CurrentImageIndex);

				// Button 3 leaves the still view for the thumbnails.
				ClickNavButton(vi, 3);
				Assert.Equal(UIMode.Thumbnails, form.CurrentUIMode);
			});
		}

		[Fact]
		public void NavBar_OffersButtonsOnlyInTheTopAreaOfStillImages()
		{
			RunViewer((form, vi) =>
			{
				// Button 6's rectangle must lie inside the bar's area.
				Rectangle rc = (Rectangle) Call(vi, "GetNavButtonRect", 6);
				Assert.True(vi.NavBarRect.Contains(rc));
				// Low on the picture there is no bar, so a press there is no click on Next
				Call(vi, "ViewImage_MouseMove", vi, new MouseEventArgs(MouseButtons.None, 0, rc.Left + 5, vi.Height - 20, 0));
				Assert.False(Field<bool>(vi, "m_bNavBarVisible"));
				Call(vi, "ViewImage_MouseMove", vi, new MouseEventArgs(MouseButtons.None, 0, rc.Left + 5, rc.Top + 5, 0));
				Assert.True(Field<bool>(vi, "m_bNavBarVisible"));
				// In a slide show the bar stays away
				Key(form, Keys.Up);
				Call(vi, "ViewImage_MouseMove", vi, new MouseEventArgs(MouseButtons.None, 0, rc.Left + 5, rc.Top + 5, 0));
				Call(vi, "ViewImage_MouseDown", vi, new MouseEventArgs(MouseButtons.Left, 1, rc.Left + 5, rc.Top + 5, 0));
				Assert.False(Field<bool>(vi, "m_bNavBarVisible"));
				Assert.Equal(0, vi.CurrentImageIndex);
			});
		}

		[Fact]
		public void SlideShow_UpGoesFullScreenAndSlidesOn_DownAndEscapeLeave()
		{
			RunViewer((form, vi) =>
			{
				// Up gives slide-show mode with automatic transitions, a hidden cursor, the Slide
				// mode from Options.xml and the bounds of the first screen.
				Key(form, Keys.Up);
				Assert.Equal(UIMode.SlideShow, form.CurrentUIMode);
				Assert.True(vi.AutoTransition && vi.CursorHidden);
				Assert.Equal(TransitionMode.Slide, vi.SlideShowTransitionMode);
				Assert.Equal(Screen.AllScreens[0].Bounds, vi.Bounds);

				// A shorter wait between images than the five seconds of a show
				Field<System.Windows.Forms.Timer>(vi, "timerAutoTransition").Interval = 300;
				// While the next image slides in, m_bmpNext holds it and the index still reads 0.
				Assert.True(WaitFor(() => Field<object>(vi, "m_bmpNext") != null, 5000), "the next image starts to slide in");
				Assert.Equal(0, vi.CurrentImageIndex);
				// On arrival the index moves to 1 and m_bmpNext is cleared; the show then goes on
				// to 2.
				Assert.True(WaitFor(() => vi.CurrentImageIndex == 1 && Field<object>(vi, "m_bmpNext") == null, 5000), "the next image has arrived");
				Assert.True(WaitFor(() => vi.CurrentImageIndex == 2, 5000));

				// Down stops the show: 800 ms pass with the index unchanged.
				Key(form, Keys.Down);
				Assert.Equal(UIMode.ViewImage, form.CurrentUIMode);
				Assert.False(vi.AutoTransition || vi.CursorHidden);
				int n = vi.CurrentImageIndex;
				WaitFor(() => false, 800);
				Assert.Equal(n, vi.CurrentImageIndex);

				// Escape from a show returns the mode to ViewImage but leaves the form hidden.
				Key(form, Keys.Up);
				Key(form, Keys.Escape);
				Assert.Equal(UIMode.ViewImage, form.CurrentUIMode);
				Assert.False(form.Visible);
			});
		}

		[Fact]
		public void AutoTransition_NoneIsInstant_AndTheShowStartsOverAfterTheLast()
		{
			// A bare ViewImage without a form or thread; its timer handlers are called by hand.
			using (ViewImage vi = new ViewImage())
			{
				vi.Size = new Size(200, 100);
				ArrayList al = new ArrayList();
				al.Add(new SimpleImageInfo());
				al.Add(new SimpleImageInfo());
				// Two empty entries are enough, as no image file is read for these checks.
				vi.ImageFiles = al;
				vi.SkipVal = 30;
				vi.SlideShowTransitionMode = TransitionMode.None;
				// With None, one tick moves 0 to 1 at once and no sliding bitmap is kept.
				CallHandler(vi, "timerAutoTransition_Tick");
				Assert.Equal(1, vi.CurrentImageIndex);
				Assert.Null(Field<object>(vi, "m_bmpNext"));

				// Slide: SkipVal pixels a step, arriving once the whole width is covered; 1 -> 0
				vi.SlideShowTransitionMode = TransitionMode.Slide;
				// From the last image, 1, this tick starts the slide back to 0.
				CallHandler(vi, "timerAutoTransition_Tick");
				// Six steps of SkipVal 30 cover 180 of the 200-pixel width, so the slide has not
				// yet arrived.
				for (int i = 0; i < 6; i++)
				{
					CallHandler(vi, "timerTransitionStep_Tick");
				}
				Assert.Equal(180, Field<int>(vi, "m_nSlideOffset"));
				Assert.Equal(1, vi.CurrentImageIndex);
				// The seventh step reaches 210, past the width of 200, so index 0 arrives and
				// m_bmpNext is cleared.
				CallHandler(vi, "timerTransitionStep_Tick");
				Assert.Equal(0, vi.CurrentImageIndex);
				Assert.Null(Field<object>(vi, "m_bmpNext"));
			}
		}

		[Fact]
		public void Thumbnails_FillWhileLoadingShows_DoubleClickOpensThatImage()
		{
			RunViewer((form, vi) =>
			{
				// Switching to thumbnails shows the wait dialog while thumbnails load; up to 10 s
				// is allowed for it to go.
				CallHandler(form, "menuItemViewThumbnails_Click");
				Assert.Equal(UIMode.Thumbnails, form.CurrentUIMode);
				ThumbnailView tv = Field<ThumbnailView>(form, "thumbnailView1");
				Form dlgWait = Field<Form>(tv, "dlgWait");
				Assert.True(dlgWait.Visible);
				Assert.True(WaitFor(() => !dlgWait.Visible, 10000), "loading ends");

				ListView lv = Field<ListView>(tv, "listViewImages");
				// Only Family's four images, in manifest order, with the first selected.
				Assert.Equal(4, lv.Items.Count);
				Assert.Equal("beach", lv.Items[0].Text);
				Assert.True(lv.Items[0].Selected);

				// Selecting the third item and double-clicking opens ski at index 2 in the still
				// view.
				lv.Items[2].Selected = true;
				Call(tv, "listViewImages_MouseDoubleClick", lv, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
				Assert.Equal(UIMode.ViewImage, form.CurrentUIMode);
				Assert.Equal(2, vi.CurrentImageIndex);
				Assert.True(CentrePixel(vi).B > 200, "ski is blue");
			});
		}

		[Fact]
		public void Folders_TreeMarksShowsNotViewed_ReturnOpensTheSelectedFolder()
		{
			RunViewer((form, vi) =>
			{
				CallHandler(form, "menuItemViewImageFolders_Click");
				Assert.Equal(UIMode.Folders, form.CurrentUIMode);
				ImageFolderTree tree = Field<ImageFolderTree>(form, "imageFolderTree1");
				Assert.True(tree.Visible);
				TreeNode nodeFamily = tree.FindNodeByFullPath("Slide shows\\Family", tree.Nodes);
				TreeNode nodeWork = tree.FindNodeByFullPath("Slide shows\\Work", tree.Nodes);
				// Work's ShowDef has ViewShow False, so its node is not shown as viewed.
				Assert.False(((TreeNodeTag) nodeWork.Tag).Displayed);

				// Drawn by the tree itself: Family bright, Work and its folder greyed
				int nFamily = Brightest(tree, nodeFamily), nWork = Brightest(tree, nodeWork), nOffice = Brightest(tree, nodeWork.Nodes[0]);
				// Family draws near-white; Work and its Office folder draw grey, between 90 and
				// 150.
				Assert.True(nFamily > 200 && nWork > 90 && nWork < 150 && nOffice > 90 && nOffice < 150);

				// Return on the Winter folder opens Winter's two thumbnails; Return again opens
				// the selected one, ski, the first of Winter.
				tree.SelectedNode = tree.FindNodeByFullPath("Slide shows\\Family\\Winter", tree.Nodes);
				Key(form, Keys.Return);
				Assert.Equal(UIMode.Thumbnails, form.CurrentUIMode);
				ThumbnailView tv = Field<ThumbnailView>(form, "thumbnailView1");
				Assert.Equal(2, tv.ImageFiles.Count);
				Form dlgWait = Field<Form>(tv, "dlgWait");
				Assert.True(WaitFor(() => !dlgWait.Visible, 10000));
				Key(form, Keys.Return);
				Assert.Equal(UIMode.ViewImage, form.CurrentUIMode);
				Assert.Equal("\\Family\\Winter\\ski", ((SimpleImageInfo) vi.ImageFiles[vi.CurrentImageIndex]).FilePath);
			});
		}

		/// <summary>
		/// Draws node off-screen through the tree's own OnDrawNode and scans one item height from
		/// the node's left edge to the right of the bitmap. Each pixel scores the least of R, G and
		/// B, so only whitish pixels score high: white 255, mid grey 128 scores 128, pure red (255,
		/// 0, 0) scores 0; the largest score is returned.
		/// </summary>
		static int Brightest(ImageFolderTree tree, TreeNode node)
		{
			using (Bitmap bmp = new Bitmap(tree.Width, tree.Height))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				Rectangle rc = node.Bounds;
				Call(tree, "OnDrawNode", new DrawTreeNodeEventArgs(g, node, rc, TreeNodeStates.Default));
				int nMax = 0;
				// From the label on (the expand glyph stays grey)
				for (int x = rc.Left; x < bmp.Width; x++)
				{
					for (int y = rc.Top; y < rc.Top + tree.ItemHeight && y < bmp.Height; y++)
					{
						Color c = bmp.GetPixel(x, y);
						nMax = Math.Max(nMax, Math.Min(c.R, Math.Min(c.G, c.B)));
					}
				}
				return nMax;
			}
		}

		[Fact]
		public void Tray_HideOpenAndExitSavesOptions()
		{
			string strOptions = Path.Combine(m_strAppDir, "Options.xml");
			bool bIconDisposed = false;
			RunViewer((form, vi) =>
			{
				// The form's Dispose removes the tray icon, so no finalizer does it at shutdown
				Field<NotifyIcon>(form, "notifyIconSSSViewer").Disposed += delegate { bIconDisposed = true; };
				// The nav bar's last button hides to the tray
				ClickNavButton(vi, 7);
				Assert.False(form.Visible);
				CallHandler(form, "openSimpleSlideShowToolStripMenuItem_Click");
				Assert.True(form.Visible);
				Assert.Equal(FormWindowState.Normal, form.WindowState);

				// Deleted so that finding the file again proves the exit wrote it.
				File.Delete(strOptions);
				CallHandler(form, "exitSimpleSlideShowToolStripMenuItem_Click");
				WaitFor(() => false, 300);
				Assert.False(form.Visible);
			});
			// Read after RunViewer has closed the form, once the exit has finished.
			Assert.Contains("<DisplayFolderPath>Slide shows</DisplayFolderPath>", File.ReadAllText(strOptions));
			Assert.True(bIconDisposed);
		}

		/// <summary>
		/// While another Viewer holds the single-instance mutex, a second start ends in Load before
		/// it reads the options or asks for the licence.
		/// </summary>
		[Fact]
		public void SecondStart_WhileAViewerRunsEndsBeforeLoadingAnything()
		{
			// evHeld tells the test the mutex is taken; evDone tells the holder to release it.
			using (ManualResetEvent evHeld = new ManualResetEvent(false))
			using (ManualResetEvent evDone = new ManualResetEvent(false))
			{
				Thread tFirst = new Thread(() =>
				{
					// Takes the named mutex on its own thread, so it is released on the thread
					// that owns it.
					using (Mutex m = new Mutex(true, "SimpleSlideShowViewer"))
					{
						evHeld.Set();
						evDone.WaitOne();
						m.ReleaseMutex();
					}
				});
				tFirst.Start();
				evHeld.WaitOne();
				// A snapshot of Options.xml, to check that the second start wrote nothing.
				string strOptions = File.ReadAllText(Path.Combine(m_strAppDir, "Options.xml"));
				OptionsFile of = null;
				try
				{
					// A null m_OptionsFile shows the options were never loaded.
					RunViewer((form, vi) => of = Field<OptionsFile>(form, "m_OptionsFile"));
				}
				finally
				{
					// Released even if RunViewer throws; without it tFirst would wait forever and
					// Join would never return.
					evDone.Set();
					tFirst.Join();
				}
				Assert.Null(of);
				Assert.Equal(strOptions, File.ReadAllText(Path.Combine(m_strAppDir, "Options.xml")));
			}
		}

		/// <summary>
		/// Family comes from the test web server, whose copy has one image more (Summer\shell); the
		/// Viewer starts with Family's Summer folder selected. Synchronize refreshes the tree and reads
		/// the selection again, as the exit does.
		/// </summary>
		[Fact]
		public void Synchronize_WithAFolderBelowTheShowSelectedStoresTheNewImage_ExitSavesOptions()
		{
			// Starts the test servers; servers that already answer are left as they are.
			StartServers();
			// A unique folder below the web root, so this test's files cannot collide with another
			// run's.
			string strWeb = ServerRoot + "/web/" + Guid.NewGuid().ToString("N");
			string strAddress = "http://127.0.0.1:18080/" + Path.GetFileName(strWeb);
			string strManifest = Path.Combine(m_strAppDir, "Manifest.xml"), strOptions = Path.Combine(m_strAppDir, "Options.xml");
			// Family's address now points at the web server folder above.
			File.WriteAllText(strManifest, File.ReadAllText(strManifest).Replace("http://127.0.0.1:9/f", strAddress));
			// The Viewer starts with Family\Summer selected, and Family gets a ShowDef with
			// SyncShow and ViewShow on.
			File.WriteAllText(strOptions, File.ReadAllText(strOptions).Replace(">Slide shows<", ">Slide shows\\Family\\Summer<").Replace("<SlideShows>",
				"<SlideShows><ShowDef><Name>Family</Name><Address>" + strAddress + "</Address><Type>Web</Type><SyncShow>True</SyncShow><ViewShow>True</ViewShow></ShowDef>"));
			// The server folder holds a Desktop1280x1024 level, matching the manifest's target
			// device.
			Directory.CreateDirectory(strWeb + "/Desktop1280x1024/Family/Summer");
			// The server's manifest is the local one plus Summer\shell.
			File.WriteAllText(strWeb + "/Manifest.xml", File.ReadAllText(strManifest).Replace("</Images>",
				"<Image CaptureDate=\"2020:01:01 10:00:00\" FlickrUrl=\"\">\\Family\\Summer\\shell</Image></Images>"));
			// Both files the server offers for shell are copies of beach.
			File.Copy(m_strStore + "/Family/Summer/beach.jpg", strWeb + "/Desktop1280x1024/Family/Summer/shell.jpg");
			File.Copy(m_strStore + "/Family/Summer/beach.jpg", strWeb + "/Desktop1280x1024/Family/Summer/shell_t.jpg");
			try
			{
				RunViewer((form, vi) =>
				{
					Assert.Equal("Slide shows\\Family\\Summer", Field<ImageFolderTree>(form, "imageFolderTree1").SelectedNode.FullPath);
					// The dialog of the last show waits for Close
					Exception exInTimer = null;
					// bUntilStopped makes every tick look at the synchronize dialog, and only a
					// Cancel button reading "Close" is clicked; a failure in the timer is kept in
					// exInTimer for the check below.
					System.Windows.Forms.Timer timer = WhenShown(f => f is SynchronizeDialog, f =>
					{
						Button btn = Field<Button>(f, "btnCancel");
						if (btn.Text == "Close") btn.PerformClick();
					}, ex => exInTimer = ex, bUntilStopped: true);
					// Blocks while the dialog is modal; the timer ticks in that dialog's message
					// loop.
					form.Synchronize();
					timer.Dispose();
					Assert.Null(exInTimer);
					// Deleted so that finding it again proves the exit saved the options.
					File.Delete(strOptions);
					CallHandler(form, "exitSimpleSlideShowToolStripMenuItem_Click");
				});
			}
			finally
			{
				// Removes this test's server folder even when the run fails.
				Directory.Delete(strWeb, true);
			}
			// The new image from the server is now in the local store.
			Assert.True(File.Exists(m_strStore + "/Family/Summer/shell.jpg"));
			Assert.True(File.Exists(strOptions));
		}
	
		[Fact]
		public void Clipboard_ShowDefBecomesASubscriptionOnActivation_TheFirstOpensGettingStarted()
		{
			RunViewer((form, vi) =>
			{
				OptionsFile of = Field<OptionsFile>(form, "m_OptionsFile");
				// The list is emptied so the pasted show becomes the first one.
				of.SlideShows.Clear();
				string strShown = null;
				// Cancels the GetStarted dialog when it appears and records which show it named.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 100;
				timer.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms)
					{
						if (f is GetStarted) { strShown = ((GetStarted) f).ShowName; f.DialogResult = DialogResult.Cancel; timer.Stop(); return; }
					}
				};
				timer.Start();
				// As pasted into a mail: the tags come escaped, with text around them
				Clipboard.SetText("Join my show: &lt;ShowDef&gt;<Name>Garden</Name><Address>http://127.0.0.1:9/g</Address><Type>Web</Type>&lt;/ShowDef&gt; thanks");
				// Activation is what reads the clipboard; the ShowDef becomes one Web subscription
				// and the clipboard is emptied.
				Call(form, "SimpleSlideShow_Activated", form, EventArgs.Empty);
				timer.Dispose();
				Assert.Equal("Garden", strShown);
				Assert.Single(of.SlideShows);
				SlideShowDef ssd = (SlideShowDef) of.SlideShows[0];
				Assert.Equal("http://127.0.0.1:9/g", ssd.Address);
				Assert.Equal(SlideShowDef.SyncType.Web, ssd.ShowSyncType);
				Assert.False(Clipboard.ContainsText());
			});
		}

		// Issue 8: the desktop stand-in (stubs/Desktop) records what the Viewer hands it under $HOME.

		[Fact]
		public void Wallpaper_CurrentImageIsSavedBesideTheProgramAndHandedToTheDesktop()
		{
			// HOME is saved here and restored in finally.
			string strHome = Environment.GetEnvironmentVariable("HOME");
			// Built with a backslash joined to StartupPath, as the file that the desktop record is
			// compared with.
			string strBmp = Application.StartupPath + "\\Wallpaper.bmp";
			// The desktop record is written under $HOME, here the store folder, which Dispose
			// deletes.
			Environment.SetEnvironmentVariable("HOME", m_strStore);
			try
			{
				RunViewer((form, vi) =>
				{
					// Control Panel\Desktop exists, as on Windows (start.sh makes sure of it)
					Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop").Close();
					// Right moves to sunset, the second image, so the wallpaper can be told from
					// beach.
					Press(vi, Keys.Right);
					CallHandler(form, "setAsDesktopBackgroundToolStripMenuItem_Click");
					// The Viewer writes WallpaperStyle "0" under Control Panel\Desktop.
					Assert.Equal("0", Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop").GetValue("WallpaperStyle"));
				});
				Assert.Equal(strBmp, File.ReadAllText(Path.Combine(m_strStore, ".sss-desktop/wallpaper")).Trim());
				// Read through a MemoryStream so the Bitmap does not lock the file that finally
				// deletes.
				using (Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(strBmp))))
				{
					// The second image of the folder, sunset (green)
					Color c = bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
					Assert.True(c.G > 200 && c.R < 60 && c.B < 60, c.ToString());
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("HOME", strHome);
				File.Delete(strBmp);
			}
		}

		/// <summary>
		/// Runs the Viewer as the screen saver: a copy named *.scr, run once before as the Viewer
		/// (ApplicationPath in the registry), with this fixture's program folder.
		/// </summary>
		System.Diagnostics.Process StartScreenSaver(string strArgs)
		{
			// A copy of the Viewer assembly named SimpleSlideShow.scr, beside the original.
			string strScr = Path.Combine(Path.GetDirectoryName(typeof(ViewerForm).Assembly.Location), "SimpleSlideShow.scr");
			File.Copy(typeof(ViewerForm).Assembly.Location, strScr, true);
			// The Viewer's key in Mono's file layout below the store; ApplicationPath points at
			// this fixture's program folder.
			string strKey = Path.Combine(m_strStore, ".mono/registry/CurrentUser/software/zenvotec family industry/simpleslideshow viewer");
			Directory.CreateDirectory(strKey);
			File.WriteAllText(Path.Combine(strKey, "values.xml"), "<values><value name=\"ApplicationPath\" type=\"string\">" + m_strAppDir + "</value></values>");
			System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("mono", "\"" + strScr + "\" " + strArgs);
			psi.UseShellExecute = false;
			// HOME is the store, so the child mono reads the per-user registry written above.
			psi.EnvironmentVariables["HOME"] = m_strStore;
			return System.Diagnostics.Process.Start(psi);
		}

		/// <summary>
		/// Waits up to 30 s; a search with --sync blocks until a matching window shows.
		/// </summary>
		static void XdoTool(string strArgs)
		{
			System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("xdotool", strArgs);
			psi.UseShellExecute = false;
			using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi))
			{
				p.WaitForExit(30000);
			}
		}

		[Fact]
		public void ScreenSaver_ConfigureShowsSettingsThenEnds()
		{
			// /c asks for the settings; Escape must close them and end the process with exit code
			// 0.
			using (System.Diagnostics.Process p = StartScreenSaver("/c"))
			{
				XdoTool("search --sync --onlyvisible --name \"^SimpleSlideShow settings$\"");
				Assert.False(p.HasExited, "Settings did not show");
				XdoTool("key Escape");
				Assert.True(p.WaitForExit(15000), "the screen saver went on after its settings");
				Assert.Equal(0, p.ExitCode);
			}
		}

		[Fact]
		public void ScreenSaver_RunsTheShowFullScreen_AKeyEndsItWhenSet_TheMouseEndsIt()
		{
			// Runs twice: once ended by a key, once by mouse movement.
			foreach (bool bByKey in new bool[] { true, false })
			{
				using (System.Diagnostics.Process p = StartScreenSaver("/s"))
				{
					XdoTool("search --sync --onlyvisible --name \"^SimpleSlideShow Viewer\"");
					// 2 s for the show to run before it is ended.
					WaitFor(() => false, 2000);
					Assert.False(p.HasExited, "the screen saver did not run");
					if (bByKey)
					{
						XdoTool("key space");
					}
					else
					{
						// Two moves 200 pixels apart, half a second between them.
						XdoTool("mousemove 200 200 sleep 0.5 mousemove 400 400");
					}
					Assert.True(p.WaitForExit(15000), bByKey ? "a key did not end it" : "the mouse did not end it");
				}
			}
		}

		[Fact]
		public void ScreenSaverPreview_DrawsIntoTheHostWindowAndEndsWhenItCloses()
		{
			using (Form host = new Form())
			{
				// A red 152x112 window, so any black pixel in it must come from the preview.
				host.BackColor = Color.Red;
				host.Bounds = new Rectangle(100, 100, 152, 112);
				host.Show();
				WaitFor(() => false, 500);
				// /p gets the host window's handle as a decimal number.
				using (System.Diagnostics.Process p = StartScreenSaver("/p " + host.Handle.ToInt64()))
				{
					// Each second the preview clears the window to black and draws into it
					Assert.True(WaitFor(() =>
					{
						using (Bitmap bmp = new Bitmap(152, 112))
						{
							using (Graphics g = Graphics.FromImage(bmp))
							{
								g.CopyFromScreen(host.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
							}
							// Pixel (140, 100) lies near the window's bottom-right corner, which
							// the preview turns black.
							return bmp.GetPixel(140, 100).ToArgb() == Color.Black.ToArgb();
						}
					}, 15000), "the preview drew nothing");
					// Hiding the host must end the preview within 10 s.
					host.Hide();
					WaitFor(() => false, 200);
					Assert.True(p.WaitForExit(10000), "the preview went on after its window closed");
				}
			}
		}
	}
}
