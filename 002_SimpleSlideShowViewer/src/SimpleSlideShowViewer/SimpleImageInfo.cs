using System;
using System.Globalization;
using System.Xml;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// One image of a manifest. FilePath has the form "\Show\folder\name" with no extension: the
	/// image file is the store folder + FilePath + ".jpg" and its thumbnail + "_t.jpg".
	/// </summary>
	public class SimpleImageInfo
	{
		/// <summary>
		/// Format of the CaptureDate attribute (the EXIF date form, 24-hour clock).
		/// </summary>
		public const string CaptureDateFormat = "yyyy:MM:dd HH:mm:ss";

		private string m_strFilePath = "";
		public string FilePath
		{
			get { return m_strFilePath; }
			set { m_strFilePath = value; }
		}

		private DateTime m_dtCaptureDate = DateTime.MinValue;
		public DateTime CaptureDate
		{
			get { return m_dtCaptureDate; }
			set { m_dtCaptureDate = value; }
		}

		private string m_strFlickrUrl = "";
		public string FlickrUrl
		{
			get { return m_strFlickrUrl; }
			set { m_strFlickrUrl = value; }
		}

		public SimpleImageInfo()
		{
		}

		public SimpleImageInfo(string strFilePath, DateTime dtCaptureDate, string strFlickrUrl)
		{
			m_strFilePath = strFilePath;
			m_dtCaptureDate = dtCaptureDate;
			m_strFlickrUrl = strFlickrUrl;
		}

		/// <summary>
		/// One Image element, as it stands in a manifest's Images list:
		/// &lt;Image CaptureDate="yyyy:MM:dd HH:mm:ss" FlickrUrl="..."&gt;FilePath&lt;/Image&gt;.
		/// </summary>
		public string GetXml()
		{
			XmlDocument xmlDoc = new XmlDocument();
			return CreateElement(xmlDoc).OuterXml;
		}

		/// <summary>
		/// Builds the Image element in the given document.
		/// </summary>
		internal XmlElement CreateElement(XmlDocument xmlDoc)
		{
			XmlElement elImage = xmlDoc.CreateElement("Image");
			elImage.SetAttribute("CaptureDate", m_dtCaptureDate.ToString(CaptureDateFormat, CultureInfo.InvariantCulture));
			elImage.SetAttribute("FlickrUrl", m_strFlickrUrl == null ? "" : m_strFlickrUrl);
			elImage.InnerText = m_strFilePath == null ? "" : m_strFilePath;
			return elImage;
		}

		/// <summary>
		/// Reads an Image element. The path is normalised: '/' becomes '\' and a trailing ".jpg"
		/// is dropped, so the Flickr title "/Show/dir/name.jpg" gives "\Show\dir\name". A
		/// CaptureDate that does not parse gives DateTime.MinValue.
		/// </summary>
		internal static SimpleImageInfo FromElement(XmlElement elImage)
		{
			string strPath = elImage.InnerText.Trim().Replace('/', '\\');
			if (strPath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
			{
				strPath = strPath.Substring(0, strPath.Length - 4);
			}

			DateTime dtCapture;
			if (!DateTime.TryParseExact(elImage.GetAttribute("CaptureDate"), CaptureDateFormat,
				CultureInfo.InvariantCulture, DateTimeStyles.None, out dtCapture))
			{
				dtCapture = DateTime.MinValue;
			}

			return new SimpleImageInfo(strPath, dtCapture, elImage.GetAttribute("FlickrUrl"));
		}
	}
}
