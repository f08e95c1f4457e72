using UnityEngine;

/// <summary>
/// Loading screen of a match, and its holder: it builds the match (MatchManager, or
/// MatchManagerTutorial in the tutorial, with the court and its ball), joins the match server
/// (not in the tutorial), which announces both teams, loads and dresses them, puts their five on
/// court and shows the match's screens. The match server then starts the game. Unloading it
/// ends the match.
/// </summary>
public class precargaIngameGC : newSprite
{
	// rival of the tutorial
	private const uint tutorialRival = 19449;

	private static newSprite m_container;
	public static newSprite container { get { return m_container; } }

	private GameObject m_match;
	private bool m_loading;

	public void onFrame0() {
		m_container = getChildByName("mcContenedor") as newSprite;
		getChildByName("mcCargando").visible = true;
		// the match's own message window: main, which has the other one, is unloaded while it lasts
		getChildByName("mcPopUp").visible = false;

		m_match = new GameObject("Match");
		m_match.AddComponent(Stats.gameMode == Mode.tutorial ? typeof(MatchManagerTutorial) : typeof(MatchManager));
		m_match.AddComponent<BasketCourt>();

		if (Stats.gameMode == Mode.tutorial) {
			BasketTeam.addTeam(0, Stats.teamID, 0);
			BasketTeam.addTeam(1, tutorialRival, 1);
			return;
		}
		CNetwork.URL = Stats.URLGame;
		CNetwork.connect(new NetCallbackType(delegate {
			CNetwork.getMessage<CMSGConectarPartida>().sendValues(Stats.matchID, Stats.teamID, newWSDaemon.session);
		}), new NetCallbackType(delegate {
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), delegate(newCharacter _this) {
				mainGC.resetGame(false);
			});
		}), new NetCallbackType(delegate {
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), delegate(newCharacter _this) {
				mainGC.resetGame(false);
			});
		}));
	}

	/// <summary>
	/// Once both teams have joined, they are loaded; while connected the match clock is kept in
	/// sync with the server's.
	/// </summary>
	private void Update() {
		if (!m_loading && BasketTeam.me != null && BasketTeam.you != null) {
			m_loading = true;
			loadTeam(BasketTeam.me, delegate {
				loadTeam(BasketTeam.you, onTeamsLoaded);
			});
		}
		if (CNetwork.connected)
			CMSGGameNTP.doPing();
	}

	/// <summary>
	/// Squad (and, for this client's team, its deck, as the current team), models in the home or
	/// away kit, logo.
	/// </summary>
	private void loadTeam(BasketTeam _team, LogoRenderer.callback _callback) {
		newWSDaemon.callWS("/publicWS/datos_equipo_alineacion.jsp", delegate(string _resp) {
			_team.descriptor = teamDescriptor.parseDescriptor(_resp);
			if (_team != BasketTeam.me) {
				render(_team, _callback);
				return;
			}
			Stats.currentTeam = _team.descriptor;
			newWSDaemon.callWS("/publicWS/consultar_carta_equipo.jsp", delegate(string _cards) {
				teamDescriptor.parseCardsDescriptor(_cards, _team.descriptor);
				render(_team, _callback);
			}, onError, "equipo_id", _team.teamID.ToString());
		}, onError, "idEquipo", _team.teamID.ToString());
	}

	private void render(BasketTeam _team, LogoRenderer.callback _callback) {
		TeamRenderer.createTeam(_team.descriptor, _team != BasketTeam.me, delegate {
			LogoRenderer.createLogo(_team.teamID, delegate {
				_team.logo = LogoRenderer.getLogo(_team.teamID);
				_callback();
			});
		});
	}

	private void onTeamsLoaded() {
		BasketTeam.me.makeChanges(new int[] { -1, -1, -1, -1, -1 }, true);
		BasketTeam.you.makeChanges(new int[] { -1, -1, -1, -1, -1 });
		BasketTeam.me.setCovers();
		BasketTeam.you.setCovers();

		getChildByName("mcCargando").visible = false;
		newRoot.loadMovie("inGame", null, m_container);
		if (Stats.gameMode == Mode.tutorial)
			newRoot.loadMovie("tutorial", null, null);
		else
			CNetwork.getMessage<CMSGUsuarioListo>().sendValues();
	}

	private void onError(int _err, string _msg) {
		popupGC.instance.showPopup(popupGC.Mode.Aceptar, string.Format(newLocalization.getTextByID(10188), _err), delegate(newCharacter _this) {
			mainGC.resetGame(true);
		});
	}

	/// <summary>
	/// The match goes with its screen: court, ball, players and the connection.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
		CNetwork.disconnect();
		foreach (BasketTeam team in new BasketTeam[] { BasketTeam.me, BasketTeam.you })
			if (team != null && team.descriptor != null) {
				// out of the match already in this frame, before their models go at its end
				foreach (BasketPlayer p in team.players)
					if (p != null) p.team = null;
				team.descriptor.release();
				team.descriptor = null;
			}
		Stats.currentTeam = null;
		BasketTeam.clear();
		if (m_match != null)
			DestroyImmediate(m_match);
		m_container = null;
		Time.timeScale = 1f;
	}
}
