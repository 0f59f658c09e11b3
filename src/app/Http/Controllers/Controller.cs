/*
 * Base for controller actions: holds the request, the app and that request's DB, and wraps results
 * as plain-text or JSON responses.
 */
using System;
using server_api.app.Http.Messages;
using server_api.app.Database;

namespace server_api.app.Http.Controllers
{
	class Controller
	{
		protected Request Request;
		protected App App;
		protected DB DB;
		/// <summary>
		/// RouterItem finds subclasses by a public constructor with exactly these two parameter
		/// types.
		/// </summary>
		public Controller(App app, Request request)
		{
			this.Request = request;
			this.App = app;
			this.DB = app.DB;
		}

		public IResponse Json(Object obj)
		{
			return new JsonResponse(obj);
		}

		public IResponse Response(Object obj)
		{
			return new Response(obj);
		}

		/// <summary>
		/// Only the body is set here; the status code is left at the listener's default.
		/// </summary>
		protected IResponse JsonCreated()
		{
			return new JsonResponse("Resource Created with success!");
		}
	}
}
