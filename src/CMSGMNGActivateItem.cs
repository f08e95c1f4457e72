using UnityEngine;

/// <summary>
/// Uso de un objeto: m_slot 0-2 cartas, 3 en adelante talentos
/// </summary>
[NetMessage(1308)]
public class CMSGMNGActivateItem : CMSGBase
{
	public int m_caster;
	public byte m_slot;
	public byte m_team;
	public int m_item;

	public CMSGMNGActivateItem() : base()
	{
	}

	//ENVIA
	public void sendData(int _caster, byte _slot, byte _team, int _item)
	{
		m_caster = _caster;
		m_slot = _slot;
		m_team = _team;
		m_item = _item;
		send(false);
	}
}
