using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Shows the current image of ImageFiles scaled to fit on black, steps through the images
	/// (previous/next, or by itself in slide show mode) and offers the nav bar's buttons inside
	/// NavBarRect while in still image mode.
	/// </summary>
	public class ViewImage : System.Windows.Forms.UserControl
	{
		// Nav bar buttons, in the order of the form's tool strip
		const int NAV_SETTINGS = 0;
		const int NAV_SYNC = 1;
		const int NAV_FOLDERS = 2;
		const int NAV_THUMBNAILS = 3;
		const int NAV_PLAY = 4;
		const int NAV_PREVIOUS = 5;
		const int NAV_NEXT = 6;
		const int NAV_EXIT = 7;

		/// <summary>
		/// Left margins of the eight buttons, as in the form's tool strip.
		/// </summary>
		static readonly int[] m_anNavMargins = new int[] { 6, 7, 7, 1, 8, 1, 1, 1 };
		static readonly string[] m_astrNavTips = new string[] { "SimpleSlideShow settings", "Synchronize",
			"View image folders", "View thumbnails", "Play slide show", "Previous image", "Next image", "Hide SimpleSlideShow" };
		const int m_nNavButtonWidth = 36;
		const int m_nNavButtonHeight = 45;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerAutoTransition;
		private System.Windows.Forms.Timer timerTransitionStep;

		private ArrayList m_alImageFiles = null;
		private string m_strRootPath = "";
		private int m_nCurrentImageIndex = -1;
		private int m_nSkipVal = 6;
		private bool m_bAutoTransition = false;
		private TransitionMode m_SlideShowTransitionMode = TransitionMode.Unknown;
		private OptionsFile m_OptionsFile = null;
		private bool m_bCursorHidden = false;
		private bool m_bScreenSaverMode = false;
		private Rectangle[] m_arrcScreens = null;
		private Rectangle m_rectNavBar = new Rectangle(0, 0, 210, 48);

		// The current image drawn at the control's size, and which image and size it was drawn for
		private Bitmap m_bmpCurrent = null;
		private int m_nRenderedIndex = -1;
		private Size m_sizeRendered = Size.Empty;

		// Slide transition: the incoming image and how far it has come in
		private Bitmap m_bmpNext = null;
		private int m_nNextIndex = -1;
		private int m_nSlideOffset = 0;

		// Nav bar state
		private bool m_bNavBarVisible = false;
		private int m_nHotButton = -1;
		private Image[] m_aimgNavButtons = new Image[8];
		private Image m_imgNavBackground = null;

		// Screen saver: where the mouse was first seen
		private Point m_ptScreenSaverMouse = Point.Empty;
		private bool m_bScreenSaverMouseSeen = false;

		public ViewImage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);

			LoadNavBarImages();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (m_bmpCurrent != null)
				{
					m_bmpCurrent.Dispose();
				}
				if (m_bmpNext != null)
				{
					m_bmpNext.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerAutoTransition = new System.Windows.Forms.Timer(this.components);
			this.timerTransitionStep = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerAutoTransition
			// 
			this.timerAutoTransition.Interval = 5000;
			this.timerAutoTransition.Tick += new System.EventHandler(this.timerAutoTransition_Tick);
			// 
			// timerTransitionStep
			// 
			this.timerTransitionStep.Interval = 20;
			this.timerTransitionStep.Tick += new System.EventHandler(this.timerTransitionStep_Tick);
			// 
			// ViewImage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.Name = "ViewImage";
			this.Size = new System.Drawing.Size(268, 242);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewImage_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ViewImage_MouseDown);
			this.MouseLeave += new System.EventHandler(this.ViewImage_MouseLeave);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ViewImage_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// List of SimpleImageInfo to show. A current index outside the new list goes to the first image.
		/// </summary>
		public ArrayList ImageFiles
		{
			get { return m_alImageFiles; }
			set
			{
				m_alImageFiles = value;
				StopTransition();
				if (m_alImageFiles != null && m_alImageFiles.Count > 0 &&
					(m_nCurrentImageIndex < 0 || m_nCurrentImageIndex >= m_alImageFiles.Count))
				{
					m_nCurrentImageIndex = 0;
				}

				// The files may differ even where the index stays, so draw again
				m_nRenderedIndex = -1;
				Invalidate();
			}
		}

		public string RootPath
		{
			get { return m_strRootPath; }
			set 
			{
				m_strRootPath = value;
				m_nRenderedIndex = -1;
				Invalidate();
			}
		}

		public int CurrentImageIndex
		{
			get { return m_nCurrentImageIndex; }
			set
			{
				StopTransition();
				m_nCurrentImageIndex = value;
				Invalidate();

				// Restart the wait, so a picked image stays its full time in a slide show
				if (timerAutoTransition.Enabled)
				{
					timerAutoTransition.Enabled = false;
					timerAutoTransition.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Pixels the next image moves in per step of a slide transition.
		/// </summary>
		public int SkipVal
		{
			get { return m_nSkipVal; }
			set { m_nSkipVal = value; }
		}

		/// <summary>
		/// When set, the images advance by themselves (slide show) and the cursor is hidden until
		/// the mouse moves; clearing it shows the cursor again.
		/// </summary>
		public bool AutoTransition
		{
			get { return m_bAutoTransition; }
			set
			{
				m_bAutoTransition = value;
				timerAutoTransition.Enabled = value;
				if (value)
				{
					m_bNavBarVisible = false;
					m_nHotButton = -1;
					CursorHidden = true;
				}
				else
				{
					StopTransition();
					CursorHidden = false;
				}
				Invalidate();
			}
		}

		public TransitionMode SlideShowTransitionMode
		{
			get { return m_SlideShowTransitionMode; }
			set { m_SlideShowTransitionMode = value; }
		}

		public OptionsFile OptionsFile
		{
			get { return m_OptionsFile; }
			set { m_OptionsFile = value; }
		}

		public bool CursorHidden
		{
			get { return m_bCursorHidden; }
			set
			{
				if (value != m_bCursorHidden)
				{
					if (value)
					{
						Cursor.Hide();
					}
					else
					{
						Cursor.Show();
					}
				}
				m_bCursorHidden = value;
			}
		}

		/// <summary>
		/// When set, moving or clicking the mouse ends the program (screen saver).
		/// </summary>
		public bool ScreenSaverMode
		{
			get { return m_bScreenSaverMode; }
			set
			{
				m_bScreenSaverMode = value;
				m_bScreenSaverMouseSeen = false;
			}
		}

		public Rectangle[] AllScreens
		{
			get { return m_arrcScreens; }
			set { m_arrcScreens = value; }
		}

		/// <summary>
		/// Where the nav bar's buttons are offered, in this control's coordinates.
		/// </summary>
		public Rectangle NavBarRect
		{
			get { return m_rectNavBar; }
			set 
			{
				m_rectNavBar = value;
				Invalidate();
			}
		}

		private SimpleSlideShow ParentSlideShow
		{
			get { return Parent as SimpleSlideShow; }
		}

		private void LoadNavBarImages()
		{
			// The buttons look like the form's own nav bar
			try
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(SimpleSlideShow));
				m_aimgNavButtons[NAV_SETTINGS] = (Image) resources.GetObject("toolStripButtonSettings.Image");
				m_aimgNavButtons[NAV_SYNC] = (Image) resources.GetObject("toolStripButtonSync.Image");
				m_aimgNavButtons[NAV_FOLDERS] = (Image) resources.GetObject("toolStripButtonFolders.Image");
				m_aimgNavButtons[NAV_THUMBNAILS] = (Image) resources.GetObject("toolStripButtonThumbnails.Image");
				m_aimgNavButtons[NAV_PREVIOUS] = (Image) resources.GetObject("toolStripButtonPrevious.Image");
				m_aimgNavButtons[NAV_NEXT] = (Image) resources.GetObject("toolStripButtonNext.Image");
				m_aimgNavButtons[NAV_EXIT] = (Image) resources.GetObject("toolStripButtonExit.Image");
				m_imgNavBackground = (Image) resources.GetObject("toolStripNavBar.BackgroundImage");
				m_aimgNavButtons[NAV_PLAY] = global::SimpleSlideShowViewer.Properties.Resources.PlayCircle32;
			}
			catch
			{
			}
		}

		private Rectangle GetNavButtonRect(int nButton)
		{
			int x = m_rectNavBar.Left;
			for (int i=0; i<nButton; i++)
			{
				x += m_anNavMargins[i] + m_nNavButtonWidth;
			}
			x += m_anNavMargins[nButton];

			return new Rectangle(x, m_rectNavBar.Top + 1, m_nNavButtonWidth, m_nNavButtonHeight);
		}

		private int NavButtonFromPoint(Point pt)
		{
			for (int i=0; i<m_anNavMargins.Length; i++)
			{
				if (GetNavButtonRect(i).Contains(pt))
				{
					return i;
				}
			}

			return -1;
		}

		private bool IsNavButtonEnabled(int nButton)
		{
			if (nButton == NAV_PREVIOUS)
			{
				return m_nCurrentImageIndex > 0;
			}
			if (nButton == NAV_NEXT)
			{
				return m_alImageFiles != null && m_nCurrentImageIndex < m_alImageFiles.Count - 1;
			}
			return true;
		}

		/// <summary>
		/// The nav bar is offered only while still images are shown.
		/// </summary>
		private bool IsStillImageMode()
		{
			SimpleSlideShow sss = ParentSlideShow;
			return sss != null && sss.CurrentUIMode == UIMode.ViewImage && !m_bAutoTransition && !m_bScreenSaverMode;
		}

		/// <summary>
		/// Steps to the previous image; at the first image nothing changes.
		/// </summary>
		private void ShowPreviousImage()
		{
			if (m_alImageFiles != null && m_nCurrentImageIndex > 0)
			{
				CurrentImageIndex = m_nCurrentImageIndex - 1;
			}
		}

		/// <summary>
		/// Steps to the next image; at the last image nothing changes.
		/// </summary>
		private void ShowNextImage()
		{
			if (m_alImageFiles != null && m_nCurrentImageIndex < m_alImageFiles.Count - 1)
			{
				CurrentImageIndex = m_nCurrentImageIndex + 1;
			}
		}

		private void ClickNavButton(int nButton)
		{
			SimpleSlideShow sss = ParentSlideShow;
			if (sss == null || !IsNavButtonEnabled(nButton))
			{
				return;
			}

			m_bNavBarVisible = false;
			m_nHotButton = -1;
			Invalidate();

			switch (nButton)
			{
				case NAV_SETTINGS:
					sss.ProgramSettings();
					break;
				case NAV_SYNC:
					sss.Synchronize();
					break;
				case NAV_FOLDERS:
					sss.ChooseImageFoldersMode();
					break;
				case NAV_THUMBNAILS:
					sss.ChooseThumbnailMode();
					break;
				case NAV_PLAY:
					sss.ChooseSlideShowMode();
					break;
				case NAV_PREVIOUS:
					ShowPreviousImage();
					break;
				case NAV_NEXT:
					ShowNextImage();
					break;
				case NAV_EXIT:
					sss.HideSimpleSlideShow();
					break;
			}
		}

		/// <summary>
		/// Draws the image at nIndex scaled to fit the control on black. A file that cannot be
		/// read leaves the black.
		/// </summary>
		private Bitmap RenderImage(int nIndex)
		{
			int w = Math.Max(1, ClientSize.Width);
			int h = Math.Max(1, ClientSize.Height);
			Bitmap bmp = new Bitmap(w, h);

			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Black);

				if (m_alImageFiles != null && nIndex >= 0 && nIndex < m_alImageFiles.Count)
				{
					SimpleImageInfo sii = (SimpleImageInfo) m_alImageFiles[nIndex];
					try
					{
						// Read through a stream: GDI+ does not get Mono's backslash path mapping
						using (Bitmap bmpOriginal = new Bitmap(new MemoryStream(File.ReadAllBytes(m_strRootPath + sii.FilePath + ".jpg"))))
						{
							double dScale = Math.Min((double) w / bmpOriginal.Width, (double) h / bmpOriginal.Height);
							int nWidth = (int) (bmpOriginal.Width * dScale);
							int nHeight = (int) (bmpOriginal.Height * dScale);

							g.InterpolationMode = InterpolationMode.HighQualityBicubic;
							g.DrawImage(bmpOriginal, new Rectangle((w - nWidth) / 2, (h - nHeight) / 2, nWidth, nHeight));
						}
					}
					catch
					{
					}
				}
			}

			return bmp;
		}

		private void EnsureCurrentRendered()
		{
			if (m_bmpCurrent == null || m_nRenderedIndex != m_nCurrentImageIndex || m_sizeRendered != ClientSize)
			{
				if (m_bmpCurrent != null)
				{
					m_bmpCurrent.Dispose();
				}
				m_bmpCurrent = RenderImage(m_nCurrentImageIndex);
				m_nRenderedIndex = m_nCurrentImageIndex;
				m_sizeRendered = ClientSize;
			}
		}

		private void StopTransition()
		{
			timerTransitionStep.Enabled = false;
			if (m_bmpNext != null)
			{
				m_bmpNext.Dispose();
				m_bmpNext = null;
			}
			m_nSlideOffset = 0;
		}

		private void timerAutoTransition_Tick(object sender, System.EventArgs e)
		{
			if (m_alImageFiles == null || m_alImageFiles.Count == 0 || m_bmpNext != null)
			{
				return;
			}

			// The show starts over after the last image
			int nNext = m_nCurrentImageIndex + 1;
			if (nNext >= m_alImageFiles.Count)
			{
				nNext = 0;
			}

			if (m_SlideShowTransitionMode == TransitionMode.Slide && m_nSkipVal > 0)
			{
				// The next image comes in from the right, SkipVal pixels per step
				EnsureCurrentRendered();
				m_bmpNext = RenderImage(nNext);
				m_nNextIndex = nNext;
				m_nSlideOffset = 0;
				timerTransitionStep.Enabled = true;
			}
			else
			{
				m_nCurrentImageIndex = nNext;
				Invalidate();
			}
		}

		private void timerTransitionStep_Tick(object sender, System.EventArgs e)
		{
			if (m_bmpNext == null)
			{
				timerTransitionStep.Enabled = false;
				return;
			}

			m_nSlideOffset += m_nSkipVal;
			if (m_nSlideOffset >= ClientSize.Width)
			{
				// The next image has arrived
				timerTransitionStep.Enabled = false;
				if (m_bmpCurrent != null)
				{
					m_bmpCurrent.Dispose();
				}
				m_bmpCurrent = m_bmpNext;
				m_bmpNext = null;
				m_nCurrentImageIndex = m_nRenderedIndex = m_nNextIndex;
				m_sizeRendered = ClientSize;
				m_nSlideOffset = 0;
			}
			Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// All painting is done in OnPaint
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			if (m_bmpNext != null)
			{
				// Mid slide: the current image moves out to the left as the next one comes in
				if (m_bmpCurrent != null)
				{
					g.DrawImageUnscaled(m_bmpCurrent, -m_nSlideOffset, 0);
				}
				g.DrawImageUnscaled(m_bmpNext, ClientSize.Width - m_nSlideOffset, 0);
			}
			else
			{
				EnsureCurrentRendered();
				g.DrawImageUnscaled(m_bmpCurrent, 0, 0);
			}

			if (m_bNavBarVisible && IsStillImageMode())
			{
				DrawNavBar(g);
			}

			base.OnPaint(e);
		}

		private void DrawNavBar(Graphics g)
		{
			NavBarRenderer.DrawBar(g, m_rectNavBar, m_imgNavBackground, 200);

			for (int i=0; i<m_anNavMargins.Length; i++)
			{
				Rectangle rc = GetNavButtonRect(i);
				bool bEnabled = IsNavButtonEnabled(i);

				Image img = m_aimgNavButtons[i];
				if (img != null)
				{
					Rectangle rcImg = new Rectangle(rc.Left + (rc.Width - img.Width) / 2, rc.Top + (rc.Height - img.Height) / 2, img.Width, img.Height);
					if (bEnabled)
					{
						g.DrawImage(img, rcImg);
					}
					else
					{
						ControlPaint.DrawImageDisabled(g, img, rcImg.Left, rcImg.Top, Color.Transparent);
					}
				}

				NavBarRenderer.DrawButtonGlyph(g, i, rc, NavBarRenderer.GlyphColor(bEnabled, img != null), false);
				NavBarRenderer.DrawButtonFrame(g, rc, i == m_nHotButton && bEnabled);
			}

			// Tip of the button under the mouse, below the bar
			if (m_nHotButton != -1)
			{
				using (Font fnt = new Font("Arial", 9f))
				{
					SizeF sz = g.MeasureString(m_astrNavTips[m_nHotButton], fnt);
					Rectangle rcButton = GetNavButtonRect(m_nHotButton);
					RectangleF rcTip = new RectangleF(rcButton.Left + rcButton.Width / 2 - sz.Width / 2 - 4, m_rectNavBar.Bottom + 4, sz.Width + 8, sz.Height + 4);
					using (SolidBrush brsTip = new SolidBrush(Color.FromArgb(255, 255, 225)))
					{
						g.FillRectangle(brsTip, rcTip);
					}
					g.DrawRectangle(Pens.Gray, rcTip.X, rcTip.Y, rcTip.Width, rcTip.Height);
					g.DrawString(m_astrNavTips[m_nHotButton], fnt, Brushes.Black, rcTip.X + 4, rcTip.Y + 2);
				}
			}
		}

		private void ViewImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bScreenSaverMode)
			{
				// The first position seen is where the mouse rests; moving it away ends the screen saver
				if (!m_bScreenSaverMouseSeen)
				{
					m_ptScreenSaverMouse = e.Location;
					m_bScreenSaverMouseSeen = true;
				}
				else if (Math.Abs(e.X - m_ptScreenSaverMouse.X) > 5 || Math.Abs(e.Y - m_ptScreenSaverMouse.Y) > 5)
				{
					ExitScreenSaver();
				}
				return;
			}

			if (m_bAutoTransition)
			{
				// Moving the mouse brings the cursor back in a slide show
				CursorHidden = false;
				return;
			}

			// The nav bar shows while the mouse is over the top area
			bool bShow = IsStillImageMode() && e.Y < m_rectNavBar.Bottom + m_rectNavBar.Top;
			int nHot = bShow ? NavButtonFromPoint(e.Location) : -1;
			if (bShow != m_bNavBarVisible || nHot != m_nHotButton)
			{
				m_bNavBarVisible = bShow;
				m_nHotButton = nHot;
				Invalidate(Rectangle.Inflate(m_rectNavBar, 100, 40));
			}
		}

		private void ViewImage_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_bNavBarVisible)
			{
				m_bNavBarVisible = false;
				m_nHotButton = -1;
				Invalidate(Rectangle.Inflate(m_rectNavBar, 100, 40));
			}
		}

		private void ViewImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bScreenSaverMode)
			{
				ExitScreenSaver();
				return;
			}

			if (e.Button == MouseButtons.Left && m_bNavBarVisible && IsStillImageMode())
			{
				int nButton = NavButtonFromPoint(e.Location);
				if (nButton != -1)
				{
					ClickNavButton(nButton);
				}
			}
		}

		private void ExitScreenSaver()
		{
			SimpleSlideShow sss = ParentSlideShow;
			if (sss != null)
			{
				sss.ExitSimpleSlideShow();
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrows come to KeyDown instead of moving the focus
			if (keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}

		private void ViewImage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (m_bScreenSaverMode)
			{
				if (m_OptionsFile != null && m_OptionsFile.StopSSOnKeyPress)
				{
					ExitScreenSaver();
				}
				return;
			}

			if (e.KeyCode == Keys.Left)
			{
				ShowPreviousImage();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Right)
			{
				ShowNextImage();
				e.Handled = true;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Take the keys for previous/next when shown
			if (Visible && Parent != null && Parent.Visible)
			{
				Focus();
			}
			if (!Visible)
			{
				m_bNavBarVisible = false;
				m_nHotButton = -1;
			}
		}
	}
}
