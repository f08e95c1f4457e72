/*
 * Parental-control dialog: it starts hidden, clears both password fields and shows a checkbox that
 * is the inverse of Stats.chatOn. Accepting stores a SHA-1 hash of the new password in PlayerPrefs
 * under "parentalPass" and sets Stats.chatOn from the checkbox.
 */
using UnityEngine;

public class controlParentalGC : newSprite {
	private bool chatOn;

	public void onFrame0 () {
		visible = false;
		getChildByName("txtNewPass").text = string.Empty;
		getChildByName("txtConfirmPass").text = string.Empty;
		getChildByName("botCheckChat").userValue = !Stats.chatOn;
		getChildByName("botAceptar").onRelease = delegate {
			(getChildByName("txtNewPass") as newText).lostFocus();
			(getChildByName("txtConfirmPass") as newText).lostFocus();
			// Fields lose focus first so their text is final; when the two entries differ, popup
			// 10110 appears and nothing is saved.
			if(getChildByName("txtNewPass").text != getChildByName("txtConfirmPass").text) {
				popupGC.instance.showPopup(popupGC.Mode.Aceptar, newLocalization.getTextByID(10110));
				return;
			}
			PlayerPrefs.SetString("parentalPass", newCrypt.Sha1(getChildByName("txtNewPass").text));
			Stats.chatOn = !(bool) getChildByName("botCheckChat").userValue;
			visible = false;
		};
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		getChildByName("botCancelar").onRelease = delegate {
			visible = false;
		};
	}
}
