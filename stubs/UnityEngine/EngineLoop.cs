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
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static double time;
		internal static float deltaTime;
		internal static int frameCount;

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
				if (!mb.destroyed && mb.awakened && !mb.started && mb.awakeFrame < frameCount && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
					if (routine != null) {
						StartCoroutine(mb, routine, null);
					}
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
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
				MethodInfo method = FindMethod(call.owner.GetType(), call.methodName, 0);
				if (method == null) {
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
					continue;
				}
				Call(call.owner, method, null);
			}

			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.yielded is WaitForEndOfFrame || co.yieldFrame >= frameCount) {
					continue;
				}
				WaitForSeconds wait = co.yielded as WaitForSeconds;
				if (wait != null && !IsDue(co.resumeTime)) {
					continue;
				}
				if (co.child != null && !co.child.done) {
					continue;
				}
				Step(co);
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
				if (mb.destroyed || !mb.awakened || !mb.gameObject.activeInHierarchy) {
					continue;
				}
				MethodInfo method = FindMethod(mb.GetType(), "OnApplicationPause", 1);
				if (method != null) {
					Call(mb, method, new object[] { paused });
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
			if (go.destroyed || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				if (!c.awakened && !c.destroyed) {
					AwakeComponent(c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				AwakeHierarchy(child.gameObject);
			}
		}

		internal static void AwakeComponent(Component c) {
			if (c.awakened) {
				return;
			}
			c.awakened = true;
			c.awakeFrame = frameCount;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				CallMessage(mb, "Awake");
			}
		}

		// The hierarchy under go became active (components not yet awakened get Awake) or inactive
		// (its coroutines stop).
		internal static void ActivationChanged(GameObject go, bool active) {
			if (active) {
				AwakeHierarchy(go);
			} else {
				StopHierarchyCoroutines(go);
			}
		}

		static void StopHierarchyCoroutines(GameObject go) {
			foreach (Component c in go.components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children) {
				StopHierarchyCoroutines(child.gameObject);
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount) {
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) {
				return found;
			}
			found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) {
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		static object CallMessage(MonoBehaviour mb, string name) {
			MethodInfo method = FindMethod(mb.GetType(), name, 0);
			if (method == null) {
				return null;
			}
			return Call(mb, method, null);
		}

		static object Call(MonoBehaviour mb, MethodInfo method, object[] args) {
			try {
				return method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		// ---- coroutines ----

		// Runs the routine at once up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) {
				return null;
			}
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

		static void Step(Coroutine co) {
			co.child = null;
			co.yielded = null;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (co.done) {
				return;
			}
			if (!more) {
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			co.yielded = y;
			co.yieldFrame = frameCount;
			WaitForSeconds wait = y as WaitForSeconds;
			if (wait != null) {
				co.resumeTime = time + wait.seconds;
			} else if (y is IEnumerator) {
				co.child = StartCoroutine(co.owner, (IEnumerator)y, null);
			} else if (y is Coroutine) {
				co.child = (Coroutine)y;
			}
		}

		// A finished coroutine resumes at once the coroutines that wait for it.
		static void Finish(Coroutine co) {
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine waiting in coroutines.ToArray()) {
				if (waiting.child == co && !waiting.done) {
					Step(waiting);
				}
			}
		}

		// Stops the owner's coroutines started with this method name (all of them when null).
		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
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

		// Cancels the owner's calls of this method (all of them when null).
		internal static void CancelInvokes(MonoBehaviour owner, string methodName) {
			invokes.RemoveAll(c => ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName));
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj) {
			if (!ReferenceEquals(obj, null) && !obj.destroyed) {
				pendingDestroys.Add(obj);
			}
		}

		// OnDestroy for the awakened behaviours, then the object (a GameObject with its children, or a
		// component taken off its GameObject) is == null.
		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				List<GameObject> all = new List<GameObject>();
				CollectHierarchy(go, all);
				foreach (GameObject g in all) {
					foreach (Component c in g.components.ToArray()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awakened && !mb.destroyed) {
							CallMessage(mb, "OnDestroy");
						}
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
				return;
			}
			Component component = obj as Component;
			if (component == null) {
				obj.destroyed = true;
				return;
			}
			if (component is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour.awakened) {
				CallMessage(behaviour, "OnDestroy");
			}
			component.gameObject.components.Remove(component);
			Forget(component);
		}

		static void Forget(Component c) {
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				behaviours.Remove(mb);
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
			}
		}

		static void CollectHierarchy(GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach (Transform child in go.transform.children) {
				CollectHierarchy(child.gameObject, all);
			}
		}
	}
}
