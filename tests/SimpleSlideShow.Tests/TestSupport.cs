using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Xunit;

namespace SimpleSlideShow.Tests
{
	/// <summary>
	/// What several test classes need: reaching the programs' private members, driving modal
	/// forms from a timer, the loopback servers and free loopback ports.
	/// </summary>
	static class TestSupport
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>
		/// The value of o's private field strName.
		/// </summary>
		public static T Field<T>(object o, string strName)
		{
			return (T) o.GetType().GetField(strName, Members).GetValue(o);
		}

		public static void SetField(object o, string strName, object oValue)
		{
			o.GetType().GetField(strName, Members).SetValue(o, oValue);
		}

		/// <summary>
		/// Calls o's private method strName with args and returns what it returns.
		/// </summary>
		public static object Call(object o, string strName, params object[] args)
		{
			return o.GetType().GetMethod(strName, Members).Invoke(o, args);
		}

		/// <summary>
		/// Calls o's event handler strName as a click does (no sender, empty EventArgs).
		/// </summary>
		public static void CallHandler(object o, string strName)
		{
			Call(o, strName, null, EventArgs.Empty);
		}

		/// <summary>
		/// Runs act from a timer on the first visible open form that bMatch accepts, so that modal
		/// dialogs can be driven; the timer then stops, or with bUntilStopped goes on acting on
		/// each tick until the caller stops it. A failure in act goes to failed and closes the form.
		/// </summary>
		public static Timer WhenShown(Func<Form, bool> bMatch, Action<Form> act, Action<Exception> failed, bool bUntilStopped = false)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.Visible && bMatch(f))
					{
						if (!bUntilStopped)
						{
							timer.Stop();
						}
						try
						{
							act(f);
						}
						catch (Exception ex)
						{
							failed(ex);
							f.Close();
						}
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// The folder below which tests/servers.sh serves the publishers' folders (web/, ftp/).
		/// </summary>
		public static readonly string ServerRoot = Environment.GetEnvironmentVariable("SSS_SERVER_ROOT") ?? "/tmp/sss-servers";

		/// <summary>
		/// Runs tests/servers.sh start (found from this source file's place), which leaves
		/// servers that already answer as they are.
		/// </summary>
		public static void StartServers([CallerFilePath] string strSource = "")
		{
			string strScript = Path.GetDirectoryName(Path.GetDirectoryName(strSource)) + "/servers.sh";
			Process p = Process.Start(new ProcessStartInfo("/bin/sh", "\"" + strScript + "\" start") { UseShellExecute = false });
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		/// <summary>
		/// A loopback port that nothing listens on just now.
		/// </summary>
		public static int FreeLoopbackPort()
		{
			TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
			tl.Start();
			int nPort = ((IPEndPoint) tl.LocalEndpoint).Port;
			tl.Stop();
			return nPort;
		}
	}
}
