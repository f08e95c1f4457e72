using UnityEngine;

/// <summary>
/// El cliente esta listo para el siguiente cuarto; el servidor contesta con el cuarto que empieza
/// </summary>
[NetMessage(1301)]
public class CMSGMNGBeginQuarter : CMSGBase
{
	public byte m_quarter;

	public CMSGMNGBeginQuarter() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		MatchManager.instance.onBeginQuarter(m_quarter);
	}

	//ENVIA
	public void sendData(bool cpu)
	{
		send(cpu);
	}
}
