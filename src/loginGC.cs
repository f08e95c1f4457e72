/*
 * Runs the login screen: it fills the fields from stored preferences, sends the credentials to
 * login.jsp and turns the reply into Stats.loginInfo, which lobbyGC and eulaGC read later. After a
 * successful login it seeds the ping table, stores the session and user id, and optionally
 * remembers the credentials. It then either shows the licence screen or continues to team
 * selection through goTeamSelector. The static instance, set in Awake and cleared in OnDestroy,
 * lets eulaGC return here.
 */
using System;
using System.Text;
using UnityEngine;

public class loginGC : newSprite
{
	private static loginGC m_instance;

	private newCharacter bot_salir;


	private newCharacter bot_entrar;

	private newCharacter bot_opciones;

	private newCharacter bot_ayuda;

	private newCharacter bot_check;

	private newText txtUser;

	private newText txtPass;

	private newSprite mcPlyrIzq;

	private newSprite mcPlyrDer;
	public static loginGC instance
	{
		get
		{
			return loginGC.m_instance;
		}
	}

	private void Awake()
	{
		loginGC.m_instance = this;
	}

	public override void OnDestroy()
	{
		loginGC.m_instance = null;
		base.OnDestroy();
	}
	
	public void onFrame0()
	{
		mainGC.showedWindow = this;
		bot_salir = getChildByName("botSalir");
		bot_entrar = getChildByName("botEntrar");
		bot_check = getChildByName("botCheck");
		
		// Logo frame 1 is used only when Stats.zone is "886"; every other zone shows frame 0.
		this.getChildByName("mcLogoBD").gotoAndStop((Stats.zone == "886") ? 1 : 0);
		base.getChildByName("botOlvidado").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10186), new newCharacter.mouseEvent(delegate(newCharacter _this2)
			{
				Utils.openURL(newLocalization.getTextByID(10134));
			}), null);
		});
		base.getChildByName("botRegistrarme").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10187), new newCharacter.mouseEvent(delegate(newCharacter _this2)
			{
				Utils.openURL(newLocalization.getTextByID(10135));
			}), null);
		});
		this.txtUser = (this.getChildByName("txtUser") as newText);
		this.txtPass = (this.getChildByName("txtPass") as newText);
		this.mcPlyrIzq = (this.getChildByName("PLYR_izq") as newSprite);
		this.mcPlyrDer = (this.getChildByName("PLYR_der") as newSprite);
		// The exit button is shifted by newRoot.alignDesp and hidden in the web player.
		this.bot_salir.transform.position += newRoot.alignDesp;
		if (Application.isWebPlayer)
		{
			this.bot_salir.visible = false;
		}
		base.getChildByName("botSalir").onRelease = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			Application.Quit();
		});
		// With Remember set to 1, the stored user and the already hashed password go back into the
		// fields; onPressLogin recognises an unchanged password by comparing it with the stored
		// value.
		if (newPlayerPrefs.getLocal("Remember", 0) == 1)
		{
            (this.getChildByName("botCheck") as newButton).userValue = true;
            this.txtUser.text = newPlayerPrefs.getLocal("user", string.Empty);
            this.txtPass.text = newPlayerPrefs.getLocal("pass", string.Empty);
		}
		else
		{
			this.txtUser.text = string.Empty;
			this.txtPass.text = string.Empty;
            (this.getChildByName("botCheck") as newButton).userValue = false;
		}
		this.txtUser.onKeyPress = new newCharacter.keyEvent(this.onUserKeyPress);
		this.txtPass.onKeyPress = new newCharacter.keyEvent(this.onPassKeyPress);
		// The integer Range excludes 10, so 6 to 9 (four in ten) show the right-hand player and 0
		// to 5 the left one.
		if (UnityEngine.Random.Range(0, 10) > 5)
		{
			this.mcPlyrIzq.visible = false;
			this.mcPlyrDer.visible = true;
		}
		else
		{
			this.mcPlyrIzq.visible = true;
			this.mcPlyrDer.visible = false;
		}
		this.bot_entrar.onPress = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			this.onPressLogin();
		});
		base.getChildByName("botOpciones").onPress = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			newRoot.loadMovie("opciones", null, (newRoot.root.getChildByName("mcContenedorPopup") as newSprite));
		});
		base.getChildByName("botAyuda").onPress = new newCharacter.mouseEvent(delegate(newCharacter _this)
		{
			newRoot.loadMovie("ayuda", null, (newRoot.root.getChildByName("mcContenedorPopup") as newSprite));
		});
	}
	public void onPressLogin()
	{
		mainGC.showLoading = true;
		this.txtPass.lostFocus();
		// A remembered password is kept hashed: it is sent and kept as it is.
		string pass = (this.txtPass.text == newPlayerPrefs.getLocal("pass", string.Empty)) ? this.txtPass.text : newCrypt.Sha1(this.txtPass.text);
		newWSDaemon.callWS("/publicWS/login.jsp", new newWSDaemon.WSValueEvent(delegate(string _resp)
		{
			// The reply is split on ';' into the keyed table the other menus use; this code
			// expects the keys lobbys, idsesion and idUsuario to be present.
			Stats.loginInfo = newWSDaemon.split(_resp, ';');
			if (Stats.loginInfo.ContainsKey("f"))
			{
				// difTime is the server's date minus the local clock; without the f key it is
				// zero.
				Stats.difTime = (Stats.parseDate(Stats.loginInfo["f"] as string) - DateTime.Now);
			}
			else
			{
				Stats.difTime = default(TimeSpan);
			}
			// Each lobby starts at ping 9999, which lobbyGC treats as unreachable, and zero users
			// before CNetwork.doPings is started.
			int lobbyCount = (Stats.loginInfo["lobbys"] as string[]).Length;
			int[] pings = new int[lobbyCount];
			for (int i = 0; i < lobbyCount; i++)
			{
				pings[i] = 9999;
			}
			Stats.loginInfo["pings"] = pings;
			Stats.loginInfo["users"] = new int[lobbyCount];
			CNetwork.doPings();
			newWSDaemon.session = (Stats.loginInfo["idsesion"] as string);
			Stats.userID = uint.Parse(Stats.loginInfo["idUsuario"] as string);
			MyDebug.Log("Stats.userID " + Stats.userID);
            // The saved password is always the value that was sent: the hash of the typed text, or
            // the remembered hash reused unchanged.
            if ((bool)(this.getChildByName("botCheck") as newButton).userValue)
			{
				newPlayerPrefs.setLocal("user", this.txtUser.text);
				newPlayerPrefs.setLocal("pass", pass);
				newPlayerPrefs.setLocal("Remember", 1);
			}
			else
			{
				newPlayerPrefs.setLocal("Remember", 0);
			}
			// The licence text comes from the BBDD pack for the current culture; if it is missing,
			// the licence step is skipped.
			TextAsset textAsset = StreamingDaemon.getPackFile("BBDD").Load("Eula_" + Stats.culture) as TextAsset;
			if (textAsset != null)
			{
				eulaGC.m_tocho = Encoding.UTF8.GetString(textAsset.bytes, 0, textAsset.bytes.Length).Trim();
				// The licence screen opens only when the text's first eight characters sort after
				// the eula value, for example 00000002 against 00000001; team selection then waits
				// for eulaGC.
				if (eulaGC.m_tocho.Substring(0, 8).CompareTo(Stats.loginInfo["eula"] as string) > 0)
				{
					newRoot.loadMovie("eula", null, mainGC.mc_contenedorPopup);
					return;
				}
			}
			this.goTeamSelector();
		}), new newWSDaemon.WSErrorEvent(delegate(int _cod, string _msg)
		{
			mainGC.showLoading = false;
			string text = newLocalization.getTextByID(10088);
			// Codes -30 and -40 share one message, and any unlisted code keeps the general text.
			if (_cod == -3)
			{
				text = newLocalization.getTextByID(10071);
			}
			else if (_cod == -20)
			{
				text = newLocalization.getTextByID(10089);
			}
			else if (_cod == -30)
			{
				text = newLocalization.getTextByID(10128);
			}
			else if (_cod == -40)
			{
				text = newLocalization.getTextByID(10128);
			}
			else if (_cod == -50)
			{
				// _msg is parsed as a whole number and divided by 3600 with integer division, so
				// 7200 shows 2 and 5399 shows 1.
				text = string.Format(newLocalization.getTextByID(10179), long.Parse(_msg) / 3600L);
			}
			popupGC.instance.showPopup(popupGC.Mode.Aceptar, text, new newCharacter.mouseEvent(delegate(newCharacter _t2)
			{
				mainGC.mc_popup.hidePopup();
			}), null);
		}), new string[]
		{
			"user",
			this.txtUser.text,
				
			"pass",
			pass,
			"version",
			Stats.version.ToString(),
			"juego",
			Stats.idJuego.ToString()
		});
	}
	/// <summary>
	/// A non-empty equipos list leads to the mini header in mc_contenedor; with no teams, the team
	/// creation screen opens in the popup container. In both cases the login screen unloads itself
	/// once the new movie is loaded.
	/// </summary>
	public void goTeamSelector()
	{
		string[] equipos = (Stats.loginInfo["equipos"] as string[]);
		if (equipos.Length != 0)
		{
			newRoot.loadMovie("miniCabecera", new newCharacter.mouseEvent(delegate(newCharacter _chr)
			{
				mainGC.showLoading = false;
				mainGC.mc_popup.hidePopup();
				this.unloadMovie();
			}), mainGC.mc_contenedor);
			return;
		}
		newRoot.loadMovie("creaEQ1", new newCharacter.mouseEvent(delegate(newCharacter _chr)
		{
			mainGC.showLoading = false;
			this.unloadMovie();
		}), mainGC.mc_contenedorPopup);
	}
	public void showLogin()
	{		
	}
	
	/// <summary>
	/// Tab or Enter moves focus to the password field and returns false; every other key returns
	/// true.
	/// </summary>
	private bool onUserKeyPress(newCharacter _this, ref char _key)
	{
		if (_key == '\t' || _key == '\n')
		{
			this.txtPass.setFocus();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Tab moves focus back to the user field. Enter submits through the same onPress handler as
	/// the button and still returns true.
	/// </summary>
	private bool onPassKeyPress(newCharacter _this, ref char _key)
	{
		if (_key == '\t')
		{
			this.txtUser.setFocus();
			return false;
		}
		if (_key == '\n')
		{
			this.bot_entrar.onPress(this);
		}
		return true;
	}
}
