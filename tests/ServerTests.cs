using server_api.app.Routing;
using Xunit;

namespace server_api.Tests
{
	public class ServerTests : IClassFixture<ServerFixture>
	{
		private const string Error = "Error parsing that request!\n";
		private readonly ServerFixture server;

		public ServerTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void RootListsDecodedQueryValues()
		{
			Assert.Equal("Hello World\na - 1\nb - x y\n", this.server.Get("/?a=1&b=x%20y"));
		}

		[Fact]
		public void PersonIsJson()
		{
			Assert.Equal("{\"PersonID\":1,\"Name\":\"Sam Carter\",\"Registered\":true}", this.server.Get("/person"));
		}

		[Fact]
		public void PersonsAreJsonArray()
		{
			Assert.Equal("[{\"PersonID\":1,\"Name\":\"Sam Carter\",\"Registered\":true},"
				+ "{\"PersonID\":2,\"Name\":\"Jo Bishop\",\"Registered\":true},"
				+ "{\"PersonID\":3,\"Name\":\"Lee Dalton\",\"Registered\":false},"
				+ "{\"PersonID\":4,\"Name\":\"Kim Foster\",\"Registered\":false}]", this.server.Get("/persons"));
		}

		[Fact]
		public void RouteParametersComeBeforeQueryValues()
		{
			Assert.Equal("Hello World\nuser - ann\nfind - cats\npage - 2\n", this.server.Get("/myTest/ann/cats/index?page=2"));
		}

		[Fact]
		public void PostListsParametersFormAndHeaders()
		{
			string body = this.server.Post("/post/bob/index?q=1", "text=hi+there");

			Assert.StartsWith("Hello World\nuser - bob\nq - 1\ntext - hi there\n\n\nHEADERS\n", body);
			Assert.Contains("Content-Type - application/x-www-form-urlencoded", body);
		}

		[Fact]
		public void UnmatchedRequestAnswersError()
		{
			Assert.Equal(Error, this.server.Get("/nothing"));
		}

		[Fact]
		public void RoutesMatchMethodSegmentCountAndLiteralSegments()
		{
			Assert.Equal(Error, this.server.Get("/post/bob/index"));
			Assert.Equal(Error, this.server.Get("/person/extra"));
			Assert.Equal(Error, this.server.Get("/myTest/ann/cats/other"));
			Assert.True(RouteMatcher.isParameter("{user}"));
			Assert.False(RouteMatcher.isParameter("{}"));
		}

		[Fact]
		public void StoppedServerNoLongerAnswers()
		{
			ServerFixture other = new ServerFixture();
			Assert.True(other.Answers());

			other.Dispose();

			Assert.False(other.Answers());
		}
	}
}
