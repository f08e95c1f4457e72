/// <summary>
/// Making the first team of an account that has none: its name and nickname. The new team joins
/// the account's teams (login's "equipos") and the team choice follows.
/// </summary>
public class creaEQ1GC : newSprite {
	public void onFrame0 () {
		mainGC.showedWindow = this;
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		getChildByName("txtNombre").text = string.Empty;
		getChildByName("txtSobrenombre").text = string.Empty;
		getChildByName("botAceptar").onRelease = delegate(newCharacter _this) {
			(getChildByName("txtNombre") as newText).lostFocus();
			(getChildByName("txtSobrenombre") as newText).lostFocus();
			mainGC.showLoading = true;
			newWSDaemon.callWS("/publicWS/crear_equipo.jsp", delegate(string _resp) {
				Stats.loginInfo["equipos"] = newWSDaemon.split(_resp, ';')["equipos"];
				newRoot.loadMovie("miniCabecera", delegate(newCharacter _chr) {
					mainGC.showLoading = false;
					unloadMovie();
				}, mainGC.mc_contenedor);
			}, delegate(int _cod, string _msg) {
				mainGC.showLoading = false;
				popupGC.instance.showPopup(popupGC.Mode.Aceptar, _cod == -2 ? newLocalization.getTextByID(10303) : string.Format(newLocalization.getTextByID(10188), _cod));
			}, "nombre", getChildByName("txtNombre").text, "nick", getChildByName("txtSobrenombre").text);
		};
	}
}
