// Stand-in for the Unity engine's AssetBundle: a pack is a folder, whose files load by name: images as
// blank textures, "<name>.mesh" (an empty file) as a Mesh, "<name>.prefab" as a GameObject, other files
// as TextAsset. A pack answers a texture name it has no file for with a blank texture, and any other
// name it has no file for with its main prefab (if it has one), so one placeholder serves all models.
// mainAsset is the pack's first .prefab file by name.
// A .prefab file is text, a line per object: its path from the prefab's root (empty for the root;
// missing parents are made), then ":" and its components' type names, and for a SkinnedMeshRenderer
// "=" and its bones' paths separated by ",". A loaded prefab is an asset, out of the scene and the
// frame loop; Object.Instantiate makes live copies of it.
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string m_folder;
		Object m_mainAsset;

		public static AssetBundle CreateFromFile(string folder) {
			return Directory.Exists(folder) ? new AssetBundle { m_folder = folder, name = Path.GetFileName(folder) } : null;
		}

		public Object mainAsset {
			get {
				if (m_mainAsset == null) {
					string[] f = Directory.GetFiles(m_folder, "*.prefab");
					Array.Sort(f, StringComparer.Ordinal);
					if (f.Length > 0) m_mainAsset = prefab(f[0]);
				}
				return m_mainAsset;
			}
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type) {
			string[] f = Directory.GetFiles(m_folder, name + ".*");
			Object o;
			if (f.Length == 0)
				o = typeof(Texture).IsAssignableFrom(type) ? new Texture2D(4, 4) { name = name } : mainAsset;
			else {
				string ext = Path.GetExtension(f[0]);
				o = ext == ".png" || ext == ".jpg" ? new Texture2D(4, 4) : ext == ".mesh" ? new Mesh() : ext == ".prefab" ? prefab(f[0]) : new TextAsset(File.ReadAllBytes(f[0]));
				o.name = name;
			}
			return type.IsInstanceOfType(o) ? o : null;
		}
		public void Unload(bool all) { }

		static GameObject prefab(string file) {
			GameObject root = new GameObject(Path.GetFileNameWithoutExtension(file));
			foreach (string line in File.ReadAllLines(file)) {
				string[] l = line.Split('='), c = l[0].Split(':');
				Transform t = make(root.transform, c[0].Trim());
				if (c.Length > 1)
					foreach (string n in c[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
						Component cp = (Component)Activator.CreateInstance(typeof(Object).Assembly.GetType("UnityEngine." + n) ?? Player.findType(n));
						cp.m_gameObject = t.gameObject;
						t.gameObject.m_components.Add(cp);
						if (cp is SkinnedMeshRenderer s && l.Length > 1)
							s.bones = Array.ConvertAll(l[1].Split(','), b => make(root.transform, b.Trim()));
					}
			}
			asset(root);
			return root;
		}
		static Transform make(Transform t, string path) {
			if (path != "")
				foreach (string n in path.Split('/')) {
					Transform c = t.Find(n);
					if (c == null) (c = new GameObject(n).transform).parent = t;
					t = c;
				}
			return t;
		}
		static void asset(GameObject g) {
			lock (s_all) {
				s_all.Remove(g);
				foreach (Component c in g.m_components) s_all.Remove(c);
			}
			foreach (Transform c in g.transform) asset(c.gameObject);
		}
	}
}
