using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does (the first scene's objects, then the frame loop), each test with a
// persistent-data folder of its own, and clears the static state between starts.
public static class GameHarness {

	public const float Frame = 1f / 30f;

	public static string DataPath { get; private set; }

	public static void Start(string dataPath = null) {
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test-").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
		ClearStaticState();
		UnityEngine.Random.InitState(0);
		EngineLoop.LoadSceneObject("GameLoader", typeof(BKGameLoaderBehaviour));
		EngineLoop.LoadSceneObject("EventsTracker", typeof(BKEventsTracker));
		EngineLoop.LoadSceneObject("Screenshot", typeof(BKScreenshot));
		Run(0.5f);
	}

	// A player past the first-time screens (a character chosen, the team screen closed), started
	// again: the region screen of region 1.
	public static BKRegionVC StartPastFirstTimeScreens() {
		Start();
		Top<BKFTCharacterSelectionVC>().SelectFemale();
		Run(0.5f);
		Top<BKChooseTeamVC>().Close();
		Run(0.5f);
		Restart();
		return Top<BKRegionVC>();
	}

	public static void Restart() {
		Start(DataPath);
	}

	public static void Run(float seconds) {
		for (float time = 0; time < seconds; time += Frame) {
			EngineLoop.Tick(Frame);
		}
	}

	public static List<GameObject> Screens {
		get {
			return (List<GameObject>)typeof(BFViewManager)
				.GetProperty("UIViewControllers", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(BFSingleton<BFViewManager>.Instance);
		}
	}

	public static T Top<T>() where T : Component {
		var top = BFSingleton<BFViewManager>.Instance.TopViewController;
		return top == null ? null : top.GetComponent<T>();
	}

	public static T Screen<T>() where T : Component {
		var screen = BFSingleton<BFViewManager>.Instance.GetViewController(typeof(T));
		return screen == null ? null : screen.GetComponent<T>();
	}

	public static T Field<T>(object target, string name) {
		var type = target.GetType();
		while (type != null) {
			var field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field != null) {
				return (T)field.GetValue(target);
			}
			type = type.BaseType;
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	public static string Labels(GameObject screen) {
		var texts = new List<string>();
		foreach (var label in screen.GetComponentsInChildren<Text>()) {
			texts.Add(label.text);
		}
		return string.Join("\n", texts);
	}

	public static BKPlayer Player {
		get { return BFSingleton<BKPlayer>.Instance; }
	}

	// The state of the battle in progress (its state machine is private to BKBattle).
	public static string BattleState {
		get {
			var machine = typeof(BKBattle).GetProperty("StateMachine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Player.CurrentBattle);
			return ((BKGameStateMachine)machine).State;
		}
	}

	// Singletons, static events and the engine's state live in statics: a new start begins from none.
	static void ClearStaticState() {
		EngineLoop.Reset();
		foreach (var assembly in new[] { typeof(BKPlayer).Assembly, typeof(EngineLoop).Assembly }) {
			foreach (var type in assembly.GetTypes()) {
				if (type.ContainsGenericParameters || (type.Namespace ?? "").StartsWith("UnityEngine")) {
					continue;
				}
				for (var t = type; t != null && (t.Assembly == assembly || t.IsConstructedGenericType); t = t.BaseType) {
					foreach (var field in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!field.IsLiteral && !field.IsInitOnly && (typeof(Delegate).IsAssignableFrom(field.FieldType) || field.Name.Contains("nstance"))) {
							field.SetValue(null, null);
						}
					}
				}
			}
		}
	}
}
