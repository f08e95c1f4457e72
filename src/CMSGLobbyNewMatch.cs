/*
 * Tells the client that a match is ready and where to connect. process logs the match ID, IP and
 * port, then starts the match through mainGC.startMatch.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Lobby le informa que un usuario comenzo a jugar
/// </summary>
[NetMessage(909)]
public class CMSGLobbyNewMatch : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_partida_id;
    public string m_ip;
    public ushort m_puerto;

    public CMSGLobbyNewMatch()
        : base()
    {

    }

    //ENVIA

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGLobbyNewMatch m_partida_id " + m_partida_id + " m_ip " + m_ip + " "  + m_puerto);

        // A Stats.portForced value of -1 means the port from the message is used, and any other
        // value overrides it. Example: a portForced of 7000 connects to 7000 whatever m_puerto
        // holds.
        mainGC.startMatch(m_partida_id, m_ip, Stats.portForced == -1 ? m_puerto : Stats.portForced);
    }
    
}
