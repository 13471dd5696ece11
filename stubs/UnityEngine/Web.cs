// Stand-in for UnityEngine.WWW, Caching and AssetBundle: HTTP GET on a background task, a bundle cache folder,
// and scene bundles whose content is one level name a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction {
		// "scheme://host" prefixes rewritten to another base URL, e.g. to reach the local server stand-in.
		public static Dictionary<string, string> hostMap = new Dictionary<string, string>();

		static readonly HttpClient client = new HttpClient();

		byte[] bytes;
		AssetBundle bundle;
		volatile bool done;
		volatile float fraction;

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : fraction; } }
		// Null when the download succeeded.
		public string error { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !done; } }

		public AssetBundle assetBundle {
			get {
				if (bundle == null && done && error == null) bundle = new AssetBundle(bytes);
				return bundle;
			}
		}

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile) {
			Task.Run(() => Fetch(url, cacheFile));
		}

		// Reads the bundle from the cache when it holds this url and version, else downloads and stores it.
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url, Caching.FileFor(url, version));
		}

		async Task Fetch(string url, string cacheFile) {
			try {
				if (cacheFile != null && File.Exists(cacheFile)) {
					bytes = File.ReadAllBytes(cacheFile);
					return;
				}
				using (HttpResponseMessage response = await client.GetAsync(MapUrl(url), HttpCompletionOption.ResponseHeadersRead)) {
					if (!response.IsSuccessStatusCode) {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					long? total = response.Content.Headers.ContentLength;
					MemoryStream data = new MemoryStream();
					using (Stream s = await response.Content.ReadAsStreamAsync()) {
						byte[] buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) {
							data.Write(buf, 0, n);
							if (total > 0) fraction = (float)data.Length / total.Value;
						}
					}
					bytes = data.ToArray();
				}
				if (cacheFile != null) {
					Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
					File.WriteAllBytes(cacheFile, bytes);
				}
			} catch (Exception e) {
				error = e.Message;
				bytes = null;
			} finally {
				done = true;
			}
		}

		static string MapUrl(string url) {
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
			string prefix = uri.GetLeftPart(UriPartial.Authority);
			string to;
			if (!hostMap.TryGetValue(prefix, out to)) return url;
			return to.TrimEnd('/') + uri.PathAndQuery + uri.Fragment;
		}
	}

	public static class Caching {
		// Folder of downloaded bundles, one file per url and version.
		public static string cachePath = "cache";

		public static bool IsVersionCached(string url, int version) {
			return File.Exists(FileFor(url, version));
		}

		internal static string FileFor(string url, int version) {
			string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
			return Path.Combine(cachePath, hash + "-" + version);
		}
	}

	// A scene bundle: its text names the levels it holds, one a line.
	public class AssetBundle : Object {
		readonly string[] levels;

		internal AssetBundle(byte[] data) {
			List<string> names = new List<string>();
			foreach (string line in Encoding.UTF8.GetString(data).Split('\n')) {
				if (line.Trim().Length > 0) names.Add(line.Trim());
			}
			levels = names.ToArray();
		}

		// Makes the bundle's levels loadable: they join the build's level list.
		public void LoadAll() {
			foreach (string level in levels) {
				if (!Application.levelNames.Contains(level)) Application.levelNames.Add(level);
			}
		}
	}
}
