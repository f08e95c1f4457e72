using UnityEngine;

/// <summary>
/// Changes during a break (m_timeout 0: between quarters; 1: a timeout): the squad ("plantilla")
/// or the deck ("cartas") in mcContenedor, the five's teamwork and power play, and the time left.
/// Continue, or the end of the break, sends the five on court and the deck to the server, which
/// ends the break.
/// </summary>
public class medioTiempoGC : newSprite
{
	public static int m_timeout = 0;

	private static medioTiempoGC m_instance;
	public static medioTiempoGC instance { get { return m_instance; } }

	private newSprite m_contenedor;
	private newSprite m_tab;

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		mainGC.showedWindow = this;
		if (inGameGC.instance != null)
			inGameGC.instance.visible = false;
		onUnload = delegate(newCharacter _this) {
			if (inGameGC.instance != null)
				inGameGC.instance.visible = true;
		};
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		getChildByName("mcEsperar").visible = false;
		if (m_timeout == 0)
			getChildByName("txtTitulo").text = newLocalization.getTextByID(10089 + MatchManager.instance.quarter);
		m_contenedor = getChildByName("mcContenedor") as newSprite;
		getChildByName("botPlantilla").onRelease = delegate(newCharacter _this) {
			showTab("plantilla");
		};
		getChildByName("botCartas").onRelease = delegate(newCharacter _this) {
			showTab("cartas");
		};
		getChildByName("botContinuar").onRelease = delegate(newCharacter _this) {
			continuar();
		};
		showTab("plantilla");
		drawTeamworkAndPowerPlay();
	}

	private void showTab(string _movie) {
		if (m_tab != null)
			m_tab.unloadMovie();
		newRoot.loadMovie(_movie, delegate(newCharacter _this) {
			m_tab = _this as newSprite;
			mainGC.showedWindow = this;
		}, m_contenedor);
	}

	void Update() {
		int val = Mathf.Max(0, Mathf.RoundToInt(Stats.lengthBreakTime - (Time.realtimeSinceStartup - Stats.startBreakTime)));
		getChildByName("mcTiempo.txtTiempoRestante").text = val.ToString("00");
		if (val == 0 && !getChildByName("mcEsperar").visible)
			continuar();
	}

	private void continuar() {
		getChildByName("mcEsperar").visible = true;
		byte[] changed = cartasGC.instance != null ? cartasGC.instance.changedCards : new byte[12];
		if (m_tab != null) {
			m_tab.unloadMovie();
			m_tab = null;
		}
		int[] five = new int[5];
		for (int i = 0; i < 5; i++)
			five[i] = Stats.currentTeam.players[i].id;
		CNetwork.getMessage<CMSGMNGEndTimeOut>().sendData((byte)m_timeout, five, (int[])Stats.currentTeam.cardSlots.Clone(), changed, false);
		if (m_timeout == 0)
			MatchManager.instance.sendBeginQuarter();
	}

	/// <summary>
	/// Teamwork and power play of the five, as the squad screen counts them.
	/// </summary>
	public void drawTeamworkAndPowerPlay() {
		newCharacter label = getChildByName("txtTwk");
		if (plantillaGC.instance == null)
			return;
		int teamwork = plantillaGC.instance.calcularTeamwork();
		label.color = teamwork < 0 ? newColor.red : teamwork > 0 ? newColor.green : newColor.white;
		label.text = string.Format(newLocalization.getTextByID(10143), teamwork) + "%";
		getChildByName("txtPwp").text = string.Format(newLocalization.getTextByID(10141), plantillaGC.instance.calcularPwp());
	}
}
