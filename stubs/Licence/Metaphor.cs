// Stand-in for com.pridavik.reg.Metaphor, the web service proxy of the SimpleSlideShow licence
// registration server. That server is not to be had: this stand-in behaves like a server that
// refuses the connection, so every call fails with a connection-refused WebException.
using System;
using System.Net;
using System.Net.Sockets;

namespace com.pridavik.reg
{
	/// <summary>
	/// Licence registration server proxy. Work() hands a licence key to the server and returns its
	/// reply; here the server always refuses the connection.
	/// </summary>
	public class Metaphor
	{
		public string Work(string key)
		{
			throw new WebException("Unable to connect to the remote server",
				new SocketException((int) SocketError.ConnectionRefused),
				WebExceptionStatus.ConnectFailure, null);
		}
	}
}
