using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts for Stats.culture, read from Resources/texts/&lt;culture&gt;: one "id=text" a
/// line, "table.id=text" for the texts of a table, "\n" for a line break. A missing text shows its
/// key.
/// </summary>
public class newLocalization
{
	private static Dictionary<string, string> m_texts;
	private static string m_culture;

	public static string getTextByID(int _id) {
		return get(_id.ToString());
	}

	public static string getTextByID(int _table, int _id) {
		return get(_table + "." + _id);
	}

	private static string get(string _key) {
		if (m_culture != Stats.culture) {
			m_culture = Stats.culture;
			m_texts = new Dictionary<string, string>();
			TextAsset file = Resources.Load("texts/" + m_culture) as TextAsset;
			if (file != null)
				foreach (string line in file.text.Split('\n')) {
					int i = line.IndexOf('=');
					if (i > 0)
						m_texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
		}
		string text;
		return m_texts.TryGetValue(_key, out text) ? text : _key;
	}
}
