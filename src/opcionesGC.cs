/*
 * The options window keeps each toggle's state in the button's userValue as a bool and the
 * language as an index into cultures. Nothing reaches Stats until Aceptar, so Cancelar drops every
 * change.
 */
using UnityEngine;

/// <summary>
/// Options: sound, music, full screen and language, and the parental control window. Accepting
/// saves them (Stats.saveStats); a new language restarts the game so that every text is read again.
/// </summary>
public class opcionesGC : newSprite {
	/// <summary>
	/// The order matches the language text ids: index 0 reads 10301, index 1 reads 10302.
	/// </summary>
	private static readonly string[] cultures = { "es-ES", "en-US" };
	private int m_culture;

	public void onFrame0 () {
		getChildByName("mcVelo").onRollOver = delegate(newCharacter _this) {};
		getChildByName("botSonido").userValue = Stats.sfxVolumen > 0f;
		getChildByName("botMusica").userValue = Stats.msxVolumen > 0f;
		getChildByName("botPantallaCompleta").userValue = Stats.gfxFullScreen;
		// IndexOf gives -1 for an unlisted culture, which setCulture turns into index 1.
		setCulture(System.Array.IndexOf(cultures, Stats.culture));
		getChildByName("botIdioma").onRelease = delegate(newCharacter _this) {
			setCulture(m_culture + 1);
		};
		getChildByName("botControlParental").onRelease = delegate(newCharacter _this) {
			getChildByName("mcControlParental").visible = true;
		};
		getChildByName("botAceptar").onRelease = delegate(newCharacter _this) {
			// Any volume above 0 is saved as 1, and everything else as 0.
			Stats.sfxVolumen = (bool)getChildByName("botSonido").userValue ? 1f : 0f;
			Stats.msxVolumen = (bool)getChildByName("botMusica").userValue ? 1f : 0f;
			Stats.gfxFullScreen = (bool)getChildByName("botPantallaCompleta").userValue;
			Screen.fullScreen = Stats.gfxFullScreen;
			// Compared before the new culture is stored; otherwise the check would never see a
			// change.
			bool newCulture = Stats.culture != cultures[m_culture];
			Stats.culture = cultures[m_culture];
			Stats.saveStats();
			unloadMovie();
			// Only a change of language triggers resetGame.
			if (newCulture)
				mainGC.resetGame(false);
		};
		getChildByName("botCancelar").onRelease = delegate(newCharacter _this) {
			unloadMovie();
		};
	}

	private void setCulture(int _index) {
		// Wraps the index: with two cultures, 2 becomes 0 and -1 becomes 1.
		m_culture = (_index + cultures.Length) % cultures.Length;
		getChildByName("txtIdioma").text = newLocalization.getTextByID(10301 + m_culture);
	}
}
