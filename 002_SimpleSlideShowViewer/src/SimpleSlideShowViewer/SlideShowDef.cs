/*
 * Holds the settings of one slide show: its name, address, sync type and two flags, plus email and
 * FTP settings that only apply to some sync types. A show can be built empty, from plain values,
 * or from ShowDef XML, and every XML path goes through LoadDataFromXmlNode. That method reads only
 * the settings block that matches the Type it has already read. GetXml writes the same element
 * names back, so its output can be loaded again with passwords marked as encoded. Read failures
 * are not thrown: they replace Name with an error text and leave the other fields at whatever was
 * read before the failure.
 */
using System;
using System.Xml;
using System.Security;

namespace SimpleSlideShowViewer
{
	public class SlideShowDef
	{
		/// <summary>
		/// Numbered from 1, so Local=1, Web=2, Email=3, Flickr=4 and FTP=5. Enum.Parse during
		/// loading accepts either the name or the number, so Type text "3" also selects Email.
		/// </summary>
		public enum SyncType { Local=1, Web, Email, Flickr, FTP };
		
		SyncType m_SyncType = SyncType.Local;

        /// <summary>
        /// Besides holding the loaded or assigned name, this field is where any read failure is
        /// reported, as an error text.
        /// </summary>
        private string m_strShowName;
        public string Name
        {
            get { return m_strShowName; }
            set { m_strShowName = value; }
        }
        /// <summary>
        /// Passes Name through OptionsFile.GetGuidStrippedPath for display, while Name itself is
        /// left unchanged, so saving keeps the full value.
        /// </summary>
        public string DisplayName
        {
            get { return OptionsFile.GetGuidStrippedPath(m_strShowName); }
        }
        private string m_strAddress;
		public string Address
		{
			get { return m_strAddress; }
			set { m_strAddress = value; }
		}

		public SyncType ShowSyncType
		{
			get {
					return m_SyncType; }
			set { 
					m_SyncType = value; }
		}

		/// <summary>
		/// SyncShow and ViewShow both default to true and are saved and loaded for every sync type,
		/// outside the settings blocks.
		/// </summary>
		private bool m_bSyncShow = true;
		public bool SyncShow
		{
			get { return m_bSyncShow; }
			set { m_bSyncShow = value; }
		}

		private bool m_bViewShow = true;
		public bool ViewShow
		{
			get { return m_bViewShow; }
			set { m_bViewShow = value; }
		}

		//EMAIL setup settings
		bool m_bSyncViaEmail = false;
		/// <summary>
		/// The email fields are read from XML and written by GetXml only when the sync type is
		/// Email, and for other types they keep these defaults.
		/// </summary>
		public bool SyncViaEmail
		{
			get { return m_bSyncViaEmail; }
			set { m_bSyncViaEmail = value; }
		}

		string m_strPOP3Server = "";
		public string POP3Server
		{
			get { return m_strPOP3Server; }
			set { m_strPOP3Server = value; }
		}

		string m_strSMTPServer = "";
		public string SMTPServer
		{
			get { return m_strSMTPServer; }
			set { m_strSMTPServer = value; }
		}

		string m_strEmailUserName = "";
		public string EmailUserName
		{
			get { return m_strEmailUserName; }
			set { m_strEmailUserName = value; }
		}

		/// <summary>
		/// Holds the password as plain text in memory, and encoding applies only to the XML form.
		/// </summary>
		string m_strEmailPassword = "";
		public string EmailPassword
		{
			get { return m_strEmailPassword; }
			set { m_strEmailPassword = value; }
		}

		bool m_bUsePOP3SPA = false;
		public bool UsePOP3SPA
		{
			get { return m_bUsePOP3SPA; }
			set { m_bUsePOP3SPA = value; }
		}

		/// <summary>
		/// 110 here and 25 for SMTP are the standard POP3 and SMTP ports, and they are used when
		/// the XML gives no port.
		/// </summary>
		int m_nPOP3Port = 110;
		public int POP3Port
		{
			get { return m_nPOP3Port; }
			set { m_nPOP3Port = value; }
		}

		bool m_bUsePOP3SSL = false;
		public bool UsePOP3SSL
		{
			get { return m_bUsePOP3SSL; }
			set { m_bUsePOP3SSL = value; }
		}

		int m_nSMTPPort = 25;
		public int SMTPPort
		{
			get { return m_nSMTPPort; }
			set { m_nSMTPPort = value; }
		}

		bool m_bUseSMTPSSL = false;
		public bool UseSMTPSSL
		{
			get { return m_bUseSMTPSSL; }
			set { m_bUseSMTPSSL = value; }
		}

		bool m_bSMTPAuth = false;
		public bool SMTPAuth
		{
			get { return m_bSMTPAuth; }
			set { m_bSMTPAuth = value; }
		}

		bool m_bUsePOP3Credentials = true;
		public bool UsePOP3Credentials
		{
			get { return m_bUsePOP3Credentials; }
			set { m_bUsePOP3Credentials = value; }
		}

		string m_strSMTPUserName = "";
		public string SMTPUserName
		{
			get { return m_strSMTPUserName; }
			set { m_strSMTPUserName = value; }
		}

		string m_strSMTPPassword = "";
		public string SMTPPassword
		{
			get { return m_strSMTPPassword; }
			set { m_strSMTPPassword = value; }
		}

		bool m_bSendSTARTTLS = false;
		public bool SendSTARTTLS
		{
			get { return m_bSendSTARTTLS; }
			set { m_bSendSTARTTLS = value; }
		}

		int m_nServerTimeouts = 30;
		public int ServerTimeouts
		{
			get { return m_nServerTimeouts; }
			set { m_nServerTimeouts = value; }
		}


		//FTP setup settings
		string m_strFTPServer = "";
		/// <summary>
		/// The FTP fields are loaded and saved for both FTP and Web shows.
		/// </summary>
		public string FTPServer
		{
			get { return m_strFTPServer; }
			set { m_strFTPServer = value; }
		}

		bool m_bAnonymous = false;
		public bool FTPAnonymous
		{
			get { return m_bAnonymous; }
			set { m_bAnonymous = value; }
		}

		string m_strFTPUserName = "";
		public string FTPUserName
		{
			get { return m_strFTPUserName; }
			set { m_strFTPUserName = value; }
		}

		string m_strFTPPassword = "";
		public string FTPPassword
		{
			get { return m_strFTPPassword; }
			set { m_strFTPPassword = value; }
		}

		string m_strFTPRemotePath = "";
		public string FTPRemotePath
		{
			get { return m_strFTPRemotePath; }
			set { m_strFTPRemotePath = value;}
		}

		//
		// construction/destruction
		//
		public SlideShowDef()
		{
    	}

		/// <summary>
		/// Every setting other than these three stays at its default.
		/// </summary>
		public SlideShowDef(string strShowName,
							string strAddress,
							SyncType sType)
		{
			m_strShowName = strShowName;
			m_strAddress = strAddress;
			m_SyncType = sType;
		}


		/// <summary>
		/// When bEncryptedPassword is false, password elements are taken as written, and when it is
		/// true they pass through WordSync.GetWord. This catch only covers text that LoadXml cannot
		/// parse, because errors after that are caught inside LoadDataFromXmlNode.
		/// </summary>
		public SlideShowDef(string strXml, bool bEncryptedPassword)
		{
			try
			{
				XmlDocument xmlShowFile = new XmlDocument();
				xmlShowFile.LoadXml(strXml);

				LoadDataFromXmlNode(xmlShowFile.DocumentElement, bEncryptedPassword);		
			}
			catch
			{
				m_strShowName = "ERROR: Unable to read show definition";
			}

		}


		/// <summary>
		/// Behaves like the two-argument form with passwords taken as encoded, which matches what
		/// GetXml writes.
		/// </summary>
		public SlideShowDef(string strXml)
		{
			try
			{
				XmlDocument xmlShowFile = new XmlDocument();
				xmlShowFile.LoadXml(strXml);

				LoadDataFromXmlNode(xmlShowFile.DocumentElement, true);		
			}
			catch
			{
				m_strShowName = "ERROR: Unable to read show definition";
			}

		}

		/// <summary>
		/// Elements are looked up by name directly under nodeMain, and each missing one leaves its
		/// field unchanged, so partial XML loads over the defaults. Type must be read before the
		/// settings blocks because it decides which block is read, so an EmailSettings element in
		/// an FTP show is ignored.
		/// </summary>
		private void LoadDataFromXmlNode(XmlNode nodeMain, bool bEncryptedPassword)
		{
			try
			{
				XmlNode nodeTemp = nodeMain.SelectSingleNode("Name");
				if (nodeTemp != null)
					m_strShowName = nodeTemp.InnerText;

                nodeTemp = nodeMain.SelectSingleNode("Address");
				if (nodeTemp != null)
					m_strAddress = nodeTemp.InnerText;

				nodeTemp = nodeMain.SelectSingleNode("Type");
				if (nodeTemp != null)
					m_SyncType = (SyncType)Enum.Parse(typeof(SyncType), nodeTemp.InnerText);

				if (m_SyncType == SyncType.Email)
				{
					nodeTemp = nodeMain.SelectSingleNode("EmailSettings");
					if (nodeTemp != null)
					{
						XmlNode nodeTemp2 = nodeTemp.SelectSingleNode("POP3Server");
						if (nodeTemp2 != null)
							m_strPOP3Server = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("EmailUserName");
						if (nodeTemp2 != null)
							m_strEmailUserName = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("EmailPassword");
						if (nodeTemp2 != null)
							if (bEncryptedPassword)
								m_strEmailPassword = WordSync.GetWord(nodeTemp2.InnerText);
							else
								m_strEmailPassword = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("UsePOP3SPA");
						if (nodeTemp2 != null)
							m_bUsePOP3SPA = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("POP3Port");
						// int.Parse throws on empty or non-numeric text and on values outside the
						// int range, with the same result as a bad boolean.
						if (nodeTemp2 != null)
							m_nPOP3Port = int.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("UsePOP3SSL");
						if (nodeTemp2 != null)
							m_bUsePOP3SSL = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("SMTPServer");
						if (nodeTemp2 != null)
							m_strSMTPServer = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("SMTPPort");
						if (nodeTemp2 != null)
							m_nSMTPPort = int.Parse(nodeTemp2.InnerText);
						
						nodeTemp2 = nodeTemp.SelectSingleNode("UseSMTPSSL");
						if (nodeTemp2 != null)
							m_bUseSMTPSSL = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("SMTPAuth");
						if (nodeTemp2 != null)
							m_bSMTPAuth = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("UsePOP3Credentials");
						if (nodeTemp2 != null)
							m_bUsePOP3Credentials = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("SMTPUserName");
						if (nodeTemp2 != null)
							m_strSMTPUserName = nodeTemp2.InnerText;
						
						nodeTemp2 = nodeTemp.SelectSingleNode("SMTPPassword");
						if (nodeTemp2 != null)
							if (bEncryptedPassword)
								m_strSMTPPassword = WordSync.GetWord(nodeTemp2.InnerText);
							else
								m_strSMTPPassword = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("SendSTARTTLS");
						if (nodeTemp2 != null)
							m_bSendSTARTTLS = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("ServerTimeouts");
						if (nodeTemp2 != null)
							m_nServerTimeouts = int.Parse(nodeTemp2.InnerText);
					}
				}
				else if (m_SyncType == SyncType.FTP || m_SyncType == SyncType.Web)
				{
					nodeTemp = nodeMain.SelectSingleNode("FTPSettings");
					if (nodeTemp != null)
					{
						// For FTP shows the server also overwrites Address, replacing the value
						// read from the Address element above. A Web show keeps its web address.
						XmlNode nodeTemp2 = nodeTemp.SelectSingleNode("FTPServer");
						if (nodeTemp2 != null)
						{
							m_strFTPServer = nodeTemp2.InnerText;
							if (m_SyncType == SyncType.FTP)
								m_strAddress = m_strFTPServer;
						}

						nodeTemp2 = nodeTemp.SelectSingleNode("Anonymous");
						if (nodeTemp2 != null)
							m_bAnonymous = bool.Parse(nodeTemp2.InnerText);

						nodeTemp2 = nodeTemp.SelectSingleNode("FTPUserName");
						if (nodeTemp2 != null)
							m_strFTPUserName = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("FTPPassword");
						if (nodeTemp2 != null)
							if (bEncryptedPassword)
								m_strFTPPassword = WordSync.GetWord(nodeTemp2.InnerText);
							else
								m_strFTPPassword = nodeTemp2.InnerText;

						nodeTemp2 = nodeTemp.SelectSingleNode("FTPRemotePath");
						if (nodeTemp2 != null)
							m_strFTPRemotePath = nodeTemp2.InnerText;
					}
				}

				// SyncShow and ViewShow are read after the type blocks, so a failure inside a
				// block leaves both at true even when the XML sets them.
				nodeTemp = nodeMain.SelectSingleNode("SyncShow");
				if (nodeTemp != null)
					m_bSyncShow = bool.Parse(nodeTemp.InnerText);

				nodeTemp = nodeMain.SelectSingleNode("ViewShow");
				if (nodeTemp != null)
					m_bViewShow = bool.Parse(nodeTemp.InnerText);
			}
			catch
			{
				m_strShowName = "ERROR: Unable to read show definition";
			}
			
		}


		/// <summary>
		/// The node's own name is not checked, so any element holding the expected children loads.
		/// </summary>
		public SlideShowDef(XmlNode node)	//a node assumed to be "ShowDef"
		{
			LoadDataFromXmlNode(node, true);	//passwords assumed to be encrypted here
		}

		/// <summary>
		/// Builds one ShowDef element as text for inclusion in a larger file. Passwords are always
		/// encoded with WordSync.PutWord, so read the result back with bEncryptedPassword set to
		/// true. Booleans come out as True or False, which bool.Parse accepts. Text is escaped for
		/// XML, and a null Name or Address gives an empty element.
		/// </summary>
		public string GetXml()
		{
			String strXml;
			strXml =	"		<ShowDef>\n";
			strXml +=	"			<Name>" + SecurityElement.Escape(Name) + "</Name>\n";
			strXml +=	"			<Address>" + SecurityElement.Escape(Address) + "</Address>\n";
			// Type is written as the enum name, for example FTP, which Enum.Parse reads back.
			strXml +=	"			<Type>" + ShowSyncType.ToString() + "</Type>\n";
			strXml +=	"			<SyncShow>" + SyncShow.ToString() + "</SyncShow>\n";
			strXml +=	"			<ViewShow>" + ViewShow.ToString() + "</ViewShow>\n";

			// Only the block for the current type is written, mirroring the load side, so Local
			// and Flickr shows get neither block.
			if (ShowSyncType == SlideShowDef.SyncType.Email)
			{
				strXml = strXml +	"				<EmailSettings>";
				strXml +=	"					<POP3Server>" + SecurityElement.Escape(POP3Server) + "</POP3Server>\n";
				strXml +=	"					<EmailUserName>" + SecurityElement.Escape(EmailUserName) + "</EmailUserName>\n";
				strXml +=	"					<EmailPassword>" + WordSync.PutWord(EmailPassword) + "</EmailPassword>\n";
				strXml +=	"					<UsePOP3SPA>" + UsePOP3SPA.ToString() + "</UsePOP3SPA>\n";
				strXml +=	"					<POP3Port>" + POP3Port.ToString() + "</POP3Port>\n";
				strXml +=	"					<UsePOP3SSL>" + UsePOP3SSL.ToString() + "</UsePOP3SSL>\n";
				strXml +=	"					<SMTPServer>" + SecurityElement.Escape(SMTPServer) + "</SMTPServer>\n";
				strXml +=	"					<SMTPPort>" + SMTPPort.ToString() + "</SMTPPort>\n";
				strXml +=	"					<UseSMTPSSL>" + UseSMTPSSL.ToString() + "</UseSMTPSSL>\n";
				strXml +=	"					<SMTPAuth>" + SMTPAuth.ToString() + "</SMTPAuth>\n";
				strXml +=	"					<UsePOP3Credentials>" + UsePOP3Credentials.ToString() + "</UsePOP3Credentials>\n";
				strXml +=	"					<SMTPUserName>" + SecurityElement.Escape(SMTPUserName) + "</SMTPUserName>\n";
				strXml +=	"					<SMTPPassword>" + WordSync.PutWord(SMTPPassword) + "</SMTPPassword>\n";
				strXml +=	"					<SendSTARTTLS>" + SendSTARTTLS.ToString() + "</SendSTARTTLS>\n";
				strXml +=	"					<ServerTimeouts>" + ServerTimeouts.ToString() + "</ServerTimeouts>\n";
				strXml = strXml + "				</EmailSettings>";
			}
			else
				if (ShowSyncType == SlideShowDef.SyncType.FTP || 
					ShowSyncType == SlideShowDef.SyncType.Web)
			{
					// This block is written for Web shows too, so a Web show that is saved and
					// reloaded keeps its FTP fields.
					strXml +=		"				<FTPSettings>\n";
					strXml +=		"					<FTPServer>" + SecurityElement.Escape(FTPServer) + "</FTPServer>\n";
					strXml +=		"					<Anonymous>" + FTPAnonymous.ToString() + "</Anonymous>\n";
					strXml +=		"					<FTPUserName>" + SecurityElement.Escape(FTPUserName) + "</FTPUserName>\n";
					strXml +=		"					<FTPPassword>" + WordSync.PutWord(FTPPassword) + "</FTPPassword>\n";
					strXml +=		"					<FTPRemotePath>" + SecurityElement.Escape(FTPRemotePath) + "</FTPRemotePath>\n";
					strXml +=		"				</FTPSettings>\n";
			}

			strXml +=	  "		</ShowDef>\n";

			// The result is a single element fragment, and on its own it can be passed to the
			// string constructor, since LoadXml accepts it as the root element.
			return strXml;
		}



	}
}
