/*
 * Every request passes through here: it becomes a Request, the router picks and runs a controller
 * action, and the action's response is written back to the listener.
 */
using System.Net;
using server_api.app.Http;
using server_api.app.Http.Messages;
using server_api.app.Routing;
using server_api.app.Database;

namespace server_api.app
{
	class App
	{
		Router router;
		public DB DB;

		public App()
		{
			router = new Router();
			Routes.Register(router);
		}

		public void HandleHttpRequest(HttpListenerContext context)
		{
			// A fresh DB is stored before routing because each controller copies App.DB in its
			// constructor.
			DB = new DB();

			Request request = new Request(context);
			IResponse response = router.Handle(this, request);
			response.ToHttpListener(context.Response);
		}
	}
}
