/*
 * Sends an invitation to m_invitado_id for a match of m_tiempo minutes, as the log line states.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(920)]
public class CMSGLobbyPVEInvite : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_invitado_id;
    public UInt16 m_tiempo;

    public CMSGLobbyPVEInvite()
        : base()
    {

    }

    public void sendValues(uint _invitado_id, Int32 _tiempo)
    {
        m_invitado_id = _invitado_id;
        // A time of 0 becomes 2. Any other value is cast to UInt16, which keeps only the low 16
        // bits. Example: 70000 becomes 4464.
        m_tiempo = (_tiempo == 0 ? (UInt16)2 : (UInt16)_tiempo);
        MyDebug.Log("ENVIA: CMSGLobbyPVEInvite a " + m_invitado_id + " un partido a " + m_tiempo + " minutos");
        send(false);
    }
}
