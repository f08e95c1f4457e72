/*
 * Drives the header above the main screens: onFrame0 loads the start movie into
 * mainGC.mc_contenedor, fills the user and team labels from Stats, and wires four main tabs plus
 * three secondary buttons to doOption. Sections are coded as tab * 5 + sub-item, and doOption
 * decodes the code with / 5 and % 5. Before loading a new movie, doOption unloads
 * mainGC.showedWindow. It skips all of this when the code equals the one already loaded. Update
 * polls CMSGPing every frame for the latency meter and reports each crossing of Stats.maxLatency.
 * The static instance is set in Awake and cleared in OnDestroy so other screens can call
 * updateCoins or goEquipar.
 */
using System;
using UnityEngine;

public class cabeceraGC : newSprite {
	
	/// <summary>
	/// Holds the last start-movie name; getInicio overwrites it only for the online and pve modes,
	/// so any other mode keeps the previous value.
	/// </summary>
	private string m_inicio = "inicio";
	
	private newText txt_NombreUsuario;
	private newText txt_Prineren;
	private newText txt_Duddies;
	private newText txt_NombreEquipo;
	private newText txt_SobrenombreEquipo;
	private newText txt_Level;
	private newText txt_Posicion;
	private newText txt_Pwp;
	private newText txt_PartidosJugados;
	private newText txt_PartidosGanados;
	private newText txt_Reputacion;

	private selectionGroupGC mc_BotoneraPrincipal;
	private selectionGroupGC mc_BotoneraSecundaria;
	private newSprite mc_Bara;
	
	private static cabeceraGC m_instance;
	public static cabeceraGC instance {
		get {return m_instance;}
		set {m_instance = value;}
	}
	private void Awake () {
		m_instance = this;
	}
	public override void OnDestroy () {
		m_instance = null;
		base.OnDestroy();
	}


	/// <summary>
	/// Last latency state passed to CMSGChatAccion.latencia, so chat is told only when the state
	/// changes, not every frame.
	/// </summary>
	private bool m_hasLat;
	/// <summary>
	/// Section code last loaded by doOption; it starts at 0, which matches the start movie loaded
	/// in onFrame0, so pressing tab 0 first reloads nothing.
	/// </summary>
	private int m_current;

	public void onFrame0() {

		Stats.quickReturn = false;

		getChildByName("mcLogoBD").gotoAndStop(Stats.zone == "886" ? 1 : 0);

		// Closing the header makes the main background visible again.
		onUnload = delegate { mainGC.mc_PrimerFondo.visible = true; };

		newRoot.loadMovie(getInicio(), null, mainGC.mc_contenedor);

		// The gashaball button works only in zone "886" (the same check that picks logo frame 1)
		// or in the editor; everywhere else it is hidden.
		if(Stats.zone == "886" || Application.isEditor) {
			getChildByName("botGashaBall").onRelease = delegate(newCharacter _this) {
				mainGC.showLoading = true;
				newRoot.loadMovie("gashaball", delegate(newCharacter _this2) {
					mainGC.showLoading = false;
				}, mainGC.mc_contenedorPopup);
			};
		} else {
			getChildByName("botGashaBall").visible = false;
		}

		mc_BotoneraPrincipal = getChildByName("mcBotoneraPrincipal") as selectionGroupGC;
		mc_BotoneraSecundaria = getChildByName("mcBotoneraSecundaria") as selectionGroupGC;
		mc_BotoneraSecundaria.visible = false;
		
		txt_NombreUsuario	= getChildByName("txtNombreUsuario") as newText;
		txt_Prineren	= getChildByName("txtPrineren") as newText;
		txt_Duddies	= getChildByName("txtDuddies") as newText;
		txt_NombreEquipo	= getChildByName("txtNombreEquipo") as newText;
		txt_SobrenombreEquipo	= getChildByName("txtSobrenombreEquipo") as newText;
		txt_Level	= getChildByName("txtLevel") as newText;
		txt_Posicion	= getChildByName("txtPosicion") as newText;
		txt_Pwp = getChildByName("txtPwp") as newText;
		txt_PartidosJugados	= getChildByName("txtPartidosJugados") as newText;
		txt_PartidosGanados	= getChildByName("txtPartidosGanados") as newText;
		
		getChildByName("mcBarraProgreso").userValue = Stats.currentTeam.exp;
		
		// Tab i shows text 10160 + i * 5, so tab 2 shows 10170, and its userValue is i, which the
		// release handler reads back as the section.
		for(int i = 0; i < 4; i++) {
			selectButtonGC _bot = getChildByName("mcBotoneraPrincipal.botOpcion" + i) as selectButtonGC;
			_bot.text = newLocalization.getTextByID(10160 + (i * 5));
			_bot.userValue = i;
			// _bot is declared inside the loop, so each handler selects its own button after
			// clearing all four.
			_bot.onRelease = delegate(newCharacter _this) {
				for(int j = 0; j < 4; j++) {
					selectButtonGC _botj = getChildByName("mcBotoneraPrincipal.botOpcion" + j) as selectButtonGC;
					_botj.selected = false;
				}
				_bot.selected = true;
				int _currentSection = (int) _this.userValue;
				// Only tab 1 has sub-items: it shows three secondary buttons coded 5 + j with
				// texts 10166 + j (for example, j = 2 gives code 7 and text 10168), then fires
				// button 0 so code 5 (plantilla) opens at once.
				if(_currentSection == 1){
					mc_BotoneraSecundaria.visible = true;
					for(int j = 0; j < 3; j++) {
						selectButtonGC _botM = mc_BotoneraSecundaria.getChildByName("botOpcion" + j) as selectButtonGC;
						_botM.text = newLocalization.getTextByID(10161 + _currentSection * 5 + j);
						_botM.userValue = _currentSection * 5 + j;
						_botM.onRelease = delegate(newCharacter _this2) {
							
							doOption((int)_this2.userValue);
						};
						if(j == 0){
							_botM.onRelease(_botM);
						}
					}
				}
				else{	
					mc_BotoneraSecundaria.visible = false;	
					// The other tabs open code tab * 5, that is 0, 10 or 15, with the secondary
					// bar hidden.
					doOption(_currentSection * 5);					
				}
			};
			// Tab 0 starts selected to match the start movie already loaded.
			if(i == 0) _bot.selected = true;
		}
		
		getChildByName("botSalir").onRelease = delegate(newCharacter _this) {
			mainGC.showVentanaSalir();
		};
		
		getChildByName("botComprarBitoons").onRelease = delegate(newCharacter _this) {
			popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10185), delegate(newCharacter _this2) {
				Utils.openURL(newLocalization.getTextByID(10133));
			}
			);
		};
		getChildByName("botTienda").onRelease = delegate(newCharacter _this) {
			mainGC.showLoading = true;
			newRoot.loadMovie("tienda", delegate(newCharacter _this2) {
				// Once the shop loads, the header and the current window are hidden; the next
				// doOption call sets the header visible again.
				visible = false;
				mainGC.showLoading = false;
				mainGC.showedWindow.visible = false;
			},mainGC.mc_contenedorPopup);
		};
		getChildByName("botOpciones").onPress = delegate(newCharacter _this) {
			newRoot.loadMovie("opciones", null, newRoot.root.getChildByName("mcContenedorPopup") as newSprite);
		};
		getChildByName("botAyuda").onPress = delegate(newCharacter _this) {
			newRoot.loadMovie("ayuda", null, newRoot.root.getChildByName("mcContenedorPopup") as newSprite);
		};

		txt_NombreUsuario.text 		= (Stats.loginInfo["nickUsuario"] as string).ToUpper();

		// The reputation arrives as a string, is parsed to int and cast to ushort for the meter.
		getChildByName("mcReputacion").userValue			= (ushort)(int.Parse(Stats.loginInfo["reputacionUsuario"] as string));
		updateCoins();
		getChildByName("mcImagenUsuario.mcImagen").texture 	= Stats.manager;
		getChildByName("mcIsoEquipo.img").texture 			= Stats.logoType;
		txt_NombreEquipo.text 		= Stats.currentTeam.name.ToUpper();
		txt_SobrenombreEquipo.text 	= Stats.currentTeam.nick.ToUpper();
		txt_PartidosJugados.text 	= Stats.currentTeam.play.ToString();
		txt_PartidosGanados.text 	= Stats.currentTeam.win.ToString();
		txt_Level.text 				= string.Format(newLocalization.getTextByID(10142), Stats.currentTeam.level);
		// A ranking of 0 shows text 10206 instead of a formatted position.
		if(Stats.currentTeam.ranking != 0){
			txt_Posicion.text 		= string.Format(newLocalization.getTextByID(10144), Stats.currentTeam.ranking.ToString());
		}else{
			txt_Posicion.text 		= newLocalization.getTextByID(10206);
		}
		
		txt_Pwp.text 				= string.Format(newLocalization.getTextByID(10141), Stats.currentTeam.pwp/100);
	}
	private void Update() {
		// The ping is scaled by 1000 and rounded, so 0.0456 shows as 46.
		getChildByName("mcLatencia").userValue = Mathf.RoundToInt(CMSGPing.m_ping * 1000f);
		bool high = CMSGPing.m_ping >= Stats.maxLatency;
		if(m_hasLat != high) {
			m_hasLat = high;
			CMSGChatAccion.latencia(high);
		}
	}
	public void doOption(int _opcion){
		// The header becomes visible even when the code is unchanged and nothing is reloaded.
		visible = true;
		
		if(_opcion != m_current) {
			m_current = _opcion;
			(mainGC.showedWindow as newSprite).unloadMovie();
			// Example: code 6 gives 6 / 5 = 1 and 6 % 5 = 1, so estadisticas loads; a code with no
			// matching case still unloads the shown window but loads nothing.
			switch(_opcion / 5) {
			case 0:		
				newRoot.loadMovie(getInicio(),null, mainGC.mc_contenedor);
				break;
			case 1:					
				switch(_opcion % 5) {
				case 0:
					newRoot.loadMovie("plantilla", null, mainGC.mc_contenedor);
					break;
				case 1:	
					newRoot.loadMovie("estadisticas", null, mainGC.mc_contenedor);
					break;
				case 2:	
					newRoot.loadMovie("trofeos", null, mainGC.mc_contenedor);
				break;
				}
				
				
				break;
			case 2:			
				newRoot.loadMovie("equipar", null, mainGC.mc_contenedor);
				break;
			case 3:			
				newRoot.loadMovie("cartas", null, mainGC.mc_contenedor);
				
				break;
			
			}
		}
		
		
	} 
	
	
	
	
	public void updateCoins() {
		txt_Prineren.text 	= Utils.currency(Stats.currentTeam.bitoons, Coins.Bitoons, true);
		txt_Duddies.text 	= Utils.currency(Stats.currentTeam.duddies, Coins.Duddies, true);
	}

	private string getInicio() {
		if (Stats.gameMode == Mode.online) {
		    m_inicio = "inicio";
		}
		else if(Stats.gameMode == Mode.pve) {
		    m_inicio = "PVE";
		}
		return m_inicio;
	}

	/// <summary>
	/// Fires tab 2 as if released (code 10, equipar), then sets equiparGC.m_current, so the player
	/// id is assigned only after loadMovie has been called.
	/// </summary>
	public void goEquipar(int idPlayer) {
		selectButtonGC _bot = getChildByName("mcBotoneraPrincipal.botOpcion" + 2) as selectButtonGC;
		_bot.onRelease(_bot);
		equiparGC.m_current = idPlayer;
		Debug.Log("cabeceraGC.goEquipar(idPlayer => " + idPlayer + ")");
	}
}
