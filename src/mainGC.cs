/*
 * Holds the root menu screen and the static links other screens use: the popup, the content, popup
 * and header containers, the loading overlay and the exit window. onFrame0 fills these links and
 * wires the exit window's buttons. Once the Stats pack is ready, it either resumes a stored
 * session through check_session.jsp and sesionValida or opens the login screen. openGame,
 * startMatch and resetGame tear the menus down, release team data and load either the in-game
 * preloader or the main screen.
 */
using System;
using UnityEngine;

public class mainGC : newSprite
{
	private const string entryPoint = "login";
	
	public static popupGC mc_popup;
	public static newSprite mc_contenedor;
	public static newSprite mc_contenedorPopup;
	public static newSprite mc_cabecera;
	/// <summary>
	/// Null until onFrame0 runs; showLoading ignores calls made before then.
	/// </summary>
	private static newSprite mc_Loading;
	public static newCharacter mc_confirmacion;
	public static newSprite mc_PrimerFondo;
	public static newSprite mc_ventanaSalir = null;

	/// <summary>
	/// Set by screens such as loginGC to the window they show; the exit window's return buttons
	/// unload it.
	/// </summary>
	private static newCharacter m_showedWindow;
	private static bool m_isShowedPopup;
	public static void showVentanaSalir()
	{
		mainGC.mc_ventanaSalir.visible = true;
	}

	public static bool showLoading
	{
		set
		{
			if (mainGC.mc_Loading != null)
			{
				mainGC.mc_Loading.visible = value;
			}
		}
	}

	public static newCharacter showedWindow
	{
		get
		{
			return mainGC.m_showedWindow;
		}
		set
		{
			mainGC.m_showedWindow = value;
		}
	}

	public static bool isShowedPopup
	{
		get
		{
			return mainGC.m_isShowedPopup;
		}
		set
		{
			mainGC.m_isShowedPopup = value;
		}
	}

	private static mainGC m_instance = null;
	public static mainGC instance
	{
		get
		{
			return mainGC.m_instance;
		}
	}


	public void onFrame0()
	{
		mainGC.m_instance = this;
		Screen.showCursor = true;
		MusicDaemon.instance.playMusic(1);
		RenderSettings.ambientLight = new UnityEngine.Color(81f / 255f, 86f / 255f, 103f / 255f);
		// The fullscreen toggle is offset like the login exit button and hidden right after its
		// handler is set.
		newCharacter botExpandir = base.getChildByName("botExpandir");
		botExpandir.transform.position += newRoot.alignDesp;
		botExpandir.onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			Screen.fullScreen = !Screen.fullScreen;
		});
		botExpandir.visible = false;
		mainGC.mc_PrimerFondo = (base.getChildByName("mcPrimerFondo") as newSprite);
		mainGC.mc_ventanaSalir = (base.getChildByName("mcVentanaSalir") as newSprite);
		mainGC.mc_ventanaSalir.visible = false;
		mainGC.mc_ventanaSalir.getChildByName("mcVelo").onRollOver = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
		});
		mainGC.mc_ventanaSalir.getChildByName("botCerrar").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			_this.parent.visible = false;
		});
		mainGC.mc_ventanaSalir.getChildByName("botSalir").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			Application.Quit();
		});
		// Returns to the menus: it drops the network link, clears chat and, once the mini header
		// loads, unloads the header and the shown window and releases the current team.
		mainGC.mc_ventanaSalir.getChildByName("botVolver").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			if (CNetwork.connected)
			{
				CNetwork.disconnect();
			}
			chatGC.flush();
			newRoot.loadMovie("miniCabecera", new newCharacter.mouseEvent(delegate(newCharacter _chr)
			{
				cabeceraGC.instance.unloadMovie();
				(mainGC.showedWindow as newSprite).unloadMovie();
				Stats.currentTeam.release();
				Stats.currentTeam = null;
				_this.parent.visible = false;

			}), mc_contenedor);
		});
		// Unlike botVolver, this sets quickReturn and tutorial mode, skips the chat flush and
		// keeps Stats.currentTeam.
		mainGC.mc_ventanaSalir.getChildByName("botVolver2").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			Stats.quickReturn = true;
			Stats.gameMode = Mode.tutorial;
			if (CNetwork.connected)
			{
				CNetwork.disconnect();
			}
			newRoot.loadMovie("miniCabecera", new newCharacter.mouseEvent(delegate(newCharacter _chr)
			{
				cabeceraGC.instance.unloadMovie();
				(mainGC.showedWindow as newSprite).unloadMovie();
				_this.parent.visible = false;
			}), mc_contenedor);
		});
		mainGC.mc_popup = (base.getChildByName("mcPopUp") as popupGC);
		mainGC.mc_popup.visible = false;
		mainGC.mc_contenedorPopup = (base.getChildByName("mcContenedorPopup") as newSprite);
		mainGC.mc_contenedor = (base.getChildByName("mcContenedor") as newSprite);		
		mainGC.mc_cabecera = (base.getChildByName("mcCabecera") as newSprite);
		mainGC.mc_Loading = (base.getChildByName("mcLoading") as newSprite);
		mainGC.mc_Loading.getChildByName("mcVelo").onRollOver = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
		});
		mainGC.mc_Loading.visible = false;
		mainGC.mc_confirmacion = base.getChildByName("mcConfirmacion");	

		StreamingPack streamingPack = new StreamingPack("Stats", new StreamingPack.petitionCallback(delegate(object _userData)
		{
			newRoot.loadMovie("tooltips", null, (base.getChildByName("mcContenedorTooltips") as newSprite));
			Stats.quickReturn = false;
			// Any session other than the "<session_none>" marker is checked against Stats.teamID;
			// a valid one resumes through sesionValida, and a rejected one falls back to
			// entryPoint.
			if (newWSDaemon.session != "<session_none>")
			{
				showLoading = true;
				newWSDaemon.callWS("/publicWS/check_session.jsp", new newWSDaemon.WSValueEvent(sesionValida), new newWSDaemon.WSErrorEvent(delegate(int _ret, string _msg)
				{
					newRoot.loadMovie(entryPoint, null, mainGC.mc_contenedor);
				}), new string[]
				{
					"equipoId",
					Stats.teamID.ToString()
				});
			}
			else
			{
				showLoading = false;
				newRoot.loadMovie(entryPoint, null, mainGC.mc_contenedor);
			}
		}), null, null);
		streamingPack.close();
	}
	/// <summary>
	/// Leaves the menus for a game mode: it closes the link, unloads every movie, releases the team
	/// and dims ambient light to 0.2 before the preloader loads at root.
	/// </summary>
	public static void openGame(Mode _mode)
	{
		MusicDaemon.instance.playMusic(0);
		CNetwork.disconnect();
		Stats.gameMode = _mode;
		newRoot.unloadAllMovies();
		if (Stats.currentTeam != null)
		{
			Stats.currentTeam.release();
			Stats.currentTeam = null;
		}
		GC.Collect();
		RenderSettings.ambientLight = new UnityEngine.Color(1f * 0.2f, 1f * 0.2f, 1f * 0.2f);
		newRoot.loadMovie("precargaIngame", null, null);
	}
	/// <summary>
	/// Same teardown as openGame, but it first records the match id and the game address as ip:port
	/// (port 7000 gives "host:7000"), and it leaves gameMode unchanged.
	/// </summary>
	public static void startMatch(uint _partida_id, string _ip, int _puerto)
	{
		CNetwork.disconnect();
		chatGC.flush();
		Stats.matchID = _partida_id;
		Stats.URLGame = _ip + ":" + _puerto;
		MyDebug.Log("startMatch ID " + Stats.matchID + " URL " + Stats.URLGame);


		newRoot.unloadAllMovies();
		MusicDaemon.instance.playMusic(0);

		if (Stats.currentTeam != null)
		{
			Stats.currentTeam.release();
			Stats.currentTeam = null;
		}
		GC.Collect();
		RenderSettings.ambientLight = new UnityEngine.Color(1f * 0.2f, 1f * 0.2f, 1f * 0.2f);
		newRoot.loadMovie("precargaIngame", null, null);		
	}
	/// <summary>
	/// error only selects the log message. Besides the menus, this releases both match team
	/// descriptors, destroys the ball and match manager objects, disconnects and clears the web
	/// session before reloading main.
	/// </summary>
	public static void resetGame(bool error = false)
	{
		chatGC.flush();
		if (error)
			MyDebug.Log("resetGame() ERROR!!!");
		else
			MyDebug.Log("resetGame() CAMBIO IDIOMA!!!");
		newRoot.unloadAllMovies();
		if (Stats.currentTeam != null)
		{
			Stats.currentTeam.release();
			Stats.currentTeam = null;
		}
		if (BasketTeam.me != null && BasketTeam.me.descriptor != null)
		{
			BasketTeam.me.descriptor.release();
			BasketTeam.me.descriptor = null;
		}
		if (BasketTeam.you != null && BasketTeam.you.descriptor != null)
		{
			BasketTeam.you.descriptor.release();
			BasketTeam.you.descriptor = null;
		}
		if (BasketCourt.ball != null)
		{
			UnityEngine.Object.DestroyImmediate(BasketCourt.ball.gameObject);
		}
		if (MatchManager.instance != null)
		{
			UnityEngine.Object.DestroyImmediate(MatchManager.instance.gameObject);
		}
		CNetwork.disconnect();
		GC.Collect();
		newWSDaemon.clearSession();
		newRoot.loadMovie("main", null, null);
	}


	/// <summary>
	/// Ignores the check_session.jsp reply text: it reloads team Stats.teamID and then resumes
	/// according to Stats.gameMode. Any other mode loads nothing, so the loading overlay stays on.
	/// </summary>
	public void sesionValida(string _resp)
	{
		seleccionEQGC.publicLoadTeam(Stats.teamID, new LogoRenderer.callback(delegate
		{
			Stats.quickReturn = true;
			if (Stats.gameMode == Mode.pve)
			{
				newRoot.loadMovie("cabecera", new newCharacter.mouseEvent(delegate(newCharacter _this)
				{
					mainGC.showLoading = false;
				}), mainGC.mc_cabecera);
			}
			else if (Stats.gameMode == Mode.online)
			{
				// Repeats lobbyGC's path: reconnect to Stats.URLLobby, load the header, then send
				// the team and session. Both failure callbacks show the connection message and
				// reset.
				chatGC.flush();
				CNetwork.URL = Stats.URLLobby;
				CNetwork.connect(new NetCallbackType(delegate
				{
					newRoot.loadMovie("cabecera", new newCharacter.mouseEvent(delegate(newCharacter _this)
					{
						CNetwork.getMessage<CMSGLobbyNewUser>().sendValues(Stats.currentTeam.id, newWSDaemon.session);
						mainGC.showLoading = false;
					}), mainGC.mc_cabecera);
				}), new NetCallbackType(delegate
				{
					mainGC.showLoading = false;
					popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), new newCharacter.mouseEvent(delegate(newCharacter _this2)
					{
						mainGC.resetGame(false);
					}), null);
				}), new NetCallbackType(delegate
				{
					mainGC.showLoading = false;
					popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10073), new newCharacter.mouseEvent(delegate(newCharacter _this2)
					{
						mainGC.resetGame(false);
					}), null);
				}));
			}
			else if (Stats.gameMode == Mode.tutorial)
			{
				newRoot.loadMovie("miniCabecera", new newCharacter.mouseEvent(delegate(newCharacter _this)
				{
					mainGC.showLoading = false;
				}), mainGC.mc_contenedor);
			}
		}));
	}	
}
