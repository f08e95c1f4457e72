// Stand-in for the Unity engine's GameObject: components, messages, activity and copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		Transform m_transform;
		bool m_active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public bool active { get { return m_active; } set { m_active = value; } }
		public void SetActiveRecursively(bool v) {
			m_active = v;
			foreach (Transform c in m_transform) c.gameObject.SetActiveRecursively(v);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour) Player.call(c, "Awake");
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) {
			foreach (Component c in m_components)
				if (t.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public Component GetComponent(string t) {
			foreach (Component c in m_components)
				if (c.GetType().Name == t && !c.m_destroyed) return c;
			return null;
		}
		public Component[] GetComponents(Type t) { return m_components.FindAll(c => t.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }
		/// <summary>
		/// Includes components on inactive children; Unity's default leaves out inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> l = new List<T>();
			collect(l);
			return l.ToArray();
		}
		void collect<T>(List<T> l) where T : Component {
			foreach (Component c in m_components) if (c is T tc && !c.m_destroyed) l.Add(tc);
			foreach (Transform ch in m_transform) ch.gameObject.collect(l);
		}

		public void SendMessage(string m, object v = null) {
			foreach (Component c in m_components.ToArray()) if (c is MonoBehaviour) Player.call(c, m, v);
		}

		/// <summary>
		/// Includes inactive objects and gives an empty array for any unknown tag; Unity returns
		/// only active objects and throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Array.ConvertAll(Array.FindAll(FindObjectsOfType(typeof(GameObject)), o => ((GameObject)o).tag == tag), o => (GameObject)o);
		}

		internal override void onDestroyed() {
			if (m_destroyed) return;
			foreach (Transform ch in new List<Transform>(m_transform.m_children)) ch.gameObject.onDestroyed();
			foreach (Component c in m_components.ToArray()) c.onDestroyed();
			m_transform.parent = null;
			base.onDestroyed();
		}

		internal override Object clone(Transform parent) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject g = copy(parent, map);
			// Only direct Object-typed fields are remapped to the copies, not arrays or lists, and
			// MemberwiseClone carries over all fields; Unity copies only serialized fields and
			// remaps references inside arrays too.
			foreach (Object o in map.Values)
				if (o is MonoBehaviour)
					for (Type t = o.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) is Object v && map.TryGetValue(v, out Object nv))
								f.SetValue(o, nv);
			foreach (Object o in map.Values)
				if (o is MonoBehaviour) Player.call((Component)o, "Awake");
			return g;
		}
		GameObject copy(Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(name);
			map[this] = g;
			g.layer = layer; g.tag = tag; g.m_active = m_active;
			g.m_transform.copyFrom(m_transform);
			map[m_transform] = g.m_transform;
			foreach (Component c in m_components) {
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)c.copy();
				n.m_gameObject = g;
				if (n is MonoBehaviour mb) mb.m_started = false;
				g.m_components.Add(n);
				map[c] = n;
			}
			g.m_transform.parent = parent;
			foreach (Transform ch in m_transform.m_children.ToArray()) ch.gameObject.copy(g.m_transform, map);
			return g;
		}
	}
}
