/// <summary>
/// The tutorial's screen, over the match: the bottom panel (mcContenedorInferior) tells what to do
/// in each step (title and text of tables 40 and 41 by step; 0 is the welcome), mcContinuar asks
/// for Return once a drill is done and mcRepetir tells that it went wrong. It opens on the welcome,
/// which Return leaves (step 99 of the tutorial's match).
/// </summary>
public class tutorialGC : newSprite
{
	public void onFrame0() {
		showStep(0);
		showContenedorInferior(true, true, false);
		(MatchManager.instance as MatchManagerTutorial).m_usCurrentStep = 99;
	}

	/// <summary>
	/// The bottom panel, with or without the Return prompt and the try-again mark.
	/// </summary>
	public void showContenedorInferior(bool _visible, bool _continuar, bool _repetir) {
		newCharacter panel = getChildByName("mcContenedorInferior");
		panel.visible = _visible;
		panel.getChildByName("mcContinuar").visible = _continuar;
		panel.getChildByName("mcRepetir").visible = _repetir;
	}

	public void showStep(int _step) {
		newCharacter panel = getChildByName("mcContenedorInferior");
		panel.getChildByName("txtTitulo").text = newLocalization.getTextByID(40, _step);
		panel.getChildByName("txtTexto").text = newLocalization.getTextByID(41, _step);
	}

	/// <summary>
	/// Back to the menus, where the game modes are offered again.
	/// </summary>
	public void endTutorial() {
		Stats.quickReturn = true;
		preloadGC.goMain();
	}
}
