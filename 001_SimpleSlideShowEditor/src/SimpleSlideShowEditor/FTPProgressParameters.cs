using System;

namespace SimpleSlideShowEditor
{
	/// <summary>
	/// One progress message handed from a synchronization worker to its dialog: the text and
	/// whether it starts a new time-stamped line.
	/// </summary>
	public class FTPProgressParameters
	{
		private bool m_bNewLine;
		private string m_strStatus = "";

		public bool NewLine
		{
			get { return m_bNewLine; }
			set { m_bNewLine = value; }
		}

		public string Status
		{
			get { return m_strStatus; }
			set { m_strStatus = value; }
		}
	}
}
