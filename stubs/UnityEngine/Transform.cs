// Stands in for UnityEngine.Transform and RectTransform of the Unity engine: the parent/children
// hierarchy, sibling order, local and world position/rotation/scale, and the RectTransform's
// sizeDelta, offsets and rect kept as plain values; nothing is laid out. The anchors and the pivot
// are at the centre: anchoredPosition is the local position's x and y, and the rect is sizeDelta
// (a root canvas: the screen's size) around the pivot.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		Vector3 lossyScale {
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			// A destroyed parent counts as none.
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
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (!go.isAsset && !go.destroyed && wasActive != go.activeInHierarchy) {
				EngineLoop.ActivationChanged(go, !wasActive);
			}
		}

		static float Divide(float a, float b) {
			return b == 0f ? a : a / b;
		}

		/// <summary>
		/// A root transform has no sibling list in this stub, so this does nothing for it. Unity
		/// also orders a scene's root objects.
		/// </summary>
		public void SetSiblingIndex(int index) {
			if (parentValue == null) {
				return;
			}
			List<Transform> siblings = parentValue.children;
			siblings.Remove(this);
			siblings.Insert(Math.Min(index, siblings.Count), this);
		}

		public void SetAsLastSibling() {
			SetSiblingIndex(int.MaxValue);
		}

		/// <summary>
		/// This stub builds the point from the position, the rotation and the component-wise lossy
		/// scale. Under a rotated parent with non-uniform scale it therefore gives no skew, unlike
		/// Unity's matrix, which carries it.
		/// </summary>
		public Vector3 TransformPoint(Vector3 position) {
			return this.position + rotation * Vector3.Scale(lossyScale, position);
		}

		Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		// Moves along the transform's own axes.
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}
	}

	public sealed class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Rect rect {
			get {
				Vector2 size = parentValue == null && GetComponent<Canvas>() != null ? new Vector2(Screen.width, Screen.height) : sizeDelta;
				return new Rect(-0.5f * size.x, -0.5f * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin {
			get { return anchoredPosition - sizeDelta * 0.5f; }
			set {
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += offset * 0.5f;
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + sizeDelta * 0.5f; }
			set {
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += offset * 0.5f;
			}
		}
	}
}
