using System;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// How the next image replaces the current one. With Slide the next image slides in by
	/// ViewImage.SkipVal pixels per timer step; None swaps it at once. Options.xml stores the
	/// member name.
	/// </summary>
	public enum TransitionMode
	{
		Unknown,
		None,
		Slide
	}
}
