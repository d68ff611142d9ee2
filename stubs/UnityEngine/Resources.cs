// Stands in for UnityEngine.Resources of the Unity engine. The root is the Resources folder beside the
// build output (src/Resources copied there). TextAsset: <path>.json or <path>.txt (missing: null);
// GameObject: the prefab asset built from <path>.prefab, or a blank placeholder GameObject when there
// is no prefab file (particles); Sprite, Texture2D, AudioClip, Font: always a blank placeholder (the
// art, sounds and fonts are not here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		internal static void DropCache() {
			cache.Clear();
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && !found.destroyed) {
				return found;
			}
			found = Find(path, type);
			if (!ReferenceEquals(found, null)) {
				cache[key] = found;
			}
			return found;
		}

		static string LastPart(string path) {
			int slash = path.LastIndexOf('/');
			return slash >= 0 ? path.Substring(slash + 1) : path;
		}

		static Object Find(string path, Type type) {
			string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
			string name = LastPart(path);
			if (type == typeof(Object) || type == typeof(GameObject)) {
				if (File.Exists(file + ".prefab")) {
					return Prefabs.BuildAsset(name, File.ReadAllLines(file + ".prefab"));
				}
				if (type == typeof(Object)) {
					TextAsset text = LoadText(file, name);
					if (text != null) {
						return text;
					}
				}
				EngineLoop.buildingAssets++;
				try {
					return new GameObject(name);
				} finally {
					EngineLoop.buildingAssets--;
				}
			}
			if (type == typeof(TextAsset)) {
				return LoadText(file, name);
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		static TextAsset LoadText(string file, string name) {
			foreach (string extension in new string[] { ".json", ".txt" }) {
				if (File.Exists(file + extension)) {
					TextAsset text = new TextAsset(File.ReadAllText(file + extension));
					text.name = name;
					return text;
				}
			}
			return null;
		}
	}
}
