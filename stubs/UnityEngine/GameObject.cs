// Stands in for UnityEngine.GameObject of the Unity engine: a named object carrying components,
// with its active state; every GameObject here has a RectTransform as its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// A prefab asset (or a part of one): not in the scene, gets no messages.
		internal bool isAsset;
		RectTransform transformValue;

		public GameObject(string name) {
			this.name = name;
			isAsset = EngineLoop.buildingAssets > 0;
			transformValue = new RectTransform();
			transformValue.gameObjectValue = this;
			transformValue.awakened = true;
			components.Add(transformValue);
			if (!isAsset) {
				EngineLoop.RegisterObject(this);
			}
		}

		public Transform transform { get { return transformValue; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get {
				if (!activeSelfValue) {
					return false;
				}
				Transform parent = transformValue.parentValue;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfValue == value) {
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (isAsset || destroyed) {
				return;
			}
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive) {
				EngineLoop.ActivationChanged(this, nowActive);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponentInternal(typeof(T), true);
		}

		internal Component AddComponentInternal(Type componentType, bool sendAwake) {
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) {
				return transformValue;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectValue = this;
			components.Add(c);
			if (!isAsset) {
				EngineLoop.RegisterComponent(c);
				if (sendAwake && activeInHierarchy) {
					EngineLoop.AwakeComponent(c);
				}
			}
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		// The first of GetComponentsInChildren.
		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// On this GameObject and the active ones under it, depth first (an inactive one finds none).
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			if (activeInHierarchy || isAsset) {
				CollectInChildren(found);
			}
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found) {
			foreach (Component c in components) {
				if (c is T t) {
					found.Add(t);
				}
			}
			foreach (Transform child in transformValue.children) {
				if (child.gameObject.activeSelfValue) {
					child.gameObject.CollectInChildren(found);
				}
			}
		}
	}
}
