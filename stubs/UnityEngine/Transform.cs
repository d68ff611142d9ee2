// Stands in for UnityEngine.Transform and RectTransform of the Unity engine: the parent/children
// hierarchy, sibling order, local and world position/rotation/scale, and the RectTransform's layout
// values (anchors, pivot, sizeDelta, offsets, rect) kept as plain values; nothing is laid out.
// anchoredPosition is the local position's x and y (anchors at the parent's centre).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = Vector3.zero;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		protected Transform() {
		}

		public Vector3 localPosition {
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation {
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale {
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 position {
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Transform parent {
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		// A child by name, or by a path of names separated by '/'.
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in current.children) {
					if (child.gameObject.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, this)) {
				Debug.LogError("Cannot parent a transform to itself");
				return;
			}
			if (parent == null) {
				parent = null;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			if (parentValue != null) {
				parentValue.children.Remove(this);
			}
			parentValue = parent;
			if (parent != null) {
				parent.children.Add(this);
			}
			if (worldPositionStays) {
				rotation = worldRotation;
				position = worldPosition;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (!go.isAsset && !go.destroyed && wasActive != go.activeInHierarchy) {
				EngineLoop.ActivationChanged(go, !wasActive);
			}
		}

		static float Divide(float a, float b) {
			return b == 0f ? a : a / b;
		}

		public int GetSiblingIndex() {
			return parentValue == null ? 0 : parentValue.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index) {
			if (parentValue == null) {
				return;
			}
			List<Transform> siblings = parentValue.children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public void SetAsLastSibling() {
			if (parentValue != null) {
				SetSiblingIndex(parentValue.children.Count);
			}
		}

		public Vector3 TransformPoint(Vector3 position) {
			return this.position + rotation * Vector3.Scale(lossyScale, position);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		// Moves along the transform's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		// The children (a copy: the loop may re-parent them).
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			Transform t = (Transform)original;
			localPositionValue = t.localPositionValue;
			localRotationValue = t.localRotationValue;
			localScaleValue = t.localScaleValue;
		}
	}

	public sealed class RectTransform : Transform {
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		public RectTransform() {
		}

		public Vector2 anchoredPosition {
			get {
				Vector3 p = localPosition;
				return new Vector2(p.x, p.y);
			}
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta {
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		public Vector2 anchorMin {
			get { return anchorMinValue; }
			set { anchorMinValue = value; }
		}

		public Vector2 anchorMax {
			get { return anchorMaxValue; }
			set { anchorMaxValue = value; }
		}

		public Vector2 pivot {
			get { return pivotValue; }
			set { pivotValue = value; }
		}

		// sizeDelta plus the anchors' share of the parent's size; a root canvas has the screen's size.
		public Rect rect {
			get {
				Vector2 size = sizeDeltaValue;
				RectTransform parentRect = parent as RectTransform;
				if (parentRect != null) {
					size += Vector2.Scale(parentRect.rect.size, anchorMaxValue - anchorMinValue);
				} else if (gameObject.GetComponent<Canvas>() != null) {
					size = new Vector2(Screen.width, Screen.height);
				}
				return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue); }
			set {
				Vector2 offset = value - offsetMin;
				sizeDeltaValue -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotValue);
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue); }
			set {
				Vector2 offset = value - offsetMax;
				sizeDeltaValue += offset;
				anchoredPosition += Vector2.Scale(offset, pivotValue);
			}
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			base.CopyStateFrom(original, remap);
			RectTransform t = (RectTransform)original;
			sizeDeltaValue = t.sizeDeltaValue;
			anchorMinValue = t.anchorMinValue;
			anchorMaxValue = t.anchorMaxValue;
			pivotValue = t.pivotValue;
		}
	}
}
