// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public virtual Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Animation animation { get { return m_gameObject.animation; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return m_gameObject.GetComponent(t); }
		public Component GetComponent(string t) { return m_gameObject.GetComponent(t); }
		public T[] GetComponents<T>() where T : Component { return System.Array.ConvertAll(m_gameObject.GetComponents(typeof(T)), c => (T)c); }

		internal override Object clone(Transform parent) { return ((GameObject)m_gameObject.clone(parent)).GetComponent(GetType()); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		/// <summary>
		/// Setting enabled here only stores the flag; Unity also calls the script's OnEnable or
		/// OnDisable when it changes.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		/// <summary>
		/// useGUILayout starts false here, while in Unity it starts true.
		/// </summary>
		public bool useGUILayout { get; set; }
	}
}
