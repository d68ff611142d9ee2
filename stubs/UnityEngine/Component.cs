// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour of the Unity engine: parts of a
// GameObject; a MonoBehaviour gets the engine's messages (Awake, Start, Update, OnDestroy,
// OnApplicationPause) from EngineLoop and runs coroutines and Invoke calls.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject gameObjectValue;
		internal bool awakened;
		internal int awakeFrame;

		public GameObject gameObject { get { return gameObjectValue; } }

		public Transform transform { get { return gameObjectValue.transform; } }

		public override string name {
			get { return gameObjectValue.name; }
			set { gameObjectValue.name = value; }
		}

		public T GetComponent<T>() {
			return gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return gameObjectValue.GetComponent(type);
		}

		public T GetComponentInChildren<T>() {
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			return gameObjectValue.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObjectValue.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		// What Instantiate copies of an engine component's own state; references go through remap
		// (objects of the cloned hierarchy become their clones).
		internal virtual void CopyStateFrom(Component original, Func<Object, Object> remap) {
		}
	}

	public class Behaviour : Component {
		bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set { enabledValue = value; }
		}

		public bool isActiveAndEnabled {
			get { return enabledValue && gameObjectValue.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo method = EngineLoop.FindMethod(GetType(), methodName, 0);
			if (method == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}

		// Stops the coroutines started with StartCoroutine(methodName).
		public void StopCoroutine(string methodName) {
			EngineLoop.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time) {
			EngineLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() {
			EngineLoop.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName) {
			EngineLoop.CancelInvokes(this, methodName);
		}
	}
}
