using System;
using System.IO;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Synchronizes a slide show from a POP3 account: the manifest mail ("SimpleSlideShow manifest:")
	/// and the image mails ("SimpleSlideShow image: FilePath") that the Manager's EmailSynchronize
	/// sends there. Each image mail carries "device_name.jpg" and "device_name_t.jpg" for every
	/// target device of the show. The base class runs the job; this class serves its remote files
	/// from the mails.
	/// </summary>
	internal class EmailSynchronizer : Synchronizer
	{
		#region class data
		private string m_strMail = "YOUR_CHILKAT_UNLOCK_CODE";
		private Chilkat.MailMan m_MailMan;
		/// <summary>
		/// Headers of every mail of the account, read when the job asks for the manifest
		/// </summary>
		private Chilkat.EmailBundle m_HeaderBundle;
		/// <summary>
		/// The image mail fetched last: an image and its thumbnail come from the same mail
		/// </summary>
		private Chilkat.Email m_emailImage;
		#endregion

		#region protected and private members

		/// <summary>
		/// Logs on to the POP3 account of the subscription and reads the headers of its mails.
		/// </summary>
		/// <returns>"OK" or an error text</returns>
		private string ReadAccount()
		{
			m_MailMan = new Chilkat.MailMan();
			m_emailImage = null;
			if (!m_MailMan.UnlockComponent(m_strMail))
			{
				return m_MailMan.LastErrorText;
			}

			m_MailMan.MailHost = m_SlideShowDef.POP3Server;
			m_MailMan.MailPort = m_SlideShowDef.POP3Port;
			m_MailMan.Pop3SPA = m_SlideShowDef.UsePOP3SPA;
			m_MailMan.PopSsl = m_SlideShowDef.UsePOP3SSL;
			m_MailMan.PopUsername = m_SlideShowDef.EmailUserName;
			m_MailMan.PopPassword = m_SlideShowDef.EmailPassword;
			m_MailMan.ConnectTimeout = m_SlideShowDef.ServerTimeouts;
			m_MailMan.ReadTimeout = m_SlideShowDef.ServerTimeouts;
			m_MailMan.Filter = "";

			// Headers only: the mails are fetched whole one at a time
			m_HeaderBundle = m_MailMan.GetAllHeaders(0);
			if (m_HeaderBundle == null)
			{
				return "Unable to read the email account \"" + m_SlideShowDef.EmailUserName + "\": " + m_MailMan.LastErrorText;
			}
			return "OK";
		}

		/// <summary>
		/// Header of the first mail whose subject starts with the text and ends with the rest, or null
		/// </summary>
		private Chilkat.Email FindMail(string strSubjectStart, string strRest)
		{
			for (int i = 0; i < m_HeaderBundle.MessageCount; i++)
			{
				Chilkat.Email email = m_HeaderBundle.GetEmail(i);
				if (email.Subject.StartsWith(strSubjectStart)
					&& (strRest == null || email.Subject.Substring(strSubjectStart.Length) == strRest))
				{
					return email;
				}
			}
			return null;
		}

		/// <summary>
		/// Header of the image mail of a remote device image path
		/// (GetFolderName(tds) + FilePath + ".jpg" or "_t.jpg"), or null
		/// </summary>
		private Chilkat.Email FindImageMail(string strRemotePath, out string strAttachment)
		{
			strAttachment = null;
			string strDevice = ImageSizes.GetFolderName(m_CurrentTDS);
			if (m_HeaderBundle == null || !strRemotePath.StartsWith(strDevice + "\\") || !strRemotePath.EndsWith(".jpg"))
			{
				return null;
			}
			string strFilePath = strRemotePath.Substring(strDevice.Length, strRemotePath.Length - strDevice.Length - 4);
			string strSuffix = "";
			Chilkat.Email email = FindMail("SimpleSlideShow image: ", strFilePath);
			if (email == null && strFilePath.EndsWith("_t"))
			{
				strSuffix = "_t";
				strFilePath = strFilePath.Substring(0, strFilePath.Length - 2);
				email = FindMail("SimpleSlideShow image: ", strFilePath);
			}
			// The Manager names the attachments "<device>_<name>.jpg" and "<device>_<name>_t.jpg"
			strAttachment = strDevice + "_" + strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1) + strSuffix + ".jpg";
			return email;
		}

		/// <summary>
		/// "Manifest.xml" is the body of the manifest mail (the account is read first); an image
		/// or thumbnail is the attachment of the current device in the image mail.
		/// </summary>
		protected override string GetRemoteImage(string strRemotePath, string strLocalPath)
		{
			try
			{
				if (strRemotePath == "Manifest.xml")
				{
					string strResult = ReadAccount();
					if (strResult != "OK")
					{
						return strResult;
					}
					Chilkat.Email header = FindMail("SimpleSlideShow manifest:", null);
					if (header == null)
					{
						return "No slide show was found at the email account \"" + m_SlideShowDef.EmailUserName + "\".";
					}
					Chilkat.Email emailManifest = m_MailMan.FetchEmail(header.Uidl);
					if (emailManifest == null)
					{
						return m_MailMan.LastErrorText;
					}
					File.WriteAllText(strLocalPath, emailManifest.Body);
					return "OK";
				}

				string strAttachment;
				Chilkat.Email emailHeader = FindImageMail(strRemotePath, out strAttachment);
				if (emailHeader == null)
				{
					return "Error - no mail holds " + strRemotePath;
				}
				if (m_emailImage == null || m_emailImage.Uidl != emailHeader.Uidl)
				{
					m_emailImage = m_MailMan.FetchEmail(emailHeader.Uidl);
					if (m_emailImage == null)
					{
						return "Error - " + m_MailMan.LastErrorText;
					}
				}
				for (int i = 0; i < m_emailImage.NumAttachments; i++)
				{
					if (m_emailImage.GetAttachmentFilename(i) == strAttachment)
					{
						File.WriteAllBytes(strLocalPath, m_emailImage.GetAttachmentData(i));
						return "OK";
					}
				}
				return "Error - the mail \"" + emailHeader.Subject + "\" has no " + strAttachment;
			}
			catch (Exception e)
			{
				return "Error - " + e.Message;
			}
		}
		#endregion
	}
}
