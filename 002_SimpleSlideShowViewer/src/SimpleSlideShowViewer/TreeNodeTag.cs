using System;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Tag of each node in an image folder tree. SlideShowAddress is the subscription address
	/// a show node came from ("" when none); Displayed is false for shows that are not viewed.
	/// </summary>
	public class TreeNodeTag
	{
		private bool m_bDisplayed = true;
		public bool Displayed
		{
			get { return m_bDisplayed; }
			set { m_bDisplayed = value; }
		}

		private string m_strSlideShowAddress = "";
		public string SlideShowAddress
		{
			get { return m_strSlideShowAddress; }
			set { m_strSlideShowAddress = value; }
		}

		public TreeNodeTag()
		{
		}

		public TreeNodeTag(bool bDisplayed, string strSlideShowAddress)
		{
			m_bDisplayed = bDisplayed;
			m_strSlideShowAddress = strSlideShowAddress;
		}
	}
}
