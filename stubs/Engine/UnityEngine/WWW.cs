// Stand-in for the Unity engine's WWW, WWW.LoadFromCacheOrDownload with its version-keyed bundle cache, and
// AssetBundles made from a downloaded bundle file (a list of the prefab names it holds, one a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>A download of a file or http URL on a worker thread; a coroutine that yields it resumes the frame after it is seen done.</summary>
	public sealed class WWW : IYieldWait, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly string cacheKey;
		volatile bool finished;
		byte[] data;
		string failure;
		long got, length;
		int doneFrame = -1;
		AssetBundle bundle;

		public readonly string url;

		public WWW(string url) : this(url, (string)null) { }

		WWW(string url, string cacheKey)
		{
			this.url = url;
			this.cacheKey = cacheKey;
			Task.Run(Fetch);
		}

		WWW(string url, byte[] cached)
		{
			this.url = url;
			data = cached;
			finished = true;
		}

		/// <summary>The bundle at url from the cache when it holds this version, else downloaded and kept there.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key = version + " " + url;
			object kept;
			lock (Caching.cache)
				if (Caching.cache.TryGetValue(key, out kept))
				{
					EngineHost.Log("[engine] bundle from cache " + url);
					return new WWW(url, (byte[])kept);
				}
			EngineHost.Log("[engine] downloading " + url);
			return new WWW(url, key);
		}

		async Task Fetch()
		{
			try
			{
				Uri uri = new Uri(url);
				Stream stream;
				if (uri.IsFile)
				{
					if (!File.Exists(uri.LocalPath)) { failure = "Couldn't open file " + uri.LocalPath; return; }
					stream = File.OpenRead(uri.LocalPath);
					length = stream.Length;
				}
				else if (uri.Scheme == "http" || uri.Scheme == "https")
				{
					HttpResponseMessage reply = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
					if (!reply.IsSuccessStatusCode) { failure = (int)reply.StatusCode + " " + reply.ReasonPhrase; return; }
					length = reply.Content.Headers.ContentLength ?? 0;
					stream = await reply.Content.ReadAsStreamAsync();
				}
				else { failure = "Unsupported URL " + url; return; }
				using (stream)
				using (MemoryStream all = new MemoryStream())
				{
					byte[] buffer = new byte[8192];
					int n;
					while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0) { all.Write(buffer, 0, n); got += n; }
					data = all.ToArray();
				}
				if (cacheKey != null) lock (Caching.cache) Caching.cache[cacheKey] = data;
			}
			catch (Exception e) { failure = e.Message; }
			finally { finished = true; }
		}

		public bool isDone
		{
			get
			{
				if (finished && doneFrame < 0) doneFrame = Time.frameCount;
				return finished;
			}
		}
		public float progress { get { return isDone ? 1 : length > 0 ? (float)got / length : 0; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && failure == null) bundle = AssetBundle.FromList(text);
				return bundle;
			}
		}
		bool IYieldWait.keepWaiting { get { return !isDone || Time.frameCount <= doneFrame; } }
		public void Dispose() { }
	}

	public partial class AssetBundle
	{
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		/// <summary>Host side: the prefab that a bundle listing this name holds.</summary>
		public static void RegisterPrefab(string name, Object prefab) { prefabs[name] = prefab; }

		internal static AssetBundle FromList(string list)
		{
			AssetBundle b = new AssetBundle();
			foreach (string line in list.Split('\n'))
			{
				string name = line.Trim();
				if (name.Length > 0 && prefabs.TryGetValue(name, out Object prefab)) b.contents[name] = prefab;
			}
			return b;
		}
	}
}
