// Stand-in for FlickrNet's Photo: one photo of flickr.photosets.getPhotos.
// A photo is an image file under the photo set's folder; its title is its path
// in the set ("/dir/name.jpg") and its original is that file under the photo base URL.
using System;

namespace FlickrNet
{
	/// <summary>
	/// One photo of a photo set.
	/// </summary>
	public class Photo
	{
		private string m_strId;
		private string m_strTitle;
		private DateTime m_dtTaken;
		private string m_strOriginalUrl;

		internal Photo(string strId, string strTitle, DateTime dtTaken, string strOriginalUrl)
		{
			m_strId = strId;
			m_strTitle = strTitle;
			m_dtTaken = dtTaken;
			m_strOriginalUrl = strOriginalUrl;
		}

		public string PhotoId { get { return m_strId; } }
		public string Title { get { return m_strTitle; } }
		public DateTime DateTaken { get { return m_dtTaken; } }
		public string OriginalUrl { get { return m_strOriginalUrl; } }
	}
}
