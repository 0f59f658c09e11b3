using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using server_api.app;
using server_api.server;

namespace server_api.Tests
{
	// Joins the server and the app as Program.Main does, on a free localhost port.
	public class ServerFixture : IDisposable
	{
		private readonly HTTPServer server;
		private readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
		private readonly string baseUrl;

		public ServerFixture()
		{
			this.server = new HTTPServer(Directory.GetCurrentDirectory());
			App app = new App();
			this.server.SetCallback(app.HandleHttpRequest);
			this.server.Start();
			this.baseUrl = "http://localhost:" + this.server.Port;

			// the listener starts on the server's own thread
			for (int i = 0; i < 50 && !this.Answers(); i++)
			{
				// 50 tries, 100 ms apart, wait about 5 seconds; construction goes on even if the
				// server never answers.
				Thread.Sleep(100);
			}
		}

		// false only when the connection is refused; a request left hanging fails
		internal bool Answers()
		{
			try
			{
				// Any status counts; GetAsync does not throw on error codes.
				this.client.GetAsync(this.baseUrl + "/").Wait();
				return true;
			}
			catch (AggregateException e) when (e.InnerException is HttpRequestException)
			{
				return false;
			}
		}

		internal string Get(string path)
		{
			// Throws on a non-success status, so error replies must come with a success code.
			return this.client.GetStringAsync(this.baseUrl + path).Result;
		}

		internal string Post(string path, string form)
		{
			StringContent content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
			return this.client.PostAsync(this.baseUrl + path, content).Result.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			this.server.Stop();
		}
	}
}
