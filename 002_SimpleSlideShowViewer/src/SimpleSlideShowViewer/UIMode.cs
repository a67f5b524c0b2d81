using System;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// The Viewer's display modes. SetUIMode steps between them by adding to the value, so the
	/// numbers are kept in order from 1 to 4.
	/// </summary>
	public enum UIMode
	{
		Folders = 1,
		Thumbnails = 2,
		ViewImage = 3,
		SlideShow = 4
	}
}
