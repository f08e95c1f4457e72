// Stand-in for the Unity engine's AssetBundle: a pack is a folder, whose files load by name, text
// files as TextAsset and images as blank textures.
using System;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string m_folder;
		public Object mainAsset;

		public static AssetBundle CreateFromFile(string folder) {
			return Directory.Exists(folder) ? new AssetBundle { m_folder = folder, name = Path.GetFileName(folder) } : null;
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type) {
			string[] f = Directory.GetFiles(m_folder, name + ".*");
			if (f.Length == 0) return null;
			string ext = Path.GetExtension(f[0]);
			Object o = ext == ".png" || ext == ".jpg" ? new Texture2D(4, 4) : new TextAsset(File.ReadAllBytes(f[0]));
			o.name = name;
			return type.IsInstanceOfType(o) ? o : null;
		}
		public void Unload(bool all) { }
	}
}
