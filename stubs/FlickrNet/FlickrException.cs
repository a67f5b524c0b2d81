// Stand-in for FlickrNet's FlickrException: the error the Flickr service returns
// (here: an unknown user, an unknown photo set or photo, a sign-in that was not granted).
using System;

namespace FlickrNet
{
	/// <summary>
	/// An error reported by the Flickr service.
	/// </summary>
	public class FlickrException : Exception
	{
		public FlickrException(string strMessage) : base(strMessage)
		{
		}
	}
}
