/// <summary>
/// A talent: userValue is its id (null for none). mcTipo shows its kind, txtNombre its name
/// (text table 32); rolling over it shows its tooltip.
/// </summary>
public class talentGC : newSprite
{
	private void Awake() {
		onRollOver = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null && userValue != null)
				tooltipsGC.instance.source = this;
		};
		onRollOut = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null)
				tooltipsGC.instance.source = null;
		};
	}

	protected override void onUserValueChange(object _old, object _new) {
		talentDescriptor? tal = _new is int ? talentDescriptor.getByID((int)_new) : null;
		newCharacter chr = getChildByName("mcTipo");
		if (chr != null) {
			chr.visible = _new != null;
			chr.gotoAndStop(tal.HasValue && tal.Value.tipo == 1 ? 1 : 0);
		}
		chr = getChildByName("txtNombre");
		if (chr != null)
			chr.text = _new is int ? newLocalization.getTextByID(32, (int)_new).ToUpper() : string.Empty;
	}
}
