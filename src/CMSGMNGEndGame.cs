using UnityEngine;

/// <summary>
/// Fin del partido; m_motivo distinto de 0 si acabo antes de tiempo
/// </summary>
[NetMessage(1303)]
public class CMSGMNGEndGame : CMSGBase
{
	public byte m_motivo;

	public CMSGMNGEndGame() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onEndGame(m_motivo);
	}
}
