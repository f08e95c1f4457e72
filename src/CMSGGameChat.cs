/*
 * Carries in-game chat text and presence changes; per the field's comment, m_tipo 0 is a message,
 * 1 is leaving and 2 is entering. A received message appears in the chat panel only when
 * Stats.chatOn is set. Presence types toggle the away indicator chrAwayLat instead. sendValues
 * sends and shows only type 0; other types are stored but neither sent nor shown.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Chat para los partidos
/// </summary>
[NetMessage(1020)]
public class CMSGGameChat : CMSGBase
{
    public Byte m_tipo; //0=msg 1=salio 2=entro
    public String m_datos;

    public CMSGGameChat()
        : base()
    {
    }

    public override void process(CNetwork _net)
    {
        MyDebug.LogWarning("RECIBE: CMSGGameChat(" + m_tipo + ") " + m_datos);
        if (m_tipo == 0) //0=msg 1=salio 2=entro
        {
            if (inGameChatGC.instance != null  && Stats.chatOn)
            {
                inGameChatGC.instance.addChatLine(true, m_datos);
            }
        }
        else if (m_tipo == 1)
        {
            inGameGC.instance.chrAwayLat.visible = false;
        }
        else
        {
            // Any m_tipo other than 0 or 1 makes chrAwayLat visible, not only 2.
            inGameGC.instance.chrAwayLat.visible = true;
        }
    }

    public void sendValues(byte _tipo, String _datos = "")
    {
        m_tipo = _tipo;
        m_datos = _datos;
        MyDebug.LogWarning("ENVIA: CMSGGameChat(" + m_tipo + ") " + m_datos);

        // With chat turned off the message is not sent. The local line below is still added
        // whenever the chat panel exists.
        if (m_tipo == 0 && Stats.chatOn) //0=msg 1=salio 2=entro
        {
            send(false);
        }

        // The sender sees its own line locally, marked with false, where received lines use true.
        if (m_tipo == 0 && inGameChatGC.instance != null)
        {
            inGameChatGC.instance.addChatLine(false, _datos);
        }
    }
}
