// Stands in for the Unity engine's download and asset-bundle API (UnityEngine.WWW, Caching,
// AssetBundle): there is no network here, so every request is done at once with an error and no
// bundle; the cache is off.
using System;

namespace UnityEngine {
	public sealed class WWW {
		public WWW(string url) {
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url);
		}

		public string error { get { return "no network"; } }
		public AssetBundle assetBundle { get { return null; } }

		public void Dispose() {
		}
	}

	public static class Caching {
		public static bool enabled { get { return false; } }
		public static bool ready { get { return true; } }
	}

	public sealed class AssetBundle : Object {
		public Object LoadAsset(string name, Type type) {
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects) {
		}
	}
}
