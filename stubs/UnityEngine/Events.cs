// Stands in for the Unity engine's events (UnityEngine.Events): UnityEvent with its listeners added at
// run time; Invoke calls them in order. And UIBehaviour (UnityEngine.EventSystems), the base of the UI.
namespace UnityEngine.Events {
	public delegate void UnityAction();

	public abstract class UnityEventBase {
	}

	public class UnityEvent : UnityEventBase {
		UnityAction listeners;

		public void AddListener(UnityAction call) {
			listeners += call;
		}

		public void Invoke() {
			if (listeners != null) {
				listeners();
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() {
			return enabled && gameObject.activeInHierarchy;
		}
	}
}
