// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST of the form's fields. The
// environment variable UNITY_WWW_HOST (for example http://127.0.0.1:8089) replaces the scheme and
// host of every request, so that a run reaches a server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task request;

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }

		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			request = Send(url, form);
		}

		async Task Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		// A coroutine that yields this waits here until the request is done.
		internal void Wait() { request.Wait(); }
	}
}
