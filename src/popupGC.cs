/// <summary>
/// The message window of main: text "txtTexto", "botAceptar" and, when asked, "botCancelar". A
/// button hides it, then runs its handler.
/// </summary>
public class popupGC : newSprite
{
	public enum Mode { Aceptar, AceptarCancelar }

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while no popup exists.
	/// </summary>
	private static popupGC m_instance;
	private newCharacter.mouseEvent m_onAceptar;
	private newCharacter.mouseEvent m_onCancelar;

	public static popupGC instance { get { return m_instance; } }

	private void Awake() {
		m_instance = this;
	}

	public override void OnDestroy() {
		m_instance = null;
		base.OnDestroy();
	}

	public void onFrame0() {
		// The handler fields are read at click time, so the latest showPopup's handlers run.
		getChildByName("botAceptar").onRelease = delegate { close(m_onAceptar); };
		getChildByName("botCancelar").onRelease = delegate { close(m_onCancelar); };
	}

	public void showPopup(Mode _mode, string _text, newCharacter.mouseEvent _onAceptar = null, newCharacter.mouseEvent _onCancelar = null) {
		// Both handlers are replaced on every call, so one left out clears any earlier handler.
		m_onAceptar = _onAceptar;
		m_onCancelar = _onCancelar;
		getChildByName("txtTexto").text = _text;
		visible = true;
		// Cancelar shows only in AceptarCancelar mode.
		getChildByName("botCancelar").visible = _mode == Mode.AceptarCancelar;
	}

	public void hidePopup() {
		visible = false;
	}

	private void close(newCharacter.mouseEvent _handler) {
		// Hiding first lets a handler call showPopup again and leave the popup shown.
		hidePopup();
		if (_handler != null)
			_handler(this);
	}
}
