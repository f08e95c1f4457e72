/// <summary>
/// One frame of a sprite: the characters placed on it, each at its own depth.
/// </summary>
public class newFrameDef
{
	private newCharacterDef[] m_chars;

	public newFrameDef(newCharacterDef[] _chars) {
		m_chars = _chars;
	}

	/// <summary>
	/// A character already at its depth stays, even when marked for removal; a missing one is made; one
	/// not placed on this frame is marked for removal.
	/// </summary>
	public void doActions(newSprite _sprite, newMovie _resources, int _frame) {
		foreach (newCharacter chr in _sprite.childs)
			if (chr.m_def != null && !chr.m_def.placedOn(_frame))
				chr.setFlag(newCharacter.dirtyFlags.deletePending);
		foreach (newCharacterDef def in m_chars) {
			newCharacter chr = _sprite.getChildByDepth(def.depth);
			if (chr != null)
				chr.resetFlag(newCharacter.dirtyFlags.deletePending);
			else
				def.Create(_sprite);
		}
	}
}
