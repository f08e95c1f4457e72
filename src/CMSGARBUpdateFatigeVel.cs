/*
 * Applies the movement speed and fatigue that the host sends for up to ten players, packed into
 * one byte array. Bytes 0–9 hold each player's fatigeVel in hundredths. Bytes 10–19 hold
 * descriptor.fatige in tenths. Both use the same slot i in MatchManager.instance.players.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// El host envia todas las velocidades de los players (optimizado a un bytes)
/// </summary>
[NetMessage(1298)]
public class CMSGARBUpdateFatigeVel : CMSGBase
{
    public byte[] m_fatigeVel = null;

    public CMSGARBUpdateFatigeVel()
        : base()
    {
    }

    //RECIBE!
    public override void process(CNetwork _net)
    {
        // An array shorter than 20 is ignored entirely, because index i + 10 must exist for every
        // i below 10.
        if (m_fatigeVel == null || m_fatigeVel.Length < 20)
        {
            return;
        }
        if (MatchManager.instance.players != null)
        {
            for (Int32 i = 0; i < 10 && i < MatchManager.instance.players.Length; i++)
            {
                if (MatchManager.instance.players[i] != null)
                {
                    // Example: byte 85 gives fatigeVel 0.85, and byte 73 at i + 10 gives fatige
                    // 7.3. Null player slots are skipped.
                    MatchManager.instance.players[i].fatigeVel = m_fatigeVel[i] / 100.0f;
                    MatchManager.instance.players[i].descriptor.fatige = m_fatigeVel[i + 10] / 10.0f;
                }
            }
        }
    }
}
