// Stands in for UnityEngine.PlayerPrefs of the Unity engine: named int/float/string values kept in a
// file (PlayerPrefs.json) in Application.persistentDataPath, read at first use and written on each
// change and on Save. EngineLoop.Reset drops what was read.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void DropCache() {
			values = null;
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					string path = FilePath;
					if (File.Exists(path)) {
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
							foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
								string type = p.Value.GetProperty("type").GetString();
								JsonElement v = p.Value.GetProperty("value");
								if (type == "int") {
									values[p.Name] = v.GetInt32();
								} else if (type == "float") {
									values[p.Name] = v.GetSingle();
								} else {
									values[p.Name] = v.GetString();
								}
							}
						}
					}
				}
				return values;
			}
		}

		static void Set(string key, object value) {
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static void SetFloat(string key, float value) {
			Set(key, value);
		}

		public static void SetString(string key, string value) {
			Set(key, value ?? "");
		}

		public static int GetInt(string key, int defaultValue) {
			return Values.GetValueOrDefault(key) is int v ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			return Values.GetValueOrDefault(key) is float v ? v : defaultValue;
		}

		public static string GetString(string key) {
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue) {
			return Values.GetValueOrDefault(key) is string v ? v : defaultValue;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			if (Values.Remove(key)) {
				Save();
			}
		}

		public static void Save() {
			using (MemoryStream stream = new MemoryStream()) {
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true })) {
					writer.WriteStartObject();
					foreach (KeyValuePair<string, object> pair in Values) {
						writer.WriteStartObject(pair.Key);
						if (pair.Value is int) {
							writer.WriteString("type", "int");
							writer.WriteNumber("value", (int)pair.Value);
						} else if (pair.Value is float) {
							writer.WriteString("type", "float");
							writer.WriteNumber("value", (float)pair.Value);
						} else {
							writer.WriteString("type", "string");
							writer.WriteString("value", (string)pair.Value);
						}
						writer.WriteEndObject();
					}
					writer.WriteEndObject();
				}
				File.WriteAllBytes(FilePath, stream.ToArray());
			}
		}
	}
}
