/*
 * Keeps registered routes in a list and hands each request to the first route that matches. The
 * Get/Post/Patch/Put/Delete helpers differ only in the method string they pass.
 */
using System;
using System.Collections.Generic;
using server_api.app.Http.Messages;

namespace server_api.app.Routing
{
	class Router
	{
		private List<RouterItem> routeList = new List<RouterItem>();
		public IResponse Handle(App appInstance, Request request)
		{
			RouterItem route = RoutesMatch(request);

			return route.Handle(appInstance, request);
		}

		private RouterItem RoutesMatch(Request request)
		{
			// Registration order settles overlaps: a route added earlier wins over any later one
			// that also matches.
			RouterItem ret = null;
			foreach(RouterItem route in routeList)
			{
				if(RouteMatcher.Match(request, route))
				{
					ret = route;
					break;
				}
			}

			// The exception reaches HTTPServer's listen loop, which logs its message and writes
			// the error body.
			if(ret == null) throw new Exception("A route that satisfies this request does not exist");

			return ret;
		}

		public void Get(string path, string classMethod)
		{
			AddRoute(path, "GET", classMethod);
		}

		public void Post(string path, string classMethod)
		{
			AddRoute(path, "POST", classMethod);
		}

		public void Patch(string path, string classMethod)
		{
			AddRoute(path, "PATCH", classMethod);
		}

		public void Put(string path, string classMethod)
		{
			AddRoute(path, "PUT", classMethod);
		}

		public void Delete(string path, string classMethod)
		{
			AddRoute(path, "DELETE", classMethod);
		}

		public void AddRoute(string path, string type, string classMethod)
		{
			// "UsersController@Store" splits into the class UsersController and the method Store;
			// text after a second '@' is ignored.
			string[] methodParts = classMethod.Split(new char[] { '@' });
			AddRoute(path, type, methodParts[0], methodParts[1]);
		}

		public void AddRoute(string path, string type, string className, string method)
		{
			this.routeList.Add(new RouterItem(path, type, className, method));
		}
	}
}
