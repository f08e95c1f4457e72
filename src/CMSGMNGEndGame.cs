using UnityEngine;

/// <summary>
/// Fin del partido; m_motivo distinto de 0 si acabo antes de tiempo. m_chestball: lo ganado en un partido
/// online, como lo lee TChestBall (vacio contra la CPU)
/// </summary>
[NetMessage(1303)]
public class CMSGMNGEndGame : CMSGBase
{
	public byte m_motivo;
	public string m_chestball;

	public CMSGMNGEndGame() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		if (m_chestball != "")
			chestballGC.m_chestball = new TChestBall(m_chestball);
		MatchManager.instance.onEndGame(m_motivo);
	}
}
