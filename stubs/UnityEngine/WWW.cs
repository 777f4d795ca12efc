// Stand-in for the Unity engine's WWW: a real HTTP request on a background task. With GAME_SERVER set
// (e.g. http://127.0.0.1:5123), every http/https address goes to that server, keeping its path and query.
// Reading the result waits for the request to finish, so the simulated clock never outruns the network.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task request;
		byte[] body = new byte[0];
		string failure;
		readonly Dictionary<string, string> headersReceived = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			request = Task.Run(() => Fetch(postData, headers));
		}

		public string url { get; private set; }
		/// <summary>
		/// Here isDone blocks and never returns false, unlike Unity, where it stays false until the
		/// download ends.
		/// </summary>
		public bool isDone { get { request.Wait(); return true; } }
		public string error { get { request.Wait(); return failure; } }
		public string text { get { request.Wait(); return Encoding.UTF8.GetString(body); } }

		/// <summary>
		/// Dispose does nothing here, unlike Unity, where disposing a WWW aborts a download still
		/// running.
		/// </summary>
		public void Dispose() { }

		static string Address(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !(url.StartsWith("http://") || url.StartsWith("https://")))
				return url;
			return server.TrimEnd('/') + new Uri(url).PathAndQuery;
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Address(url)))
				{
					if (postData != null)
						message.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
								message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage response = await client.SendAsync(message))
					{
						body = await response.Content.ReadAsByteArrayAsync();
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
							headersReceived[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
							headersReceived[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}
	}
}
