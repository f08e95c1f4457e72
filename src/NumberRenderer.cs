using UnityEngine;

/// <summary>
/// Draws a player's number onto the render target with a font material whose texture holds the
/// digits 0 to 9 side by side. _x is the centre of the number, _spacing the advance of each digit
/// in digit widths, _scale its size and _flip mirrors it, as the back of the shirt needs.
/// </summary>
public class NumberRenderer
{
	private static NumberRenderer m_instance;

	public static NumberRenderer instance {
		get {
			if (m_instance == null)
				m_instance = new NumberRenderer();
			return m_instance;
		}
	}

	public void drawNumber(string _number, float _x, float _y, float _spacing, float _scale, bool _flip, Material _material) {
		Texture font = _material.mainTexture;
		if (font == null)
			return;
		float width = font.width / 10f * _scale;
		float height = font.height * _scale;
		float x = _x - width * _spacing * _number.Length / 2f;
		foreach (char c in _number) {
			int digit = c - '0';
			Rect rect = _flip ? new Rect(x + width, _y, -width, height) : new Rect(x, _y, width, height);
			Graphics.DrawTexture(rect, font, new Rect(digit / 10f, 0f, 0.1f, 1f), 0, 0, 0, 0, _material);
			x += width * _spacing;
		}
	}
}
