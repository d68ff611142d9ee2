// Stands in for the Unity engine's events (UnityEngine.Events): UnityAction delegates, UnityEvent and
// UnityEvent<T0> with their listeners added at run time; Invoke calls them in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() {
			listeners.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public UnityEvent() {
		}

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (Delegate d in listeners.ToArray()) {
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public UnityEvent() {
		}

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (Delegate d in listeners.ToArray()) {
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
