// Stand-in for the Unity engine's rendering: cameras, renderers, materials, shaders, textures and
// meshes hold their settings and draw nothing. A TextMesh's renderer measures its text by its length.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class ExecuteInEditMode : System.Attribute { }
	public class SerializeField : System.Attribute { }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Takes the first object tagged MainCamera, active or not, even when it has no Camera or
		/// the camera is disabled; Unity returns the first enabled camera with that tag.
		/// </summary>
		public static Camera main { get { GameObject g = GameObject.FindGameObjectsWithTag("MainCamera") is GameObject[] a && a.Length > 0 ? a[0] : null; return g != null ? g.camera : null; } }
		public static Camera mainCamera { get { return main; } }
		public Color backgroundColor;
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags;
		public int cullingMask = -1;
		public float orthographicSize = 5f;
		public bool orthographic;
		// Draws nothing; the scripts on the camera's object get OnPostRender, as after a real render.
		public void Render() { gameObject.SendMessage("OnPostRender"); }
		public void ResetAspect() { }
		public void ResetProjectionMatrix() { }
		public void ResetReplacementShader() { }
		public void ResetWorldToCameraMatrix() { }
		/// <summary>
		/// Returns the point unchanged; Unity projects it to screen pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);
		public Material(Shader s) { shader = s; }
		/// <summary>
		/// Copies only shader, colour, texture and name, not texture offset or scale; Unity copies
		/// every property.
		/// </summary>
		public Material(Material m) { shader = m.shader; color = m.color; mainTexture = m.mainTexture; name = m.name; }
	}

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format;
		public Texture2D(int w, int h) : this(w, h, TextureFormat.ARGB32, false) { }
		public Texture2D(int w, int h, TextureFormat f, bool mipmap) { width = w; height = h; format = f; }
		public void Apply() { }
		public void ReadPixels(Rect r, int x, int y, bool mip) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int w, int h, int depth, RenderTextureFormat f) { width = w; height = h; }
		public bool isPowerOfTwo;
		public bool Create() { return true; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public int vertexCount { get { return vertices.Length; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		Material[] m_materials = { new Material((Shader)null) };
		public bool enabled = true, castShadows, receiveShadows;
		/// <summary>
		/// Hands out the stored material itself; Unity's material getter makes a copy for this
		/// renderer on first use.
		/// </summary>
		public Material material { get { return m_materials[0]; } set { m_materials[0] = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value; } }
		/// <summary>
		/// A zero-size box at the object's position; Unity gives the world bounds of the mesh.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal override void copied() { m_materials = System.Array.ConvertAll(m_materials, m => m == null ? null : new Material(m)); }
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds {
			get {
				TextMesh tm = GetComponent<TextMesh>();
				if (tm == null || tm.text == null) return base.bounds;
				Vector3 s = transform.lossyScale;
				float size = (tm.fontSize == 0 ? 13 : tm.fontSize) * tm.characterSize;
				return new Bounds(transform.position, new Vector3(tm.text.Length * size * 0.5f * s.x, size * s.y, 0));
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public float characterSize = 1f, lineSpacing = 1f;
	}

	public class Light : Behaviour { }

	public static class RenderSettings { public static Color ambientLight; }

	public static class Graphics
	{
		public static void Blit(RenderTexture src, RenderTexture dst, Material m) { }
		public static void DrawTexture(Rect r, Texture t, Material m = null) { }
		public static void DrawTexture(Rect r, Texture t, Rect src, int l, int rt, int tp, int b, Material m = null) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable values; Unity's are read-only and follow the window.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool fullScreen, showCursor = true;
	}

	// Draws nothing; the labels of the last frame are kept for the host to print.
	public static class GUI
	{
		public static System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();
		public static void Box(Rect r, string t) { }
		public static void Label(Rect r, string t) { labels.Add(t); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 c, float r) { }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour { public void PlayOneShot(AudioClip c, float v = 1f) { } }

	public static class Profiler
	{
		public static string logFile;
		public static bool enabled;
	}

	public static class Caching
	{
		public static long spaceOccupied, maximumAvailableDiskSpace = 1L << 30;
	}

	// The engine's standard assets' base of image effects.
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;
		Material m_material;
		protected Material material { get { return m_material ?? (m_material = new Material(shader)); } }
	}
}
