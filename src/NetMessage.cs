/// <summary>
/// atributo de red: id con el que viaja el mensaje
/// </summary>
public class NetMessage : System.Attribute
{
	private ushort m_ID;
	public NetMessage(ushort _ID) { m_ID = _ID; }
	public ushort id { get { return m_ID; } }
}
