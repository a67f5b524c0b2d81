// Stand-in for FlickrNet's Photosets and Photoset: the answer of flickr.photosets.getList.
// A photo set is a folder in the user's folder; its title is the folder's name.

namespace FlickrNet
{
	/// <summary>
	/// The photo sets of a user.
	/// </summary>
	public class Photosets
	{
		private Photoset[] m_arSets;

		internal Photosets(Photoset[] arSets)
		{
			m_arSets = arSets;
		}

		public Photoset[] PhotosetCollection { get { return m_arSets; } }
	}

	/// <summary>
	/// One photo set.
	/// </summary>
	public class Photoset
	{
		private string m_strId;
		private string m_strTitle;

		internal Photoset(string strId, string strTitle)
		{
			m_strId = strId;
			m_strTitle = strTitle;
		}

		public string PhotosetId { get { return m_strId; } }
		public string Title { get { return m_strTitle; } }
	}
}
