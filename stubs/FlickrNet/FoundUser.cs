// Stand-in for FlickrNet's FoundUser: the answer of flickr.people.findByUsername.
// The user's id is the name of the user's folder in the service folder.

namespace FlickrNet
{
	/// <summary>
	/// A user found by name.
	/// </summary>
	public class FoundUser
	{
		private string m_strUserId;

		internal FoundUser(string strUserId)
		{
			m_strUserId = strUserId;
		}

		public string UserId { get { return m_strUserId; } }
	}
}
