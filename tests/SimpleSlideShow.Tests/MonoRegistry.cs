using System;
using System.Collections;
using System.Reflection;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// Points Mono's HKEY_CURRENT_USER at another folder. Mono keeps the registry folder it found
	/// first in the process, so setting HOME in a test changes nothing.
	/// </summary>
	static class MonoRegistry
	{
		static readonly Type m_tKeyHandler = typeof(Microsoft.Win32.RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler");
		const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;

		/// <summary>
		/// Sets the user store to store (a folder path, or what an earlier call returned) and
		/// returns the one it replaces.
		/// </summary>
		public static object SetUserStore(object store)
		{
			FieldInfo fi = m_tKeyHandler.GetField("user_store", Statics);
			object old = fi.GetValue(null);
			lock (m_tKeyHandler)
			{
				fi.SetValue(null, store);
				((Hashtable) m_tKeyHandler.GetField("key_to_handler", Statics).GetValue(null)).Clear();
				((Hashtable) m_tKeyHandler.GetField("dir_to_handler", Statics).GetValue(null)).Clear();
			}
			return old;
		}
	}
}
