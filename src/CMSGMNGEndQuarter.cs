using UnityEngine;

/// <summary>
/// Fin de cuarto; m_teamStarter es el equipo que saca en el siguiente
/// </summary>
[NetMessage(1302)]
public class CMSGMNGEndQuarter : CMSGBase
{
	public byte m_motivo;
	public byte m_teamStarter;

	public CMSGMNGEndQuarter() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onEndQuarter(m_motivo, m_teamStarter);
	}
}
