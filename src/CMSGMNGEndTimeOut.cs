using UnityEngine;

/// <summary>
/// Cambios de un descanso. El cliente envia los cinco en pista de su equipo (o del de la CPU);
/// el servidor contesta con los dos: m_reds del equipo 0, m_blues del 1.
/// m_tiempo_muerto 1: se sigue jugando desde fuera; 0: se espera al siguiente cuarto.
/// </summary>
[NetMessage(1307)]
public class CMSGMNGEndTimeOut : CMSGBase
{
	public byte m_tiempo_muerto;
	public int[] m_reds;
	public int[] m_blues;
	public int[] m_cards;
	public byte[] m_cardsChanged;

	public CMSGMNGEndTimeOut() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onEndTimeOut(this);
	}

	//ENVIA
	public void sendData(byte _tiempo_muerto, int[] _players, int[] _cards, byte[] _cardsChanged, bool cpu)
	{
		m_tiempo_muerto = _tiempo_muerto;
		if ((cpu ? BasketTeam.you : BasketTeam.me).id == 0)
			m_reds = _players;
		else
			m_blues = _players;
		m_cards = _cards;
		m_cardsChanged = _cardsChanged;
		send(cpu);
	}
}
