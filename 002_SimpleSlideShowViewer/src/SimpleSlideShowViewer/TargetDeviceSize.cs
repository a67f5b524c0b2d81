using System;
using System.Drawing;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// The image sizes the Manager makes, in the order of the rows of ProgramSettings' list
	/// (row index + 1 = value). Manifests store the member name.
	/// </summary>
	public enum TargetDeviceSize
	{
		Unknown = 0,
		Desktop800x600 = 1,
		Desktop1024x768,
		Desktop1280x1024,
		Desktop1600x1200,
		PocketPC240x320,
		PocketPC320x240,
		PocketPC240x240,
		PocketPC480x640,
		PocketPC640x480,
		PocketPC480x480,
		Smartphone176x220,
		Smartphone352x440
	}

	/// <summary>
	/// Dimensions of the target devices and the folders their images are kept in.
	/// </summary>
	public class ImageSizes
	{
		/// <summary>
		/// Width and height of a device, taken from its name ("Desktop1024x768" gives
		/// 1024x768). Unknown gives an empty size.
		/// </summary>
		public static Size GetImageSize(TargetDeviceSize tds)
		{
			string strName = tds.ToString();
			int nX = strName.LastIndexOf('x');
			if (tds == TargetDeviceSize.Unknown || nX == -1)
			{
				return Size.Empty;
			}
			int nStart = nX;
			while (nStart > 0 && Char.IsDigit(strName[nStart - 1]))
			{
				nStart--;
			}
			return new Size(int.Parse(strName.Substring(nStart, nX - nStart)), int.Parse(strName.Substring(nX + 1)));
		}

		/// <summary>
		/// The device of largest area whose width is at most nWidth and whose height is at most
		/// nHeight, or Unknown when none fits. 1024x768 gives Desktop1024x768, 1100x800 gives
		/// Desktop1024x768 too, and 100x100 gives Unknown.
		/// </summary>
		public static TargetDeviceSize GetTDSBasedOnDimensions(int nWidth, int nHeight)
		{
			TargetDeviceSize tdsBest = TargetDeviceSize.Unknown;
			int nBestArea = 0;
			foreach (TargetDeviceSize tds in Enum.GetValues(typeof(TargetDeviceSize)))
			{
				Size sz = GetImageSize(tds);
				if (tds != TargetDeviceSize.Unknown && sz.Width <= nWidth && sz.Height <= nHeight
					&& sz.Width * sz.Height > nBestArea)
				{
					tdsBest = tds;
					nBestArea = sz.Width * sz.Height;
				}
			}
			return tdsBest;
		}

		/// <summary>
		/// Folder (below the Manager's working directory or a publisher's address) that holds
		/// the images made for a device.
		/// </summary>
		public static string GetFolderName(TargetDeviceSize tds)
		{
			return tds.ToString();
		}
	}
}
