// Stand-in for FlickrNet's Sizes and Size: the answer of flickr.photos.getSizes.

namespace FlickrNet
{
	/// <summary>
	/// The sizes in which a photo is offered.
	/// </summary>
	public class Sizes
	{
		private Size[] m_arSizes;

		internal Sizes(Size[] arSizes)
		{
			m_arSizes = arSizes;
		}

		public Size[] SizeCollection { get { return m_arSizes; } }
	}

	/// <summary>
	/// One size of a photo.
	/// </summary>
	public class Size
	{
		private int m_nWidth;
		private int m_nHeight;

		internal Size(int nWidth, int nHeight)
		{
			m_nWidth = nWidth;
			m_nHeight = nHeight;
		}

		public int Width { get { return m_nWidth; } }
		public int Height { get { return m_nHeight; } }
	}
}
