using UnityEngine;

/// <summary>
/// The team's experience in the header: userValue is its experience; the bar fills the part of its
/// level done and txtExp tells it.
/// </summary>
public class barraProgresoGC : newSprite
{
	protected override void onUserValueChange(object _old, object _new) {
		int exp = (int)_new, min = Utils.minimaExperiencia(Utils.levelByExp(exp)), max = Utils.maximaExperiencia(Utils.levelByExp(exp));
		getChildByName("mcBar").transform.localScale = new Vector3((exp - min) / (float)(max - min), 1, 1);
		getChildByName("txtExp").text = Utils.currency(exp, Coins.Exp, true);
	}
}
