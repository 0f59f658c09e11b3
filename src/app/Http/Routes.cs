/*
 * Registers every endpoint as a path pattern plus "Controller@Action". Router checks routes in
 * this order and takes the first match, and each {name} segment matches any single segment and
 * becomes a request variable.
 */
using System;
using server_api.app.Http.Messages;
using server_api.app.Routing;
using server_api.app.Http.Controllers;

namespace server_api.app.Http
{
	class Routes
	{
		public static void Register(Router router)
		{
			router.Get("/", "Test@HelloWorld");
			router.Get("/person", "Test@HelloPerson");
			router.Get("/persons", "Test@HelloPersons");
			router.Get("/myTest/{user}/{find}/index", "Test@HelloWorld");
			router.Post("/post/{user}/index", "Test@PostExample");

			router.Get("/users", "UsersController@Index");
			router.Post("/users/create", "UsersController@Store");

			router.Get("/messages", "MessagesController@Index");
			router.Post("/messages/create", "MessagesController@Store");
		}
	}
}
