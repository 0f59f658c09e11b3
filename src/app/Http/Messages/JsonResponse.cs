/*
 * A response whose body is the JavaScriptSerializer output for the wrapped object, sent as
 * application/json; the inherited writer calls this ToString override.
 */
using System;
using System.Web.Script.Serialization;

namespace server_api.app.Http.Messages
{
	class JsonResponse : Response, IResponse
	{
		public JsonResponse(Object obj): base(obj)
		{
			// Runs after the base constructor and replaces its text/plain default.
			this.contentType = "application/json";
		}

		public static string ToJSON(Object obj)
		{
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			return serializer.Serialize(obj);
		}

		public override string ToString()
		{
			return ToJSON(this.data);
		}
	}
}
