using UnityEngine;

/// <summary>
/// A manager's reputation, 0 to 100, as a number in the colour of its band.
/// </summary>
public class reputationGC : newSprite
{
	public static Color getColor(ushort _rep) {
		return _rep < 25 ? Color.red : _rep < 50 ? new Color(1f, 0.5f, 0f) : _rep < 75 ? Color.yellow : Color.green;
	}

	protected override void onUserValueChange(object _old, object _new) {
		newCharacter txt = getChildByName("txtReputacion");
		txt.text = _new.ToString();
		txt.colorMul = getColor((ushort)_new);
	}
}
