// Stand-in for the Unity engine's Object: names, destruction at the end of the frame, copies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name;
		internal static List<Object> s_all = new List<Object>();

		public Object() { lock (s_all) s_all.Add(this); }

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// The delay t is ignored; Unity destroys the object t seconds later.
		/// </summary>
		public static void Destroy(Object o, float t = 0f) { if (o) Player.destroyLater(o); }
		public static void DestroyImmediate(Object o, bool allowAssets = false) { if (o) Player.destroyNow(o); }

		internal virtual void onDestroyed() { m_destroyed = true; lock (s_all) s_all.Remove(this); }
		internal virtual Object clone(Transform parent) { return copy(); }
		internal Object copy() {
			Object o = (Object)MemberwiseClone();
			o.m_destroyed = false;
			lock (s_all) s_all.Add(o);
			o.copied();
			return o;
		}
		internal virtual void copied() { }

		/// <summary>
		/// A null argument fails with a NullReferenceException; Unity throws an ArgumentException.
		/// </summary>
		public static Object Instantiate(Object o) { return o.clone(null); }
		public static T Instantiate<T>(T o) where T : Object { return (T)o.clone(null); }

		public static Object[] FindObjectsOfType(Type t) {
			lock (s_all) return s_all.FindAll(o => t.IsInstanceOfType(o) && !o.m_destroyed).ToArray();
		}
	}
}
