/*
 * One route: method, URL pattern, and either a direct callback or a controller class and method
 * name resolved by reflection for each request. Handle first lets the request parse its variables
 * against this route, then runs the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using server_api.app.Http.Messages;
using server_api.app.Http.Controllers;
using server_api.app.Http;
using System.Reflection;

namespace server_api.app.Routing
{
	class RouterItem
	{
		private string Method;
		private string Url { get; }
		readonly Func<Request, Response> _callback = null;

		private readonly string ClassName;
		private readonly string ClassMethod;

		public RouterItem(string url, string method, Func<Request, Response> callback)
		{
			this.Url = url;
			// Upper-cased so registrations in any case compare equal to HttpListener's method
			// name.
			this.Method = method.ToUpper();
			this._callback = callback;
		}

		public RouterItem(string url, string method, string className, string classMethod)
		{
			this.Url = url;
			this.Method = method.ToUpper();
			ClassName = className;
			ClassMethod = classMethod;
		}

		public IResponse Handle(App appInstance, Request request)
		{
			// Must come before the action runs, since Request's lookups read dictionaries filled
			// here.
			request.setHandler(this);
			if(_callback != null)
			{
				return this._callback(request);
			}

			return CreateControllerAndCallMethod(appInstance, request);
		}

		private Response CreateControllerAndCallMethod(App appInstance, Request request)
		{
			Type[] argTypes = { appInstance.GetType(), request.GetType() };
			object[] constructorArgs = { appInstance, request };

			// The class is looked up by name in the Controllers namespace on every request. It
			// needs a public constructor taking exactly (App, Request), and the named method must
			// be public, take no arguments and return a Response or a subclass.
			Type ControllerClass = Type.GetType(string.Format("server_api.app.Http.Controllers.{0}", ClassName));
			ConstructorInfo con = ControllerClass.GetConstructor(argTypes);
			var controllerInstance = con.Invoke(constructorArgs);
			var method = controllerInstance.GetType().GetMethod(ClassMethod);
			return (Response) method.Invoke(controllerInstance, null);
		}

		public string GetMethod()
		{
			return this.Method;
		}

		public List<string> UrlParts()
		{
			return this.Url.Trim('/').Split('/').ToList();
		}

		public Dictionary<string, string> RequestGetVariables(Request request)
		{
			Dictionary<string, string> variables = new Dictionary<string, string>();
			List<string> parts = request.UrlParts();
			List<string> routeParts = this.UrlParts();

			// Relies on Match having checked that both lists are the same length; for
			// "/post/{user}/index" and "/post/5/index" the result is user=5.
			for (int i = 0; i < parts.Count; i++)
			{
				if (RouteMatcher.isParameter(routeParts[i]))
				{
					variables.Add(routeParts[i].TrimEnd('}').TrimStart('{'), parts[i]);
				}
			}
			return variables;
		}
	}
}
