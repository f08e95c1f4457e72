// Stand-in for the Unity engine's Resources: reads the files under Assets/Resources. Text files come
// as TextAsset, a .json file fills a ScriptableObject's public fields, images are blank textures.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static string file(string path) {
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string[] f = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			return f.Length > 0 ? f[0] : null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			string f = file(path);
			if (f == null) return null;
			Object o;
			string ext = Path.GetExtension(f);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && ext == ".json")
				o = (Object)JsonSerializer.Deserialize(File.ReadAllText(f), type, new JsonSerializerOptions { IncludeFields = true });
			else if (ext == ".png" || ext == ".jpg")
				o = new Texture2D(4, 4);
			else if (type.IsAssignableFrom(typeof(TextAsset)))
				o = new TextAsset(File.ReadAllBytes(f));
			else return null;
			o.name = Path.GetFileName(path);
			return type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Gives whatever Object.FindObjectsOfType gives, while Unity's also returns inactive
		/// objects and loaded assets.
		/// </summary>
		public static Object[] FindObjectsOfTypeAll(Type t) { return Object.FindObjectsOfType(t); }
		/// <summary>
		/// Does nothing and returns nothing, unlike Unity's, which returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;
		public TextAsset(byte[] b) { m_bytes = b; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	public class ScriptableObject : Object
	{
	}
}
