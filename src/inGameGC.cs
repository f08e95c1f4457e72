using UnityEngine;

/// <summary>
/// The match's HUD: score, names and logos (home is this client's team), game and possession
/// clocks, quarter, timeout calls, the controlled players (mcPlayerHome/Away), cards and talents
/// (mcCartasTalentos), chat (mcChat), the rival's absence mark (mcAwayLat) and the messages of
/// the play, shown for two seconds in mcMensaje on the frame of their type.
/// </summary>
public class inGameGC : newSprite
{
	public enum MessageType { CENTERED_INFORMATIVE, BUZZER_INFORMATIVE, SLOT_MACHINE_INFORMATIVE, SLOT_MACHINE_3PTS_INFORMATIVE }

	private const float messageTime = 2f;

	private static inGameGC m_instance;
	public static inGameGC instance { get { return m_instance; } }

	private newCharacter m_awayLat;
	private newCharacter m_message;
	private float m_messageEnd;

	public newCharacter chrAwayLat { get { return m_awayLat; } }

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		m_awayLat = getChildByName("mcAwayLat");
		m_awayLat.visible = false;
		m_message = getChildByName("mcMensaje");
		m_message.visible = false;
		getChildByName("txtNombreHome").text = BasketTeam.me.descriptor.shortName;
		getChildByName("txtNombreAway").text = BasketTeam.you.descriptor.shortName;
		getChildByName("mcLogoHome").texture = BasketTeam.me.logo;
		getChildByName("mcLogoAway").texture = BasketTeam.you.logo;
		clearTimeouts();
		updateTimers();
		updateQuarter();
	}

	private void Update() {
		getChildByName("txtMarcadorHome").text = BasketTeam.me.score.ToString("00");
		getChildByName("txtMarcadorAway").text = BasketTeam.you.score.ToString("00");
		if (m_message.visible && Time.realtimeSinceStartup > m_messageEnd)
			m_message.visible = false;
	}

	/// <summary>
	/// Game clock as m:ss, possession clock in whole seconds.
	/// </summary>
	public void updateTimers() {
		int time = Mathf.Max(0, MatchManager.instance.currentTime) / 1000;
		getChildByName("txtTiempo").text = (time / 60) + ":" + (time % 60).ToString("00");
		getChildByName("txtPosesion").text = Mathf.CeilToInt(MatchManager.instance.posesionTime / 1000f).ToString("00");
	}

	public void updateQuarter() {
		getChildByName("txtCuarto").text = MatchManager.instance.quarter.ToString();
	}

	public void showMessage(MessageType _type, string _title, string _text) {
		m_message.visible = true;
		m_message.gotoAndStop((int)_type);
		m_message.getChildByName("txtTitulo").text = _title;
		m_message.getChildByName("txtTexto").text = _text;
		m_messageEnd = Time.realtimeSinceStartup + messageTime;
	}

	/// <summary>
	/// Marks the timeout called by this client's team (_mine) or the rival's, until it is over.
	/// </summary>
	public void setTimeout(bool _mine) {
		getChildByName(_mine ? "mcTiempoMuertoHome" : "mcTiempoMuertoAway").visible = true;
	}

	public void clearTimeouts() {
		getChildByName("mcTiempoMuertoHome").visible = false;
		getChildByName("mcTiempoMuertoAway").visible = false;
	}
}
