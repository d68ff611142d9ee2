using UnityEngine;

// The maker's singleton for behaviours: the scene's object registers itself in Awake; when there is
// none, Instance makes a GameObject named after T that carries T.
public class BFMonobehaviorSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake() {
		instance = this as T;
	}

	protected virtual void Start() {
	}
}
