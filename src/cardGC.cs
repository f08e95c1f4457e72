using UnityEngine;

/// <summary>
/// A card: userValue is its id, 0 or negative for an empty slot. It shows the card's picture
/// ("Carta" + image of the Cartas pack) and name (text table 22); rolling over a card shows its
/// tooltip.
/// </summary>
public class cardGC : newSprite
{
	private void Awake() {
		onRollOver = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null && userValue is int && (int)userValue > 0)
				tooltipsGC.instance.source = this;
		};
		onRollOut = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null)
				tooltipsGC.instance.source = null;
		};
	}

	protected override void onUserValueChange(object _old, object _new) {
		cardDescriptor? card = _new is int && (int)_new > 0 ? cardDescriptor.getByID((int)_new) : null;
		newCharacter img = getChildByName("mcImagen");
		if (img != null) {
			AssetBundle pack = StreamingDaemon.getPackFile("Cartas");
			img.visible = card.HasValue;
			img.texture = card.HasValue && pack != null ? pack.Load("Carta" + card.Value.image, typeof(Texture2D)) as Texture2D : null;
		}
		newCharacter txt = getChildByName("txtNombre");
		if (txt != null)
			txt.text = card.HasValue ? newLocalization.getTextByID(22, card.Value.image).ToUpper() : string.Empty;
	}
}
