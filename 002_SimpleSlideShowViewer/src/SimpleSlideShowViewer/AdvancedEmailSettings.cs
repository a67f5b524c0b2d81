using System;
using System.Windows.Forms;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Advanced email settings: ports, SSL, SPA, STARTTLS, SMTP authentication and timeouts.
	/// NewSubscription opens it with ShowDefinition (a subscriber's email show), the Manager's
	/// ProgramSettings with ManifestFileObject (the publisher's account). OK writes the values
	/// back into that object; Cancel leaves it as it was.
	/// </summary>
	public partial class AdvancedEmailSettings : Form
	{
		SlideShowDef m_ssd = null;
		public SlideShowDef ShowDefinition
		{
			get { return m_ssd; }
			set
			{
				m_ssd = value;
				if (m_ssd != null)
				{
					FillControls(m_ssd.POP3Port, m_ssd.UsePOP3SSL, m_ssd.UsePOP3SPA, m_ssd.SMTPPort,
						m_ssd.UseSMTPSSL, m_ssd.SendSTARTTLS, m_ssd.SMTPAuth, m_ssd.UsePOP3Credentials,
						m_ssd.SMTPUserName, m_ssd.SMTPPassword, m_ssd.ServerTimeouts);
				}
			}
		}

		ManifestFile m_ManifestFile = null;
		public ManifestFile ManifestFileObject
		{
			get { return m_ManifestFile; }
			set
			{
				m_ManifestFile = value;
				if (m_ManifestFile != null)
				{
					FillControls(m_ManifestFile.POP3Port, m_ManifestFile.UsePOP3SSL, m_ManifestFile.UsePOP3SPA,
						m_ManifestFile.SMTPPort, m_ManifestFile.UseSMTPSSL, m_ManifestFile.SendSTARTTLS,
						m_ManifestFile.SMTPAuth, m_ManifestFile.UsePOP3Credentials, m_ManifestFile.SMTPUserName,
						m_ManifestFile.SMTPPassword, m_ManifestFile.ServerTimeouts);
				}
			}
		}

		public AdvancedEmailSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			UpdateSMTPAuthControls();
		}

		private void FillControls(int nPOP3Port, bool bUsePOP3SSL, bool bUsePOP3SPA, int nSMTPPort,
			bool bUseSMTPSSL, bool bSendSTARTTLS, bool bSMTPAuth, bool bUsePOP3Credentials,
			string strSMTPUserName, string strSMTPPassword, int nServerTimeouts)
		{
			nudPOP3Port.Value = Clamp(nPOP3Port, nudPOP3Port);
			chkUsePOP3SSL.Checked = bUsePOP3SSL;
			chkUsePOP3SPA.Checked = bUsePOP3SPA;
			nudSMTPPort.Value = Clamp(nSMTPPort, nudSMTPPort);
			chkUseSMTPSSL.Checked = bUseSMTPSSL;
			chkSendSTARTTLS.Checked = bSendSTARTTLS;
			chkSMTPAuth.Checked = bSMTPAuth;
			chkUsePOP3Credentials.Checked = bUsePOP3Credentials;
			txtSMTPUserName.Text = strSMTPUserName;
			txtSMTPPassword.Text = strSMTPPassword;
			nudServerTimeouts.Value = Clamp(nServerTimeouts, nudServerTimeouts);
			UpdateSMTPAuthControls();
		}

		/// <summary>
		/// A NumericUpDown throws on a value outside its range, so a stored value is brought
		/// within it.
		/// </summary>
		private static decimal Clamp(int nValue, NumericUpDown nud)
		{
			return Math.Max(nud.Minimum, Math.Min(nud.Maximum, nValue));
		}

		private void chkSMTPAuth_CheckedChanged(object sender, EventArgs e)
		{
			UpdateSMTPAuthControls();
		}

		/// <summary>
		/// The SMTP user name and password count only with SMTP authentication and without the
		/// POP3 credentials.
		/// </summary>
		private void UpdateSMTPAuthControls()
		{
			chkUsePOP3Credentials.Enabled = chkSMTPAuth.Checked;
			labelSMTPUserName.Enabled = txtSMTPUserName.Enabled = labelSMTPPassword.Enabled = txtSMTPPassword.Enabled =
				chkSMTPAuth.Checked && !chkUsePOP3Credentials.Checked;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (m_ssd != null)
			{
				m_ssd.POP3Port = (int) nudPOP3Port.Value;
				m_ssd.UsePOP3SSL = chkUsePOP3SSL.Checked;
				m_ssd.UsePOP3SPA = chkUsePOP3SPA.Checked;
				m_ssd.SMTPPort = (int) nudSMTPPort.Value;
				m_ssd.UseSMTPSSL = chkUseSMTPSSL.Checked;
				m_ssd.SendSTARTTLS = chkSendSTARTTLS.Checked;
				m_ssd.SMTPAuth = chkSMTPAuth.Checked;
				m_ssd.UsePOP3Credentials = chkUsePOP3Credentials.Checked;
				m_ssd.SMTPUserName = txtSMTPUserName.Text;
				m_ssd.SMTPPassword = txtSMTPPassword.Text;
				m_ssd.ServerTimeouts = (int) nudServerTimeouts.Value;
			}

			if (m_ManifestFile != null)
			{
				m_ManifestFile.POP3Port = (int) nudPOP3Port.Value;
				m_ManifestFile.UsePOP3SSL = chkUsePOP3SSL.Checked;
				m_ManifestFile.UsePOP3SPA = chkUsePOP3SPA.Checked;
				m_ManifestFile.SMTPPort = (int) nudSMTPPort.Value;
				m_ManifestFile.UseSMTPSSL = chkUseSMTPSSL.Checked;
				m_ManifestFile.SendSTARTTLS = chkSendSTARTTLS.Checked;
				m_ManifestFile.SMTPAuth = chkSMTPAuth.Checked;
				m_ManifestFile.UsePOP3Credentials = chkUsePOP3Credentials.Checked;
				m_ManifestFile.SMTPUserName = txtSMTPUserName.Text;
				m_ManifestFile.SMTPPassword = txtSMTPPassword.Text;
				m_ManifestFile.ServerTimeouts = (int) nudServerTimeouts.Value;
			}

			DialogResult = DialogResult.OK;
		}
	}
}
