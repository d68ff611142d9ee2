// Stands in for UnityEngine.Resources of the Unity engine. The root is the Resources folder beside the
// build output (src/Resources copied there). TextAsset: <path>.json (missing: null); GameObject (or
// Object): the prefab asset built from <path>.prefab, or a blank GameObject when there is no prefab
// file (particles); Sprite, AudioClip: always a blank placeholder (the art and sounds are not here).
// What is loaded is kept: the same path and type give the same object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void DropCache() {
			cache.Clear();
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (!cache.TryGetValue(key, out found)) {
				found = Find(path, systemTypeInstance);
				cache[key] = found;
			}
			return found;
		}

		static Object Find(string path, Type type) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject)) {
				return Prefabs.BuildAsset(name, File.Exists(file + ".prefab") ? File.ReadAllLines(file + ".prefab") : new string[0]);
			}
			if (type == typeof(TextAsset) && !File.Exists(file + ".json")) {
				return null;
			}
			Object asset = type == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file + ".json")) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
