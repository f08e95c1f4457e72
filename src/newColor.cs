using UnityEngine;

/// <summary>
/// A colour transform: a multiplier applied over the parent's.
/// </summary>
public class newColor
{
	public static readonly newColor white = new newColor(Color.white);
	public static readonly newColor red = new newColor(Color.red);
	public static readonly newColor green = new newColor(Color.green);

	public Color mul;

	public newColor(Color _mul) {
		mul = _mul;
	}

	/// <summary>
	/// The two transforms applied one after the other; a null one changes nothing.
	/// </summary>
	public static newColor concat(newColor _a, newColor _b) {
		if (_a == null)
			return _b ?? white;
		return _b == null ? _a : new newColor(_a.mul * _b.mul);
	}
}
