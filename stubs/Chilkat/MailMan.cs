// Stand-in for Chilkat.MailMan (Chilkat Software's POP3/SMTP mail component, not served by any
// registry). Only the members SimpleSlideShow calls are here; the POP3 and SMTP work is handed
// to MailKit. Each call opens its own POP3 or SMTP session and closes it when done, so a
// deletion is committed at once (as with Chilkat's ImmediateDelete default).
// UnlockComponent is Chilkat's licence check and stays in force: it refuses every code, and a
// locked MailMan fails every call. Only a test may unlock it, by setting the private static
// field s_bUnlockedByTest through reflection; nothing in the programs does.
using System;
using System.Collections.Generic;
using System.Net;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace Chilkat
{
	public class MailMan
	{
		private static bool s_bUnlockedByTest = false;

		private string m_strLastErrorText = "";
		private string m_strMailHost = "";
		private int m_nMailPort = 110;
		private bool m_bPop3SPA = false;
		private bool m_bPopSsl = false;
		private string m_strSmtpHost = "";
		private int m_nSmtpPort = 25;
		private bool m_bSmtpSsl = false;
		private bool m_bStartTLS = false;
		private string m_strPopUsername = "";
		private string m_strPopPassword = "";
		private string m_strSmtpUsername = "";
		private string m_strSmtpPassword = "";
		private int m_nConnectTimeout = 30;
		private int m_nReadTimeout = 30;
		private string m_strFilter = "";

		public string LastErrorText { get { return m_strLastErrorText; } }
		public string MailHost { get { return m_strMailHost; } set { m_strMailHost = value; } }
		public int MailPort { get { return m_nMailPort; } set { m_nMailPort = value; } }
		/// <summary>Log on to the POP3 server with Secure Password Authentication (NTLM).</summary>
		public bool Pop3SPA { get { return m_bPop3SPA; } set { m_bPop3SPA = value; } }
		public bool PopSsl { get { return m_bPopSsl; } set { m_bPopSsl = value; } }
		public string SmtpHost { get { return m_strSmtpHost; } set { m_strSmtpHost = value; } }
		public int SmtpPort { get { return m_nSmtpPort; } set { m_nSmtpPort = value; } }
		public bool SmtpSsl { get { return m_bSmtpSsl; } set { m_bSmtpSsl = value; } }
		public bool StartTLS { get { return m_bStartTLS; } set { m_bStartTLS = value; } }
		public string PopUsername { get { return m_strPopUsername; } set { m_strPopUsername = value; } }
		public string PopPassword { get { return m_strPopPassword; } set { m_strPopPassword = value; } }
		/// <summary>SMTP authentication is used only when this is not empty.</summary>
		public string SmtpUsername { get { return m_strSmtpUsername; } set { m_strSmtpUsername = value; } }
		public string SmtpPassword { get { return m_strSmtpPassword; } set { m_strSmtpPassword = value; } }
		/// <summary>Seconds.</summary>
		public int ConnectTimeout { get { return m_nConnectTimeout; } set { m_nConnectTimeout = value; } }
		/// <summary>Seconds.</summary>
		public int ReadTimeout { get { return m_nReadTimeout; } set { m_nReadTimeout = value; } }
		/// <summary>Only the empty filter (every mail) is supported.</summary>
		public string Filter { get { return m_strFilter; } set { m_strFilter = value; } }

		public bool UnlockComponent(string strUnlockCode)
		{
			return CheckUnlocked("UnlockComponent");
		}

		/// <summary>Connects to the POP3 server (no logon).</summary>
		public bool VerifyPopConnection()
		{
			if (!CheckUnlocked("VerifyPopConnection"))
				return false;
			return Try("VerifyPopConnection", delegate
			{
				using (Pop3Client pop = new Pop3Client())
				{
					OpenPop3(pop);
					pop.Disconnect(true);
				}
			});
		}

		/// <summary>Connects to the POP3 server and logs on with PopUsername/PopPassword.</summary>
		public bool VerifyPopLogin()
		{
			if (!CheckUnlocked("VerifyPopLogin"))
				return false;
			return Try("VerifyPopLogin", delegate
			{
				using (Pop3Client pop = ConnectPop3())
					pop.Disconnect(true);
			});
		}

		/// <summary>Connects to the SMTP server (no logon).</summary>
		public bool VerifySmtpConnection()
		{
			if (!CheckUnlocked("VerifySmtpConnection"))
				return false;
			return Try("VerifySmtpConnection", delegate
			{
				using (SmtpClient smtp = new SmtpClient())
				{
					OpenSmtp(smtp);
					smtp.Disconnect(true);
				}
			});
		}

		/// <summary>Connects to the SMTP server and logs on with SmtpUsername/SmtpPassword.</summary>
		public bool VerifySmtpLogin()
		{
			if (!CheckUnlocked("VerifySmtpLogin"))
				return false;
			return Try("VerifySmtpLogin", delegate
			{
				using (SmtpClient smtp = new SmtpClient())
				{
					OpenSmtp(smtp);
					smtp.Authenticate(m_strSmtpUsername, m_strSmtpPassword);
					smtp.Disconnect(true);
				}
			});
		}

		/// <summary>
		/// Headers of every mail of the POP3 account, each with its Uidl (the project asks for
		/// 0 body lines; none are kept). Null on failure (LastErrorText tells why).
		/// </summary>
		public EmailBundle GetAllHeaders(int nBodyLines)
		{
			if (!CheckUnlocked("GetAllHeaders"))
				return null;
			try
			{
				using (Pop3Client pop = ConnectPop3())
				{
					EmailBundle bundle = new EmailBundle();
					IList<string> uids = pop.GetMessageUids();
					for (int i = 0; i < pop.Count; i++)
					{
						bundle.Add(new Email(pop.GetMessageHeaders(i), uids[i]));
					}
					pop.Disconnect(true);
					m_strLastErrorText = "";
					return bundle;
				}
			}
			catch (Exception ex)
			{
				SetError("GetAllHeaders", ex);
				return null;
			}
		}

		/// <summary>The whole mail with this Uidl, or null.</summary>
		public Email FetchEmail(string strUidl)
		{
			if (!CheckUnlocked("FetchEmail"))
				return null;
			try
			{
				using (Pop3Client pop = ConnectPop3())
				{
					int nIndex = pop.GetMessageUids().IndexOf(strUidl);
					Email email = null;
					if (nIndex == -1)
						m_strLastErrorText = "FetchEmail: no mail with UIDL " + strUidl;
					else
					{
						email = new Email(pop.GetMessage(nIndex), strUidl);
						m_strLastErrorText = "";
					}
					pop.Disconnect(true);
					return email;
				}
			}
			catch (Exception ex)
			{
				SetError("FetchEmail", ex);
				return null;
			}
		}

		/// <summary>Deletes the mail with the email's Uidl from the POP3 server at once.</summary>
		public bool DeleteEmail(Email email)
		{
			if (!CheckUnlocked("DeleteEmail"))
				return false;
			try
			{
				using (Pop3Client pop = ConnectPop3())
				{
					int nIndex = pop.GetMessageUids().IndexOf(email.Uidl);
					if (nIndex != -1)
						pop.DeleteMessage(nIndex);
					// QUIT commits the deletion
					pop.Disconnect(true);
					m_strLastErrorText = nIndex == -1 ? "DeleteEmail: no mail with UIDL " + email.Uidl : "";
					return nIndex != -1;
				}
			}
			catch (Exception ex)
			{
				SetError("DeleteEmail", ex);
				return false;
			}
		}

		/// <summary>Sends the mail through the SMTP server.</summary>
		public bool SendEmail(Email email)
		{
			if (!CheckUnlocked("SendEmail"))
				return false;
			return Try("SendEmail", delegate
			{
				using (SmtpClient smtp = new SmtpClient())
				{
					OpenSmtp(smtp);
					if (!String.IsNullOrEmpty(m_strSmtpUsername))
						smtp.Authenticate(m_strSmtpUsername, m_strSmtpPassword);
					smtp.Send(email.ToMimeMessage());
					smtp.Disconnect(true);
				}
			});
		}

		private void OpenSmtp(SmtpClient smtp)
		{
			smtp.Timeout = m_nConnectTimeout * 1000;
			SecureSocketOptions sso = m_bSmtpSsl ? SecureSocketOptions.SslOnConnect
				: (m_bStartTLS ? SecureSocketOptions.StartTls : SecureSocketOptions.None);
			smtp.Connect(m_strSmtpHost, m_nSmtpPort, sso);
			smtp.Timeout = m_nReadTimeout * 1000;
		}

		private void OpenPop3(Pop3Client pop)
		{
			pop.Timeout = m_nConnectTimeout * 1000;
			pop.Connect(m_strMailHost, m_nMailPort, m_bPopSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
			pop.Timeout = m_nReadTimeout * 1000;
		}

		private Pop3Client ConnectPop3()
		{
			Pop3Client pop = new Pop3Client();
			try
			{
				OpenPop3(pop);
				NetworkCredential cred = new NetworkCredential(m_strPopUsername, m_strPopPassword);
				if (m_bPop3SPA)
					pop.Authenticate(new SaslMechanismNtlm(cred));
				else
				{
					// Plain POP3 logon (USER/PASS, or APOP where offered), one try as Chilkat's
					pop.AuthenticationMechanisms.Clear();
					pop.Authenticate(cred);
				}
				return pop;
			}
			catch
			{
				pop.Dispose();
				throw;
			}
		}

		private bool Try(string strMethod, Action work)
		{
			try
			{
				work();
				m_strLastErrorText = "";
				return true;
			}
			catch (Exception ex)
			{
				SetError(strMethod, ex);
				return false;
			}
		}

		private bool CheckUnlocked(string strMethod)
		{
			if (s_bUnlockedByTest)
				return true;
			m_strLastErrorText = strMethod + ": The component is locked. UnlockComponent refused the unlock code; a purchased licence is required.";
			return false;
		}

		private void SetError(string strMethod, Exception ex)
		{
			m_strLastErrorText = strMethod + ": " + ex.Message;
		}
	}
}
