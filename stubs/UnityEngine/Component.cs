// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour of the Unity engine: parts of a
// GameObject; a MonoBehaviour gets the engine's messages (Awake, Start, Update, OnDestroy,
// OnApplicationPause) from EngineLoop and runs coroutines and Invoke calls.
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

		public T GetComponentInChildren<T>() {
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObjectValue.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = (IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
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
			EngineLoop.CancelInvokes(this);
		}
	}
}
