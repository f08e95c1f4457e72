using System;
using UnityEngine;

/// <summary>
/// Ping con el servidor: vuelve con m_time sin tocar y los usuarios del lobby
/// </summary>
[NetMessage(929)]
public class CMSGPing : CMSGBase
{
	public float m_time;
	public Int32 m_users;

	public static float m_ping = 0.0f;      // segundos
	private static float m_nextPing = 0.0f;

	public CMSGPing() : base()
	{
	}

	//RECIBE
	public override void process(CNetwork _net)
	{
		m_ping = Time.realtimeSinceStartup - m_time;
	}

	public static void doPing()
	{
		if (Time.realtimeSinceStartup > m_nextPing)
		{
			m_nextPing = Time.realtimeSinceStartup + 5.0f;
			CNetwork.getMessage<CMSGPing>().m_time = Time.realtimeSinceStartup;
			CNetwork.getMessage<CMSGPing>().send(false);
		}
	}
}
