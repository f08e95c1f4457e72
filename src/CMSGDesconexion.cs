/*
 * When the host reports a client disconnection, posts localized text 10124 as a line in the
 * in-game chat.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Host avisa de la desconeccion de un cliente
/// </summary>
[NetMessage(1012)]
public class CMSGDesconexion : CMSGBase
{
    public int m_id;

    public CMSGDesconexion() : base()
    {
    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        // If the chat window does not exist, the notice is dropped with no other effect.
        if (inGameChatGC.instance != null)
        {
            inGameChatGC.instance.addChatLine(true, newLocalization.getTextByID(10124));
        }
    }
}
