/// <summary>
/// A choice among texts: userValue is the chosen index, shown in "txt"; each press chooses the next.
/// </summary>
public class comboGC : newSprite
{
	private string[] m_texts;
	public newCharacter.mouseEvent onValueChange;

	public void setCombo(string[] _texts) {
		m_texts = _texts;
		userValue = 0;
	}

	protected override void onUserValueChange(object _old, object _new) {
		getChildByName("txt").text = m_texts[(int)_new];
	}

	protected override void OnMouseUpAsButton() {
		if (!enable || !gameObject.active || m_texts == null)
			return;
		userValue = ((int)userValue + 1) % m_texts.Length;
		if (onValueChange != null)
			onValueChange(this);
		base.OnMouseUpAsButton();
	}
}
