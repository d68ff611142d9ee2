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

		public GameObject() : this("New Game Object") {
		}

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
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			return AddComponentInternal(componentType, true);
		}

		internal Component AddComponentInternal(Type componentType, bool sendAwake) {
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) {
				return transformValue;
			}
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType)) {
				Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
				return null;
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

		public T GetComponentInChildren<T>() {
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy && !isAsset) {
				return default(T);
			}
			return (T)(object)FindInChildren(typeof(T), includeInactive);
		}

		Component FindInChildren(Type type, bool includeInactive) {
			Component c = GetComponent(type);
			if (c != null) {
				return c;
			}
			foreach (Transform child in transformValue.children.ToArray()) {
				GameObject go = child.gameObject;
				if (!includeInactive && !go.activeSelfValue) {
					continue;
				}
				c = go.FindInChildren(type, includeInactive);
				if (c != null) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy || isAsset) {
				CollectInChildren(includeInactive, found);
			}
			return found.ToArray();
		}

		void CollectInChildren<T>(bool includeInactive, List<T> found) {
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in transformValue.children.ToArray()) {
				if (includeInactive || child.gameObject.activeSelfValue) {
					child.gameObject.CollectInChildren(includeInactive, found);
				}
			}
		}
	}
}
