using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The resources of one loaded movie, read from its view: its characters, the symbols that code
/// creates by name (&lt;symbol n="name" t="class"&gt; anywhere in the view), and the unload flag that
/// newRoot acts on.
/// </summary>
public class newMovie
{
	private bool m_unload;
	private newCharacterDef m_movie;
	private Dictionary<string, newCharacterDef> m_symbols = new Dictionary<string, newCharacterDef>();

	public bool unload { get { return m_unload; } set { m_unload = value; } }
	public newCharacterDef movie { get { return m_movie; } }

	public newMovie(string _name, string _view) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(_view);
		m_movie = new newCharacterDef(doc.DocumentElement, this, 0, _name);
		foreach (XmlNode node in doc.GetElementsByTagName("symbol")) {
			newCharacterDef def = new newCharacterDef(node, this, 0);
			m_symbols[def.name] = def;
		}
	}

	public newCharacterDef getByName(string _name) {
		newCharacterDef def;
		m_symbols.TryGetValue(_name, out def);
		return def;
	}
}
