/*
 * Sends a lobby command addressed by nickname. sendValues stores m_nick, logs it and sends it;
 * receiving the message does nothing.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(917)]
public class CMSGLobbyCommandByNick : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>  
    public String m_nick;

    public CMSGLobbyCommandByNick()
        : base()
    {

    }

    //ENVIA

    public override void process(CNetwork _net)
    {
    }

    public void sendValues(int _command,  String _nick, String _parameter)
    {
        m_nick = _nick;
        MyDebug.Log ("CMSGLobbyCommandByNick >>>> " + m_nick);
        send(false);
    }
}
