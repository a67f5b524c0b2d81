// Stand-in for FlickrNet's Auth and AuthLevel: the answer of flickr.auth.getToken
// and the permission asked for when signing in.

namespace FlickrNet
{
	/// <summary>
	/// The permission an application asks the user for.
	/// </summary>
	public enum AuthLevel
	{
		Delete
	}

	/// <summary>
	/// A granted sign-in.
	/// </summary>
	public class Auth
	{
		private string m_strToken;

		internal Auth(string strToken)
		{
			m_strToken = strToken;
		}

		public string Token { get { return m_strToken; } }
	}
}
