/*
 * Sends a lobby invitation to m_invitado_id, carrying m_puntuable and m_tiempo. Receiving one only
 * logs the ID.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(912)]
public class CMSGLobbyInvite : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>    
    public uint m_invitado_id;
    public UInt16 m_puntuable;
    public UInt16 m_tiempo;

    public CMSGLobbyInvite()
        : base()
    {

    }

    //RECIBE

    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIR: CMSGLobbyInvite de " + m_invitado_id);
    }

    public void sendValues(uint _invitado_id, UInt16 _tipo, UInt16 _tiempo)
    {
        m_invitado_id = _invitado_id;
        // The _tipo argument is stored in m_puntuable.
        m_puntuable = _tipo;
        m_tiempo = _tiempo;
        MyDebug.Log("ENVIA: CMSGLobbyInvite a " + m_invitado_id);
        send(false);
    }
}
