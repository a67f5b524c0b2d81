using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Chilkat;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Shows the images of a folder as a grid of thumbnails.
	/// </summary>
	public class ThumbnailView : System.Windows.Forms.UserControl
	{
		private LoadingThumbnails dlgWait = new LoadingThumbnails();
		private System.Windows.Forms.ListView listViewImages;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Timer timerPause;
		private System.Windows.Forms.Timer timerChangeToFolderMode;
		private System.Windows.Forms.Timer timerChangeToViewMode;
		private System.Collections.ArrayList m_alImageFiles;

		private System.ComponentModel.IContainer components;

		// The path to the root images folder.
		private string m_strRootPath = "";

		private int m_nThumbDim = 150;
		private int m_nThumbBorder = 2;

		public ThumbnailView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.listViewImages = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.timerPause = new System.Windows.Forms.Timer(this.components);
			this.timerChangeToFolderMode = new System.Windows.Forms.Timer(this.components);
			this.timerChangeToViewMode = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// listViewImages
			// 
			this.listViewImages.BackColor = System.Drawing.Color.Black;
			this.listViewImages.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewImages.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.listViewImages.Location = new System.Drawing.Point(5, 8);
			this.listViewImages.MultiSelect = false;
			this.listViewImages.Name = "listViewImages";
			this.listViewImages.Size = new System.Drawing.Size(121, 97);
			this.listViewImages.TabIndex = 0;
			this.listViewImages.UseCompatibleStateImageBehavior = false;
			this.listViewImages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewImages_MouseDoubleClick);
			this.listViewImages.SelectedIndexChanged += new System.EventHandler(this.listViewImages_SelectedIndexChanged);
			this.listViewImages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewImages_KeyDown);
			this.listViewImages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewImages_KeyUp);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// timerPause
			// 
			this.timerPause.Interval = 500;
			this.timerPause.Tick += new System.EventHandler(this.timerPause_Tick);
			// 
			// timerChangeToFolderMode
			// 
			this.timerChangeToFolderMode.Interval = 1500;
			this.timerChangeToFolderMode.Tick += new System.EventHandler(this.timerChangeMode_Tick);
			// 
			// timerChangeToViewMode
			// 
			this.timerChangeToViewMode.Interval = 1500;
			this.timerChangeToViewMode.Tick += new System.EventHandler(this.timerChangeToViewMode_Tick);
			// 
			// ThumbnailView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewImages);
			this.Name = "ThumbnailView";
			this.Load += new System.EventHandler(this.ThumbnailView_Load);
			this.Resize += new System.EventHandler(this.ThumbnailView_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		public System.Collections.ArrayList ImageFiles 
		{
			set 
			{
				m_alImageFiles = value;
				// A null list leaves the current thumbnails in place. Otherwise loading is
				// deferred to timerPause.
				if (m_alImageFiles != null)
				{
					listViewImages.Clear();
					// The thumbnails of the previous list are dropped with its items.
					imageList1.Images.Clear();
					dlgWait.Show();
					timerPause.Enabled = true;
				}
			}
			get 
			{
				return m_alImageFiles;
			}

		}

		public string RootPath
		{
			set { m_strRootPath = value; }
			get { return m_strRootPath; }
		}

		private int m_nCurrentImageIndex = 0;
		public int CurrentImageIndex
		{
			set 
			{
				// The value is stored even when it is out of range. Only an existing index gets
				// selected.
				m_nCurrentImageIndex = value;
				if ( (m_nCurrentImageIndex != -1) && (m_nCurrentImageIndex < listViewImages.Items.Count) )
				{
					listViewImages.Items[m_nCurrentImageIndex].Selected = true;
					listViewImages.Select();
				}
			}
			get { return m_nCurrentImageIndex; }
		}

		public int ThumbDim
		{
			set { m_nThumbDim = value; }
			get { return m_nThumbDim; }
		}

		private void ThumbnailView_Load(object sender, System.EventArgs e)
		{
			// This must run before thumbnails are added, because changing ImageSize or ColorDepth
			// on an ImageList discards its images.
			imageList1.ImageSize = new System.Drawing.Size(m_nThumbDim,m_nThumbDim);
			imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			listViewImages.LargeImageList = imageList1;
		}

		// Extract just the filename from an entire path string.
		// The filename is used as the thumbnail caption.
		private string GetImageFileName(string strImagePath)
		{
			// Find the last backslash.
			int nLastBackslashPos;
			nLastBackslashPos = strImagePath.LastIndexOf('\\');

			// Find the filename extension ".".
			int nLastPeriodPos;
			nLastPeriodPos = strImagePath.LastIndexOf('.');

			string strFilename;
			strFilename = strImagePath;

			// Extract just the filename from the rest of the path.
			if ( (nLastBackslashPos != -1) && (nLastPeriodPos != -1) )
			{
				// "C:\pics\photo.jpg" gives "photo". Without both a backslash and a period, the
				// whole string is kept.
				strFilename = strImagePath.Substring(nLastBackslashPos + 1,nLastPeriodPos - (nLastBackslashPos + 1));
			}

			// Strip off the GUID suffix, if it exists.
			strFilename = OptionsFile.GetGuidStrippedPath(strFilename);

			return strFilename;
		}

		// CreateThumbnailImage creates a square thumbnail of ThumbDim pixels.
		private SimplePicture CreateThumbnailImage(string strFilePath)
		{
			SimplePicture picture = new SimplePicture();

			try
			{
				// Open the picture.
				Bitmap bmpOriginal;
				// Read through a stream: GDI+ does not get Mono's backslash path mapping.
				using(bmpOriginal = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(strFilePath))) )
				{
					// The picture has an aspect ratio.
					// Create a thumbnail canvas that is either portrait or landscape (or square).
					Size sizeThumb;
					sizeThumb = new Size();
					// Square pictures take the else branch and fill 148x148 when ThumbDim is 150.
					if (bmpOriginal.Width > bmpOriginal.Height )
					{
						sizeThumb.Width = m_nThumbDim - m_nThumbBorder;
						sizeThumb.Height = (int)(((double)bmpOriginal.Height / (double)bmpOriginal.Width)*(m_nThumbDim-m_nThumbBorder));
					}
					else
					{
						sizeThumb.Height = m_nThumbDim -m_nThumbBorder;
						sizeThumb.Width = (int)(((double)bmpOriginal.Width / (double)bmpOriginal.Height)*(m_nThumbDim-m_nThumbBorder));
					}

					picture.Bmp = new Bitmap(m_nThumbDim,m_nThumbDim);
					Graphics gBmp;
					gBmp = Graphics.FromImage(picture.Bmp);
					gBmp.Clear(Color.Black);

                    // The picture is centred on the square canvas. For a 4000x3000 photo with
                    // ThumbDim 150 and border 2, the size is 148x111 and the top-left corner is
                    // (1,19); the grey outline is drawn over the picture's edge.
                    gBmp.DrawImage(bmpOriginal, new Rectangle(new Point((m_nThumbDim - sizeThumb.Width) / 2, (m_nThumbDim - sizeThumb.Height) / 2), sizeThumb));
                    using (SolidBrush brOutline = new SolidBrush(Color.FromArgb(128, 128, 128)))
                    using (Pen penOutline = new Pen(brOutline, 1))
                        gBmp.DrawRectangle(penOutline, new Rectangle(new Point((m_nThumbDim - sizeThumb.Width) / 2, (m_nThumbDim - sizeThumb.Height) / 2), sizeThumb));
                    gBmp.Dispose();

					return picture;
				} 
			}
			catch
			{
			}

			// Any failure to open or draw the file gives null, so that file gets no thumbnail.
			return null;
		}

		private SimplePicture CreateThumbnail(string strFilePath)
		{
			try
			{
				SimplePicture picture;
				picture = CreateThumbnailImage(strFilePath);
				if (picture != null)
				{
					// Put it in the imagelist.
					imageList1.Images.Add(picture.Bmp);
					// Associate the image with it's index.
					picture.Index = imageList1.Images.Count-1;
					return picture;
				}
			}
			catch
			{
			}

			return null;
		}

		private int m_nNumThumbsX = 0;
		private int m_nNumThumbsY = 0;
		private void ComputeNumThumbs()
		{
			// Each grid cell is taken as ThumbDim plus 50 pixels. A 1000-pixel-wide control with
			// ThumbDim 150 gives 1000/200 = 5 thumbnails per row, which is the Up/Down step.
			// Columns times rows is the PageUp/PageDown step.
			m_nNumThumbsX = this.Width / (m_nThumbDim + 50);
			m_nNumThumbsY = this.Height / (m_nThumbDim + 50);
		}

		private void ThumbnailView_Resize(object sender, System.EventArgs e)
		{
			listViewImages.Location = new Point(0,0); 
			listViewImages.Size = new Size(this.Width,this.Height);
			// The Up/Down and page steps follow the new size.
			ComputeNumThumbs();
		}
		
		// The user has selected an image to be shown in full-size mode.
		private void listViewImages_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( ( listViewImages.SelectedIndices != null )
				&& ( listViewImages.SelectedIndices.Count > 0 ) )
			{
				// With nothing selected, the previous index is kept.
				m_nCurrentImageIndex = listViewImages.SelectedIndices[0];
			}

			// Parent must be a SimpleSlideShow, or this cast throws.
			SimpleSlideShow oSimpleSlideShow = (SimpleSlideShow)Parent;
			oSimpleSlideShow.ChooseViewImagesMode();
		}

		private void listViewImages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( ( listViewImages.SelectedIndices != null )
				&& ( listViewImages.SelectedIndices.Count > 0 ) )
			{
				m_nCurrentImageIndex = listViewImages.SelectedIndices[0];
			}
		}

		// A timer is used to pause before loading the thumbnails.
		// This allows the "loading" dialog to first be displayed.
		private void timerPause_Tick(object sender, System.EventArgs e)
		{
			// This runs only once per load. The short pause lets the loading dialog paint before
			// this loop blocks the UI thread.
			timerPause.Enabled = false;
			foreach ( SimpleImageInfo Obj in m_alImageFiles )
			{
				SimplePicture pic;
				pic = CreateThumbnail(m_strRootPath + Obj.FilePath+".jpg");
				// Files that fail to load are skipped. List positions then line up with
				// m_alImageFiles only when every file loads.
				if ( (pic != null) &&  (pic.Index != -1) )
					// FilePath has no extension: with one added, GetImageFileName gives the file name as the caption.
					listViewImages.Items.Add(GetImageFileName(Obj.FilePath+".jpg"),pic.Index);
			}

			ComputeNumThumbs();

			// The index is set again now that the items exist, so that the current image is
			// highlighted, and the list gets the keys (Select() alone does not focus it under Mono).
			CurrentImageIndex = m_nCurrentImageIndex;
			listViewImages.Focus();

			dlgWait.Hide();
		}

		private void listViewImages_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Every key is marked handled. The selection itself moves in KeyUp.
			e.Handled = true;
			if (e.KeyCode == Keys.Down)
			{
				// Holding Down for 1500 ms lets the timer tick and switch to folder mode.
				// Releasing it sooner disables the timer in KeyUp, and the key only moves the
				// selection.
				timerChangeToFolderMode.Enabled = true;
				return;
			}
			else if (e.KeyCode == Keys.Up)
			{
				timerChangeToViewMode.Enabled = true;
				return;
			}


		}

		private void listViewImages_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Stop any pending mode switch, because the key was released before the timer fired.
			timerChangeToFolderMode.Enabled = false;
			timerChangeToViewMode.Enabled = false;

			// Determine the current index.
			int nCurrentIndex = -1;
			if ( ( listViewImages.SelectedIndices != null )
				&& ( listViewImages.SelectedIndices.Count > 0 ) )
			{
				nCurrentIndex = listViewImages.SelectedIndices[0];

			}

			// Default
			if (nCurrentIndex == -1) nCurrentIndex = 0;

			if (e.KeyCode == Keys.Down)
			{
				// Until ComputeNumThumbs has run, both counts are 0, so Up, Down and the page keys
				// reselect the current item.
				if ((nCurrentIndex+m_nNumThumbsX) < listViewImages.Items.Count) 
				{
					listViewImages.Items[nCurrentIndex+m_nNumThumbsX].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex + m_nNumThumbsX);
				}
			}
			else if (e.KeyCode == Keys.Up)
			{
				if ((nCurrentIndex-m_nNumThumbsX) >= 0) 
				{
					listViewImages.Items[nCurrentIndex-m_nNumThumbsX].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex - m_nNumThumbsX);
				}
			}
			else if (e.KeyCode == Keys.Right)
			{
				if ((nCurrentIndex+1) < listViewImages.Items.Count) 
				{
					listViewImages.Items[nCurrentIndex+1].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex + 1);
				}
			}
			else if (e.KeyCode == Keys.Left)
			{
				if ((nCurrentIndex-1) >= 0) 
				{
					listViewImages.Items[nCurrentIndex-1].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex - 1);
				}
			}
			else if (e.KeyCode == Keys.PageDown)
			{
				if ((nCurrentIndex+(m_nNumThumbsX*m_nNumThumbsY)) < listViewImages.Items.Count) 
				{
					listViewImages.Items[nCurrentIndex+(m_nNumThumbsX*m_nNumThumbsY)].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex + (m_nNumThumbsX*m_nNumThumbsY));
				}
			}
			else if (e.KeyCode == Keys.PageUp)
			{
				if ((nCurrentIndex-(m_nNumThumbsX*m_nNumThumbsY)) >= 0) 
				{
					listViewImages.Items[nCurrentIndex-(m_nNumThumbsX*m_nNumThumbsY)].Selected = true;
					listViewImages.EnsureVisible(nCurrentIndex - (m_nNumThumbsX * m_nNumThumbsY));
				}
			}


		}

		private void timerChangeMode_Tick(object sender, System.EventArgs e)
		{
			timerChangeToFolderMode.Enabled = false;
			SimpleSlideShow oSimpleSlideShow = (SimpleSlideShow)Parent;
			oSimpleSlideShow.ChooseImageFoldersMode();
		}

		private void timerChangeToViewMode_Tick(object sender, System.EventArgs e)
		{
			timerChangeToViewMode.Enabled = false;
			SimpleSlideShow oSimpleSlideShow = (SimpleSlideShow)Parent;
			oSimpleSlideShow.ChooseViewImagesMode();
		}


	}
}
