/*
 * Demonstration actions that echo request variables and headers as plain text and return fixed
 * sample people as JSON.
 */
using System.Collections.Generic;
using server_api.app.Http.Messages;

namespace server_api.app.Http.Controllers
{
	class Test : Controller
    {
		public Test(App app, Request request): base(app, request)
		{
		}

		public IResponse HelloWorld()
		{
			string result = "";
			// All merges route, query and body variables, one "key - value" line each; for
			// /myTest/7/abc/index the lines are "user - 7" and "find - abc".
			foreach(KeyValuePair<string, string> entry in this.Request.All())
			{
				result += entry.Key + " - " + entry.Value + "\n";
			}

			return Response("Hello World\n"+result);
		}

		public IResponse PostExample()
		{
			string result = "";
			foreach (KeyValuePair<string, string> entry in this.Request.All())
			{
				result += entry.Key + " - " + entry.Value + "\n";
			}

			// Headers follow the variables, each with only its first value.
			result += "\n\nHEADERS\n";
			foreach (KeyValuePair<string, string> entry in this.Request.Headers())
			{
				result += entry.Key + " - " + entry.Value + "\n";
			}

			return Response("Hello World\n" + result);
		}

		/// <summary>
		/// Public properties, so JavaScriptSerializer writes them as the JSON fields PersonID, Name
		/// and Registered.
		/// </summary>
		public class Person
		{
			public int PersonID { get; set; }
			public string Name { get; set; }
			public bool Registered { get; set; }
		}

		public IResponse HelloPerson()
		{
			return Json(new Person() { PersonID = 1, Name = "Sam Carter", Registered = true });
		}

		/// <summary>
		/// Serialized as a JSON array of four objects in the order they are added.
		/// </summary>
		public IResponse HelloPersons()
		{
			List<Person> persons = new List<Person>();

			persons.Add(new Person() { PersonID = 1, Name = "Sam Carter", Registered = true });
			persons.Add(new Person() { PersonID = 2, Name = "Jo Bishop", Registered = true });
			persons.Add(new Person() { PersonID = 3, Name = "Lee Dalton", Registered = false });
			persons.Add(new Person() { PersonID = 4, Name = "Kim Foster", Registered = false });

			return Json(persons);
		}
	}
}
