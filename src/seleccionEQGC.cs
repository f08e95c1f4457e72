using UnityEngine;

/// <summary>
/// Team choice of the mini header: a button for each of the user's teams (login's "equipos",
/// entries "id,name"). Choosing one loads it as the current team, then the header shows the game
/// modes.
/// </summary>
public class seleccionEQGC : newSprite
{
	private const int maxTeams = 3;

	private static seleccionEQGC m_instance;
	public static seleccionEQGC instance { get { return m_instance; } }

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		for (int i = 0; i < maxTeams; i++)
			getChildByName("botEquipo" + i).onRelease = delegate(newCharacter _this) {
				mainGC.showLoading = true;
				publicLoadTeam((uint)_this.userValue, delegate {
					mainGC.showLoading = false;
					miniCabeceraGC.instance.showMode(1);
				});
			};
		showTeams();
	}

	/// <summary>
	/// Back to choosing: the team chosen before is let go.
	/// </summary>
	public void init() {
		if (Stats.currentTeam != null) {
			Stats.currentTeam.release();
			Stats.currentTeam = null;
		}
		showTeams();
	}

	private void showTeams() {
		string[] teams = Stats.loginInfo["equipos"] as string[];
		for (int i = 0; i < maxTeams; i++) {
			newCharacter bot = getChildByName("botEquipo" + i);
			newCharacter txt = getChildByName("txtEquipo" + i);
			bot.visible = txt.visible = i < teams.Length;
			if (i < teams.Length) {
				string[] team = teams[i].Split(',');
				bot.userValue = uint.Parse(team[0]);
				txt.text = team.Length > 1 ? team[1] : team[0];
			}
		}
	}

	/// <summary>
	/// Loads team _teamID as Stats.currentTeam: its squad, cards and wardrobe one after the other,
	/// then its players' models and its logo (Stats.logoType); _callback runs at the end. A failure
	/// shows the error and restarts the game.
	/// </summary>
	public static void publicLoadTeam(uint _teamID, LogoRenderer.callback _callback) {
		Stats.teamID = _teamID;
		newWSDaemon.callWS("/publicWS/datos_equipo_alineacion.jsp", delegate(string _team) {
			Stats.currentTeam = teamDescriptor.parseDescriptor(_team);
			Stats.currentTeam.fake = true;
			newWSDaemon.callWS("/publicWS/consultar_carta_equipo.jsp", delegate(string _cards) {
				teamDescriptor.parseCardsDescriptor(_cards, Stats.currentTeam);
				newWSDaemon.callWS("/publicWS/consultar_armario_equipo.jsp", delegate(string _clothes) {
					teamDescriptor.parseInventoryDescriptor(_clothes, Stats.currentTeam);
					TeamRenderer.createTeam(Stats.currentTeam, false, delegate {
						LogoRenderer.createLogo(_teamID, delegate {
							Stats.logoType = LogoRenderer.getLogo(_teamID);
							_callback();
						});
					});
				}, onError, "equipo_id", _teamID.ToString());
			}, onError, "equipo_id", _teamID.ToString());
		}, onError, "idEquipo", _teamID.ToString());
	}

	private static void onError(int _err, string _msg) {
		mainGC.showLoading = false;
		popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _err), delegate(newCharacter _chr) {
			mainGC.resetGame(true);
		});
	}
}
