/*
 * Renders a string through the object's TextMesh in one of three forms: a single line, a masked
 * single line, or lines wrapped to the bounds width. Wrapping works by measuring the renderer's
 * bounds after each trial string. Wrapped lines go into a capped list, and only a window of them,
 * starting at lineStart and holding up to maxShowLines, is written back to the TextMesh.
 * Characters 0x16A0 to 0x16FF act as colour markers: they are blanked in the shown text, and
 * LateUpdate walks the same window to colour the mesh vertices. newTextShadow copies the parent's
 * TextMesh into its own whenever isDirty is set, then clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;


public class newText : newCharacter
{
	public delegate void callback(int _lines);
	
	/// <summary>
	/// Raised on every text rebuild and rescale; newTextShadow consumes and clears it.
	/// </summary>
	public bool isDirty { get { return m_isDirty; } set { m_isDirty = value; } }
	private bool m_isDirty = true;
	public newTextShadow shadow { get { return m_shadow; } set { m_shadow = value; } }
	
	/// <summary>
	/// When the list reaches m_maxLines, the oldest line is dropped on each add.
	/// </summary>
	private int m_maxLines = 60;
	private int m_maxShowLines = 20;
	protected string m_text = String.Empty; 
	/// <summary>
	/// m_lines holds every stored line; m_lineMax is the exclusive end of the shown window.
	/// </summary>
	List<string> m_lines = new List<string>();
	int m_lineMax = 1;
	
	/// <summary>
	/// Marker characters that LateUpdate maps to vertex colours; updateMultilines blanks them in
	/// the displayed text.
	/// </summary>
	public const char
		black = 'ᚠ',
		darkBlue = 'ᚡ',
		darkRed = 'ᚢ',
		darkMagenta = 'ᚣ',
		darkGreen = 'ᚤ',
		darkCyan = 'ᚥ',
		darkYellow = 'ᚦ',
		darkWhite = 'ᚧ',
		gray = 'ᚨ',
		blue = 'ᚩ',
		red = 'ᚪ',
		magenta = 'ᚫ',
		green = 'ᚬ',
		cyan = 'ᚭ',
		yellow = 'ᚮ',
		white = 'ᚯ';

	public callback onAddLine {
		get {return m_onAddLine; }
		set { m_onAddLine = value; }
	}
	
	private callback m_onAddLine;
	
	/// <summary>
	/// Bit value 2 selects wrapped multiline mode; bit value 1 masks single-line text.
	/// </summary>
	public byte m_flagsTxt;
	
	public byte flags {
		get { return m_flagsTxt; }
		set { m_flagsTxt = value; }
	}
	
	private Vector3 m_offset;
	
	public override Vector3 offset {
		get { return m_offset; }
		set { m_offset = value; }
	}
	
	public Mesh mesh;

	private newTextShadow m_shadow;
	private Rect m_bounds;
	private int m_fontSize;
	protected newCharacter.keyEvent m_onKeyPress;
	protected newCharacter.textChangeEvent m_onTextChange;
	private TextAnchor m_anchor;
	private int m_maxLength;
	private newColor m_baseColor;

	public Rect bounds { get { return m_bounds; } set { m_bounds = value; } }
	public int fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
	public int maxLines { get { return m_maxLines; } set { m_maxLines = value; } }
	public int maxShowLines { get { return m_maxShowLines; } set { m_maxShowLines = value; } }
	public override newCharacter.keyEvent onKeyPress { 
		get { return m_onKeyPress; } 
		set { m_onKeyPress = value; } 
	}
	public override newCharacter.textChangeEvent onTextChange {
		get { return m_onTextChange; } 
		set { m_onTextChange = value; }
	}
	public TextAnchor anchor { get { return m_anchor; } set { m_anchor = value; } }
	public int maxLength { 
		get { return m_maxLength;  } 
		// Zero is stored as 256.
		set { m_maxLength = value != 0 ? value : 256; } 
	}
	public newColor baseColor {
		get { return m_baseColor; }
		// Sets the base and applies it directly; the color setter combines later colours with this
		// base through concat.
		set { base.color = m_baseColor = value; }
	}
	
	public override newColor color { 
		get { return m_color; }
		set { base.color = newColor.concat(m_baseColor, value); }
	}
	
	private float m_localScale = 1;
	
	public override void doVisible(bool _value) {
		// The shadow object is switched on or off together with the text.
		base.doVisible(_value);
		if (m_shadow != null)
			m_shadow.gameObject.active = _value;
	}
	
	public override string text {
		get { return m_text; }
		set {
			isDirty = true;
			m_text = value;
			// The object is forced active during the rebuild, and its previous state is restored
			// at the end.
			bool wasActive = gameObject.active;
			gameObject.active = true;
			m_lines.Clear();
			if ((m_flagsTxt & 2) != 0)
				splitInLines(m_text);
			else {
				// Masked text becomes Stats.passChar repeated to the text's length, capped at 16.
				// For example, 20 characters show as 16.
				m_lines.Add(((m_flagsTxt & 1) == 1) ? new String(Stats.passChar, m_text.Length < 16 ? m_text.Length : 16) : m_text);
			}
			updateMultilines();
			gameObject.active = wasActive;
		}
	}
	
	public void addString(string _string) {
		// Outside multiline mode the string is ignored.
		if ((m_flagsTxt & 2) != 0) {
			splitInLines(_string);
			updateMultilines();
		}
	}
	
	private void splitInLines(string _text) {
		MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
		TextMesh tm = gameObject.GetComponent<TextMesh>();
		// Stats.wrapMode chooses breaking at spaces or at any character.
		if (Stats.wrapMode)
			splitInLinesBySpace(_text, mr, tm);
		else
			splitInLinesByCharacter(_text, mr, tm);
	}
	
	private static StringBuilder m_stringBuilder = new StringBuilder();
	private static StringBuilder m_stringBuilderOk = new StringBuilder();
	
	private void splitInLinesBySpace(string _text, MeshRenderer _mr, TextMesh _tm) {
		// Both \x0001 and \n become "\r " so each line break ends a word; a word containing \r
		// forces a line flush.
		string[] words = _text.Replace('\x0001', '\n').Replace("\n", "\r ").Split(' ');
		m_stringBuilder.Length = 0;
		m_stringBuilderOk.Length = 0;
		for (int i = 0; i < words.Length; i++)  {
			m_stringBuilder.Append(words[i] + " ");
			_tm.text = m_stringBuilder.ToString();
			
			// A positive size means the trial string is wider than the bounds width scaled by the
			// parent's scale.
			float size = _mr.bounds.size.x - m_bounds.width * m_localScale;
			
			if (size <= 0) {
				m_stringBuilderOk.Append(words[i] + " ");
				if (words[i].Contains("\r")) {
					addLine(m_stringBuilderOk.ToString());
					m_stringBuilder.Length = 0;
					m_stringBuilderOk.Length = 0;
				}
			} else if (m_stringBuilderOk.Length != 0) {
				addLine(m_stringBuilderOk.ToString());
				m_stringBuilder.Length = 0;
				m_stringBuilderOk.Length = 0;
				// The committed words form a line, and the overflowing word is retried on the new
				// line.
				i--;
			} else {
				// A single word too wide for an empty line is broken by characters instead.
				splitInLinesByCharacter(words[i], _mr, _tm);
			}
		}
		if (m_stringBuilderOk.Length != 0) {
			addLine(m_stringBuilderOk.ToString());
		}
	}
	
	/// <summary>
	/// Example: if "abc" fits but "abcd" overflows, 'd' is removed, "abc" becomes a line, lastBreak
	/// is 2, and i steps back so 'd' starts the next line.
	/// </summary>
	private void splitInLinesByCharacter(string _text, MeshRenderer _mr, TextMesh _tm) {
		_text = _text.Replace('\x0001', '\n');
		int lastBreak = -1;
		m_stringBuilder.Length = 0;
		for (int i = 0; i < _text.Length; i++) {
			int oldLength = m_stringBuilder.Length;
			m_stringBuilder.Append(_text[i].ToString());
			_tm.text = m_stringBuilder.ToString();
			float size = _mr.bounds.size.x - m_bounds.width * m_localScale;
			if (size >= 0) {
				if (i != lastBreak + 1) {
					i--;
					m_stringBuilder = m_stringBuilder.Remove(oldLength, m_stringBuilder.Length - oldLength);
					lastBreak = i;
					addLine(m_stringBuilder.ToString());
					m_stringBuilder.Length = 0;
				} else {
					// A lone character that is too wide is kept as its own line when there is no
					// mesh or the overflow is under 5; otherwise it is dropped.
					if (mesh == null || size < 5) {
						addLine(m_stringBuilder.ToString());
						m_stringBuilder.Length = 0;
					} else {
						m_stringBuilder = m_stringBuilder.Remove(oldLength, m_stringBuilder.Length - oldLength);
					}
					lastBreak = i;
				}
			}
		}
		if (m_stringBuilder.Length != 0) {
			addLine(m_stringBuilder.ToString());
		}
	}
	
	int m_lineStart;
	
	public int lineStart {
		get { return m_lineStart; }
		set { 
			// Clamps to 0..Count-maxShowLines. Example: with 30 lines and 20 shown, setting 15
			// gives 10, and with fewer lines than shown it gives 0.
			if (value > m_lines.Count - m_maxShowLines)
				value = m_lines.Count - m_maxShowLines;
			if (value < 0)
				value = 0;
			if (m_lineStart != value) {
				m_lineStart = value;
				checkMax();
			}
		}
	}
	
	public void checkMax() {
		// The window end is lineStart+maxShowLines, capped at the line count, and the shown text
		// is rebuilt.
		m_lineMax = m_lineStart + m_maxShowLines;
		if (m_lineMax > m_lines.Count)
			m_lineMax = m_lines.Count;
		updateMultilines();
	}
	
	private void addLine(string _str) {
		// lineStart is not moved here, so new lines past the window appear only after scrolling;
		// onAddLine receives the new line count.
		if (m_lines.Count >= m_maxLines)
			m_lines.RemoveAt(0);
		m_lines.Add(_str);
		m_lineMax = m_lines.Count;
		checkMax();
		if (onAddLine != null)
			onAddLine(m_lines.Count);
	}
	
	private void updateMultilines() {
		bool active = gameObject.active;
		gameObject.active = true;
		TextMesh tm = gameObject.GetComponent<TextMesh>();
		m_stringBuilder.Length = 0;
		// Each marker is replaced with '\x000C' rather than removed, keeping one character per
		// marker in the text that LateUpdate's vertex walk follows.
		for (int i = m_lineStart; i < m_lineMax && i < m_lines.Count; i++) {
			char[] chars = m_lines[i].ToCharArray();
			for (int y = 0; y < chars.Length; y++)
				if (chars[y] >= 0x16A0 && chars[y] <= 0x16FF)
					chars[y] = '\x000C';
			m_stringBuilder.Append(new string(chars) + '\n');
		}
		tm.text = m_stringBuilder.ToString();
		gameObject.active = active;
	}

	private void LateUpdate() {
		// Vertex colours are rebuilt only when the mesh's colour array no longer matches its
		// vertex count. The current colour starts white and carries across lines until the next
		// marker.
		if (mesh != null && mesh.vertexCount != mesh.colors.Length) {
			Color[] colors = new Color[mesh.vertexCount];
			int verts = 0;
			
			Color cur = Color.white;
			for (int i = m_lineStart; i < m_lineMax; i++) {
				string str = m_lines[i];
				char c;
				for (int j = 0; j < str.Length; j++) {
					c = str[j];
					if (c >= 0x16A0 && c <= 0x16FF) {
						switch (c) {
						case black: cur = Color.black; break;
						case darkBlue: cur = Color.black; break;
						case darkRed: cur = Color.red; break;
						case darkMagenta: cur = Color.red; break;
						case darkGreen: cur = Color.red; break;
						case darkCyan: cur = Color.red; break;
						case darkYellow: cur = new Color(230.0f / 255.0f, 170.0f / 255.0f, 51.0f / 255.0f); break;
						case darkWhite: cur = Color.white / 2; break;
						case gray: cur = Color.gray; break;
						case blue: cur = Color.blue; break;
						case red: cur = new Color(213.0f / 255.0f, 0.0f, 40.0f / 255.0f); break;
						case magenta: cur = Color.magenta; break;
						case green: cur = new Color(57.0f / 255.0f, 153.0f / 255.0f, 57.0f / 255.0f); break;
						case cyan: cur = new Color(51.0f / 255.0f, 170.0f / 255.0f, 205.0f / 255.0f); break;
						case yellow: cur = Color.yellow; break;
						case white: cur = Color.white; break;
					}
					}
					// Each character, markers included, colours four vertices.
					colors[verts++] = colors[verts++] = colors[verts++] = colors[verts++] = cur;
				}
				// Skips four more vertices per line, matching the '\n' that updateMultilines
				// appends to each line.
				verts += 4;
			}
			mesh.colors = colors;
		}
		// Counter-scales against the parent's lossy scale and rebuilds the text at the new
		// measuring width. Example: a parent y scale of 2 gives local scale 0.5 and turns font
		// size 12 into 24.
		if (transform.parent.lossyScale != Vector3.one) {
			if (m_localScale != transform.parent.lossyScale.y) {
				m_localScale = transform.parent.lossyScale.y;
			text = m_text;
			transform.localScale = new Vector3(1 / transform.parent.lossyScale.x, 1 / transform.parent.lossyScale.y, 1);
			gameObject.GetComponent<TextMesh>().fontSize = Mathf.RoundToInt(fontSize * transform.parent.lossyScale.y);
			isDirty = true;
		}
		} else if (transform.localScale != Vector3.one && m_localScale != 1) {
			m_localScale = 1;
			text = m_text;
			gameObject.GetComponent<TextMesh>().fontSize = Mathf.RoundToInt(fontSize);
			transform.localScale = Vector3.one;
			isDirty = true;
		}
	}
	
	protected override void OnMouseOver() {
		newRoot.mouseFocus = this;
	}
	
	public void setFocus() {
		newRoot.setFocus(this);
	}
	
	public void lostFocus() {
		newRoot.setFocus(null);
	}
	
	public override void OnDestroy() {
		// Destroys this renderer's material instance along with the text.
		DestroyImmediate(renderer.material, false);
	}
}

/// <summary>
/// Draws a coloured copy of its parent newText's TextMesh. Start requires the parent to have a
/// TextMesh, a renderer and a newText.
/// </summary>
public class newTextShadow : MonoBehaviour {
	
	private MeshRenderer m_meshRenderer;
	private newText m_newText;
	private TextMesh m_textMesh;
	private TextMesh m_parentTextMesh;
	private Color m_color = Color.black;
	public Color color { set { m_color = value; } }
	private void Awake() {
		gameObject.layer = 30;
		m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (m_meshRenderer == null)
			m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		// Awake makes sure a MeshRenderer and a TextMesh exist and turns off shadow casting and
		// receiving.
		m_meshRenderer.castShadows = m_meshRenderer.receiveShadows = false;

		m_textMesh = gameObject.GetComponent<TextMesh>();
		if (m_textMesh == null)
			m_textMesh = gameObject.AddComponent<TextMesh>();
	}
	
	private void Start() {
		if (transform.parent != null) {
			m_parentTextMesh = transform.parent.gameObject.GetComponent<TextMesh>();
			
			if (m_meshRenderer.material != null)
				DestroyImmediate(m_meshRenderer.material, false);
			
			// Clones the parent's material so the shadow colour does not change the parent's
			// material.
			m_meshRenderer.material = Instantiate(transform.parent.renderer.material) as Material;
			m_meshRenderer.material.name = "newTextShadow";
			
			m_meshRenderer.material.color = m_color; 
			m_newText = transform.parent.gameObject.GetComponent<newText>();
			
			if (m_textMesh.font != m_parentTextMesh.font)
				m_textMesh.font = m_parentTextMesh.font;
			if (m_textMesh.fontStyle != m_parentTextMesh.fontStyle)
				m_textMesh.fontStyle = m_parentTextMesh.fontStyle;
			if (m_textMesh.alignment != m_parentTextMesh.alignment)
				m_textMesh.alignment = m_parentTextMesh.alignment;
			if (m_textMesh.anchor != m_parentTextMesh.anchor)
				m_textMesh.anchor = m_parentTextMesh.anchor;
			if (m_textMesh.characterSize != m_parentTextMesh.characterSize)
				m_textMesh.characterSize = m_parentTextMesh.characterSize;
			if (m_textMesh.lineSpacing != m_parentTextMesh.lineSpacing)
				m_textMesh.lineSpacing = m_parentTextMesh.lineSpacing;
			m_newText = transform.parent.gameObject.GetComponent<newText>();
			m_newText.shadow = this;
		}
	}
	
	public void LateUpdate() {
		// When the parent's colorForChilds flag is set, the shadow colour's alpha is multiplied by
		// the parent's global alpha.
		if (m_newText.isFlag(newCharacter.dirtyFlags.colorForChilds)) {
			Color curColor = m_color;
			curColor.a *= m_newText.globalColor.mul.a;
			m_meshRenderer.material.color = curColor;
		}
		// Clearing isDirty here means any other reader of the flag may miss a change after this
		// runs.
		if (m_newText.isDirty) {
			m_newText.isDirty = false;
			if (m_meshRenderer.enabled != m_parentTextMesh.gameObject.active)
				m_meshRenderer.enabled = m_parentTextMesh.gameObject.active;
			
			if (m_textMesh.fontSize != m_parentTextMesh.fontSize)
				m_textMesh.fontSize = m_parentTextMesh.fontSize;
			
			if (m_textMesh.text != m_parentTextMesh.text)
				m_textMesh.text = m_parentTextMesh.text;
		}
	}
}
