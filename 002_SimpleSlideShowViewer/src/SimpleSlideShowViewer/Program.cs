using System;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			SimpleSlideShow frmMain = new SimpleSlideShow();
			try
			{
				Application.Run(frmMain);
			}
			catch (ObjectDisposedException)
			{
				// Under Mono, Application.Exit during Load (ExitSimpleSlideShow) disposes the form
				// before Run shows it: the program has then ended as asked.
				if (!frmMain.IsDisposed)
				{
					throw;
				}
			}
		}
	}
}
