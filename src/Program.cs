/*
 * Starts an HTTP listener on its own thread and routes each request through App. It keeps the
 * process alive until the user presses E, then stops the listener.
 */
using System;
using System.IO;
using server_api.app;
using server_api.server;

namespace server_api
{
	class Program
	{
		private static App app;
		private static HTTPServer server;

		static void Main(string[] args)
		{
			SetupServer();
			SetupApp();

			// The callback is set before Start, so no request reaches the listening loop without a
			// handler.
			server.SetCallback(app.HandleHttpRequest);
			server.Start();
			
			ConsoleKeyInfo cki;
			do {
				Console.WriteLine("Press E to exit");
				cki = Console.ReadKey();
			} while (cki.Key != ConsoleKey.E);

			server.Stop();
		}

		private static void SetupApp()
		{
			app = new App();
		}

		private static void SetupServer()
		{
			string rootDirectory = string.Format("{0}\\..\\{1}", Directory.GetCurrentDirectory(), "Public");

			server = new HTTPServer(rootDirectory, "chat-server.example", 80);
		}
	}
}
