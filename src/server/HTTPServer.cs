using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace server_api.server
{
	class HTTPServer
	{
		private Thread _serverThread;
		private string _rootDirectory;
		private HttpListener _listener;
		int _port;
		private string _server;

		public int Port
		{
			get { return _port; }
			private set { }
		}

		/// <summary>
		/// The listening thread reads this on each request; while it is null, requests are only
		/// logged.
		/// </summary>
		Action<HttpListenerContext> _callback = null;

		public HTTPServer(string path, string server, int port)
		{
			Bootstrap(path, server, port);
		}

		public HTTPServer(string path, int port)
		{ 
			Bootstrap(path, "localhost", port);
		}

		public void SetCallback(Action<HttpListenerContext> callback)
		{
			this._callback = callback;
		}

		public HTTPServer(string path)
		{
			// Port 0 indicates that this socket
			// is completely system managed, don't worry
			// about service conflicts.
			var l = new TcpListener(IPAddress.Loopback, 0);
			// Binding to port 0 makes the OS pick a free loopback port; the port is read and the
			// socket stopped so HttpListener can take it.
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();

			Bootstrap(path, "localhost", port);
		}

		private void Bootstrap(string path, string server, int port)
		{
			// set variables
			this._rootDirectory = path;
			this._server = server;
			this._port = port;

			// Information
			Console.WriteLine(String.Format("Running on Port {0}. Try http://", port) + _server + ":" + _port);
		}
		
        // '------------------------------------------------------------------------------
        // Start the server. 
        // =============================================================================
		public void Start()
		{
			_serverThread = new Thread(this.Listen);
			_serverThread.Start();
		}


        // '------------------------------------------------------------------------------
        // Stop the server. Kills the thread that the server is running on.
        // =============================================================================
		public void Stop()
		{
			// _listener is created on the server thread inside Listen, so Stop assumes Start has
			// run and Listen has begun.
			_serverThread.Abort();
			_listener.Stop();
		}

        // '------------------------------------------------------------------------------
        // Create a listener for the http server and handle incoming requests.
        // =============================================================================
		private void Listen()
		{
			_listener = new HttpListener();
			// The prefix must end with '/', and the listener accepts only requests whose host
			// matches the given name and port.
			_listener.Prefixes.Add("http://" + _server + ":" + _port  + "/");
			_listener.Start();

			while (true)
			{
				HttpListenerContext context = null;

				try
				{
					Console.WriteLine("Listen");
					// Discover what to do with the request
					context = _listener.GetContext();
					// Print to console
					WriteInConsole(context);
					
					if(this._callback != null)
					{
						// Routing and response writing run on this thread; the next GetContext
						// waits until the callback returns.
						this._callback(context);
					}
				}

				catch (Exception ex)
				{
					Console.WriteLine(String.Format("\tException Parsing Request: {0}", ex.Message));

					// context stays null when GetContext itself failed, so there is no response to
					// write.
					if (context != null)
					{
						this.HandleRequestParserException(context.Response);
					}
				}
			}
		}

		private void HandleRequestParserException(HttpListenerResponse response)
		{
			// No status code or content type is set, so the listener's defaults go out with this
			// text.
			string data = "Error parsing that request!\n";
			byte[] b = Encoding.UTF8.GetBytes(data);
			response.ContentLength64 = b.Length;
			Stream stream = response.OutputStream;
			stream.Write(b, 0, b.Length);
			stream.Close();
		}

		private void WriteInConsole(HttpListenerContext context)
		{
			string url = context.Request.Url.AbsolutePath;
			Console.WriteLine("\tRequest at: {0}", url);
		}

        // '------------------------------------------------------------------------------
        // Get the ipaddress of this server.
        // =============================================================================
		public static string GetLocalIPAddress()
		{
			var host = Dns.GetHostEntry(Dns.GetHostName());
			foreach (var ip in host.AddressList)
			{
				// Returns the first IPv4 address in the host's DNS list, skipping IPv6 entries.
				if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
				{
					return ip.ToString();
				}
			}

			throw new Exception("Local IP Address Not Found!");
		}
	}
}
