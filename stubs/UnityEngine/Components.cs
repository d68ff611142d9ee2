// Stands in for the Unity engine's scene components kept as plain state (nothing is rendered):
// UnityEngine.Camera (Camera.main is created on first use), Canvas and CanvasGroup; and the
// SerializeField attribute.
using System;

namespace UnityEngine {
	public sealed class SerializeField : Attribute {
	}

	public sealed class Camera : Behaviour {
		static Camera mainCamera;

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
		public Camera worldCamera { get; set; }
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;

		public bool interactable { get; set; } = true;
	}
}
