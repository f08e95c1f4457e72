using UnityEngine;

/// <summary>
/// A selectable card of a player: face picture, level and position.
/// </summary>
public class selectableItemGC : selectButtonGC
{
	public Texture2D face { set { getChildByName("mcCara").texture = value; } }
	public int level { set { getChildByName("txtNivel").text = value.ToString(); } }
	public string position { set { getChildByName("txtPosicion").text = value; } }
}
