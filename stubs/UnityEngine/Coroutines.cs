// Stands in for the Unity engine's coroutine types: UnityEngine.Coroutine, WaitForSeconds and
// WaitForEndOfFrame; EngineLoop runs them.
using System.Collections;

namespace UnityEngine {
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object yielded;
		internal int yieldFrame;
		internal double resumeTime;
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame {
	}
}
