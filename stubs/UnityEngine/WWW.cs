// Stand-in for UnityEngine's WWW: http(s) through HttpClient on a background task, file:// from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		internal static readonly List<WWW> pending = new List<WWW>();

		volatile bool done;
		byte[] data;
		string fault;
		long received, total = -1;
		Texture2D tex;
		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7))); }
				catch (Exception e) { fault = e.Message; }
				done = true;
				return;
			}
			lock (pending) pending.Add(this);
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage r = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
				{
					total = r.Content.Headers.ContentLength ?? -1;
					MemoryStream ms = new MemoryStream();
					using (Stream s = await r.Content.ReadAsStreamAsync())
					{
						byte[] buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); Interlocked.Add(ref received, n); }
					}
					data = ms.ToArray();
					if (!r.IsSuccessStatusCode) fault = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { fault = e.Message; }
			finally
			{
				done = true;
				lock (pending) pending.Remove(this);
			}
		}

		public bool isDone => done;
		public float progress => done ? 1 : total > 0 ? (float)Interlocked.Read(ref received) / total : 0;
		public string error => done ? fault : null;
		public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// Unlike Unity's WWW, this never decodes the downloaded bytes into the texture.
		/// </summary>
		public Texture2D texture => done ? tex ?? (tex = new Texture2D()) : null;
	}
}
