/*
 * Creates a user from the POST body fields name and photo, and lists all users as JSON.
 */
using System;
using server_api.app.Http.Messages;
using server_api.app.Models;

namespace server_api.app.Http.Controllers
{
	class UsersController: Controller
    {
		public UsersController(App app, Request request): base(app, request)
		{
		}

		public IResponse Store()
		{
			// Input returns null for a field missing from the body.
			string name = Request.Input("name");
			string photo = Request.Input("photo");

			User user = new User(DB);
			user.name = name;
			user.photo = photo;
			user.Create();

			return JsonCreated();
		}

		public IResponse Index()
		{
			return Json(User.All(DB));
		}
	}
}
