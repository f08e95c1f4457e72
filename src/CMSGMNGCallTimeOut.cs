using UnityEngine;

/// <summary>
/// m_team ha pedido tiempo muerto: se concede en la siguiente parada
/// </summary>
[NetMessage(1305)]
public class CMSGMNGCallTimeOut : CMSGBase
{
	public byte m_team;

	public CMSGMNGCallTimeOut() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onCallTimeOut(m_team);
	}
}
