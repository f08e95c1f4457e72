using UnityEngine;

/// <summary>
/// Empieza el tiempo muerto pedido por m_team
/// </summary>
[NetMessage(1304)]
public class CMSGMNGStartTimeOut : CMSGBase
{
	public byte m_team;

	public CMSGMNGStartTimeOut() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onStartTimeOut(m_team);
	}
}
