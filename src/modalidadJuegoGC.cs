/*
 * Sets up the game mode window: each button records Stats.gameMode or opens a game, then loads the
 * next movie.
 */
using UnityEngine;

public class modalidadJuegoGC : newSprite
{
	public void onFrame0() {
		mainGC.showedWindow = this;
		getChildByName("botTutorial").onRelease = delegate(newCharacter _this){
			mainGC.openGame(Mode.tutorial);
		};
		getChildByName("botMultijugador").onRelease = delegate(newCharacter _this){
			Stats.gameMode = Mode.online;
			newRoot.loadMovie("lobby", delegate(newCharacter _this2){ mainGC.showLoading = false; } , mainGC.mc_contenedor);
		};
		getChildByName("botUnJugador").onRelease = delegate(newCharacter _this){
			Stats.gameMode = Mode.pve;
			// Once the full header has loaded, both the mini header and this window are unloaded.
			newRoot.loadMovie("cabecera", delegate(newCharacter _this2) {
				(mainGC.mc_contenedor.getChildByName("miniCabecera") as newSprite).unloadMovie();
				unloadMovie();
			}, mainGC.mc_cabecera);
		};
		getChildByName("botMinijuegos").enable = false;
	}
}
