/*
 * Lobby notice that a user accepted a match; when received, it only logs its arrival.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Lobby aviso que un usuario acepto un match
/// </summary>
[NetMessage(907)]
public class CMSGLobbyAcceptMatch : CMSGBase
{
    public CMSGLobbyAcceptMatch()
        : base()
    {

    }

    //RECIBE

    public override void process(CNetwork _net)
    {
		MyDebug.Log ("RECIBIDO: CMSGLobbyAcceptMatch ");
    }

}
