using System;
using System.Drawing;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// A thumbnail bitmap and its index in the thumbnail image list.
	/// </summary>
	public class SimplePicture
	{
		private Bitmap m_bmp = null;
		private int m_nIndex = -1;

		public Bitmap Bmp
		{
			get { return m_bmp; }
			set { m_bmp = value; }
		}

		public int Index
		{
			get { return m_nIndex; }
			set { m_nIndex = value; }
		}
	}
}
