using UnityEngine;

/// <summary>
/// Parada por tiempo muerto de m_team con la pelota en m_ballPos
/// </summary>
[NetMessage(1306)]
public class CMSGMNGTimeOut : CMSGBase
{
	public byte m_team;
	public Vector3 m_ballPos;

	public CMSGMNGTimeOut() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onTimeOut(m_team, m_ballPos);
	}
}
