/*
 * Decides whether a request fits a route: same HTTP method, same number of path segments, and
 * equal text in every segment that is not a {parameter}. The comparison is case-sensitive, so
 * /Users does not match /users.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using server_api.app.Http.Messages;

namespace server_api.app.Routing
{
	class RouteMatcher
	{
		public static bool Match(Request request, RouterItem route)
		{
			List<string> requestParts = request.UrlParts();
			List<string> routeParts = route.UrlParts();

			if (request.Method() != route.GetMethod())
			{
				return false;
			}

			if (requestParts.Count != routeParts.Count) return false;

			for(int i = 0; i < requestParts.Count; i++)
			{
				if(!RouteMatcher.isParameter(routeParts[i]))
				{
					if (requestParts[i] != routeParts[i]) return false;
				}
			}
			return true;
		}

		public static bool isParameter(string route)
		{
			// Needs at least one character between the braces: "{id}" is a parameter, "{}" is not.
			return System.Text.RegularExpressions.Regex.IsMatch(route, "^{..*}$");
		}
	}
}
