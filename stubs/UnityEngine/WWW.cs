// Stand-in for the Unity engine's WWW and WWWForm: real HTTP requests, made in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;
		public readonly string url;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] post) {
			this.url = url;
			HttpContent body = null;
			if (post != null) {
				body = new ByteArrayContent(post);
				body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			fetch(body);
		}

		async void fetch(HttpContent body) {
			try {
				HttpResponseMessage r = body == null ? await s_client.GetAsync(url) : await s_client.PostAsync(url, body);
				m_bytes = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				m_error = e.Message;
			}
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		// Images are not decoded: a finished download gives a blank texture.
		public Texture2D texture { get { return m_texture ?? (m_texture = new Texture2D(4, 4)); } }
	}

	public class WWWForm
	{
		List<string> m_fields = new List<string>();
		public void AddField(string name, string value) { m_fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields)); } }
	}
}
