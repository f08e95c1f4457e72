/*
 * Marks one chat user as a tournament rival. The received team ID is looked up with
 * chatGC.getUserByTeamID. If a user is found and the chat view exists, that user is passed to
 * markTournamentRivals. The log also reports how many entries ligueOpps holds at that moment.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(918)]
public class CMSGLobbyLigueRivalID : CMSGBase
{
    /// <summary>
    /// Variables
    /// </summary>  
    public Int32 m_id;

    public CMSGLobbyLigueRivalID()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBO: CMSGLobbyLigueRival ID[" + m_id + "] Cantidad de Oponentes a chequear[" + Stats.currentTeam.ligueOpps.Count + "]");

        // The signed m_id is cast to uint for the lookup, so a negative value becomes a large ID.
        // Example: -1 becomes 4294967295.
        chatUserInfo user = chatGC.getUserByTeamID((uint)m_id);
        
        if (user != null && chatGC.instance != null)
            chatGC.instance.markTournamentRivals(user);
		
    }
}
