/*
 * Lists all messages as JSON and stores a new message from the POST body fields text and user_id.
 */
using System;
using System.Linq;
using server_api.app.Http.Messages;
using server_api.app.Models;

namespace server_api.app.Http.Controllers
{
	class MessagesController : Controller
	{
		public MessagesController(App app, Request request) : base(app, request)
		{
		}

		public IResponse Index()
		{
			return Json(Message.All(DB));
		}

		public IResponse Store()
		{
			string text = Request.Input("text");
			// Convert.ToInt32 turns a missing field (null) into 0 and throws for non-numeric text;
			// the server loop then logs the exception and sends its error body.
			int user_id = Convert.ToInt32(Request.Input("user_id"));

			Message message = new Message(DB);
			message.text = text;
			message.user_id = user_id;
			message.Create();

			return JsonCreated();
		}
	}
}
