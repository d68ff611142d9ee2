// Stands in for the Unity engine's immediate-mode GUI (UnityEngine.GUI), which only the debug player
// editor uses: nothing is drawn and nothing is ever pressed; controls return the value they are given.
// Also UnityEngine.TextAnchor.
namespace UnityEngine {
	public enum TextAnchor {
		MiddleCenter,
		LowerCenter,
		LowerRight
	}

	public static class GUI {
		public static void Label(Rect position, string text) {
		}

		public static bool Button(Rect position, string text) {
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text) {
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			return value;
		}
	}
}
