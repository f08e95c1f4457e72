/// <summary>
/// The match's chat with the rival: areaTexto shows the lines (the rival's in yellow), inputTexto
/// sends with Enter.
/// </summary>
public class inGameChatGC : newSprite
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no chat exists.
	/// </summary>
	private static inGameChatGC m_instance;
	public static inGameChatGC instance { get { return m_instance; } }

	private newText m_text;

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		m_text = getChildByName("areaTexto") as newText;
		m_text.maxShowLines = 5;
		// Each added line sets lineStart to the new line count.
		m_text.onAddLine = delegate(int _lines) {
			m_text.lineStart = _lines;
		};
		getChildByName("inputTexto").onKeyPress = delegate(newCharacter _this, ref char _key) {
			// Every key except Enter is accepted, apart from '#'.
			if (_key != '\n')
				return _key != '#';
			string line = _this.text.Trim();
			// Blank or whitespace-only lines are never sent; other text goes through
			// Stats.filterText first.
			if (line.Length != 0)
				CNetwork.getMessage<CMSGGameChat>().sendValues(0, Stats.filterText(line));
			// The field is emptied on Enter even when nothing was sent.
			_this.text = string.Empty;
			return false;
		};
		// Hidden in every mode except online.
		visible = Stats.gameMode == Mode.online;
	}

	public void addChatLine(bool _remote, string _line) {
		m_text.addString((_remote ? newText.yellow : newText.white) + _line);
	}
}
