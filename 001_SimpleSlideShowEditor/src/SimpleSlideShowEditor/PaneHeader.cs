/*
 * Paints a header strip for a pane: a vertical gradient from the Menu to the HotTrack system
 * color, with the Title in bold Arial on top. The constructor builds the brushes, font and format
 * once, after InitializeComponent. Each paint reuses them, OnResize swaps in a gradient sized to
 * the new area, and Dispose releases them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SimpleSlideShowEditor
{
	public class PaneHeader : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Fixed to the client rectangle it was built with, so it must be rebuilt whenever the size
		/// changes.
		/// </summary>
		private LinearGradientBrush m_lgb;
		private Font m_fnt;
		private SolidBrush m_br;
		private StringFormat m_format;
		private String m_strTitle;

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				m_lgb.Dispose();
				m_fnt.Dispose();
				m_br.Dispose();
				m_format.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PaneHeader
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "PaneHeader";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaneHeader_Paint);
			this.ResumeLayout(false);

		}
		#endregion


		public String Title
		{
			get { return m_strTitle; }
			// Invalidating makes the new title show up on the next paint.
			set { m_strTitle = value; this.Invalidate(); }
		}

		public PaneHeader()
		{
			InitializeComponent();
			// m_lgb stays null until this runs, which is why OnResize checks it before rebuilding.
			CreateGDIObjects();
		}

		private void CreateGDIObjects()
		{
			// The gradient runs from Menu at the top to HotTrack at the bottom. OnResize builds it
			// again for each new size.
			m_lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, 
				System.Drawing.SystemColors.Menu, System.Drawing.SystemColors.HotTrack, 
				System.Drawing.Drawing2D.LinearGradientMode.Vertical);

			m_fnt = new Font("Arial", 9, FontStyle.Bold);
			m_br = new SolidBrush(Color.Black);
			
			m_format = new StringFormat();
			m_format.Alignment = StringAlignment.Near;
			m_format.LineAlignment = StringAlignment.Center;
		}

		protected override void OnResize(EventArgs e)
		{
			// A brush cannot span an empty rectangle, so the last one stays while the control
			// has no area.
			if (m_lgb != null && this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0)
			{
				m_lgb.Dispose();
				m_lgb = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, 
					System.Drawing.SystemColors.Menu, System.Drawing.SystemColors.HotTrack, 
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);
			}
			base.OnResize(e);
		}

		private void PaneHeader_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.FillRectangle(m_lgb, this.ClientRectangle);

			// A 200x24 client area gives the text the box (3,0,200,24). The text is drawn
			// left-aligned and vertically centred, and the box reaches 3 pixels past the right
			// edge.
			e.Graphics.DrawString(m_strTitle, m_fnt, m_br, 
				new Rectangle(
					this.ClientRectangle.Left+3, this.ClientRectangle.Top, 
					this.ClientRectangle.Width, this.ClientRectangle.Height), m_format);
		}


	}
}
