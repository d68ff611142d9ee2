// Stands in for the Unity engine's player loop (not part of Unity's API): the tests and the host
// example drive the game one frame at a time with EngineLoop.Tick. Per frame: Start for the
// behaviours awakened before this frame, Update on every active enabled behaviour, due
// Invoke/InvokeRepeating calls, coroutines, WaitForEndOfFrame coroutines, then pending Destroys.
// Engine messages are found by reflection (public or not, declared in the class or a base class);
// an exception thrown by one is printed and the frame goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		internal static int buildingAssets;

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeCall> invokes = new List<InvokeCall>();
		static List<Object> pendingDestroys = new List<Object>();
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		static double time;
		internal static float deltaTime;
		static int frameCount;

		class InvokeCall {
			public MonoBehaviour owner;
			public string methodName;
			public double dueTime;
			public float repeatRate;
		}

		// Advances one frame of the given number of seconds.
		public static void Tick(float seconds) {
			frameCount++;
			deltaTime = seconds;
			time += seconds;

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.awakened && !mb.started && mb.awakeFrame < frameCount && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					CallMessage(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
					CallMessage(mb, "Update");
				}
			}

			foreach (InvokeCall call in invokes.ToArray()) {
				if (!invokes.Contains(call) || !IsDue(call.dueTime)) {
					continue;
				}
				if (call.repeatRate > 0f) {
					call.dueTime += call.repeatRate;
				} else {
					invokes.Remove(call);
				}
				CallMessage(call.owner, call.methodName);
			}

			foreach (Coroutine co in coroutines.ToArray()) {
				Coroutine child = co.yielded as Coroutine;
				if (!co.done && !(co.yielded is WaitForEndOfFrame) && (child == null || child.done) && co.yieldFrame < frameCount && IsDue(co.resumeTime)) {
					Step(co);
				}
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && co.yielded is WaitForEndOfFrame) {
					Step(co);
				}
			}

			while (pendingDestroys.Count > 0) {
				Object obj = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		static bool IsDue(double dueTime) {
			return time + 1e-5 >= dueTime;
		}

		// Destroys every object (without OnDestroy) and clears the engine's state: time, frames,
		// coroutines, Invoke calls, pending Destroys, loaded resources, Camera.main and the PlayerPrefs
		// cache (so that a new UNITY_PERSISTENT_DATA_PATH takes effect). For tests.
		public static void Reset() {
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			time = 0;
			deltaTime = 0f;
			frameCount = 0;
			PlayerPrefs.DropCache();
			Resources.DropCache();
			Camera.DropMain();
		}

		// Sends OnApplicationPause(paused) to every behaviour of the active objects that has one.
		public static void SetApplicationPaused(bool paused) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				MethodInfo method = FindMethod(mb.GetType(), "OnApplicationPause", typeof(bool));
				if (mb.awakened && mb.gameObject.activeInHierarchy && method != null) {
					Call(mb, method, paused);
				}
			}
		}

		// What loading a scene does for one scene object: a new active GameObject carrying these
		// components, its serialized fields given placeholders as in prefab instantiation, then Awake.
		public static GameObject LoadSceneObject(string name, params Type[] components) {
			GameObject go = new GameObject(name);
			foreach (Type t in components) {
				go.AddComponentInternal(t, false);
			}
			Prefabs.FillPlaceholders(go);
			AwakeHierarchy(go);
			return go;
		}

		internal static void RegisterObject(GameObject go) {
			objects.Add(go);
		}

		internal static void RegisterComponent(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				behaviours.Add(mb);
			}
		}

		// Awake on every component not yet awakened in the active part of this hierarchy.
		internal static void AwakeHierarchy(GameObject go) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (!c.awakened) {
					AwakeComponent(c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				AwakeHierarchy(child.gameObject);
			}
		}

		internal static void AwakeComponent(Component c) {
			c.awakened = true;
			c.awakeFrame = frameCount;
			CallMessage(c, "Awake");
		}

		// The hierarchy under go became active (components not yet awakened get Awake) or inactive
		// (its coroutines stop).
		internal static void ActivationChanged(GameObject go, bool active) {
			if (active) {
				AwakeHierarchy(go);
				return;
			}
			foreach (GameObject g in Hierarchy(go)) {
				foreach (Component c in g.components) {
					StopCoroutines(c, null);
				}
			}
		}

		// ---- messages ----

		// The instance method of this name and these parameter types, public or not, declared in the
		// type or a base type.
		internal static MethodInfo FindMethod(Type type, string name, params Type[] parameters) {
			MethodInfo found;
			if (!methodCache.TryGetValue((type, name, parameters.Length), out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				methodCache[(type, name, parameters.Length)] = found;
			}
			return found;
		}

		static void CallMessage(Component c, string name) {
			MethodInfo method = FindMethod(c.GetType(), name);
			if (method != null) {
				Call(c, method);
			}
		}

		static void Call(Component c, MethodInfo method, params object[] args) {
			try {
				method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}

		// ---- coroutines ----

		// Runs the routine at once up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		// Resumes the routine up to its next yield; WaitForSeconds sets when it resumes next, and a
		// child coroutine must be done first.
		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.yielded = co.routine.Current;
			co.yieldFrame = frameCount;
			// A nested IEnumerator runs as a child coroutine that this one waits for.
			IEnumerator nested = co.yielded as IEnumerator;
			if (nested != null) {
				co.yielded = StartCoroutine(co.owner, nested, null);
			}
			WaitForSeconds wait = co.yielded as WaitForSeconds;
			if (wait != null) {
				co.resumeTime = time + wait.seconds;
			}
		}

		// Stops the owner's coroutines started with this method name (all of them when null).
		internal static void StopCoroutines(Component owner, string methodName) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) {
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate) {
			InvokeCall call = new InvokeCall();
			call.owner = owner;
			call.methodName = methodName;
			call.dueTime = time + delay;
			call.repeatRate = repeatRate;
			invokes.Add(call);
		}

		internal static void CancelInvokes(Component owner) {
			invokes.RemoveAll(c => ReferenceEquals(c.owner, owner));
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj) {
			if (!ReferenceEquals(obj, null) && !obj.destroyed) {
				pendingDestroys.Add(obj);
			}
		}

		// OnDestroy for the awakened behaviours, then the object (a GameObject with its children, a
		// component taken off its GameObject, or an asset such as a texture) is == null; its behaviours
		// get no more messages, their coroutines and Invoke calls stop.
		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			Component component = obj as Component;
			if (component != null) {
				CallOnDestroy(component);
				component.gameObject.components.Remove(component);
				Forget(component);
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				obj.destroyed = true;
				return;
			}
			List<GameObject> all = Hierarchy(go);
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					CallOnDestroy(c);
				}
			}
			Transform parent = go.transform.parentValue;
			if (!ReferenceEquals(parent, null)) {
				parent.children.Remove(go.transform);
				go.transform.parentValue = null;
			}
			foreach (GameObject g in all) {
				foreach (Component c in g.components) {
					Forget(c);
				}
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void CallOnDestroy(Component c) {
			if (c.awakened) {
				CallMessage(c, "OnDestroy");
			}
		}

		static void Forget(Component c) {
			c.destroyed = true;
			behaviours.Remove(c as MonoBehaviour);
			StopCoroutines(c, null);
			CancelInvokes(c);
		}

		// The GameObject and all the GameObjects under it, depth first.
		static List<GameObject> Hierarchy(GameObject go) {
			List<GameObject> all = new List<GameObject> { go };
			foreach (Transform child in go.transform.children) {
				all.AddRange(Hierarchy(child.gameObject));
			}
			return all;
		}
	}
}
