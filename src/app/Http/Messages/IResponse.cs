/*
 * Contract for a result that can write itself to an HttpListenerResponse and render its body as
 * text.
 */
using System.Net;

namespace server_api.app.Http.Messages
{
	interface IResponse
	{
		void ToHttpListener(HttpListenerResponse listenerResponse);
		string ToString();
	}
}
