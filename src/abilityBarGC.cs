using UnityEngine;

/// <summary>
/// One ability of a player, 0 to 100: its bar and number show the value with its bonus.
/// </summary>
public class abilityBarGC : newSprite
{
	public void setValues(float _value, float _bonus, float _max) {
		getChildByName("txtValor").text = (_value + _bonus).ToString();
		getChildByName("mcBarra").transform.localScale = new Vector3((_value + _bonus) / 100f, 1, 1);
		getChildByName("mcMaximo").transform.localScale = new Vector3(_max / 100f, 1, 1);
	}
}
