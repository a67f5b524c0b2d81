using System;
using System.Text;

namespace SimpleSlideShowViewer
{
	/// <summary>
	/// Reversible encoding of the passwords kept in Options.xml and Manifest.xml, so that they
	/// are not stored as plain text. This hides a password from a casual look; it is not
	/// encryption. The result holds only base-64 characters, so it can be put in XML as is.
	/// </summary>
	public class WordSync
	{
		private static readonly byte[] m_btKey = Encoding.ASCII.GetBytes("SimpleSlideShow:Zenvotec");

		/// <summary>
		/// Encodes a password for storing. Null or "" gives "".
		/// </summary>
		public static string PutWord(string strWord)
		{
			if (strWord == null || strWord.Length == 0)
			{
				return "";
			}
			return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(strWord)));
		}

		/// <summary>
		/// Decodes what PutWord made. Text that is not base-64 throws a FormatException.
		/// </summary>
		public static string GetWord(string strWord)
		{
			if (strWord == null || strWord.Length == 0)
			{
				return "";
			}
			return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(strWord.Trim())));
		}

		// XOR with the key, shifted by the position; applying it twice gives the input back.
		private static byte[] Mix(byte[] btData)
		{
			byte[] btResult = new byte[btData.Length];
			for (int i = 0; i < btData.Length; i++)
			{
				btResult[i] = (byte)(btData[i] ^ m_btKey[i % m_btKey.Length] ^ (byte)(i * 7));
			}
			return btResult;
		}
	}
}
