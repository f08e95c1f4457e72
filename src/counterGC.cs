/// <summary>
/// The number of units of an item, shown only when above one.
/// </summary>
public class counterGC : newSprite
{
	private int m_value;

	public int value {
		get { return m_value; }
		set {
			m_value = value;
			getChildByName("txtCantidad").text = value.ToString();
			visible = value > 1;
		}
	}
}
