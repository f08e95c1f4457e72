using UnityEngine;

/// <summary>
/// A cloth item: userValue is a teamDescriptor.itemDescriptor (id 0 for none). The picture is the
/// tattoo's own ("Ftattoo" of the Tattoes pack) or mcTipo's frame for the cloth type; mcPila shows
/// the uses left of items that wear out. Rolling over it shows its tooltip.
/// </summary>
public class objectGC : newSprite
{
	private void Awake() {
		onRollOver = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null && item != null && item.id != 0)
				tooltipsGC.instance.source = this;
		};
		onRollOut = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null)
				tooltipsGC.instance.source = null;
		};
	}

	private teamDescriptor.itemDescriptor item { get { return userValue as teamDescriptor.itemDescriptor; } }

	protected override void onUserValueChange(object _old, object _new) {
		teamDescriptor.itemDescriptor itm = item;
		clothDescriptor? cloth = itm != null && itm.id != 0 ? clothDescriptor.getByID(itm.id) : null;
		newCharacter chr = getChildByName("mcTipo");
		if (chr != null) {
			chr.visible = cloth.HasValue;
			if (cloth.HasValue)
				chr.gotoAndStop(cloth.Value.type);
		}
		chr = getChildByName("mcImagen");
		if (chr != null) {
			AssetBundle pack = StreamingDaemon.getPackFile("Tattoes");
			chr.visible = cloth.HasValue && cloth.Value.type == 0;
			chr.texture = chr.visible && pack != null ? pack.Load("Ftattoo" + cloth.Value.texture, typeof(Texture2D)) as Texture2D : null;
		}
		chr = getChildByName("mcPila");
		if (chr != null) {
			chr.visible = cloth.HasValue && itm.uses != -1;
			if (chr.visible)
				chr.getChildByName("txtDuracion").text = itm.uses.ToString();
		}
	}
}
