/*
 * HttpClient extension helpers that send a GET or a JSON POST and, on success, return the body as
 * deserialized JSON or as a raw string. Every helper sends a non-success response to
 * CheckStatusCode, which always throws, so callers get either a body or an exception. For a 500
 * response, GetResponseMessage pulls a readable message out of the error body.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Text.Json;

namespace MyAspNetCore.Common
{
    public static class HttpApiExtentions
	{
		/// <summary>
		/// Property names are lower-case so that System.Text.Json, which matches names
		/// case-sensitively by default, binds camelCase fields such as "detail".
		/// </summary>
		public class ProblemDetails
		{
			public string type { get; set; }
			public string title { get; set; }
			public int status { get; set; }
			public string detail { get; set; }
			public string traceId { get; set; }
		}

		/// <summary>
		/// rsp stays default(T) on success only when the body itself deserializes to default, such
		/// as a JSON null.
		/// </summary>
		public static async Task<T> ApiGet<T>(this HttpClient http, string url)
		{
			T rsp = default(T);
			var response = await http.GetAsync(url);
			if (response.IsSuccessStatusCode)
			{
				rsp = await response.Content.ReadFromJsonAsync<T>();
			}
			else
			{
				await CheckStatusCode(response);
			}

			return rsp;
		}
		public static async Task<string> ApiGetString(this HttpClient http, string url)
		{
			string rsp = null;
			var response = await http.GetAsync(url);
			if (response.IsSuccessStatusCode)
			{
				rsp = await response.Content.ReadAsStringAsync();
			}
			else
			{
				await CheckStatusCode(response);
			}
			return rsp;
		}
		public static async Task<string> ApiPostGetString(this HttpClient http, string url, object obj)
        {
			string rsp=null;
			var response = await http.PostAsJsonAsync<object>(url, obj);
			if (response.IsSuccessStatusCode)
			{
				rsp = await response.Content.ReadAsStringAsync();
			}
			else
			{
				await CheckStatusCode(response);
			}
			return rsp;
		}
		public static async Task<T> ApiPost<T>(this HttpClient http, string url, object obj)
		{
			T rsp = default(T);
			var response = await http.PostAsJsonAsync<object>(url, obj);
			if (response.IsSuccessStatusCode)
			{
				rsp = await response.Content.ReadFromJsonAsync<T>();
			}
			else
			{
				await CheckStatusCode(response);
			}
			return rsp;
		}
		public static async Task ApiPost(this HttpClient http, string url, object obj)
		{
			var response = await http.PostAsJsonAsync<object>(url, obj);
			if (!response.IsSuccessStatusCode)
			{
				await CheckStatusCode(response);
			}
		}

		/// <summary>
		/// Uses the "detail" field when the body parses as ProblemDetails. If parsing throws or
		/// detail is null, it falls back to the body's first line.
		/// </summary>
		private static async Task<string> GetResponseMessage(HttpContent content)
		{
			string initMsg = null;
			var message = await content.ReadAsStringAsync();
			try
			{
				var details = System.Text.Json.JsonSerializer.Deserialize<ProblemDetails>(message);
				initMsg = details?.detail;
			}
			catch { }
			if (initMsg == null)
			{
				// For example, "Boom\r\nat X" splits into "Boom" and "\nat X", so the message
				// becomes "Boom".
				string[] ss = message.Split('\r');
				if (ss.Length > 0)
				{
					initMsg = ss[0].Trim('\n');
				}
				if (initMsg == null)
				{
					initMsg = "unknown error.";
				}
			}
			return initMsg;
		}

		/// <summary>
		/// A 500 carries the body's message, 403 and 401 get fixed texts, and any other code, such
		/// as 404, gives "unknown error. [NotFound]".
		/// </summary>
		private static async Task CheckStatusCode(System.Net.Http.HttpResponseMessage ans)
		{
			if (ans.StatusCode == System.Net.HttpStatusCode.InternalServerError)
			{
				string initMsg = await GetResponseMessage(ans.Content);
				throw new Exception(initMsg);
			}
			else if (ans.StatusCode == System.Net.HttpStatusCode.Forbidden)
			{
				throw new Exception("Forbidden");
			}
			else if (ans.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				throw new Exception("Unauthorized");
			}
			else
			{
				throw new Exception($"unknown error. [{ans.StatusCode}]");
			}
		}
	}
}
