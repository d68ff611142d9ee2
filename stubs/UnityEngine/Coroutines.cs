// Stands in for the Unity engine's coroutine types: UnityEngine.YieldInstruction, Coroutine,
// WaitForSeconds and WaitForEndOfFrame; EngineLoop runs them.
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object yielded;
		internal int yieldFrame;
		internal double resumeTime;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}
}
