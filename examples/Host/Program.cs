using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The engine's part, and no more: the first scene's objects, the frame loop for a few seconds
// of game time, then what is on screen (BFViewManager's stack and the labels of the top screen).
public static class Program {

	public static void Main(string[] args) {
		float seconds = args.Length > 0 ? float.Parse(args[0]) : 3f;

		EngineLoop.LoadSceneObject("GameLoader", typeof(BKGameLoaderBehaviour));
		EngineLoop.LoadSceneObject("EventsTracker", typeof(BKEventsTracker));
		EngineLoop.LoadSceneObject("Screenshot", typeof(BKScreenshot));

		const float frame = 1f / 30f;
		for (float time = 0; time < seconds; time += frame) {
			EngineLoop.Tick(frame);
		}

		var stack = (List<GameObject>)typeof(BFViewManager)
			.GetProperty("UIViewControllers", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(BFSingleton<BFViewManager>.Instance);
		Console.WriteLine("== Screens (bottom to top)");
		foreach (var screen in stack) {
			Console.WriteLine(screen.name);
		}
		var top = BFSingleton<BFViewManager>.Instance.TopViewController;
		if (top != null) {
			Console.WriteLine("== Labels of " + top.name);
			foreach (var label in top.GetComponentsInChildren<Text>()) {
				if (!string.IsNullOrEmpty(label.text)) {
					Console.WriteLine(label.gameObject.name + ": " + label.text);
				}
			}
		}
	}
}
