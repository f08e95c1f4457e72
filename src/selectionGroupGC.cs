/// <summary>
/// A group of selectButtonGC: its userValue is the selected one, or null for none.
/// </summary>
public class selectionGroupGC : newSprite
{
	protected override void onUserValueChange(object _old, object _new) {
		if (_old is selectButtonGC)
			(_old as selectButtonGC).selected = false;
		if (_new is selectButtonGC)
			(_new as selectButtonGC).selected = true;
	}
}
