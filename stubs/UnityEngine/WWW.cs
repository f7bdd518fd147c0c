// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm, doing real HTTP through HttpClient.
// A coroutine that yields a WWW resumes in the next frame with the request finished.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task<string> request;
		private string failure;

		public WWW(string url, WWWForm form)
		{
			request = Send(url, form);
		}

		/// <summary>
		/// Reading text or error blocks until the request ends, where Unity's WWW throws if they
		/// are read before it is done.
		/// </summary>
		public string text { get { Wait(); return request.IsCompletedSuccessfully ? request.Result : string.Empty; } }
		public string error { get { Wait(); return failure; } }

		internal void Wait()
		{
			try { request.Wait(); }
			catch (AggregateException e) { if (failure == null) failure = e.InnerException.Message; }
		}

		private async Task<string> Send(string url, WWWForm form)
		{
			using HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			string body = await response.Content.ReadAsStringAsync();
			if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			return body;
		}
	}
}
