// Stand-in for Unity's WWW: a GET of an http(s) URL with HttpClient, run in the background, or a read of a
// file:// URL. isDone turns true when the reply (or the failure) is in; error is set on a failure (unknown host,
// refused connection, timeout, non-2xx status, bad URL). `yield return www` waits until isDone (Coroutines.cs).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		// Seconds before a request that gets no reply fails.
		public static float timeout = 10f;
		// Requests not finished yet, so a host or a test can wait for them.
		public static int pending { get { return pendingCount; } }

		static int pendingCount;
		static readonly HttpClient client = new HttpClient();

		readonly string requestUrl;
		byte[] data;
		string err;
		volatile bool done;

		public WWW(string url)
		{
			requestUrl = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				Finish(null, "Malformed URL: " + url);
				return;
			}
			Interlocked.Increment(ref pendingCount);
			Task.Run(() => Fetch(uri));
		}

		async Task Fetch(Uri uri)
		{
			byte[] body = null;
			string failure = null;
			try
			{
				if (uri.IsFile)
				{
					body = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout)))
					using (HttpResponseMessage response = await client.GetAsync(uri, cts.Token))
					{
						body = await response.Content.ReadAsByteArrayAsync(cts.Token);
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException)
			{
				failure = "Request timeout";
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			Finish(body, failure);
			Interlocked.Decrement(ref pendingCount);
		}

		void Finish(byte[] body, string failure)
		{
			data = body;
			err = failure;
			done = true;
		}

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A new texture of the downloaded image each time, as the callers read its size before copying it.
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}
	}
}
