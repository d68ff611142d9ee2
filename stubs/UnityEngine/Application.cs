// Stands in for the Unity engine's static services: UnityEngine.Application (persistentDataPath from
// the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder in the user's home; OpenURL only
// prints the address), Screen (1136 x 640), Time (driven by EngineLoop.Tick) and Debug (prints to
// the console).
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) {
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "persistent");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url) {
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}

	public static class Screen {
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public static class Time {
		public static float deltaTime { get { return EngineLoop.deltaTime; } }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) {
			Console.WriteLine("Exception: " + exception);
		}
	}
}
