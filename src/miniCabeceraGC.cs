/*
 * Builds the compact header that appears before a match, as a singleton. onFrame0 wires the exit,
 * purchase, options, help and back buttons. It fills the user's nick, reputation and coin balance
 * from Stats.loginInfo and loads their avatar into Stats.manager. It then uses showMode to choose
 * which panel is visible. showMode switches between the team selection panel and the game mode
 * panel.
 */
using UnityEngine;

public class miniCabeceraGC : newSprite
{
	private static miniCabeceraGC m_instance;
	public static miniCabeceraGC instance { get { return m_instance; } set { m_instance = value; } }
	/// <summary>
	/// The most recently awakened instance replaces any earlier one as the shared instance.
	/// </summary>
	private void Awake() { m_instance = this; }
	
	public void onFrame0() {
		// The logo shows frame 1 when Stats.zone is "886" and frame 0 for any other zone.
		getChildByName("mcLogoBD").gotoAndStop( (Stats.zone == "886")?1:0);
		newCharacter _botSalir = getChildByName("botSalir");
		// The exit button stays hidden until showMode 0 or 3 makes it visible.
		_botSalir.visible = false;
		_botSalir.onRelease = delegate(newCharacter _this){
			popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10213), delegate(newCharacter _this2){
				Application.Quit();
			}, null);
		};
		getChildByName("botComprarBitoons").onRelease = delegate(newCharacter _this){
			popupGC.instance.showPopup(popupGC.Mode.AceptarCancelar, newLocalization.getTextByID(10185), delegate(newCharacter _this2){
				Utils.openURL(newLocalization.getTextByID(10133));
			}, null);
		};
		getChildByName("botOpciones").onPress = delegate(newCharacter _this){
			newRoot.loadMovie("opciones", null, newRoot.root.getChildByName("mcContenedorPopup") as newSprite);
		};
		getChildByName("modalidadJuego.botVolver").onPress = delegate(newCharacter _this){
			showMode(3);
		};
		getChildByName("botAyuda").onPress = delegate(newCharacter _this){
			newRoot.loadMovie("ayuda", null, newRoot.root.getChildByName("mcContenedorPopup") as newSprite);
		};
		
		getChildByName("txtNombreUsuario").text = (Stats.loginInfo["nickUsuario"] as string).ToUpper();
		// The parsed int is cast to ushort, so only its low 16 bits reach userValue.
		getChildByName("mcReputacion").userValue = (ushort)int.Parse(Stats.loginInfo["reputacionUsuario"] as string);
		getChildByName("txtPrineren").text = Utils.currency(int.Parse(Stats.loginInfo["bitoones"] as string), Coins.Bitoons, true);
		getChildByName("mcImagenUsuario.mcImagen").loadURL("/managers/"+ Utils.idToURL(uint.Parse(Stats.loginInfo["idUsuario"] as string)) +".jpg", delegate(Texture2D _texture, object _obj){
			// The previous avatar texture is destroyed before it is replaced. If the load yields
			// null, Stats.manager becomes null.
			if(Stats.manager != null) UnityEngine.Object.DestroyImmediate(Stats.manager, true);
			Stats.manager = _texture;
			if (_texture != null) _texture.name = "avatar";
		}, null);
		
		// On a quick return, only tutorial mode switches to the mode panel; any other mode leaves
		// the panels as they are.
		if (Stats.quickReturn) {
			if (Stats.gameMode == Mode.tutorial)	showMode(1);
		} else {
			showMode(0);
		}
	}

	public void showMode(int _mode) {
		switch (_mode) {
			case 0: // seleccionEQ
				getChildByName("seleccionEQ").visible = true;
				getChildByName("modalidadJuego").visible = false;
				getChildByName("mcOpcionesMinijuegos").visible = false;
				getChildByName("botSalir").visible = true;
			break;
			case 1: // modalidadJuego
				getChildByName("seleccionEQ").visible = false;
				getChildByName("modalidadJuego").visible = true;
				getChildByName("mcOpcionesMinijuegos").visible = false;
				getChildByName("botSalir").visible = false;
			break;
			case 2: // mcOpcionesMinijuegos
			// Mode 2, and any unlisted value, changes nothing.
			break;
			case 3: // seleccionEQ mode
				getChildByName("seleccionEQ").visible = true;
				getChildByName("modalidadJuego").visible = false;
				getChildByName("mcOpcionesMinijuegos").visible = false;
				getChildByName("botSalir").visible = true;
				// This matches mode 0 but also re-initialises team selection; the back button uses
				// it.
				seleccionEQGC.instance.init();
			break;
		}
	}
}
