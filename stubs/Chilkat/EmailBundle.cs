// Stand-in for Chilkat.EmailBundle (Chilkat Software's mail component): the mails that
// MailMan.GetAllHeaders read from a POP3 account. Only the members SimpleSlideShow calls are here.
using System.Collections.Generic;

namespace Chilkat
{
	public class EmailBundle
	{
		private List<Email> m_listEmails = new List<Email>();

		public int MessageCount { get { return m_listEmails.Count; } }

		public Email GetEmail(int nIndex)
		{
			return (nIndex >= 0 && nIndex < m_listEmails.Count) ? m_listEmails[nIndex] : null;
		}

		internal void Add(Email email)
		{
			m_listEmails.Add(email);
		}
	}
}
