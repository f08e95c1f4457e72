/// <summary>
/// A button. A two-frame one is a check button: its userValue is a bool, false at first, toggled
/// before onRelease and shown on frame 1 when true.
/// </summary>
public class newButton : newSprite
{
	public void onFrame0() {
		if (frames.Length == 2 && userValue == null)
			userValue = false;
	}

	protected override void OnMouseUpAsButton() {
		if (enable && gameObject.active && userValue is bool)
			userValue = !(bool)userValue;
		base.OnMouseUpAsButton();
	}

	protected override void onUserValueChange(object _old, object _new) {
		if (_new is bool)
			gotoAndStop((bool)_new ? 1 : 0);
	}
}
