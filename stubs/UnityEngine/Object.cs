// Stands in for UnityEngine.Object of the Unity engine: the base of every engine object (name,
// "== null" once destroyed), with Instantiate and Destroy.
using System;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsAlive(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object x, Object y) {
			bool xNull = ReferenceEquals(x, null);
			bool yNull = ReferenceEquals(y, null);
			if (xNull && yNull) {
				return true;
			}
			if (yNull) {
				return !IsAlive(x);
			}
			if (xNull) {
				return !IsAlive(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !(x == y);
		}

		public static implicit operator bool(Object exists) {
			return IsAlive(exists);
		}

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) {
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		// A copy of an object that is not a GameObject or a component (a sprite, a texture...).
		internal virtual Object CloneAsset() {
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			EngineLoop.ScheduleDestroy(obj);
		}

		public static Object Instantiate(Object original) {
			return Prefabs.Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Transform parent) {
			return Prefabs.Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) {
			return Prefabs.Instantiate(original, parent, instantiateInWorldSpace);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Prefabs.Instantiate(original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)Prefabs.Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
			return (T)Prefabs.Instantiate(original, parent, worldPositionStays);
		}
	}
}
