// Stand-in for UnityEngine.WWW: file:// is read from disk at once, http(s) with HttpClient on a
// background task; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone { get { return task == null || task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { error = e.Message; }
			}
			else
				task = Task.Run(Download);
		}

		async Task Download()
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(url))
				{
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					bytes = await r.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e) { error = e.Message; }
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
	}
}
