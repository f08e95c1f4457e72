/*
 * Lobby notice with no payload; receiving it only writes a log line.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

[NetMessage(904)]
public class CMSGLobbyExitUser : CMSGBase
{
    public CMSGLobbyExitUser()
        : base()
    {

    }

    //RECIBE
    public override void process(CNetwork _net)
    {
        MyDebug.Log("RECIBIR: CMSGLobbyNewUser ");
    }
}
