using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace SimpleSlideShowSync
{
	/// <summary>
	/// Kind of a licence key.
	/// </summary>
	public enum PhotoSyncType
	{
		Invalid,
		Eval,
		Perm
	}

	/// <summary>
	/// Source of the integrity key that every SimpleSlideShow licence key is signed with.
	/// </summary>
	public class PhotoSyncer
	{
		public static string GetK()
		{
			return "SimpleSlideShow/Zenvotec Family Industry/PhotoSync";
		}
	}

	/// <summary>
	/// A licence key. The key text is "---BEGIN KEY---", a base64 body, ".", a base64 HMAC-SHA256 of
	/// the body keyed on K, and "---END KEY---"; white space inside is ignored. The body holds the
	/// fields type, application list, binding, evaluation begin, evaluation days and slide show data,
	/// one per line.
	/// </summary>
	public class PhotoSync
	{
		const string BEGIN_MARK = "---BEGIN KEY---";
		const string END_MARK = "---END KEY---";

		string m_strStatus = "OK";
		PhotoSyncType m_PhotoSyncType = PhotoSyncType.Invalid;
		string m_strData = "";
		string m_strApplication = "";
		string m_strBinding = "";
		DateTime m_dtEB = DateTime.MinValue;
		int m_nED = 0;
		string m_strK = "";
		string m_strEL = "";

		/// <summary>
		/// Reads and checks the key text strKey against the integrity key k. Status is "OK" when the
		/// key is whole and, for an evaluation key, not expired.
		/// </summary>
		public PhotoSync(string strKey, string k)
		{
			m_strK = k;
			m_strEL = strKey;
			m_strStatus = Parse(strKey);
			if (m_strStatus != "OK")
			{
				m_PhotoSyncType = PhotoSyncType.Invalid;
			}
		}

		/// <summary>
		/// An empty key, to be filled in and turned into text with PhotoType().
		/// </summary>
		public PhotoSync()
		{
		}

		public string Status
		{
			get { return m_strStatus; }
		}

		public PhotoSyncType PhotoSyncType
		{
			get { return m_PhotoSyncType; }
			set { m_PhotoSyncType = value; }
		}

		/// <summary>
		/// Evaluation days remaining: ED less the whole days since EB, never below 0.
		/// </summary>
		public int EDR
		{
			get
			{
				int nDays = m_nED - (int) (DateTime.Now.Date - m_dtEB.Date).TotalDays;
				return nDays < 0 ? 0 : nDays;
			}
		}

		public string Data
		{
			get { return m_strData; }
			set { m_strData = value == null ? "" : value; }
		}

		/// <summary>
		/// Comma separated list of the applications a permanent key is good for (e.g. "SSSVIEW").
		/// </summary>
		public string Application
		{
			get { return m_strApplication; }
			set { m_strApplication = value == null ? "" : value; }
		}

		/// <summary>
		/// Whom the key is registered to.
		/// </summary>
		public string Binding
		{
			get { return m_strBinding; }
			set { m_strBinding = value == null ? "" : value; }
		}

		public DateTime EB
		{
			get { return m_dtEB; }
			set { m_dtEB = value; }
		}

		public int ED
		{
			get { return m_nED; }
			set { m_nED = value; }
		}

		public string K
		{
			get { return m_strK; }
			set { m_strK = value; }
		}

		public string EL
		{
			get { return m_strEL; }
		}

		/// <summary>
		/// Builds the key text EL from the fields, signed with K.
		/// </summary>
		public void PhotoType()
		{
			string strBody = m_PhotoSyncType.ToString() + "\n" +
				m_strApplication.Replace("\n", " ") + "\n" +
				m_strBinding.Replace("\n", " ") + "\n" +
				m_dtEB.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\n" +
				m_nED.ToString(CultureInfo.InvariantCulture) + "\n" +
				Convert.ToBase64String(Encoding.UTF8.GetBytes(m_strData));
			string strBody64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(strBody));
			string strText = strBody64 + "." + Sign(strBody64, m_strK);

			StringBuilder sb = new StringBuilder(BEGIN_MARK + "\r\n");
			for (int i = 0; i < strText.Length; i += 64)
			{
				sb.Append(strText.Substring(i, Math.Min(64, strText.Length - i)) + "\r\n");
			}
			sb.Append(END_MARK);
			m_strEL = sb.ToString();
			m_strStatus = "OK";
		}

		private string Parse(string strKey)
		{
			if (strKey == null || strKey.Trim().Length == 0)
			{
				return "The key is empty.";
			}

			int nStart = strKey.IndexOf(BEGIN_MARK);
			int nEnd = strKey.IndexOf(END_MARK);
			if (nStart == -1 || nEnd < nStart)
			{
				return "The key has no ---BEGIN KEY--- and ---END KEY--- lines.";
			}

			StringBuilder sb = new StringBuilder();
			foreach (char c in strKey.Substring(nStart + BEGIN_MARK.Length, nEnd - nStart - BEGIN_MARK.Length))
			{
				if (!char.IsWhiteSpace(c)) sb.Append(c);
			}
			string[] parts = sb.ToString().Split('.');
			if (parts.Length != 2)
			{
				return "The key is malformed.";
			}

			if (m_strK == null || Sign(parts[0], m_strK) != parts[1])
			{
				return "The key failed its integrity check.";
			}

			string[] fields;
			try
			{
				fields = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0])).Split('\n');
				if (fields.Length != 6)
				{
					return "The key is malformed.";
				}
				m_PhotoSyncType = (PhotoSyncType) Enum.Parse(typeof(PhotoSyncType), fields[0]);
				m_strApplication = fields[1];
				m_strBinding = fields[2];
				m_dtEB = DateTime.ParseExact(fields[3], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				m_nED = int.Parse(fields[4], CultureInfo.InvariantCulture);
				m_strData = Encoding.UTF8.GetString(Convert.FromBase64String(fields[5]));
			}
			catch (Exception)
			{
				return "The key is malformed.";
			}

			if (m_PhotoSyncType == PhotoSyncType.Invalid)
			{
				return "The key is not a licence key.";
			}

			if (m_PhotoSyncType == PhotoSyncType.Eval && EDR <= 0)
			{
				return "The evaluation period has expired.";
			}

			return "OK";
		}

		private static string Sign(string strBody64, string k)
		{
			using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(k == null ? "" : k)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(strBody64)));
			}
		}
	}
}
