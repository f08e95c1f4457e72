/// <summary>
/// Scrolls through countMax + 1 positions: "botArriba" and "botAbajo" step one, "botPagArriba" and
/// "botPagAbajo" a page, each calling onChange with the new position.
/// </summary>
public class scrollbarGC : newSprite
{
	public delegate void callback(int _index);

	private int m_countMax;
	private int m_current;
	private int m_pageSize = 1;
	private callback m_onChange;

	public callback onChange { get { return m_onChange; } set { m_onChange = value; } }
	public int pageSize { get { return m_pageSize; } set { m_pageSize = value; } }

	public int countMax {
		get { return m_countMax; }
		set {
			m_countMax = value;
			current = m_current;
		}
	}

	/// <summary>
	/// Kept within 0..countMax; setting it does not call onChange.
	/// </summary>
	public int current {
		get { return m_current; }
		set { m_current = System.Math.Max(0, System.Math.Min(value, m_countMax)); }
	}

	public void onFrame0() {
		getChildByName("botArriba").onRelease = delegate { move(-1); };
		getChildByName("botAbajo").onRelease = delegate { move(1); };
		getChildByName("botPagArriba").onRelease = delegate { move(-m_pageSize); };
		getChildByName("botPagAbajo").onRelease = delegate { move(m_pageSize); };
	}

	private void move(int _delta) {
		current = m_current + _delta;
		if (m_onChange != null)
			m_onChange(m_current);
	}
}
