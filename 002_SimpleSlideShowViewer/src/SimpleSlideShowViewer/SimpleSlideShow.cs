/*
 * Runs a borderless Windows Forms photo viewer that lives in the system tray and switches among
 * four views of one image list: a full-screen slide show, a single still image, a thumbnail grid
 * and a folder tree. On load it reads Options.xml and Manifest.xml from the application folder,
 * checks the clipboard for a pasted show definition or key, and validates a license key kept in
 * the current user's registry. It then builds the image list from the folder selected in the tree
 * and gives it to the viewer controls. SetUIMode is the one switch that sizes the form, shows one
 * view and updates the menu checks; the view menu items, toolbar buttons and arrow keys all reach
 * it through a numeric offset. A timer starts synchronization of subscribed shows on an hourly or
 * daily rule. When the executable runs with a .scr name, the same form acts as a screen saver,
 * including a small animated preview drawn into a host window.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Drawing.Imaging;
using SimpleSlideShowSync;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Summary description for SimpleSlideShow.
	/// </summary>
	public class SimpleSlideShow : Form
	{
		/// <summary>
		/// Kept in a static field so the named mutex stays referenced, and so held, for as long as
		/// the process runs; it is created only outside screen saver mode.
		/// </summary>
		static Mutex _mutex = null;
		/// <summary>
		/// Window handle passed after /p in screen saver preview mode; the preview is drawn into
		/// it, and the program exits once it is no longer visible.
		/// </summary>
		static IntPtr m_parentHwnd = new IntPtr(0);

		/// <summary>
		/// Win32 SystemParametersInfo action and flags used to set the wallpaper, write it to the
		/// user profile and broadcast the settings change.
		/// </summary>
		private const int SPI_SETDESKWALLPAPER = 20;
		private const int SPIF_UPDATEINIFILE = 0x01;
		private const int SPIF_SENDWININICHANGE = 0x02;

		// Screen saver state
		struct RECT
		{
			/// <summary>
			/// Field order matches the Win32 RECT layout that GetClientRect fills, so the struct
			/// can be passed by ref without marshaling attributes.
			/// </summary>
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		/// <summary>
		/// True only when started with /p as a screen saver; the auto-sync timer then draws preview
		/// graphics instead of checking for a sync.
		/// </summary>
		bool m_bScreenSaverPreviewMode = false;
		/// <summary>
		/// Index, 0 to 2, of the preview graphic drawn on the next tick; it wraps back to 0 after
		/// 2.
		/// </summary>
		int m_nCurrentPreviewGraphic = 0;

		/// <summary>
		/// Evaluation days shown in the Evaluation dialog; ValidateLicense replaces it with the
		/// value taken from an evaluation key.
		/// </summary>
		public static int g_nEvalDays = 3000;
		public static string g_strRegisteredTo = "";
		/// <summary>
		/// Set once a key is accepted in this run; IngestSlideShowDefinition adds a show found at
		/// startup only when this is true.
		/// </summary>
		bool m_bJustRegistered = false;

		Random rand = new Random();


		/// <summary>
		/// Both are loaded from the application folder by LoadManifestAndOptions; ProgramSettings
		/// replaces m_OptionsFile with a fresh read after the settings dialog is confirmed.
		/// </summary>
		ManifestFile m_ManifestFile = null;
		OptionsFile m_OptionsFile = null;		

		/// <summary>
		/// Current view; SetUIMode treats it as an int and moves it by offsets, clamped to 0
		/// through m_nNumModes.
		/// </summary>
		UIMode m_uimode = UIMode.ViewImage;
		int m_nNumModes = 4;

		/// <summary>
		/// SimpleImageInfo entries for the selected folder; LoadImageFileNames rebuilds it, and it
		/// is handed to viewImage1 and thumbnailView1.
		/// </summary>
		ArrayList m_alImageFiles = new ArrayList();
		/// <summary>
		/// Pixel step passed to viewImage1.SkipVal; SetResolution recomputes it from the viewer
		/// width before each image load.
		/// </summary>
		int m_nSkipVal = 100;

		// NavBar
		int m_nNavBarWidth = 328;
		/// <summary>
		/// Size and top margin of the centered nav bar; Load computes m_rectNavBar from these on
		/// the primary screen.
		/// </summary>
		int m_nNavBarHeight = 48;
		int m_nNavBarMargin = 20;
		Rectangle m_rectNavBar;

		// Tray icon
		bool m_bHideShow = false;
		/// <summary>
		/// True only during a timer-started Synchronize, where it makes every sync dialog close by
		/// itself; Synchronize clears it at the end.
		/// </summary>
		bool m_bAutoSyncing = false;

		/// <summary>
		/// Data carried inside the last validated license key; when not empty it holds a show
		/// definition that Load or CheckClipboard ingests.
		/// </summary>
		string m_strKeyData = "";

		/// <summary>
		/// The manager path comes from the registry. The application path is the startup folder, or
		/// in screen saver mode the viewer path that an earlier normal run saved in the registry.
		/// </summary>
		string m_strManagerPath = "";
		string m_strApplicationPath = "";

		// Multimonitor
		Rectangle m_rcScreen;
		/// <summary>
		/// Bounds of each screen and of their union; m_rcScreen is the area the form covers in
		/// slide show mode.
		/// </summary>
		Rectangle[] m_arrcScreens;

		/// <summary>
		/// Stays false until Load is past its early exits, so Resize events raised during setup
		/// don't run LayoutControlsAndLoadImages.
		/// </summary>
		bool m_bCanResize = false;
		/// <summary>
		/// While true, Up and Down arrows are ignored; timerArrowDelay clears it one second after
		/// ChooseViewImagesMode sets it.
		/// </summary>
		bool m_bBlockKeyStroke = false;

		// Controls
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// viewImage1, thumbnailView1 and imageFolderTree1 are the views that SetUIMode shows one
		/// at a time over panelBlackCover.
		/// </summary>
		private ViewImage viewImage1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem menuItemSlideShow;
		private ToolStripMenuItem menuItemViewImages;
		private ToolStripMenuItem menuItemViewThumbnails;
		private ToolStripMenuItem menuItemViewImageFolders;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem menuItemSyncOptions;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem menuItemHideSimpleSlideShow;
		private ImageFolderTree imageFolderTree1;
		private ThumbnailView thumbnailView1;
		private ToolTip toolTipNav;
		private Panel panelBlackCover;
		private ToolStripMenuItem synchronizeToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStrip toolStripNavBar;
		private ToolStripButton toolStripButtonSettings;
		private ToolStripButton toolStripButtonSync;
		private ToolStripButton toolStripButtonFolders;
		private ToolStripButton toolStripButtonThumbnails;
		private ToolStripButton toolStripButtonPlay;
		private ToolStripButton toolStripButtonPrevious;
		private ToolStripButton toolStripButtonNext;
		private ToolStripButton toolStripButtonExit;
		private NotifyIcon notifyIconSSSViewer;
		private ContextMenuStrip contextMenuStripTrayIcon;
		private ToolStripMenuItem openSimpleSlideShowToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem exitSimpleSlideShowToolStripMenuItem;
		/// <summary>
		/// Ticks every 5 seconds for the auto-sync check, or every second in preview mode, where
		/// Load changes the interval.
		/// </summary>
		private System.Windows.Forms.Timer timerAutoSync;
		private ToolTip toolTipSyncStatus;
		private ToolStripMenuItem exitSimpleSlideShowToolStripMenuItem1;
		private ToolStripMenuItem aboutSimpleSlideShowToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem helpOnTheWebToolStripMenuItem;
		private ToolStripMenuItem gettingStartedToolStripMenuItem;
		private ToolTip toolTipTree;
		private ToolStripMenuItem setAsDesktopBackgroundToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator6;
		/// <summary>
		/// One-second timer that lifts the arrow-key block and then turns itself off.
		/// </summary>
		private System.Windows.Forms.Timer timerArrowDelay;

		/* Constructor */
		public SimpleSlideShow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Get rid of Visual Studio caption and irregular sizing
			this.Width = this.Height = 1;

			// Set renderer for nav bar
			toolStripNavBar.Renderer = new NavBarRenderer();

			// Set notify icon visible right away
			notifyIconSSSViewer.Visible = true;
			// The form is reached only through the tray icon, so it gets no taskbar button;
			// HideSimpleSlideShow sets this again each time the form is hidden.
			ShowInTaskbar = false;
		}

		/// <summary>
		/// Releases the designer components and then the tray icon before the base form is
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Mono's NotifyIcon does not join the container it is made with, so the tray icon is
			// removed here, while the window system is still up, and not by its finalizer.
			if (disposing && notifyIconSSSViewer != null)
			{
				notifyIconSSSViewer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup that creates the menus, nav bar, tray icon, timers and the three view
		/// controls, wires their events to the handlers below, and starts the form borderless,
		/// minimized and out of the taskbar.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleSlideShow));
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemSlideShow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewImages = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewThumbnails = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemViewImageFolders = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.synchronizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemSyncOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.setAsDesktopBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.helpOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gettingStartedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutSimpleSlideShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemHideSimpleSlideShow = new System.Windows.Forms.ToolStripMenuItem();
			this.exitSimpleSlideShowToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTipNav = new System.Windows.Forms.ToolTip(this.components);
			this.panelBlackCover = new System.Windows.Forms.Panel();
			this.toolStripNavBar = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSync = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFolders = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonThumbnails = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPlay = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExit = new System.Windows.Forms.ToolStripButton();
			this.notifyIconSSSViewer = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStripTrayIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.openSimpleSlideShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.exitSimpleSlideShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerAutoSync = new System.Windows.Forms.Timer(this.components);
			this.toolTipSyncStatus = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipTree = new System.Windows.Forms.ToolTip(this.components);
			this.thumbnailView1 = new ThumbnailView();
			this.imageFolderTree1 = new ImageFolderTree();
			this.viewImage1 = new ViewImage();
			this.timerArrowDelay = new System.Windows.Forms.Timer(this.components);
			this.contextMenuStrip1.SuspendLayout();
			this.toolStripNavBar.SuspendLayout();
			this.contextMenuStripTrayIcon.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemSlideShow,
				this.menuItemViewImages,
				this.menuItemViewThumbnails,
				this.menuItemViewImageFolders,
				this.toolStripSeparator1,
				this.synchronizeToolStripMenuItem,
				this.toolStripSeparator3,
				this.menuItemSyncOptions,
				this.toolStripSeparator2,
				this.setAsDesktopBackgroundToolStripMenuItem,
				this.toolStripSeparator6,
				this.helpOnTheWebToolStripMenuItem,
				this.gettingStartedToolStripMenuItem,
				this.aboutSimpleSlideShowToolStripMenuItem,
				this.toolStripSeparator5,
				this.menuItemHideSimpleSlideShow,
				this.exitSimpleSlideShowToolStripMenuItem1});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(217, 298);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// menuItemSlideShow
			// 
			this.menuItemSlideShow.Image = ((System.Drawing.Image)(resources.GetObject("menuItemSlideShow.Image")));
			this.menuItemSlideShow.Name = "menuItemSlideShow";
			this.menuItemSlideShow.Size = new System.Drawing.Size(216, 22);
			this.menuItemSlideShow.Text = "Slide show";
			this.menuItemSlideShow.Click += new System.EventHandler(this.menuItemSlideShow_Click);
			// 
			// menuItemViewImages
			// 
			this.menuItemViewImages.Image = ((System.Drawing.Image)(resources.GetObject("menuItemViewImages.Image")));
			this.menuItemViewImages.Name = "menuItemViewImages";
			this.menuItemViewImages.Size = new System.Drawing.Size(216, 22);
			this.menuItemViewImages.Text = "View still images";
			this.menuItemViewImages.Click += new System.EventHandler(this.menuItemViewImages_Click);
			// 
			// menuItemViewThumbnails
			// 
			this.menuItemViewThumbnails.Image = ((System.Drawing.Image)(resources.GetObject("menuItemViewThumbnails.Image")));
			this.menuItemViewThumbnails.Name = "menuItemViewThumbnails";
			this.menuItemViewThumbnails.Size = new System.Drawing.Size(216, 22);
			this.menuItemViewThumbnails.Text = "View thumbnails";
			this.menuItemViewThumbnails.Click += new System.EventHandler(this.menuItemViewThumbnails_Click);
			// 
			// menuItemViewImageFolders
			// 
			this.menuItemViewImageFolders.Image = ((System.Drawing.Image)(resources.GetObject("menuItemViewImageFolders.Image")));
			this.menuItemViewImageFolders.Name = "menuItemViewImageFolders";
			this.menuItemViewImageFolders.Size = new System.Drawing.Size(216, 22);
			this.menuItemViewImageFolders.Text = "View image folders";
			this.menuItemViewImageFolders.Click += new System.EventHandler(this.menuItemViewImageFolders_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(213, 6);
			// 
			// synchronizeToolStripMenuItem
			// 
			this.synchronizeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("synchronizeToolStripMenuItem.Image")));
			this.synchronizeToolStripMenuItem.Name = "synchronizeToolStripMenuItem";
			this.synchronizeToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.synchronizeToolStripMenuItem.Text = "Synchronize...";
			this.synchronizeToolStripMenuItem.Click += new System.EventHandler(this.synchronizeToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(213, 6);
			// 
			// menuItemSyncOptions
			// 
			this.menuItemSyncOptions.Image = ((System.Drawing.Image)(resources.GetObject("menuItemSyncOptions.Image")));
			this.menuItemSyncOptions.Name = "menuItemSyncOptions";
			this.menuItemSyncOptions.Size = new System.Drawing.Size(216, 22);
			this.menuItemSyncOptions.Text = "SimpleSlideShow settings...";
			this.menuItemSyncOptions.Click += new System.EventHandler(this.menuItemSyncOptions_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(213, 6);
			// 
			// setAsDesktopBackgroundToolStripMenuItem
			// 
			this.setAsDesktopBackgroundToolStripMenuItem.Name = "setAsDesktopBackgroundToolStripMenuItem";
			this.setAsDesktopBackgroundToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.setAsDesktopBackgroundToolStripMenuItem.Text = "Set as desktop background";
			this.setAsDesktopBackgroundToolStripMenuItem.Click += new System.EventHandler(this.setAsDesktopBackgroundToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(213, 6);
			// 
			// helpOnTheWebToolStripMenuItem
			// 
			this.helpOnTheWebToolStripMenuItem.Name = "helpOnTheWebToolStripMenuItem";
			this.helpOnTheWebToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.helpOnTheWebToolStripMenuItem.Text = "Help on the web...";
			this.helpOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.helpOnTheWebToolStripMenuItem_Click);
			// 
			// gettingStartedToolStripMenuItem
			// 
			this.gettingStartedToolStripMenuItem.Name = "gettingStartedToolStripMenuItem";
			this.gettingStartedToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.gettingStartedToolStripMenuItem.Text = "Getting started...";
			this.gettingStartedToolStripMenuItem.Click += new System.EventHandler(this.gettingStartedToolStripMenuItem_Click);
			// 
			// aboutSimpleSlideShowToolStripMenuItem
			// 
			this.aboutSimpleSlideShowToolStripMenuItem.Name = "aboutSimpleSlideShowToolStripMenuItem";
			this.aboutSimpleSlideShowToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.aboutSimpleSlideShowToolStripMenuItem.Text = "About SimpleSlideShow...";
			this.aboutSimpleSlideShowToolStripMenuItem.Click += new System.EventHandler(this.aboutSimpleSlideShowToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(213, 6);
			// 
			// menuItemHideSimpleSlideShow
			// 
			this.menuItemHideSimpleSlideShow.Image = ((System.Drawing.Image)(resources.GetObject("menuItemHideSimpleSlideShow.Image")));
			this.menuItemHideSimpleSlideShow.Name = "menuItemHideSimpleSlideShow";
			this.menuItemHideSimpleSlideShow.Size = new System.Drawing.Size(216, 22);
			this.menuItemHideSimpleSlideShow.Text = "Hide SimpleSlideShow";
			this.menuItemHideSimpleSlideShow.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// exitSimpleSlideShowToolStripMenuItem1
			// 
			this.exitSimpleSlideShowToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("exitSimpleSlideShowToolStripMenuItem1.Image")));
			this.exitSimpleSlideShowToolStripMenuItem1.Name = "exitSimpleSlideShowToolStripMenuItem1";
			this.exitSimpleSlideShowToolStripMenuItem1.Size = new System.Drawing.Size(216, 22);
			this.exitSimpleSlideShowToolStripMenuItem1.Text = "Exit SimpleSlideShow";
			this.exitSimpleSlideShowToolStripMenuItem1.Click += new System.EventHandler(this.exitSimpleSlideShowToolStripMenuItem_Click);
			// 
			// panelBlackCover
			// 
			this.panelBlackCover.BackColor = System.Drawing.Color.Black;
			this.panelBlackCover.ContextMenuStrip = this.contextMenuStrip1;
			this.panelBlackCover.Location = new System.Drawing.Point(2, 3);
			this.panelBlackCover.Name = "panelBlackCover";
			this.panelBlackCover.Size = new System.Drawing.Size(200, 100);
			this.panelBlackCover.TabIndex = 6;
			// 
			// toolStripNavBar
			// 
			this.toolStripNavBar.AutoSize = false;
			this.toolStripNavBar.BackColor = System.Drawing.Color.Transparent;
			this.toolStripNavBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolStripNavBar.BackgroundImage")));
			this.toolStripNavBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.toolStripNavBar.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripNavBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripNavBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonSettings,
				this.toolStripButtonSync,
				this.toolStripButtonFolders,
				this.toolStripButtonThumbnails,
				this.toolStripButtonPlay,
				this.toolStripButtonPrevious,
				this.toolStripButtonNext,
				this.toolStripButtonExit});
			this.toolStripNavBar.Location = new System.Drawing.Point(37, 109);
			this.toolStripNavBar.Name = "toolStripNavBar";
			this.toolStripNavBar.Padding = new System.Windows.Forms.Padding(0);
			this.toolStripNavBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripNavBar.Size = new System.Drawing.Size(328, 48);
			this.toolStripNavBar.TabIndex = 7;
			this.toolStripNavBar.Text = "toolStrip1";
			// 
			// toolStripButtonSettings
			// 
			this.toolStripButtonSettings.AutoSize = false;
			this.toolStripButtonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSettings.Image")));
			this.toolStripButtonSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSettings.Margin = new System.Windows.Forms.Padding(6, 1, 0, 2);
			this.toolStripButtonSettings.Name = "toolStripButtonSettings";
			this.toolStripButtonSettings.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonSettings.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonSettings.ToolTipText = "SimpleSlideShow settings";
			this.toolStripButtonSettings.Click += new System.EventHandler(this.toolStripButtonSettings_Click);
			// 
			// toolStripButtonSync
			// 
			this.toolStripButtonSync.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSync.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSync.Image")));
			this.toolStripButtonSync.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonSync.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSync.Margin = new System.Windows.Forms.Padding(7, 1, 0, 2);
			this.toolStripButtonSync.Name = "toolStripButtonSync";
			this.toolStripButtonSync.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonSync.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonSync.ToolTipText = "Synchronize";
			this.toolStripButtonSync.Click += new System.EventHandler(this.toolStripButtonSync_Click);
			// 
			// toolStripButtonFolders
			// 
			this.toolStripButtonFolders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonFolders.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFolders.Image")));
			this.toolStripButtonFolders.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonFolders.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonFolders.Margin = new System.Windows.Forms.Padding(7, 1, 0, 2);
			this.toolStripButtonFolders.Name = "toolStripButtonFolders";
			this.toolStripButtonFolders.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonFolders.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonFolders.ToolTipText = "View image folders";
			this.toolStripButtonFolders.Click += new System.EventHandler(this.toolStripButtonFolders_Click);
			// 
			// toolStripButtonThumbnails
			// 
			this.toolStripButtonThumbnails.AutoSize = false;
			this.toolStripButtonThumbnails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonThumbnails.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonThumbnails.Image")));
			this.toolStripButtonThumbnails.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonThumbnails.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.toolStripButtonThumbnails.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.toolStripButtonThumbnails.Name = "toolStripButtonThumbnails";
			this.toolStripButtonThumbnails.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonThumbnails.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonThumbnails.ToolTipText = "View thumbnails";
			this.toolStripButtonThumbnails.Click += new System.EventHandler(this.toolStripButtonThumbnails_Click);
			// 
			// toolStripButtonPlay
			// 
			this.toolStripButtonPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPlay.Image = global::SimpleSlideShowViewer.Properties.Resources.PauseCircle32;
			this.toolStripButtonPlay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPlay.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
			this.toolStripButtonPlay.Name = "toolStripButtonPlay";
			this.toolStripButtonPlay.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonPlay.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonPlay.ToolTipText = "View still images";
			this.toolStripButtonPlay.Click += new System.EventHandler(this.toolStripButtonPlay_Click);
			// 
			// toolStripButtonPrevious
			// 
			this.toolStripButtonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPrevious.Enabled = false;
			this.toolStripButtonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrevious.Image")));
			this.toolStripButtonPrevious.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPrevious.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.toolStripButtonPrevious.Name = "toolStripButtonPrevious";
			this.toolStripButtonPrevious.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonPrevious.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonPrevious.ToolTipText = "Previous image";
			// 
			// toolStripButtonNext
			// 
			this.toolStripButtonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNext.Enabled = false;
			this.toolStripButtonNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNext.Image")));
			this.toolStripButtonNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNext.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.toolStripButtonNext.Name = "toolStripButtonNext";
			this.toolStripButtonNext.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonNext.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonNext.ToolTipText = "Next image";
			// 
			// toolStripButtonExit
			// 
			this.toolStripButtonExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonExit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExit.Image")));
			this.toolStripButtonExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExit.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.toolStripButtonExit.Name = "toolStripButtonExit";
			this.toolStripButtonExit.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.toolStripButtonExit.Size = new System.Drawing.Size(36, 45);
			this.toolStripButtonExit.ToolTipText = "Hide SimpleSlideShow";
			this.toolStripButtonExit.Click += new System.EventHandler(this.toolStripButtonExit_Click);
			// 
			// notifyIconSSSViewer
			// 
			this.notifyIconSSSViewer.ContextMenuStrip = this.contextMenuStripTrayIcon;
			this.notifyIconSSSViewer.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconSSSViewer.Icon")));
			this.notifyIconSSSViewer.Text = "SimpleSlideShow";
			this.notifyIconSSSViewer.Visible = true;
			this.notifyIconSSSViewer.BalloonTipClicked += new System.EventHandler(this.notifyIconSSSViewer_BalloonTipClicked);
			this.notifyIconSSSViewer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconSSSViewer_MouseDoubleClick);
			// 
			// contextMenuStripTrayIcon
			// 
			this.contextMenuStripTrayIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openSimpleSlideShowToolStripMenuItem,
				this.toolStripSeparator4,
				this.exitSimpleSlideShowToolStripMenuItem});
			this.contextMenuStripTrayIcon.Name = "contextMenuStripTrayIcon";
			this.contextMenuStripTrayIcon.Size = new System.Drawing.Size(205, 54);
			// 
			// openSimpleSlideShowToolStripMenuItem
			// 
			this.openSimpleSlideShowToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openSimpleSlideShowToolStripMenuItem.Image")));
			this.openSimpleSlideShowToolStripMenuItem.Name = "openSimpleSlideShowToolStripMenuItem";
			this.openSimpleSlideShowToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.openSimpleSlideShowToolStripMenuItem.Text = "Open SimpleSlideShow...";
			this.openSimpleSlideShowToolStripMenuItem.Click += new System.EventHandler(this.openSimpleSlideShowToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(201, 6);
			// 
			// exitSimpleSlideShowToolStripMenuItem
			// 
			this.exitSimpleSlideShowToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitSimpleSlideShowToolStripMenuItem.Image")));
			this.exitSimpleSlideShowToolStripMenuItem.Name = "exitSimpleSlideShowToolStripMenuItem";
			this.exitSimpleSlideShowToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.exitSimpleSlideShowToolStripMenuItem.Text = "Exit SimpleSlideShow";
			this.exitSimpleSlideShowToolStripMenuItem.Click += new System.EventHandler(this.exitSimpleSlideShowToolStripMenuItem_Click);
			// 
			// timerAutoSync
			// 
			this.timerAutoSync.Interval = 5000;
			this.timerAutoSync.Tick += new System.EventHandler(this.timerAutoSync_Tick);
			// 
			// toolTipSyncStatus
			// 
			this.toolTipSyncStatus.IsBalloon = true;
			// 
			// toolTipTree
			// 
			this.toolTipTree.IsBalloon = true;
			this.toolTipTree.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipTree.ToolTipTitle = "Slide show information";
			// 
			// thumbnailView1
			// 
			this.thumbnailView1.BackColor = System.Drawing.Color.Black;
			this.thumbnailView1.ContextMenuStrip = this.contextMenuStrip1;
			this.thumbnailView1.CurrentImageIndex = 0;
			this.thumbnailView1.ImageFiles = null;
			this.thumbnailView1.Location = new System.Drawing.Point(15, 12);
			this.thumbnailView1.Name = "thumbnailView1";
			this.thumbnailView1.RootPath = "";
			this.thumbnailView1.Size = new System.Drawing.Size(265, 242);
			this.thumbnailView1.TabIndex = 4;
			this.thumbnailView1.ThumbDim = 150;
			// 
			// imageFolderTree1
			// 
			this.imageFolderTree1.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
			this.imageFolderTree1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.imageFolderTree1.ContextMenuStrip = this.contextMenuStrip1;
			this.imageFolderTree1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
			this.imageFolderTree1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.imageFolderTree1.FullRowSelect = true;
			this.imageFolderTree1.ItemHeight = 28;
			this.imageFolderTree1.Location = new System.Drawing.Point(12, 12);
			this.imageFolderTree1.Name = "imageFolderTree1";
			this.imageFolderTree1.OptionsFileObject = null;
			this.imageFolderTree1.Size = new System.Drawing.Size(268, 242);
			this.imageFolderTree1.TabIndex = 3;
			// 
			// viewImage1
			// 
			this.viewImage1.AllScreens = null;
			this.viewImage1.AutoTransition = false;
			this.viewImage1.BackColor = System.Drawing.Color.Black;
			this.viewImage1.ContextMenuStrip = this.contextMenuStrip1;
			this.viewImage1.CurrentImageIndex = -1;
			this.viewImage1.CursorHidden = false;
			this.viewImage1.ImageFiles = null;
			this.viewImage1.Location = new System.Drawing.Point(12, 12);
			this.viewImage1.Name = "viewImage1";
			this.viewImage1.NavBarRect = new System.Drawing.Rectangle(0, 0, 210, 48);
			this.viewImage1.OptionsFile = null;
			this.viewImage1.RootPath = "";
			this.viewImage1.ScreenSaverMode = false;
			this.viewImage1.Size = new System.Drawing.Size(268, 242);
			this.viewImage1.SkipVal = 6;
			this.viewImage1.SlideShowTransitionMode = TransitionMode.Unknown;
			this.viewImage1.TabIndex = 0;
			// 
			// timerArrowDelay
			// 
			this.timerArrowDelay.Interval = 1000;
			this.timerArrowDelay.Tick += new System.EventHandler(this.timerArrowDelay_Tick);
			// 
			// SimpleSlideShow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(402, 266);
			this.ControlBox = false;
			this.Controls.Add(this.toolStripNavBar);
			this.Controls.Add(this.panelBlackCover);
			this.Controls.Add(this.thumbnailView1);
			this.Controls.Add(this.imageFolderTree1);
			this.Controls.Add(this.viewImage1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleSlideShow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SimpleSlideShow";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Deactivate += new System.EventHandler(this.SimpleSlideShow_Deactivate);
			this.Resize += new System.EventHandler(this.SimpleSlideShow_Resize);
			this.Activated += new System.EventHandler(this.SimpleSlideShow_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimpleSlideShow_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SimpleSlideShow_KeyDown);
			this.Load += new System.EventHandler(this.SimpleSlideShow_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.toolStripNavBar.ResumeLayout(false);
			this.toolStripNavBar.PerformLayout();
			this.contextMenuStripTrayIcon.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Screen saver mode is decided by the running module's file path: any path containing
		/// .scr, in any letter case, counts. Renaming the executable with that extension therefore
		/// switches the whole program into screen saver behavior.
		/// </summary>
		bool IsScreenSaverMode()
		{
			// Determine if running in secret screensaver mode
			string strFullPath = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			if (strFullPath.ToLower().Contains(".scr"))
			{
				return true;
			}

			return false;
		}

		private void SimpleSlideShow_Load(object sender, System.EventArgs e)
		{
			// The first element is the program path, so switches start at args[1]; a screen saver
			// host passes /p followed by a window handle, or /c for configuration.
			string[] args = Environment.GetCommandLineArgs();

			if (IsScreenSaverMode())
			{
				// Check of path to Viewer exists
				m_strApplicationPath = GetSimpleSlideShowViewerPath();
				// An empty path means the viewer has never run normally, since
				// SaveLicenseRegistrySetting is what writes ApplicationPath.
				if (m_strApplicationPath.Length == 0)
				{
					MessageBox.Show("Please run the SimpleSlideShow Viewer program once before running the screen saver.", 
						"Missing information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Without a saved path the screen saver can't find its files, so it quits
					// before any further setup.
					ExitSimpleSlideShow();
					return;
				}

				// A length above 2 makes sure a handle follows the /p switch before args[2] is
				// read.
				if ((args.Length > 2) && (args[1].ToLower().Contains("/p")))
				{
					// Preview mode
					m_bScreenSaverPreviewMode = true;
					// The handle arrives as decimal text and is parsed as unsigned; text that is
					// not a number makes uint.Parse throw.
					m_parentHwnd = (IntPtr)uint.Parse(args[2]);

					// Set 1-second timer (for preview animation)
					timerAutoSync.Interval = 1000;
					timerAutoSync.Enabled = true;

					// Configure form for preview mode
					Width = Height = 1;
					Top = Left = 0;

					// Hide tray icon
					notifyIconSSSViewer.Visible = false;
					WindowState = FormWindowState.Minimized;
					// Nothing else in Load runs for the preview; the timer alone keeps drawing
					// until the host window goes away.
					Hide();

					// Exit subroutine
					return;
				}
			}
			else
			{
				// Make sure SimpleSlideShow Viewer runs only one at a time
				_mutex = new Mutex(true, "SimpleSlideShowViewer");
				// With initiallyOwned true, the first instance creates and owns the mutex, and
				// WaitOne(0) succeeds at once. A second instance finds it held by another process,
				// so WaitOne(0) returns false without waiting and that instance exits.
				if (!_mutex.WaitOne(0, false))
				{
					ExitSimpleSlideShow();
					return;
				}

				m_strApplicationPath = Application.StartupPath;
			}

			// Allow form to resize
			m_bCanResize = true;

			// The black cover is put on top but hidden; it is shown when there are no images or
			// when a view other than the slide show is set.
			panelBlackCover.BringToFront();
			panelBlackCover.Visible = false;

			viewImage1.Visible = false;

			// Determine if SimpleSlideShow Viewer is actually being run in screensaver mode
			if (IsScreenSaverMode())
			{
				// /c opens the settings dialog on the stored files and exits without showing the
				// viewer.
				if ((args.Length > 1) && (args[1].ToLower().Contains("/c")))
				{
					// Configuration dialog needs to be run for screensaver
					m_strManagerPath = GetSimpleSlideShowManagerPath();
					LoadManifestAndOptions(m_strApplicationPath);
					notifyIconSSSViewer.Visible = false;
					ProgramSettings();
					// ExitSimpleSlideShow only asks the message loop to end, so the return is what
					// stops the rest of setup.
					ExitSimpleSlideShow();
					return;
				}
				else
				{
					// Screensaver mode has been intercepted
					menuItemHideSimpleSlideShow.Visible = false;
					viewImage1.ScreenSaverMode = true;
					// Setting the mode before LayoutControlsAndLoadImages makes that method use
					// the maximized, all-screen layout.
					m_uimode = UIMode.SlideShow;

					// Disable some controls
					synchronizeToolStripMenuItem.Enabled = false;
					gettingStartedToolStripMenuItem.Enabled = false;
					menuItemSyncOptions.Enabled = false;
					helpOnTheWebToolStripMenuItem.Enabled = false;
					setAsDesktopBackgroundToolStripMenuItem.Enabled = false;
				}
			}

			// Order matters here: the manager path must be known before LoadManifestAndOptions so
			// its local show can be added, and the options must exist before CheckClipboard and
			// license validation, which may add shows to them.
			m_strManagerPath = GetSimpleSlideShowManagerPath();
			LoadManifestAndOptions(m_strApplicationPath);
			CheckClipboard();

			// Only a permanent or evaluation result lets the program continue; any other result
			// ends it.
			PhotoSyncType ptResult = ValidateLicenseRegistrySettings();
			if (ptResult != PhotoSyncType.Perm && ptResult != PhotoSyncType.Eval)
			{
				ExitSimpleSlideShow();
				return;
			}

			// A key can carry a show definition; it is ingested with bStartup true, so it is added
			// only if a key was accepted during this run.
			if (m_strKeyData.Length != 0)
			{
				IngestSlideShowDefinition(m_strKeyData, true, false);
			}

			LayoutControlsAndLoadImages(m_strApplicationPath);

			// The nav bar is centered on the primary screen, m_nNavBarMargin from the top. On a
			// 1920-wide screen that gives x = 960 - 164 = 796, y = 20, size 328 by 48.
			m_rectNavBar = new Rectangle(Screen.PrimaryScreen.Bounds.Width/2 - m_nNavBarWidth/2, 
				m_nNavBarMargin, m_nNavBarWidth, m_nNavBarHeight);
			viewImage1.NavBarRect = m_rectNavBar;
			toolStripNavBar.Location = m_rectNavBar.Location;

			timerAutoSync.Enabled = true;

			// Show black screen until task of synchronizing picture folders is complete
			if (m_alImageFiles == null || m_alImageFiles.Count == 0)
			{
				// No slide show set up yet
				viewImage1.Visible = true;
				// With no images, the viewer stays in front of a black cover and the view menu
				// items are disabled; SetUIMode would also refuse to switch while the list is
				// empty.
				viewImage1.BringToFront();

				// Disable some menu options
				menuItemSlideShow.Enabled = false;
				menuItemViewImages.Enabled = false;
				menuItemViewThumbnails.Enabled = false;
				menuItemViewImageFolders.Enabled = false;
				menuItemSyncOptions.Checked = false;

				// Display black cover to discourage screen interaction
				panelBlackCover.Visible = true;
			}
			else
			{
				// An offset of 0 re-applies the current mode, which lays out and shows the
				// matching view.
				SetUIMode(0);
			}

			// Make window normal size, unless starting up automatically
			bool bStartup = false;
			// Any argument containing /startup, in any letter case, keeps the form minimized as
			// the designer left it.
			for (int i=0; i<args.Length; i++)
			{
				if (args[i].ToLower().Contains("/startup"))
				{
					bStartup = true;
					break;
				}
			}
			if (!bStartup)
			{
				WindowState = FormWindowState.Normal;
			}

			if (IsScreenSaverMode())
			{
				// The view is set to still images first and then to the slide show, which also
				// gives the toolbar play button its pause image.
				ChooseViewImagesMode();
				ChooseSlideShowMode();
			}
		}

		/// <summary>
		/// Setting this only changes the field; no view or menu changes until SetUIMode or
		/// SetMenuChecks runs.
		/// </summary>
		public UIMode CurrentUIMode
		{
			get { return m_uimode; }
			set { m_uimode = value; }
		}

		/// <summary>
		/// Returns the working directory recorded in the manager's Manifest.xml, or the text ERROR
		/// when that file does not load with status OK. LoadManifestAndOptions skips adding the
		/// show on ERROR.
		/// </summary>
		private string GetLocalMgrWorkingDirectory(string strPath)
		{
			string strResult = "ERROR";

			ManifestFile mf = new ManifestFile(strPath + "\\Manifest.xml");
			if (mf.Status == "OK")
			{
				strResult = mf.WorkingDirectory;
			}

			return strResult;
		}

		/// <summary>
		/// Loads Options.xml and Manifest.xml from strPath and adds the manager's own image folder
		/// as a local show when a manager path is known. It then rebuilds the folder tree, restores
		/// the last displayed folder and sets the image root for both image views.
		/// </summary>
		private void LoadManifestAndOptions(string strPath)
		{
			// Options XML file
			m_OptionsFile = new OptionsFile(strPath + "\\Options.xml");
			// A missing or unreadable options file still yields an object; images are then
			// expected in an Images subfolder of strPath.
			if (m_OptionsFile.Status != "OK")
			{
				// Using default XML file setup
				m_OptionsFile.ImageStorageFolder = strPath + "\\Images";
			}
			imageFolderTree1.OptionsFileObject = m_OptionsFile;

			if (m_strManagerPath.Length != 0)
			{
				// Force-add Simple Slide Show Manager as an internal slide show
				if (m_OptionsFile.SlideShows == null)
				{
					m_OptionsFile.SlideShows = new ArrayList();
				}
				
				SlideShowDef ssd = new SlideShowDef();
				ssd.Address = GetLocalMgrWorkingDirectory(m_strManagerPath);
				ssd.Name = "Local - SimpleSlideShow Manager images";
				ssd.ShowSyncType = SlideShowDef.SyncType.Local;
				ssd.SyncShow = true;

				// The local manager show is added at most once: it is skipped if an equal show is
				// already listed or if the manager manifest could not be read.
				if (!m_OptionsFile.DoesSlideShowExist(ssd))
				{
					if (ssd.Address != "ERROR")
					{
						m_OptionsFile.SlideShows.Add(ssd);
					}
				}
			}

			// Manifest XML file
			m_ManifestFile = new ManifestFile(strPath + "\\Manifest.xml");
			if (m_ManifestFile.Status == "OK")
			{
				// The working directory is set to strPath, replacing whatever the manifest
				// recorded.
				m_ManifestFile.WorkingDirectory = strPath;

				// Load tree nodes			
				RefreshFolderTree();

				// Select last folder accessed if there is options file
				if ((m_OptionsFile.Status == "OK") && (m_OptionsFile.DisplayFolderPath.Length != 0))
				{
					// FindNodeByFullPath gives null when the saved folder is no longer in the
					// tree.
					imageFolderTree1.SelectedNode = imageFolderTree1.FindNodeByFullPath(m_OptionsFile.DisplayFolderPath, imageFolderTree1.Nodes);

					// If folder not found, select root node
					if (imageFolderTree1.SelectedNode == null)
					{
						if (imageFolderTree1.Nodes != null) imageFolderTree1.SelectedNode = imageFolderTree1.Nodes[0];
					}
					else
					{
						// Auto-select new child node, in case parent was marked as CannotDisplay
						if (imageFolderTree1.Nodes != null && imageFolderTree1.SelectedNode.Tag != null)
						{
							TreeNodeTag tnt = (TreeNodeTag) imageFolderTree1.SelectedNode.Tag;
							// A node that RefreshFolderTree marked as not displayed is replaced by
							// the root node.
							if (!tnt.Displayed)
							{
								imageFolderTree1.SelectedNode = imageFolderTree1.Nodes[0];
							}
						}
					}					
				}
			}

			// Load image root path
			if ((m_OptionsFile != null) && (m_OptionsFile.ImageStorageFolder.Length != 0))
			{
				// ImageStorageFolder is used instead of strPath when it is set; thumbnailView1
				// gets the same root, so paths built from either view point to the same files.
				viewImage1.RootPath = m_OptionsFile.ImageStorageFolder;
			}
			else
			{
				viewImage1.RootPath = strPath;
			}
			thumbnailView1.RootPath = viewImage1.RootPath;
		}

		/// <summary>
		/// Rebuilds the tree from the manifest, then marks every top-level show node as displayed
		/// and turns off those whose show has ViewShow false. The tree is hidden during the rebuild
		/// and shown again at the end.
		/// </summary>
		private void RefreshFolderTree()
		{
			// Hide from UI
			imageFolderTree1.Visible = false;

			// Clear and reload tree view. The selection is cleared first: Mono keeps a removed
			// node as SelectedNode, whose FullPath then throws.
			imageFolderTree1.SelectedNode = null;
			imageFolderTree1.Nodes.Clear();
			m_ManifestFile.DeserializeTreeView(imageFolderTree1);
			imageFolderTree1.ExpandAll();

			// Turn off nodes that holding non-subscribed slide shows
			if (m_OptionsFile != null && imageFolderTree1.Nodes != null && imageFolderTree1.Nodes.Count > 0)
			{
				// Only the children of the first root node are treated as show nodes; resetting
				// them first lets a show that was switched back on in settings appear again.
				foreach (TreeNode node in imageFolderTree1.Nodes[0].Nodes)
				{
					TreeNodeTag tnt = (TreeNodeTag) node.Tag;
					tnt.Displayed = true;
				}

				// Disable non-subscribed nodes
				foreach (SlideShowDef ssd in m_OptionsFile.SlideShows)
				{
					if (!ssd.ViewShow)
					{
						RemoveShowFromTree(ssd.Name, ssd.Address);
					}
				}
			}

			// Show in UI
			imageFolderTree1.Visible = true;
		}

		/// <summary>
		/// Marks as not displayed each show node whose tag address equals strAddress, if its name
		/// matches or the address belongs to a local show.
		/// </summary>
		private void RemoveShowFromTree(string strShowName, string strAddress)
		{
			foreach (TreeNode node in imageFolderTree1.Nodes[0].Nodes)
			{
				TreeNodeTag tnt = (TreeNodeTag) node.Tag;

				// Extract user's friendly name from slide show name
				string strFriendlyName = node.Text; 
				// Unless the show name contains #, the node text is passed through
				// OptionsFile.GetGuidStrippedPath before the comparison; a show name with # is
				// compared with the raw node text.
				if (!strShowName.Contains("#"))
				{
					strFriendlyName = OptionsFile.GetGuidStrippedPath(node.Text);
				}

				// Check for match with slide show definition
				if (tnt != null && tnt.SlideShowAddress == strAddress)
				{
					if ((strFriendlyName == strShowName) || m_OptionsFile.IsLocalShow(strAddress))
					{
						tnt.Displayed = false;
					}
				}
			}
		}

		/// <summary>
		/// Records each screen's bounds and their union. For example, a 1920 by 1080 primary screen
		/// at 0,0 and a 1280 by 1024 screen to its right at 1920,0 give a union from 0,0 that is
		/// 3200 wide and 1080 high.
		/// </summary>
		private void ComputeAllScreenBounds()
		{
			Screen[] scr = Screen.AllScreens;
			m_arrcScreens = new Rectangle[scr.Length];

			// Get total extent of screens
			m_rcScreen = Screen.PrimaryScreen.Bounds;
			for (int i=0; i<Screen.AllScreens.Length; i++)
			{
				m_arrcScreens[i] = scr[i].Bounds;
				m_rcScreen = Rectangle.Union(m_rcScreen, m_arrcScreens[i]);
			}
		}

		/// <summary>
		/// Dropping TopMost lets the taskbar and other windows appear above the form again.
		/// </summary>
		private void ShowTaskBar()
		{
			TopMost = false;
		}

		/// <summary>
		/// TopMost keeps the full-screen slide show above the taskbar.
		/// </summary>
		private void HideTaskBar()
		{
			TopMost = true;
		}

		/// <summary>
		/// Fits the form, black cover and viewer to the primary working area, which leaves out the
		/// taskbar, for the windowed views.
		/// </summary>
		private void SetNormalSize()
		{
			Bounds = Screen.PrimaryScreen.WorkingArea;

			panelBlackCover.Left = 0;
			panelBlackCover.Top = 0;
			panelBlackCover.Width = Screen.PrimaryScreen.WorkingArea.Width;
			panelBlackCover.Height = Screen.PrimaryScreen.WorkingArea.Height;

			viewImage1.Bounds = Screen.PrimaryScreen.WorkingArea;
			viewImage1.AllScreens = m_arrcScreens;

			ShowTaskBar();
		}

		private void SetMaximizedSize()
		{
			// The form and black cover span the union of all screens, but viewImage1 takes only
			// the primary screen.
			Bounds = m_rcScreen;
			panelBlackCover.Bounds = m_rcScreen;

			// For slide show mode, only use primary monitor for display
			viewImage1.Bounds = Screen.PrimaryScreen.Bounds;
			viewImage1.AllScreens = m_arrcScreens;

			// Z-order goes form, then cover, then viewer on top; in a slide show the other screens
			// therefore show the black cover.
			BringToFront();
			panelBlackCover.BringToFront();
			viewImage1.BringToFront();

			HideTaskBar();
		}

		/// <summary>
		/// Called from Load, and on each Resize while the form is not hidden. It lays out for the
		/// current mode, sizes the thumbnail grid under the nav bar and centers a 640 by 480 tree
		/// on the primary screen. It then reloads the image list for the selected folder.
		/// </summary>
		private void LayoutControlsAndLoadImages(string strPath)
		{
			// Set screen sizes
			ComputeAllScreenBounds();
			if (m_uimode == UIMode.SlideShow)
			{
				SetMaximizedSize();
			}
			else
			{
				SetNormalSize();
			}

			// Set thumbnail list size
			thumbnailView1.Left = 0;
			// The grid starts below the nav bar, 48 + 20 + 10 = 78 pixels down with the designer's
			// bar height, and fills the rest of the working area.
			thumbnailView1.Top = toolStripNavBar.Height + m_nNavBarMargin + 10;
			thumbnailView1.Width = Screen.PrimaryScreen.WorkingArea.Width;
			thumbnailView1.Height = Screen.PrimaryScreen.WorkingArea.Height - (toolStripNavBar.Height + m_nNavBarMargin + 10);

			// Put tree view in center of screen
			imageFolderTree1.Left = Screen.PrimaryScreen.Bounds.Width/2 - 320;
			// Half the screen minus half of 640 by 480; a 1920 by 1080 screen puts the tree at
			// 640, 300.
			imageFolderTree1.Top = Screen.PrimaryScreen.Bounds.Height/2 - 240;
			imageFolderTree1.Width = 640;
			imageFolderTree1.Height = 480;

			// Make sure root node is selected, if not restoring last selection
			if (m_OptionsFile == null)
			{
				// Without an options object there is no saved folder to restore, so the root node
				// is chosen.
				imageFolderTree1.SelectNodeByIndex(0, imageFolderTree1.Nodes);
			}

			// Load images
			SetResolution();
			// SetResolution runs first so the skip value sent along with the new list matches the
			// viewer's current width.
			LoadImageFileNames();
		}

		/// <summary>
		/// Removes entries whose file, RootPath + FilePath + .jpg, no longer exists. After a
		/// removal the index is set to -1, so the loop's increment restarts the scan at the first
		/// entry.
		/// </summary>
		private void VerifyImageFiles()
		{
			if (m_alImageFiles != null)
			{
				// Verify that each image file still exists, and if not, remove from image file list
				for (int i=0; i<m_alImageFiles.Count; i++)
				{
					SimpleImageInfo sii = (SimpleImageInfo) m_alImageFiles[i];
					if (!File.Exists(viewImage1.RootPath + sii.FilePath + ".jpg"))
					{
						m_alImageFiles.RemoveAt(i);
						i = -1;
					}
				}
			}
		}

		/// <summary>
		/// Fills m_alImageFiles from the manifest for the selected tree node, or for the root node
		/// when none is selected, using the subfolder and sort options. It then drops missing files
		/// and gives the list to viewImage1. If either file object is null or the tree is empty,
		/// nothing changes and the previous list stays.
		/// </summary>
		private void LoadImageFileNames()
		{
			if ((m_OptionsFile != null) && (m_ManifestFile != null))
			{
				// Point viewImage control to current options
				viewImage1.OptionsFile = m_OptionsFile;

				// Retrieve list of image file names in current folder
				if (imageFolderTree1.Nodes.Count != 0)
				{
					m_ManifestFile.ImageFolderTree = imageFolderTree1;
					if (imageFolderTree1.SelectedNode == null)
					{
						m_alImageFiles = m_ManifestFile.GetImagesByFolder(
							imageFolderTree1.Nodes[0].FullPath, 
							m_OptionsFile.DisplaySubfolders, m_OptionsFile.DisplaySortMode);
					}
					else
					{
						m_alImageFiles = m_ManifestFile.GetImagesByFolder(
							imageFolderTree1.SelectedNode.FullPath, 
							m_OptionsFile.DisplaySubfolders, m_OptionsFile.DisplaySortMode);
					}

					// Validate image file names
					VerifyImageFiles();

					// Set new image file list in viewer control
					viewImage1.ImageFiles = m_alImageFiles;
					// The skip value from SetResolution goes along with each new list.
					viewImage1.SkipVal = m_nSkipVal;
				}
			}
		}

		/// <summary>
		/// Removes every image whose FilePath contains the name of a show with ViewShow false; the
		/// match is by substring. After each RemoveAt the index steps back by one so the entry that
		/// moved into its place is not skipped.
		/// </summary>
		private void RemoveUnviewedImages()
		{
			// Exclude subscribed slide shows that aren't set to "display images"
			if ((m_OptionsFile != null) && (m_OptionsFile.SlideShows != null))
			{
				// Check each slide show against the current list of images
				foreach (SlideShowDef ssd in m_OptionsFile.SlideShows)
				{
					if (!ssd.ViewShow)
					{
						for (int i = 0; i < m_alImageFiles.Count; i++)
						{
							SimpleImageInfo sii = (SimpleImageInfo) m_alImageFiles[i];
							if (sii.FilePath.Contains(ssd.Name))
							{
								m_alImageFiles.RemoveAt(i);
								i--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Thumbnails are fixed at 150 pixels, and the skip value is 1/16 of the viewer width: 1920
		/// * 0.0625 = 120 after truncation to int.
		/// </summary>
		private void SetResolution()
		{
			thumbnailView1.ThumbDim = 150;

			// Set skip value as 6.25% of picture width
			m_nSkipVal = (int) (viewImage1.Width * 0.0625f);
		}

		/// <summary>
		/// Checks the menu item for the current mode. The slide show disables the items that leave
		/// or change the show, and still images enable them again; the thumbnail and folder views
		/// leave the enabled state as it was.
		/// </summary>
		private void SetMenuChecks()
		{
			switch (m_uimode)
			{
				case UIMode.SlideShow:
					menuItemSlideShow.Checked = true;
					menuItemViewImages.Checked = false;
					menuItemViewThumbnails.Checked = false;
					menuItemViewImageFolders.Checked = false;
					menuItemSyncOptions.Checked = false;

					// Disable some menu items for password protected display reliability
					menuItemViewThumbnails.Enabled = false;
					menuItemViewImageFolders.Enabled = false;
					menuItemSyncOptions.Enabled = false;
					synchronizeToolStripMenuItem.Enabled = false;
					setAsDesktopBackgroundToolStripMenuItem.Enabled = false;
					break;
				case UIMode.ViewImage:
					menuItemSlideShow.Checked = false;
					menuItemViewImages.Checked = true;
					menuItemViewThumbnails.Checked = false;
					menuItemViewImageFolders.Checked = false;
					menuItemSyncOptions.Checked = false;

					// Asserts in case m_uimode set externally... that shouldn't happen, but....
					menuItemViewThumbnails.Enabled = true;
					menuItemViewImageFolders.Enabled = true;
					menuItemSyncOptions.Enabled = true;
					synchronizeToolStripMenuItem.Enabled = true;
					setAsDesktopBackgroundToolStripMenuItem.Enabled = true;
					break;
				case UIMode.Thumbnails:
					menuItemSlideShow.Checked = false;
					menuItemViewImages.Checked = false;
					menuItemViewThumbnails.Checked = true;
					menuItemViewImageFolders.Checked = false;
					menuItemSyncOptions.Checked = false;
					break;
				case UIMode.Folders:
					menuItemSlideShow.Checked = false;
					menuItemViewImages.Checked = false;
					menuItemViewThumbnails.Checked = false;
					menuItemViewImageFolders.Checked = true;
					menuItemSyncOptions.Checked = false;
					break;
			}
		}

		/// <summary>
		/// Moves the mode by nDiff, clamped to 0 through m_nNumModes, then shows that mode's view.
		/// The Choose methods pass target minus current, so the sign of nDiff tells where the
		/// change came from. In still images a positive nDiff copies the thumbnail selection; in
		/// thumbnails a negative one copies the viewer's index and a positive one reloads the
		/// folder. Nothing changes while the image list is empty.
		/// </summary>
		private void SetUIMode(int nDiff)
		{
			if (m_alImageFiles == null || m_alImageFiles.Count == 0)
			{
				return;
			}

			int v = (int) m_uimode;
			// Example: from value 3, Up gives 3 + 1 = 4, and a second Up stays at 4 after
			// clamping.
			v += nDiff;
			if (v > m_nNumModes)
			{
				v = m_nNumModes;
			}
			if (v < 0)
			{
				v = 0;
			}

			m_uimode = (UIMode) v;
			switch (m_uimode)
			{
				case UIMode.SlideShow:
					// The slide show covers all screens, hides the nav bar and the other views,
					// and turns on automatic transitions using the configured transition mode.
					SetMaximizedSize();
					toolStripNavBar.Visible = false;
					thumbnailView1.Visible = false;
					imageFolderTree1.Visible = false;
					viewImage1.OptionsFile = m_OptionsFile;
					viewImage1.Visible = true;
					viewImage1.BringToFront();
					viewImage1.AutoTransition = true;
					viewImage1.SlideShowTransitionMode = m_OptionsFile.SlideShowTransitionMode;
					break;
				case UIMode.ViewImage:
					SetNormalSize();
					toolStripNavBar.Visible = false;
					panelBlackCover.Visible = true;
					thumbnailView1.Visible = false;
					imageFolderTree1.Visible = false;
					viewImage1.OptionsFile = m_OptionsFile;
					viewImage1.Visible = true;
					// Still images use no transition and no automatic advance.
					viewImage1.AutoTransition = false;
					viewImage1.SlideShowTransitionMode = TransitionMode.None;
					viewImage1.BringToFront();

					// Display current thumbnail, if changing from thumbnail mode
					if (nDiff > 0)
					{
						viewImage1.CurrentImageIndex = thumbnailView1.CurrentImageIndex; 
					}
					break;
				case UIMode.Thumbnails:
					panelBlackCover.Visible = true;
					viewImage1.Visible = false;
					viewImage1.CursorHidden = false;
					imageFolderTree1.Visible = false;
					thumbnailView1.Visible = true;
					thumbnailView1.BringToFront();

					// If transition from ViewImage mode, just highlight current image in
					// Thumbnail mode. If transition from Tree mode, reload and highlight
					// first image in folder.
					if (nDiff < 0)
					{
						thumbnailView1.CurrentImageIndex = viewImage1.CurrentImageIndex;
					}
					else if (nDiff > 0)
					{
						LoadImageFileNames();
						thumbnailView1.ImageFiles = m_alImageFiles;
						// Coming from the folder tree, the grid restarts at the first image of the
						// newly loaded folder.
						thumbnailView1.CurrentImageIndex = 0;
					}

					// Reset thumbnail image list if there's a folder mismatch (i.e. the viewer
					// went directly from slide show mode to thumbnail mode).
					if (thumbnailView1.ImageFiles == null || thumbnailView1.ImageFiles.Count == 0)
					{
						thumbnailView1.ImageFiles = m_alImageFiles;
					}

					// The thumbnail and folder views show the nav bar; the other two views hide
					// it.
					toolStripNavBar.Visible = true;
					toolStripNavBar.BringToFront();
					break;
				case UIMode.Folders:
					panelBlackCover.Visible = true;
					viewImage1.Visible = false;
					viewImage1.CursorHidden = false;
					thumbnailView1.Visible = false;
					imageFolderTree1.Visible = true;
					imageFolderTree1.BringToFront();
					// Focus goes to the tree so arrow keys and Return act on folders at once.
					imageFolderTree1.Focus();
					toolStripNavBar.Visible = true;
					toolStripNavBar.BringToFront();
					break;
			}

			SetMenuChecks();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not paint background
		}

		/// <summary>
		/// Turns itself off and lifts the arrow block that ChooseViewImagesMode set, one designer
		/// interval of 1000 ms later.
		/// </summary>
		private void timerArrowDelay_Tick(object sender, System.EventArgs e)
		{
			timerArrowDelay.Enabled = false;
			m_bBlockKeyStroke = false;
		}


		/// <summary>
		/// Handles keys before the controls see them. Up and Down move one mode value up or down,
		/// except in the thumbnail and folder views, where the arrows belong to those controls.
		/// Return steps up one value from those two views. Escape ends a screen saver run, or
		/// otherwise steps out of a slide show and hides the form. Every key is still passed to the
		/// base handler afterwards.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Trap arrows in List View mode, so they don't key up or down in the thumbnail or the list
			if (!m_bBlockKeyStroke)
			{
				if (keyData == Keys.Up)
				{
					if (m_uimode != UIMode.Folders && m_uimode != UIMode.Thumbnails)
					{
						SetUIMode(1);
					}
				}
				if (keyData == Keys.Down)
				{
					if (m_uimode != UIMode.Folders && m_uimode != UIMode.Thumbnails)
					{
						SetUIMode(-1);
					}
				}
			}

			// Allow return key to leave folder mode
			if (keyData == Keys.Return)
			{
				if (m_uimode == UIMode.Folders || m_uimode == UIMode.Thumbnails)
				{
					// Each Return raises the mode value by one, so from the folder tree two
					// presses go through the grid to the still image.
					SetUIMode(1);
				}
			}

			// Allow escape key to restore window from full-screen mode
			if (keyData == Keys.Escape)
			{
				if (IsScreenSaverMode())
				{
					// In screen saver mode Escape ends the program in any view.
					ExitSimpleSlideShow();
				}
				else
				{
					if (m_uimode == UIMode.SlideShow)
					{
						// Steps the mode down one value before hiding, so restoring the window
						// does not return straight into the running slide show.
						SetUIMode(-1);
					}

					// Hide form
					HideSimpleSlideShow();
				}
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Runs the update check first, then asks the message loop to end; Application.Exit returns
		/// to the caller, so callers that must stop return straight after.
		/// </summary>
		public void ExitSimpleSlideShow()
		{
			UpdateChecker uc = new UpdateChecker();
			uc.CheckForUpdates(true, "SSSVIEW");

			Application.Exit();
		}

		/// <summary>
		/// Stores the selected folder path in the options and writes Options.xml to the application
		/// folder. This runs on every deactivation and on closing, so LoadManifestAndOptions can
		/// restore the last folder next time.
		/// </summary>
		private void SaveOptions()
		{
			// Save folder path to options file
			if (m_OptionsFile != null)
			{
				if (imageFolderTree1.SelectedNode != null)
				{
					m_OptionsFile.DisplayFolderPath = imageFolderTree1.SelectedNode.FullPath;
				}
				m_OptionsFile.SaveOptionsFile(m_strApplicationPath + "\\Options.xml");
			}
		}

		private void SimpleSlideShow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// TopMost is dropped before the options are saved and the form closes.
			ShowTaskBar();
			SaveOptions();
		}

		private void SimpleSlideShow_Deactivate(object sender, System.EventArgs e)
		{
			SaveOptions();
		}

		/// <summary>
		/// Target minus current: from value 1 the offset is 3, giving 4. The play button then takes
		/// its pause image, which ChooseViewImagesMode swaps back.
		/// </summary>
		public void ChooseSlideShowMode()
		{
			int v = (int) m_uimode;
			SetUIMode(4 - v);

			// Update button on toolbar
			toolStripButtonPlay.Image = global::SimpleSlideShowViewer.Properties.Resources.PauseCircle32;
			toolStripButtonPlay.ToolTipText = "View still images";
		}

		private void menuItemSlideShow_Click(object sender, System.EventArgs e)
		{
			ChooseSlideShowMode();
		}

		/// <summary>
		/// The offset 3 - v moves to value 3 from any mode. Arrow keys are blocked for one second
		/// first, so a repeated arrow press right after leaving the tree or grid does not carry the
		/// viewer straight into another mode.
		/// </summary>
		public void ChooseViewImagesMode()
		{
			// Block arrow keystrokes for a fraction of a second (to prevent arrow overshoot after choosing from tree or thumbnails)
			m_bBlockKeyStroke = true;
			timerArrowDelay.Enabled = true;

			int v = (int) m_uimode;
			SetUIMode(3 - v);

			// Update button on toolbar
			toolStripButtonPlay.Image = global::SimpleSlideShowViewer.Properties.Resources.PlayCircle32;
			toolStripButtonPlay.ToolTipText = "Play slide show";

		}

		private void menuItemViewImages_Click(object sender, System.EventArgs e)
		{
			ChooseViewImagesMode();
		}

		/// <summary>
		/// The offset 2 - v targets value 2; SetUIMode's sign rules decide whether the grid keeps
		/// the viewer's index or reloads the folder.
		/// </summary>
		public void ChooseThumbnailMode()
		{
			int v = (int) m_uimode;
			SetUIMode(2 - v);
		}

		private void menuItemViewThumbnails_Click(object sender, System.EventArgs e)
		{
			ChooseThumbnailMode();
		}

		/// <summary>
		/// The offset 1 - v targets value 1 from any mode.
		/// </summary>
		public void ChooseImageFoldersMode()
		{
			int v = (int) m_uimode;
			SetUIMode(1 - v);
		}

		private void menuItemViewImageFolders_Click(object sender, System.EventArgs e)
		{
			ChooseImageFoldersMode();
		}

		/// <summary>
		/// Hides the form to the tray. It stops automatic transitions, shows the cursor, sets
		/// m_bHideShow so Resize events while hidden skip relayout, and drops TopMost. The reminder
		/// balloon appears unless MinimizeInfo is set, and clicking that balloon sets it.
		/// </summary>
		public void HideSimpleSlideShow()
		{
			viewImage1.AutoTransition = false;
			viewImage1.CursorHidden = false;
			ShowInTaskbar = false;
			m_bHideShow = true;
			Hide();
			
			ShowTaskBar();
			if (!m_OptionsFile.MinimizeInfo)
			{
				notifyIconSSSViewer.ShowBalloonTip(10000, 
					"SimpleSlideShow is still running!", "SimpleSlideShow is still running and can synchronize " +
					"your slide shows in the background. Double click this " +
					"tray icon to open the program.\n\n" +
					"Click on this help box to prevent it from showing again.", ToolTipIcon.Info);
			}
		}

		/// <summary>
		/// The hidden flag is cleared before restoring, so the Resize caused by the Normal window
		/// state lays the form out again.
		/// </summary>
		public void ShowSimpleSlideShow()
		{
			m_bHideShow = false;

			// Restore window from minimized state
			WindowState = FormWindowState.Normal;

			// Re-show window
			Show();
			BringToFront();
			Focus();
		}

		/// <summary>
		/// Shows the settings dialog on the current options and manifest objects. On OK the options
		/// are read again from Options.xml; when the dialog reports RefreshNeeded, the tree and
		/// image list are rebuilt and both views go back to the first image. On cancel the
		/// in-memory options stay as they were.
		/// </summary>
		public void ProgramSettings()
		{
			Settings sets = new Settings();
			sets.OptionsFileObject = m_OptionsFile;
			sets.ManifestFileObject = m_ManifestFile;
			sets.ApplicationPath = m_strApplicationPath;
			sets.Owner = this;

			if (sets.ShowDialog() == DialogResult.OK)
			{
				// Refetch options
				m_OptionsFile = new OptionsFile(m_strApplicationPath + "\\Options.xml");

				// Change images, if the slide show list has changed
				if (sets.RefreshNeeded)
				{
					RefreshFolderTree();

					// Refresh thumbnail and display, if changes have affected viewable slide show list
					LoadImageFileNames();
					if (m_uimode == UIMode.Thumbnails)
					{
						thumbnailView1.ImageFiles = m_alImageFiles;
					}
					thumbnailView1.CurrentImageIndex = viewImage1.CurrentImageIndex = 0;
				}
			}
		}

		private void menuItemSyncOptions_Click(object sender, System.EventArgs e)
		{
			ProgramSettings();
		}

		/// <summary>
		/// Runs one SynchronizeDialog for each show with SyncShow set, in list order, and adds up
		/// their new-image counts. It then rebuilds the tree and image list and jumps to the first
		/// new image.
		/// </summary>
		public void Synchronize()
		{
			if (m_OptionsFile != null)
			{
				if (m_OptionsFile.SlideShows != null && m_OptionsFile.SlideShows.Count > 0)
				{
					int n = 0;
					int i = 0;
					int p = 0;
					int nShow = 0;
					string strFirstNewImagePath = "";

					// The first pass counts the shows to sync, so the loop below can tell which
					// dialog is the last.
					for (i=0; i<m_OptionsFile.SlideShows.Count; i++)
					{
						SlideShowDef ssd = (SlideShowDef) m_OptionsFile.SlideShows[i];
						if (ssd.SyncShow)
						{
							n++;
						}
					}

					for (i=0; i<m_OptionsFile.SlideShows.Count; i++)
					{
						SlideShowDef ssd = (SlideShowDef) m_OptionsFile.SlideShows[i];
						if (ssd.SyncShow)
						{
							SynchronizeDialog synch = new SynchronizeDialog();
							synch.ManifestFileObject = m_ManifestFile;
							synch.OptionsFileObject = m_OptionsFile;
							synch.ApplicationPath = m_strApplicationPath;
							synch.SSSManagerPath = m_strManagerPath;
							synch.SlideShowDefObject = ssd;

							// Pass screen size to the dialog
							synch.ClientWidth = Screen.PrimaryScreen.Bounds.Width;
							synch.ClientHeight = Screen.PrimaryScreen.Bounds.Height;

							nShow++;
							// Every dialog but the last closes by itself: with three shows synced
							// by hand, the first two close and the third stays open. A
							// timer-started run closes all of them.
							if (nShow < n || m_bAutoSyncing)
							{
								synch.AutoClose = true;
							}
							else
							{
								synch.AutoClose = false;
							}

							// If program is hidden or forced synch, automatic close the form from here
							if (!Visible || IsScreenSaverMode())
							{
								synch.RunMinimized = true;
								synch.AutoClose = true;
							}

							// ShowDialog blocks until each dialog closes, so the shows are synced
							// one after another.
							synch.ShowDialog();

							p += synch.NewImageCount;
							if (synch.FirstNewImagePath.Length != 0)
							{
								// Kept from the last show that reported one, so with several shows
								// the jump goes to the first new image of the last show that had
								// new images.
								strFirstNewImagePath = synch.FirstNewImagePath;
							}
						}
					}

					// Refresh screen
					RefreshFolderTree();
					LoadImageFileNames();
					if (m_uimode == UIMode.Thumbnails)
					{
						thumbnailView1.ImageFiles = m_alImageFiles;
					}
					thumbnailView1.CurrentImageIndex = viewImage1.CurrentImageIndex = 0;

					// Exactly 1 gives the singular text, and 5 gives "You have 5 new pictures!".
					// BalloonTipClicked looks for "new picture" in this text to decide whether to
					// open the window.
					if (p > 0)
					{
						// Show synch result in balloon tip
						if (p == 1)
						{
							notifyIconSSSViewer.ShowBalloonTip(10000, 
								"SimpleSlideShow", "You have 1 new picture!", ToolTipIcon.Info);
						}
						else
						{
							notifyIconSSSViewer.ShowBalloonTip(10000, 
								"SimpleSlideShow", "You have " + p.ToString() + " new pictures!", ToolTipIcon.Info);
						}

						// Jump to new image
						// FindImageIndex gives the place in the manifest's Images; the image's place
						// in the list on screen is taken from it.
						int nNewImage = m_ManifestFile.FindImageIndex(strFirstNewImagePath);
						thumbnailView1.CurrentImageIndex = viewImage1.CurrentImageIndex = (nNewImage == -1) ? -1 : m_alImageFiles.IndexOf(m_ManifestFile.Images[nNewImage]);
						// -1 means the path is not in the current list, so both views fall back
						// to the first image.
						if (viewImage1.CurrentImageIndex == -1)
						{
							thumbnailView1.CurrentImageIndex = viewImage1.CurrentImageIndex = 0;
						}
					}
				}
			}

			// The flag is reset here, also when there is no show to synchronize, so only the run
			// started by the timer closes every dialog automatically.
			m_bAutoSyncing = false;
		}

		private void synchronizeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Synchronize();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			HideSimpleSlideShow();
		}

		/// <summary>
		/// Lays out again only after Load has enabled resizing, and only while the form is not
		/// hidden in the tray.
		/// </summary>
		private void SimpleSlideShow_Resize(object sender, System.EventArgs e)
		{
			if (!m_bHideShow && m_bCanResize)
			{
				LayoutControlsAndLoadImages(m_strApplicationPath);
			}
		}

		/// <summary>
		/// Decodes the key with PhotoSyncer.GetK(). An evaluation key updates g_nEvalDays. A
		/// permanent key counts only if its Application contains SSSVIEW, and then it sets
		/// g_strRegisteredTo. Either kind copies non-empty key data into m_strKeyData. Every
		/// failure returns Invalid, with a message box unless bSilent is true.
		/// </summary>
		private PhotoSyncType ValidateLicense(string strLicenseKey, bool bSilent)
		{
			PhotoSync key = new PhotoSync(strLicenseKey, PhotoSyncer.GetK());
			if (key.Status == "OK" && key.PhotoSyncType != PhotoSyncType.Invalid)
			{
				if (key.PhotoSyncType == PhotoSyncType.Eval)
				{
					g_nEvalDays = key.EDR;
					if (key.Data.Length != 0)
					{
						m_strKeyData = key.Data;
					}
					return PhotoSyncType.Eval;
				}
				else
				{
					if (key.Application.IndexOf("SSSVIEW") == -1)
					{
						if (!bSilent)
						{
							MessageBox.Show(this, "The license key you entered is not a valid key for the SimpleSlideShow Viewer.");
						}
						return PhotoSyncType.Invalid;
					}
					else
					{
						g_strRegisteredTo = key.Binding;
						if (key.Data.Length != 0)
						{
							m_strKeyData = key.Data;
						}
						return PhotoSyncType.Perm;
					}
				}
			}
			else if (key.Status != "OK" || key.PhotoSyncType == PhotoSyncType.Invalid)
			{
				if (!bSilent)
				{
					MessageBox.Show(this, "The SimpleSlideShow license key you entered is not valid.");
				}
				return PhotoSyncType.Invalid;
			}

			return PhotoSyncType.Invalid;
		}

		/// <summary>
		/// Creates the registry path if needed and stores the startup folder as ApplicationPath and
		/// the key as RegKey; in this class it is the only writer of ApplicationPath, which screen
		/// saver mode reads back. The key then goes to the Work call: a result with either marker
		/// text blanks the stored key, shows an error and exits, and exceptions from that call are
		/// ignored. If the path can't be opened, an error is shown and the program exits.
		/// </summary>
		private void SaveLicenseRegistrySetting(string strKey)
		{
			RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
			if (regSoftware != null)
			{
				RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
				if (regOwner != null)
				{
					RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Viewer");
					if (regApp != null)
					{
						regApp.SetValue("ApplicationPath", Application.StartupPath);
						regApp.SetValue("RegKey", strKey);

						try
						{
							com.pridavik.reg.Metaphor m = new com.pridavik.reg.Metaphor();
							string strResult = m.Work(strKey);
							if (strResult.Length != 0)
							{
								if (strResult.IndexOf("---PLEASECALL---") != -1)
								{
									regApp.SetValue("RegKey", "");
									MessageBox.Show(this, "There is a problem with this SimpleSlideShow registration key.\nPlease contact SimpleSlideShow customer support at " + 
										"http://www.photoviewer.example." , "Key error", 
										MessageBoxButtons.OK, MessageBoxIcon.Error);
									ExitSimpleSlideShow();
								}

								// Special 'calling home'
								if (strResult.IndexOf("---ILLEGALKEY---") != -1)
								{
									regApp.SetValue("RegKey", "");
									MessageBox.Show(this, "There is an illegal SimpleSlideShow registration key.\nThe SimpleSlideShow Viewer cannot continue." , 
										"Illegal Key", MessageBoxButtons.OK, MessageBoxIcon.Error);
									ExitSimpleSlideShow();
								}
							}
						}
						catch
						{
						}

						return;
					}
				}
			}

			MessageBox.Show(this, "The SimpleSlideShow Viewer is unable to access the Windows registry and cannot continue.\nPlease make sure your user account has permission to access the registry.", "Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			ExitSimpleSlideShow();
		}

		/// <summary>
		/// Reads the manager's ApplicationPath from the current user's registry, creating the
		/// subkeys if absent. It returns an empty string when the value is not set, which
		/// LoadManifestAndOptions treats as no manager.
		/// </summary>
		private string GetSimpleSlideShowManagerPath()
		{
			RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
			if (regSoftware != null)
			{
				RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
				if (regOwner != null)
				{
					RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Manager");
					if (regApp != null)
					{
						string strlicenseKey = (string) regApp.GetValue("ApplicationPath");
						if (strlicenseKey != null)
						{
							return strlicenseKey;
						}
					}
				}
			}

			return "";
		}

		private string GetSimpleSlideShowViewerPath()
		{
			return GetSimpleSlideShowViewerRegistryKeyData("ApplicationPath");
		}

		/// <summary>
		/// Reads a named string value from the viewer's registry subkey; an exception and a missing
		/// value both give an empty string.
		/// </summary>
		private string GetSimpleSlideShowViewerRegistryKeyData(string strKey)
		{
			try
			{
				RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
				if (regSoftware != null)
				{
					RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
					if (regOwner != null)
					{
						RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Viewer");
						if (regApp != null)
						{
							string strlicenseKey = (string) regApp.GetValue(strKey);
							if (strlicenseKey != null)
							{
								return strlicenseKey;
							}
						}
					}
				}
			}
			catch
			{
			}

			return "";
		}

		/// <summary>
		/// Writes a string value under the viewer's registry subkey and ignores any failure.
		/// </summary>
		private void SetSimpleSlideShowViewerRegistryKeyData(string strKey, string strValue)
		{
			try
			{
				RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
				if (regSoftware != null)
				{
					RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
					if (regOwner != null)
					{
						RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Viewer");
						if (regApp != null)
						{
							regApp.SetValue(strKey, strValue);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns RegKey for the given application subkey, or null when that value is not set. If
		/// the Software key can't be opened, it shows a fatal error, starts the exit and returns an
		/// empty string.
		/// </summary>
		private string GetKeyFromRegistry(string strApp)
		{
			RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
			if (regSoftware != null)
			{
				RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
				if (regOwner != null)
				{
					RegistryKey regApp = regOwner.CreateSubKey(strApp);
					if (regApp != null)
					{
						return (string) regApp.GetValue("RegKey");
					}
				}
			}

			MessageBox.Show(this, "The SimpleSlideShow Viewer is unable to access the Windows registry and cannot continue.\nPlease make sure your user account has permission to access the registry.", "Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			ExitSimpleSlideShow();

			return "";
		}

		/// <summary>
		/// A manager key is used only if it is permanent; otherwise the viewer's own key is tried,
		/// with messages shown. If neither is valid, a new evaluation key is built and saved. An
		/// evaluation result then offers the Evaluation dialog outside screen saver mode, where a
		/// pasted permanent key is saved and returned at once. The window title shows the
		/// evaluation state.
		/// </summary>
		private PhotoSyncType ValidateLicenseRegistrySettings()
		{
			RegistryKey regSoftware = Registry.CurrentUser.OpenSubKey("Software", true);
			if (regSoftware != null)
			{
				RegistryKey regOwner = regSoftware.CreateSubKey("Zenvotec Family Industry");
				if (regOwner != null)
				{
					RegistryKey regApp = regOwner.CreateSubKey("SimpleSlideShow Viewer");
					if (regApp != null)
					{
						string strlicenseKey = GetKeyFromRegistry("SimpleSlideShow Manager");

						// Prefer SimpleSlideShow Manager license over SimpleSlideShow Viewer license
						PhotoSyncType ptKeyStatus = PhotoSyncType.Perm;
						ptKeyStatus = PhotoSyncType.Invalid;

						// The manager key is checked silently, so an evaluation or bad manager key
						// shows no message.
						if (strlicenseKey != null && strlicenseKey.Length > 0)
						{
							ptKeyStatus = ValidateLicense(strlicenseKey, true);
							if (ptKeyStatus == PhotoSyncType.Perm)
							{
								return ptKeyStatus;
							}
						}

						// Fall back, but don't complain if fails
						strlicenseKey = GetKeyFromRegistry("SimpleSlideShow Viewer");
						ptKeyStatus = PhotoSyncType.Invalid;
						if (strlicenseKey != null && strlicenseKey.Length > 0)
						{
							ptKeyStatus = ValidateLicense(strlicenseKey, false);
						}

						if (ptKeyStatus == PhotoSyncType.Invalid)
						{
							// Eval EDR is 3,000 days (8+ year evaluation period, practically stealing, but essentially ensures expiration won't happen)
							PhotoSync p = new PhotoSync();
							p.Application = "SSSVIEW";
							p.PhotoSyncType = SimpleSlideShowSync.PhotoSyncType.Eval;
							p.EB = DateTime.Now;
							g_nEvalDays = 3000;
							p.ED = g_nEvalDays;
							p.K = PhotoSyncer.GetK();
							p.PhotoType();
							// The new evaluation key, taken from p.EL, goes to the registry as
							// RegKey, so the next start validates it instead of building another.
							SaveLicenseRegistrySetting(p.EL);
							ptKeyStatus = PhotoSyncType.Eval;
						}

						if (ptKeyStatus == PhotoSyncType.Eval)
						{
							// Do not show during screen saver mode (because of screen real estate)
							if (!IsScreenSaverMode())
							{
								Evaluation dlg = new Evaluation();
								dlg.EvalDays = g_nEvalDays;
								if (dlg.ShowDialog() == DialogResult.OK)
								{
									PhotoSyncType ptResult = ValidateLicense(dlg.KeyString, false);
									if (ptResult == PhotoSyncType.Perm)
									{
										SaveLicenseRegistrySetting(dlg.KeyString);
										MessageBox.Show("Thank you for registering SimpleSlideShow!",
											"Registration complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
										m_bJustRegistered = true;
										Text = "SimpleSlideShow Viewer";
										return PhotoSyncType.Perm;
									}
									else if (ptResult == PhotoSyncType.Eval && m_strKeyData.Length != 0)
									{
										// An evaluation key that carries show data also counts as
										// just registered, so Load goes on to ingest that show.
										m_bJustRegistered = true;
									}
								}
							}

							// Reached for every evaluation result that the dialog did not upgrade
							// to a permanent key.
							Text = "SimpleSlideShow Viewer" + 
								" - Evaluation version - Visit www.photoviewer.example to purchase";
						}

						return ptKeyStatus;
					}
				}
			}

			MessageBox.Show(this, "The SimpleSlideShow Viewer is unable to access the Windows registry and cannot continue.\nPlease make sure your user account has permission to access the registry.", "Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			ExitSimpleSlideShow();
			return PhotoSyncType.Invalid;
		}

		/// <summary>
		/// Parses strSSD into a SlideShowDef and adds it to the options when its name lacks ERROR
		/// and no equal show exists. With bStartup true, the add is skipped unless a key was
		/// accepted in this run. The first show in the list opens the getting-started dialog; later
		/// ones get a message box.
		/// </summary>
		private void IngestSlideShowDefinition(string strSSD, bool bStartup, bool bEncryptedPassword)
		{
			// Interpret definition
			SlideShowDef ssd = new SlideShowDef(strSSD, bEncryptedPassword);

			// Attempt to add to slide show list
			if ((!ssd.Name.Contains("ERROR")) && (!m_OptionsFile.DoesSlideShowExist(ssd)))
			{
				// Wait until registration check to ingest slide show (if set to run on Windows startup)
				if (bStartup && !m_bJustRegistered)
				{
					return;
				}

				m_OptionsFile.AddSlideShow(ssd);
				// A count of 1 after the add means this is the user's first show.
				if (m_OptionsFile.SlideShows.Count == 1)
				{
					viewImage1.CursorHidden = false;
					GetStarted gs = new GetStarted();
					gs.Owner = this;
					gs.ShowName = ssd.DisplayName;
					gs.ShowDialog();
				}
				else
				{
					if (viewImage1.CursorHidden)
					{
						// The hidden cursor is shown again so the user can click the message box.
						Cursor.Show();
					}
					MessageBox.Show("A new subscription to the \"" + ssd.DisplayName + "\" slide show has been added.\nClick the Sync button to get new photos!", 
						"New slide show subscription", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		private void toolStripButtonExit_Click(object sender, System.EventArgs e)
		{
			HideSimpleSlideShow();
		}

		private void toolStripButtonPlay_Click(object sender, System.EventArgs e)
		{
			ChooseViewImagesMode();
		}

		private void toolStripButtonThumbnails_Click(object sender, System.EventArgs e)
		{
			ChooseThumbnailMode();
		}

		private void toolStripButtonFolders_Click(object sender, System.EventArgs e)
		{
			ChooseImageFoldersMode();
		}

		private void toolStripButtonSync_Click(object sender, System.EventArgs e)
		{
			Synchronize();
		}

		private void toolStripButtonSettings_Click(object sender, System.EventArgs e)
		{
			ProgramSettings();
		}

		private void openSimpleSlideShowToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ShowSimpleSlideShow();
		}

		private void exitSimpleSlideShowToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ExitSimpleSlideShow();
		}

		private void notifyIconSSSViewer_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ShowSimpleSlideShow();
		}

		/// <summary>
		/// In preview mode it redraws the preview and exits once the host window is hidden;
		/// otherwise it checks whether an auto-sync is due.
		/// </summary>
		private void timerAutoSync_Tick(object sender, System.EventArgs e)
		{
			if (m_bScreenSaverPreviewMode)
			{
				// Check to see if preview window is visible; if not, exit
				if (!IsWindowVisible(m_parentHwnd))
				{
					// Image viewer is not visible, exit
					ExitSimpleSlideShow();
					return;
				}

				RECT rc;
				rc = new RECT();
				
				// Animate preview graphic of a few different types
				PointF ptfImg = new PointF(1, 1);
				// The host's client size is used to center each icon: a 152 by 112 preview puts a
				// 48-pixel icon at 76 - 24 = 52, 56 - 24 = 32.
				GetClientRect(m_parentHwnd, ref rc);

				using (Graphics g = Graphics.FromHwnd(m_parentHwnd))
				{
					using (Font fnt = new Font("Trebuchet MS", 10f, FontStyle.Bold))
					{ 
						using (SolidBrush brs = new SolidBrush(Color.White))
						{
							g.Clear(Color.Black);
							g.DrawString("SimpleSlideShow", fnt, brs, ptfImg);
							// A missing resource throws; the exception is dropped, so that frame
							// shows only the title text.
							try
							{
								ComponentResourceManager resources = null;

								switch (m_nCurrentPreviewGraphic)
								{
									case 0:
										resources = new ComponentResourceManager(typeof(ViewImage));
										using (Bitmap bmp = (Bitmap) resources.GetObject("AppIcon2_48")) g.DrawImage(bmp, (rc.right-rc.left)/2-24, (rc.bottom-rc.top)/2-24);
										break;
									case 1:
										resources = new ComponentResourceManager(typeof(ViewImage));
										using (Bitmap bmp = (Bitmap) resources.GetObject("SyncIcon64")) g.DrawImage(bmp, (rc.right-rc.left)/2-32, (rc.bottom-rc.top)/2-32);
										break;
									case 2:
										resources = new ComponentResourceManager(typeof(ViewImage));
										using (Bitmap bmp = (Bitmap) resources.GetObject("AppIcon48")) g.DrawImage(bmp, (rc.right-rc.left)/2-24, (rc.bottom-rc.top)/2-24);
										break;
								}
							}
							catch
							{
							}

							// Cycles 0, 1, 2, 0, so each graphic stays up for one tick.
							m_nCurrentPreviewGraphic++;
							if (m_nCurrentPreviewGraphic > 2)
							{
								m_nCurrentPreviewGraphic = 0;
							}
						}
					}
				}

				// Exit from here
				return;
			}

			// Check to see if it is time to auto-sync
			if (m_OptionsFile.AutoSync)
			{
				bool bSyncOkay = false;

				// Check for synch on daily timer
				if (m_OptionsFile.SyncDaily)
				{
					// Daily rule: a sync is due once the time of day passes SyncTime and the last
					// sync was on an earlier date. With SyncTime 08:00 and the last sync yesterday
					// at 09:00, a tick at 08:05 starts one.
					DateTime dt = DateTime.Now;
					if (dt.TimeOfDay > m_OptionsFile.SyncTime.TimeOfDay)
					{
						// See if last synch operation was yesterday or earlier
						if (m_OptionsFile.LastSyncDateTime.Date < DateTime.Now.Date)
						{
							bSyncOkay = true;
						}
					}
				}

				// Check for synch hourly
				if (!m_OptionsFile.SyncDaily && DateTime.Now.Hour > m_OptionsFile.LastSyncDateTime.Hour)
				{
					// Hourly rule: a sync is due when the current hour number is past the last
					// sync's hour; a last sync at 14:30 makes a tick at 15:00 start one.
					bSyncOkay = true;
				}
			
				// After midnight, in hourly mode only: daily mode waits for SyncTime.
				if (!m_OptionsFile.SyncDaily && m_OptionsFile.LastSyncDateTime.Date < DateTime.Now.Date)
				{
					bSyncOkay = true;
				}

				if (bSyncOkay)
				{
					// LastSyncDateTime is saved before syncing, so ticks that come while the sync
					// dialogs run find nothing due and don't start a second run.
					m_bAutoSyncing = true;
					m_OptionsFile.LastSyncDateTime = DateTime.Now;
					m_OptionsFile.SaveOptionsFile(m_strApplicationPath + "\\Options.xml");
					Synchronize();
				}
			}
		}

		private void aboutSimpleSlideShowToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			About abt = new About();
			// TopMost lets the About dialog show above the full-screen form.
			abt.TopMost = true;
			abt.ShowDialog();
		}

		private void gettingStartedToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			GetStarted gs = new GetStarted();
			gs.Owner = this;
			gs.ShowDialog();
		}

		private void helpOnTheWebToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Process.Start("http://www.photoviewer.example/support.aspx");
		}

		private void notifyIconSSSViewer_BalloonTipClicked(object sender, System.EventArgs e)
		{
			// The text tells the two balloons apart: the sync result mentions new pictures and the
			// hide reminder does not.
			if (notifyIconSSSViewer.BalloonTipText.Contains("new picture"))
			{
				// User wants to see the new pictures
				ShowSimpleSlideShow();
			}
			else
			{
				// Don't show balloon again
				m_OptionsFile.MinimizeInfo = true;
			}
		}

		private void SimpleSlideShow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key on the form ends a screen saver run when the options say to stop on a key
			// press.
			if (IsScreenSaverMode() && m_OptionsFile.StopSSOnKeyPress)
			{
				ExitSimpleSlideShow();
			}
		}

		/// <summary>
		/// Win32 imports used by the screen saver preview and by the wallpaper command.
		/// </summary>
		[DllImport("user32.dll")]
		static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.DLL")]
		private static extern bool IsWindowVisible(IntPtr hWnd); 

		[DllImport("user32.dll")]
		private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

		/// <summary>
		/// Copies the selected image to Wallpaper.bmp in the startup folder and makes it the
		/// desktop wallpaper. In the thumbnail view the grid's selection is used, otherwise the
		/// viewer's current index. Any failure, including a viewer index of -1, ends in the one
		/// error box.
		/// </summary>
		private void setAsDesktopBackgroundToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strFilePath = "";
				if (m_uimode == UIMode.Thumbnails && thumbnailView1.CurrentImageIndex != -1)
				{
					// Working with thumbnail view

					strFilePath += thumbnailView1.RootPath;
					SimpleImageInfo sii = (SimpleImageInfo) thumbnailView1.ImageFiles[thumbnailView1.CurrentImageIndex];
					strFilePath += sii.FilePath + ".jpg";
				}
				else
				{
					// Working with slide show mode

					strFilePath += thumbnailView1.RootPath;
					// thumbnailView1.RootPath is set equal to viewImage1.RootPath in
					// LoadManifestAndOptions, so it serves both branches.
					SimpleImageInfo sii = (SimpleImageInfo) viewImage1.ImageFiles[viewImage1.CurrentImageIndex];
					strFilePath += sii.FilePath + ".jpg";
				}

				// Make bitmap out of current image
				// Read through a stream: GDI+ does not get Mono's backslash path mapping.
				Bitmap bmDesktop = new Bitmap(new MemoryStream(File.ReadAllBytes(strFilePath)));
				// The image is written as BMP before the system call, which receives that file's
				// path.
				using (FileStream fsWallpaper = File.Create(Application.StartupPath + "\\Wallpaper.bmp")) bmDesktop.Save(fsWallpaper, ImageFormat.Bmp);
				bmDesktop.Dispose();

				// Set wallpaper style registry keys to point to new file
				SetWallpaperStyle();

				// Re-format bitmap for current screen resolutions
				SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, Application.StartupPath +
					"\\Wallpaper.bmp", SPIF_SENDWININICHANGE | SPIF_UPDATEINIFILE);
			}
			catch
			{
				MessageBox.Show("The desktop background could not be set.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sets both values to 0, which Windows reads as a centered, untiled wallpaper. OpenSubKey
		/// gives null when the key can't be opened, and the caller's catch then reports the
		/// failure.
		/// </summary>
		private static void SetWallpaperStyle()
		{
			// Get wallpaper style/type
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
			key.SetValue("TileWallpaper", "0");
			key.SetValue("WallpaperStyle", "0");
			key.Close();
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// The wallpaper command needs a current image, so it is disabled while the folder tree
			// is shown.
			if (m_uimode == UIMode.Folders)
			{
				setAsDesktopBackgroundToolStripMenuItem.Enabled = false;
			}
			else
			{
				setAsDesktopBackgroundToolStripMenuItem.Enabled = true;
			}
		}

		/// <summary>
		/// Looks on the clipboard for a show definition between ShowDef tags, or else for a license
		/// key between key markers, and consumes whichever it finds. It runs at load and on every
		/// activation, so copying either one and switching to the window is enough.
		/// </summary>
		private void CheckClipboard()
		{
			// Check for key on clipboard
			if (Clipboard.ContainsText())
			{
				string strKey = Clipboard.GetText();

				// Ticket #207: Handle literal LT and GT tags (usually if manually pasted into Notepad)
				strKey = strKey.Replace("&lt;", "<");
				strKey = strKey.Replace("&gt;", ">");

				// Look for SSD definition
				int start = strKey.IndexOf("<ShowDef>", StringComparison.InvariantCultureIgnoreCase);
				int end = strKey.IndexOf("</ShowDef>", StringComparison.InvariantCultureIgnoreCase);
				if (start != -1 && end != -1)
				{
					// Extract SSD
					Clipboard.Clear();
					// 10 is the length of </ShowDef>, so the cut keeps the closing tag: start 5
					// and end 40 give a 45-character substring ending at index 49.
					strKey = strKey.Substring(start, end + 10 - start);

					// Introduce new slide show to Options.xml file
					IngestSlideShowDefinition(strKey, false, true);
				}
				else
				{
					// Look for 'poorly formed' registration keys, especially from post-synchronization
					strKey = strKey.Replace("\r\n", "");
					// Line breaks and spaces are removed, but the two marker phrases are
					// hyphenated first so their inner space survives, then restored: BEGIN KEY
					// becomes BEGIN-KEY and back.
					strKey = strKey.Replace("BEGIN KEY", "BEGIN-KEY");
					strKey = strKey.Replace("END KEY", "END-KEY");
					strKey = strKey.Replace(" ", "");
					strKey = strKey.Replace("BEGIN-KEY", "BEGIN KEY");
					strKey = strKey.Replace("END-KEY", "END KEY");
					start = strKey.IndexOf("---BEGIN KEY---");
					end = strKey.IndexOf("---END KEY---");
					if (start != -1 && end != -1)
					{
						// Extract registration key
						Clipboard.Clear();
						// 13 is the length of ---END KEY---, so the closing marker is kept.
						strKey = strKey.Substring(start, end + 13 - start);
						PhotoSyncType ptKeyStatus = ValidateLicense(strKey, true);
						// A key is acted on only when it is valid and carries show data; a
						// permanent one is also saved to the registry and marks the run as
						// registered.
						if (ptKeyStatus != PhotoSyncType.Invalid && m_strKeyData.Length != 0)
						{
							if (ptKeyStatus == PhotoSyncType.Perm)
							{
								m_bJustRegistered = true;
								SaveLicenseRegistrySetting(strKey);
							}

							IngestSlideShowDefinition(m_strKeyData, false, false);
						}
						// The key data is cleared whatever the result, so it is not ingested again
						// later.
						m_strKeyData = "";
					}
				}
			}
		}

		private void SimpleSlideShow_Activated(object sender, System.EventArgs e)
		{
			CheckClipboard();
		}
	}
}
