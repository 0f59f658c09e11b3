/*
 * A plain-text response wrapping any object; the object's ToString becomes the UTF-8 body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace server_api.app.Http.Messages
{
	class Response : IResponse
	{
		protected string contentType;
		protected Object data = null;

		public static uint HTTP_OK = 200;
		public static uint HTTP_CREATED = 201;
		public static uint HTTP_BAD_REQUEST = 400;

		public Response(Object obj)
		{
			this.data = obj;
			this.contentType = "text/plain";
		}

		/// <summary>
		/// The content length is the byte count, not the character count: "é" takes two bytes.
		/// Closing the output stream finishes the response, so it can be written only once.
		/// </summary>
		public void ToHttpListener(HttpListenerResponse listenerResponse)
		{
			byte[] b = Encoding.UTF8.GetBytes(ToString());
			listenerResponse.ContentType = this.contentType;
			listenerResponse.ContentLength64 = b.Length;
			Stream stream = listenerResponse.OutputStream;
			stream.Write(b, 0, b.Length);
			stream.Close();
		}

		public override string ToString()
		{
			return this.data.ToString();
		}
	}
}
