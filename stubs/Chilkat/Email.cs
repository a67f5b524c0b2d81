// Stand-in for Chilkat.Email (Chilkat Software's mail component): one mail, built for sending or
// read from a POP3 server. Only the members SimpleSlideShow calls are here; MIME work is
// handed to MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace Chilkat
{
	public class Email
	{
		private class Attachment
		{
			public string FileName;
			public string ContentType;
			public byte[] Data;
		}

		private string m_strSubject = "";
		private string m_strBody = "";
		private string m_strFrom = "";
		private string m_strUidl = "";
		private InternetAddressList m_listTo = new InternetAddressList();
		private List<Attachment> m_listAttachments = new List<Attachment>();

		public Email()
		{
		}

		/// <summary>A mail read from a POP3 server (headers only or whole).</summary>
		internal Email(HeaderList headers, string strUidl)
		{
			m_strUidl = strUidl;
			m_strSubject = headers[HeaderId.Subject] ?? "";
			m_strFrom = headers[HeaderId.From] ?? "";
		}

		/// <summary>A whole mail read from a POP3 server.</summary>
		internal Email(MimeMessage message, string strUidl)
		{
			m_strUidl = strUidl;
			m_strSubject = message.Subject ?? "";
			m_strFrom = message.From.ToString();
			m_strBody = message.TextBody ?? "";
			m_listTo.AddRange(message.To);
			foreach (MimeEntity entity in message.Attachments)
			{
				MimePart part = entity as MimePart;
				if (part == null)
					continue;
				using (MemoryStream ms = new MemoryStream())
				{
					part.Content.DecodeTo(ms);
					Attachment att = new Attachment();
					att.FileName = part.FileName ?? "";
					att.ContentType = part.ContentType.MimeType;
					att.Data = ms.ToArray();
					m_listAttachments.Add(att);
				}
			}
		}

		public string Subject { get { return m_strSubject; } set { m_strSubject = value; } }
		/// <summary>The plain text body.</summary>
		public string Body { get { return m_strBody; } set { m_strBody = value; } }
		public string From { get { return m_strFrom; } set { m_strFrom = value; } }
		/// <summary>The POP3 unique id of a mail read from a server, else "".</summary>
		public string Uidl { get { return m_strUidl; } }
		public int NumAttachments { get { return m_listAttachments.Count; } }

		public void AddTo(string strFriendlyName, string strAddress)
		{
			m_listTo.Add(new MailboxAddress(strFriendlyName, strAddress));
		}

		/// <summary>Attaches a file; returns its content type, or null if it cannot be read.</summary>
		public string AddFileAttachment(string strPath)
		{
			try
			{
				Attachment att = new Attachment();
				att.Data = File.ReadAllBytes(strPath);
				att.FileName = Path.GetFileName(strPath.Replace('\\', Path.DirectorySeparatorChar));
				att.ContentType = MimeTypes.GetMimeType(att.FileName);
				m_listAttachments.Add(att);
				return att.ContentType;
			}
			catch
			{
				return null;
			}
		}

		public bool SetAttachmentFilename(int nIndex, string strFileName)
		{
			if (nIndex < 0 || nIndex >= m_listAttachments.Count)
				return false;
			m_listAttachments[nIndex].FileName = strFileName;
			return true;
		}

		public string GetAttachmentFilename(int nIndex)
		{
			return (nIndex >= 0 && nIndex < m_listAttachments.Count) ? m_listAttachments[nIndex].FileName : null;
		}

		public byte[] GetAttachmentData(int nIndex)
		{
			return (nIndex >= 0 && nIndex < m_listAttachments.Count) ? m_listAttachments[nIndex].Data : null;
		}

		internal MimeMessage ToMimeMessage()
		{
			MimeMessage message = new MimeMessage();
			message.From.AddRange(InternetAddressList.Parse(m_strFrom));
			message.To.AddRange(m_listTo);
			message.Subject = m_strSubject;
			BodyBuilder builder = new BodyBuilder();
			builder.TextBody = m_strBody;
			foreach (Attachment att in m_listAttachments)
				builder.Attachments.Add(att.FileName, att.Data, ContentType.Parse(att.ContentType));
			message.Body = builder.ToMessageBody();
			return message;
		}
	}
}
