// Stands in for the Unity engine's scene components kept as plain state (nothing is rendered):
// UnityEngine.Camera (Camera.main is created on first use), Canvas and CanvasGroup; and the
// SerializeField attribute.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
		public SerializeField() {
		}
	}

	public sealed class Camera : Behaviour {
		static Camera mainCamera;

		public Camera() {
		}

		public static Camera main {
			get {
				if (mainCamera == null) {
					mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
				}
				return mainCamera;
			}
		}

		internal static void DropMain() {
			mainCamera = null;
		}
	}

	public sealed class Canvas : Behaviour {
		public Canvas() {
		}

		public Camera worldCamera { get; set; }

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			worldCamera = (Camera)remap(((Canvas)original).worldCamera);
		}
	}

	public sealed class CanvasGroup : Behaviour {
		float alphaValue = 1f;
		bool interactableValue = true;

		public CanvasGroup() {
		}

		public float alpha {
			get { return alphaValue; }
			set { alphaValue = Mathf.Clamp01(value); }
		}

		public bool interactable {
			get { return interactableValue; }
			set { interactableValue = value; }
		}

		internal override void CopyStateFrom(Component original, Func<Object, Object> remap) {
			CanvasGroup g = (CanvasGroup)original;
			alphaValue = g.alphaValue;
			interactableValue = g.interactableValue;
		}
	}
}
