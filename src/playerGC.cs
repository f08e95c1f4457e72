using UnityEngine;

/// <summary>
/// A player of the current team: userValue is its index in Stats.currentTeam.players (null or -1
/// for none). It shows the face, nick, level, position and number that its view has, and gives
/// the equipped items to mcObjetosUsados.mcObjeto0..6. Rolling over it shows its tooltip, unless
/// onShowToolTip is null.
/// </summary>
public class playerGC : newSprite
{
	public newCharacter.mouseEvent onShowToolTip;

	private void Awake() {
		onShowToolTip = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null)
				tooltipsGC.instance.source = this;
		};
		onRollOver = delegate(newCharacter _this) {
			if (onShowToolTip != null && player != null)
				onShowToolTip(this);
		};
		onRollOut = delegate(newCharacter _this) {
			if (tooltipsGC.instance != null)
				tooltipsGC.instance.source = null;
		};
	}

	public teamDescriptor.playerDescriptor player {
		get {
			if (!(userValue is int) || Stats.currentTeam == null || (int)userValue < 0 || (int)userValue >= Stats.currentTeam.players.Length)
				return null;
			return Stats.currentTeam.players[(int)userValue];
		}
	}

	protected override void onUserValueChange(object _old, object _new) {
		teamDescriptor.playerDescriptor ply = player;
		newCharacter chr = getChildByName("mcImagenJugador");
		if (chr != null && !(chr is newObject3DGC))
			chr.texture = ply != null ? ply.front : null;
		setText("txtNombre", ply != null ? ply.modelDescriptor.nick : string.Empty);
		setText("txtNivel", ply != null ? ply.level.ToString() : string.Empty);
		setText("txtPosicion", ply != null ? newLocalization.getTextByID(10049 + ply.modelDescriptor.position) : string.Empty);
		setText("txtDorsal", ply != null ? ply.number.ToString() : string.Empty);
		for (int i = 0; i < 7; i++) {
			chr = getChildByName("mcObjetosUsados.mcObjeto" + i);
			if (chr != null)
				chr.userValue = ply != null ? ply.slots[i] : null;
		}
	}

	private void setText(string _name, string _text) {
		newCharacter chr = getChildByName(_name);
		if (chr != null)
			chr.text = _text;
	}
}
