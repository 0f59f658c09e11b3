/*
 * Drives the running server end to end through the shared ServerFixture and checks the exact text
 * each route answers with. The expected bodies pin down how route parameters, query values and
 * form fields merge and in what order, and show that unmatched requests all get one error text.
 * The user and message tests read stored rows, so they mark theirs with a tag.
 */
using System;
using System.Text.RegularExpressions;
using server_api.app.Routing;
using Xunit;

namespace server_api.Tests
{
	public class ServerTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// Body expected for any request no route accepts or whose input is rejected.
		/// </summary>
		private const string Error = "Error parsing that request!\n";
		private const string Created = "\"Resource Created with success!\"";
		private readonly ServerFixture server;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test searches for its own tag among
		/// old rows.
		/// </summary>
		private readonly string tag = Guid.NewGuid().ToString("N");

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
			// A query key matching a route parameter replaces its value in place (user ann becomes
			// x), and the repeated bare a is listed once with an empty value.
			Assert.Equal("Hello World\nuser - x\nfind - cats\na - \n", this.server.Get("/myTest/ann/cats/index?user=x&a&a"));
		}

		[Fact]
		public void PostListsParametersFormAndHeaders()
		{
			string body = this.server.Post("/post/bob/index?q=1", "text=hi+there");

			Assert.StartsWith("Hello World\nuser - bob\nq - 1\ntext - hi there\n\n\nHEADERS\n", body);
			Assert.Contains("Content-Type - application/x-www-form-urlencoded", body);
			Assert.StartsWith("Hello World\nuser - bob\n\n\nHEADERS\n", this.server.Post("/post/bob/index", ""));
			// Form fields override query values (q 1 becomes 2), a bare key gets an empty value,
			// only the first = splits, and repeated keys join with commas.
			Assert.StartsWith("Hello World\nuser - bob\nq - 2\nflag - \nsum - 1 1=2\na - 3,4\n\n\nHEADERS\n",
				this.server.Post("/post/bob/index?q=1", "flag&sum=1+1=2&q=2&a=3&a=4"));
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
			// Braces with no name between them are not a parameter.
			Assert.False(RouteMatcher.isParameter("{}"));
		}

		[Fact]
		public void StoppedServerNoLongerAnswers()
		{
			// Own fixture on its own port, so stopping it leaves the shared server running.
			ServerFixture other = new ServerFixture();
			Assert.True(other.Answers());

			other.Dispose();

			Assert.False(other.Answers());
		}

		// nuntius.db in the output folder keeps its rows between runs: each test looks for its own tag.
		[Fact]
		public void CreatedUsersAreListedWithTheirIds()
		{
			Assert.Equal(Created, this.server.Post("/users/create", "name=Ann+Lee+" + this.tag + "&photo=ann.png"));
			Assert.Equal(Created, this.server.Post("/users/create", "name=Bo+Ray+" + this.tag + "&photo=bo.png"));

			string users = this.server.Get("/users");
			Match ann = Regex.Match(users, "\"id\":(\\d+),\"name\":\"Ann Lee " + this.tag + "\",\"photo\":\"ann.png\"");
			Match bo = Regex.Match(users, "\"id\":(\\d+),\"name\":\"Bo Ray " + this.tag + "\",\"photo\":\"bo.png\"");

			Assert.True(ann.Success && bo.Success, users);
			// Ids grow in creation order, e.g. ann 7 then bo 8.
			Assert.True(int.Parse(bo.Groups[1].Value) > int.Parse(ann.Groups[1].Value));
		}

		[Fact]
		public void CreatedMessageIsListed()
		{
			Assert.Equal(Created, this.server.Post("/messages/create", "text=hello+all+" + this.tag + "&user_id=1"));

			Assert.Matches("\"id\":\\d+,\"text\":\"hello all " + this.tag + "\",\"user_id\":1", this.server.Get("/messages"));
		}

		[Fact]
		public void MessageWithBadUserIdIsNotStored()
		{
			// A non-numeric user_id is answered with the error text.
			Assert.Equal(Error, this.server.Post("/messages/create", "text=" + this.tag + "&user_id=abc"));

			Assert.DoesNotContain(this.tag, this.server.Get("/messages"));
		}
	}
}
