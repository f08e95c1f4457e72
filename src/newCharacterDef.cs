using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One character of a movie's view: its name, class and frames, each frame holding the characters
/// placed on it. A view element &lt;c n="name" t="class" f="frames"/&gt; without a class is a newText
/// when its name starts with "txt", a newButton with "bot", else a newSprite; a class missing from the
/// build falls back to newSprite. Texts take their flags (fl), wrapping width (w) and text (tx). A
/// character with on="0,2" is placed on those frames of its parent only, and leaves it on the others.
/// </summary>
public class newCharacterDef
{
	private string m_name;
	private Type m_type;
	private int m_depth;
	private byte m_flags;
	private float m_width;
	private string m_text;
	private newFrameDef[] m_frames;
	private newMovie m_resources;
	private int[] m_on;

	/// <summary>
	/// While newRoot.loadMovie makes a movie, the sprites made wait here for their first frame's script.
	/// </summary>
	public static List<newSprite> waiting;

	public string name { get { return m_name; } }
	public int depth { get { return m_depth; } }
	public newMovie resources { get { return m_resources; } }

	/// <summary>
	/// A movie's own element has no name attribute: it takes the movie's name, and its class
	/// defaults to the screen class named after it.
	/// </summary>
	public newCharacterDef(XmlNode _node, newMovie _resources, int _depth, string _movie = null) {
		xmlTools.currentNode = _node;
		m_name = _movie ?? xmlTools.String("n");
		string type = xmlTools.String("t");
		if (type == string.Empty)
			type = _movie != null ? _movie + "GC" : m_name.StartsWith("txt") ? "newText" : m_name.StartsWith("bot") ? "newButton" : "newSprite";
		m_type = Type.GetType(type) ?? typeof(newSprite);
		m_flags = (byte)xmlTools.Int("fl");
		m_width = xmlTools.Float("w");
		m_text = xmlTools.String("tx");
		m_frames = new newFrameDef[Math.Max(1, xmlTools.Int("f"))];
		if (xmlTools.String("on") != string.Empty)
			m_on = Array.ConvertAll(xmlTools.String("on").Split(','), int.Parse);
		m_depth = _depth;
		m_resources = _resources;

		List<newCharacterDef> chars = new List<newCharacterDef>();
		foreach (XmlNode node in _node.ChildNodes)
			if (node.Name == "c")
				chars.Add(new newCharacterDef(node, _resources, chars.Count + 1));
		for (int i = 0; i < m_frames.Length; i++)
			m_frames[i] = new newFrameDef(chars.FindAll(c => c.placedOn(i)).ToArray());
	}

	public bool placedOn(int _frame) {
		return m_on == null || Array.IndexOf(m_on, _frame) >= 0;
	}

	/// <summary>
	/// Makes the character under _parent (none when null). A sprite shows its first frame at once and
	/// stays on it until played.
	/// </summary>
	public newCharacter Create(newSprite _parent) {
		GameObject go = new GameObject(m_name);
		if (_parent != null)
			go.transform.parent = _parent.transform;
		if (typeof(newText).IsAssignableFrom(m_type))
			go.AddComponent<TextMesh>();
		if (!typeof(newSprite).IsAssignableFrom(m_type))
			go.AddComponent<MeshRenderer>();
		newCharacter chr = (newCharacter)go.AddComponent(m_type);
		chr.init(this, _parent);
		newText txt = chr as newText;
		if (txt != null) {
			txt.flags = m_flags;
			txt.bounds = new Rect(0, 0, m_width, 0);
			if (m_text != string.Empty)
				txt.text = m_text;
		}
		newSprite spr = chr as newSprite;
		if (spr != null) {
			spr.frames = m_frames;
			spr.stop();
			spr.nextFrame(waiting == null);
			if (waiting != null)
				waiting.Add(spr);
		}
		return chr;
	}
}
