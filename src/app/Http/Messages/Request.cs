/*
 * Wraps one HttpListenerRequest and exposes path segments, route and query variables, form-style
 * body fields and headers as string dictionaries. The dictionaries stay null until setHandler
 * runs, which RouterItem.Handle does before calling any action, so lookups only work inside a
 * matched route.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using server_api.app.Routing;
using System.Collections.Generic;
using System.Web;
using System.Collections.Specialized;

namespace server_api.app.Http.Messages
{
	class Request
    {
		private readonly HttpListenerRequest _listenerRequest;
		private RouterItem _handler;
		private Dictionary<string, string> _inputList;
		private Dictionary<string, string> _getList;
		private Dictionary<string, string> _headersList;

		public Request(HttpListenerContext context)
		{
			this._listenerRequest = context.Request;
		}

		public string Url()
		{
			return this._listenerRequest.RawUrl;
		}

		public string Method()
		{
			return this._listenerRequest.HttpMethod;
		}

		/// <summary>
		/// Segments of the path without leading or trailing slashes: "/myTest/7/abc/index" gives
		/// four parts, and "/" gives one empty part, which still matches the route "/".
		/// </summary>
		public List<string> UrlParts()
		{
			return this._listenerRequest.Url.AbsolutePath.Trim('/').Split('/').ToList();
		}

		/// <summary>
		/// ParseGet reads route variables through _handler, so it must be assigned first; the body
		/// stream is read here, once.
		/// </summary>
		public void setHandler(RouterItem handler)
		{
			this._handler = handler;
			this._getList = this.ParseGet();
			this._inputList = this.ParseInput();
			this._headersList = this.ParseHeaders();
		}

		/// <summary>
		/// Query and route values go in first, then body fields overwrite equal keys, so ?a=1 with
		/// body a=2 yields a=2.
		/// </summary>
		public Dictionary<string, string> All()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			this._getList.ToList().ForEach(x => result.Add(x.Key, x.Value));
			this._inputList.ToList().ForEach(x => result[x.Key] = x.Value);

			return result;
		}

		public string Get(string getParam)
		{
			return this.Get(getParam, null);
		}

		public string Get(string getParam, string defaultValue)
		{
			return this._getList.ContainsKey(getParam) ? this._getList[getParam] : defaultValue;
		}

		public string Input(string getParam)
		{
			return this.Input(getParam, null);
		}

		public string Input(string getParam, string defaultValue)
		{
			if (this.Method() == "GET") return defaultValue; // no sense to check input variables in a GET REQUEST

			return this._inputList.ContainsKey(getParam) ? this._inputList[getParam] : defaultValue;
		}

		public Dictionary<string, string> Headers()
		{
			return this._headersList;
		}

		public string Header(string getParam, string defaultValue)
		{
			return this._headersList.ContainsKey(getParam) ? this._headersList[getParam] : defaultValue;
		}

		private Dictionary<string, string> ParseHeaders()
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			NameValueCollection nameValueCollection = this._listenerRequest.Headers;
			// Only the first value of a repeated header is kept; a header with no values maps to
			// an empty string.
			foreach (string key in nameValueCollection.AllKeys)
			{
				string[] values = nameValueCollection.GetValues(key);
				if (values.Length != 0)
				{
					headers.Add(key, values[0]);
				}												
				else headers.Add(key, "");
			}
			return headers;
		}

		private Dictionary<string, string> ParseGet()
		{
			// Starts from the route's {name} segments, and query keys then overwrite them, so
			// /myTest/7/x/index?user=9 reports user as 9.
			Dictionary<string, string> list = this._handler.RequestGetVariables(this);
			foreach (string key in this._listenerRequest.QueryString.AllKeys)
			{
				if (key == null)
				{
					// parse also vars without key
					string[] values = this._listenerRequest.QueryString.GetValues(null);
					foreach (string value in values)
					{
						list[value] = "";
					}

					continue;
				}
				list[key] = HttpUtility.UrlDecode(this._listenerRequest.QueryString.Get(key));
			}
			return list;
		}

		private Dictionary<string, string> ParseInput()
		{
			Dictionary<string, string> list = new Dictionary<string, string>();
			if (this.Method() == "GET") return list; // no sense to check input variables in a GET REQUEST

			// The whole body is read as text in the request's encoding, whatever its content type.
			string input = new StreamReader(this._listenerRequest.InputStream,
				this._listenerRequest.ContentEncoding).ReadToEnd();

			var keyvalues = input.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (var keyvalue in keyvalues)
			{
				// Splits at the first '=' only, so "q=a=b" gives key q and value "a=b"; keys are
				// not URL-decoded.
				var parts = keyvalue.Split(new[] { '=' }, 2);
				string value = HttpUtility.UrlDecode(parts.Length > 1 ? parts[1] : "");
				// Repeated keys are joined with commas: "t=1&t=2&x" gives t as "1,2" and x as "".
				list[parts[0]] = list.ContainsKey(parts[0]) ? list[parts[0]] + "," + value : value;
			}

			return list;
		}
	}
}
