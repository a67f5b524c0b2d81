using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SimpleSlideShowViewer;
using Xunit;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// The shared data classes: the rules of Manifest.xml and Options.xml, folder listing and
	/// sorting, GUID stripping and the choice of target device.
	/// </summary>
	public class DataTests : IDisposable
	{
		private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "sss_data_" + Guid.NewGuid().ToString("N"));

		// What FlickrSynchronizer.BuildFlickrManifest writes: titles with '/' and ".jpg", 12-hour dates
		private const string FlickrXml =
			"<SSSManifest><ImageFolders><TreeView>" +
			"<node text=\"Slide shows\" fullpath=\"Slide shows\">" +
			"<node text=\"Trip#1111\" fullpath=\"Slide shows\\Trip#1111\">" +
			"<node text=\"Day1\" fullpath=\"Slide shows\\Trip#1111\\Day1\" /></node>" +
			"<node text=\"Home\" fullpath=\"Slide shows\\Home\" /></node></TreeView>" +
			"<TargetDevices><TargetDevice>Desktop800x600</TargetDevice><TargetDevice>PocketPC240x320</TargetDevice></TargetDevices>" +
			"<Images>" +
			"<Image CaptureDate=\"2007:05:01 10:00:00\" FlickrUrl=\"\">/Trip#1111/b#22.jpg</Image>" +
			"<Image CaptureDate=\"2007:05:03 09:00:00\" FlickrUrl=\"http://127.0.0.1/c.jpg\">/Trip#1111/Day1/a#33.jpg</Image>" +
			"<Image CaptureDate=\"2007:05:02 08:00:00\" FlickrUrl=\"\">/Trip#1111/a#44.jpg</Image>" +
			"<Image CaptureDate=\"2007:04:01 08:00:00\" FlickrUrl=\"\">/Home/z.jpg</Image>" +
			"</Images></ImageFolders></SSSManifest>";

		public DataTests()
		{
			Directory.CreateDirectory(m_strDir);
		}

		public void Dispose()
		{
			try { Directory.Delete(m_strDir, true); } catch { }
		}

		private static string[] Paths(ArrayList alImages)
		{
			string[] ar = new string[alImages.Count];
			for (int i = 0; i < ar.Length; i++)
				ar[i] = ((SimpleImageInfo)alImages[i]).FilePath;
			return ar;
		}

		[Fact]
		public void ManifestXml_NormalisesFlickrPathsEncodesPasswordsEscapesTextKeepsTreeAddressesAndReportsBadXml()
		{
			// Flickr titles: '/' becomes '\' and ".jpg" goes
			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml(FlickrXml);
			Assert.Equal("OK", mf.Status);
			Assert.Equal("\\Trip#1111\\Day1\\a#33", ((SimpleImageInfo)mf.Images[1]).FilePath);

			const string strOdd = "p&<w>\"'#";
			mf.WorkingDirectory = "C:\\Work & Play";
			mf.FTPPassword = strOdd + "f";
			mf.EmailPassword = strOdd + "e";
			mf.SMTPPassword = strOdd + "s";
			mf.EmailUserName = "me@localhost";
			// An afternoon capture time keeps its hour (24-hour clock)
			((SimpleImageInfo)mf.Images[0]).CaptureDate = new DateTime(2007, 5, 1, 15, 30, 0);

			// The tree comes from ImageFolderTree when it is set, with each show's address.
			TreeView tv = new TreeView();
			mf.DeserializeTreeView(tv);
			tv.Nodes[0].Nodes[1].Tag = new TreeNodeTag(true, "http://127.0.0.1/s?a=1&b=2");
			tv.Nodes[0].Nodes.Add("New <show>");
			mf.ImageFolderTree = tv;

			// The passwords are not written as they are, and read back as they were
			string strXml = mf.GetXml(false, false);
			Assert.DoesNotContain(strOdd, strXml);
			ManifestFile mfCopy = new ManifestFile();
			mfCopy.LoadManifestXml(strXml);
			Assert.Equal("OK", mfCopy.Status);
			Assert.Equal(strOdd + "f", mfCopy.FTPPassword);
			Assert.Equal(strOdd + "e", mfCopy.EmailPassword);
			Assert.Equal(strOdd + "s", mfCopy.SMTPPassword);
			Assert.Equal(new DateTime(2007, 5, 1, 15, 30, 0), ((SimpleImageInfo)mfCopy.Images[0]).CaptureDate);

			// Text with XML's special characters comes back as it was (a setting, an address, a show name);
			// the tree keeps its nesting, and a show without an address gets ""
			Assert.Equal("C:\\Work & Play", mfCopy.WorkingDirectory);
			TreeView tvCopy = new TreeView();
			mfCopy.DeserializeTreeView(tvCopy);
			Assert.Equal("Slide shows\\Trip#1111\\Day1", tvCopy.Nodes[0].Nodes[0].Nodes[0].FullPath);
			Assert.Equal("http://127.0.0.1/s?a=1&b=2", ((TreeNodeTag)tvCopy.Nodes[0].Nodes[1].Tag).SlideShowAddress);
			Assert.Equal("", ((TreeNodeTag)tvCopy.Nodes[0].Nodes[0].Tag).SlideShowAddress);
			Assert.Equal(2, mfCopy.DoesShowExist("New <show>"));

			// The copy mailed to subscribers has no passwords, but the rest.
			ManifestFile mfMailed = new ManifestFile();
			mfMailed.LoadManifestXml(mf.GetXml(false, true));
			Assert.Equal("OK", mfMailed.Status);
			Assert.Equal("", mfMailed.EmailPassword);
			Assert.Equal("", mfMailed.FTPPassword);
			Assert.Equal("", mfMailed.SMTPPassword);
			Assert.Equal("me@localhost", mfMailed.EmailUserName);

			// A missing file, XML that does not parse, and another root element
			Assert.NotEqual("OK", new ManifestFile(Path.Combine(m_strDir, "none.xml")).Status);
			ManifestFile mfBad = new ManifestFile();
			mfBad.LoadManifestXml("<SSSManifest><ImageFolders><Images>");
			Assert.NotEqual("OK", mfBad.Status);
			mfBad.LoadManifestXml("<ShowDef><Name>x</Name></ShowDef>");
			Assert.NotEqual("OK", mfBad.Status);
		}

		[Fact]
		public void GetImagesByFolderFiltersSortsAndSkipsHiddenShows()
		{
			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml(FlickrXml);

			// One folder only, by name (GUIDs not counted): a#44 before b#22
			Assert.Equal(new[] { "\\Trip#1111\\a#44", "\\Trip#1111\\b#22" },
				Paths(mf.GetImagesByFolder("Slide shows\\Trip#1111", false, 0)));
			// With subfolders, by name and by capture date
			Assert.Equal(new[] { "\\Trip#1111\\a#44", "\\Trip#1111\\b#22", "\\Trip#1111\\Day1\\a#33" },
				Paths(mf.GetImagesByFolder("Slide shows\\Trip#1111", true, 0)));
			Assert.Equal(new[] { "\\Trip#1111\\b#22", "\\Trip#1111\\a#44", "\\Trip#1111\\Day1\\a#33" },
				Paths(mf.GetImagesByFolder("Slide shows\\Trip#1111", true, 1)));
			Assert.Equal(4, mf.GetImagesByFolder("Slide shows", true, 0).Count);
			Assert.Empty(mf.GetImagesByFolder("Slide shows", false, 0));
			// "\Trip#1111" is not a subfolder of "\Trip"
			Assert.Empty(mf.GetImagesByFolder("Slide shows\\Trip", true, 0));

			// A show marked as not displayed in the tree gives no images
			TreeView tv = new TreeView();
			mf.DeserializeTreeView(tv);
			((TreeNodeTag)tv.Nodes[0].Nodes[0].Tag).Displayed = false;
			mf.ImageFolderTree = tv;
			Assert.Equal(new[] { "\\Home\\z" }, Paths(mf.GetImagesByFolder("Slide shows", true, 0)));

			// The list is a new one: removing from it leaves the manifest alone
			mf.GetImagesByFolder("Slide shows", true, 0).Clear();
			Assert.Equal(4, mf.Images.Count);
			Assert.Equal(2, mf.FindImageIndex("\\Trip#1111\\a#44"));
			Assert.Equal(-1, mf.FindImageIndex("\\Trip#1111\\a"));

			Assert.Equal(0, mf.DoesShowExist("Trip"));
			Assert.Equal(0, mf.DoesShowExist("Trip#1111"));
			Assert.Equal(1, mf.DoesShowExist("Home"));
			Assert.Equal(-1, mf.DoesShowExist("Day1"));
		}

		[Fact]
		public void GuidStrippedPathStripsEverySegment()
		{
			Assert.Equal("\\Trip\\Day1\\a", OptionsFile.GetGuidStrippedPath("\\Trip#1b4e28ba-2fa1\\Day1\\a#9c1"));
			Assert.Equal("My #1 show", OptionsFile.GetGuidStrippedPath("My #1 show#1b4e28ba"));
			Assert.Equal("\\Home\\z", OptionsFile.GetGuidStrippedPath("\\Home\\z"));
		}

		[Fact]
		public void TargetDeviceChoice()
		{
			// The largest device that fits the screen, or none
			Assert.Equal(TargetDeviceSize.Desktop1024x768, ImageSizes.GetTDSBasedOnDimensions(1366, 768));
			Assert.Equal(TargetDeviceSize.Unknown, ImageSizes.GetTDSBasedOnDimensions(170, 1000));

			ManifestFile mf = new ManifestFile();
			mf.LoadManifestXml(FlickrXml);
			// A listed device itself, else the largest listed one that fits inside the screen, else none
			Assert.Equal(TargetDeviceSize.PocketPC240x320, mf.GetBestMatchingTargetDevice(TargetDeviceSize.PocketPC240x320));
			Assert.Equal(TargetDeviceSize.Desktop800x600, mf.GetBestMatchingTargetDevice(TargetDeviceSize.Desktop1280x1024));
			Assert.Equal(TargetDeviceSize.Unknown, mf.GetBestMatchingTargetDevice(TargetDeviceSize.PocketPC320x240));
		}

		/// <summary>
		/// Rules of Options.xml besides saving and reading it back (which SettingsTests'
		/// OK_SavesOptionsAndAsksForRefreshWhenAFlagChanged goes through).
		/// </summary>
		[Fact]
		public void OptionsFile_StoresShowPasswordsEncodedAndFindsShowsByNameAndAddressAndLocalShowsByAddress()
		{
			string strPath = Path.Combine(m_strDir, "Options.xml");
			OptionsFile of = new OptionsFile(strPath);
			Assert.NotEqual("OK", of.Status);

			SlideShowDef ssdMail = new SlideShowDef("Trip#1111", "me@localhost", SlideShowDef.SyncType.Email);
			ssdMail.EmailPassword = "secret";
			of.AddSlideShow(ssdMail);
			of.AddSlideShow(new SlideShowDef("Local", "C:\\Work", SlideShowDef.SyncType.Local));
			Assert.True(of.SaveOptionsFile(strPath));
			Assert.DoesNotContain("secret", File.ReadAllText(strPath));

			// A show is known by its name and address, whatever its kind
			Assert.True(of.DoesSlideShowExist(new SlideShowDef("Local", "C:\\Work", SlideShowDef.SyncType.Web)));
			Assert.False(of.DoesSlideShowExist(new SlideShowDef("Local", "C:\\Other", SlideShowDef.SyncType.Local)));
			Assert.True(of.IsLocalShow("C:\\Work"));
			Assert.False(of.IsLocalShow("me@localhost"));
		}

		/// <summary>
		/// Each show reads back its own settings, a web show its FTP settings beside its address,
		/// and text with markup characters as it was.
		/// </summary>
		[Fact]
		public void OptionsFile_EachShowReadsBackItsOwnSettingsAndText()
		{
			string strPath = Path.Combine(m_strDir, "Options.xml");
			OptionsFile of = new OptionsFile(strPath);
			SlideShowDef ssdFirst = new SlideShowDef("Trip", "localhost", SlideShowDef.SyncType.Email);
			ssdFirst.POP3Server = "localhost";
			of.AddSlideShow(ssdFirst);
			SlideShowDef ssdSecond = new SlideShowDef("Fish & <Chips>", "pop.localhost", SlideShowDef.SyncType.Email);
			ssdSecond.POP3Server = "pop.localhost";
			ssdSecond.SMTPPort = 2525;
			of.AddSlideShow(ssdSecond);
			SlideShowDef ssdWeb = new SlideShowDef("Web", "http://localhost/show?a=1&b=2", SlideShowDef.SyncType.Web);
			ssdWeb.FTPServer = "ftp.localhost";
			of.AddSlideShow(ssdWeb);
			Assert.True(of.SaveOptionsFile(strPath));

			ArrayList alShows = new OptionsFile(strPath).SlideShows;
			Assert.Equal("localhost", ((SlideShowDef)alShows[0]).POP3Server);
			Assert.Equal(25, ((SlideShowDef)alShows[0]).SMTPPort);
			Assert.Equal("Fish & <Chips>", ((SlideShowDef)alShows[1]).Name);
			Assert.Equal("pop.localhost", ((SlideShowDef)alShows[1]).POP3Server);
			Assert.Equal(2525, ((SlideShowDef)alShows[1]).SMTPPort);
			Assert.Equal("http://localhost/show?a=1&b=2", ((SlideShowDef)alShows[2]).Address);
			Assert.Equal("ftp.localhost", ((SlideShowDef)alShows[2]).FTPServer);
		}
	}
}
