// Stand-in for Unity's UnityEngine.WWW (no engine here): the HTTP GET is done at once, in the constructor.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient mClient = new HttpClient();

		/// <summary>Null on success, else the status ("404 Not Found") or the failure's message.</summary>
		public string error { get; }
		public byte[] bytes { get; } = Array.Empty<byte>();
		public string text => Encoding.UTF8.GetString(bytes);

		public WWW(string url)
		{
			try
			{
				using var r = mClient.Send(new HttpRequestMessage(HttpMethod.Get, url));
				bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			}
	}
}
