using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: it holds the root sprite, loads movies from their views under Resources/views,
/// steps their frames, gives typed keys to the focused text and keeps the pointer's state. It
/// starts by loading the "preload" movie.
/// </summary>
public class newRoot : MonoBehaviour
{
	private static newRoot m_instance;
	private static newSprite m_root;
	private static List<newCharacter> m_movies = new List<newCharacter>();
	private static newText m_focus;
	private static newCharacter m_mouseFocus;
	private static newCharacter m_over;
	private static newCharacter m_dragged;
	private static int m_releaseFrame = -1;
	private static float m_lastPress = -1;
	private static bool m_mouseDoubleClick;

	public static newRoot instance { get { return m_instance; } }
	public static newSprite root { get { return m_root; } }
	public static newCharacter mouseFocus { get { return m_mouseFocus; } set { m_mouseFocus = value; } }
	public static newCharacter over { get { return m_over; } set { m_over = value; } }
	public static bool mouseRelease { get { return m_releaseFrame == Time.frameCount; } }
	public static bool mouseDoubleClick { get { return m_mouseDoubleClick; } }
	public static bool isDragging { get { return m_dragged; } }

	/// <summary>
	/// What moves a corner button from the 1024x768 design to the screen's corner.
	/// </summary>
	public static Vector3 alignDesp {
		get { return new Vector3((Screen.width - 1024) / 2f, (Screen.height - 768) / 2f, 0); }
	}

	// World units are screen pixels.
	public Vector3 getWorldMouse { get { return Input.mousePosition; } }

	public Vector3 worldToViewport(Vector3 _pos) {
		return new Vector3(_pos.x / Screen.width, _pos.y / Screen.height, _pos.z);
	}

	public Vector3 viewportToWorld(Vector3 _pos) {
		return new Vector3(_pos.x * Screen.width, _pos.y * Screen.height, _pos.z);
	}

	/// <summary>
	/// The root sprite is on this object, so the movies are its children.
	/// </summary>
	private void Awake() {
		m_instance = this;
		m_root = gameObject.AddComponent<newSprite>();
		m_root.stop();
	}

	/// <summary>
	/// The first movie is preload, unless one was loaded before the first frame.
	/// </summary>
	private void Start() {
		if (m_root.numChilds == 0)
			loadMovie("preload", null, null);
	}

	/// <summary>
	/// Makes movie _name under _parent (the root when null), named after it, then calls _onLoaded
	/// with it; as a loaded movie in the engine, its sprites run their first frame's script after that.
	/// </summary>
	public static void loadMovie(string _name, newCharacter.mouseEvent _onLoaded, newSprite _parent) {
		TextAsset view = Resources.Load("views/" + _name) as TextAsset;
		if (view == null) {
			Debug.LogError("No view for movie " + _name);
			return;
		}
		List<newSprite> outer = newCharacterDef.waiting, waiting = newCharacterDef.waiting = new List<newSprite>();
		newCharacter movie = new newMovie(_name, view.text).movie.Create(_parent ?? m_root);
		newCharacterDef.waiting = outer;
		m_movies.Add(movie);
		if (_onLoaded != null)
			_onLoaded(movie);
		foreach (newSprite spr in waiting) {
			System.Reflection.MethodInfo script = spr ? spr.GetType().GetMethod("onFrame" + spr.currentFrame, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) : null;
			if (script != null)
				script.Invoke(spr, null);
		}
	}

	public static void unloadAllMovies() {
		foreach (newCharacter movie in m_movies)
			if (movie)
				movie.remove();
		m_movies.Clear();
	}

	public static void setFocus(newText _text) {
		m_focus = _text;
	}

	public static void press(newCharacter _chr) {
		setFocus(_chr as newText);
		m_mouseDoubleClick = Time.realtimeSinceStartup - m_lastPress < 0.3f;
		m_lastPress = Time.realtimeSinceStartup;
		if (_chr.onDrag != null) {
			// A copy is dragged; the handler may swap it for another character.
			newCharacter copy = _chr.m_def.Create(_chr.parent);
			copy.transform.position = _chr.transform.position;
			copy.userValue = _chr.userValue;
			copy.texture = _chr.texture;
			_chr.onDrag(ref copy);
			// A copy made elsewhere (a "dragger" symbol) is dragged from the source's place.
			if (copy.parent == null)
				copy.init(copy.m_def, _chr.parent);
			m_dragged = copy;
		}
	}

	/// <summary>
	/// Ends a drag over the character under the pointer, or the nearest parent of it that takes drops.
	/// </summary>
	public static void release() {
		m_releaseFrame = Time.frameCount;
		if (!m_dragged)
			return;
		newCharacter dragged = m_dragged;
		m_dragged = null;
		for (newCharacter chr = m_over; chr; chr = chr.parent)
			if (chr.onDrop != null) {
				chr.onDrop(chr, dragged);
				break;
			}
		if (dragged)
			dragged.remove();
	}

	private void Update() {
		string keys = Input.inputString.Replace('\r', '\n');
		foreach (KeyCode key in new KeyCode[] { KeyCode.Tab, KeyCode.Return, KeyCode.Backspace }) {
			char c = key == KeyCode.Return ? '\n' : (char)key;
			if (Input.GetKeyDown(key) && keys.IndexOf(c) < 0)
				keys += c;
		}
		foreach (char key in keys) {
			newText txt = m_focus;
			char c = key;
			if (!txt || txt.onKeyPress != null && !txt.onKeyPress(txt, ref c))
				continue;
			if (c == '\b')
				txt.text = txt.text.Substring(0, System.Math.Max(0, txt.text.Length - 1));
			else if (c >= ' ' && txt.text.Length < (txt.maxLength == 0 ? 256 : txt.maxLength))
				txt.text += c;
			if (txt.onTextChange != null)
				txt.onTextChange(txt);
		}

		if (m_dragged)
			m_dragged.transform.position = getWorldMouse;

		for (int i = m_movies.Count - 1; i >= 0; i--)
			if (!m_movies[i] || m_movies[i].resources.unload) {
				if (m_movies[i])
					m_movies[i].remove();
				m_movies.RemoveAt(i);
			}

		m_root.doFrame();
		if (newSprite.needSort) {
			newSprite.needSort = false;
			m_root.setOrder(0);
		}
	}

	private void LateUpdate() {
		m_mouseFocus = null;
	}
}
