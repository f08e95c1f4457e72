/*
 * Sent by the host when a client connects. process registers that client with BasketTeam.addTeam,
 * passing its id, team and side.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// El host le avisa a BROADCAST cuando un cliente conecto (para q lo guarte)
/// </summary>
[NetMessage(1002)]
public class CMSGConexion : CMSGBase
{
    public Int32 m_side;
    public Int32 m_id;
    public uint m_team;
    
    public CMSGConexion()
        : base()
    {

    }

    //RECIBIR
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIDO: CMSGConexion m_side " + m_side + " m_team " + m_team + " m_id " + m_id);
        // The cast to byte keeps only the low eight bits of m_side, so sides are expected to fall
        // in 0–255.
        BasketTeam.addTeam(m_id, m_team, (byte)m_side);
    }
}
