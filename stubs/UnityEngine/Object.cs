// Stands in for UnityEngine.Object of the Unity engine: the base of every engine object (name,
// "== null" once destroyed), with Instantiate and Destroy.
namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; } = "";

		public static bool operator ==(Object x, Object y) {
			if (ReferenceEquals(x, null)) {
				return ReferenceEquals(y, null) || y.destroyed;
			}
			if (ReferenceEquals(y, null)) {
				return x.destroyed;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		// A copy of an object that is not a GameObject or a component (a sprite...).
		internal Object CloneAsset() {
			return (Object)MemberwiseClone();
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			EngineLoop.ScheduleDestroy(obj);
		}

		public static Object Instantiate(Object original) {
			return Prefabs.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Prefabs.Instantiate(original);
		}
	}
}
